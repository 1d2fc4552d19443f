/*
 * Runs the game on fresh data with scripted clicks, waits and network switches, then checks the
 * home gem ad: the reward message and gem count, the saved gems, the gray countdown on GetGem, and
 * the refusal while offline.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The home ad (GetGem) with its 300 s cooldown, and the network watch.</summary>
public class AdTests
{
    /// <summary>
    /// Counts output lines that are exactly the phone's PlayAdv 0 call, one per ad played.
    /// </summary>
    static int Ads(Game g)
    {
        return Regex.Matches(g.Output, @"^\[phone\] PlayAdv 0$", RegexOptions.Multiline).Count;
    }

    [Fact]
    public void HomeAdGivesThirtyGemsThenWaitsThreeHundredSeconds()
    {
        string data = Game.NewData();
        // The first ad of a start: its cooldown lasts the full 300 s too.
        Game g = Game.Run(data, "click GetGem;wait 0.1;show;click BtnOk;wait 1.5;click GetGem;wait 0.1;show;"
            + "wait 297;show;wait 2;show");
        // Shows are in script order: after the first ad and OK, the second click finds 4:59 left
        // and plays nothing, so there is one ad in all; 297 s later 0:2 is left, and 2 s after
        // that the button is free with an empty label.
        string ad = g.Shows[0], counting = g.Shows[1], last = g.Shows[2], free = g.Shows[3];
        Assert.Equal("Get 30 Gem ! Congratulations.", Game.Text(ad, "MessageBox/Info"));
        Assert.Equal(30, Game.Number(ad, "HomeWnd/GemIcon/TxtGem"));
        Assert.Equal(30, (int)Record.Read(data)["curGem"]);
        Assert.True(Game.Has(counting, "HomeWnd/GetGem (gray)"));
        Assert.Equal("4:59", Game.Text(counting, "HomeWnd/GetGem/Text"));
        Assert.Equal(1, Ads(g));
        Assert.Equal(30, Game.Number(counting, "HomeWnd/GemIcon/TxtGem"));
        Assert.True(Game.Has(last, "HomeWnd/GetGem (gray)"));
        Assert.Equal("0:2", Game.Text(last, "HomeWnd/GetGem/Text"));
        Assert.False(Game.Has(free, "HomeWnd/GetGem (gray)"));
        Assert.Equal("", Game.Text(free, "HomeWnd/GetGem/Text"));
    }

    [Fact]
    public void OfflineTheAdButtonGraysAndRefusesUntilTheNextCheckFindsTheNetwork()
    {
        Game g = Game.Run(Game.NewData(), "net off;wait 30;show;click GetGem;wait 0.1;show;click BtnOk;net on;wait 30;click GetGem;wait 0.1;show");
        Assert.True(Game.Has(g.Shows[0], "HomeWnd/GetGem (gray)"));
        Assert.Equal("NetWork Error!!", Game.Text(g.Shows[1], "MessageBox/Info"));
        Assert.Equal(0, Game.Number(g.Shows[1], "HomeWnd/GemIcon/TxtGem"));
        Assert.Equal(1, Ads(g));
        Assert.Equal("Get 30 Gem ! Congratulations.", Game.Text(g.Shows[2], "MessageBox/Info"));
    }
}
