/// <summary>The page an expert profile editor opens on: the profile's properties, its band table or its marker table.</summary>
public enum PageToActivate
{
    Properties,
    BandTable,
    MarkerTable
}
