/*
 * With --cheat a start holds 99999 coins and gems, as the sums below show. Without it a first
 * start has 0 coins, so the same clicks reach the refusal messages. Results are read both from the
 * window text and from the saved record through Record.Read, so each test checks what was saved as
 * well as what was shown.
 */
using Xunit;

/// <summary>Buying a car on the home screen, and the store.</summary>
public class ShopTests
{
    [Fact]
    public void BuyingACarUnlocksItAndSavesTheCoins()
    {
        string data = Game.NewData();
        // D moves to Car2, whose price is 500, and the purchase is logged as BuyCar 2 500.
        Game g = Game.Run(data, "key D;wait 0.5;click BtnBuy;wait 0.1;show", cheat: true);
        string home = g.Shows[0];
        Assert.Contains("[phone] BuyCar 2 500", g.Output);
        Assert.True(Game.Has(home, "HomeWnd/Lock (inactive)") && Game.Has(home, "HomeWnd/BtnBuy (inactive)"));
        Assert.False(Game.Has(home, "HomeWnd/BtnStart (gray)"));
        // 99999 - 500 = 99499, and the record's curCoin must match the window.
        Assert.Equal(99499, Game.Number(home, "HomeWnd/CoinIcon/TxtCoin"));
        Assert.Equal(99499, (int)Record.Read(data)["curCoin"]);
        Assert.True((bool)Record.Read(data)["cars"][1]["unlock"]);
    }

    [Fact]
    public void TooFewCoinsForACarShowsTheMessageAndOkClosesIt()
    {
        string data = Game.NewData();
        // Without the cheat the start has 0 coins, below Car2's 500.
        Game g = Game.Run(data, "key D;wait 0.5;click BtnBuy;wait 0.1;show;click BtnOk;wait 0.1;show");
        Assert.Equal(" not enough coin ! ", Game.Text(g.Shows[0], "MessageBox/Info"));
        Assert.DoesNotContain("[MessageBox]", g.Shows[1]);
        // After OK the lock is still shown, and the record keeps cars[1] locked.
        Assert.False(Game.Has(g.Shows[1], "HomeWnd/Lock (inactive)"));
        Assert.False((bool)Record.Read(data)["cars"][1]["unlock"]);
    }

    [Fact]
    public void StoreSellsGemsForCoins()
    {
        string data = Game.NewData();
        // Item2 trades 280 coins for 30 gems: 99999 - 280 = 99719 coins and 99999 + 30 = 100029
        // gems.
        Game g = Game.Run(data, "click BtnStore;wait 0.1;show;click StoreWnd/Item2;wait 0.1;show", cheat: true);
        Assert.Equal("30 Gem 280", Game.Text(g.Shows[0], "StoreWnd/Item2/Text"));
        Assert.Contains("[phone] BuyCoin 280 30", g.Output);
        Assert.Equal(99719, Game.Number(g.Shows[1], "StoreWnd/CoinIcon/TxtCoin"));
        Assert.Equal(100029, Game.Number(g.Shows[1], "StoreWnd/GemIcon/TxtGem"));
        Assert.Equal(100029, (int)Record.Read(data)["curGem"]);
    }

    [Fact]
    public void StoreRefusesACoinRowItCannotPayAndBillingRefusesAMoneyRow()
    {
        string data = Game.NewData();
        // Item1 is a coin row the empty purse cannot pay for. Item7 goes through billing, which
        // logs InitDHSDK, then Login, then a Pay after the login, and the payment fails.
        Game g = Game.Run(data, "click BtnStore;click StoreWnd/Item1;wait 0.1;show;click BtnOk;click StoreWnd/Item7;wait 0.1;show");
        Assert.Equal(" not enough coin ! ", Game.Text(g.Shows[0], "MessageBox/Info"));
        Assert.Contains("[phone] InitDHSDK", g.Output);
        Assert.DoesNotContain("UnityAndroid is null!!", g.Output);
        int login = g.Output.IndexOf("[phone] Login\n");
        Assert.True(login > 0 && g.Output.IndexOf("[phone] Pay ", login) > login);
        Assert.Equal("Pay Failed ! please retry", Game.Text(g.Shows[1], "MessageBox/Info"));
        // Neither the refused row nor the failed payment changes the coins on screen or the gems
        // saved in the record.
        Assert.Equal(0, Game.Number(g.Shows[1], "StoreWnd/CoinIcon/TxtCoin"));
        Assert.Equal(0, (int)Record.Read(data)["curGem"]);
    }
}
