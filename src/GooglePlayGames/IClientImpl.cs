/*
 * Internal platform contract that builds the native platform configuration and the token client
 * from client settings. It also fetches player stats through a callback and sets popup gravity.
 * The last two operations take a raw IntPtr API client handle.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames
{
	internal interface IClientImpl
	{
		PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);

		TokenClient CreateTokenClient(bool reset);

		void GetPlayerStats(
			IntPtr apiClientPtr,
			Action<CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);

		void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
	}
}
