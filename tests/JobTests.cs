/*
 * Runs each game behaviour through the example Host and checks the fields, saved PlayerPrefs,
 * static flags and ad counters it leaves behind. xUnit builds a new JobTests for every test, so
 * the constructor first resets the shared static state. That covers the in-memory PlayerPrefs,
 * Audio set to 5 (on), the died and completed flags and the ad stub. Tests either call Step, whose
 * waits turn seconds into frames at 60 per second, or drive Engine.Frame directly when they must
 * stop on a condition. Several timing checks pair a wait just short of a delay with one just past
 * it.
 */
using System.Linq;
using MadLevelManager;
using UnityEngine;
using Xunit;

// The game's classes share static state (the player managers' flags, PlayerPrefs, the scene).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/JOBS.md, then the rules the jobs rest on. Each loads its screen
/// through the example host, on a new scene with PlayerPrefs cleared and audio on.
/// </summary>
public class JobTests
{
    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Audio", 5);
        PlayerManager.died = false;
        PlayerManager.completed = false;
        AdsManager.Instance.IsRewardVideoReady = false;
        AdsManager.Instance.interstitialsShown = 0;
        AdsManager.Instance.rewardAdsShown = 0;
    }

    private static Vector3 Runner(Host host) => host.player.transform.position;

    [Fact]
    public void SoundButtonSavesTheSettingSwapsTheSpriteAndTheMusic()
    {
        // Pressing sound after start turns audio off: the setting goes from 5 to -5, the off
        // sprite shows and the music stops. A second press undoes all three.
        var host = new Host("level", "sound");
        Assert.Equal(-5, PlayerPrefs.GetInt("Audio"));
        Assert.Same(host.audio.disableSprite, host.audio.soundBtnImg.sprite);
        Assert.False(host.audio.musicPlayer.isPlaying);

        host.Step("sound");
        Assert.Equal(5, PlayerPrefs.GetInt("Audio"));
        Assert.Same(host.audio.enableSprite, host.audio.soundBtnImg.sprite);
        Assert.True(host.audio.musicPlayer.isPlaying);

        // A host started with -5 saved begins silent with the off sprite, so the saved setting
        // takes effect at start.
        PlayerPrefs.SetInt("Audio", -5);
        host = new Host("level");
        Assert.False(host.audio.musicPlayer.isPlaying);
        Assert.Same(host.audio.disableSprite, host.audio.soundBtnImg.sprite);
    }

    [Fact]
    public void GameSoundsPlayOnlyWhenAudioIsOn()
    {
        // Check1 at x = 3 is reached within 0.5 s of running. Hitting it stops the music and plays
        // the tabdeeli effect.
        var host = new Host("level", "Check1@3", "play");
        Assert.Same(host.audio.Background, host.audio.musicPlayer.clip);
        Assert.True(host.audio.musicPlayer.isPlaying);
        host.Step("wait:0.5");
        Assert.False(host.audio.musicPlayer.isPlaying);
        Assert.Same(host.audio.tabdeeli, host.audio.effectPlayer.clip);
        Assert.True(host.audio.effectPlayer.isPlaying);

        PlayerPrefs.SetInt("Audio", -5);
        // With audio off, the same hit still sets the effect clip but does not play it.
        host = new Host("level", "Check1@3", "play", "wait:0.5");
        Assert.Same(host.audio.tabdeeli, host.audio.effectPlayer.clip);
        Assert.False(host.audio.effectPlayer.isPlaying);
    }

    [Fact]
    public void RunnerRunsFasterAndJumpsAndSlidesOnlyOnceStarted()
    {
        // Before play, a jump and half a second of frames leave the runner idle at the origin.
        var host = new Host("level", "jump", "wait:0.5");
        Assert.Equal(0, Runner(host).x);
        Assert.Equal(0, Runner(host).y);
        Assert.Equal("Idle", Host.State(host.player));

        host.Step("play");
        host.Step("wait:1");
        // After 60 frames of running, the runner is past x = 5 and faster than 8, and the chaser
        // matches its speed.
        Assert.True(Runner(host).x > 5);
        Assert.True(host.player.runSpeed > 8);
        Assert.Equal(host.player.runSpeed, host.chaser.runSpeed);

        // A 200-pixel upward drag passes the 100-pixel threshold and counts as a jump; 0.2 s later
        // the runner is above y = 1.
        host.Step("swipe:200");
        host.Step("wait:0.2");
        Assert.True(Runner(host).y > 1);
        Assert.Equal("JumpNS", Host.State(host.player));
        host.Step("wait:1");
        // The controller snaps a landing to exactly y = 0, so the equality holds.
        Assert.Equal(0, Runner(host).y);

        // A downward drag is a duck, which shows in the state right after the two swipe frames.
        host.Step("swipe:-200");
        Assert.Equal("SlideNS", Host.State(host.player));
    }

    [Fact]
    public void CoinsAndLandmarksAddToTheScores()
    {
        // Coins add 1 each, as the single-coin checks show, so the landmark adds 10: 2 + 10 = 12.
        // The grand total starts from nothing saved.
        var host = new Host("level", "Coin@3", "Coin@4", "ScorePoint@6", "play", "wait:1");
        var score = ScoreManager.Instance;
        Assert.Equal(2, score.coins);
        Assert.Equal(12, score.levelScore);
        Assert.Equal(12, score.grandTotalScore);

        // Index 1 is Coin@4, the second setup step. The taken coin is hidden and disabled, and the
        // particle is moved to its x = 4.
        var coin = host.triggers[1];
        Assert.False(coin.GetComponent<Renderer>().enabled);
        Assert.False(coin.GetComponent<Collider2D>().enabled);
        var particle = LevelGenerator.Instance.coinParticle;
        Assert.True(particle.activeSelf);
        Assert.Equal(4, particle.transform.position.x);
    }

    [Fact]
    public void HittingAnObstacleEndsTheRunThenShowsThePanelTheFailTextAndAnAd()
    {
        // Check1 at 1 is hit on the first frame of the run.
        var host = new Host("level", "Check1@1", "play", "wait:0.4");
        // The asserts bracket each delay in total waiting time: the panel appears between 0.4 and
        // 0.6 s, the fail text between 1.6 and 1.8 s, and the interstitial between 3.9 and 4.1 s.
        Assert.True(PlayerManager.died);
        Assert.False(host.player.playUI.activeSelf);
        Assert.False(host.player.gameFinishUI.activeSelf);
        host.Step("wait:0.2");
        Assert.True(host.player.gameFinishUI.activeSelf);
        Assert.False(host.levelManager.nextBtn.activeSelf);

        host.Step("wait:1");
        Assert.False(host.levelManager.levelFailedTxt.activeSelf);
        host.Step("wait:0.2");
        Assert.True(host.levelManager.levelFailedTxt.activeSelf);

        host.Step("wait:2.1");
        Assert.Equal(0, AdsManager.Instance.interstitialsShown);
        host.Step("wait:0.2");
        Assert.Equal(1, AdsManager.Instance.interstitialsShown);
    }

    [Fact]
    public void FinishingCompletesTheLevelAndSavesItsScores()
    {
        // The coin at 2 and the end at 4 are both reached within 1 s, and the finish panel waits
        // another second.
        var host = new Host("level", "Coin@2", "EndPoint@4", "play", "wait:1");
        Assert.True(PlayerManager.completed);
        Assert.Same(host.audio.completed, host.audio.effectPlayer.clip);
        Assert.False(host.player.gameFinishUI.activeSelf);

        host.Step("wait:1");
        Assert.True(host.player.gameFinishUI.activeSelf);
        Assert.True(host.levelManager.nextBtn.activeSelf);
        // One coin earns the first star only, and level score 1, grand total 1, the completed flag
        // and star_1 are all saved.
        Assert.Equal(new[] { true, false, false }, host.levelManager.stars.Select(star => star.activeSelf));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelScore1"));
        Assert.Equal(1, PlayerPrefs.GetInt("GrandTotalScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level 1/completed"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level 1/star_1"));
    }

    [Fact]
    public void ChaserJumpsAtAnObstacleThenCatchesTheFallenRunner()
    {
        // The runner jumps over the first Check1 and falls at the second; the chaser meets both.
        var host = new Host("level", "Check1@10", "Check1@30", "play", "wait:0.6", "jump");
        float highest = 0;
        // Frames run until the runner dies, capped at 600 (10 s), while tracking the chaser's
        // highest point. A peak above 1 means the chaser jumped.
        for (int frame = 0; frame < 600 && !PlayerManager.died; frame++)
        {
            Engine.Frame();
            highest = System.Math.Max(highest, host.chaser.transform.position.y);
        }
        Assert.True(highest > 1);

        host.Step("wait:2");
        // Two seconds after the fall the chaser is in its catch state, and it then stays put for
        // another second.
        Assert.Equal("JustHitHim", Host.State(host.chaser));
        float caughtAt = host.chaser.transform.position.x;
        host.Step("wait:1");
        Assert.Equal(caughtAt, host.chaser.transform.position.x);
        Assert.Equal("JustHitHim", Host.State(host.chaser));
    }

    [Fact]
    public void TutorialPutsTheRunnerBackAndFinishes()
    {
        // The triggers are one tagged 1 at x = 10 and an EndPoint at 25. There is no play step,
        // because the demo runner moves on its own.
        var host = new Host("demo", "1@10", "EndPoint@25");
        // The loop stops on the first frame that puts the runner at x = 12 or more, capped at 300
        // frames. That frame leaves the runner between 19.5 and 19.7 and the chaser near 15.
        for (int frame = 0; frame < 300 && host.playerDemo.transform.position.x < 12; frame++)
        {
            Engine.Frame();
        }
        Assert.InRange(host.playerDemo.transform.position.x, 19.5f, 19.7f);
        Assert.InRange(host.chaserDemo.transform.position.x, 15f, 15.2f);

        host.Step("wait:1");
        // A second later the tutorial is complete and saved as Demo = Played, the pause button is
        // disabled, and the chaser is idle and no longer moving.
        Assert.True(host.playerDemo.completed);
        Assert.Equal("Played", PlayerPrefs.GetString("Demo"));
        Assert.False(host.playerDemo.pauseBtn.enabled);
        Assert.Equal("Idle", Host.State(host.chaserDemo));
        float stoppedAt = host.chaserDemo.transform.position.x;
        host.Step("wait:0.5");
        Assert.Equal(stoppedAt, host.chaserDemo.transform.position.x);

        // A new demo jumps after 6 frames with no play step.
        host = new Host("demo", "wait:0.1", "jump", "wait:0.2");
        Assert.Equal("JumpNS", Host.State(host.playerDemo));
    }

    [Fact]
    public void LevelSelectDefaultsAudioOnLeavesOnEscapeAndTellsWhenNoAdIsReady()
    {
        // Dropping the constructor's Audio value shows the select screen's default: it saves 5 and
        // plays music.
        PlayerPrefs.DeleteAll();
        var host = new Host("select");
        Assert.Equal(5, PlayerPrefs.GetInt("Audio"));
        Assert.True(host.levelSelect.GetComponent<AudioSource>().isPlaying);

        host.Step("escape");
        Assert.Equal("StartScreen", MadLevel.currentLevelName);

        // No ad is ready, so the status text appears and is hidden again between 1.9 and 2.1 s
        // later, with no reward ad counted.
        host.Step("reward");
        Assert.True(host.levelSelect.StatusText.enabled);
        host.Step("wait:1.9");
        Assert.True(host.levelSelect.StatusText.enabled);
        host.Step("wait:0.2");
        Assert.False(host.levelSelect.StatusText.enabled);
        Assert.Equal(0, AdsManager.Instance.rewardAdsShown);
    }

    [Fact]
    public void FourByThreeScreenScalesByItsFactor()
    {
        // The ratio 1024 / 768 = 1.333 picks the 4:3 factor 1.33 for the scale and the tiling, and
        // moves the element from 2 to 2.66.
        var host = new Host("level", "screen:1024x768");
        Assert.Equal(1.33f, host.resolution.toScale[0].localScale.x);
        Assert.Equal(2 * 1.33f, host.resolution.toReposition[0].position.x);
        Assert.Equal(1.33f, host.resolution.scrollingLayers[0].material.mainTextureScale.x);
    }

    [Theory]
    [InlineData(24, 1)]
    [InlineData(25, 2)]
    [InlineData(35, 3)]
    public void StarsFollowTheCoins(int coins, int stars)
    {
        // Coins are set after start with none in the scene, and the end at x = 3 is reached within
        // 2 s. 24 coins give one star, 25 give two and 35 give three. star_N is saved as 1 and
        // star_N+1 is left at 0.
        var host = new Host("level", "EndPoint@3", "play");
        ScoreManager.Instance.coins = coins;
        host.Step("wait:2");
        Assert.Equal(stars, host.levelManager.stars.Count(star => star.activeSelf));
        Assert.Equal(1, PlayerPrefs.GetInt("Level 1/star_" + stars));
        Assert.Equal(0, PlayerPrefs.GetInt("Level 1/star_" + (stars + 1)));
    }

    [Fact]
    public void SlideObstacleEndsOnlyARunThatIsNotSliding()
    {
        // A slide obstacle at 5 kills a runner that runs straight into it.
        new Host("level", "CheckS1@5", "play", "wait:1");
        Assert.True(PlayerManager.died);

        // The constructor ran only once for this test, so the flag is reset by hand before the
        // second host.
        PlayerManager.died = false;
        // Sliding at 0.1 s gets the runner through and past x = 6.
        var host = new Host("level", "CheckS1@5", "play", "wait:0.1", "slide", "wait:1");
        Assert.False(PlayerManager.died);
        Assert.True(Runner(host).x > 6);
    }

    [Fact]
    public void GutterDrownsTheRunnerAndStopsTheChaser()
    {
        // The gutter at 3 drowns the runner and sets the chaser's stop flag, after which the
        // chaser stays where it stopped.
        var host = new Host("level", "Gutter@3", "play", "wait:1");
        Assert.True(PlayerManager.died);
        Assert.Equal("DrownNS", Host.State(host.player));
        Assert.True(host.chaser.stopImmi);
        float stoppedAt = host.chaser.transform.position.x;
        host.Step("wait:1");
        Assert.Equal(stoppedAt, host.chaser.transform.position.x);
    }

    [Fact]
    public void ShortSwipeAndJumpInTheAirDoNothing()
    {
        // 50 pixels is under the 100-pixel threshold, so no jump happens.
        var host = new Host("level", "play", "wait:0.5", "swipe:50", "wait:0.2");
        Assert.Equal(0, Runner(host).y);

        // One jump, then another jump and a 200-pixel swipe 0.3 s later while airborne. The runner
        // is down at 1.1 s and still down at 1.4 s, so the airborne inputs left no second jump.
        host.Step("jump");
        host.Step("wait:0.3");
        host.Step("jump");
        host.Step("swipe:200");
        host.Step("wait:0.8");
        Assert.Equal(0, Runner(host).y);
        host.Step("wait:0.3");
        Assert.Equal(0, Runner(host).y);
    }

    [Fact]
    public void GrandTotalGoesOnFromTheSavedOne()
    {
        // A saved total of 100 plus one coin gives 101.
        PlayerPrefs.SetInt("GrandTotalScore", 100);
        new Host("level", "Coin@2", "play", "wait:1");
        Assert.Equal(101, ScoreManager.Instance.grandTotalScore);
    }

    [Fact]
    public void LevelSelectBackButtonSilentMusicAndReadyAd()
    {
        // With audio off the select music stays silent. A ready reward video is shown once, the
        // status text stays hidden, and back leads to StartScreen.
        PlayerPrefs.SetInt("Audio", -5);
        AdsManager.Instance.IsRewardVideoReady = true;
        var host = new Host("select", "back", "reward");
        Assert.Equal("StartScreen", MadLevel.currentLevelName);
        Assert.False(host.levelSelect.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, AdsManager.Instance.rewardAdsShown);
        Assert.False(host.levelSelect.StatusText.enabled);
    }

    [Fact]
    public void UnknownAspectRatioScalesByOne()
    {
        // A 1:1 ratio matches no factor, so the scale stays 1 and the element stays at 2.
        var host = new Host("level", "screen:1000x1000");
        Assert.Equal(1, host.resolution.toScale[0].localScale.x);
        Assert.Equal(2, host.resolution.toReposition[0].position.x);
    }

    [Fact]
    public void TutorialSlideObstacleLetsASlidingRunnerThrough()
    {
        // A trigger tagged 3 at x = 5 and a slide at 0.1 s. After 1.1 s the runner is between 6
        // and 20, beyond the obstacle.
        var host = new Host("demo", "3@5", "wait:0.1", "slide", "wait:1");
        Assert.InRange(host.playerDemo.transform.position.x, 6, 20);
    }
}
