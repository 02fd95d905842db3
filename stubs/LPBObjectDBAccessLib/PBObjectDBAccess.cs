// Stand-in for the LPBObjectDBAccessLib COM library: the access interfaces of the project object database
// and the PBObjectDBAccess class serving them from the in-memory databases (PBObjectDatabase).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LPBObjectDBAccessLib
{
    public interface IPBProjectDBInit
    {
        /// <summary>Opens the database at path (Access) or, when path is null, through the connection string (SQL) as data source dsName.</summary>
        void Initialize(string dsName, string path, string applicationName, string connectionString, string driver, int mode);
        void Terminate(string dsName);
    }

    public interface IPBConfigurationDBAccess
    {
        Array GetConfigurationList(string dsName, int options);
    }

    public interface IPBResourceDBAccess
    {
        Array GetResourceList(string dsName, int cfgObjId);
    }

    public interface IPBHwCompDBAccess
    {
        Array GetHwCompList(string dsName, int cfgObjId);
        Array GetConfigurationShmList(string dsName, int cfgObjId);
    }

    public interface IPBDataTypeDBAccess
    {
        Array GetVariableList(string dsName);
        Array GetDataTypeVarList(string dsName, string dataTypeName);
        /// <summary>The data type's row (name, id, kind, byte size), or an empty array for an unknown type.</summary>
        object GetDataType(string dsName, string dataTypeName);
    }

    public interface IPBGlobalVariableDBAccess
    {
        Array GetGlobalVariableList(string dsName, int cfgObjId);
        Array GetGlobalVariableInstList(string dsName, int gvId, int options);
    }

    public interface IPBLanguageDBAccess
    {
        /// <summary>The project's languages as a string array.</summary>
        object GetProjectLanguageList(string dsName);
        Array GetDescriptionList(string dsName, string language, string table);
    }

    /// <summary>Callers pass 0 as options: all rows.</summary>
    public class PBObjectDBAccess : IPBProjectDBInit, IPBConfigurationDBAccess, IPBResourceDBAccess, IPBHwCompDBAccess,
        IPBDataTypeDBAccess, IPBGlobalVariableDBAccess, IPBLanguageDBAccess
    {
        private const int E_FAIL = unchecked((int)0x80004005);
        private readonly Dictionary<string, PBObjectDatabase> m_sources = new Dictionary<string, PBObjectDatabase>();

        public void Initialize(string dsName, string path, string applicationName, string connectionString, string driver, int mode)
        {
            string source = string.IsNullOrEmpty(path) ? connectionString : path;
            PBObjectDatabase database = PBObjectDatabase.Find(source);
            if (database == null)
                throw new COMException("The project database '" + source + "' can not be opened.", E_FAIL);
            lock (m_sources)
                m_sources[dsName] = database;
        }

        public void Terminate(string dsName)
        {
            lock (m_sources)
                m_sources.Remove(dsName);
        }

        private PBObjectDatabase Source(string dsName)
        {
            PBObjectDatabase database;
            lock (m_sources)
                if (m_sources.TryGetValue(dsName, out database))
                    return database;
            throw new COMException("The data source '" + dsName + "' is not initialized.", E_FAIL);
        }

        public Array GetConfigurationList(string dsName, int options)
        {
            return Source(dsName).Select("CONFIGURATION", -1, null);
        }

        public Array GetResourceList(string dsName, int cfgObjId)
        {
            return Source(dsName).Select("RESOURCE", 2, cfgObjId);
        }

        public Array GetHwCompList(string dsName, int cfgObjId)
        {
            return Source(dsName).Select("HW_COMP", 2, cfgObjId);
        }

        public Array GetConfigurationShmList(string dsName, int cfgObjId)
        {
            return Source(dsName).Select("CFG_SHM", 0, cfgObjId);
        }

        public Array GetVariableList(string dsName)
        {
            return Source(dsName).Select("VARIABLE", -1, null);
        }

        public Array GetDataTypeVarList(string dsName, string dataTypeName)
        {
            return Source(dsName).Select("DATATYPE_VAR", 0, dataTypeName);
        }

        public object GetDataType(string dsName, string dataTypeName)
        {
            object[,] rows = Source(dsName).Select("DATATYPE", 0, dataTypeName);
            object[] row = new object[rows.GetLength(0) == 0 ? 0 : rows.GetLength(1)];
            for (int c = 0; c < row.Length; c++)
                row[c] = rows[0, c];
            return row;
        }

        public Array GetGlobalVariableList(string dsName, int cfgObjId)
        {
            return Source(dsName).Select("GLOBAL_VAR", 3, cfgObjId);
        }

        public Array GetGlobalVariableInstList(string dsName, int gvId, int options)
        {
            return Source(dsName).Select("GLOBAL_VAR_INST", 1, gvId);
        }

        public object GetProjectLanguageList(string dsName)
        {
            object[,] rows = Source(dsName).Select("LANGUAGE", -1, null);
            string[] languages = new string[rows.GetLength(0)];
            for (int r = 0; r < languages.Length; r++)
                languages[r] = rows[r, 0] as string;
            return languages;
        }

        public Array GetDescriptionList(string dsName, string language, string table)
        {
            return Source(dsName).Select(table, 2, language);
        }
    }
}
