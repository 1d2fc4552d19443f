/*
 * Defines a reward row keyed by ID with Left, Mid and Right values held as SmartInt, and nine
 * managers that read this same row shape from the tables LevelReward_1 to LevelReward_9.
 */
using Melnolix;

public class LvReward : ITableItem
{
    public int ID;
    public SmartInt Left;
    public SmartInt Mid;
    public SmartInt Right;
    public int Key()
    {
        return ID;
    }

}

/// <summary>
/// Each manager passes itself as TableManager's second type argument, so each is a separate closed
/// generic type and any static members such as Inst exist separately per manager. Only the
/// TableName string differs, and another table needs another such subclass.
/// </summary>
public class LvRwOneManager : TableManager<LvReward, LvRwOneManager>
{
    public override string TableName()
    {
        return "LevelReward_1";
    }

}

public class LvRwTwoManager : TableManager<LvReward, LvRwTwoManager>
{
    public override string TableName()
    {
        return "LevelReward_2";
    }

}

public class LvRwThreeManager : TableManager<LvReward, LvRwThreeManager>
{
    public override string TableName()
    {
        return "LevelReward_3";
    }

}

public class LvRwFourManager : TableManager<LvReward, LvRwFourManager>
{
    public override string TableName()
    {
        return "LevelReward_4";
    }

}

public class LvRwFiveManager : TableManager<LvReward, LvRwFiveManager>
{
    public override string TableName()
    {
        return "LevelReward_5";
    }

}

public class LvRwSixManager : TableManager<LvReward, LvRwSixManager>
{
    public override string TableName()
    {
        return "LevelReward_6";
    }

}

public class LvRwSevenManager : TableManager<LvReward, LvRwSevenManager>
{
    public override string TableName()
    {
        return "LevelReward_7";
    }

}

public class LvRwEightManager : TableManager<LvReward, LvRwEightManager>
{
	public override string TableName()
	{
		return "LevelReward_8";
	}

}

public class LvRwNineManager : TableManager<LvReward, LvRwNineManager>
{
    public override string TableName()
    {
        return "LevelReward_9";
    }

}
