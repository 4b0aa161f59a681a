/*
 * Declares the attributes of the client's configuration section, with their types and defaults,
 * and mirrors them in plain properties that the rest of the client reads and sets. The attribute
 * list is built once in the static constructor and shared by every instance through Properties.
 * LoadData and AcceptData pair each attribute with a property of the same name, found by
 * reflection ignoring case, and copy values one way or the other. Values read from the file reach
 * the properties only after LoadData, and property changes reach the file only if AcceptData runs
 * before the save.
 */
using System;
using System.Configuration;
using System.Reflection;

namespace VALSANO.Web.SmartBudget.KSBase
{
    /// <summary>
    /// Section SmartBudgetSettings of the client configuration (read and written by SmartClientSettings).
    /// The attribute names are those of PelneNo.BaseConfigSection/ConfigSection (TabbedMDIView, ConnectionID);
    /// LoadData copies the attributes into the properties, AcceptData copies the properties back.
    /// </summary>
    public class SmartConfigSection : ConfigurationSection
    {
        /// <summary>
        /// Shared by all instances and filled by the static constructor before any instance exists,
        /// so Properties always returns the full list.
        /// </summary>
        private static readonly ConfigurationPropertyCollection s_properties = new ConfigurationPropertyCollection();

        static SmartConfigSection()
        {
            // Each entry gives the attribute name, its CLR type, and the value this[property]
            // yields when the attribute is missing from the file. The type must equal the type of
            // the matching property, or SetValue in LoadData throws.
            Add("ComplexName", typeof(string), "Smart-клиент");
            Add("AppServer", typeof(string), "");
            Add("ServiceTimeout", typeof(int), 3000);
            Add("PassSoftControl", typeof(bool), false);
            Add("ForceDocumentSchema", typeof(bool), false);
            Add("ForceNavigator", typeof(bool), false);
            Add("ForceToolbar", typeof(bool), false);
            Add("ForceDates", typeof(bool), false);
            Add("ForceComplexSettings", typeof(bool), false);
            Add("Lan", typeof(bool), false);
            Add("SignPrimarySave", typeof(bool), false);
            Add("SaveServerDocs", typeof(bool), false);
            Add("RefreshDocumentList", typeof(bool), false);
            Add("TabbedMDIView", typeof(bool), false);
            Add("CompressPrimary", typeof(bool), false);
            // The default is written as 0L so it is boxed as a long, matching DictionariesStamp; a
            // plain 0 would be an int.
            Add("DictionariesStamp", typeof(long), 0L);
            Add("ReaderDllPath", typeof(string), "");
            Add("ConnectionID", typeof(string), "0");
            Add("KeepAlive", typeof(bool), false);
            Add("ShowConnectDialog", typeof(bool), false);
            Add("ShowHiddenTab", typeof(bool), false);
            Add("PrimaryScannedPath", typeof(string), "");
            Add("CacheVersion", typeof(int), 0);
            Add("SaveWindowPosition", typeof(bool), false);
            Add("UserName", typeof(string), "");
            Add("SqlServer", typeof(string), "");
            Add("DataBase", typeof(string), "");
            Add("IsPoolingEnabled", typeof(bool), false);
            Add("ConnectionTimeout", typeof(int), 5);
        }

        /// <summary>
        /// Called only from the static constructor, whose order of calls fixes the order in which
        /// LoadData and AcceptData walk the attributes.
        /// </summary>
        private static void Add(string name, Type type, object defaultValue)
        {
            s_properties.Add(new ConfigurationProperty(name, type, defaultValue));
        }

        /// <summary>
        /// A new section starts with the default values.
        /// </summary>
        public SmartConfigSection()
        {
            // No XML has been read into this instance yet, so this[property] yields each default,
            // for example ServiceTimeout 3000 and ConnectionId "0".
            LoadData();
        }

        /// <summary>
        /// The configuration system reads and writes exactly the attributes in this collection. An
        /// attribute in the file that is not listed makes reading the section fail.
        /// </summary>
        protected override ConfigurationPropertyCollection Properties
        {
            get { return s_properties; }
        }

        /// <summary>
        /// These are plain auto-properties, not views of the section's values, so each side sees
        /// the other's changes only through LoadData or AcceptData.
        /// </summary>
        public string ComplexName { get; set; }
        public string AppServer { get; set; }
        public int ServiceTimeout { get; set; }
        public bool PassSoftControl { get; set; }
        public bool ForceDocumentSchema { get; set; }
        public bool ForceNavigator { get; set; }
        public bool ForceToolbar { get; set; }
        public bool ForceDates { get; set; }
        public bool ForceComplexSettings { get; set; }
        public bool Lan { get; set; }
        public bool SignPrimarySave { get; set; }
        public bool SaveServerDocs { get; set; }
        public bool RefreshDocumentList { get; set; }
        public bool TabbedMdiView { get; set; }
        public bool CompressPrimary { get; set; }
        public long DictionariesStamp { get; set; }
        public string ReaderDllPath { get; set; }
        public string ConnectionId { get; set; }
        public bool KeepAlive { get; set; }
        public bool ShowConnectDialog { get; set; }
        public bool ShowHiddenTab { get; set; }
        public string PrimaryScannedPath { get; set; }
        public int CacheVersion { get; set; }
        public bool SaveWindowPosition { get; set; }
        public string UserName { get; set; }
        public string SqlServer { get; set; }
        public string DataBase { get; set; }
        public bool IsPoolingEnabled { get; set; }
        public int ConnectionTimeout { get; set; }

        /// <summary>
        /// Returns null when no public instance property matches the name, which makes LoadData or
        /// AcceptData throw. Every attribute added in the static constructor therefore needs a
        /// property.
        /// </summary>
        private PropertyInfo GetProperty(ConfigurationProperty property)
        {
            // TabbedMDIView and ConnectionID differ from their properties only in case
            return GetType().GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        }

        /// <summary>
        /// Reads the values of the section's attributes into the properties.
        /// </summary>
        public void LoadData()
        {
            // Walks the attributes in the order they were added. For example, a ServiceTimeout
            // attribute absent from the file sets the ServiceTimeout property to 3000.
            foreach (ConfigurationProperty property in s_properties)
                GetProperty(property).SetValue(this, this[property], null);
        }

        /// <summary>
        /// Writes the properties into the section's attributes (before the configuration is saved).
        /// </summary>
        public void AcceptData()
        {
            // Assigning through the indexer stores the value as the attribute's value, which is
            // what the configuration system writes when the section is saved.
            foreach (ConfigurationProperty property in s_properties)
                this[property] = GetProperty(property).GetValue(this, null);
        }
    }
}
