/*
 * Defines a row keyed by ID with a Name and a SmartInt Len, and nine TableManager subclasses that
 * each bind it to one of the tables LevelUnit_1 through LevelUnit_9.
 */
using Melnolix;

public class LvUnit : ITableItem
{
    public int ID;
    public string Name;
    public SmartInt Len;
    /// <summary>
    /// Key returns ID as the row's ITableItem key, and Name plays no part in it.
    /// </summary>
    public int Key()
    {
        return ID;
    }

}

/// <summary>
/// The nine managers are identical apart from the table name, so selecting a table means selecting
/// the manager type.
/// </summary>
public class LvUnitOneManager : TableManager<LvUnit, LvUnitOneManager>
{
    public override string TableName()
    {
        return "LevelUnit_1";
    }

}

public class LvUnitTwoManager : TableManager<LvUnit, LvUnitTwoManager>
{
    public override string TableName()
    {
        return "LevelUnit_2";
    }

}

public class LvUnitThreeManager : TableManager<LvUnit, LvUnitThreeManager>
{
    public override string TableName()
    {
        return "LevelUnit_3";
    }

}

public class LvUnitFourManager : TableManager<LvUnit, LvUnitFourManager>
{
    public override string TableName()
    {
        return "LevelUnit_4";
    }

}

public class LvUnitFiveManager : TableManager<LvUnit, LvUnitFiveManager>
{
    public override string TableName()
    {
        return "LevelUnit_5";
    }

}

public class LvUnitSixManager : TableManager<LvUnit, LvUnitSixManager>
{
    public override string TableName()
    {
        return "LevelUnit_6";
    }

}

public class LvUnitSevenManager : TableManager<LvUnit, LvUnitSevenManager>
{
    public override string TableName()
    {
        return "LevelUnit_7";
    }

}

public class LvUnitEightManager : TableManager<LvUnit, LvUnitEightManager>
{
    public override string TableName()
    {
        return "LevelUnit_8";
    }

}

public class LvUnitNineManager : TableManager<LvUnit, LvUnitNineManager>
{
    public override string TableName()
    {
        return "LevelUnit_9";
    }

}
