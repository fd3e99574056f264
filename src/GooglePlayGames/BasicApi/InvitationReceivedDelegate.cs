using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Video;
using GooglePlayGames.BasicApi.Multiplayer;
using System;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Delegate to be called when we get an invitation. The second argument is false if
    /// the invitation came as a result of the player clicking the "invitation received"
    /// notification, and true if we should automatically accept the invitation.
    /// </summary>
    public delegate void InvitationReceivedDelegate (Invitation invitation, bool shouldAutoAccept);
}
