// The model of the DTBox address book page (qualelia/Controls/DTBoxAddressBookControl.cs): the books are the DTBox
// address book cache's (DTBoxBrand), the configuration is iocagx, a DTBox module one that reads its symbols from a book
// (ioccj); deleting books is the window's address book deletion (iomhl), editing a module selects its node (iomcn).
global using DTBoxManager = qualelia.ADM.DTBoxBrand;
global using IoConfigVersion = iocagx;
global using DTBoxModule = ioccj;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using qualelia.IoConfiguration;
using qualelia.Utility;

/// <summary>The DTBox address book cache under the names the address book page calls.</summary>
internal static class DTBoxManagerCalls
{
    extension(qualelia.ADM.DTBoxBrand brand)
    {
        /// <summary>Brings the cache up to date with the server (again when forced); true when it changed.</summary>
        public bool ReloadAddressBooks(bool force) => brand.iodx(force);

        /// <summary>Makes a book from a solution the user picks; its name, or null.</summary>
        public string CreateAddressBook() => brand.CreateAddressbook();

        /// <summary>Makes the book again from its solution and libraries (the user may change them first); its name, or null.</summary>
        public string EditAddressBook(string name, NetworkFile solution, NetworkFile[] libraries) => brand.CreateAddressbook(name, solution, libraries);

        /// <summary>The books of the cache as last read.</summary>
        public List<DTBoxAddressBook> AddressBooks => brand.Books.Select(b => new DTBoxAddressBook(b.Key, b.Value.FilePath)).ToList();
    }
}

/// <summary>The I/O manager's calls the DTBox address book page makes.</summary>
internal static class IoManagerAppDTBoxCalls
{
    extension(IoManagerApp app)
    {
        /// <summary>Deletes the box's books on the server (all of them when names is null), after the user confirms.</summary>
        public void CallDtBoxExe(int physId, List<string> names, IWin32Window owner) => iomjp.ape?.iomhl(physId, names, owner);

        /// <summary>Selects the module's node in the main window, which opens its page.</summary>
        public void EditModule(iocalv module) => iomjp.ape?.iomcn(module);
    }
}

/// <summary>
/// A DTBox address book of the cache: its name, the time its file was written (UTC) and what the file names it was made
/// from: the solution (&lt;Solution Path=""/&gt;), the libraries (&lt;Library Path=""/&gt;) and the addresses of the
/// boxes (&lt;IpAddress&gt;), none when the file names none.
/// </summary>
public class DTBoxAddressBook
{
    public DTBoxAddressBook(string name, string file)
    {
        Name = name;
        IpAddresses = new List<IPAddress>();
        LibFiles = new NetworkFile[0];
        if (!File.Exists(file))
            return;
        FileTime = File.GetLastWriteTimeUtc(file);
        try
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            XmlElement solution = doc.DocumentElement.SelectSingleNode("Solution") as XmlElement;
            if (solution != null)
                SolutionFile = new NetworkFile(solution.GetAttribute("Path"), "", "", false);
            LibFiles = doc.DocumentElement.SelectNodes("Library").Cast<XmlElement>().Select(e => new NetworkFile(e.GetAttribute("Path"), "", "", false)).ToArray();
            foreach (XmlElement e in doc.DocumentElement.SelectNodes("IpAddress"))
            {
                IPAddress ip;
                if (IPAddress.TryParse(e.InnerText.Trim(), out ip))
                    IpAddresses.Add(ip);
            }
        }
        catch (XmlException)
        {
            // A book that is no XML names nothing it was made from.
        }
    }

    public string Name { get; private set; }

    public DateTime FileTime { get; private set; }

    /// <summary>The solution the book was made from; null when the file names none.</summary>
    public NetworkFile SolutionFile { get; private set; }

    public NetworkFile[] LibFiles { get; private set; }

    public List<IPAddress> IpAddresses { get; private set; }
}

namespace qualelia.Controls
{
    /// <summary>The DTBox icon of the signal tree images, in an image list of its own.</summary>
    internal static class DTBoxImages
    {
        public const int DTboxSmall = 0;

        public static ImageList GetImageList()
        {
            ImageList images = new ImageList();
            images.ColorDepth = ColorDepth.Depth32Bit;
            images.Images.Add(SignalTreeImageList.List.Images[ImageProvider.GetImageIndex(PcInterfaceType.interfaceDtBox)]);
            return images;
        }
    }

    /// <summary>The address (PhysId) of an interface of the type and number.</summary>
    internal static class CmdlinePhyger
    {
        public static PhysId CreatePhysId(PcInterfaceType type, int interfaceNr)
        {
            return new PhysId(type, interfaceNr);
        }
    }
}
