/*
 * Runs a step that finishes later: GetSteps returns one enumerator that calls Execute and another
 * that waits frame by frame until a subclass calls OnComplete, either directly or through the
 * optional timeout coroutine on the shared runner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Briletec
{
	public abstract class AAsyncStep
	{
		[Inject] protected CoroutineRunner coroutineRunner;
		[Inject] protected TrackingService trackingService;

		private bool isComplete = false;
		private Coroutine timeoutCoroutine;

		/// <summary>
		/// Execute runs only when the sequence first advances the Start enumerator, because
		/// iterator bodies don't run when the list is built.
		/// </summary>
		public List<IEnumerator> GetSteps()
		{
			var sequence = new List<IEnumerator>
			{
				Start(),
				WaitForCompletion()
			};
			return sequence;
		}

		private IEnumerator Start()
		{
			Execute();
			yield break;
		}

		protected virtual void Execute()
		{
		}

		protected virtual void OnComplete()
		{
			isComplete = true;
		}

		private IEnumerator WaitForCompletion()
		{
			while (!isComplete)
			{
				yield return null;
			}
		}

		/// <summary>
		/// Any earlier timeout is stopped first, so a step has at most one pending timer.
		/// </summary>
		protected void StartCustomTimeout(float timeout, string timeoutName)
		{
			StopCustomTimeout();
			timeoutCoroutine = coroutineRunner.StartCoroutine(CustomTimeoutCoroutine(timeout, timeoutName));
		}

		protected void StopCustomTimeout()
		{
			if (coroutineRunner != null && timeoutCoroutine != null)
			{
				coroutineRunner.StopCoroutine(timeoutCoroutine);
				timeoutCoroutine = null;
			}
		}

		protected IEnumerator CustomTimeoutCoroutine(float timeout, string timeoutName)
		{
			yield return new WaitForSeconds(timeout);
			trackingService.TrackTimeout(timeoutName);
			OnComplete();
		}
	}
}
