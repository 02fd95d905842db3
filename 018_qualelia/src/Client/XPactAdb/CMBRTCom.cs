/*
 * Opens a project database through a COM access object and reads configuration, resource,
 * hardware, variable, global-variable, data-type and language lists from it. ConnectDb first reads
 * driver, server and database name from proj_par.mdb next to the project file. If that names "SQL
 * Native Client" with a server and a database, it initializes the COM object with an ODBC
 * connection string and the preferred SQL Server ODBC driver found in the registry; otherwise it
 * initializes it with the Access file path. Each list method casts the same COM object to one
 * interface, passes the shared data source name and wraps the returned two-dimensional array in a
 * CQuery. Dispose or the finalizer terminates the session and releases the COM object.
 */
using LPBObjectDBAccessLib;
using qualelia.Logging;
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Data.OleDb;
using Microsoft.Win32;

namespace qualelia.Client.XPactAdb
{
    internal class CMBRTCom : IDisposable
    {
        //data
        private String dsName;
        /// <summary>
        /// Makes ConnectDb do nothing when already connected, and DisconnectDb do nothing when not
        /// connected.
        /// </summary>
        private bool connected;
        /// <summary>
        /// Set to null by Cleanup; after that ConnectDb throws and DisconnectDb returns at once.
        /// </summary>
        private IPBProjectDBInit pInit;

        #region public

        public CMBRTCom()
        {
            connected = false;
            dsName = "PDA";
            pInit = new PBObjectDBAccess();
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Cleanup(true);
        }

        #endregion

        ~CMBRTCom()
        {
            this.Cleanup(false);
        }

        /// <summary>
        /// Shared by Dispose (true) and the finalizer (false). DisconnectDb runs first so Terminate
        /// is called while the COM object is still held. The object is released only if it is a
        /// runtime-callable wrapper, and the field is nulled so a second Cleanup does nothing.
        /// Finalization is suppressed only on an explicit Dispose.
        /// </summary>
        private void Cleanup(bool bDisposing)
        {
            DisconnectDb();
            if (pInit != null)
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(pInit))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pInit);
                pInit = null;
            }

            if (bDisposing)
                GC.SuppressFinalize(this);
        }

        public bool Connected
        {
            get { return connected; }
        }

        public void ConnectDb(String path)
        {
            if (connected)
                return;

            if (pInit == null)
                throw new System.Exception("No database access because COM dll is not accessible");

            // Upper-casing lets the EndsWith test ignore case, and a bare directory gets the file
            // name appended: " c:\proj\a " becomes "C:\PROJ\A\PROJ.MDB".
            string realPath = path.ToUpper().Trim();
            if (!realPath.EndsWith("PROJ.MDB"))
                realPath = System.IO.Path.Combine(realPath, "PROJ.MDB");
            string dbType, server, database;
            GetDatabaseInfo(realPath, out dbType, out server, out database);
            // The driver name is compared ignoring case, and all three values are required; if any
            // is missing the Access branch is used.
            if (string.Compare(dbType, "SQL Native Client", true) == 0 && !string.IsNullOrEmpty(server) && !string.IsNullOrEmpty(database))
            {
                string connectionString = $"SERVER={server};Database={database};Trusted_Connection=No;AutoTranslate=No";
                string driver = GetOdbcSqlDriverName();
                qualeliaLogger.DebugFormat("Initializing access to X-Pact project SQL database with connection string {0} via ODBC driver {1}", connectionString, driver);
                // The SQL branch passes a null file path and the connection string; the Access
                // branch passes the path and an empty connection string.
                pInit.Initialize(dsName, null, "PDA MBRT COM access", connectionString, driver, 1);
            }
            else
            {
                qualeliaLogger.DebugFormat("Initializing access to X-Pact project access database with path {0}", realPath);
                pInit.Initialize(dsName, realPath, "PDA MBRT COM access", "", "Microsoft Access", 1);
            }
            // Set only after Initialize returns, so if Initialize throws, connected stays false
            // and a later call tries again.
            connected = true;
        }

        /// <summary>
        /// Starts from the defaults: empty driver, empty server and database "ACCESS". Only the
        /// first row of PROJ_PAR is read. Any failure resets all three outputs to the defaults,
        /// which makes ConnectDb fall back to Access. Failures include a missing file, a missing
        /// table, or a DBNull column, because GetString throws on DBNull.
        /// </summary>
        private void GetDatabaseInfo(string dbPath, out string dbDriver, out string server, out string database)
        {
            dbDriver = "";
            server = "";
            database = "ACCESS";
            try
            {
                using (OleDbConnection conn = new OleDbConnection())
                {
                    // The parameter file is always proj_par.mdb in the directory of the project
                    // file, opened through the Jet 4.0 OLE DB provider.
                    conn.ConnectionString = $"Provider=Microsoft.Jet.OLEDB.4.0;Data Source={System.IO.Path.Combine(System.IO.Path.GetDirectoryName(dbPath), "proj_par.mdb")}";
                    conn.Open();

                    OleDbCommand cmd = new OleDbCommand("SELECT DBDRIVER, SERVER_NAME, DB_NAME FROM PROJ_PAR", conn);
                    OleDbDataReader reader = cmd.ExecuteReader();
                    if (reader.Read())
                    {
                        dbDriver = reader.GetString(0);
                        if (dbDriver != null)
                            dbDriver = dbDriver.Trim();
                        server = reader.GetString(1);
                        if (server != null)
                            server = server.Trim();
                        database = reader.GetString(2);
                        if (database != null)
                            database = database.Trim();
                    }
                    // These closes run only on success; if a read throws, only the connection is
                    // disposed, by the using block.
                    reader.Close();
                    cmd.Dispose();
                    conn.Close();
                }
            }
            catch (Exception e)
            {
                qualeliaLogger.DebugFormat("Failed to retrieve X-Pact project database type from {0}: {1}", System.IO.Path.Combine(System.IO.Path.GetDirectoryName(dbPath), "proj_par.mdb"), e.ToString());
                dbDriver = "";
                server = "";
                database = "ACCESS";
            }
        }

        /// <summary>
        /// Returns null when the registry key is absent. Otherwise it returns the value names under
        /// the key, one per installed ODBC driver.
        /// </summary>
        private string[] GetOdbcDriverNames()
        {
            string[] driverNames = null;
            using (RegistryKey odbcDriverKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ODBC\ODBCINST.INI\ODBC Drivers"))
            {
                if (odbcDriverKey != null)
                {
                    driverNames = odbcDriverKey.GetValueNames();
                }
            }
            return driverNames;
        }

        /// <summary>
        /// Chooses an ODBC driver supporting the used SQL Server. Returns "SQL Native Client" if none is found.
        /// </summary>
        /// <returns>The name of the ODBC driver to use with SQL Server</returns>
        public string GetOdbcSqlDriverName()
        {
            // List order is the order of preference, newest client first.
            List<string> preferedDriverNames = new List<string> {
                "SQL Server Native Client 13.0",    // Feature Pack for SQL 2016, https://www.microsoft.com/en-us/download/details.aspx?id=52676, internally "SQL Server Native Client 13.0"
                "SQL Server Native Client 12.0",    // Feature Pack for SQL 2014, https://www.microsoft.com/en-us/download/details.aspx?id=42298, internally "SQL Server Native Client 12.0"
                "SQL Server Native Client 11.0",    // Feature Pack for SQL 2012, https://www.microsoft.com/en-us/download/details.aspx?id=29065, internally "SQL Server Native Client 11.0"
                "SQL Server Native Client 10.0",    // Feature Pack for SQL 2008 R2, https://www.microsoft.com/en-us/download/details.aspx?id=16978, internally "SQL Server Native Client 10.0"
                "SQL Server Native Client 9.0",     // Feature Pack for SQL 2005, https://www.microsoft.com/en-us/download/details.aspx?id=16978, internally "SQL Server Native Client 9.0"
                "SQL Native Client",                // shipped with Windows 7 to Windows XP SP2, internally "SQL Native Client"
                "SQL Server"                        // shipped with Windows 7 to Windows XP SP2, internally "SQL Server"
            };
            string[] allInstalledDrivers = GetOdbcDriverNames();
            string preferedDriverName = null;
            if (allInstalledDrivers != null)
            {
                // Intersect keeps the order of the preferred list, so the first preferred name
                // that is installed wins. With "SQL Server" and "SQL Server Native Client 11.0"
                // both installed, the result is "SQL Server Native Client 11.0".
                preferedDriverName = preferedDriverNames.Intersect(allInstalledDrivers).FirstOrDefault();
                if (preferedDriverName == null && allInstalledDrivers.Length > 0)
                {
                    // only log "driver not found" if there was at least one driver installed at all
                    StringBuilder sbAllDrivers = new StringBuilder();
                    sbAllDrivers.Append("Couldn't find a valid SQL server ODBC driver in the following list:\r\n");
                    foreach (var driverName in allInstalledDrivers)
                    {
                        sbAllDrivers.Append(driverName);
                        sbAllDrivers.AppendLine();
                    }
                    qualeliaLogger.Log(Level.Debug, sbAllDrivers.ToString());
                }
            }
            // Falls back to "SQL Native Client" when the registry key is missing, no drivers are
            // listed, or none of them matches.
            return string.IsNullOrEmpty(preferedDriverName) ? "SQL Native Client" : preferedDriverName;
        }

        public void DisconnectDb()
        {
            if (!connected || pInit == null)
                return;

            // Cleared before Terminate, so the object counts as disconnected even if Terminate
            // throws.
            connected = false;

            pInit.Terminate(dsName);
        }

        /// <summary>
        /// If the COM object lacks the interface, the result is an empty CQuery. A COM error is
        /// rethrown as a plain Exception that keeps only the original message text; the other list
        /// methods down to GetGVInstList do the same.
        /// </summary>
        public CQuery GetCnfgList()
        {
            try
            {
                IPBConfigurationDBAccess dbAc = pInit as IPBConfigurationDBAccess;
                if (dbAc != null)
                    return new CQuery(dbAc.GetConfigurationList(dsName, 0));
            }
            catch (System.Exception e)
            {
                throw new System.Exception("Error retrieving configuration list : " + e.Message);
            }
            return new CQuery();
        }

        public CQuery GetResourceList(int cfgObjId, string cfgName)
        {
            try
            {
                IPBResourceDBAccess dbAc = pInit as IPBResourceDBAccess;
                if (dbAc != null)
                    return new CQuery(dbAc.GetResourceList(dsName, cfgObjId));
            }
            catch (System.Exception e)
            {
                // cfgName only labels the error message; the lookup uses cfgObjId alone.
                throw new System.Exception(string.Format("{0}: Error retrieving resources list : {1}", cfgName, e.Message));
            }
            return new CQuery();
        }

        public CQuery GetHwCompList(int cfgObjId, string cfgName)
        {
            try
            {
                IPBHwCompDBAccess dbAc = pInit as IPBHwCompDBAccess;
                if (dbAc != null)
                    return new CQuery(dbAc.GetHwCompList(dsName, cfgObjId));
            }
            catch (System.Exception e)
            {
                throw new System.Exception(string.Format("{0}: Error retrieving hardware components list : {1}", cfgName, e.Message));
            }
            return new CQuery();
        }

        public CQuery GetVariableList()
        {
            try
            {
                IPBDataTypeDBAccess dbAc = pInit as IPBDataTypeDBAccess;
                if (dbAc != null)
                    return new CQuery(dbAc.GetVariableList(dsName));
            }
            catch (System.Exception e)
            {
                throw new System.Exception(string.Format("Error retrieving variables list : {0}", e.Message));
            }
            return new CQuery();
        }

        public CQuery GetCfgShmList(int cfgObjId, string cfgName)
        {
            try
            {
                // Shared-memory lists come from the hardware-component interface, not from a
                // separate one.
                IPBHwCompDBAccess dbAc = pInit as IPBHwCompDBAccess;
                if (dbAc != null)
                    return new CQuery(dbAc.GetConfigurationShmList(dsName, cfgObjId));
            }
            catch (System.Exception e)
            {
                throw new System.Exception(string.Format("{0}: Error retrieving global variables list : {1}", cfgName, e.Message));
            }
            return new CQuery();
        }

        public CQuery GetGVList(int cfgObjId, string cfgName)
        {
            try
            {
                IPBGlobalVariableDBAccess dbAc = pInit as IPBGlobalVariableDBAccess;
                if (dbAc != null)
                    return new CQuery(dbAc.GetGlobalVariableList(dsName, cfgObjId));

            }
            catch (System.Exception e)
            {
                throw new System.Exception(string.Format("{0}: Error retrieving global variables : {1}", cfgName, e.Message));
            }
            return new CQuery();
        }

        public CQuery GetGVInstList(int gvId)
        {
            try
            {
                IPBGlobalVariableDBAccess dbAc = pInit as IPBGlobalVariableDBAccess;
                if (dbAc != null)
                    return new CQuery(dbAc.GetGlobalVariableInstList(dsName, gvId, 0));
            }
            catch (System.Exception e)
            {
                throw new System.Exception(string.Format("Error retrieving global variables instance list for global variable with ID {0} : {1}", gvId, e.Message));
            }
            return new CQuery();
        }

        /// <summary>
        /// Unlike the list methods above, a failure here returns an empty CQuery instead of
        /// throwing, as do the methods below.
        /// </summary>
        public CQuery GetDTVarList(string datatype, string gv)
        {
            try
            {
                IPBDataTypeDBAccess dbAc = pInit as IPBDataTypeDBAccess;
                if (dbAc != null)
                    return new CQuery(dbAc.GetDataTypeVarList(dsName, datatype));
            }
            catch (System.Exception e)
            {
                string.Format("Error getting members of datatype {0} of global variable {1} : {2}", datatype, gv, e.Message);
            }
            return new CQuery();
        }

        public System.Array GetDataType(string dataTypeName)
        {
            try
            {
                IPBDataTypeDBAccess dbAc = pInit as IPBDataTypeDBAccess;
                if (dbAc != null)
                    return (System.Array)dbAc.GetDataType(dsName, dataTypeName);
            }
            catch (System.Exception e)
            {
                string.Format("Error retrieving datatype {0} : {1}", dataTypeName, e.Message);
            }
            return new object[0];
        }

        public string[] GetLanguages()
        {
            try
            {
                IPBLanguageDBAccess dbAc = pInit as IPBLanguageDBAccess;
                if (dbAc != null)
                    return (object)dbAc.GetProjectLanguageList(dsName) as string[];
            }
            catch (System.Exception e)
            {
                string.Format("Error retrieving languages : {0}", e.Message);
            }
            return new string[0];
        }

        /// <summary>
        /// Maps column 0 (int id) to column 1 (text) for each row. Dictionary.Add throws on a
        /// duplicate id; the catch absorbs it and the entries added up to that point are returned.
        /// </summary>
        public Dictionary<int, string> GetDescriptionList(string language)
        {
            Dictionary<int, string> dic = new Dictionary<int, string>();
            try
            {
                IPBLanguageDBAccess dbAc = pInit as IPBLanguageDBAccess;
                if (dbAc == null)
                    return dic;

                CQuery query = new CQuery(dbAc.GetDescriptionList(dsName, language, "COM_DATA_DESCR_LANG"));
                while (query.Next())
                {
                    dic.Add(query.GetInt(0), query.GetStr(1));
                }

                return dic;
            }
            catch (System.Exception e)
            {
                string.Format("Error getting description list for language {0}: {1}", language, e.Message);
            }
            return dic;
        }
        #endregion;
    }

}
