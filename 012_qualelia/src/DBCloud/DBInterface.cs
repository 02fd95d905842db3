using System;
using System.Data.Common;
using System.Linq;
using qualelia.DBCloud.Commands;

namespace qualelia.DBCloud
{
    #region enums
    //!Check status of a table
    public enum DBTableCheckStatus
    {
        /// <summary>
        /// Codes of 10 and above are errors. Their size grows with severity, so callers can compare
        /// them as numbers.
        /// </summary>
        OK = 0,             //!< table ok
        Obsolete = 1,       //!< table not present anymore but there is data
        Disconnected = 10,  //!< Error: cannot connect
        Unavailable = 11,   //!< Error: Error accessing table
        RequiresChange = 12,//!< Error: Error after checking table: table must be changed
        Incompatible = 100, //!< Error: Error after checking table: Incompatible, change to another server type is not possible
        ConfigError = 1000, //!< Error: Config Error from qualelia side
        UnexpectedError = 10000,    //!< Error: Unexpected error. Should not occur            
    };

    //! Type of data of a column/ data real
    public enum DBDataType
    {
        dbBool = 0,
        dbFloat = 2,
        dbDouble = 0xf,
        dbString = 0x19,
        dbWString = 0x1e,
        dbTimestamp = 0x96,

        /// \cond INTERNAL
        dbStringMin = 0x100000,
        dbStringMax = 0x10ffff,
        dbWStringMin = 0x200000,
        dbWStringMax = 0x20ffff,
        /// \endcond
    };

    #endregion
}
