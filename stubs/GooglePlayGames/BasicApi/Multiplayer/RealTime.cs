// Stand-in for Google Play Games' real-time multiplayer API (GooglePlayGames.BasicApi.Multiplayer): listener, client interface and participants.
using System;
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
        Participant GetParticipant(string participantId);
        void LeaveRoom();
        bool IsRoomConnected();
    }

    /// <summary>
    /// A player in a room. Equality, order and hash code come from the participant id; the hash is a
    /// fixed function of the id (FNV-1a), so two programs give the same player the same code.
    /// </summary>
    public class Participant : IComparable<Participant>
    {
        private readonly string displayName;
        private readonly string participantId;
        private readonly bool connectedToRoom;

        internal Participant(string displayName, string participantId, bool connectedToRoom)
        {
            this.displayName = displayName;
            this.participantId = participantId;
            this.connectedToRoom = connectedToRoom;
        }

        public string DisplayName { get { return displayName; } }
        public string ParticipantId { get { return participantId; } }
        public bool IsConnectedToRoom { get { return connectedToRoom; } }

        public int CompareTo(Participant other)
        {
            return string.CompareOrdinal(participantId, other == null ? null : other.participantId);
        }

        public override bool Equals(object obj)
        {
            Participant other = obj as Participant;
            return other != null && other.participantId == participantId;
        }

        public override int GetHashCode()
        {
            if (participantId == null) return 0;
            uint h = 2166136261;
            foreach (char c in participantId)
            {
                h ^= c;
                h *= 16777619;
            }
            return unchecked((int)h);
        }

        public override string ToString()
        {
            return "[Participant: '" + displayName + "' (id " + participantId + ")]";
        }
    }
}
