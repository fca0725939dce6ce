/*
 * Drives the 3D fish of a catch scene: its depth from a 0..1 position, its rarity colour, hit
 * reactions and scripted result moves. Each animation method kills the tween stored in fishTween
 * before storing its own, so only one movement tween is tracked at a time. The result methods
 * clear applyFishPosition, so later FishPosition writes are ignored until ResetFish sets it again.
 * Update keeps the splash at the point where the nose-to-camera ray meets the water plane.
 */
using UnityEngine;
using DG.Tweening;

namespace Briletec
{
	[ExecuteInEditMode]
	public class FishView : MonoBehaviour
	{
		private static Color FishHitColor = Color.red;

		public SkinnedMeshRenderer MeshRenderer;

		public Transform NosePoint;

		public Transform CameraPoint;

		public Collider WaterPlaneCollider;

		public ParticleSystem SplashFx;

		private Tween fishTween;

		private bool move;

		private bool applyFishPosition = true;

		private Color fishColor;

		private float fishPosition;

		public bool Move
		{
			get
			{
				return move;
			}
			set
			{
				move = value;
				MoveRandom();
			}
		}

		public float FishPosition
		{
			get
			{
				return fishPosition;
			}
			set
			{
				if (applyFishPosition)
				{
					fishPosition = Mathf.Clamp01(value);
					Vector3 position = base.transform.position;
					// Position 0 maps to z 10 and 1 to z 0; for example, 0.3 gives z 7.
					position.z = 10f - 10f * fishPosition;
					base.transform.position = position;
				}
			}
		}

		private void Update()
		{
			Ray ray = new Ray(NosePoint.position, CameraPoint.position - NosePoint.position);
			RaycastHit hitInfo;

            // On a miss within 100 units the splash keeps its last position.
            if (WaterPlaneCollider.Raycast(ray, out hitInfo, 100f))
			{
				SplashFx.transform.position = hitInfo.point;
			}
		}

		public void ResetFish(float position, RarityEnum rarity)
		{
			KillFishTween();
			applyFishPosition = true;
			move = false;
			fishColor = RarityColor.GetFishColorCatch(rarity);
			MeshRenderer.material.color = fishColor;
			base.transform.rotation = Quaternion.identity;
			base.transform.position = Vector3.zero;
			base.transform.localScale = Vector3.one;
			FishPosition = position;
			SplashFx.Stop();
		}

		private void KillFishTween()
		{
			if (fishTween != null)
			{
				fishTween.Kill();
				fishTween = null;
			}
		}

		public void ResultLineTensionToHigh()
		{
			applyFishPosition = false;
			move = false;
			KillFishTween();
			Sequence s = DOTween.Sequence();
			// ResultLineTensionToHigh and ResultFishGotAway run the same two-second turn and
			// swim-off.
			s.Insert(0f, base.transform.DORotate(new Vector3(0f, -60f, 0f), 2f));
			s.Insert(0f, base.transform.DOMove(new Vector3(-7.3f, 0f, 14.3f), 2f));
			fishTween = s;
		}

		public void ResultFishGotAway()
		{
			applyFishPosition = false;
			move = false;
			KillFishTween();
			Sequence s = DOTween.Sequence();
			s.Insert(0f, base.transform.DORotate(new Vector3(0f, -60f, 0f), 2f));
			s.Insert(0f, base.transform.DOMove(new Vector3(-7.3f, 0f, 14.3f), 2f));
			fishTween = s;
		}

		public void ResultSuccess()
		{
			applyFishPosition = false;
			move = false;
			KillFishTween();
			MeshRenderer.material.color = fishColor;
			Sequence s = DOTween.Sequence();
			s.Insert(0f, base.transform.DORotate(new Vector3(-60f, 0f, 0f), 0.5f));
            s.Insert(0f, base.transform.DOMove(new Vector3(0f, 8f, 12f), 0.5f));
			Sequence s2 = DOTween.Sequence();

			// A fish at z 7 or beyond skips the approach; a nearer one first moves to z 9 in 0.3
			// s, then runs the lift-out sequence.
			if (base.transform.position.z < 7f)
			{
				s2.Append(base.transform.DOMove(new Vector3(0f, 0.2f, 9f), 0.3f));
			}

			s2.Append(s);
			s2.Play();
			fishTween = s2;
		}

		public void HitFull()
		{
			KillFishTween();
			// Flashes the hit colour, then tweens back to the rarity colour after a delay;
			// HitMedium uses a weaker shake, a shorter delay and a 0.8 splash scale.
			fishTween = base.transform.DOShakePosition(0.3f, new Vector3(0f, 0.4f, 0f));
			MeshRenderer.material.color = FishHitColor;
			MeshRenderer.material.DOColor(fishColor, 0.8f).SetDelay(0.5f);
			SplashFx.transform.localScale = Vector3.one;
			SplashFx.Play();
		}

		public void HitMedium()
		{
			KillFishTween();
			fishTween = base.transform.DOShakePosition(0.3f, new Vector3(0f, 0.3f, 0f));
			MeshRenderer.material.color = FishHitColor;
			MeshRenderer.material.DOColor(fishColor, 0.8f).SetDelay(0.2f);
			SplashFx.transform.localScale = Vector3.one * 0.8f;
			SplashFx.Play();
		}

		private void MoveRandom()
		{
			if (!move)
			{
				return;
			}

			Sequence s = DOTween.Sequence();
			// Each finished drift to a random x in [-0.3, 0.3] calls MoveRandom again, so drifting
			// continues until move is false.
			s.Append(base.transform.DOMoveX(Random.Range(-0.3f, 0.3f), 1.5f));
			s.OnComplete(MoveRandom);
		}
	}
}
