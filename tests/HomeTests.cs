/*
 * Checks the home screen's car carousel and the prize window by running the example through
 * Game.Run and reading each show with Game.Text and Game.Has. The carousel test starts from an
 * empty data folder and steps with keys A and D, waiting 0.5 s before each show. The prize test
 * first builds a record with Record.Saved, so the start it checks reads edited bests, sums,
 * unlocks and stage scores instead of a first start's.
 */
using Xunit;

/// <summary>The home screen's car carousel, and the prize window.</summary>
public class HomeTests
{
    [Fact]
    public void CarouselShowsEachCarsNameLockAndPrice()
    {
        // Shows come back in script order: 0 is the first car, 1 is after A on it, 2 after one D,
        // 3 after a second D, and 4 after A back from the third car.
        Game g = Game.Run(Game.NewData(), "show;key A;wait 0.5;show;key D;wait 0.5;show;key D;wait 0.5;show;key A;wait 0.5;show");
        string car1 = g.Shows[0], car2 = g.Shows[2], car3 = g.Shows[3];
        Assert.Equal("Car1", Game.Text(car1, "HomeWnd/CarName"));
        Assert.True(Game.Has(car1, "HomeWnd/Lock (inactive)") && Game.Has(car1, "HomeWnd/BtnBuy (inactive)"));
        Assert.False(Game.Has(car1, "HomeWnd/BtnStart (gray)") || Game.Has(car1, "HomeWnd/BtnChallenge (gray)"));
        // A on the first car leaves the whole show's text unchanged, so that key does not move the
        // carousel off Car1.
        Assert.Equal(car1, g.Shows[1]);

        Assert.Equal("Car2", Game.Text(car2, "HomeWnd/CarName"));
        Assert.False(Game.Has(car2, "HomeWnd/Lock (inactive)"));
        Assert.Equal("500", Game.Text(car2, "HomeWnd/BtnBuy/Price"));
        Assert.True(Game.Has(car2, "HomeWnd/BtnStart (gray)") && Game.Has(car2, "HomeWnd/BtnChallenge (gray)"));
        Assert.Equal("Car3", Game.Text(car3, "HomeWnd/CarName"));
        Assert.Equal("1000", Game.Text(car3, "HomeWnd/BtnBuy/Price"));
        // D, D, then A lands back on the second car, with exactly the text it had the first time.
        Assert.Equal(car2, g.Shows[4]);
    }

    [Fact]
    public void PrizeWindowShowsTheRecordsBestsSumsLocksAndProgress()
    {
        // Record.Saved runs an empty script once to create the record, then edits its pdata. The
        // lists are zero-based, so cars[1] is Car2 and stages[1] is the second stage.
        string data = Record.Saved(p =>
        {
            p["BestScore"] = 4321; p["BestDis"] = 765; p["BestCombo"] = 12;
            p["SumEnermy"] = 3; p["SumCoin"] = 456; p["SumGem"] = 78; p["StageProc"] = 0.5;
            p["cars"][1]["unlock"] = true;
            p["stages"][0]["score"] = 3000;
            p["stages"][1]["unlock"] = true;
            p["stages"][1]["score"] = 3199;
        });
        string prize = Game.Run(data, "click PrizeIcon;wait 0.1;show").Shows[0];
        string[] texts = { "SCORE", "DISTANCE", "COMBO", "ENERMY", "COIN", "GEM" };
        int[] values = { 4321, 765, 12, 3, 456, 78 };
        for (int i = 0; i < texts.Length; i++) Assert.Equal(values[i], Game.Number(prize, "PrizeWnd/" + texts[i]));
        // A saved StageProc of 0.5 prints as 50%.
        Assert.Equal("50%", Game.Text(prize, "PrizeWnd/LvProgress"));
        // A lock shows until its car or stage is unlocked, a perfect's until the stage's score reaches Perfect.
        string[] unlocked = { "Car1", "Car2", "Stage01", "Stage02", "Perfect01" };
        // Stage 2's 3199 stays short of its Perfect, while stage 1's 3000 reaches its own.
        string[] locked = { "Car3", "Stage03", "Perfect02" };
        foreach (string icon in unlocked) Assert.True(Game.Has(prize, "PrizeWnd/" + icon + "/Lock (inactive)"), icon);
        foreach (string icon in locked) Assert.False(Game.Has(prize, "PrizeWnd/" + icon + "/Lock (inactive)"), icon);
    }
}
