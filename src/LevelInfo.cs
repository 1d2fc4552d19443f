/*
 * Defines a level row keyed by ID, including score, gem cost, speed and the clip name SoundManager
 * plays, and binds it to the LevelInfo table.
 */
using Melnolix;

public class InfoUnit : ITableItem
{
    public int ID;
    public string Name;
    public string ICon;
    public int Score;
    public int Perfect;
    public int CostGem;
    public string ClipName;
    public float Speedy;
    public int Disty;

    public int Key()
    {
        return ID;
    }

}
public class LevelInfoManager : TableManager<InfoUnit,LevelInfoManager>
{
    public override string TableName()
    {
        return "LevelInfo";
    }
}
