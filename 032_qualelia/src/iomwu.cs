/// <summary>
/// The MMC module page as the MMC request interface page (iomwr) finds it in the window's page cache ("MmcModuleControl"):
/// told (ede) when the interface's configuration is complete, so it shows the VEs' signals again.
/// </summary>
internal interface iomwu
{
    void ede();
}
