using Melnolix;
using Xunit;

/// <summary>Rules the race rests on, from the game's own code.</summary>
public class RuleTests
{
    [Fact]
    public void ComboGrowsOverConsecutiveRowsAndBreaksOnAGapOrABarrier()
    {
        Item.ComboReset();
        Item.mComboStart = -1;
        Item.ComboCount("9_Coin_mid_4", Item.TypeItem.Coin);
        Item.ComboCount("10_Gem_left_5", Item.TypeItem.Gem);
        Item.ComboCount("11_Coin_mid_6", Item.TypeItem.Coin);
        Assert.Equal(3, Item.ComboCountGet());

        Item.ComboCount("13_Coin_mid_8", Item.TypeItem.Coin);
        Assert.Equal(1, Item.ComboCountGet());

        Item.ComboCount("14_Barrier_mid_8", Item.TypeItem.Obstacle);
        Item.ComboCount("15_Coin_mid_9", Item.TypeItem.Coin);
        Assert.Equal(1, Item.ComboCountGet());
        Assert.Equal(3, Item.ComboMaxGet());
    }

    [Fact]
    public void AttackNeedsTheFirstBandOfEnergyAndSpendsIt()
    {
        Common<EnergyMgr>.Inst.Init();
        PlayerCom player = Common<PlayerCom>.Inst;
        player.mCoinMax = 6;
        player.mGemMax = 3;
        Assert.Equal(9, Common<EnergyMgr>.Inst.SumPoint());
        Assert.False(Common<EnergyMgr>.Inst.AttackNPC());

        player.mCoinMax = 12;
        Common<EnergyMgr>.Inst.SumPoint();
        Assert.True(Common<EnergyMgr>.Inst.AttackNPC());
        Assert.Equal(5, Common<EnergyMgr>.Inst.SumPoint());
        Assert.False(Common<EnergyMgr>.Inst.AttackNPC());
    }
}
