/*
 * Shows a sprite-and-particle highlight for a counted number of turns, fading it in and out over
 * one TURNLENGTH. The VisibleForTurns setter clamps the count and calls CheckVisibility, which
 * switches between ShowLayer and HideLayer only when isVisible disagrees with the count, so
 * repeated sets don't restart a fade. Particle stops are delayed by a sequence held in scaleTween,
 * which every show or hide kills first.
 */
using UnityEngine;
using DG.Tweening;

namespace Briletec
{
    public class AttentionLayer : MonoBehaviour
    {
        [SerializeField]
        private SpriteRenderer sprite = null;

        [SerializeField]
        private ParticleSystem ps = null;

        private bool isVisible = false;
        private int visibleForTurns = 0;

        private Sequence scaleTween;

        public int VisibleForTurns
        {
            get
            {
                return visibleForTurns;
            }
            set
            {
                // Clamping keeps a decrement at zero at zero: OnTurnEnded on 0 gives Max(-1, 0) =
                // 0, and CheckVisibility then does nothing because the layer is already hidden.
                visibleForTurns = Mathf.Max(value, 0);
                CheckVisibility();
            }
        }

        private void Awake()
        {
            sprite = GetComponent<SpriteRenderer>();
            if (sprite != null)
            {
                sprite.enabled = false;
            }

            if (ps != null)
            {
                ps.Stop();
            }
        }

        private void OnEnable()
        {
            // OnEnable bypasses the isVisible check, so enabling with a zero count still runs the
            // fade-out.
            if (visibleForTurns == 0)
            {
                HideLayer();
            }
            else
            {
                ShowLayer();
            }
        }

        public void OnTurnEnded()
        {
            VisibleForTurns--;
        }

        private void CheckVisibility()
        {
            if (isVisible && visibleForTurns == 0)
            {
                HideLayer();
            }
            else if (!isVisible && visibleForTurns > 0)
            {
                ShowLayer();
            }
        }

        private void ShowLayer()
        {
            isVisible = true;

            if (ps != null)
            {
                FadeInParticle();
            }

            if (sprite != null)
            {
                FadeInSprite();
            }
        }

        private void HideLayer()
        {
            isVisible = false;

            if (ps != null)
            {
                FadeOutParticle();
            }

            if (sprite != null)
            {
                FadeOutSprite();
            }
        }

        private void KillScaleTween()
        {
            if (scaleTween != null)
            {
                scaleTween.Kill();
                scaleTween = null;
            }
        }

        private void FadeInParticle()
        {
            KillScaleTween();
            ps.Play();
        }

        private void FadeOutParticle()
        {
            KillScaleTween();
            // Particles keep emitting for one TURNLENGTH before Stop; a ShowLayer in that interval
            // kills this sequence and emission continues.
            scaleTween = DOTween.Sequence().PrependInterval(GridConstants.TURNLENGTH).OnComplete(delegate()
            {
                if (ps != null)
                {
                    ps.Stop();
                }
            });
        }

        private void FadeInSprite()
        {
            sprite.material.DOKill();
            sprite.enabled = true;
            // Alpha is forced to 0 first so each fade-in starts from transparent, whatever the
            // current alpha.
            Color c = sprite.material.color;
            c.a = 0.0f;
            sprite.material.color = c;
            c.a = 1.0f;
            sprite.material.DOColor(c, GridConstants.TURNLENGTH);
        }

        private void FadeOutSprite()
        {
            sprite.material.DOKill();
            Color c = sprite.material.color;
            c.a = 1.0f;
            sprite.material.color = c;
            c.a = 0.0f;
            // The renderer is turned off only after the fade ends; showing the layer again kills
            // this tween before its callback runs.
            sprite.material.DOColor(c, GridConstants.TURNLENGTH).OnComplete(delegate()
            {
                sprite.enabled = false;
            });
        }

        private void OnDestroy()
        {
            if (sprite != null)
            {
                // Kills material tweens so no fade callback touches the renderer after
                // destruction.
                sprite.material.DOKill();
            }
        }
    }
}
