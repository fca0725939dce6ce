/*
 * Runs a synchronous step: its single enumerator calls Execute on the first advance and then ends
 * without waiting.
 */
using System.Collections;
using System.Collections.Generic;

namespace Briletec
{
	public class AStep
	{
		public List<IEnumerator> GetSteps()
		{
			var sequence = new List<IEnumerator>
			{
				ExecuteStep(),
			};
			return sequence;
		}

		private IEnumerator ExecuteStep()
		{
			Execute();
			yield break;
		}

		protected virtual void Execute()
		{
		}
	}
}
