/*
 * Describes four prebuilt driver packages and builds a static table that maps integer keys to
 * them. Each package pairs a source name with a destination name for the inf, sys and cat files.
 * The static constructor fills the package fields and the table before any member is first used.
 * Callers look up FobDNetworkDriverFiles by key and then copy each resource name to its
 * destination name.
 */
using System;
using System.Collections.Generic;

namespace qualelia.Installer.FOBDNetwork
{
  class DriverPackageFiles
  {
    static DriverPackageFiles fobdnetw_w7;
    static DriverPackageFiles fobdnetw_w7x64;
    static DriverPackageFiles fobdnetw_w10;
    static DriverPackageFiles fobdnetw_w10x64;

    /// <summary>
    /// All four packages share one inf name. The 64-bit ones install the sys under an _x64 name,
    /// while the cat depends only on the Windows generation, so W7 and W7x64 share one cat.
    /// </summary>
    static DriverPackageFiles()
    {
      // W7 32bit
      fobdnetw_w7 = new DriverPackageFiles("qualeliaFOBDNetwork.inf", "qualeliaFOBDNetwork.inf",
        "qualeliaFOBDNetwork_W7.sys", "qualeliaFOBDNetwork.sys",
        "qualeliaFOBDNetwork_W7.cat", "qualeliaFOBDNetwork.cat");

      // W7 64bit
      fobdnetw_w7x64 = new DriverPackageFiles("qualeliaFOBDNetwork.inf", "qualeliaFOBDNetwork.inf",
        "qualeliaFOBDNetwork_W7x64.sys", "qualeliaFOBDNetwork_x64.sys",
        "qualeliaFOBDNetwork_W7.cat", "qualeliaFOBDNetwork.cat");

      // W10 32bit
      fobdnetw_w10 = new DriverPackageFiles("qualeliaFOBDNetwork.inf", "qualeliaFOBDNetwork.inf",
        "qualeliaFOBDNetwork_W10.sys", "qualeliaFOBDNetwork.sys",
        "qualeliaFOBDNetwork_W10.cat", "qualeliaFOBDNetwork.cat");

      // W10 64bit
      fobdnetw_w10x64 = new DriverPackageFiles("qualeliaFOBDNetwork.inf", "qualeliaFOBDNetwork.inf",
        "qualeliaFOBDNetwork_W10x64.sys", "qualeliaFOBDNetwork_x64.sys",
        "qualeliaFOBDNetwork_W10.cat", "qualeliaFOBDNetwork.cat");

      // Several keys point at the same instance, so 6001, 6002 and 6003 all yield fobdnetw_w7. A
      // key not listed makes the indexer throw KeyNotFoundException, so use TryGetValue for
      // unknown keys.
      FobDNetworkDriverFiles = new Dictionary<int, DriverPackageFiles>();
      FobDNetworkDriverFiles[6001] = fobdnetw_w7;
      FobDNetworkDriverFiles[6002] = fobdnetw_w7;
      FobDNetworkDriverFiles[6003] = fobdnetw_w7;
      FobDNetworkDriverFiles[10000] = fobdnetw_w10;
      FobDNetworkDriverFiles[71537] = fobdnetw_w7x64;
      FobDNetworkDriverFiles[71538] = fobdnetw_w7x64;
      FobDNetworkDriverFiles[71539] = fobdnetw_w7x64;
      FobDNetworkDriverFiles[75536] = fobdnetw_w10x64;
    }

    public DriverPackageFiles(string infResName, string infDstName,
        string sysResName, string sysDstName, string catResName, string catDstName,
        params Tuple<string, string>[] additionalFiles)
    {
      InfResourceName = infResName;
      InfDestinationName = infDstName;
      SysResourceName = sysResName;
      SysDestinationName = sysDstName;
      CatResourceName = catResName;
      CatDestinationName = catDstName;
      // When no extra files are passed, params supplies an empty array here rather than null.
      OtherFiles = additionalFiles;
    }

    public string InfResourceName;
    public string InfDestinationName;
    public string SysResourceName;
    public string SysDestinationName;
    public string CatResourceName;
    public string CatDestinationName;

    //resource name <users dll name
    public Tuple<string, string>[] OtherFiles;

    public static Dictionary<int, DriverPackageFiles> FobDNetworkDriverFiles;
  }
}
