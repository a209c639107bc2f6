// Stand-in for Google Play Games' real-time multiplayer API (GooglePlayGames.BasicApi.Multiplayer): listener, client interface and participants.
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>Room and message callbacks; the stand-in calls them on the main thread.</summary>
    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnParticipantLeft(Participant participant);
        void OnPeersConnected(string[] participantIds);
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    public interface IRealTimeMultiplayerClient
    {
        void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
        void CreateWithInvitationScreen(uint minOpponents, uint maxOppponents, uint variant, RealTimeMultiplayerListener listener);
        void AcceptFromInbox(RealTimeMultiplayerListener listener);
        void SendMessageToAll(bool reliable, byte[] data);
        List<Participant> GetConnectedParticipants();
        Participant GetSelf();
        void LeaveRoom();
        bool IsRoomConnected();
    }

    /// <summary>
    /// A player in a room. The hash code is a fixed function of the participant id (FNV-1a), so two
    /// programs give the same player the same code.
    /// </summary>
    public class Participant
    {
        internal Participant(string participantId) { ParticipantId = participantId; }

        public string ParticipantId { get; private set; }

        public override int GetHashCode()
        {
            uint h = 2166136261;
            foreach (char c in ParticipantId)
            {
                h ^= c;
                h *= 16777619;
            }
            return unchecked((int)h);
        }
    }
}
