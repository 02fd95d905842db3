namespace qualelia.Client.View.Plr.ViewObjects.Label
{
    //type of units for dynamic label
    public enum UnitType
    {
        Default,   //use the unit from the dynamic
        NoUnit,    //show no unit
        Custom     //use custom unit string
    }
}
