/*
 * Launches the S7 address-book tool in one of four modes chosen from command-line switches, and
 * returns an exit code. With a parent window handle and a destination directory, it does one of
 * two things. It can run the progress dialog over a CPU list file to update address books. Or it
 * can show the address-book dialog and write the path of the last created book to a result file.
 * With a device number but without that pair, it connects to a PLC without a UI and reports
 * through stdout and stderr via S7AdbConsoleReporter. Otherwise the normal interactive form runs.
 */
using System;
using System.IO;
using System.Windows.Forms;
using qualelia.S7Adb;
using System.Text;
using Microsoft.Win32;

namespace qualelia.Client.IoManager.S7Symbol
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static int Main()
        {
            Application.EnableVisualStyles();

            // Stays null unless /parenthwnd: carries a decimal integer; together with destDir it
            // selects the dialog modes below.
            WindowWrapper parentForm = null;
            string destDir = null;
            string resultFile = null;
            string updateAdbFile = null;
            string cpuFile = null;

            string symbolDir = null;
            // -1 means no device; a non-numeric /device: value also resets it to -1, so only 0 or
            // above selects PLC mode.
            int deviceNumber = -1;
            string connectionParameters = null;
            string password = null;

            // Element 0 is the program path, which matches no switch and is skipped; later
            // repetitions of a switch overwrite earlier ones and unknown arguments are ignored.
            string[] args = Environment.GetCommandLineArgs();
            for (int i = 0; i < args.Length; ++i)
            {
                string param = args[i];
                // Options are matched in lower case; paths keep their case (a file system may
                // tell cases apart), addresses are lower-cased.
                string pl = param.ToLower();
                if (pl.StartsWith("/parenthwnd:"))
                {
                    pl = pl.Substring("/parenthwnd:".Length);
                    int hwnd;
                    // The handle is read as a signed decimal Int32, e.g. "/parenthwnd:1234" wraps
                    // handle 1234; unparsable text leaves parentForm null.
                    if (Int32.TryParse(pl, out hwnd))
                    {
                        IntPtr hWnd = new IntPtr(hwnd);
                        parentForm = new WindowWrapper(hWnd);
                    }
                }
                else if (pl.StartsWith("/destpath:"))
                {
                    destDir = param.Substring("/destpath:".Length);
                    // Surrounding double quotes are stripped, as for every path-like value below.
                    destDir = destDir.Trim(new char[] { '"' });
                }
                else if (pl.StartsWith("/resultfile:"))
                {
                    resultFile = param.Substring("/resultfile:".Length);
                    resultFile = resultFile.Trim(new char[] { '"' });
                }
                else if (pl.StartsWith("/updateadb:"))
                {
                    updateAdbFile = param.Substring("/updateadb:".Length);
                    updateAdbFile = updateAdbFile.Trim(new char[] { '"' });
                }
                else if (pl.StartsWith("/pdacpus:"))
                {
                    cpuFile = param.Substring("/pdacpus:".Length);
                    cpuFile = cpuFile.Trim(new char[] { '"' });
                }
                else if (pl.StartsWith("/device:"))
                {
                    pl = pl.Substring("/device:".Length);
                    if (!Int32.TryParse(pl, out deviceNumber))
                        deviceNumber = -1;
                }
                else if (pl.StartsWith("/parameterdir:"))
                {
                    symbolDir = param.Substring("/parameterdir:".Length);
                    symbolDir = symbolDir.Trim(new char[] { '"' });
                }
                else if (pl.StartsWith("/address:"))
                {
                    connectionParameters = pl.Substring("/address:".Length);
                    connectionParameters = connectionParameters.Trim(new char[] { '"' });
                }
                else if (pl.StartsWith("/password:"))
                {
                    password = param.Substring("/password:".Length);
                    password = password.Trim(new char[] { '"' });
                }
            }

            // Dialog modes need both an owner window and a destination; updateadb takes precedence
            // over resultfile.
            if (parentForm != null && destDir != null)
            {
                if (updateAdbFile != null)
                {
                    try
                    {
                        S7AdbCpuList list = new S7AdbCpuList();
                        // The list file name is resolved against destDir; Path.Combine returns it
                        // unchanged if it is already rooted.
                        string loadPath = Path.Combine(destDir, updateAdbFile);

                        // Exit codes here: -1 list not loaded, 1 the dialog's first Success entry
                        // is true, -2 it is not, -3 any exception.
                        if (!list.Load(loadPath))
                            return -1;
                        using (S7AdbProgressForm progr = new S7AdbProgressForm(list, destDir))
                        {
                            progr.ShowDialog(parentForm);
                            if (progr.Success[0])
                                return 1;
                        }
                        return -2;
                    }
                    catch (Exception)
                    {
                        return -3;
                    }
                }
                else if (resultFile == null)
                {
                    // Without a result file there is nowhere to report the created book, so the
                    // dialog is not shown at all.
                    return -10;
                }
                else
                {
                    S7AdbForm form = new S7AdbForm(false);
                    form.DestinationDir = destDir;
                    if (!String.IsNullOrEmpty(cpuFile))
                        form.LoadPdaCpuList(Path.Combine(destDir, cpuFile));
                    form.ShowDialog(parentForm);
                    
                    string path = form.LastCreatedAddressbook;
                    // Nothing is written if no address book was created; write errors are
                    // swallowed and the exit code stays 0 either way.
                    if (!String.IsNullOrEmpty(path) && resultFile != null)
                    {
                        // write result into the resultfile
                        try
                        {
                            resultFile = Path.Combine(destDir, resultFile);  // its a relative path
                            File.WriteAllText(resultFile, path, Encoding.UTF8);                            
                        }
                        catch (Exception) { }
                    }
                    return 0;
                }
            }
            else if (deviceNumber >= 0)
            {
                try
                {
                    // Headless mode requires address, destination and symbol directory; the
                    // password may stay null.
                    if (String.IsNullOrEmpty(connectionParameters) ||
                        String.IsNullOrEmpty(destDir) ||
                        String.IsNullOrEmpty(symbolDir))
                        return -2;
                    S7AddressbookGenerator gen = new S7AddressbookGenerator(new S7AdbConsoleReporter());
                    int mLib = 0;
                    string ping;
                    // mLib comes out of ConnectToPLC and is passed on to both the create and the
                    // disconnect call; a non-empty ping is echoed as a second tab-separated
                    // LOCALIZE line.
                    gen.ConnectToPLC(symbolDir, deviceNumber, out mLib, out ping);
                    Console.WriteLine("LOCALIZE\tS7ConnectedOk\t{0}", connectionParameters);
                                       
                    if(!String.IsNullOrEmpty(ping))
                        Console.WriteLine("LOCALIZE\tAglinkMLFBNr\t{0}", ping);                    

                    string createdPath = "";
                    bool bCancel = false;

                    // createdPath and bCancel are filled by reference; the path is printed after
                    // disconnecting, and a cancel yields exit code 1 instead of 0.
                    gen.CreateAddressbookFromPLC(mLib, connectionParameters, password, destDir, ref createdPath, ref bCancel);
                    gen.DisconnectFromPlc(deviceNumber, mLib);
                    Console.WriteLine("ADBPATH: " + createdPath);
                    return bCancel ? 1 : 0;
                }
                catch (Exception ex)
                {
                    // An exception from connecting, creating or disconnecting prints only its
                    // message to stderr and exits with -1.
                    Console.Error.WriteLine(ex.Message);
                    return -1;
                }
            }
            else
            {
                // start regular application
                Application.Run(new S7AdbForm(true));
                return 0;
            }
        }        
    }

    /// <summary>
    /// Wraps a raw window handle as an IWin32Window so ShowDialog can use it as owner of the modal
    /// dialogs in Main.
    /// </summary>
    class WindowWrapper : IWin32Window
    {
        public WindowWrapper(IntPtr handle)
        {
            _hwnd = handle;
        }

        public IntPtr Handle
        {
            get { return _hwnd; }
        }

        private IntPtr _hwnd;
    }

    /// <summary>
    /// Progress sink for headless mode: errors go to stderr, status text to stdout, and numeric
    /// progress values are dropped.
    /// </summary>
    class S7AdbConsoleReporter : S7Adb.IS7AdbProgressReporter
    {
        #region IS7AdbProgressReporter Members

        public void ReportError(string msg)
        {
            Console.Error.WriteLine(msg);
        }

        public void ReportProgress(int progress)
        {
            // do nothing
        }

        public void ReportStatus(string status, int progress)
        {
            Console.WriteLine(status);
        }

        #endregion
    }
}
