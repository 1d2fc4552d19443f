/*
 * Opens the stage picker from home through Game.Run scripts and checks what it shows for the
 * first, a locked and a bought stage, the gem price and its refusal when gems are short, and the
 * scores read from a prepared save.
 */
using Xunit;

/// <summary>The stage picker: move, lock, price, score, unlock with gems, close.</summary>
public class ChallengeWndTests
{
    [Fact]
    public void PickerMovesToALockedStageUnlocksItWithGemsAndCloses()
    {
        string data = Game.NewData();
        Game g = Game.Run(data, "click BtnChallenge;wait 0.1;show;key D;wait 0.5;click BtnStart;wait 0.5;show;"
            + "click BtnUnLock;wait 0.1;show;click BtnClose;wait 0.1;show", cheat: true);
        // Four shows: stage 1, stage 2 after D, stage 2 after unlocking, and home after closing;
        // clicking the gray BtnStart in between opens no window.
        string stage1 = g.Shows[0], stage2 = g.Shows[1], bought = g.Shows[2];
        Assert.True(Game.Has(stage1, "ChanllengeWnd/BtnUnLock (inactive)"));
        Assert.Equal("0", Game.Text(stage1, "ChanllengeWnd/InfoRoot/PerScore"));

        // A locked stage: its price, no score, a gray start that does nothing.
        Assert.Equal("Stage 2", Game.Text(stage2, "ChanllengeWnd/Grid/Music2/TEXT2"));
        Assert.Equal("20", Game.Text(stage2, "ChanllengeWnd/BtnUnLock/Price"));
        Assert.True(Game.Has(stage2, "ChanllengeWnd/InfoRoot (inactive)") && Game.Has(stage2, "ChanllengeWnd/BtnStart (gray)"));
        Assert.DoesNotContain("[GuideWnd]", stage2);
        Assert.DoesNotContain("[StartWnd]", stage2);

        Assert.Contains("[phone] BuyLevel 2 20", g.Output);
        Assert.True(Game.Has(bought, "ChanllengeWnd/BtnUnLock (inactive)"));
        Assert.False(Game.Has(bought, "ChanllengeWnd/BtnStart (gray)"));
        // The cheat start's 99999 gems less the 20-gem price gives 99979, both shown and saved.
        Assert.Equal(99979, Game.Number(bought, "ChanllengeWnd/GemIcon/TxtGem"));
        Assert.Equal(99979, (int)Record.Read(data)["curGem"]);
        // stages is indexed from zero, so entry 1 is Stage 2.
        Assert.True((bool)Record.Read(data)["stages"][1]["unlock"]);
        Assert.Equal(99979, Game.Number(g.Shows[3], "HomeWnd/GemIcon/TxtGem"));
    }

    [Fact]
    public void TooFewGemsLeaveTheStageLocked()
    {
        string data = Game.NewData();
        // A fresh record starts with 0 gems, so the 20-gem unlock is refused.
        Game g = Game.Run(data, "click BtnChallenge;key D;wait 0.5;click BtnUnLock;wait 0.1;show");
        Assert.Equal(" not enough Gem ! ", Game.Text(g.Shows[0], "MessageBox/Info"));
        Assert.Equal("20", Game.Text(g.Shows[0], "ChanllengeWnd/BtnUnLock/Price"));
        Assert.False((bool)Record.Read(data)["stages"][1]["unlock"]);
    }

    [Fact]
    public void MovingBetweenUnlockedStagesShowsEachStagesScore()
    {
        // Builds a data folder whose record has been edited by the callback, used in place of
        // Game.NewData.
        string data = Record.Saved(p =>
        {
            p["stages"][0]["score"] = 900;
            p["stages"][1]["unlock"] = true;
            p["stages"][1]["score"] = 3200;
        });
        Game g = Game.Run(data, "click BtnChallenge;wait 0.1;show;key D;wait 0.5;show");
        Assert.Equal("900", Game.Text(g.Shows[0], "ChanllengeWnd/InfoRoot/PerScore"));
        Assert.True(Game.Has(g.Shows[0], "ChanllengeWnd/InfoRoot/Perfect (inactive)"));
        Assert.Equal("3200", Game.Text(g.Shows[1], "ChanllengeWnd/InfoRoot/PerScore"));
        Assert.False(Game.Has(g.Shows[1], "ChanllengeWnd/InfoRoot/Perfect (inactive)"));
    }
}
