/*
 * Keeps named countdown timers, checks them every frame through Tick, and saves those that are not
 * local. A timer past its end time is removed and announced through TimerFinishedSignal. Tick also
 * fires UpdateEverySecondSignal about once per second. Timers are keyed by name, so adding one
 * with an existing name replaces it. Local timers exist only in memory.
 */
using System;
using System.Collections.Generic;
using Briletec.Persistence;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Briletec
{
	public class TimerService : PersistentModel<TimerServicePO>, ITickable
	{
		// Inject
		[Inject]
		private TimerFinishedSignal timerFinishedSignal;
		[Inject]
		private UpdateEverySecondSignal updateEverySecondSignal;

		// Dict
		private readonly Dictionary<string, TimerVO> timerDict = new Dictionary<string, TimerVO>();
		/// <summary>
		/// Time the per-second signal is next due; it starts at construction time.
		/// </summary>
		private DateTime nextUpdateEverySecond = DateTime.Now;

		#region Timers

		public void AddTimer(string timerName, int timeInSeconds, bool isLocalTimer = false)
		{
			TimerVO timerVO = new TimerVO {
				TimerId = timerName,
				EndTimestamp = DateTime.Now.AddSeconds(timeInSeconds),
				OriginalDuration = timeInSeconds,
				IsLocalTimer =  isLocalTimer
			};

			// Overwrites any timer with this name, restarting it with the new duration.
			timerDict[timerName] = timerVO;

			// Local timers are never written to the save data, so saving is skipped for them.
			if (!isLocalTimer) {
				PersistModel();
			}
		}

		public void FinishTimer(string timerId)
		{
			TimerVO finishedTimer = GetTimer(timerId);
			if (finishedTimer != null) {
				// Removed before the signal fires, so a listener that checks or re-adds this id
				// does not see the old timer. TimedQuestService regenerates its lists this way.
				timerDict.Remove(finishedTimer.TimerId);
				timerFinishedSignal.Fire(finishedTimer);
				if (!finishedTimer.IsLocalTimer) {
					PersistModel();
				}
			}
		}

		public void DeleteTimer(string timerId)
		{
			TimerVO timerVO = GetTimer(timerId);
			if (timerVO != null) {
				timerDict.Remove(timerVO.TimerId);
				if (!timerVO.IsLocalTimer) {
					PersistModel();
				}
			}
		}

		[CanBeNull]
		public TimerVO GetTimer(string timerName)
		{
			timerDict.TryGetValue(timerName, out TimerVO timerVO);
			return timerVO;
		}

		public bool HasTimer(string timerName)
		{
			return GetTimer(timerName) != null;
		}
		#endregion

		public void Tick()
		{
			// Expired ids are gathered first because FinishTimer removes entries from timerDict,
			// which must not change while it is being enumerated.
			List<string> tobeDeleted = new List<string>();

			DateTime now = DateTime.Now;
			foreach (TimerVO timerVO in timerDict.Values) {
				// Needs the time to be strictly past the end. A timer added with 0 or negative
				// seconds finishes on the next Tick.
				if (now > timerVO.EndTimestamp) {
					tobeDeleted.Add(timerVO.TimerId);
				}
			}

			foreach (string timerId in tobeDeleted) {
				FinishTimer(timerId);
			}

			if (DateTime.Now > nextUpdateEverySecond) {
				updateEverySecondSignal.Fire();
				// Scheduled from the current time rather than the previous due time, so the
				// interval can drift with frame timing.
				nextUpdateEverySecond = DateTime.Now.AddSeconds(1);
			}
		}

		public override void FillFromPO(TimerServicePO po)
		{
			foreach (TimerPO timerPO in po.Timer) {
				// Loaded timers keep IsLocalTimer false, which matches the rule that only
				// non-local timers are saved. Entries with the same id are replaced.
				timerDict[timerPO.TimerId] = new TimerVO().FillFromPO(timerPO);
			}
		}

		public override TimerServicePO GetPO()
		{
			TimerServicePO po = new TimerServicePO();
			foreach (TimerVO timerVO in timerDict.Values) {
				if (!timerVO.IsLocalTimer) {
					po.Timer.Add(timerVO.GetPO());
				}
			}
			return po;
		}
	}
}

namespace Briletec.Persistence
{
	[Serializable]
	public class TimerServicePO : PersistentObject
	{
		public List<TimerPO> Timer = new List<TimerPO>();
	}

	[Serializable]
	public class TimerPO
	{
		public string TimerId;
		/// <summary>
		/// DateTime.ToBinary value of the end time.
		/// </summary>
		public long EndTimestamp;
		public int OriginalDuration;
	}
}
