/*
 * Parameterless signal that starts the Google Play connect-and-link flow.
 */
using Zenject;

namespace Briletec
{
	public class ConnectToGooglePlaySignal : Signal<ConnectToGooglePlaySignal>
	{

	}
}
