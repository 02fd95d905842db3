using qualelia.IoConfiguration;
using qualelia.Utility;
using LZ4cc;
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace qualelia.Server.Archiver
{
#if COPY // copy of QualeliaServerDbTypes.cs, which is built
    /// <summary>
    /// Supplies connection strings and per-database extra settings. It must be provided before any
    /// level is constructed, because the constructor sets DbType, which calls
    /// CreateExtraConfiguration.
    /// </summary>
    public interface IDbLevelConfigurationService
    {
        /// <summary>
        /// Gets called by DBlevelConfiguration derived classes
        /// </summary>
        /// <param name="levelConfiguration"></param>
        /// <returns>connection string that needs to use (with complete setting override)</returns>
        string GetConnectionString(DBLevelConfiguration levelConfiguration);

        DbTimeSpecificConfiguration CreateExtraConfiguration(DBType dbType);
    }

#endif

    public abstract class DBLevelConfiguration : IArchiverLevelWithBufferConfiguration
    {
        protected static IDbLevelConfigurationService dbLevelConfigurationService = null;

        public static void ProvideDbLevelConfigurationService(IDbLevelConfigurationService service)
        {
            // Only the assignment is locked. Readers of the field take no lock.
            lock (typeof(DBLevelConfiguration))
            {
                dbLevelConfigurationService = service;
            }
        }

        public abstract DataStoreType StoreType { get; }

        public bool Active { get; set; }
        public bool TempDisabled { get; set; }
        public bool Locked { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// To set DbType DbExtra will be defaulted to correct value
        /// </summary>
        private DBType dbType;
        public DBType DbType 
        {
            get
            {
                return dbType;
            }
            set 
            {
                // Setting the same type keeps the current DbExtra. A new type, or a null DbExtra,
                // replaces it with fresh defaults from the service and drops any loaded extra
                // settings.
                if (dbType == value && DbExtra != null) return;
                dbType = value;
                DbExtra = dbLevelConfigurationService.CreateExtraConfiguration(dbType);
            }
        }
        public string DbAddress;
        public string DbName;
        public string DbUser;
        public string DbPassword;

        public IDbSpecificConfiguration DbExtra;
        public ArchiverBufferConfiguration BufferConfig { get; private set; }

        protected Guid id;
        public Guid Id { get { return id; } set { id = value; } }

       public virtual ArchiverDiagCommandType DiagCommand
        {
            get
            {
                return ArchiverDiagCommandType.GetDBBufferSize;
            }
        }


        public DBLevelConfiguration()
        {


            Active = true; //standard an active configuration
            TempDisabled = false;
            Locked = false;
            Name = "DB";
            BufferConfig = new ArchiverBufferConfiguration();
            
            // DbExtra is still null here, so this always creates it through the service.
            DbType = DBType.SAPHana;
            DbAddress = "hanaServer:39013";
            DbName = "systemdb";
            DbUser = "system";
            DbPassword = "password";
            
            id = Guid.NewGuid();

            IsVersionCompatible = true;
        }

        public abstract bool AreProfilesTheSame(DBLevelConfiguration level);

        public virtual string GetConnectionString()
        {
            return dbLevelConfigurationService.GetConnectionString(this);
        }

        public virtual DBConnectArgs CreateConnectArgs()
        {
            return new DBConnectArgs()
            {
                StoreType = StoreType,
                DbType = DbType,
                ConnectionString = GetConnectionString(),
                ConnectionTimeout = DbExtra.ConnectionTimeout,
            };
        }

        /// <summary>
        /// Element order matches LoadFromXml. The password is written encrypted.
        /// </summary>
        public virtual void SaveToXml(XmlWriter xmlOut, bool bFull)
        {
            xmlOut.AddElement("Id", Id.ToString());
            xmlOut.AddElement("Name", Name);

            xmlOut.AddElement("Active", Active);
            xmlOut.AddElement("TempDisabled", TempDisabled);
            xmlOut.AddElement("Locked", Locked);

            BufferConfig.SaveToXml(xmlOut);

            xmlOut.AddElement("DbType", (int)DbType);
            xmlOut.AddElement("DbAddress", DbAddress);
            xmlOut.AddElement("DbName", DbName);
            xmlOut.AddElement("DbUser", DbUser);
            xmlOut.AddElement("DbPassword", Crypt.Encrypt(DbPassword));
            DbExtra?.SaveToXml(xmlOut);

        }
        /// <summary>
        /// version defaults to 21, the value SaveSingleLevelToXml writes.
        /// </summary>
        public virtual void LoadFromXml(ArchiverConfiguration archConfig, XmlNode levelNode, int version = 21)
        {
            // A missing or unparsable Id gets a new Guid, so such a level changes identity on
            // every load.
            if (!Guid.TryParse(levelNode.LoadElementString("Id", ""), out id))
                id = Guid.NewGuid();

            Name = levelNode.LoadElementString("Name", Name);

            Active = levelNode.LoadElementBool("Active", Active);
            TempDisabled = levelNode.LoadElementBool("TempDisabled", TempDisabled);
            Locked = levelNode.LoadElementBool("Locked", Locked);

            BufferConfig.LoadFromXml(levelNode, version);

            // DbType must be loaded before DbExtra, since the setter may replace DbExtra with
            // fresh defaults.
            DbType = (DBType)levelNode.LoadElementInt("DbType", (int)DbType);
            DbAddress = levelNode.LoadElementString("DbAddress", DbAddress);
            DbName = levelNode.LoadElementString("DbName", DbName);
            DbUser = levelNode.LoadElementString("DbUser", DbUser);
            // The fallback is the current password encrypted, so a missing element decrypts back
            // to the current value.
            DbPassword = Crypt.Decrypt(levelNode.LoadElementString("DbPassword", Crypt.Encrypt(DbPassword)));
            DbExtra?.LoadFromXml(levelNode);
        }

        /// <summary>
        /// Writes this single level as a standalone XML document and LZ4-compresses it.
        /// UncompressedSize is kept because decoding needs the original length.
        /// </summary>
        public CompressedXml Compress()
        {
            //construct memory stream
            MemoryStream ms = new MemoryStream(256 * 1024);
            // The StreamWriter emits no byte-order mark.
            StreamWriter sw = new StreamWriter(ms, new UTF8Encoding(false));  // decimal is always .
            XmlWriterSettings xset = new XmlWriterSettings();
            xset.Indent = false;
            xset.Encoding = System.Text.Encoding.UTF8;
            XmlWriter xmlOut = XmlWriter.Create(sw, xset);

            SaveSingleLevelToXml(xmlOut, true);

            //end
            xmlOut.Close();

            // Length is read after Close has flushed the writers. GetBuffer returns the whole
            // internal array, so only the first pureSize bytes are encoded.
            int pureSize = (int)(ms.Length);

            var tmp = new CompressedXml();
            //compress
            tmp.Bytes = LZ4Codec.Encode32(ms.GetBuffer(), 0, pureSize);
            tmp.UncompressedSize = pureSize;
            return tmp;
        }
        protected void SaveSingleLevelToXml(XmlWriter xmlOut, bool bFull)
        {
            xmlOut.WriteStartElement("ArchiverLevelConfiguration");
            xmlOut.WriteAttributeString("Version", 21.ToString());
            // Extra information precedes the level element and is read back from the root node.
            SaveExtraInfoForCompress(xmlOut);

            xmlOut.WriteStartElement("DBArchiverLevel");
            // Type picks the concrete class on load, and only DbTime is recognized there.
            xmlOut.WriteAttributeString("Type", ((int)(StoreType)).ToString());
            SaveToXml(xmlOut, bFull);
            xmlOut.WriteEndElement();

            xmlOut.WriteEndElement();
        }

        protected virtual void SaveExtraInfoForCompress(XmlWriter xmlOut)
        {

        }

        /// <summary>
        /// Null input returns null. Throws when the root or level element is missing or the store
        /// type is not DbTime.
        /// </summary>
        public static DBLevelConfiguration Uncompress(CompressedXml compressed)
        {
            if (compressed == null)
                return null;

            //decompress
            byte[] uncompressed = LZ4Codec.Decode32(compressed.Bytes, 0, compressed.Bytes.Length, compressed.UncompressedSize);
            XmlDocument doc = new XmlDocument();
            XmlReader rdr = XmlReader.Create(new StreamReader(new MemoryStream(uncompressed), new UTF8Encoding(false))); // decimal is always .
            doc.Load(rdr);
            rdr.Close();

            return LoadSingleLevelFromXml(doc);
        }
        protected static DBLevelConfiguration LoadSingleLevelFromXml(XmlDocument doc)
        {
            ArchiverConfiguration archConfig = new ArchiverConfiguration(null);

            XmlNode rootNode = doc["ArchiverLevelConfiguration"];
            if (rootNode == null)
                throw new InvalidArchiverConfigurationException("ArchiverLevelConfiguration", "");


            // A missing Version attribute reads as 0.
            int version = rootNode.LoadAttributeInt("Version", 0);

            XmlNode levelNode = rootNode["DBArchiverLevel"];
            if (levelNode == null)
                throw new InvalidArchiverConfigurationException("ArchiverLevelConfiguration", "");

            DBLevelConfiguration dbLevel;
            // A missing Type attribute is treated as DbTime.
            var dbLevelType = (DataStoreType)levelNode.LoadAttributeInt("Type", (int)DataStoreType.DbTime);
            if (dbLevelType == DataStoreType.DbTime)
                dbLevel = new DBTimeLevelConfiguration();
            else
                throw new System.NotImplementedException("Unknown data store type: " + dbLevelType.ToString());

            // Extra information is loaded before the level, matching the order it was saved in.
            dbLevel.LoadExtraInfoForCompress(archConfig, rootNode, version);
            dbLevel.LoadFromXml(archConfig, levelNode, version);

            return dbLevel;
        }

        protected virtual void LoadExtraInfoForCompress(ArchiverConfiguration archConfig, XmlNode rootNode, int version)
        {

        }
        public virtual void ConvertTechnostrings(ConvertTechnostringFunc convert)
        {

        }
        public abstract void UpdateProcessingStats(ArchiverProcessingStats stats, CIoConfig ioconfig);

        /// <summary>
        /// TempDisabled and Id are not compared, so changing only those does not count as a
        /// difference.
        /// </summary>
        public virtual bool IsSame(DBLevelConfiguration level)
        {
            if (level == null)
                return false;

            if (StoreType != level.StoreType)
                return false;
            
            if (Name != level.Name)
                return false;
            if (Active != level.Active)
                return false;
            if (Locked != level.Locked)
                return false;
            
            if (!BufferConfig.IsSame(level.BufferConfig))
                return false;

            if (DbType != level.DbType)
                return false;
            if (DbAddress != level.DbAddress)
                return false;
            if (DbName != level.DbName)
                return false;
            if (DbUser != level.DbUser)
                return false;
            if (DbPassword != level.DbPassword)
                return false;
            if (!DbExtra.IsSameForArchiver(level.DbExtra))
                return false;

            return true;
        }

        public virtual string GetStoreAddress()
        {
            return DbAddress;
        }

        /// <summary>
        /// When loading, Access and MSSQLServer give 7.0.1, and MySql, PostgreSQL, OracleSQLServer
        /// and SAPHana give 7.2.0. Any other type falls through to the general rule below.
        /// </summary>
        public virtual int GetVersionCompatibilityNumber(bool bLoading)
        {
            if (bLoading)
            {
                switch (DbType)
                {
                    case DBType.Access:
                    case DBType.MSSQLServer:
                        return VersionCompatibility.CreateNumber(7, 0, 1);
                    case DBType.MySql:
                    case DBType.PostgreSQL:
                    case DBType.OracleSQLServer:
                    case DBType.SAPHana:
                        return VersionCompatibility.CreateNumber(7, 2, 0);
                }
            }

            int number = VersionCompatibility.CreateNumber(7, 0, 1);
            switch (DbType)
            {
                case DBType.MySql:
                case DBType.PostgreSQL:
                case DBType.OracleSQLServer:
                case DBType.SAPHana:
                    number = VersionCompatibility.CreateNumber(7, 2, 0);
                    break;
            }
            // Every type except Access and MindSphere is then passed through UpdateNumber with
            // 7.2.0.
            if (DbType != DBType.Access && DbType != DBType.MindSphere)
                number = VersionCompatibility.UpdateNumber(number, 7, 2, 0);
            return number;
        }
        public bool IsVersionCompatible { get; set; }
    }
}
