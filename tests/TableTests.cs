/*
 * Loads the game's data tables in-process and checks single rows, then sends the login record type
 * through LitJson and back.
 */
using LitJson;
using Melnolix;
using Xunit;

public class TableTests
{
    [Fact]
    public void TableRowParsesIntoItsFields()
    {
        // Row ID 2 holds the same Car2 and 500 that the home screen shows, and the table has 12
        // cars in all.
        CarUnit car = CarCostManager.Inst.GetItem(2);
        Assert.Equal(2, car.ID);
        Assert.Equal("Car2", car.Name);
        Assert.Equal(500, car.Cost);
        Assert.Equal(12, CarCostManager.Inst.GetAllItem().Length);

        Assert.Equal(101f, LevelInfoManager.Inst.GetItem(1).Speedy);

        // Row 9 marks only the middle lane, matching the row where the race tests' middle-lane
        // coins begin.
        LvReward row = Singleton<LvRwOneManager>.Inst.GetItem(9);
        Assert.Equal(0, (int)row.Left);
        Assert.Equal(1, (int)row.Mid);
        Assert.Equal(0, (int)row.Right);
    }

    [Fact]
    public void RecordWithSmartIntGoesThroughLitJsonAndBack()
    {
        LoginCom.rspData rsp = new LoginCom.rspData();
        rsp.code = 200;
        rsp.pdata = new LoginCom.playerData();
        rsp.pdata.curCoin = 1234;
        rsp.pdata.curGem = 56;

        // curCoin and curGem must write as plain numbers and read back to the same ints.
        string json = JsonMapper.ToJson(rsp);
        Assert.Contains("\"curCoin\":1234", json);
        Assert.Contains("\"curGem\":56", json);

        LoginCom.rspData back = JsonMapper.ToObject<LoginCom.rspData>(json);
        Assert.Equal(1234, (int)back.pdata.curCoin);
        Assert.Equal(56, (int)back.pdata.curGem);
    }
}
