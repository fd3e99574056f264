/*
 * Internal contract for platform-specific client work: loading player stats through a native API
 * client pointer, building platform configuration from client settings, placing popups by gravity
 * and creating token clients.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi.Video;
using UnityEngine;

namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);
        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
        TokenClient CreateTokenClient(bool reset);
    }
}
