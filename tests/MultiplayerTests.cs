/*
 * Drives the game through scripted command strings that mimic the GPGMultiplayerManager callbacks,
 * then checks the console log and the live scene. Room opens the menu, starts a quick-match search
 * and reports a room joined by Anna as p2. Hosted adds Anna's Host number and waits for the level
 * to load. Message wraps a JSON payload as a real-time message from a sender, and that is how each
 * test plays the other players. Each test starts with Run.Host, which resets all game state, and
 * continues the same launch with Run.More.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MultiplayerTests
{
    /// <summary>
    /// Run.Menu waits seven seconds for the menu to load. The room callback lists participants as
    /// id:name pairs, so tests add players by replacing p2:Anna with a comma-separated list.
    /// </summary>
    const string Room = Run.Menu + "send Menu OnAchievements\nsend Menu OnSearchServer\nwait 1.1\nsend GPGMultiplayerManager onRoomConnected p2:Anna\n";
    /// <summary>
    /// Anna's Host value of 1000 leaves the local player as the one who builds the maze, which the
    /// build test shows by contrast with a value of 0. The 2.5-second wait lets the level load.
    /// </summary>
    static readonly string Hosted = Room + Message("p2", "{\"Name\":\"Host\",\"Value\":1000}") + "wait 2.5\n";

    /// <summary>
    /// Each call yields one command line ending in a newline, so the results can be concatenated
    /// into a script.
    /// </summary>
    static string Message(string sender, string json) => "send GPGMultiplayerManager onRealTimeMessageReceived " + sender + " " + json + "\n";
    /// <summary>
    /// Takes a snapshot of the maze as each child's name and position in order, so that the mazes
    /// of two launches can be compared as strings.
    /// </summary>
    static string Built() => string.Join(" ", Engine.Find("Maze").transform.Cast<Transform>().Select(t => t.name + t.position));

    [Fact]
    public void AQuickMatchCreatesARoomAndSetsTheModeByThePlayerCount()
    {
        string output = Run.Host(Room);
        // A quick match logs the loading banner, the room and the waiting room before the local
        // player's number is broadcast.
        Assert.Contains("[Label BannerLabel] Loading...\n[GPG] room created\n[GPG] waiting room\n", output);
        Assert.Matches("\\[GPG\\] to all: {\"Name\":\"Host\",\"Value\":\\d+}", output);
        Assert.Equal(GameSystem.DifficultyEnum.Normal, GameSystem.GetDifficulty());
        Assert.Equal("(1500.0, 0.0, 0.0)", Run.At("MultiplayerPanel"));
        // Adding Boris as p3 makes three players, and the difficulty becomes Hardcore instead of
        // Normal.
        Run.Host(Room.Replace("p2:Anna", "p2:Anna,p3:Boris"));
        Assert.Equal(GameSystem.DifficultyEnum.Hardcore, GameSystem.GetDifficulty());
        // A waiting room completed with false hides the banner and brings MultiplayerPanel back
        // from x 1500 to the origin.
        Assert.EndsWith("[Alpha Banner] 0\n", Run.More("send GPGMultiplayerManager onWaitingRoomCompleted false\nwait 1.1\n"));
        Assert.Equal("(0.0, 0.0, 0.0)", Run.At("MultiplayerPanel"));
    }

    [Fact]
    public void TheLowestNumberBuildsTheMazeAndTheOthersLoadTheSameOneOnceAllThreePartsAreIn()
    {
        string host = Run.Host(Hosted);
        Assert.Contains("[Scene] SceneMultiplayer", host);
        // Picks the three maze parts the host broadcast (Names a, b and c), strips the
        // 14-character "[GPG] to all: " prefix and replays each part as a message from p2.
        string[] parts = host.Split('\n').Where(l => Regex.IsMatch(l, "\"Name\":\"[abc]\"}$")).Select(l => Message("p2", l.Substring(14))).ToArray();
        Assert.Equal(3, parts.Length);
        string maze = Built();
        // With Anna's value at 0, the local player waits for the parts instead of building, and
        // two of the three are not enough to load the scene.
        Assert.DoesNotContain("[Scene] SceneMultiplayer", Run.Host(Room + Message("p2", "{\"Name\":\"Host\",\"Value\":0}") + parts[0] + parts[1] + "wait 2.5\n"));
        Assert.Contains("[Scene] SceneMultiplayer", Run.More(parts[2] + "wait 2.5\n"));
        // The third part completes the maze, which must match the first launch child for child.
        Assert.Equal(maze, Built());
    }

    [Fact]
    public void EachOtherPlayerHasANamedModelThatFollowsTheirMessages()
    {
        Run.Host(Hosted);
        Assert.Equal("Anna", Run.Find<FriendSystem>("Anna").Label.text);
        // X and Y in PlayerMove go to Anna's animator, while position and rotation arrive as
        // Vector3 strings.
        string output = Run.More(Message("p2", "{\"Name\":\"PlayerMove\",\"Position\":\"(10.0, 0.0, 7.5)\",\"X\":0.5,\"Y\":1}")
            + Message("p2", "{\"Name\":\"PlayerRotate\",\"Rotation\":\"(0.0, 90.0, 0.0)\"}") + Message("p2", "{\"Name\":\"Footstep\",\"Value\":true}") + "wait 2\n");
        Assert.Contains("[Animator Anna] X = 0.5\n[Animator Anna] Y = 1\n[Audio] play Footstep at Anna\n", output);
        Assert.Equal("(10.0, 0.0, 7.5)", Run.At("Anna"));
        // The rotation is compared to two decimal places.
        Assert.Equal(90, Engine.Find("Anna").transform.eulerAngles.y, 2);
        Run.More(Message("p2", "{\"Name\":\"Died\",\"Value\":true}") + "wait 0.1\n");
        Assert.Null(Engine.Find("Anna"));
        // Anna's model is removed, and the PlayerInfo entry at index 0 is marked Died.
        Assert.True(FirstPersonMainScript.instance.PlayerInfo[0].Died);
    }

    [Fact]
    public void PagesTakenAreSentAndAPageFromAnotherCountsOnce()
    {
        string pick = Message("p2", "{\"Name\":\"Page5(Clone)\",\"Value\":0}");
        // The touch makes the local player take Page3, and Anna's pick of Page5 arrives twice.
        string output = Run.Host(Hosted + "touch Page3(Clone) Player\n" + pick + pick + "wait 2.1\n");
        Assert.Contains("[GPG] to all: {\"Name\":\"Page3(Clone)\",\"Value\":0}", output);
        Assert.Single(Regex.Matches(output, "Anna picked up a page"));
        // One local page plus one from Anna gives 2/8, because the duplicate pick adds nothing.
        Assert.EndsWith("[Label StatusLabel] Collect 2/8 pages\n", output);
    }

    [Fact]
    public void ChatLinesAreSentShownAndGoAfterTenSecondsWithoutCountingPages()
    {
        // The submitted line carries a colour tag. The first two lines arrive at 0 s and the third
        // at 5 s.
        string output = Run.Host(Hosted + "send ChatInput Submit hello [ff0000]world\n" + Message("p2", "{\"Name\":\"Chat\",\"Value\":\"hi\"}") + "wait 5\nsend ChatInput Submit again\n");
        // The colour tag is stripped before the line is sent.
        Assert.Contains("[GPG] to all: {\"Name\":\"Chat\",\"Value\":\"hello world\"}", output);
        Assert.Matches("] Me: hello world\n(.|\n)*] Anna: hi\n(.|\n)*] Me: again\n", output);
        Assert.Equal(0, PagesSystem.GetPages());
        // Chat lines stack downward, 15 units apart.
        Assert.Equal(new[] { -15f, -30f, -45f }, Engine.Find("ChatList").transform.Cast<Transform>().Select(t => t.localPosition.y));
        Run.More("wait 5.3\n");
        // At 10.3 s the first two lines, now 10.3 s old, are gone, and the third, 5.3 s old, moves
        // up to the first slot at -15.
        Assert.Equal(-15f, Engine.Find("ChatList").transform.Cast<Transform>().Single().localPosition.y);
    }

    [Fact]
    public void StatusMessagesAndTheLoadedLevelAreShared()
    {
        string output = Run.Host(Hosted + Message("p2", "{\"Name\":\"UIStatus\",\"Value\":\"Hello all\"}") + Message("p2", "{\"Name\":\"SlenderKill\",\"Value\":true}"));
        Assert.Contains("[GPG] to all: {\"Name\":\"LoadLevelFinish\",\"Value\":true}", output);
        // UIStatus text is shown as sent, and SlenderKill from Anna is shown as her death.
        Assert.EndsWith("[Label StatusLabel] Hello all\n[Label StatusLabel] Anna died\n", output);
    }

    [Fact]
    public void APlayerLeavingIsToldUnlessDiedAndDropped()
    {
        string output = Run.Host(Room.Replace("p2:Anna", "p2:Anna,p3:Boris") + Message("p2", "{\"Name\":\"Host\",\"Value\":1000}") + Message("p3", "{\"Name\":\"Host\",\"Value\":1001}")
            + "wait 2.5\n" + Message("p3", "{\"Name\":\"Died\",\"Value\":true}") + "send GPGMultiplayerManager onPeerLeft p3\nsend GPGMultiplayerManager onPeerDisconnected p2\nwait 0.1\n");
        // Boris sent Died before leaving, so no notice is shown for him. Anna's disconnect still
        // gives a notice and removes her model and her entries in both player lists, leaving only
        // me.
        Assert.DoesNotContain("Boris left the game", output);
        Assert.Contains("[Label StatusLabel] Anna left the game", output);
        Assert.Null(Engine.Find("Anna"));
        Assert.Equal("me", MultiplayerSystem.instance.Players.Single().ParticipantId);
        Assert.Equal("me", FirstPersonMainScript.instance.PlayerInfo.Single().ParticipantID);
    }

    [Fact]
    public void OnDeathTheDeadCameraWatchesTheFirstOtherPlayerAndTheLabelsTurnToIt()
    {
        // Dying locally broadcasts Died to the other players.
        Assert.Contains("[GPG] to all: {\"Name\":\"Died\",\"Value\":true}", Run.Host(Hosted + Message("p2", "{\"Name\":\"PlayerMove\",\"Position\":\"(3.0, 0.0, 4.0)\",\"X\":0,\"Y\":0}")
            + "wait 2\nsend PlayerCamera Died\nwait 0.1\n"));
        Transform anna = Engine.Find("Anna").transform, dead = Engine.Find("DeadCamera").transform, label = Engine.Find("Anna/Name").transform;
        Assert.Same(anna, Run.Find<MobileSimpleRpgCamera>("DeadCamera").target);
        Assert.Same(anna, Engine.Find("DeadLight").transform.parent);
        // Anna's name label is turned to face the dead camera, to within 0.01 in direction.
        Assert.True(Vector3.Distance(label.forward, (dead.position - label.position).normalized) < 0.01f);
    }

    [Fact]
    public void TheDeadCameraDropsWhoDiedAndWhoLeftAndWatchesOneWhoIsLeft()
    {
        // With four players, Anna dies and Clara leaves after the local death, so Boris is the
        // only one left to watch.
        Run.Host(Room.Replace("p2:Anna", "p2:Anna,p3:Boris,p4:Clara") + Message("p2", "{\"Name\":\"Host\",\"Value\":1000}") + Message("p3", "{\"Name\":\"Host\",\"Value\":1001}")
            + Message("p4", "{\"Name\":\"Host\",\"Value\":1002}") + "wait 2.5\nsend PlayerCamera Died\nwait 0.1\n" + Message("p2", "{\"Name\":\"Died\",\"Value\":true}")
            + "wait 0.1\nsend GPGMultiplayerManager onPeerLeft p4\nwait 0.1\n");
        Transform boris = Engine.Find("Boris").transform;
        Assert.Same(boris, Run.Find<MobileSimpleRpgCamera>("DeadCamera").target);
        Assert.Same(boris, Run.Find<MobileSimpleRpgCamera>("DeadCamera").objectsToRotate.Single());
    }

    [Fact]
    public void LeavingTheMatchRemovesTheOthersAndADeadPlayersCameraFadesToTheMenu()
    {
        // A pause while dead removes the other players' models at once and returns to the Menu
        // scene within two more seconds.
        string output = Run.Host(Hosted + "send PlayerCamera Died\nwait 0.1\nsend GameSystem OnApplicationPause true\nwait 0.1\n");
        Assert.Null(Engine.Find("Anna"));
        Assert.Contains("[Scene] Menu", Run.More("wait 2\n"));
        output = Run.Host(Hosted + "send Pause OnExit\nwait 1.1\n");
        // Exiting from the pause menu leaves the room before the Menu scene loads.
        Assert.Contains("[GPG] left the room\n[GPG] toasts at TOP\n[Scene] Menu\n", output);
    }

    [Fact]
    public void InvitationsAreShownAndAnAcceptedOneStartsLoading()
    {
        // Inviting friends opens the player selector, and the invitations button opens the inbox.
        // The received invitation id is logged, and a completed inbox shows New invitation and the
        // loading banner.
        string output = Run.Host(Run.Menu + "send Menu OnAchievements\nsend Menu OnMultiplayer UpdatePanel MultiplayerPanel MainPanel\nwait 0.1\nsend Menu OnInvateFriends\nsend Menu OnInvitations\n"
            + "send GPGMultiplayerManager onInvitationReceived inv1\nsend GPGMultiplayerManager onInvitationInboxCompleted true\n");
        Assert.EndsWith("[GPG] player selector\n[GPG] invitation inbox\ninv1\n[Label StatusLabel] New invitation\n[Label BannerLabel] Loading...\n", output);
        // As with a quick match, MultiplayerPanel moves to x 1500 once loading starts.
        Assert.Equal("(1500.0, 0.0, 0.0)", Run.At("MultiplayerPanel"));
    }
}
