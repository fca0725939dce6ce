/*
 * Signal payload naming a spot to center on and, if given, a fishground; otherwise fishgroundId is
 * -1.
 */
using UnityEngine;
using Zenject;


namespace Briletec {

    public class CenterSpotSignal : Signal<CenterSpotSignal.Parameter, CenterSpotSignal> {

		public class Parameter {
			public readonly int SpotId;
			public readonly int FishgroundId;


			public Parameter(int spotId, int fishgroundId=-1) {
				SpotId = spotId;
				FishgroundId = fishgroundId;
			}

		}

	}
}
