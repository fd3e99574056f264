/*
 * Callback contract for nearby messages from remote endpoints and their disconnection, with a
 * reliability flag.
 */
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.Nearby;

namespace GooglePlayGames.BasicApi.Nearby
{
    public interface IMessageListener
    {
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);
    }
}
