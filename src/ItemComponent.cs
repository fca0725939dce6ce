/*
 * Base behaviour for grid items whose position and flags live in an ILevelItem. The lifecycle runs
 * Spawn (hides sprite and collider), then Reveal (marks revealed, shows the sprite, removes the
 * attention layer, plays sound and effect), then Collect (marks collected, fires the collect
 * signal). Subclasses hook in through OnSpawn, OnReveal, OnCollect, PlayRevealSound and
 * CreateAttentionLayer. TurnEnded ticks both the attention layer and TurnsLeft.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class ItemComponent : BasicCell
    {
        public SpriteRenderer ItemSpriteRenderer;

        [Inject]
        protected PrefabFactory prefabFactory;

        [Inject]
        protected ObjectPool objectPool;

        [Inject]
        protected SoundService soundService;

        [Inject]
        private CollectItemSignal collectItemSignal;

        public ILevelItem LevelItem;
        protected AttentionLayer attentionLayer;
        protected Animator animatior;
        protected BoxCollider boxCollider;
        protected GridBlocker gridBlocker;

        /// <summary>
        /// With int.MaxValue the countdown in TurnEnded only matters if something lowers it.
        /// </summary>
        public int TurnsLeft = int.MaxValue;

        #region LIFECYCLE

        protected virtual void Awake()
        {
            // An AttentionLayer child placed in the prefab wins. Otherwise the subclass hook may
            // build one; the base hook leaves it null.
            attentionLayer = GetComponentInChildren<AttentionLayer>();

            if (attentionLayer == null)
            {
                CreateAttentionLayer();
            }

            animatior = GetComponent<Animator>();
            boxCollider = GetComponent<BoxCollider>();
            gridBlocker = GetComponent<GridBlocker>();
            ItemSpriteRenderer = GetComponent<SpriteRenderer>();
        }

        protected virtual void CreateAttentionLayer()
        {
        }

        protected void SpawnFx(string fxName, Vector2 pos)
        {
            var fx = objectPool.GetPooledParticle("ui", fxName);
            fx.transform.SetParent(gameObject.transform, false);
            // Grid y maps to negative world z, as in BasicCell.VisualPos, lifted 0.01 above the
            // ground plane.
            fx.transform.position = new Vector3(pos.x, 0.01f, -pos.y);

            fx.GetComponent<ParticleSystem>().Play();
        }
        #endregion

        #region BasicCell override            
        public override Vector2 CellPos
        {
            get
            {
                // Position is stored in LevelItem, so LevelItem must be assigned before CellPos is
                // read or written.
                return LevelItem.Pos;
            }
            set
            {
               LevelItem.Pos = value;
            }

        }

        #endregion

        public override void OnTouchTap()
        {
            if (LevelItem.IsCollectable)
            {
                Collect();
            }
        }

        public void TeaseItem(int turns)
        {
            if(attentionLayer)
            {
                // Taking the larger count means a shorter tease never cuts an existing one short:
                // 3 turns left plus a tease of 2 keeps 3.
                attentionLayer.VisibleForTurns = Mathf.Max(turns, attentionLayer.VisibleForTurns);
            }
        }

        public void Collect()
        {
            if(boxCollider)
            {
                boxCollider.enabled = false;
            }

            // Stops any pending CollectAutomatically, so a tap during the delay does not lead to a
            // second Collect.
            StopAllCoroutines();

            LevelItem.IsCollected = true;
            OnCollect();
            collectItemSignal.Fire(this);
        }

        protected virtual void OnCollect()
        {
        }

        public void Spawn()
        {
            if(boxCollider)
            {
                boxCollider.enabled = false;
            }

            if (ItemSpriteRenderer)
            {
                ItemSpriteRenderer.enabled = false;    
            }
            
            OnSpawn();
        }

        protected virtual void OnSpawn()
        {
        }

        public void Reveal(bool isRegularReveal, bool silent)
        {
            LevelItem.IsRevealed = true;

            if (ItemSpriteRenderer != null)
            {
                ItemSpriteRenderer.enabled = true;
            }

            if (attentionLayer != null)
            {
                // The overlay object is destroyed, so later TeaseItem and TurnEnded calls see a
                // destroyed reference and skip it.
                Destroy(attentionLayer.gameObject);
            }

            if(!silent)
            {
                // A non-regular reveal plays the generic move sound and a regular one plays the
                // subclass sound. Silent skips both, but the effect and OnReveal still run.
                if (!isRegularReveal)
                {
                    soundService.PlaySfx(SoundId.GetMoveSound());
                }
                else
                {
                    PlayRevealSound();
                }
            }
            
            // The effect name appends the string form of LevelItem.Rarity to FX_FindItem_.
            SpawnFx("FX_FindItem_" + LevelItem.Rarity, CellPos);

            OnReveal(isRegularReveal);
        }

        protected virtual void OnReveal(bool isRegularReveal)
        {

        }

        protected virtual void PlayRevealSound()
        {

        }

        public void TurnEnded()
        {
            if (attentionLayer)
            {
                attentionLayer.OnTurnEnded();
            }

            TurnsLeft--; 
            OnTurnEnded();
            // A TurnsLeft of 0 becomes -1 on the next TurnEnded and the item is collected then.
            if (TurnsLeft < 0)
            {
                Collect();
            }
        }

        protected virtual void OnTurnEnded()
        {

        }

        public virtual void OnOutOfTurns()
        {
        }

        protected IEnumerator CollectAutomatically(float afterSeconds)
        {
            // Subclasses start this after a regular reveal; Collect's StopAllCoroutines cancels
            // any other pending delay.
            yield return new WaitForSeconds(afterSeconds);

            Collect();
        }
    }
}
