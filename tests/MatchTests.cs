/*
 * Checks joining and the match's course: where joined players stand and which team they get, the
 * five-second countdown that only four players start, the clock running down to the result, a
 * reload from scratch, and a second SoundManager giving way to the first.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MatchTests
{
    [Fact]
    public void PlayersJoinThreeApartFirstTwoInTeamOneColouredByTeam()
    {
        Play.Load();
        PlayerInputScript[] players = Enumerable.Range(0, 4).Select(_ => Play.Join()).ToArray();
        // Players stand three units apart along x, from -4.5 for the first to 4.5 for the fourth;
        // the first two are in team 1 with a blue channel of 1, the other two have 0.
        Assert.Equal(new[] { -4.5f, -1.5f, 1.5f, 4.5f }, players.Select(p => p.transform.position.x));
        Assert.Equal(new[] { 1, 1, 2, 2 }, players.Select(p => p.TEAM));
        Assert.Equal(new[] { 1f, 1f, 0f, 0f }, players.Select(p => p.playerSprite.color.b));
    }

    [Fact]
    public void FourPlayersCountDownThenPlayUntilTheClockEndsAndReplayLoadsAFreshScene()
    {
        Play.Load();
        // Before any match the timer text reads "11 : 0", and it keeps that text while fewer than
        // four players have joined.
        Assert.Equal("11 : 0", Scene.Timer.text);
        TeamManager manager = Object.FindAnyObjectByType<TeamManager>();
        // With _timer set to 12, the clock shown once play starts reads 12.
        Scene.Set(manager, "_timer", 12f);
        Enumerable.Range(0, 4).Select(_ => Play.Join()).ToArray();
        Assert.Equal(Enumerable.Range(1, 4).Select(i => $"Player {i} is ready!"), Scene.Slots.Select(s => s.GetComponent<TMP_Text>().text));
        // The fourth join starts the countdown at 5.0.
        Assert.Equal("5.0", Scene.StartText.text);
        // After 4.9 s the client is still off; the next 0.2 s cross the five-second mark, start
        // the game music and switch on the client and the ResourceManager.
        Engine.Run(4.9f);
        Assert.False(Scene.Client.enabled);
        string music = Play.Output(() => Engine.Run(0.2f));
        Assert.Contains("[music] duringGame", music);
        Assert.True(Scene.Client.enabled);
        Assert.True(Object.FindAnyObjectByType<ResourceManager>().enabled);
        // All lists only active objects, so the countdown text has been switched off.
        Assert.DoesNotContain(Scene.StartText, Play.All<TMP_Text>());
        Assert.Equal("Team 1: 0", Scene.TeamOne.text);
        Assert.Equal("12", Scene.Timer.text);
        // About 2.6 s into play the clock reads nine and a fraction, counting down from 12; ten
        // more seconds run it out, bring the end music and show the win text.
        Engine.Run(2.6f);
        Assert.StartsWith("9.", Scene.Timer.text);
        Assert.DoesNotContain(Scene.WinText, Play.All<TMP_Text>());
        Assert.Contains("[music] endScreen", Play.Output(() => Engine.Run(10)));
        Assert.Contains(Scene.WinText, Play.All<TMP_Text>());

        // ReloadScene destroys the manager and every player, inactive ones too, and a frame later
        // the start music and the pre-match timer text are back.
        manager.ReloadScene();
        Assert.True(manager == null);
        Assert.Empty(Object.FindObjectsByType<PlayerInputScript>(FindObjectsInactive.Include, FindObjectsSortMode.None));
        Assert.Contains("[music] startScreen", Play.Output(Engine.Step));
        Assert.Equal("11 : 0", Scene.Timer.text);
    }

    [Fact]
    public void FewerThanFourPlayersGetNoCountdown()
    {
        Play.Load();
        Enumerable.Range(0, 3).Select(_ => Play.Join()).ToArray();
        // Six seconds with three players pass the point where four would have started, yet the
        // countdown text stays empty though active, and the client stays off.
        Engine.Run(6);
        Assert.Equal("", Scene.StartText.text);
        Assert.Contains(Scene.StartText, Play.All<TMP_Text>());
        Assert.False(Scene.Client.enabled);
        Assert.Equal("11 : 0", Scene.Timer.text);
    }

    [Theory]
    [InlineData(1, "Team 1 won!")]
    [InlineData(2, "Team 2 won!")]
    [InlineData(0, "Tie!")]
    public void TheHigherScoreWinsAndEqualScoresTie(int scoringTeam, string result)
    {
        Play.Load();
        TeamManager manager = Object.FindAnyObjectByType<TeamManager>();
        // A one-second clock runs out within the 1.1 s run after the match starts; with team 0 the
        // expected result is a tie.
        Scene.Set(manager, "_timer", 1f);
        Play.StartMatch();
        manager.GivePoints(scoringTeam, 10);
        Engine.Run(1.1f);
        Assert.Equal(result, Scene.WinText.text);
    }

    [Fact]
    public void SecondSoundManagerRemovesItselfAndTheFirstPlays()
    {
        Assert.Contains("[music] startScreen", Play.Output(Play.Load));
        SoundManager first = SoundManager.Instance;
        GameObject second = new GameObject("SoundManager");
        second.AddComponent<AudioSource>();
        second.AddComponent<SoundManager>();
        // A frame after the second SoundManager is added it is gone from its object, Instance
        // still holds the first, and the first still plays sounds.
        Engine.Step();
        Assert.Null(second.GetComponent<SoundManager>());
        Assert.Same(first, SoundManager.Instance);
        Assert.Equal("[sound] merge", Play.Output(SoundManager.Instance.PlayMergeSound).Trim());
    }
}
