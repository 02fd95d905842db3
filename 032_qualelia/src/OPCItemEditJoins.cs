// The OPC item column editor (qualelia/OPCItemEdit.cs) under the names of the built OPC module page: its grid is the signal
// grid z, the panel three parents up the OPC module page (connected while it has a server proxy; its browser picks the
// item), the item dialog the page's OPC browser, and a signal's OPC item id its Source (an OPC item's tag, iocamk.Path).
global using OPCItemPropGrid = z;
global using OPCControl = OPCModuleControl;
global using OPCSelectItem = OPCBrowser;

using qualelia.Client.IoManager;

internal static class OPCItemEditJoins
{
    extension(z grid)
    {
        /// <summary>The grid shows digital (boolean) signals.</summary>
        public bool IsBooleanNode => !grid.ioma;
    }

    extension(OPCModuleControl page)
    {
        public bool IsServerConnected() => page.GetOPCServerProxy != null;

        /// <summary>The page's OPC browser (null while no server is connected).</summary>
        public OPCBrowser GetOPCItemSelect() => page.GetOpcBrowser();

        /// <summary>The module's items have a data type of their own (text), not the OPC module's analog values.</summary>
        public bool DataTypeDefined => !page.IsAnalog;
    }

    extension(OPCBrowser browser)
    {
        public bool MultiSelect
        {
            get { return browser.IsCapture; }
            set { browser.IsCapture = value; }
        }

        public DataTypeMode DataType
        {
            get { return browser.TypeMode; }
            set { browser.TypeMode = value; }
        }

        public string OPCItemID
        {
            get { return browser.ItemName; }
            set { browser.ItemName = value; }
        }

        /// <summary>The name the picked item gives its signal.</summary>
        public string OPCPath => browser.FullSignalName;
    }

    extension(iocbao signal)
    {
        public string opcItemID
        {
            get { return signal.Source; }
            set { signal.Source = value; }
        }
    }

    extension(DataTypeMode)
    {
        /// <summary>The OPC item editor's mode of a boolean signal: digital items.</summary>
        public static DataTypeMode Boolean => DataTypeMode.Digital;

        /// <summary>The OPC item editor's mode of a measurement: analog items.</summary>
        public static DataTypeMode Measurement => DataTypeMode.Analog;
    }
}
