/*
 * Defines a car row of name, level and cost keyed by ID, and binds it to the CarCost table through
 * TableManager.
 */
using UnityEngine;
using Melnolix;

public class CarUnit : ITableItem
{
    public int ID;
    public string Name;
    public int Level;
    public int Cost;

    public int Key()
    {
        return ID;
    }
}

public class CarCostManager : TableManager<CarUnit, CarCostManager>
{
    public override string TableName()
    {
        return "CarCost";
    }
}
