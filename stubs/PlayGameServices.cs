// Stand-in for the Google Play game services plug-in: sign-in, achievements, scores, cloud data and real-time rooms, with no server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace GooglePlayGames { internal class Placeholder { } }

public enum GPGToastPlacement { TOP }

public enum GPGRoomUpdateStatus { Ok }

public class GPGRoom { }

public class GPGMultiplayerParticipant
{
    public string participantId, displayName;
}

public static class PlayGameServices
{
    static bool signedIn;
    static Dictionary<int, string> cloud = new Dictionary<int, string>();

    /// <summary>
    /// Signs in at once and raises no event, where the plug-in signs in over the network and
    /// reports the result through GPGManager events.
    /// </summary>
    public static void authenticate()
    {
        signedIn = true;
        Console.WriteLine("[GPG] signed in as " + GPGMultiplayer.getCurrentPlayerParticipantId());
    }

    public static bool isSignedIn() => signedIn;
    public static void showAchievements() => Console.WriteLine("[GPG] achievements");
    public static void showLeaderboards() => Console.WriteLine("[GPG] leaderboards");
    public static void unlockAchievement(string id, bool showsCompletionNotification) => Console.WriteLine("[GPG] achievement unlocked " + id);
    public static void submitScore(string leaderboardId, long score) => Console.WriteLine("[GPG] score " + score + " to " + leaderboardId);
    public static void enableDebugLog(bool on) => Console.WriteLine("[GPG] debug log " + on);
    public static void setWelcomeBackToastSettings(GPGToastPlacement placement, int offset) => Console.WriteLine("[GPG] toasts at " + placement);
    public static void setStateData(string data, int key) => cloud[key] = data;

    /// <summary>
    /// Answers at once from an in-memory store, with an empty string for an unset key, where the
    /// plug-in answers later with cloud data.
    /// </summary>
    public static void loadCloudDataForKey(int key, bool useRemoteDataForConflictResolution)
    {
        if (signedIn) GPGManager.loadCloudDataForKeySucceededEvent?.Invoke(key, cloud.GetValueOrDefault(key, ""));
        else GPGManager.loadCloudDataForKeyFailedEvent?.Invoke("not signed in");
    }
}

public static class GPGManager
{
    public static Action<int, string> loadCloudDataForKeySucceededEvent;
    public static Action<string> loadCloudDataForKeyFailedEvent;
}

public static class GPGMultiplayer
{
    internal static List<GPGMultiplayerParticipant> others = new List<GPGMultiplayerParticipant>();

    /// <summary>
    /// A fixed id here; the service gives each player an id per room.
    /// </summary>
    public static string getCurrentPlayerParticipantId() => "me";
    public static List<GPGMultiplayerParticipant> getParticipants() => others.ToList();
    public static void showPlayerSelector(int minPlayers, int maxPlayers) => Console.WriteLine("[GPG] player selector");
    public static void showInvitationInbox() => Console.WriteLine("[GPG] invitation inbox");
    public static void showWaitingRoom(int minParticipantsToStart) => Console.WriteLine("[GPG] waiting room");

    public static void createRoomProgrammatically(int minAutoMatchPlayers, int maxAutoMatchPlayers, long exclusiveBitmask)
    {
        Console.WriteLine("[GPG] room created");
        GPGMultiplayerManager.onRoomCreatedEvent?.Invoke(new GPGRoom(), GPGRoomUpdateStatus.Ok);
    }

    public static void leaveRoom()
    {
        Console.WriteLine("[GPG] left the room");
        GPGMultiplayerManager.onLeftRoomEvent?.Invoke();
    }

    /// <summary>
    /// Only prints the message, which no other player gets, where the service delivers it to the
    /// room.
    /// </summary>
    public static void sendMessageToAll(bool reliable, byte[] message) => Console.WriteLine("[GPG] to all: " + Encoding.UTF8.GetString(message));
    public static void sendMessage(bool reliable, string participantId, byte[] message) => Console.WriteLine("[GPG] to " + participantId + ": " + Encoding.UTF8.GetString(message));
}

// Its public methods are what the service and the other players do; the host calls them.
public class GPGMultiplayerManager : MonoBehaviour
{
    public static Action<GPGRoom, GPGRoomUpdateStatus> onRoomConnectedEvent, onRoomCreatedEvent;
    public static Action<bool> onWaitingRoomCompletedEvent, onInvitationInboxCompletedEvent;
    public static Action<string> onInvitationReceivedEvent, onPeerLeftEvent, onPeerDisconnectedEvent;
    public static Action onLeftRoomEvent;
    public static Action<string, byte[]> onRealTimeMessageReceivedEvent;

    // players: "p2:Anna,p3:Boris", the other players of the room.
    public void onRoomConnected(string players)
    {
        GPGMultiplayer.others = players.Split(',').Select(p => p.Split(':'))
            .Select(p => new GPGMultiplayerParticipant { participantId = p[0], displayName = p[1] }).ToList();
        onRoomConnectedEvent?.Invoke(new GPGRoom(), GPGRoomUpdateStatus.Ok);
    }

    public void onRealTimeMessageReceived(string sender, string text) => onRealTimeMessageReceivedEvent?.Invoke(sender, Encoding.UTF8.GetBytes(text));
    public void onPeerLeft(string participantId) => onPeerLeftEvent?.Invoke(participantId);
    public void onPeerDisconnected(string participantId) => onPeerDisconnectedEvent?.Invoke(participantId);
    public void onWaitingRoomCompleted(bool started) => onWaitingRoomCompletedEvent?.Invoke(started);
    public void onInvitationReceived(string invitationId) => onInvitationReceivedEvent?.Invoke(invitationId);
    public void onInvitationInboxCompleted(bool accepted) => onInvitationInboxCompletedEvent?.Invoke(accepted);
}
