/*
 * xUnit tests that play scripted menu sessions through Run.Host and check the console text it
 * returns or the scene left in Engine. Scripts append send, wait and show lines to Run.Menu or
 * Run.Single, and optional arguments set the locale, the preferences file or the update server's
 * version. Some tests then call handlers with Engine.Call and step time with Engine.Frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TheLanguageFollowsTheSystemOnFirstLaunchAndIsKept()
    {
        // All four runs share one preferences file, so the language stored on first launch
        // survives, and after OnLanguage a Russian locale still gives Eng.
        string prefs = Run.NewPrefs();
        Assert.Contains("[Label Language] Rus", Run.Host(Run.Menu, lang: "ru_RU.UTF-8", prefs: prefs));
        Assert.Contains("[Label Language] Rus", Run.Host(Run.Menu, prefs: prefs));
        Assert.EndsWith("[Label Language] Eng\n", Run.Host(Run.Menu + "send Menu OnLanguage\n", prefs: prefs));
        Assert.Contains("[Label Language] Eng", Run.Host(Run.Menu, lang: "ru_RU.UTF-8", prefs: prefs));
    }

    [Fact]
    public void SingleplayerSignsInAndLoadsTheMazeOfTheCentredDifficulty()
    {
        // 97.5 lies 19 steps of 5 from 2.5, against 6 steps for the seven-cell menu maze tested
        // below.
        string output = Run.Host(Run.Menu + "send Difficulty CenterOn Difficulty/2\nsend Menu OnPlaySingleplayer\nwait 3\n");
        Assert.Contains("[GPG] signed in as me\n[Fader] in 2s\n[Scene] Scene", output);
        Assert.Equal(GameSystem.DifficultyEnum.Hardcore, GameSystem.GetDifficulty());
        Assert.Equal(97.5f, Engine.Find("Maze").transform.Cast<Transform>().Max(t => t.position.x));
    }

    [Fact]
    public void BackMovesThePanelsOrTweensTheirAlpha()
    {
        Run.Host(Run.Menu + "send Back OnClick\n");
        Assert.Equal("(0.0, 0.0, 0.0)", Run.At("MainPanel"));
        Assert.Equal("(1500.0, 0.0, 0.0)", Run.At("MultiplayerPanel"));
        Run.Find<NGUIButtonSetActive>("Back").AlphaEffect = true;
        Engine.Find("MultiplayerPanel").transform.position = Vector3.zero;
        Engine.Call(Run.Find<NGUIButtonSetActive>("Back"), "OnClick");
        // 31 frames of 1/30 s advance about 1.03 s; the panel put back at zero stays there, so the
        // alpha mode does not move panels.
        for (int i = 0; i < 31; i++) Engine.Frame();
        Assert.Equal(0f, Run.Find<TweenAlpha>("MultiplayerPanel").value);
        Assert.Equal(1f, Run.Find<TweenAlpha>("MainPanel").value);
        Assert.Equal("(0.0, 0.0, 0.0)", Run.At("MultiplayerPanel"));
    }

    [Fact]
    public void AchievementsAndLeaderboardsSignInFirst()
    {
        // The tail holds one sign-in line and one achievements line, so the first request's last
        // output is the sign-in.
        string output = Run.Host(Run.Menu + "send Menu OnAchievements\nsend Menu OnAchievements\nsend Menu OnLeaderboard\n");
        Assert.EndsWith("[GPG] signed in as me\n[GPG] achievements\n[GPG] leaderboards\n", output);
    }

    [Fact]
    public void ContactStoreAndExit()
    {
        string output = Run.Host(Run.Menu + "send Menu OnContactUs\nsend Menu OnOpenGooglePlay\nsend Menu OnExit\nwait 1.9\nshow\nwait 0.2\nshow\n");
        Assert.Contains("[URL] mailto:support@studio.example?subject=Slender%3A%20The%20Corridors&body=\n", output);
        Assert.Contains("[URL] https://play.google.com/store/apps/details?id=", output);
        Assert.EndsWith("Quit\n[Quit]\n", output);
        Assert.Contains("GameSystem active", output);
    }

    [Theory]
    [InlineData("2.0", "UpdatePanel")]
    [InlineData("1.0", "MultiplayerPanel")]
    [InlineData(null, "MultiplayerPanel")]
    public void MultiplayerSignsInThenTheVersionOnTheUpdateServerPicksThePanel(string version, string panel)
    {
        // 2.0 picks UpdatePanel, while 1.0 and no version both fall back to MultiplayerPanel.
        string output = Run.Host(Run.Menu + "send Menu OnMultiplayer UpdatePanel MultiplayerPanel MainPanel\nsend Menu OnMultiplayer UpdatePanel MultiplayerPanel MainPanel\nwait 0.1\n", version);
        Assert.Contains("[GPG] signed in as me", output);
        Assert.Equal("(1500.0, 0.0, 0.0)", Run.At("MainPanel"));
        Assert.Equal("(0.0, 0.0, 0.0)", Run.At(panel));
        Assert.DoesNotContain("[Exception]", output);
    }

    [Fact]
    public void EachMenuStartShowsAnInterstitialOnce()
    {
        // Two interstitials are shown across the session, the last right after the menu's language
        // label.
        string output = Run.Host(Run.Single + "send Pause OnExit\nwait 2\n");
        Assert.Equal(2, output.Split("[Ad] interstitial shown").Length - 1);
        Assert.EndsWith("[Label Language] Eng\n[Ad] interstitial requested\n[Ad] interstitial shown\n", output);
    }

    [Fact]
    public void TheBackgroundMazeHasSevenCellsASideAndNineTilesASide()
    {
        Run.Host(Run.Menu);
        Transform[] walls = Engine.Find("Maze").transform.Cast<Transform>().Where(t => t.name == "Wall(Clone)").ToArray();
        Assert.Equal(32.5f, walls.Max(t => t.position.x));
        Assert.Equal(32.5f, walls.Max(t => t.position.z));
        // Seven positions a side from 2.5 to 32.5 give 4 × 7 − 4 = 24 border walls.
        Assert.Equal(24, walls.Count(t => t.position.x == 2.5f || t.position.z == 2.5f || t.position.x == 32.5f || t.position.z == 32.5f));
        // 81 is 9 × 9 tiles, for the floor at y −2 and the ceiling at y 2.
        Assert.Equal(81, Engine.Find("Floors").transform.Cast<Transform>().Count(t => t.position.y == -2));
        Assert.Equal(81, Engine.Objects.Last(o => o.name == "Celling").transform.Cast<Transform>().Count(t => t.position.y == 2));
    }

    [Fact]
    public void TheBannersBackHidesItBringsThePanelBackAndLeavesTheRoom()
    {
        // The back button must leave the room and hide the banner, bringing MultiplayerPanel back
        // to x 0.
        string output = Run.Host(Run.Menu + "send Menu OnAchievements\nsend Menu OnSearchServer\nwait 1.1\nsend Banner ClickBack\nwait 1.1\n");
        Assert.EndsWith("[GPG] left the room\n[Alpha Banner] 0\n", output);
        Assert.Equal("(0.0, 0.0, 0.0)", Run.At("MultiplayerPanel"));
    }
}
