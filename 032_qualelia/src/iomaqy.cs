/// <summary>
/// Supplies an iomaqx as the connector grid when one is asked for and leaves every other case to
/// iomaqz.
/// </summary>
internal class iomaqy : iomaqz
{
  protected override z ionf(bool createConnectorGrid)
  {
    if (createConnectorGrid)
      return new iomaqx();
    return base.ionf(createConnectorGrid);
  }
}
