/*
 * Runs the example twice on one data folder, so the second start reads what the first one saved.
 * The sound switch's state is read from the OptionWnd/BtnSound/BtnOff/Text label, and the guide's
 * page from the GuideWnd texture line.
 */
using Xunit;

/// <summary>The options window's sound switch, and the first start's guide.</summary>
public class OptionsGuideTests
{
    [Fact]
    public void SoundOffIsKeptAfterARestartUntilSwitchedOn()
    {
        string data = Game.NewData();
        Game first = Game.Run(data, "click OptIcon;wait 0.2;show;click BtnSound;wait 0.2;show");
        Assert.Equal("ON", Game.Text(first.Shows[0], "OptionWnd/BtnSound/BtnOff/Text"));
        Assert.Equal("OFF", Game.Text(first.Shows[1], "OptionWnd/BtnSound/BtnOff/Text"));

        // This start begins at OFF, read from the saved record. One click turns it back ON, and
        // BtnClose returns to the home screen.
        Game later = Game.Run(data, "click OptIcon;wait 0.2;show;click BtnSound;wait 0.2;show;click BtnClose;wait 0.1;show");
        Assert.Equal("OFF", Game.Text(later.Shows[0], "OptionWnd/BtnSound/BtnOff/Text"));
        Assert.Equal("ON", Game.Text(later.Shows[1], "OptionWnd/BtnSound/BtnOff/Text"));
        Assert.Contains("[HomeWnd]", later.Shows[2]);
    }

    [Fact]
    public void FirstStartShowsTheGuidePageByPageThenTheRaceAndALaterStartSkipsIt()
    {
        string data = Game.NewData();
        // Each click on GuideWnd turns one page. The fourth click gets a 0.5 s wait, so the race
        // window is up by the last show.
        Game first = Game.Run(data, "click BtnStart;wait 0.1;show;click GuideWnd;show;click GuideWnd;show;"
            + "click GuideWnd;show;click GuideWnd;wait 0.5;show");
        for (int page = 1; page <= 4; page++)
        {
            // Show i-1 must hold page i, and the race window must not be open yet.
            Assert.True(Game.Has(first.Shows[page - 1], "GuideWnd texture = " + page), "page " + page);
            Assert.DoesNotContain("[StartWnd]", first.Shows[page - 1]);
        }
        Assert.Contains("[StartWnd]", first.Shows[4]);
        Assert.DoesNotContain("[GuideWnd]", first.Shows[4]);

        // The same folder now records the guide as seen, so BtnStart goes straight to the race.
        string later = Game.Run(data, "click BtnStart;wait 0.5;show").Shows[0];
        Assert.Contains("[StartWnd]", later);
        Assert.DoesNotContain("[GuideWnd]", later);
    }
}
