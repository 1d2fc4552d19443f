using System.IO;
using Xunit;

/// <summary>Jobs 4 to 10: the story race from the home screen. Level 1's first block: middle-lane
/// coins on rows 9-15 and 28-31, left-lane gems on rows 21-23, barriers on row 18 (right), 26 (left)
/// and 52 (right); the player starts 9.5 before row 1 at 10 a second.</summary>
public class RaceTests
{
    /// <summary>Right lane from the start: the barrier on row 18, then the one on row 52.</summary>
    const string TwoBarriers = Game.StoryRace + ";wait 1;key D;wait 2;show;wait 3.1;show;wait 1";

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
        Game g = Game.Run(Game.NewData(), TwoBarriers + ";show");
        Assert.True(Game.Has(g.Shows[0], "police = 12.0 behind"));
        Assert.True(Game.Has(g.Shows[0], "StartWnd/Alarm (inactive)"));
        Assert.False(Game.Has(g.Shows[1], "StartWnd/Alarm (inactive)"));
        Assert.Contains("[StartWnd]", g.Shows[1]);
        Assert.Contains("[EndWnd]", g.Shows[2]);
        Assert.Contains("[phone] FailLevel 1", g.Output);
    }
}
