/*
 * Defines a priced row keyed by ID, with NUM and PRICE held as SmartInt, and binds it to the
 * CostPrice table.
 */
using Melnolix;

public class PriceUnit : ITableItem
{
    public int ID;
    public string ICON;
    public string NAME;
    public int TYPE;
    public SmartInt NUM;
    public SmartInt PRICE;

    public int Key()
    {
        return ID;
    }
}

public class CostPriceManager : TableManager<PriceUnit,CostPriceManager>
{
    public override string TableName()
    {
        return "CostPrice";
    }

}
