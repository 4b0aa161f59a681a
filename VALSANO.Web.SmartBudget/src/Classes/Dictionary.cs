/*
 * Loads a coded reference dictionary as a DataSet and exposes its first table through a filtered
 * DataView for picking values. The data comes either from an XML file cached on disk, or from the
 * web service, which prepares zipped view and edit files that are then downloaded and unpacked.
 * ObjectManager drives loading through GetFromFileCache or GetFromWebService. InitDictionary then
 * adds locally kept records and applies one combined row filter built from masked settings,
 * DictionaryAddParameter rules, client conditions, a custom filter and typed text. Show opens the
 * selection form, Prepare reads values from a single remaining row, and UpdateFromServerAsync
 * reloads everything and raises Updated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Data;

using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.Forms;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using PelneNo.Services;
using Mapper = VALSANO.Web.SmartBudget.Service.Mapper;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// One instance serves one dictionary code. Its save code is computed from the call parameters
    /// and fixes the cached file names. An instance that downloads files and one that reads them
    /// must therefore be built from the same code and parameters, or they will look in different
    /// places.
    /// </summary>
    public class Dictionary : IManagableObject, Interfaces.IFieldsSchema, Interfaces.IDictionaryContent
    {
        #region Fields
        /// <summary>
        /// Folder name passed to Mapper.DirPath. Zips sit directly in it, while the view and edit
        /// XML files go into a subfolder named after the dictionary code.
        /// </summary>
        public const string DICTIONARIES_PATH = "DICTIONARIES";
        /// <summary>
        /// Must stay in ordinal sorted order because MakeFilterString finds operators with
        /// Array.BinarySearch. GetClientFilter also builds its split pattern from this list.
        /// </summary>
        private readonly string[] m_filterOperators = { "AND", "OR" };
        /// <summary>
        /// Search text used by GetTextFilter when no control is attached. It is set by the
        /// constructor or by UpdateControlText.
        /// </summary>
        private string m_controlText = "";
        private string m_customFilter = "";
        /// <summary>
        /// Set by the control's Changed event after loading. Show then re-filters, with warnings,
        /// before opening the form.
        /// </summary>
        private bool m_controlChanged;
        /// <summary>
        /// Field-to-value pairs collected from literal and control-based DictionaryAddParameter
        /// conditions. ApplyCachedTemplate writes them into the cached value row on every Filter
        /// call.
        /// </summary>
        private StringDictionary m_cachedTemplate;
        /// <summary>
        /// Placeholder row added to the bound table to hold CachedValue. It belongs to the current
        /// DataSet, so EndUpdate drops the reference after a reload.
        /// </summary>
        private DataRow m_cachedValueRow;
        private readonly DictionaryCallParametres m_callParams;
        /// <summary>
        /// Fallback column list for Prepare, used when there is no control or the control gives no
        /// DictionaryFieldsList.
        /// </summary>
        private string[] m_fieldList;
        private readonly ControlTemplate m_control;
        /// <summary>
        /// Moves from Loading to Loaded on first load and from Updating to Updated on refresh. It
        /// becomes NotInitialized after a failed load or update.
        /// </summary>
        private DictionaryStatus m_dictionaryStatus;
        private DataSet m_dictionaryViewData;
        private readonly bool m_notDoubleClickProcessed;
        private bool m_filtered;
        private string[] m_values;
        private StringDictionary m_cachedValue;
        private string[] m_selectedLinks;
        private DataView m_bindableView;
        private DocumentSchema m_schema;
        /// <summary>
        /// Four strings read from the "selects" table by LoadCached. All four stay empty when that
        /// table is absent.
        /// </summary>
        private string[] m_selectFormat;
        private LoadedFrom m_loadedFrom;
        private readonly ObjectManagerParams m_managerParams;
        private bool m_markerEnabled = true;
        private readonly string m_dictionaryCode = "";
        private string m_displayString = "";
        /// <summary>
        /// The dictionary code, optionally followed by "#reference document code" and "#hash of
        /// server search fields". It names the cached view and edit files.
        /// </summary>
        private string m_saveCode = "";
        /// <summary>
        /// CRC32 of the unzipped view file at the shared per-code path. It is taken after each
        /// load.
        /// </summary>
        private string m_serverCRC = "";
        private string m_preselectedValue = "";
        #endregion

        /// <summary>
        /// Для доступа к справочникам из окна документа.
        /// </summary>
        public string[] FieldList
        {
            get { return m_fieldList; }
            set { m_fieldList = value; }
        }

        /// <summary>
        /// Ссылка на контрол, вызвавший справочник
        /// </summary>
        public ControlTemplate Control
        {
            get { return m_control; }
        }

        public DictionaryStatus Status
        {
            get { return m_dictionaryStatus; }
        }
        
        

        public DataSet DictionaryViewData
        {
            get { return m_dictionaryViewData; }
            set { m_dictionaryViewData = value; }
        }

        public bool NotDoubleClickProcessed
        {
            get { return m_notDoubleClickProcessed; }
        }

        #region Filtering
        private bool IsCorrespondentDictionary
        {
            get
            {
                // Both account codes count as correspondent dictionaries for the local-dictionary
                // rules.
                return m_dictionaryCode == "DICTIONARY_ACCOUNT_CORR_OFK" ||
                       m_dictionaryCode == "DICTIONARY_ACCOUNT";
            }
        }

        private bool IsBankDictionary
        {
            get { return m_dictionaryCode == "DICTIONARY_BANK"; }
        }

        private bool IsNoteDictionary
        {
            get { return m_dictionaryCode == "DICTIONARY_NOTE"; }
        }

        public bool LocalDictionarySupported
        {
            get
            {
                // The bank dictionary keeps local records in every context, even when it is called
                // without a document.
                if(IsBankDictionary)
                    return true;

                //Если документ не определен (при вызове без документа) или является документом расхода, 
                //то выходим с флагом false, т.к. локальный справочник в расходных документах пока не поддерживается
                if (m_control == null || m_control.DocumentControls== null)
                     return false;

                // Correspondent and note dictionaries keep local records only inside these two
                // document types. For instance, DICTIONARY_NOTE opened from DOCUMENTS_0401002 is
                // supported, while the same dictionary opened from any other document is not.
                string doc = m_control.DocumentControls.Document.Schema.ObjectProperties.Code;
                return (IsCorrespondentDictionary || IsNoteDictionary) && (doc == "DOCUMENTS_0401002" || doc == "DOCUMENTS_T0401002");
            }
        }

        /// <summary>
        /// Выполнять ли фильтрацию справочников по контролу
        /// </summary>
        public bool Filtered
        {
            get { return m_filtered; }
            set
            {
                // The new flag takes effect at once, with warnings, only after loading has
                // finished. Before that it just waits for the Filter call made by InitDictionary.
                m_filtered = value;
                if (m_dictionaryStatus == DictionaryStatus.Loaded || m_dictionaryStatus == DictionaryStatus.Updated)
                    Filter(true);
            }
        }

        /// <summary>
        /// Настройка для дополнительной фильтрации справочников. Правило фильтрации указывается при вызове.
        /// </summary>
        public string CustomFilter
        {
            get { return m_customFilter; }
            set { m_customFilter = value; }
        }
        #endregion

        /// <summary>
        /// Массив выбранных значений
        /// </summary>
        public string[] Values
        {
            get { return m_values; }
        }

        public StringDictionary CachedValue
        {
            get { return m_cachedValue; }
            set
            {
                // Assigning a value adds or refreshes the placeholder row straight away; assigning
                // null deletes it. A table must already be bound, because BindableView is read.
                m_cachedValue = value;
                ApplyCachedValue();
            }
        }

        /// <summary>
        /// Храним ли документы, выбранные в этом справочнике (да/нет)
        /// </summary>
        public bool MarkerEnabled
        {
            get { return m_markerEnabled; }
            set { m_markerEnabled = value; }
        }

        /// <summary>
        /// Состояние словаря (содержит ли записи)
        /// </summary>
        public DictionaryState State
        {
            get
            {
                // Counts rows after filtering, since BindableView is the filtered view once Filter
                // has run. A loaded dictionary with 40 rows filtered down to 1 reports ONE_RECORD.
                switch (BindableView.Count)
                {
                    case 0:
                        return DictionaryState.NO_RECORDS;
                    case 1:
                        return DictionaryState.ONE_RECORD;
                }
                return DictionaryState.MULTI_RECORDS;
            }
        }

        public string[] SelectedLinks
        {
            get { return m_selectedLinks; }
            set { m_selectedLinks = value; }
        }

        public LocalDictionaryDataType LocalDictionaryType
        {
            get
            {
                // LocalDictionarySupported is checked first. A correspondent or note dictionary
                // outside the two supported documents therefore reports None.
                if (!LocalDictionarySupported)
                    return LocalDictionaryDataType.None;
                if (IsCorrespondentDictionary)
                    return LocalDictionaryDataType.Correspondent;
                if (IsBankDictionary)
                    return LocalDictionaryDataType.Bank;
                if (IsNoteDictionary)
                    return LocalDictionaryDataType.Note;
                return LocalDictionaryDataType.None;
            }
        }

        public string DictionaryCode
        {
            get { return m_dictionaryCode; }
        }

        public string DisplayString
        {
            get { return m_displayString; }
        }

          public DataView BindableView
        {
            get
            {
                // Before the first Filter call, the first table's default view is returned. This
                // requires DictionaryViewData to have been loaded.
                if(m_bindableView != null)
                    return m_bindableView;
                else
                    return m_dictionaryViewData.Tables[0].DefaultView;
            }
        }

        public DocumentSchema Schema
        {
            get { return m_schema; }
            set { m_schema = value; }
        }

        ObjectProperties Interfaces.IDictionaryContent.ObjectProperties { get { return m_schema.ObjectProperties; } }
        string Interfaces.IDictionaryContent.CloseCode { get { return m_schema.CloseCode; } }
        DataTable Interfaces.IDictionaryContent.ViewFields { get { return m_schema.ViewFields; } }

        public string[] SelectFormat
        {
            get { return m_selectFormat; }
        }

        public LoadedFrom RecievedFrom
        {
            get { return m_loadedFrom; }
            set { m_loadedFrom = value; }
        }

        public string SaveCode
        {
            get { return m_saveCode; }
        }

        public DataTable SchemaTable
        {
            get
            {
                // The schema table is optional in the cached DataSet. GetMaxLength reads a null
                // result as an unknown length.
                if (m_dictionaryViewData == null || !m_dictionaryViewData.Tables.Contains("schemaTable"))
                    return null;
                return m_dictionaryViewData.Tables["schemaTable"];
            }
        }

        public string ServerCRC
        {
            get { return m_serverCRC; }
        }

        public string PreselectedValue
        {
            get { return m_preselectedValue; }
            set { m_preselectedValue = value; }
        }

        public event AsyncCompletedHandler Updated;

        public Dictionary(string dictionaryCode)
        {
            // Manager parameters start with downloads off and the file name set to the cached view
            // path. Every other constructor chains through here.
            m_managerParams = new ObjectManagerParams();
            m_managerParams.connectionString = SmartClientSettings.ConnectionString;
            m_managerParams.isDownloadForced = false;
            m_dictionaryCode = dictionaryCode;

            //определяем запасное значение каждого файла локального(не переименнованного) словаря
            CountSaveCode();
            // The view path includes the save code, so it can only be set after CountSaveCode.
            m_managerParams.fileName = GetViewPath();
        }
        
        /// <summary>
        /// Создать справочник используя контрол и параметры вызова
        /// </summary>
        /// <param name="control"></param>
        /// <param name="callParams"></param>
        public Dictionary(ControlTemplate control, DictionaryCallParametres callParams):this(callParams.DictionaryCode)
        {
            m_control = control;
            m_callParams = callParams;
            //определяем запасное значение каждого файла локального(не переименнованного) словаря
            CountSaveCode();
            // The base constructor ran CountSaveCode before m_callParams existed and got the bare
            // code. Recounting here adds the reference document and search fields, and the manager
            // file name must follow that recount.
            m_managerParams.fileName = GetViewPath();
        }
        
        /// <summary>
        /// Конструктор для справочников на форме настроек, у которых в качестве выбранного значения указывается строка с ID-шниками через запятую.
        /// </summary>
        /// <param name="dictionaryCode"></param>
        /// <param name="selected"></param>
        public Dictionary(string dictionaryCode, string selected)
            : this(dictionaryCode)
        {
            // For instance, "12,15" gives SelectedLinks {"12","15"}. An empty string leaves
            // SelectedLinks null.
            if (!selected.IsStringEmpty())
                SelectedLinks = selected.Split(',');
        }

        public Dictionary(ControlTemplate control, string controlText):this(control.DictionaryCode)
        {
            // No call parameters are set here, so the save code stays the bare dictionary code.
            // controlText becomes the fallback text for GetTextFilter.
            m_control = control;
            m_controlText = controlText;
        }
        #region Кэширование
        /// <summary>
        /// Кэширование словарей с указанными параметрами
        /// </summary>
        /// <param name="callParams">Параметры</param>
        /// <returns></returns>
        public static ServerResult Cache(DictionaryCallParametres callParams)
        {
            // Caching needs no control. The parameters supply the code and the save code, so the
            // files land where a later instance with the same parameters will read them.
            Dictionary d = new Dictionary(null, callParams);
            d.ManagerParams.isDownloadForced = true;
            return d.Cache();
        }
        
        /// <summary>
        /// Кэширование локального словаря перед первым вызовом
        /// </summary>
        public static ServerResult Cache(string dictionaryCode)
        {
            Dictionary d = new Dictionary(dictionaryCode);
            d.ManagerParams.isDownloadForced = true;
            return d.Cache();
        }

        /// <summary>
        /// Кэширование локального словаря перед первым вызовом
        /// </summary>
        public ServerResult Cache()
        {
            ClientLogger.Debug(string.Format("Кешируем словарь [dictionaryCode: {0}", m_dictionaryCode));
            ServerGetResult service;
            ServerResult prepareResult;
            try
            {
                service = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
                if (!service.Success)
                    return service;

                // The service builds the zipped dictionary files in a per-user temp folder on the
                // application server. A failed preparation is returned before anything is
                // downloaded.
                prepareResult = service.Service.PrepareDictionary(SmartClientSettings.ConnectionString, m_dictionaryCode);
                if (!prepareResult.Success)
                {
                    ClientLogger.Error("Ошибка на сервисе при подготовке справочника." + prepareResult.LogMessage);
                    return prepareResult;
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("WebException при вызове метода сервиса для подготовки справочника.", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }

            #region Загружаем кешированный файл словаря для просмотра
            string tempFolderPath = SmartClientSettings.AppServer;
            // AppServer is cut after its last '/'. A value ending in "app/Service.asmx" therefore
            // becomes a prefix ending in "app/temp/dicts/", followed by the user name.
            tempFolderPath = string.Format("{0}temp/dicts/{1}", tempFolderPath.Substring(0, tempFolderPath.LastIndexOf('/') + 1), SmartClientSettings.UserName);
            // Zips are downloaded into the dictionaries folder itself and deleted after unpacking
            // into the per-code subfolder.
            string zipPathView = string.Format("{0}\\{1}_view.zip", Mapper.DirPath(DICTIONARIES_PATH), m_dictionaryCode);
            string zipPathEdit = string.Format("{0}\\{1}_edit.zip", Mapper.DirPath(DICTIONARIES_PATH), m_dictionaryCode);
            string webUrlView = string.Format("{0}/{1}_view.zip", tempFolderPath, m_dictionaryCode); //url для гет запроса за закодированным и сжатым справочником 
            string filePathView = GetViewPath();

            //Фигачим кэшированние файла для чтения
            if (!Directory.Exists(Path.GetDirectoryName(filePathView)))
                Directory.CreateDirectory(Path.GetDirectoryName(filePathView));
            // A single WebClient is used for both the view download and the edit download.
            var client = new WebClient();
            try
            {
                // A failure at any step of the view download or unpacking ends the method with an
                // error result, and the edit file is not attempted.
                client.DownloadFile(webUrlView, zipPathView);
                KSZipHandler.UnZip(zipPathView, filePathView);
                File.Delete(zipPathView);
            }
            catch (Exception ex)
            {
                ClientLogger.Error(string.Format("Ошибка распаковки view Словаря [{0}, zipfile: {1}, file: {2}]", m_dictionaryCode, zipPathView, filePathView), ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
            #endregion

            //Фигачим кэшированние файла для записи
            string webUrlEdit = string.Format("{0}/{1}_edit.zip", tempFolderPath, m_dictionaryCode);
            // The edit file shares the view file's folder and save code and differs only in its
            // "_edit" suffix.
            string filePathEdit = string.Format("{0}\\{1}\\{2}_edit.xml", Mapper.DirPath(DICTIONARIES_PATH), m_dictionaryCode, m_saveCode); //имя файла для кешированного архива со схемой (преобразованной схемы _edit)
            if (!Directory.Exists(Path.GetDirectoryName(filePathEdit)))
                Directory.CreateDirectory(Path.GetDirectoryName(filePathEdit));
            // Edit-file problems never fail caching. Each exception type is logged separately, and
            // the method still reports success.
            try
            {
                client.DownloadFile(webUrlEdit, zipPathEdit);
                KSZipHandler.UnZip(zipPathEdit, filePathEdit);
                File.Delete(zipPathEdit);
            }
            catch (WebException ex)
            {
                ClientLogger.Error(string.Format("Ошибка загрузки edit словаря: [{0}, url: {1}, file: {2}]", m_dictionaryCode, webUrlEdit, zipPathEdit), ex);
            }
            catch (NotSupportedException ex)
            {
                ClientLogger.Error(string.Format("NotSupportedException загрузки edit словаря: [{0}]", m_dictionaryCode), ex);
            }
            catch (Exception ex)
            {
                ClientLogger.Error(string.Format("Ошибка распаковки edit Словаря [{0}, zipfile: {1}, file: {2}]", m_dictionaryCode, zipPathEdit, filePathEdit), ex);
            }

            return ServiceWrapper.GetResultObject(null, true);
        }

        /// <summary>
        /// Путь к закэшированному файлу словаря для текущего пользователя
        /// </summary>
        public string GetViewPath()
        {
            // Example: code DICTIONARY_CORR with save code DICTIONARY_CORR#doc_x resolves to the
            // DICTIONARY_CORR subfolder and the file DICTIONARY_CORR#doc_x_view.xml.
            return string.Format("{0}\\{1}\\{2}_view.xml", Mapper.DirPath(DICTIONARIES_PATH), m_dictionaryCode, m_saveCode);
        }
        /// <summary>
        /// Путь к зафиксированному файлу словаря для всех пользователей
        /// </summary>
        private static string GetViewPath(string dictionaryCode)
        {
            // The code is used as both folder and file name. This matches the instance path only
            // when the save code is the bare code, that is, when no call parameters added parts.
            return string.Format("{0}\\{1}\\{1}_view.xml", Mapper.DirPath(DICTIONARIES_PATH), dictionaryCode);
        }
        #endregion

        #region Статические методы
        #region Методы для работы со справочниками

        /// <summary>
        ///  GetDictionaries
        /// </summary>
        public static ServerResult GetDictionaryListFromService()
        {
            byte[] arData;
            ServerGetResult service;
            ServerResult result;
            try
            {
                service = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
                if (!service.Success) 
                    return service;

                ClientLogger.Debug("Получаем список справочников.");
                // The list query gets twenty times the configured service timeout.
                service.Service.Timeout = 20 * SmartClientSettings.ServiceTimeout;
                result = service.Service.GetDictionaryList(SmartClientSettings.ConnectionString);

                if (!result.Success)
                {
                    ClientLogger.Error("Ошибка на сервисе при получении списка справочников на сервере. " + result.LogMessage);
                    return result;
                }

                // The payload is expected as packed bytes. Any other type becomes null and is
                // reported as an empty buffer below.
                arData = ((ServerQueryResult)result).Data as byte[];
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка при получении списка справочников.", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }

            if (arData == null || arData.Length == 0)
            {
                ClientLogger.Error("Буфер с инфой о списке справочников пуст.");
                return ServiceWrapper.GetResultObject(null, false);
            }

            // An unreadable or empty table is an error, so a successful result always carries at
            // least one row.
            DataTable tbl = Utils.UnPackData<DataTable>(arData);
            if (tbl == null || tbl.Rows.Count == 0)
            {
                ClientLogger.Error("Проблемы с востановлением таблицы со списком справочников.");
                return ServiceWrapper.GetResultObject(null, false);
            }

            return ServiceWrapper.GetResultObject(tbl, true);
        }

        /// <summary>
        ///  Проверка присутствия в кэше файла view нужного словаря
        /// </summary>
        private bool IsCached()
        {
            return File.Exists(GetViewPath());
        }

        private static bool IsCached(string dictionaryCode)
        {
            return File.Exists(GetViewPath(dictionaryCode));
        }

        private static string GetLocalCRC(string dictionaryCode)
        {
            // Returns null when no file exists at the shared per-code path. Otherwise it returns
            // the CRC32 of the unzipped content as a string.
            if(IsCached(dictionaryCode))                
                return KSZipHandler.GetUnZippedCRC32(GetViewPath(dictionaryCode)).ToString();
            return null;
        }
        
        private void OnUpdated(OperationResult result)
        {
            if (Updated != null)
                Updated(this, result);
        }
        #endregion
        #endregion

        #region Обработчики событий

        private bool InitDictionary()
        {
            // Schema is set by LoadSchema during loading. Without it, later steps that read
            // OpenCode or CloseCode could not run.
            if (Schema == null || Schema.ObjectProperties == null)
            {
                ClientLogger.Error(string.Format(
                    "Невозможно проинициализировать словарь. Не инициализирована схема или ObjectProperties в схеме справочника {0}",
                    m_dictionaryCode));
                return false;
            }

            //Подготовка View для определения нулевых колонок
            for (int i = 0; i < DictionaryViewData.Tables[0].Columns.Count; i++)
            {
                // Opening every column to nulls and writes lets local records and the cached-value
                // placeholder be added with partial data.
                DictionaryViewData.Tables[0].Columns[i].AllowDBNull = true;
                DictionaryViewData.Tables[0].Columns[i].ReadOnly = false;
            }

            // Local rows are added before filtering, so they are filtered together with the server
            // rows.
            if (LocalDictionarySupported)
                LoadLocalDictionary();

            //Для словарей, которые вызываются из окна документа: 
            //1) подписываемся на изменение контролов (для филтрации справочника при изменении дат только).
            if (m_control != null || m_callParams != null)
            {
                if (m_control != null)
                {
                    // Subscribing only while Loading means a refresh doesn't add the handler
                    // again. A refresh reruns this method in the Updating state.
                    if (m_dictionaryStatus == DictionaryStatus.Loading)
                        m_control.Changed += ControlChanged;
                }
             }

            // The first filtering shows no message boxes. Setting warnings appear only when
            // filtering runs again through Show or the Filtered setter.
            Filter(false);

            if (m_dictionaryStatus == DictionaryStatus.Loading)
                m_dictionaryStatus = DictionaryStatus.Loaded;

            if (m_dictionaryStatus == DictionaryStatus.Updating)
                m_dictionaryStatus = DictionaryStatus.Updated;
            
            return true;
        }

        private void ApplyCachedValue()
        {
            // A null cached value removes the placeholder row and clears the reference, so a
            // later assignment adds a new row.
            if (CachedValue == null)
            {
                if (m_cachedValueRow != null)
                    m_cachedValueRow.Delete();
                m_cachedValueRow = null;
                return;
            }

            // A row of nulls is added to the bound table once. Later assignments reuse it until it
            // is deleted or EndUpdate drops it.
            if (m_cachedValueRow == null)
                m_cachedValueRow = BindableView.Table.Rows.Add(new object[BindableView.Table.Columns.Count]);

            foreach (DictionaryEntry item in CachedValue)
            {
                if (BindableView.Table.Columns.Contains(item.Key.ToString()))
                    m_cachedValueRow[item.Key.ToString()] = item.Value.IsStringEmpty() ? DBNull.Value : item.Value;
            }

            foreach (DataColumn column in m_cachedValueRow.Table.Columns)
            {
                // Columns that still refuse nulls get 0, so the row stays valid for the table.
                if (column.AllowDBNull != true)
                {
                    if (m_cachedValueRow[column] == null || m_cachedValueRow[column] == DBNull.Value)
                        m_cachedValueRow[column] = 0;
                }
            }
                    
        }

        #endregion
        
        #region Public Methods

        public bool Show()
        {
            // Picks up changes to document controls made after loading, and shows settings
            // warnings this time.
            if (m_controlChanged)
                Filter(true);

            FormDictionaryContent fd = new FormDictionaryContent(this);
            if (fd.ShowDialog() != DialogResult.OK)
                return false;

            // Values and display text are taken from the form only after OK. A cancel keeps
            // whatever earlier values there were.
            m_values = fd.Values;
            m_displayString = fd.DisplayString;
            return true;
        }

        public bool Prepare()
        {
            string[] strArray;
            // The field order here sets the order of Values. For instance, fields "CODE,NAME" with
            // a row where CODE=5 and NAME is empty give {"5", ""}.
            if (m_control == null || m_control.DictionaryFieldsList.IsStringEmpty())
                strArray = m_fieldList;
            else
                strArray = m_control.DictionaryFieldsList.Split(',');

            // Values are read only when the filter leaves exactly one row. Zero or several rows
            // return false and leave Values unchanged.
            if (BindableView.Count == 0)
            {
                ClientLogger.Debug(string.Format("Не возможно получить значения из справочника {0} т.к. он не содержит записей.", DictionaryCode));
                return false;
            }

            if (BindableView.Count > 1)
            {
                ClientLogger.Debug(string.Format("Не возможно получить значения из справочника {0} т.к. он содержит больше 1-й записи.", DictionaryCode));
                return false;
            }

            // The array is resized to the field count, and every slot is rewritten below.
            Array.Resize(ref m_values, strArray.Length);
            int i = 0;
            foreach (string str in strArray)
            {
                try
                {
                    // A missing column or an empty value gives an empty string rather than
                    // failing.
                    if (BindableView[0].Row.Table.Columns.Contains(str) && !BindableView[0][str].ToString().IsStringEmpty())
                        m_values[i] = BindableView[0][str].ToString();
                    else
                        m_values[i] = String.Empty;
                }
                catch
                {
                    MessageBox.Show(string.Format("Справочник: {0}отсутствует поле: {1}", DictionaryCode, str));
                    // A failed read is shown to the user, and the slot is marked with "###".
                    m_values[i] = "###";
                }
                i++;
            }
            return true;
        }
        #endregion

        #region Filtering

        private string GetSettingsFilter(bool showWarnings)
        {
            string filterStr = "";

            // With call parameters present, the masked settings alone decide this part of the
            // filter, and DictionaryAddParameter is ignored.
            if (m_callParams != null)
            {
                // Bit values 1, 2, 4, 8 and 16 select the five rows below in order. For instance,
                // RefNastrMask 5 turns on only the first and third rows.
                int bitMask = 1;
                string parameters = "";
                // Starts at 1 and serves both as the next number in the warning text and as one
                // more than the number of missing settings.
                int countMissedSettings = 1;
                // Each row holds a setting code, a dictionary column and a flag. A non-empty flag
                // builds a comma-bounded like match; an empty flag builds an IN list.
                string[][] settingCodes =
                    {
                        new[] { "USE_CORR_TYPE_SENDER", "CORR_TYPE", "1" },
                        new[] { "USED_ACC_TYPE_SENDER", "ACC_TYPE", "" },
                        new[] { "USE_TYPE_CORR", "CORR_TYPE", "1" },
                        new[] { "USED_ACC_TYPE", "ACC_TYPE", "" },
                        new[] { "USE_SUBSH", "LINK", "" }
                    };

                foreach (string[] code in settingCodes)
                {
                    try
                    {
                        if ((m_callParams.RefNastrMask & bitMask) > 0)
                        {
                            // Setting codes come from the calling document's schema. A missing
                            // setting or document throws, is logged, and skips only that row.
                            Setting setting = m_callParams.Doc.Schema.SettingsCollection[code[0]];
                            string filter;
                            if (setting.Value.IsStringEmpty())
                            {
                                parameters += string.Format("\r\n{0}. {1}", countMissedSettings, setting.Name);
                                // An empty setting still adds a condition, one that matches only
                                // rows whose value is -1. It is also listed for the warning.
                                filter = string.Format("[{0}] IN (-1)", code[1]);
                                countMissedSettings++;
                            }
                            else
                            {
                                if (code[2].IsStringEmpty())
                                    filter = string.Format("[{0}] IN ({1})", code[1], setting.Value);
                                else
                                    filter = GetLikeFilterString(code[1], setting.Value);
                            }
                            if (!filterStr.IsStringEmpty())
                                filterStr += " AND ";
                            filterStr += filter;
                        }
                    }
                    catch (Exception ex)
                    {
                        ClientLogger.Error(string.Format("Ошибка получения настройки {0}", code[0]), ex);
                    }
                    // The mask bit advances even when a row failed, so bits and rows stay aligned.
                    bitMask *= 2;
                }
                if (showWarnings)
                {
                    // A value of 2 means exactly one setting is missing. The substring removes the
                    // leading line break and the "1." numbering.
                    if (countMissedSettings == 2)
                        MessageBox.Show(string.Format("Не задана настройка:\r\n{0}",
                                                      parameters.Substring(4)),
                                        "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    if (countMissedSettings > 2)
                        MessageBox.Show(string.Format("Не заданы настройки:{0}", parameters), "Внимание",
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return filterStr;
            }
            if (m_control == null)
                return "";
            string DictionaryAddParameters = m_control.DictionaryAddParameter;

            if (DictionaryAddParameters.IsStringEmpty())
                return "";

            #region Корректировка правила
            ClientLogger.Debug(
                string.Format("Парсинг DictionaryAddParameters [{0}]",
                              DictionaryAddParameters));
            // Only all-upper or all-lower operator words split the rule. The operators stay in the
            // rule string, because each condition is later replaced in place.
            string[] conditions = DictionaryAddParameters.Split(new[]
                                                                    {
                                                                        " AND ", " and ",
                                                                        " OR ", " or "
                                                                    }, StringSplitOptions.None);
            m_cachedTemplate = new StringDictionary();
            foreach (string condition in conditions)
            {
                // The greedy first group makes the last "=" or "<>" in a condition its sign.
                // Conditions with neither sign are logged and left as written.
                Regex regexSigns = new Regex("^(.*)(<>|=)(.*)$");
                if (!regexSigns.IsMatch(condition))
                {
                    ClientLogger.Error(string.Format("Неверная структура условия {0}", condition));
                    continue;
                }
                Match matchSign = regexSigns.Match(condition);

                string leftPartCondition = matchSign.Groups[1].Value.Trim();
                string sign = matchSign.Groups[2].Value.Trim();
                string rightPartCondition = matchSign.Groups[3].Value.Trim();

                // A literal right side is normalized to "left sign right" and its pair is kept in
                // the template. For instance, "KIND=2" becomes "KIND = 2" and adds KIND→2.
                if (!rightPartCondition.StartsWith("{"))
                {
                    string newCondition = string.Format("{0} {1} {2}",
                                                        leftPartCondition, sign,
                                                        rightPartCondition);
                    // When a field appears twice, the later value replaces the earlier one.
                    m_cachedTemplate[leftPartCondition] = rightPartCondition;
                    // The replacement is textual over the whole rule, so identical condition text
                    // elsewhere in the rule changes as well.
                    DictionaryAddParameters = DictionaryAddParameters.Replace(condition.Trim(),
                                                                              newCondition);
                }
                else
                {
                    // Braces hold "CTRL", "c,CTRL", "s,SETTING" or "g,TABLE.FIELD". The first two
                    // forms both read a document control value.
                    rightPartCondition = rightPartCondition.Trim(new[] { '{', '}', ' ' });
                    if (rightPartCondition.IndexOf(',') == -1)
                    {
                        // For instance, "ACC = {ACC_CTRL}" with control value 40 becomes "ACC =
                        // 40" and stores ACC→40 in the template. An empty control gives "0=0",
                        // which every row passes.
                        string[] newConditionData = GetFilterStringByControlValue(
                            leftPartCondition, sign,
                            rightPartCondition);
                        m_cachedTemplate[leftPartCondition] = newConditionData[1];
                        DictionaryAddParameters = DictionaryAddParameters.Replace(condition.Trim(),
                                                                                  newConditionData[0]
                                                                                      ?? "0=0");
                    }
                    else
                    {
                        string[] rightPartFilteringData = rightPartCondition.Split(',');
                        if (rightPartFilteringData[0].Equals("c",
                                                             StringComparison.
                                                                 InvariantCultureIgnoreCase))
                        {
                            string[] newConditionData = GetFilterStringByControlValue(
                                leftPartCondition,
                                sign,
                                rightPartFilteringData[1]);
                            m_cachedTemplate[leftPartCondition] = newConditionData[1];
                            DictionaryAddParameters =
                                DictionaryAddParameters.Replace(condition.Trim(),
                                                                newConditionData[0]
                                                                    ?? "0=0");
                        }
                        else if (rightPartFilteringData[0].Equals("s",
                                                                  StringComparison.
                                                                      InvariantCultureIgnoreCase))
                        {
                            // The setting and grid forms rewrite the condition but add nothing to
                            // the template.
                            string newCondition = GetFilterStringBySettingValue(
                                leftPartCondition,
                                rightPartFilteringData[1],
                                showWarnings);
                            DictionaryAddParameters =
                                DictionaryAddParameters.Replace(condition.Trim(),
                                                                newCondition);
                        }
                        else if (rightPartFilteringData[0].Equals("g",
                                                                  StringComparison.
                                                                      InvariantCultureIgnoreCase))
                        {
                            string newCondition = GetFilterStringByGridValue(leftPartCondition,
                                                                             sign,
                                                                             rightPartFilteringData
                                                                                 [1]);
                            DictionaryAddParameters =
                                DictionaryAddParameters.Replace(condition.Trim(),
                                                                newCondition);
                        }
                    }
                }
            }
            #endregion
            // The result is the rule text with every recognized condition rewritten. Conditions
            // that could not be parsed remain as written.
            return DictionaryAddParameters;
        }

        private string[] GetFilterStringByControlValue(string fieldName, string sign, string referencedControlObjCode)
        {
            // Returns a pair: the rewritten condition and the raw value. When the control value is
            // empty, both entries are null.
            string referencedControlValue = m_control.DocumentControls.
                GetControlValueByObjCode(referencedControlObjCode);
            if (referencedControlValue.IsStringEmpty())
            {
                ClientLogger.Warn(string.Format("{0}.DictionaryAddParameter = {1}, {2} отсутствует или не заполнен.",
                                                m_control.ObjCode, m_control.DictionaryAddParameter,
                                                referencedControlObjCode));
                return new string[2];
            }
            if (referencedControlValue != null && referencedControlValue != string.Empty)
            {
                return new[]
                           {
                               string.Format("{0} {1} {2}",
                                             fieldName,
                                             sign, referencedControlValue), referencedControlValue
                           };
            }
            return new[] { "0=0", "" };
        }

        private string GetFilterStringBySettingValue(string fieldName, string settingCode, bool showWarnings)
        {
            // A setting code missing from the schema gives "1=1", which filters nothing out.
            if (!m_control.DocumentControls.Document.Schema.SettingsCollection.Contains(settingCode))
            {
                ClientLogger.Error(
                    string.Format("DictionaryAddParameters ссылается на отсутствующую настройку [{0}]",
                                  settingCode));
                return "1=1";
            }
            Setting setting = m_control.DocumentControls.Document.Schema.SettingsCollection[settingCode];
            if (setting.Value.IsStringEmpty())
            {
                ClientLogger.Warn(string.Format("{0} = {1}",
                                                setting.Code, setting.Value));
                if (showWarnings)
                    MessageBox.Show(
                        string.Format("Не задана настройка: {0}.", setting.Name),
                        "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // An empty setting gives a condition matching only -1 values, with a message box
                // only when warnings are on.
                return string.Format("{0} IN (-1)", fieldName);
            }
            // Setting codes containing "acc" in any case compare with an IN list that also admits
            // -1. All other codes use the comma-bounded like match.
            if (setting.Code.IndexOf("acc", StringComparison.InvariantCultureIgnoreCase) > -1)
                return string.Format("{0} IN ({1},-1)", fieldName, setting.Value);

            return GetLikeFilterString(fieldName, setting.Value);
        }

        private static string GetLikeFilterString(string fieldName, string values)
        {
            // Example: field LINK with values "3,7" gives "(LINK like '%,3,%' OR LINK like '%,7,%'
            // OR LINK = '-1')". This matches a value bordered by commas, or the -1 marker.
            string[] strings = values.Split(',');
            string[] tempArray = new string[strings.Length + 1];
            for (int i = 0; i < strings.Length; i++)
            {
                tempArray[i] =
                    string.Format("{0} like '%,{1},%'",
                                  fieldName, strings[i]);
            }
            tempArray[tempArray.Length - 1] = string.Format("{0} = '-1'", fieldName);
            return string.Format("({0})", string.Join(" OR ", tempArray));
        }
        private string GetFilterStringByGridValue(string fieldName, string sign, string fieldValue)
        {
            // fieldValue is split on '.', and its first two parts name the grid table and field.
            // An empty grid value gives "0=0".
            string[] arr = fieldValue.Split('.');
            string tempValue = m_control.DocumentControls.GetValueFromGrid(arr[0], arr[1]);
            if (tempValue == null || tempValue == string.Empty)
                return "0=0";
            return string.Format("{0} {1} {2}", fieldName, sign, tempValue);
        }

        public static bool IsModified(string dictionaryCode, string serverCRC)
        {
            // True when no file exists at the shared per-code path, or when its CRC32 string
            // differs from the one given by the server.
            return !IsCached(dictionaryCode) || GetLocalCRC(dictionaryCode) != serverCRC;                
        }

        private string GetClientFilter()
        {
            // A client filter needs call parameters with a client condition and a control that
            // sits inside a document.
            if (m_callParams == null || m_callParams.ConditionClient.IsStringEmpty())
                return "";

            if (m_control == null || m_control.DocumentControls.Document == null)
                return "";

            string rule = m_callParams.ConditionClient;
            // The rule has the form VALUE="conditions", RELATION="control list", for instance
            // VALUE="[INN] = {1} AND KPP = {2}", RELATION="INN_CTRL,KPP_CTRL_h". Any other form
            // gives no client filter.
            Regex regexSigns = new Regex(
                        "^VALUE\\s*=\\s*\"(.*)\"\\s*,\\s*RELATION\\s*=\\s*\"(.*)\"$",
                        RegexOptions.IgnoreCase);
            if (regexSigns.IsMatch(rule))
            {
                Match matchSign = regexSigns.Match(rule);
                string pattern = "";
                foreach (string op in m_filterOperators)
                {
                    // Builds "(\s+AND\s+)|(\s+OR\s+)" after trimming the trailing '|'. The capture
                    // groups make Regex.Split return the operators mixed in with the conditions.
                    pattern += string.Format(@"(\s+{0}\s+)|", op);
                }
                pattern = pattern.Trim('|');
                Regex regexPattern = new Regex(pattern, RegexOptions.IgnoreCase);
                // Split returns the conditions and the captured operators in order, such as "[INN]
                // = {1}", " AND ", "KPP = {2}".
                string[] conditions = regexPattern.Split(matchSign.Groups[1].Value);
                string controlsList = matchSign.Groups[2].Value;
                return MakeFilterString(conditions, controlsList.Split(','));
            }
            return "";
        }

        #region mnogoStrok(&Пятьдесят оттенков коду!!)
        private string MakeFilterString(string[] conditions, string[] controls)
        {
            // The control's document supplies both header values, looked up by field name, and
            // controls, looked up by code.
            Document doc = m_control.DocumentControls.Document as Document;
            string filter = "";
            string operation = "";
            string totalFilter = "";
            foreach (string condition in conditions)
            {
                // The split keeps the spaces around each operator, so tokens are trimmed and
                // upper-cased before this ordinal lookup.
                if (Array.BinarySearch(m_filterOperators, condition.Trim().ToUpperInvariant()) >= 0)
                {
                    // When an operator token arrives, the condition built so far is appended,
                    // preceded by the previous operator if there was one.
                    if (!filter.IsStringEmpty())
                    {
                        if (!operation.IsStringEmpty())
                            totalFilter += string.Format(" {0} ", operation);
                        totalFilter += filter;
                    }
                    operation = condition.Trim().ToUpperInvariant();
                    continue;
                }
                // Each condition needs exactly one "=". Any other shape aborts the whole client
                // filter with an empty result.
                string[] parts = condition.Split(new[] { '=' });
                if (parts.Length != 2)
                {
                    ClientLogger.Error(string.Format("Неверно указано условие фильтрации [{0}]", condition));
                    return "";
                }

                string leftPart = parts[0].Trim();
                string rightPart = parts[1].Trim();
                object value;
                // The header value only proves that the field exists; the filter value itself
                // comes from a control.
                value =
                    doc.GetValueFromHdrTable(leftPart.Trim(new[] { '[', ']' }));
                if (value == DBNull.Value)
                {
                    // Bracketed fields are optional, and a missing one drops just its condition. A
                    // missing unbracketed field aborts the whole filter.
                    if (!leftPart.StartsWith("["))
                    {
                        ClientLogger.Error(string.Format("Не найдено поле для фильтрации{0}",
                                                         condition));
                        return "";
                    }
                    filter = "";
                    continue;
                }

                int ctrlIndex;
                // The right side is a 1-based position in the RELATION list. {2}, for example,
                // picks its second entry.
                if (!int.TryParse(rightPart.Trim('{', '}'), out ctrlIndex) || ctrlIndex > controls.Length)
                {
                    ClientLogger.Error(string.Format("Указан неверный индекс. {0}",
                                                     condition));
                    return "";
                }

                //Проверяем "значение кода" или просто "код"
                bool isValueCell = false;
                string controlCode = controls[ctrlIndex - 1];
                // A "_h" suffix selects the control's Value instead of its displayed Text, and the
                // suffix is removed before the control lookup.
                if (controlCode.EndsWith("_h", StringComparison.InvariantCultureIgnoreCase))
                {
                    isValueCell = true;
                    controlCode = controlCode.Substring(0, controlCode.Length - 2);
                }

                ControlTemplate ctrlTemplate = doc.Controls[controlCode];
                if (ctrlTemplate == null)
                {
                    ClientLogger.Error(string.Format("Не найден контрол {0} {1}",
                                                     controls[ctrlIndex - 1],
                                                     condition));
                    return "";
                }
                // The value goes in without quotes. In the example, INN_CTRL text 77 and KPP_CTRL
                // value 123 give "[INN] = 77 AND KPP = 123".
                if (isValueCell)
                    filter = string.Format("{0} = {1}", leftPart,
                                           ctrlTemplate.Value);
                else
                    filter = string.Format("{0} = {1}", leftPart,
                                           ctrlTemplate.Text);
            }
            // A condition is added when the next operator is reached, and the last condition is
            // added here after the loop.
            if (!filter.IsStringEmpty())
            {
                if (!totalFilter.IsStringEmpty() && !operation.IsStringEmpty())
                    totalFilter += string.Format(" {0} ", operation);
                totalFilter += filter;
            }
            return totalFilter;
        }
        #endregion

        /// <summary>
        /// Формиуем строку для фильтрации справочника
        /// </summary>
        /// <returns></returns>
        private string GetTextFilter()
        {
            ClientLogger.Debug(string.Format("Формируем строку фильтрации справочника [{0}]", m_controlText));
            string tempText;
            // Without a control, text set through UpdateControlText is used, and the column
            // lookup below falls back to the schema's OpenCode column.
            if (m_control == null)
                tempText = m_controlText;
            else
                tempText = m_control.Text;

            string filter = null;
            // Text filtering applies only while Filtered is on and some text exists; otherwise
            // null is returned.
            if (m_filtered && !tempText.IsStringEmpty())
            {
                string columnName = "";
                // DictionaryColumnList names controls and DictionaryFieldsList names columns at
                // matching positions. For instance, fields "CODE,NAME" with columns
                // "CTRL_A,CTRL_B" and control CTRL_B search NAME.
                string[] columns = m_control == null ? new string[0] : m_control.DictionaryFieldsList.Split(',');
                string[] refs = m_control == null ? new string[0] : m_control.DictionaryColumnList.Split(',');
                for (int i = 0; i < refs.Length; i++)
                {
                    if (refs[i].Equals(m_control.ObjCode, StringComparison.InvariantCultureIgnoreCase))
                    {
                        columnName = columns[i];
                        break;
                    }
                }
                if (columnName.IsStringEmpty())
                    columnName = Schema.OpenCode;

                // Single quotes are doubled and '*', '%', '[' and ']' are bracketed for the RowFilter
                // literal.
                filter = string.Format("[{0}] like '%{1}%'", columnName, DocumentClasses.Dictionary.EscapeLikeValue(tempText));
            }

            return filter;
        }
        #endregion

        #region LocalDictionary
        /// <summary>
        /// Загрузка локального справочника
        /// </summary>
        private void LoadLocalDictionary()
        {
            
            // Nothing is added when no local dictionary exists for this code.
            if (!LocalDictionary.Exists(DictionaryCode))
                return;
            try
            {
                LocalDictionary LD = LocalDictionary.GetDictionary(DictionaryCode);
                foreach (LocalDictionaryRecord lRec in LD.Records)
                {
                    // Required columns are prefilled with 0 so Rows.Add accepts the row before
                    // FillDataRow writes the record's values.
                    DataRow dr = DictionaryViewData.Tables[0].NewRow();
                    foreach (DataColumn col in dr.Table.Columns)
                    {
                        if (col.AllowDBNull != true)
                        {
                            if (dr[col] == null || dr[col] == DBNull.Value)
                                dr[col] = 0;
                        }
                    }
                        
                    DictionaryViewData.Tables[0].Rows.Add(dr);
                    lRec.FillDataRow(this, dr);
                    // When the dictionary is opened for a control, local rows get the schema's
                    // close-code column emptied.
                    if (m_control != null)
                        if (dr.Table.Columns.Contains(m_schema.CloseCode))
                            dr[m_schema.CloseCode] = DBNull.Value;

                }
            }
            catch (Exception ex)
            {
                // An exception stops loading the remaining records. Rows added up to that point
                // stay in the table.
                ClientLogger.Error("Ошибка загрузки локального справочника", ex);
            }
        }
        #endregion

        #region Delegates

        private void ControlChanged(object sender, ControlHandlerArgs args)
        {
            // Only marks the change. Filtering waits until the next Show call.
            m_controlChanged = true;
        }
        #endregion
        /// <summary>
        /// Сохраняем локальный справочник
        /// </summary>
        public void SaveLocalDictionary()
        {
            try
            {
                // The save starts from an empty local dictionary, so the stored set is exactly the
                // table rows selected below.
                LocalDictionary LD = LocalDictionary.GetEmptyDictionary(DictionaryCode);
                foreach (DataRow dr in DictionaryViewData.Tables[0].Rows)
                {
                    // Only rows whose DataRowState is Added are written to the local dictionary.
                    if (dr.RowState == DataRowState.Added)
                        LD.Records.Add(dr);
                }
                LD.Save();
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка сохранения локального справочника", ex);
            }
                    
        }

        public void UpdateFromServerAsync()
        {
            // Download is forced for this request and cleared again in UpdateRunWorkerCompleted.
            m_managerParams.isDownloadForced = true;
            ObjectManager manager = ObjectManager.PrepareManager(this);
            if( manager == null )
            {
                OnUpdated(OperationResult.Canceled);
                return;
            }

            ObjectManager.State = ObjectManagerState.Online;
            // The Updating status makes InitDictionary finish as Updated and keeps it from
            // subscribing to the control again.
            m_dictionaryStatus = DictionaryStatus.Updating;

            // A handler is attached to each new manager, and completion continues in
            // UpdateRunWorkerCompleted.
            manager.ObjectRecieved += UpdateRunWorkerCompleted;
            manager.GetManagedAsync();
        }

        private void UpdateRunWorkerCompleted(IManagableObject managable, object sender)
        {
            m_managerParams.isDownloadForced = false;
            // Data served from the cache counts as a failed update; only a load from the server
            // succeeds.
            OperationResult res = (sender != null && RecievedFrom == LoadedFrom.Server) ? OperationResult.Success : OperationResult.Error;
                        
            if (res != OperationResult.Success)
            {
                m_dictionaryStatus = DictionaryStatus.NotInitialized;
                ClientLogger.Error(string.Format("Не удалось обновить справочник [{0}] с сервера", m_dictionaryCode));
                OnUpdated(res);
                return;
            }

            if (m_control != null)
            {
                // With a control, the document schema is reloaded bypassing its cache. This makes
                // the settings read by GetSettingsFilter current before re-filtering.
                DocumentSchema schema = DocumentSchema.PrepareSchema(m_control.DocumentControls.Document.Schema.ObjectProperties.Code, true);
                if (schema == null)
                {
                    ClientLogger.Error("Не удалось подготовить схему документа");
                    OnUpdated(OperationResult.Error);
                    return;
                }
                ObjectManager manager = ObjectManager.PrepareManager(schema);
                if( manager == null )
                {
                    OnUpdated(OperationResult.Canceled);
                    return;
                }

                manager.ObjectRecieved += DocumentSchemaUpdated;
                manager.GetManagedAsync();
            }
            else
            {
                EndUpdate();
                OnUpdated(OperationResult.Success);
            }
        }

        private void DocumentSchemaUpdated(IManagableObject managable, object data)
        {
            DocumentSchema schema = managable as DocumentSchema;
            if (data == null || schema == null)
            {
                ClientLogger.Error(string.Format(
                    "Ошибка обновления справочника [{0}] с сервера. Не удалось обновить схему документа {1}",
                    m_dictionaryCode, m_control.DocumentControls.Document.Schema.ObjectProperties.Code));
                OnUpdated(OperationResult.Error);
                return;
            }
            // Settings are refreshed inside the document's existing schema object, which the
            // filters read.
            m_control.DocumentControls.Document.Schema.SettingsCollection.Refresh(schema.SettingsCollection);

            // EndUpdate reruns InitDictionary on the new data, then Updated is raised with
            // Success.
            EndUpdate();
            OnUpdated(OperationResult.Success);
        }

        #region Действия после обновления схемы
        /// <summary>
        /// После обновления схемы справочника
        /// </summary>
        private void EndUpdate()
        {
            if (!InitDictionary()) 
                return;

            if(Status != DictionaryStatus.Updated)
                return;

            // The old placeholder belonged to the replaced data. A fresh row is added to the new
            // table for the cached value.
            m_cachedValueRow = null;
            ApplyCachedValue();
        }

        private void ApplyCachedTemplate()
        {
            if (m_cachedTemplate == null)
                return;
            // Template values go only into the cached value row, so both the template and the row
            // must exist.
            if (m_cachedValueRow == null)
                return;
            foreach (DictionaryEntry item in m_cachedTemplate)
            {
                if (m_cachedValueRow.Table.Columns.IndexOf(item.Key.ToString()) < 0)
                    return;
                m_cachedValueRow[item.Key.ToString()] = item.Value;
            }
        }

        #endregion
        #region Обработка результатов обновления
        private bool Filter(bool showWarnings)
        {
            // The pieces join with AND, each wrapped in parentheses: the settings or rule filter,
            // the client filter, then the custom and text filters while Filtered is on. For
            // instance, "KIND = 2" plus text "ab" on NAME gives "(KIND = 2) AND ([NAME] like
            // '%ab%')".
            string filter = GetSettingsFilter(showWarnings);
            string clientFilter = GetClientFilter();
            if (filter.IsStringEmpty())
                filter = clientFilter;
            else if (!clientFilter.IsStringEmpty())
                filter = string.Format("({0}) AND ({1})", filter, GetClientFilter());
            if (m_filtered)
            {
                if (!m_customFilter.IsStringEmpty())
                {
                    if (filter.IsStringEmpty())
                        filter = m_customFilter;
                    else if (!m_customFilter.IsStringEmpty())
                        filter = string.Format("({0}) AND ({1})", filter, m_customFilter);
                }
                string textFilter = GetTextFilter();
                if (filter.IsStringEmpty())
                    filter = textFilter;
                else if (!textFilter.IsStringEmpty())
                    filter = string.Format("({0}) AND ({1})", filter, textFilter);
            }
            // Template values are written into the cached value row before the new row filter is
            // set.
            ApplyCachedTemplate();
            return FilterView(filter);
        }

        private bool FilterView(string filterString)
        {
            // The filter is always set on the first table's DefaultView. BindableView returns this
            // view from then on.
            m_bindableView = m_dictionaryViewData.Tables[0].DefaultView;
            ClientLogger.Debug(string.Format("Число записей в справочнике до фильтрации {0}", m_bindableView.Count));
            try
            {
                ClientLogger.Debug(string.Format("Фильтруем справочник [{0}].", filterString));
                m_bindableView.RowFilter = filterString;
                ClientLogger.Debug(string.Format("Число записей в справочнике после фильтрации {0}", m_bindableView.Count));
                return true;
            }
            catch (Exception ex)
            {
                ClientLogger.Error(
                    string.Format("Ошибка при фильтрации справочника [{0}], показываем не отфильтрованный.",
                                  filterString), ex);
                // A rejected expression is logged and false is returned. Filter passes this on,
                // and none of its callers in this class use it.
                return false;
            }
            
        }
        #endregion
        #region Manageable
        public bool GetDictionary()
        {
            // This is the synchronous load. The status stays Loading from here until
            // InitDictionary finishes.
            ObjectManager manager = ObjectManager.PrepareManager(this);
            if( manager == null )
                return false;
            m_dictionaryStatus = DictionaryStatus.Loading;

            if( manager.GetManagedObject() == null)
            {
                m_dictionaryStatus = DictionaryStatus.NotInitialized;
                return false;
            }

            return InitDictionary();
        }

        public bool GetDictionaryWithProgress()
        {
            ObjectManager manager = ObjectManager.PrepareManager(this);
            if( manager == null )
                return false;
            m_dictionaryStatus = DictionaryStatus.Loading;
            manager.GetManagedWithProgress();

            // Errors are read from the manager result through Utils.ShowErrMsg, where true means
            // the load failed.
            if (Utils.ShowErrMsg(this, "Ошибка загрузки справочника. "))
            {
                m_dictionaryStatus = DictionaryStatus.NotInitialized;
                return false;
            }

            return InitDictionary();
        }
        #endregion

        public static DataTable GetDictionaryListView(string dictionaryCode, bool fromChache)
        {
            Dictionary dictionary = new Dictionary(dictionaryCode); 
            // fromChache set to true leaves the download unforced.
            dictionary.ManagerParams.isDownloadForced = !fromChache;
            ObjectManager manager = ObjectManager.PrepareManager(dictionary);
            // Only the raw first table is returned. InitDictionary, local rows and filters are not
            // applied.
            if(manager != null && manager.GetManagedObject() != null)
            {
                DataSet dtSet = dictionary.DictionaryViewData;
                
                if (dtSet == null || dtSet.Tables.Count == 0)
                    return null;

                return dtSet.Tables[0];
            }

            return null;
        }

        public int GetMaxLength(string field)
        {
            if (SchemaTable == null)
                return -1;
            if (SchemaTable.Columns.Contains("ColumnName") && SchemaTable.Columns.Contains("ColumnSize"))
            {
                // The field name goes quoted into the Select expression. "NAME" finds the row
                // whose ColumnName is 'NAME' and parses its ColumnSize, and any miss gives -1.
                DataRow[] drs = SchemaTable.Select(string.Format("ColumnName = '{0}'", field));
                if (drs.Length < 1)
                {
                    ClientLogger.Warn(string.Format("Не удалось определить максимальную длину для колонки справочника {0}", field));
                    return -1;
                }
                else
                {
                    if (drs[0]["ColumnSize"] == null || drs[0]["ColumnSize"] == DBNull.Value)
                        return -1;
                    else
                    {
                        int result;
                        if (int.TryParse(drs[0]["ColumnSize"].ToString(), out result)) return result;
                        else return -1;
                    }
                }
            }
            else
            {
                ClientLogger.Error("В схеме не удалось найти колонку ColumnName или ColumnSize");
                return -1;
            }
        }

        public void UpdateControlText(string controlText)
        {
            // With data loaded, turning Filtered off and on re-filters twice, the second time with
            // the new text. Otherwise only the text is stored.
            if (Filtered)
            {
                Filtered = false;
                m_controlText = controlText;
                Filtered = true;
            }
            else
                m_controlText = controlText;
        }

        private bool LoadCached()
        {
            if (!IsCached()) return false;

            DataSet cached;
            try
            {
                // The whole DataSet is deserialized from the view XML at the save-code path. Any
                // failure returns false.
                cached = ObjectSerializer.Deserialize(GetViewPath(), typeof(DataSet)) as DataSet;
            }
            catch (Exception ex)
            {
                ClientLogger.Error(string.Format("Не удалось загрузить словарь {0}", m_dictionaryCode), ex);
                return false;
            }

            m_dictionaryViewData = cached;

            m_selectFormat = new[] { "", "", "", "" };
            // Select formats are read only when a "selects" table exists and is the last of at
            // least two tables. The "value" field of its first four rows fills the array.
            if (cached != null && cached.Tables.Count > 1)
                if (cached.Tables.IndexOf("selects") == cached.Tables.Count - 1)
                {
                    try
                    {
                        DataTable selects = cached.Tables["selects"];
                        for (int i = 0; i < m_selectFormat.Length; i++)
                        {
                            m_selectFormat[i] = selects.Rows[i]["value"].ToString();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Fewer than four rows stops reading early, and the remaining entries stay
                        // empty.
                        ClientLogger.Error(string.Format("Ошибка при получении MSG_SEL для словаря {0}", m_dictionaryCode), ex);
                    }
                }
            return true;

        }

        private bool LoadSchema(bool ignoreCache)
        {
            // Сопоставление кодов справочников с кодами их схем
            string dictCode;
            // These three codes use the schemas of other dictionaries; every other code is its own
            // schema code.
            switch (m_dictionaryCode)
            {
                case "28n_baccount":
                    dictCode = "DICTIONARY_BACCOUNT";
                    break;
                case "28n_ate":
                    dictCode = "DICTIONARY_ATE";
                    break;
                case "28n_imns":
                    dictCode = "DICTIONARY_CORR";
                    break;
                default:
                    dictCode = m_dictionaryCode;
                    break;
            }
            // ignoreCache passes through to PrepareSchema. GetFromWebService sets it to true, and
            // GetFromFileCache sets it to false.
            ObjectManager schema = ObjectManager.PrepareManager(DocumentSchema.PrepareSchema(dictCode, ignoreCache));
            if (schema == null || schema.GetManagedObject() == null)
            {
                ClientLogger.Error(string.Format("Не удалось загрузить схему словаря {0}", m_dictionaryCode));
                return false;
            }

            Schema = schema.ManagedObject as DocumentSchema;
            return true;
        }
        private void CountSaveCode()
        {
            m_saveCode = m_dictionaryCode;
            // Without call parameters, the save code is the bare dictionary code.
            if (m_callParams == null)
            {
                return;
            }
            //Формирование строки, по которой сохранится локальный dictionaryView
            if(!m_callParams.ReferenceDocCode.IsStringEmpty())
                m_saveCode += string.Format("#{0}", m_callParams.ReferenceDocCode.ToLower());
            string filterFields = m_saveCode;
            if (!m_callParams.SField.IsStringEmpty() || !m_callParams.SFrom.IsStringEmpty() || !m_callParams.SWhere.IsStringEmpty())
            {
                // Example: code DICTIONARY_CORR with ReferenceDocCode DOC_X gives
                // "DICTIONARY_CORR#doc_x". Any server search field adds "#" and the Base64 MD5 of
                // "[field][from][where]" in lower case, so different searches get different files.
                string serverFind = string.Format("[{0}][{1}][{2}]", m_callParams.SField.ToLower(), m_callParams.SFrom.ToLower(), m_callParams.SWhere.ToLower());
                filterFields += serverFind;
                // Encoding.Default is the system code page, so the hash of non-ASCII search text
                // depends on machine settings.
                byte[] pathArray = Encoding.Default.GetBytes(serverFind);
                MD5 MD = MD5.Create();
                m_saveCode += string.Format("#{0}", Convert.ToBase64String(MD.ComputeHash(pathArray)));
            }
            ClientLogger.Debug(string.Format("Для справочника [{0}] строка сохранения: [{1}]", filterFields, m_saveCode));
        }

        #region Implementation of IManagable & IManagableObject

        public ObjectManagerParams ManagerParams
        {
            get
            {
                return m_managerParams;
            }
        }

        public object GetFromFileCache()
        {
            // The schema loads first, because InitDictionary needs its ObjectProperties. Each
            // failure stores a message in ManagerParams.Result and returns null.
            if (!LoadSchema(false))
            {
                ManagerParams.Result = ServiceWrapper.GetResultObject(null, false, "Ошибка загрузки структуры справочника", "");
                return null; 
            }

            if (!LoadCached())
            {
                ManagerParams.Result = ServiceWrapper.GetResultObject(null, false, "Ошибка загрузки справочника из кэша", "");
                return null;
            }

            m_loadedFrom = LoadedFrom.Cache;
            // The CRC is read from the shared per-code path, not from the save-code path that
            // LoadCached read.
            m_serverCRC = GetLocalCRC(m_dictionaryCode);
            return DictionaryViewData;
        }

        public object GetFromWebService(SyroNix service)
        {
            ServerResult result;
            // Caching runs on a separate instance. Built from the same code and parameters, it
            // computes the same save code, so LoadCached below finds the downloaded file.
            if (m_callParams == null)
                result = Cache(m_dictionaryCode);
            else
                result = Cache(m_callParams);

            ManagerParams.Result = result;
            if( !result.Success )
                return null;

            // The schema is reloaded bypassing its cache only after the data download succeeds.
            if (!LoadSchema(true))
            {
                ManagerParams.Result = ServiceWrapper.GetResultObject(null, false, "Не удалось загрузить структуру справочника.", "");
                return null;
            }

            if (!LoadCached() )
            {
                ManagerParams.Result =  ServiceWrapper.GetResultObject(null, false, "Не удалось открыть полученный справочник.", "");
                return null;
            }

            // Marks the load as coming from the server, which UpdateRunWorkerCompleted requires
            // before it reports success.
            m_loadedFrom = LoadedFrom.Server;
            m_serverCRC = GetLocalCRC(m_dictionaryCode);
            return DictionaryViewData;
        }

        #endregion
    }
}
