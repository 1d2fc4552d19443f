/*
 * Starts the game on a fresh data folder and checks the first home screen and the saved record,
 * then checks that a later start on the same folder reads back a purchase made in a cheat start.
 */
using System.IO;
using Xunit;

/// <summary>Boot to home with the tables, the record and the windows.</summary>
public class BootTests
{
    [Fact]
    public void FirstStartShowsTheNewRecordAndSavesIt()
    {
        string data = Game.NewData();
        Game g = Game.Run(data, "show");
        string home = g.Shows[0];
        Assert.Equal("0", Game.Text(home, "HomeWnd/CoinIcon/TxtCoin"));
        Assert.Equal("0", Game.Text(home, "HomeWnd/GemIcon/TxtGem"));
        Assert.Equal("Car1", Game.Text(home, "HomeWnd/CarName"));
        Assert.True(Game.Has(home, "HomeWnd/Lock (inactive)"));
        Assert.Contains("\"curCoin\":0", File.ReadAllText(Path.Combine(data, "SaveData.txt")));
    }

    [Fact]
    public void CheatStartFillsTheRecordAndALaterStartReadsTheSave()
    {
        string data = Game.NewData();
        Game first = Game.Run(data, "show;key D;wait 0.5;click BtnBuy;wait 0.1;show", cheat: true);
        Assert.Equal("99999", Game.Text(first.Shows[0], "HomeWnd/CoinIcon/TxtCoin"));
        // D moves to the second car and BtnBuy spends 500 coins: 99999 − 500 = 99499.
        Assert.Equal("99499", Game.Text(first.Shows[1], "HomeWnd/CoinIcon/TxtCoin"));

        Game later = Game.Run(data, "show;key D;wait 0.5;show");
        Assert.Equal("99499", Game.Text(later.Shows[0], "HomeWnd/CoinIcon/TxtCoin"));
        // The later start has no cheat, so its 99499 coins and the bought Car2 with no lock come
        // from the save.
        Assert.Equal("Car2", Game.Text(later.Shows[1], "HomeWnd/CarName"));
        Assert.True(Game.Has(later.Shows[1], "HomeWnd/Lock (inactive)"));
    }
}
