/*
 * Checks single-player play through Run.Single, which waits for the menu, starts a single-player
 * game and waits three seconds. Tests then inspect the built level, feed touch, key, send and wait
 * commands through Run.More, or start a new launch with the same prefs file to see which settings
 * survive. Named collects every engine object with an exact name, because clones of a prefab share
 * one name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SingleTests
{
    static Transform[] Named(string name) => Engine.Objects.Where(o => o.name == name).Select(o => o.transform).ToArray();

    [Fact]
    public void TheLevelIsBuiltAtTheChosenSizeWithThePlayerAndThePagesOnTheWalls()
    {
        Assert.DoesNotContain("[Exception]", Run.Host(Run.Single));
        Transform[] walls = Named("Wall(Clone)");
        // The outermost walls sit at x 47.5. Exactly 36 walls lie where x or z leaves 2.5 modulo
        // 45, such as 2.5 or 47.5.
        Assert.Equal(47.5f, walls.Max(t => t.position.x));
        Assert.Equal(36, walls.Count(t => t.position.x % 45 == 2.5f || t.position.z % 45 == 2.5f));
        Assert.Equal(144, Engine.Find("Floors").transform.Cast<Transform>().Count(t => t.position.y == -2));
        // The last object named Celling holds the ceiling tiles counted here, 2 units up, while
        // the floor tiles sit at -2.
        Assert.Equal(144, Engine.Objects.Last(o => o.name == "Celling").transform.Cast<Transform>().Count(t => t.position.y == 2));
        Assert.True(Engine.Find("Player").activeSelf);
        Assert.Equal("(7.5, 0.0, 7.5)", Run.At("Player"));
        Transform[] pages = Enumerable.Range(1, 8).SelectMany(i => Named("Page" + i + "(Clone)")).ToArray();
        Assert.Equal(8, pages.Length);
        foreach (Transform page in pages)
        {
            // Each page sits on a line where x or z is a multiple of 5.
            Assert.True(page.position.x % 5 == 0 || page.position.z % 5 == 0);
            // A ray cast from one unit behind the page along its forward, 1.1 units long, must hit
            // a collider tagged Room, so every page rests against room geometry.
            Assert.Contains(Physics.RaycastAll(page.position - page.forward, page.forward, 1.1f), hit => hit.collider.CompareTag("Room"));
        }
    }

    [Fact]
    public void TakingPagesCountsThemLoudensTheBoomAndAddsToTheCloudTotal()
    {
        string output = Run.Host(Run.Single + "touch Page3(Clone) Player\ntouch Page5(Clone) Player\n");
        // The first page stops the music with a 3-second fade and plays LoudBoom at 0.4, and the
        // second page raises it to 0.5.
        Assert.Contains("[Label StatusLabel] Collect 1/8 pages\n[Audio] stop music, fade 3s\n[Audio] play LoudBoom at Player\n[Audio] LoudBoom volume 0.4\n", output);
        Assert.Contains("[GPG] score 1 to YOUR_LEADERBOARD_ID\n[Label StatusLabel] Collect 2/8 pages\n[Audio] LoudBoom volume 0.5\n", output);
        // After each page the leaderboard receives the running count, 1 and then 2.
        Assert.EndsWith("[GPG] score 2 to YOUR_LEADERBOARD_ID\n", output);
        // A taken page is moved to x 2000.
        Assert.Equal("(2000.0, 0.0, 0.0)", Run.At("Page3(Clone)"));
        // Under a ru_RU locale the same status is shown in Russian.
        Assert.Contains("[Label StatusLabel] Собрано 1/8 листов", Run.Host(Run.Single + "touch Page1(Clone) Player\n", lang: "ru_RU.UTF-8"));
    }

    [Fact]
    public void AChairScaresOnceWhenItSeesThePlayerAndNeverThroughAWall()
    {
        Run.Host(Run.Single);
        Transform[] chairs = Named("Chair(Clone)");
        Transform player = Engine.Find("Player").transform;
        // Places the player 1.5 units along z from the first chair.
        player.position = chairs[0].position + new Vector3(0, 0, 1.5f);
        string touches = string.Concat(Enumerable.Repeat("touch Chair(Clone) Player\n", 30));
        string output = Run.More(touches);
        // Thirty touches give exactly two Chair physics log lines. Split length minus one counts
        // the occurrences.
        Assert.Equal(2, output.Split("[Physics] Chair(Clone)").Length - 1);
        Assert.Contains("[Audio] play SeeSlender\n[Shake] BombShake 0.1\n", output);
        // Renaming the first chair keeps the next touches by the name Chair(Clone) off it.
        chairs[0].name = "Seen";
        Object.Instantiate(Engine.Find("Prefabs/Wall"), chairs[1].position + new Vector3(0, 0, 5), Quaternion.identity);
        // A wall 5 units along z stands between the second chair and the player, who is placed 10
        // units away, so no physics log may appear.
        player.position = chairs[1].position + new Vector3(0, 0, 10);
        Assert.DoesNotContain("[Physics]", Run.More(touches));
    }

    [Fact]
    public void EscapePausesAndStopsTimeUntilResumed()
    {
        string output = Run.Host(Run.Single + "key Escape\nwait 1.1\n");
        Assert.EndsWith("[Alpha Display] 0\n[Alpha PausePanel] 1\n", output);
        bool fired = false;
        // A timer due in 0.5 s must not fire during a one-second wait while paused, and it fires
        // only after resuming.
        vp_Timer.In(0.5f, () => fired = true);
        Run.More("wait 1\n");
        Assert.False(fired);
        Assert.Contains("[Alpha Display] 1\n", Run.More("send Pause OnResume\nwait 1.1\n"));
        Assert.True(fired);
    }

    [Fact]
    public void TheSettingsListsAreStoredAppliedAndKeptForTheNextGame()
    {
        string prefs = Run.NewPrefs();
        Run.Host(Run.Single + "send SensitivityX CenterOn SensitivityX/7\nsend SensitivityY CenterOn SensitivityY/9\nsend Smoothing CenterOn Smoothing/2\n", prefs: prefs);
        // After choosing entries 7, 9 and 2, RotationSlowDown is 40 and the VerticalLook
        // sensitivity is 2.
        Assert.Equal(40, FPTouchController.RotationSlowDown);
        Assert.Equal(2, cInput.Sensitivity["VerticalLook"]);
        // A new launch with the same prefs file restores the chosen entries and applies them to
        // the camera and the Smoothing list.
        Run.Host(Run.Single, prefs: prefs);
        Assert.Equal(new[] { 7f, 9f }, new[] { FPTouchController.SensitivityX, FPTouchController.SensitivityY });
        Assert.Equal("(7.0, 9.0)", Run.Find<vp_FPCamera>("PlayerCamera").MouseSensitivity.ToString());
        Assert.Equal("2", Run.Find<UICenterOnChild>("Smoothing").centeredObject.name);
    }

    [Fact]
    public void ExitWhilePausedGoesBackToTheMenuAndAfterDeathEscapeUnlocksTheAchievement()
    {
        string output = Run.Host(Run.Single + "key Escape\nsend Pause OnExit\nwait 1.1\n");
        Assert.Contains("[Fader] in 1s\n[Alpha Display] 0\n[Alpha PausePanel] 1\n[GPG] toasts at TOP\n[Scene] Menu\n", output);
        // Leaving through Exit restores normal time, and the menu holds a single GameSystem.
        Assert.Equal(1, Time.timeScale);
        Assert.Single(Engine.Objects, o => o.name == "GameSystem");
        output = Run.Host(Run.Single + "send PlayerCamera Died\nkey Escape\nwait 1.1\n");
        // Escape after death unlocks the achievement as the last log line.
        Assert.EndsWith("[GPG] achievement unlocked YOUR_ACHIEVEMENT_ID\n", output);
    }

    [Fact]
    public void TheFpsMeterShowsTheMeanFrameRateOnceEnabledAndTheChoiceIsKept()
    {
        string prefs = Run.NewPrefs();
        Assert.DoesNotContain("[Label Fps]", Run.Host(Run.Single + "wait 1\n", prefs: prefs));
        // Once enabled, the meter reports 30.00 within 0.6 seconds and turns yellow.
        Assert.EndsWith("[Label Fps] 30.00\n", Run.More("send Fps SetEnable\nwait 0.6\n"));
        Assert.Equal(Color.yellow, Run.Find<UILabel>("Fps").color);
        // The enabled state is kept in prefs. Toggling it again disables the label and stops its
        // output.
        Assert.EndsWith("[Label Fps] 30.00\n", Run.Host(Run.Single, prefs: prefs));
        Run.More("send Fps SetEnable\n");
        Assert.False(Run.Find<UILabel>("Fps").enabled);
        Assert.DoesNotContain("[Label Fps]", Run.More("wait 1\n"));
    }

    [Fact]
    public void WalkingKeysSetTheMatchingAnimatorFlag()
    {
        // S is held for 0.1 s and then D is pressed, so walking back ends before walking right
        // starts.
        string output = Run.Host(Run.Single + "key S 0.1\nkey D\n");
        Assert.Contains("[Animator Player] Walk Back = True\n", output);
        Assert.EndsWith("[Animator Player] Walk Back = False\n[Animator Player] Walk Right = True\n", output);
        output = Run.More("key A\nwait 0.1\n");
        Assert.EndsWith("[Animator Player] Walk Left = True\n[Animator Player] Walk Right = False\n[Animator Player] Walk Left = False\n", output);
        // The player's animator root keeps an Euler rotation of -90 on x.
        Assert.Equal(Quaternion.Euler(-90, 0, 0), Run.Find<Animator>("Player").rootRotation);
    }

    [Fact]
    public void AGreaterVersionOnTheUpdateServerShowsTheNewVersionNotice()
    {
        // Host writes the server version file with 1.0 by default, and 2.0 there shows the notice.
        Assert.Contains("[Label StatusLabel] A new version is available", Run.Host(Run.Single, "2.0"));
    }
}
