/*
 * Runs a timing reel: a disc (Rotator) spins at RoateSpeed degrees per second while a marker stays
 * fixed or shakes. Each frame, the signed angle between the two is classified as Full, Medium or
 * Miss against two ring arcs. The arcs are sized by DegreeBigArea and DegreeSmallArea and can be
 * tweened or pulsed, and RefreshRings redraws them and caches the small-arc offset that hit
 * testing reads. StartReel, Pause, Resume and StopReel toggle IsRunning, which gates both Update
 * and taps. OnHitReel reports taps, and OnHitStateChanged fires only when the result changes.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletec
{
	public class ReelView : MonoBehaviour, IPointerDownHandler
	{
		#region dynamic instance variables
		public RectTransform ReelContainer;

		public GameObject Rotator;
		public GameObject Marker;

		public Image RingBig;
		public Image RingSmall;
		
		private Tween smallAreaTween = null;
		private Tween bigAreaTween = null;
		private Tween markerTween = null;

		// Parameters
		private float roateSpeed = 0.0f;
		private float degreeBigArea = 90.0f;
		private float degreeSmallArea = 45.0f;
		private float offsetSmallArea = 0.5f;
		private float defreeOffsetSmallArea = 0.0f;

		public GameObject ReelTopGo;
		public GameObject ReelTopAttention;
		public GameObject ReelTopHitNow;

		/// <summary>
		/// Both events start with empty handlers, so they can be raised even with no subscribers.
		/// </summary>
		public event Action<ReelHitResult> OnHitReel = a => { };
		public event Action<ReelHitResult> OnHitStateChanged = a => { };
		private ReelHitResult lastHitState = ReelHitResult.Miss;

		private float shakeAngle = 0.0f;
		private float shakeTime = 0.0f;
		private int shakeDir = 1;
		/// <summary>
		/// This is the center of the marker shake. SetMarker and MoveMarker update it, and each
		/// shake leg swings around it.
		/// </summary>
		private Quaternion fixedMarkerQuaternion;
		#endregion

		public float RoateSpeed
		{
			get { return roateSpeed; }
			set { roateSpeed = value; }
		}
		
		public float DegreeBigArea
		{
			get { return degreeBigArea; }
			set
			{
				// DegreeBigArea is clamped to [DegreeSmallArea, 360] and DegreeSmallArea to [0,
				// DegreeBigArea], so the small arc never exceeds the big one. To grow both, set
				// the big arc first, or the small value is cut off at the old big size.
				degreeBigArea = Mathf.Clamp(value, degreeSmallArea, 360.0f);
				RefreshRings();
			}
		}

		public float DegreeSmallArea
		{
			get { return degreeSmallArea; }
			set
			{
				degreeSmallArea = Mathf.Clamp(value, 0.0f, degreeBigArea);
				RefreshRings();
			}
		}

		public float OffsetSmallArea
		{
			get { return offsetSmallArea; }
			set
			{
				// A value of 0 puts the small arc at the start of the big arc, and a value of 1
				// puts it at the end.
				offsetSmallArea = Mathf.Clamp01(value);
				RefreshRings();
			}
		}

		private float MarkerRotation
		{
			get
			{
				return Marker.transform.rotation.eulerAngles.z;
			}

			set
			{
				Marker.transform.rotation = Quaternion.Euler(0, 0, value);
			}
		}

		private float DiscRotation
		{
			get
			{
				return Rotator.transform.rotation.eulerAngles.z;
			}

			set
			{
				Rotator.transform.rotation = Quaternion.Euler(0, 0, value);
			}
		}

		public bool IsRunning { get; private set; }

		public void RefreshRings()
		{
			// update fill amounts
			RingBig.fillAmount = degreeBigArea / 360.0f;
			RingSmall.fillAmount = degreeSmallArea / 360.0f;

			// split the z angle to devide in equal large areas based on the ring big fill amount
			var zAngle = 180.0f + (degreeBigArea / 2.0f);

			// localRotation is required to add the ring big to the two masks (slots prefab)
			RingBig.transform.localRotation = Quaternion.Euler(0, 0, zAngle);

			// offset from ring big to ring small
			var offsetSmallArea = (degreeBigArea - degreeSmallArea) * this.offsetSmallArea;

			// Cached for IsSmallArea. Example: big 90, small 45 and offset 0.5 give zAngle 225 and
			// an offset of 22.5, so the small ring sits at 202.5 and shifted marker angles from
			// 22.5 to 67.5 count as Full.
			defreeOffsetSmallArea = offsetSmallArea;

			RingSmall.transform.localRotation = Quaternion.Euler(0, 0, zAngle - offsetSmallArea);
		}

		public void SetRotation(float rotation)
		{
			DiscRotation = rotation;
		}

		public void MoveRotation(float rotation, float time)
		{
			Quaternion endValue = Quaternion.Euler(0, 0, rotation);
			Rotator.transform.DORotateQuaternion(endValue, time).SetEase(Ease.OutCubic);
		}

		public void StartReel()
		{
			IsRunning = true;
			RefreshRings();

			// Sets the baseline state immediately, firing OnHitStateChanged if it differs from the
			// previous state.
			LastHitState = GetCurrentHitResult();
		}

		public void StopReel()
		{
			IsRunning = false;

			// Only the pulse and shake tweens are killed. Tweens started by ChangeSmallArea,
			// ChangeBigArea, MoveMarker and MoveRotation are not stored and keep running.
			RoateSpeed = 0.0f;

			KillSmallAreaTween();
			KillBigAreaTween();
			KillShakeTween();
		}

		public void Pause()
		{
			// Only IsRunning and the shake tween are paused; any pulsing arcs keep animating.
			IsRunning = false;
			
			if (markerTween != null) markerTween.Pause();
		}

		public void Resume()
		{
			IsRunning = true;
			
			if (markerTween != null) markerTween.Play();
		}

		#region pointer events
		public void OnPointerDown(PointerEventData eventData)
		{
			if (!IsRunning) return;

			OnHitReel(GetCurrentHitResult());
		}
		#endregion

		public ReelHitResult GetCurrentHitResult()
		{
			var markerAngle = GetMarkerAngle();
			// Shifting by half the big arc maps the signed angle onto 0..big. With big 90, a
			// signed -45..45 becomes 0..90 (Medium), and with the example small arc, -22.5..22.5
			// gives Full. The bounds are strict, so an exact edge falls to the next outer result.
			markerAngle += degreeBigArea / 2.0f;

			if (IsSmallArea(markerAngle))
			{
				return ReelHitResult.Full;
			}
			
			if (IsBigArea(markerAngle))
			{
				return ReelHitResult.Medium;
			}
			
			return ReelHitResult.Miss;
		}

		private bool IsBigArea(float markerAngle)
		{
			return markerAngle > 0 && markerAngle < degreeBigArea;
		}

		private bool IsSmallArea(float markerAngle)
		{
			var areaMin = defreeOffsetSmallArea;

			var areaMax = areaMin + degreeSmallArea;

			return markerAngle > areaMin && markerAngle < areaMax;
		}

		public ReelHitResult LastHitState
		{
			get
			{
				return lastHitState;
			}

			private set
			{
				// The event fires only on a real change, so the per-frame updates in Update do not
				// repeat it.
				if (lastHitState != value)
				{
					lastHitState = value;

					OnHitStateChanged(lastHitState);
				}
			}
		}

		private void Update()
		{
			if(!IsRunning) return;
			
			// Frame-rate independent: the disc rotates RoateSpeed degrees per second.
			DiscRotation += Time.deltaTime * roateSpeed;

			LastHitState = GetCurrentHitResult();
		}

		private float GetMarkerAngle()
		{
			var markerDir = MathHelper.DegreeToVector2(MarkerRotation);
			var currentDir = MathHelper.DegreeToVector2(DiscRotation);

			// Vector2.Angle is unsigned (0 to 180). The z of the cross product supplies the sign,
			// giving a result between -180 and 180.
			var angle = Vector2.Angle(markerDir.normalized, currentDir.normalized);
			
			var pos = Vector3.Cross(markerDir, currentDir);

			if (pos.z < 0)
			{
				angle = -angle;
			}

			return angle;
		}

		#region pulsate tween
		public void ChangeSmallArea(float percent, float time = 0.3f) 
		{
			// The target is relative to the current size: 45 degrees with percent 0.5 tweens to
			// 22.5. This tween is not tracked, so KillSmallAreaTween does not stop it.
			var degreeSmallArea = this.DegreeSmallArea * percent;

			DOTween.To(() => DegreeSmallArea, (x) => { DegreeSmallArea = x; }, degreeSmallArea, time);
		}
		public void ChangeBigArea(float percent, float time = 0.3f)
		{
			var degreeBigArea = this.DegreeBigArea * percent;

			DOTween.To(() => DegreeBigArea, (x) => { DegreeBigArea = x; }, degreeBigArea, time);
		}

		public void PulsateSmallArea(float from, float to, float interval = 1.0f)
		{
			// Any earlier pulse is killed and the arc jumps to from. It then loops from to to and
			// back forever, with each half lasting interval/2.
			KillSmallAreaTween();

			DegreeSmallArea = from;
			var seq = DOTween.Sequence();
			seq.Append(DOTween.To(() => DegreeSmallArea, (x) => { DegreeSmallArea = x; }, to, interval / 2.0f));
			seq.Append(DOTween.To(() => DegreeSmallArea, (x) => { DegreeSmallArea = x; }, from, interval / 2.0f));
			seq.SetLoops(-1);

			smallAreaTween = seq;
		}

		public void KillSmallAreaTween()
		{
			if(smallAreaTween != null)	smallAreaTween.Kill();
		}

		public void PulsateBigArea(float from, float to, float interval = 1.0f)
		{
			// This works like PulsateSmallArea, but the big-arc clamp keeps every step at or above
			// DegreeSmallArea.
			KillBigAreaTween();

			DegreeBigArea = from;
			var seq = DOTween.Sequence();
			seq.Append(DOTween.To(() => DegreeBigArea, (x) => { DegreeBigArea = x; }, to, interval / 2.0f));
			seq.Append(DOTween.To(() => DegreeBigArea, (x) => { DegreeBigArea = x; }, from, interval / 2.0f));
			seq.SetLoops(-1);

			bigAreaTween = seq;
		}

		public void KillBigAreaTween()
		{
			if(bigAreaTween != null) 	bigAreaTween.Kill();
		}

		public void SetMarker(float position)
		{
			KillShakeTween();

			MarkerRotation = position;
			// Recorded as the shake center, so a later shake swings around this position.
			fixedMarkerQuaternion = Marker.transform.rotation;
		}
		#endregion

		public void MoveMarker(float position, float time)
		{
			KillShakeTween();

			// The center is set to the target at once, so a shake started during the move swings
			// around the destination.
			fixedMarkerQuaternion = Quaternion.Euler(0, 0, position);
			Marker.transform.DORotateQuaternion(fixedMarkerQuaternion, time).SetEase(Ease.OutCubic);
		}

		public void ShakeMarker(float angle, float time)
		{
			shakeAngle = angle;
			shakeTime = time;

			StartShakeTween();
		}

		private void StartShakeTween()
		{
			// Only one leg runs at a time. Calling ShakeMarker while a leg runs only updates the
			// angle and time, and the next leg picks them up.
			if (markerTween == null)
			{
				var angleValue = fixedMarkerQuaternion * Quaternion.Euler(0, 0, (shakeAngle / 2.0f) * shakeDir);
				var timeValue = shakeTime;

				// Equals compares quaternions exactly. When the marker sits at the center, the
				// first leg covers only half the swing and gets half the time. For example, angle
				// 20 and time 0.4 go from 0 to +10 in 0.2 s, then each later leg goes between +10
				// and -10 in 0.4 s.
				if(fixedMarkerQuaternion.Equals(Marker.transform.rotation))
				{
					timeValue = shakeTime / 2.0f;
				}

				markerTween = Marker.transform.DORotateQuaternion(angleValue, timeValue).SetEase(Ease.Linear).OnComplete(OnShakeTweenComplete);

				shakeDir *= -1;
			}
		}

		private void OnShakeTweenComplete()
		{
			markerTween = null;

			// This chains the next leg. KillShakeTween clears markerTween, and DOTween's Kill does
			// not run OnComplete, which ends the chain.
			if(shakeTime >= 0 || shakeAngle >= 0) StartShakeTween();
		}

		private void KillShakeTween()
		{
			if(markerTween != null)
			{
				markerTween.Kill();
				markerTween = null;
			}
		}
	}
}
