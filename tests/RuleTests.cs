/*
 * Drives the game's own classes in-process rather than through the example process. Time is
 * stepped by hand with Engine.FixedStep, Engine.Step and Engine.Run. The combo fields on Item are
 * static and shared, so each test resets or sets the state it reads before it acts.
 */
using Melnolix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Rules the race rests on, from the game's own code.</summary>
public class RuleTests
{
    [Fact]
    public void ComboGrowsOverConsecutiveRowsAndBreaksOnAGapOrABarrier()
    {
        // The item names carry the row first. Rows 9, 10 and 11 are consecutive, so they make a
        // combo of 3 whatever their lane or kind.
        Item.ComboReset();
        Item.mComboStart = -1;
        Item.ComboCount("9_Coin_mid_4", Item.TypeItem.Coin);
        Item.ComboCount("10_Gem_left_5", Item.TypeItem.Gem);
        Item.ComboCount("11_Coin_mid_6", Item.TypeItem.Coin);
        Assert.Equal(3, Item.ComboCountGet());

        // Row 13 comes after row 11, skipping row 12, so the count starts again at 1.
        Item.ComboCount("13_Coin_mid_8", Item.TypeItem.Coin);
        Assert.Equal(1, Item.ComboCountGet());

        // The row 14 obstacle breaks the chain. Row 15's coin then counts 1 even though the rows
        // are consecutive, and the max keeps the earlier 3.
        Item.ComboCount("14_Barrier_mid_8", Item.TypeItem.Obstacle);
        Item.ComboCount("15_Coin_mid_9", Item.TypeItem.Coin);
        Assert.Equal(1, Item.ComboCountGet());
        Assert.Equal(3, Item.ComboMaxGet());
    }

    [Fact]
    public void AttackNeedsTheFirstBandOfEnergyAndSpendsItAndAHitAtMaxLosesItAll()
    {
        // The point total is the coins plus the gems: 6 + 3 = 9, which is too few for an attack.
        Common<EnergyMgr>.Inst.Init();
        PlayerCom player = Common<PlayerCom>.Inst;
        player.mCoinMax = 6;
        player.mGemMax = 3;
        Assert.Equal(9, Common<EnergyMgr>.Inst.SumPoint());
        Assert.False(Common<EnergyMgr>.Inst.AttackNPC());

        player.mCoinMax = 12;
        // SumPoint is called again so that the total, 12 + 3 = 15, is recomputed before AttackNPC
        // checks it.
        Common<EnergyMgr>.Inst.SumPoint();
        Assert.True(Common<EnergyMgr>.Inst.AttackNPC());
        // The attack spent 10 of the 15, leaving 5, which is below the band, so a second attack
        // fails.
        Assert.Equal(5, Common<EnergyMgr>.Inst.SumPoint());
        Assert.False(Common<EnergyMgr>.Inst.AttackNPC());

        // 130 left after the spent 10 is Max, and a hit there loses it all.
        player.mCoinMax = 110;
        player.mGemMax = 30;
        Assert.Equal(130, Common<EnergyMgr>.Inst.SumPoint());
        Assert.Equal(EnergyMgr.EnergyLv.Max, Common<EnergyMgr>.Inst.EnergyLV);
        // A hit taken at Max drops the total from 130 to 0.
        Common<EnergyMgr>.Inst.HittedReduce();
        Assert.Equal(0, Common<EnergyMgr>.Inst.SumPoint());
    }

    [Fact]
    public void EachFlyAtTwoHundredCombosLastsFourSecondsAndThenStaysOver()
    {
        // The host carries a UIEffectManager with a screen-effect object and a ResourceMgr whose
        // SpeedUp object the test checks, so the fly's effects have objects to switch on and off.
        Engine.FixedStep = 0.02f;
        GameObject host = new GameObject("ComboTest");
        host.AddComponent<UIEffectManager>().UIScreenEffect = new GameObject("ScreenEffect");
        ResourceMgr res = host.AddComponent<ResourceMgr>();
        res.SpeedUp = new GameObject("SpeedUp");
        Item.ComboReset();
        Item.mComboCount = 200;
        // One second at 200 combos starts the first fly.
        Engine.Run(1);
        // A drop below 200 ends that fly; the next one gets its own four seconds.
        Item.mComboCount = 30;
        Engine.Step();
        Item.mComboCount = 200;
        // This is 3.5 s into the second fly, still inside its four seconds. Had the first fly's
        // time carried over (1 + 3.5 = 4.5 s), the state would no longer be Fly.
        Engine.Run(3.5f);
        Assert.Equal(ResourceMgr.ComboState.Fly, res.ComboStateGet());
        Assert.True(res.SpeedUp.activeSelf);

        // At 5.5 s the fly is over, and the state stays Max with SpeedUp hidden even though the
        // count is still 200.
        Engine.Run(2);
        Assert.Equal(ResourceMgr.ComboState.Max, res.ComboStateGet());
        Assert.False(res.SpeedUp.activeSelf);
    }

    [Fact]
    public void EveryKeyPressIsSeenAtSixtyFramesASecond()
    {
        Engine.FixedStep = 1 / 60f;
        int ups = 0;
        UIInput input = new GameObject("InputTest").AddComponent<UIInput>();
        input.MoveUpCallBack = () => ups++;
        // The half second of warm-up runs before any key is pressed. Each of the 12 presses then
        // gets exactly one step, so every press must raise one up.
        Engine.Run(0.5f);
        for (int i = 0; i < 12; i++)
        {
            Input.PressKey(KeyCode.W);
            Engine.Step();
        }
        // The step is set back to 0.02 before the assert, so it is restored even when the count
        // fails.
        Engine.FixedStep = 0.02f;
        Assert.Equal(12, ups);
    }

    [Fact]
    public void SmoothProgressBarEasesAllTheWayToItsPercent()
    {
        Engine.FixedStep = 0.02f;
        ProgressBar bar = new GameObject("BarTest").AddComponent<ProgressBar>();
        bar.ProgMod = ProgressBar.Mode.Smooth;
        bar.goProgreesBar = new GameObject("Bar");
        // The bar is 400 wide, so a half percent eased for one second should put it at x = 200,
        // give or take 1.
        bar.goProgreesBar.AddComponent<RawImage>().rectTransform.rect = new Rect(0, 0, 400, 20);
        bar.goArraw = new GameObject("Arrow");
        Engine.Step();
        bar.setPercentSmooth(0.5f);
        Engine.Run(1);
        Assert.Equal(200f, bar.goProgreesBar.transform.localPosition.x, 1f);
    }
}
