using System.IO;
using Xunit;

/// <summary>The story race from the home screen. Level 1's first block: middle-lane
/// coins on rows 9-15 and 28-31, left-lane gems on rows 21-23, barriers on row 18 (right), 26 (left)
/// and 52 (right); the player starts 9.5 before row 1 at 10 a second.</summary>
public class RaceTests
{
    /// <summary>Right lane from the start: the barrier on row 18, then the one on row 52; back to the
    /// middle lane, where the police car meets the player whatever lane it drives in.</summary>
    const string TwoBarriers = "wait 1;key D;wait 2;show;wait 3.1;show;key A;wait 1";

    const string ChallengeRace = "click BtnChallenge;click BtnStart;" + Game.Guide;

    /// <summary>Once the guide has been seen.</summary>
    const string NextChallengeRace = "click BtnChallenge;click BtnStart";

    [Fact]
    public void StoryRaceBuildsTheTrackInBatchesAndCountsOnTheHud()
    {
        Game g = Game.Run(Game.NewData(), Game.StoryRace + ";wait 2.5;show;wait 32;show");
        string early = g.Shows[0], later = g.Shows[1];
        Assert.Contains("[phone] StartLevel 1", g.Output);
        Assert.True(Game.Has(early, "track = 0..9 (10 blocks)"));
        Assert.True(Game.Has(early, "music = Music1 (playing)"));
        Assert.Equal(7, Game.Number(early, "StartWnd/CoinIcon/TxtCoin"));
        Assert.InRange(Game.Number(early, "StartWnd/TxtDistance"), 5, 25);
        Assert.True(Game.Has(later, "track = 8..19 (12 blocks)"));
        Assert.True(Game.Number(later, "StartWnd/TxtDistance") > 250);
        Assert.True(Game.Number(later, "StartWnd/CoinIcon/TxtCoin") > 50);
    }

    [Fact]
    public void SteeringTakesTheLanesPickupsAndGrowsTheCombo()
    {
        // Middle coins (7), left gems (3), middle coins again (4): one combo of at least 14 rows;
        // then the barriers on rows 44 (left) and 52 (right) end the race.
        Game g = Game.Run(Game.NewData(), Game.StoryRace + ";wait 2.5;show;key A;wait 0.7;show;key D;wait 1.1;show;key A;wait 1;key D;key D;wait 1;show");
        Assert.Equal("7", Game.Text(g.Shows[0], "StartWnd/CoinIcon/TxtCoin"));
        Assert.Equal("0", Game.Text(g.Shows[0], "StartWnd/GemIcon/TxtGem"));
        Assert.Equal("7", Game.Text(g.Shows[1], "StartWnd/CoinIcon/TxtCoin"));
        Assert.Equal("3", Game.Text(g.Shows[1], "StartWnd/GemIcon/TxtGem"));
        Assert.True(Game.Number(g.Shows[2], "StartWnd/CoinIcon/TxtCoin") >= 11);
        Assert.True(Game.Number(g.Shows[3], "EndWnd/COMBO") >= 14);
    }

    [Fact]
    public void BarrierHitsBringThePoliceCloserUntilItCatchesThePlayer()
    {
        Game g = Game.Run(Game.NewData(), Game.StoryRace + ";" + TwoBarriers + ";show");
        Assert.True(Game.Has(g.Shows[0], "police = 12.0 behind"));
        Assert.True(Game.Has(g.Shows[0], "StartWnd/Alarm (inactive)"));
        Assert.False(Game.Has(g.Shows[1], "StartWnd/Alarm (inactive)"));
        Assert.Contains("[StartWnd]", g.Shows[1]);
        Assert.Contains("[EndWnd]", g.Shows[2]);
        Assert.Contains("[phone] FailLevel 1", g.Output);
    }

    [Fact]
    public void MissileHitsThePoliceCarAndCountsOnTheEndScreen()
    {
        // Eleven middle-lane coins by row 31 give the energy for one attack.
        Game g = Game.Run(Game.NewData(), ChallengeRace + ";wait 4.5;key W;wait 1;show;wait 16;show");
        Assert.True(Game.Has(g.Shows[0], "police = 20.0 behind"));
        Assert.Equal("1", Game.Text(g.Shows[1], "EndWnd/ENERMY"));
    }

    [Fact]
    public void StoryRaceIsWonAfterTheLastBatch()
    {
        Game g = Game.Run(Game.NewData(), Game.StoryRace + ";wait 70;show;wait 30;show");
        Assert.True(Game.Has(g.Shows[0], "track = 18..26 (9 blocks)"));
        Assert.Contains("[StartWnd]", g.Shows[0]);
        Assert.Contains("[EndWnd]", g.Shows[1]);
        Assert.DoesNotContain("[phone] FailLevel", g.Output);
        Assert.Contains("[phone] FinishLevel 1", g.Output);
    }

    [Fact]
    public void EndScreenScoresSavesRewardsKeepsBestsAndRestartsOrGoesHome()
    {
        string data = Game.NewData();
        // A: middle, left and middle again, then the barriers on rows 44 and 52; B: the two right barriers.
        Game g = Game.Run(data, Game.StoryRace + ";wait 2.5;key A;wait 0.7;key D;wait 1.1;key A;wait 1;key D;key D;wait 1;show"
            + ";click BtnReStart;wait 0.5;show;" + TwoBarriers + ";show;click BtnHome;wait 0.1;show");
        string a = g.Shows[0], restarted = g.Shows[1], b = g.Shows[4], home = g.Shows[5];
        int score = Game.Number(a, "EndWnd/DISTANCE") + 50 * Game.Number(a, "EndWnd/GOLD") + 50 * Game.Number(a, "EndWnd/GEM")
            + 100 * Game.Number(a, "EndWnd/COMBO") + 450 * Game.Number(a, "EndWnd/ENERMY");
        Assert.Equal(score, Game.Number(a, "EndWnd/TOTALSCORE"));
        // Rewards are half the coins and a tenth of the gems, rounded up.
        int coinsA = (Game.Number(a, "EndWnd/GOLD") + 1) / 2;
        Assert.Equal(coinsA, Game.Number(a, "EndWnd/TxtCoin"));
        Assert.Equal((Game.Number(a, "EndWnd/GEM") + 9) / 10, Game.Number(a, "EndWnd/TxtGem"));
        Assert.Equal("0", Game.Text(restarted, "StartWnd/CoinIcon/TxtCoin"));
        Assert.True(Game.Has(restarted, "track = 0..9 (10 blocks)"));
        Assert.True(Game.Number(b, "EndWnd/TOTALSCORE") < score);
        int coins = coinsA + (Game.Number(b, "EndWnd/GOLD") + 1) / 2;
        Assert.Equal(coins, Game.Number(home, "HomeWnd/CoinIcon/TxtCoin"));
        string save = File.ReadAllText(Path.Combine(data, "SaveData.txt"));
        Assert.Contains("\"curCoin\":" + coins + ",", save);
        Assert.Contains("\"BestScore\":" + score + ",", save);
        Assert.DoesNotContain("\"StageProc\":0.0,", save);
    }

    [Fact]
    public void RestartedRaceStartsAfreshWithoutTheLastRacesHitsOrProgress()
    {
        // A missile hit and 5.5 s of road, then a restarted race caught after 51 of its own.
        string data = Game.NewData();
        Game g = Game.Run(data, Game.StoryRace + ";wait 4.5;key W;wait 1;click BtnPause;click BtnReStart;" + TwoBarriers + ";show");
        Assert.Equal(51, Game.Number(g.Shows[2], "EndWnd/DISTANCE"));
        Assert.Equal("0", Game.Text(g.Shows[2], "EndWnd/ENERMY"));
        Assert.Equal(0, (int)Record.Read(data)["SumEnermy"]);
        Assert.InRange((float)Record.Read(data)["StageProc"], 0.05f, 0.07f);
    }

    [Fact]
    public void PauseResumeRestartAndHomeDuringARace()
    {
        Game g = Game.Run(Game.NewData(), Game.StoryRace + ";wait 3;click BtnPause;show;wait 2;show;click BtnResume;wait 1;show"
            + ";click BtnPause;click BtnReStart;wait 0.5;show;wait 2;click BtnPause;click BtnHome;wait 0.5;show;click BtnStart;wait 40;show");
        string paused = g.Shows[0];
        Assert.Contains("[PauseWnd]", paused);
        Assert.True(Game.Has(paused, "music = Music1 (stopped)"));
        Assert.Equal(Game.Text(paused, "StartWnd/TxtDistance"), Game.Text(g.Shows[1], "StartWnd/TxtDistance"));
        Assert.True(Game.Number(g.Shows[2], "StartWnd/TxtDistance") > Game.Number(paused, "StartWnd/TxtDistance"));
        Assert.DoesNotContain("[PauseWnd]", g.Shows[2]);
        Assert.Equal("0", Game.Text(g.Shows[3], "StartWnd/TxtDistance"));
        Assert.Contains("[HomeWnd]", g.Shows[4]);
        Assert.DoesNotContain("[StartWnd]", g.Shows[4]);
        // Afresh: one track, its second batch built once, and the HUD counting from zero.
        Assert.True(Game.Has(g.Shows[5], "track = 8..19 (12 blocks)"));
        Assert.InRange(Game.Number(g.Shows[5], "StartWnd/TxtDistance"), 300, 420);
    }

    [Fact]
    public void EndScreenAdDoublesALostRaceOnceAndAddsCoinsAfterAWin()
    {
        Game g = Game.Run(Game.NewData(), Game.StoryRace + ";" + TwoBarriers + ";show;click BtnAdv;wait 0.1;show;click BtnOk;click BtnAdv;wait 0.1"
            + ";click BtnHome;" + NextChallengeRace + ";wait 20;show;click BtnAdv;wait 0.1;show");
        string lost = g.Shows[2], doubled = g.Shows[3], won = g.Shows[4], paid = g.Shows[5];
        Assert.Equal("Get Double Reward ! Congratulations.", Game.Text(doubled, "MessageBox/Info"));
        Assert.Equal(2 * Game.Number(lost, "EndWnd/TxtCoin"), Game.Number(doubled, "EndWnd/TxtCoin"));
        Assert.Equal(2 * Game.Number(lost, "EndWnd/TxtGem"), Game.Number(doubled, "EndWnd/TxtGem"));
        // One ad on each end screen: the second click on the first one plays none.
        Assert.Equal(3, g.Output.Split("[phone] PlayAdv 1").Length);
        Assert.Equal("Get 200 Coin ! Congratulations.", Game.Text(paid, "MessageBox/Info"));
        Assert.Equal(Game.Number(won, "EndWnd/TxtCoin") + 200, Game.Number(paid, "EndWnd/TxtCoin"));
    }

    [Fact]
    public void ChallengeRaceRunsTheChosenStageAndKeepsItsScore()
    {
        Game g = Game.Run(Game.NewData(), "click BtnChallenge;key D;wait 0.5;click BtnUnLock;click BtnStart;" + Game.Guide
            + ";wait 2;show;wait 18;show;click BtnHome;click BtnChallenge;wait 0.1;show", cheat: true);
        Assert.Contains("[phone] StartLevel 2", g.Output);
        Assert.True(Game.Has(g.Shows[0], "music = Music2 (playing)"));
        Assert.True(Game.Has(g.Shows[0], "track = 0..2 (3 blocks)"));
        string score = Game.Text(g.Shows[1], "EndWnd/TOTALSCORE");
        Assert.Equal("Stage 2", Game.Text(g.Shows[2], "ChanllengeWnd/Grid/Music2/TEXT2"));
        Assert.Equal(score, Game.Text(g.Shows[2], "ChanllengeWnd/InfoRoot/PerScore"));
    }
}
