/*
 * Exposes a named set of client connection and display settings, read from an application
 * configuration file through the .NET configuration system. Each property stores its value in the
 * base ConfigurationSection indexer under a key equal to its attribute name. Fill then copies the
 * loaded values into a SmartConfigSection, so callers load this section first and pass the target
 * in. The derived ConfigSection adds login and database settings and extends Fill by running the
 * base copy first.
 */
using System.Configuration;
using VALSANO.Web.SmartBudget.KSBase;

namespace VALSANO.Web.SmartBudget.PelneNo
{
    /// <summary>
    /// Reading a property returns the value the configuration system parsed for that key. If the
    /// attribute is absent, the declared default is returned instead, unless the property is
    /// required.
    /// </summary>
    public class BaseConfigSection: ConfigurationSection
    {
        /// <summary>
        /// The indexer key must match the attribute name exactly, and the getter's cast assumes the
        /// stored value has the declared type. A mistyped key or a default of another type fails at
        /// run time rather than at compile time.
        /// </summary>
        [ConfigurationProperty("ComplexName", DefaultValue = "Smart-клиент", IsRequired = false)]
        public string ComplexName
        {
            get { 
                return (string)this["ComplexName"];
            }
            set
            {
                this["ComplexName"] = value;
            }
        }
        /// <summary>
        /// IsRequired is true, so a file whose section lacks this attribute fails to load even
        /// though a default is declared. The empty-string default does not count as supplying the
        /// attribute.
        /// </summary>
        [ConfigurationProperty("AppServer", DefaultValue = "", IsRequired = true)]
        public string AppServer
        {
            get { 
                return (string)this["AppServer"];
            }
            set
            {
                this["AppServer"] = value;
            }
        }
        [ConfigurationProperty("PassSoftControl", DefaultValue = false, IsRequired = true)]
        public bool PassSoftControl
        {
            get { 
                return (bool)this["PassSoftControl"];
            }
            set
            {
                this["PassSoftControl"] = value;
            }
        }
        /// <summary>
        /// The default 3000 is an int literal, which matches the int property. That match lets the
        /// unboxing cast in the getter succeed when the file omits the value.
        /// </summary>
        [ConfigurationProperty("ServiceTimeout", DefaultValue = 3000, IsRequired = true)]
        public int ServiceTimeout
        {
            get
            {
                return (int)this["ServiceTimeout"];
            }
            set
            {
                this["ServiceTimeout"] = value;
            }
        }
        [ConfigurationProperty("ForceDocumentSchema", DefaultValue = false, IsRequired = true)]
        public bool ForceDocumentSchema
        {
            get
            {
                return (bool)this["ForceDocumentSchema"];
            }
            set
            {
                this["ForceDocumentSchema"] = value;
            }
        }
        [ConfigurationProperty("ForceNavigator", DefaultValue = false, IsRequired = true)]
        public bool ForceNavigator
        {
            get
            {
                return (bool)this["ForceNavigator"];
            }
            set
            {
                this["ForceNavigator"] = value;
            } 
        }
        [ConfigurationProperty("ForceToolbar", DefaultValue = false, IsRequired = true)]
        public bool ForceToolbar
        {
            get
            {
                return (bool)this["ForceToolbar"];
            }
            set
            {
                this["ForceToolbar"] = value;
            }
        }
        [ConfigurationProperty("ForceDates", DefaultValue = false, IsRequired = true)]
        public bool ForceDates
        {
            get
            {
                return (bool)this["ForceDates"];
            }
            set
            {
                this["ForceDates"] = value;
            }
        }
        /// <summary>
        /// ForceDocumentSchema through Lan are all required booleans defaulting to false, so each
        /// must be written explicitly in the section. From SignPrimarySave on, the properties are
        /// optional.
        /// </summary>
        [ConfigurationProperty("ForceComplexSettings", DefaultValue = false, IsRequired = true)]
        public bool ForceComplexSettings
        {
            get
            {
                return (bool)this["ForceComplexSettings"];
            }
            set
            {
                this["ForceComplexSettings"] = value;
            }
        }
        [ConfigurationProperty("Lan", DefaultValue = false, IsRequired = true)]
        public bool Lan
        {
            get
            {
                return (bool)this["Lan"];
            }
            set
            {
                this["Lan"] = value;
            }
        }
        [ConfigurationProperty("SignPrimarySave", DefaultValue = false, IsRequired = false)]
        public bool SignPrimarySave
        {
            get
            {
                return (bool)this["SignPrimarySave"];
            }
            set
            {
                this["SignPrimarySave"] = value;
            }
        }
        [ConfigurationProperty("SaveServerDocs", DefaultValue = false, IsRequired = false)]
        public bool SaveServerDocs
        {
            get
            {
                return (bool)this["SaveServerDocs"];
            }
            set
            {
                this["SaveServerDocs"] = value;
            }
        }
        [ConfigurationProperty("RefreshDocumentList", DefaultValue = false, IsRequired = false)]
        public bool RefreshDocumentList
        {
            get
            {
                return (bool)this["RefreshDocumentList"];
            }
            set
            {
                this["RefreshDocumentList"] = value;
            }
             
        }
        [ConfigurationProperty("TabbedMDIView", DefaultValue = false, IsRequired = false)]
        public bool TabbedMDIView
        {
            get
            {
                return (bool)this["TabbedMDIView"];
            }
            set
            {
                this["TabbedMDIView"] = value;
            }
        }
        [ConfigurationProperty("CompressPrimary", DefaultValue = false, IsRequired = false)]
        public bool CompressPrimary
        {
            get
            {
                return (bool)this["CompressPrimary"];
            }
            set
            {
                this["CompressPrimary"] = value;
            }
        }
        /// <summary>
        /// The default is written as 0L so it is a boxed long like the property type. A plain 0
        /// would be a boxed int, and the getter's (long) unboxing cast would then throw.
        /// </summary>
        [ConfigurationProperty("DictionariesStamp", DefaultValue = 0L, IsRequired = false)]
        public long DictionariesStamp
        {
            get
            {
                return (long)this["DictionariesStamp"];
            }
            set
            {
                this["DictionariesStamp"] = value;
            }
        }
        [ConfigurationProperty("ReaderDllPath", DefaultValue = "", IsRequired = false)]
        public string ReaderDllPath
        {
            get
            {
                return (string)this["ReaderDllPath"];
            }
            set
            {
                this["ReaderDllPath"] = value;
            }
        }
        /// <summary>
        /// Unlike the numeric settings, this identifier is kept as a string, so its default is the
        /// text "0" rather than a number.
        /// </summary>
        [ConfigurationProperty("ConnectionID", DefaultValue = "0", IsRequired = false)]
        public string ConnectionID
        {
            get { return (string)this["ConnectionID"]; }
            set { this["ConnectionID"] = value; }
        }
        [ConfigurationProperty("KeepAlive", DefaultValue = false, IsRequired = false)]
        public bool KeepAlive
        {
            get { return (bool)this["KeepAlive"]; }
            set { this["KeepAlive"] = value; }
        }

        [ConfigurationProperty("ShowConnectDialog", DefaultValue = false, IsRequired = false)]
        public bool ShowConnectDialog
        {
            get { return (bool)this["ShowConnectDialog"]; }
            set { this["ShowConnectDialog"] = value; }
        }

        /// <summary>
        /// Copies the section's settings one by one onto the target's matching setters, overwriting
        /// whatever the target held. Virtual, so a derived section can copy its own extra settings
        /// after this base copy. sect is dereferenced without a check and must not be null.
        /// </summary>
        public virtual void Fill(SmartConfigSection sect)
        {
            sect.ComplexName = this.ComplexName;
            sect.AppServer = this.AppServer;
            sect.PassSoftControl = this.PassSoftControl;
            sect.ServiceTimeout = this.ServiceTimeout;
            sect.ForceDocumentSchema = this.ForceDocumentSchema;
            sect.ForceNavigator = this.ForceNavigator;
            sect.ForceToolbar = this.ForceToolbar;
            sect.ForceDates = this.ForceDates;
            sect.ForceComplexSettings = this.ForceComplexSettings;
            sect.Lan = this.Lan;
            sect.SignPrimarySave = this.SignPrimarySave;
            sect.SaveServerDocs = this.SaveServerDocs;
            sect.RefreshDocumentList = this.RefreshDocumentList;
            // The source and target names differ only in casing here (TabbedMDIView to
            // TabbedMdiView), as they do for ConnectionID to ConnectionId below. Renaming one side
            // will not update the other.
            sect.TabbedMdiView = this.TabbedMDIView;
            sect.CompressPrimary = this.CompressPrimary;
            sect.DictionariesStamp = this.DictionariesStamp;
            sect.ReaderDllPath = this.ReaderDllPath;

            sect.ConnectionId = this.ConnectionID;
            sect.KeepAlive = this.KeepAlive;
            sect.ShowConnectDialog = this.ShowConnectDialog;
        }
    }

    /// <summary>
    /// Sealed leaf section that adds credential and SQL connection settings on top of the shared
    /// ones. All the added settings are optional, with empty or small defaults.
    /// </summary>
    public sealed class ConfigSection : BaseConfigSection
    {
        [ConfigurationProperty("UserName", DefaultValue = "", IsRequired = false)]
        public string UserName
        {
            get { return (string)this["UserName"]; }
            set { this["UserName"] = value; }
        }

        /// <summary>
        /// Stored and read like the other settings, but the override of Fill below copies UserName
        /// and the connection values and does not copy Hash. Code that needs it must read it from
        /// this section directly.
        /// </summary>
        [ConfigurationProperty("Hash", DefaultValue = "", IsRequired = false)]
        public string Hash
        {
            get { return (string)this["Hash"]; }
            set { this["Hash"] = value; }
        }

        [ConfigurationProperty("SqlServer", DefaultValue = "", IsRequired = false)]
        public string SqlServer
        {
            get { return (string)this["SqlServer"]; }
            set { this["SqlServer"] = value; }
        }

        [ConfigurationProperty("DataBase", DefaultValue = "", IsRequired = false)]
        public string DataBase
        {
            get { return (string)this["DataBase"]; }
            set { this["DataBase"] = value; }
        }

        [ConfigurationProperty("IsPoolingEnabled", DefaultValue = false, IsRequired = false)]
        public bool IsPoolingEnabled
        {
            get { return (bool)this["IsPoolingEnabled"]; }
            set { this["IsPoolingEnabled"] = value; }
        }

        /// <summary>
        /// Defaults to 5 when absent. This is a separate value from ServiceTimeout, whose default
        /// is 3000, and Fill passes both on to the target unchanged.
        /// </summary>
        [ConfigurationProperty("ConnectionTimeout", DefaultValue = 5, IsRequired = false)]
        public int ConnectionTimeout
        {
            get { return (int)this["ConnectionTimeout"]; }
            set { this["ConnectionTimeout"] = value; }
        }

        /// <summary>
        /// The base copy runs first, so the target receives every shared setting before the values
        /// specific to this section. Reversing the order would still assign each setting, since the
        /// two sets of properties are separate.
        /// </summary>
        public override void Fill(SmartConfigSection sect)
        {
            base.Fill(sect);
            sect.UserName = this.UserName;
            sect.SqlServer = this.SqlServer;
            sect.DataBase = this.DataBase;
            sect.IsPoolingEnabled = this.IsPoolingEnabled;
            sect.ConnectionTimeout = this.ConnectionTimeout;
        }
    }
}
