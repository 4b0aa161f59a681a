/*
 * Loads one reference dictionary's rows into a DataSet, either from the server or from a cached
 * copy, and prepares them for a selection form or for filling document fields. Loading goes
 * through LoadCached or GetFromWebService, and both reach InitDictionary; InitDictionary applies
 * the optional pre-processing handler, merges locally saved records, reads the display formats and
 * runs Filter. Filter combines settings, client, custom and typed-text conditions into a RowFilter
 * on the server table. MakeCurrentView then builds CurrentView, a copy that holds both server and
 * local rows. Prepare and Show read the chosen values from those views. UpdateFromServerAsync
 * forces a download, refreshes the calling document's settings and runs InitDictionary again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Forms;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.Service;
using ObjectManager = VALSANO.Web.SmartBudget.Service.ObjectManager;
using PelneNo.Services;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    public class Dictionary : IParamDictionary, Interfaces.IDictionary, Interfaces.IManagableObject, ICacheable, IGetable, IParted, ILoadResult, Service.ILayout, IFieldsSchema, IDisposable, IDictionaryContent
    {
        /// <summary>
        /// Returned by GetSerializeTypes, so a DataSet is the only type listed for serializing this
        /// object's data.
        /// </summary>
        private readonly Type[] m_possibleTypes = new Type[] { typeof(DataSet) };
        /// <summary>
        /// Name of an optional table in the loaded DataSet that holds column metadata; GetMaxLength
        /// reads ColumnName and ColumnSize from it.
        /// </summary>
        private const string SCHEMA_TABLE_KEY = "schemaTable";

        /// <summary>
        /// Marker column added to the server table, the local table and every CurrentView copy; a
        /// value of 1 marks a row from the local dictionary, and SaveLocalDictionary selects rows
        /// by it.
        /// </summary>
        public const string LOCAL_COLUMN = "LOCAL_DICT";

        /// <summary>
        /// Position of the calling field in the document; its Alias and Field pick the column for
        /// the typed-text filter, and SmartCopy of it locates linked values in MakeFilterString.
        /// </summary>
        private readonly IDataCoordinates m_coord = DataCoordinates.Empty;
        /// <summary>
        /// Must stay in ascending order because MakeFilterString finds operators with
        /// Array.BinarySearch; GetClientFilter also builds its splitting regex from these words.
        /// </summary>
        private readonly string[] m_filterOperators = new string[] { "and", "or" };

        private const bool m_forceDownload = false;
        /// <summary>
        /// Можно ли вести слж=ловарь isCacheable
        /// </summary>
        private bool m_isCacheable = true;       
        /// <summary>
        /// False until LoadLocalDictionary finishes without error or finds no local file, so
        /// SaveLocalDictionary refuses to write before a successful load.
        /// </summary>
        private bool m_allowLocalSave;

        /// <summary>
        /// Схема справочника
        /// </summary>
        private IDocumentSchema m_schema = null;
        
        /// <summary>
        /// Параметры вызова справочника
        /// </summary>
        private readonly DictionaryCallParametres m_callParams = null;

        /// <summary>
        /// Cache key computed by CountSaveCode from the schema code, the reference document code
        /// and an optional hash of the custom query parts.
        /// </summary>
        private string m_saveCode = "";
        private string m_preselectedValue = "";

        /// <summary>
        /// Контейнер для данных справочника
        /// </summary>
        private DataSet m_dictionaryViewData = null;

        /// <summary>
        /// Заначения записей справочника
        /// </summary>
        private DataTable m_localDict = null;

        /// <summary>
        /// Текущий отображаемый список значений справочника
        /// </summary>
        private DataView m_currentView = null;

        /// <summary>
        /// Статус выполнения операции
        /// </summary>
        private DictionaryStatus m_dictionaryStatus = DictionaryStatus.NotInitialized;

        /// <summary>
        /// Флаг получения данный с сервера
        /// </summary>
        private bool m_fromServer;

        /// <summary>
        /// Опердляет, обрабатывать двойной щелчок по записи или нет
        /// </summary>
        private bool m_handleDoubleClick = true;

        /// <summary>
        /// Массив выбранных значений справочника
        /// </summary>
        private string[] m_values = null;

        /// <summary>
        /// Массив массивов, содержащих взаимосвязанные и выбранные значения справочника
        /// </summary>
        private string[][] m_multivalues = null;

        /// <summary>
        /// When true, Filter also applies the custom filter and the typed-text filter on top of the
        /// settings and client conditions.
        /// </summary>
        private bool m_filtered = false;
        
        /// <summary>
        /// Stays null until the first FilterView call, which sets it to the default view of the
        /// first table; BindableView falls back to that same default view.
        /// </summary>
        private DataView m_bindableView = null;

        private string m_customFilter = "";
        
        /// <summary>
        /// Filled by Show from the selection form when the user confirms.
        /// </summary>
        private string m_displayString = "";

        /// <summary>
        /// Конструктор для создания карты
        /// </summary>
        private Dictionary(IDataCoordinates coord, DictionaryCallParametres arg)
        {
            // Call parameters are stored before anything else because the schema, the cache flag
            // and the save code below are all derived from them.
            m_callParams = arg;
            m_coord = coord;
            //Разрешаем множественный выбор
            MarkerEnabled = arg.MultiSelect;
            // The schema is built from the dictionary code; PrepareDictionary with an explicit
            // schema replaces it afterwards and recomputes the save code.
            m_schema = SchemaBuilder.CreateSchema(m_callParams.DictionaryCode);

            var extended = arg as ExtendedDictCallParams;
            if (extended != null)
                IsCacheable = extended.IsCacheable;

            // Runs last because it reads both the schema's ObjectCode and the stored call
            // parameters.
            CountSaveCode();
        }

        #region Атрибуты
        public DictionaryCallParametres CallParams
        {
            get { return m_callParams; }
        }
        public DataSet DictionaryViewData
        {
            get { return m_dictionaryViewData; }
            set { m_dictionaryViewData = value; }
        }

        public DataView LocalDictView
        {
            get
            {
                // Null means local records were never loaded or FillDataRow rejected one; callers
                // such as Prepare and MakeCurrentView test for null.
                if (m_localDict == null)
                {
                    ClientLogger.Error(string.Format("Локальный справочник {0} пустой. Возвращаем null", m_callParams.DictionaryCode));
                    return null;
                }
                return m_localDict.DefaultView;
            }
        }
        public DataView CurrentView
        {
            get { return m_currentView; }
        }
        public DictionaryStatus Status
        {
            get { return m_dictionaryStatus; }
        }
        public bool IsFromServer
        {
            get { return m_fromServer; }
        }
        public int Count
        {
            get
            {
                // Returns -1, not 0, before the first MakeCurrentView, so callers can tell "not
                // built" from "no rows".
                if (CurrentView == null)
                    return -1;
                return CurrentView.Count;
            }
        }

        public string[] Values
        {
            get { return m_values; }
        }

        public string[][] MultiValues
        {
            get { return m_multivalues; }
        }

        public string[] SelectedLinks { get; set; }

        public string PreselectedValue
        {
            get { return m_preselectedValue; }
            set { m_preselectedValue = value; }
        }

        public bool MarkerEnabled { get; set; }

        public bool HandleDoubleClick
        {
            get { return m_handleDoubleClick; }
            set { m_handleDoubleClick = value; }
        }

        public bool Filtered
        {
            get { return m_filtered; }
            // Refiltering happens only when InitDictionary has finished; before that the flag is
            // just stored and used by the Filter call inside InitDictionary. Here warnings about
            // missing settings are shown.
            set
            {
                m_filtered = value;
                if (m_dictionaryStatus != DictionaryStatus.Complete)
                    return;
                Filter(true);
            } 
        }
        public string CustomFilter
        {
            get { return m_customFilter; }
            // Unlike Filtered, this setter refilters at once and without warnings; the custom
            // condition takes effect only while Filtered is true.
            set
            {
                m_customFilter = value;
                Filter(false);
            }
        }
        public DataView BindableView
        {
            get 
            {
                if (m_bindableView != null)
                    return m_bindableView;
                return m_dictionaryViewData.Tables[0].DefaultView;
            }
        }
        public IDocumentSchema Schema
        {
            get { return m_schema; }
        }

        /// <summary>
        /// Является справочником корреспондентов
        /// </summary>
        private bool IsCorrespondentDictionary
        { 
            get
            {
                // Correspondent dictionaries are recognised by either of two dictionary codes,
                // both compared case-sensitively.
                return string.Equals(m_callParams.DictionaryCode, "DICTIONARY_ACCOUNT_CORR_OFK") || string.Equals(m_callParams.DictionaryCode, "DICTIONARY_ACCOUNT");
            }
        }

        /// <summary>
        /// Является справочником банков
        /// </summary>
        private bool IsBankDictionary
        {
            get { return string.Equals(m_callParams.DictionaryCode, "DICTIONARY_BANK"); }
        }

        /// <summary>
        /// Является справочником для выбора примечаний
        /// </summary>
        private bool IsNoteDictionary
        {
            get { return string.Equals(m_callParams.DictionaryCode, "DICTIONARY_NOTE"); }
        }

        /// <summary>
        /// Является справочником для выбора КБК доходов
        /// </summary>
        private bool IsKbkDictionary
        {
            get { return string.Equals(m_callParams.DictionaryCode, "DICTIONARY_KBK_INC"); }
        }
       
        /// <summary>
        /// Поддерживает ли локальные справочники
        /// </summary>
        public bool LocalDictionarySupported
        {
            // Bank records are always supported locally; KBK records only when the caller allows
            // it; correspondent and note records only when the reference document code matches the
            // listed code, ignoring case.
            get
            {
                if (IsBankDictionary)
                    return true;

                if (IsKbkDictionary)
                    return m_callParams.AllowLocalDict;

                if ((IsCorrespondentDictionary || IsNoteDictionary) &&
                      ("DOCUMENTS_T0401002".Equals(m_callParams.ReferenceDocCode, StringComparison.InvariantCultureIgnoreCase) ||
                       "DOCUMENTS_T0401002".Equals(m_callParams.ReferenceDocCode, StringComparison.InvariantCultureIgnoreCase)))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Тип записей локального справочника
        /// </summary>
        public LocalDictionaryDataType LocalDictionaryType
        {
            // Returns None whenever local records are not supported, even for a recognised
            // dictionary code; the dictionary codes tested below are all different, so at most one
            // branch applies.
            get
            {
                if (!LocalDictionarySupported)
                    return LocalDictionaryDataType.None;
                if (IsCorrespondentDictionary)
                    return LocalDictionaryDataType.Correspondent;
                if (IsBankDictionary)
                    return LocalDictionaryDataType.Bank;
                if (IsNoteDictionary)
                    return LocalDictionaryDataType.Note;
                if (IsKbkDictionary)
                    return LocalDictionaryDataType.KBK;
                return LocalDictionaryDataType.None;
            }
        }

        private DataTable SchemaTable
        {
            get
            {
                // Null when no data is loaded yet or the server did not send the metadata table.
                if (m_dictionaryViewData == null || !m_dictionaryViewData.Tables.Contains(SCHEMA_TABLE_KEY))
                    return null;
                return m_dictionaryViewData.Tables[SCHEMA_TABLE_KEY];
            }
        }

        /// <summary>
        /// Формат представления записей в справочнике
        /// </summary>
        public string[] SelectFormat
        {
            // Holds four format strings read from the "selects" table in InitDictionary; entries
            // that could not be read stay empty.
            get { return m_selectFormat; }
        }
        private string[] m_selectFormat ;
        /// <summary>
        /// Записывает в переменную выбранную строку записи из справочника
        /// </summary>
        public string DisplayString
        {
            get { return m_displayString; }
        }

        #endregion

        #region Публичные методы
        /// <summary>
        /// Подготовка справочника в зависимоти от запроса
        /// </summary>
        /// <param name="coord"></param>
        /// <param name="arg"></param>
        public static Interfaces.IDictionary BuildDictionary(IDataCoordinates coord, DictionaryCallParametres arg)
        {
            // A null argument throws at once; the other factories below assume valid parameters.
            if (arg == null)
                throw new ArgumentNullException("arg", "Не указаны параметры инициализации спрпавочника.");
            // Macro dictionaries are served by a separate class, so only this factory can return
            // something other than Dictionary.
            if (arg.MacrosDataDictionary)
            {
                return new MacroDictionary(arg);
            }
            return new Dictionary(coord, arg);
        }

        /// <summary>
        /// Подготовка справочника
        /// </summary>
        /// <param name="coord"></param>
        /// <param name="arg"></param>
        public static Dictionary PrepareDictionary(IDataCoordinates coord, DictionaryCallParametres arg)
        {
            // Unlike BuildDictionary, this always creates a plain Dictionary, even when the
            // parameters request macro data.
            return new Dictionary(coord, arg);
        }

        /// <summary>
        /// Подготовка справочника
        /// </summary>
        public static Dictionary PrepareDictionary(string dictCode, string[] fieldsList)
        {
            // Fields are joined with commas because Prepare, GetTextFilter, GetAllValues and
            // FieldList all split DictionaryFields on commas.
            var dictArg = new DictionaryCallParametres()
                              {
                                  DictionaryCode = dictCode,
                                  DictionaryFields = string.Join(",", fieldsList)
                              };
            var dict = new Dictionary(DataCoordinates.Empty, dictArg);
            return dict;
        }

        /// <summary>
        /// Подготовка справочника
        /// </summary>
        public static Dictionary PrepareDictionary(string dictCode, string selectedLinks)
        {
            // Multi-select is enabled and the comma-separated links become SelectedLinks; for
            // example "10,20" gives two entries, and an empty string gives one empty entry.
            var dictArg = new DictionaryCallParametres()
                                  {
                                      DictionaryCode = dictCode,
                                      MultiSelect = true,
                                  };
            var dict = new Dictionary(DataCoordinates.Empty, dictArg);
            dict.SelectedLinks = selectedLinks.Split(new[] { ',' });
            return dict;
        }

        /// <summary>
        /// Подготовка справочника
        /// </summary>
        public static Dictionary PrepareDictionary(string dictCode, DocumentSchema schema)
        {
            // The constructor first builds a schema from the code, and this schema then replaces
            // it.
            var dictArg = new DictionaryCallParametres()
            {
                DictionaryCode = dictCode,
                MultiSelect = true,
            };
            var dict = new Dictionary(DataCoordinates.Empty, dictArg);
            dict.m_schema = schema;
            // Must be recomputed because the save code begins with the schema's ObjectCode, which
            // may differ from the schema built in the constructor.
            dict.CountSaveCode();
            return dict;
        }

        /// <summary>
        /// Расчитывает контрольную сумму локально кэшированного справочника
        /// </summary>
        /// <returns>Контрольная сумма или null в случае ошибки</returns>
        private static string GetLocalCRC(string dictionaryCode)
        {
            // A throwaway dictionary is built only so Mapper can give the cache file path; the CRC
            // is the string form of the value KSZipHandler returns for that file.
            if (IsCached(dictionaryCode))
                return KSZipHandler.GetUnZippedCRC32(Mapper.GetObjectPath(PrepareDictionary(dictionaryCode, ""))).ToString();
            return null;
        }

        private static bool IsCached(string dictionaryCode)
        {
            // The cache counts as present only when the mapped file exists on disk.
            return File.Exists(Mapper.GetObjectPath(PrepareDictionary(dictionaryCode, "")));
        }

        /// <summary>
        /// Проверяет, обновился ли локальный кэш
        /// </summary>
        /// <param name="dictionaryCode"></param>
        /// <param name="serverCRC"></param>
        /// <returns></returns>
        public static bool IsModified(string dictionaryCode, string serverCRC)
        {
            // A missing cache always counts as modified, so the caller downloads; otherwise the
            // local CRC string must equal the server's exactly.
            if (!IsCached(dictionaryCode))
                return true;
            return GetLocalCRC(dictionaryCode) != serverCRC;
        }
        #endregion

        #region Процедуры инициализации данных справочника
        /// <summary>
        /// Производит действия, необходимые для корректного отображения справочника (применение схемы, фильтры)
        /// </summary>
        /// <returns></returns>
        private bool InitDictionary()
        {
            // If the schema check below fails, the status stays Initializing, so
            // IDictionaryContent.Status reports Error and GetDictionaryWithProgress returns false.
            m_dictionaryStatus = DictionaryStatus.Initializing;

            if (Schema == null)
            {
                ClientLogger.Error(string.Format("Невозможно проинициализировать словарь. Не инициализирована схема справочника {0}", GetSaveId()));
                return false;
            }

            var extParms = m_callParams as ExtendedDictCallParams;
            // The handler may replace the whole DataSet, so every later step works on its result.
            if (extParms != null && extParms.PreProcessHandler != null)
                m_dictionaryViewData = extParms.PreProcessHandler(extParms, m_dictionaryViewData);

            // All columns of the first table become nullable and writable so that local rows, the
            // LOCAL_COLUMN marker and cleared close codes can be stored in rows built from the
            // server structure.
            for (int i = 0; i < DictionaryViewData.Tables[0].Columns.Count; i++)
            {
                DictionaryViewData.Tables[0].Columns[i].AllowDBNull = true;
                DictionaryViewData.Tables[0].Columns[i].ReadOnly = false;
            }


            // Runs before Filter because Filter sets the local table's RowFilter and
            // MakeCurrentView appends the local rows.
            if (LocalDictionarySupported)
                LoadLocalDictionary();

            //Получим форматы отображения записей в справочнике
            m_selectFormat = new[] { "", "", "", "" };
            // Formats are read only when a table named "selects" exists and is the last of at
            // least two tables.
            if (
                DictionaryViewData != null
                && DictionaryViewData.Tables.Count > 1
                && DictionaryViewData.Tables.IndexOf("selects") == DictionaryViewData.Tables.Count - 1)
            {
                // The first four rows' "value" cells fill the four formats; if the table has fewer
                // rows or no such column, the error is logged and the formats read so far are
                // kept.
                try
                {
                    var selectsTable = DictionaryViewData.Tables["selects"];
                    for (int i = 0; i < m_selectFormat.Length; i++)
                        m_selectFormat[i] = selectsTable.Rows[i]["value"].ToString();
                }
                catch (Exception ex)
                {
                    ClientLogger.Error(string.Format("Ошибка при получении MSG_SEL для словаря {0}", m_callParams.DictionaryCode), ex);
                }
            }

            //Отфильтруем записи
            Filter(false);

            // Complete is set only after filtering, so the Filtered setter and Status both see a
            // view that is ready to use.
            m_dictionaryStatus = DictionaryStatus.Complete;
            return true;
        }

        /// <summary>
        /// Метод используется для получения справочника
        /// с индикатором прогресса и возможностью отмены
        /// </summary>
        /// <returns>bool устанавливается в true если операция прошла успешно</returns>
        public bool GetDictionaryWithProgress()
        {
           // Loading is delegated to ObjectManager; success is judged only by whether
           // InitDictionary reached Complete.
           var om = ObjectManager.PrepareManager(this);
           om.LoadWithProgress();
           return Status == DictionaryStatus.Complete;
        }

        /// <summary>
        /// Подготовка данных для вычисления выражений. Выполняется перед вычислением
        /// </summary>
        /// <returns>
        /// true - справочник выбран в соответствии с требованиями
        /// false - требования для получения значений из справочника не выполняются
        /// </returns>
        public bool Prepare()
        {
            //Проверим возможность получения значений из справочника
            //В справочнике должна быть одна запись
            DataView source = BindableView;
            // Both views are filtered, so the counts here are rows that pass the current filters.
            // Values can be taken only when exactly one row remains; with no server rows, a single
            // local row may be used instead.
            if (BindableView.Count == 0)
            {
                ClientLogger.Debug(string.Format("Не возможно получить значения из справочника {0} т.к. он не содержит записей.", CallParams.DictionaryCode));
                // Gives up when local records are unsupported, missing or also empty;
                // LocalDictView logs an error when the local table is null.
                if (!LocalDictionarySupported || LocalDictView == null || LocalDictView.Count == 0)
                    return false;
                ClientLogger.Debug("Пытаемся выполнить валидацию по локальному справочнику");
                source = LocalDictView;
            }
            if (source.Count > 1)
            {
                ClientLogger.Debug(string.Format("Не возможно получить значения из справочника {0} т.к. он содержит больше 1-й записи.", CallParams.DictionaryCode));
                return false;
            }

            //Заполняем значения
            string[] allFields = m_callParams.DictionaryFields.Split(',');
            // Array.Resize creates the array when it is still null and keeps one slot per
            // requested field, in the order of DictionaryFields.
            Array.Resize(ref m_values, allFields.Length);
            int i = 0;
            foreach (string tmp in allFields)
            {
                string f = tmp.Trim();
                try
                {
                    // A missing column or an empty value gives an empty string; for example,
                    // fields "INN, NAME" against a row with only INN give the INN value and "".
                    if (source[0].Row.Table.Columns.Contains(f) && !Misc.IsStringEmpty(source[0][f]))
                        m_values[i] = source[0][f].ToString();
                    else
                        m_values[i] = string.Empty;
                }
                catch
                {
                    // Any failure while reading a field is shown to the user and leaves "###" in
                    // that slot, so one bad field does not stop the others.
                    MessageBox.Show(string.Format("Справочник: {0} отсутствует поле: {1}", m_saveCode, tmp));
                    m_values[i] = "###";
                }
                i++;
            }
            // гетим связанные поля результата
            m_multivalues = new string[1][];
            // Prepare yields a single row, so the multi-value array holds just the values array
            // itself.
            m_multivalues[0] = m_values;

            return true;
        }

        public string GetColumnsFields()
        {
            return CallParams.ColumnsFields;
        }

        /// <summary>
        /// Отображение справочника на экране и получение выбранных значений
        /// </summary>
        /// <returns>true/false</returns>
        public bool Show()
        {
            // The form receives this object and reads it through the IDictionaryContent members
            // below.
            var dlg = new FormDictionaryContent(this);
            // On cancel, Values, DisplayString and MultiValues keep whatever they held before the
            // call.
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                dlg.Dispose();
                return false;
            }
           
            m_values = dlg.Values;
            m_displayString = dlg.DisplayString;
            m_multivalues = dlg.MultiValues;
            dlg.Dispose();
            return true;
        }

        /// <summary>
        /// Загрузит локальный справочник
        /// </summary>
        private void LoadLocalDictionary()
        {
            // The early return keeps m_allowLocalSave unchanged, so saving stays refused for
            // unsupported dictionaries.
            if (!LocalDictionarySupported)
                return;

            #region Дополним справочник колонкой, маркирующей записи локального справочника
            // The marker column is added to the server table as well, so the server and local
            // tables keep the same column order; MakeCurrentView adds local rows by position using
            // ItemArray.
            if (BindableView.Table.Columns.IndexOf(LOCAL_COLUMN) < 0)
            {
                BindableView.Table.Columns.Add(LOCAL_COLUMN);
                BindableView.Table.AcceptChanges();
            }
            #endregion

            // Copy followed by Clear keeps the columns and constraints of the server table but no
            // rows.
            m_localDict = DictionaryViewData.Copy().Tables[0];
            m_localDict.Clear();

            #region Дополним справочник колонкой, маркирующей записи локального справочника
            if (m_localDict.Columns.IndexOf(LOCAL_COLUMN) < 0)
            {
                m_localDict.Columns.Add(LOCAL_COLUMN);
                m_localDict.AcceptChanges();
            }
            #endregion

            // With no local file the empty table is kept and saving is allowed, so the first save
            // creates the file.
            if (!LocalDictionary.Exists(m_callParams.DictionaryCode))
            {
                m_allowLocalSave = true;
                return;
            }

            try
            {
                LocalDictionary localDict = LocalDictionary.GetDictionary(m_callParams.DictionaryCode);
                // получаем записи одну за другой
                foreach (LocalDictionaryRecord rec in localDict.Records)
                {
                    // Columns that reject nulls get 0 before the row is added to the table, so
                    // adding it does not fail on those columns.
                    DataRow newRow = m_localDict.NewRow();
                    // заполняем статичные значения из запроса для справочника
                    foreach (DataColumn column in newRow.Table.Columns)
                    {
                        if (!column.AllowDBNull)
                        {
                            if (newRow[column] == null || newRow[column] == DBNull.Value)
                                newRow[column] = 0;
                        }
                    }

                    // The row is added before FillDataRow fills it; if filling fails, the whole
                    // local table is dropped and saving is refused, so a half-loaded set is never
                    // written back.
                    m_localDict.Rows.Add(newRow);
                    if (!rec.FillDataRow(this, newRow))
                    {
                        m_allowLocalSave = false;
                        m_localDict = null;
                        return;
                    }

                    newRow[LOCAL_COLUMN] = 1;

                    // записи из локального справочника никогда не закрываются
                    if (newRow.Table.Columns.Contains(m_schema.CloseCode))
                        newRow[m_schema.CloseCode] = DBNull.Value;
                }
                // Saving is allowed only after every record has been filled; an exception part way
                // leaves it false.
                m_allowLocalSave = true;
            }
            catch (Exception ex)
            {
                m_allowLocalSave = false;
                ClientLogger.Error("Ошибка загрузки локального справочника. Запрещаем его сохранение", ex);
            }
        }

        /// <summary>
        /// Сохраняет локальный справочник в файл
        /// </summary>
        public void SaveLocalDictionary()
        {
            // Refused when loading was skipped or failed, so a partial local table cannot
            // overwrite the stored file.
            if (!m_allowLocalSave)
            {
                ClientLogger.Error("Сохранение локальных справочников запрещено");
                return;
            }
            try
            {
                // AcceptChanges makes rows added through the form plain unchanged rows before they
                // are selected.
                CurrentView.Table.AcceptChanges();
                // Uses Table.Select, not the view, so local rows hidden by CurrentView's own
                // RowFilter are still saved.
                DataRow[] rows = CurrentView.Table.Select(string.Format("{0} = 1", LOCAL_COLUMN));
                LocalDictionary dict = LocalDictionary.GetEmptyDictionary(m_callParams.DictionaryCode);
                foreach (DataRow row in rows)
                {
                    if (row[LOCAL_COLUMN] != null && "1".Equals(row[LOCAL_COLUMN].ToString(), StringComparison.InvariantCultureIgnoreCase))
                        dict.Records.AddRow(row);
                }
                // Local records hidden by the current filter are not in the view copy, so they are
                // taken from the local table.
                if (m_localDict != null)
                {
                    // Rows in the local table's filtered view already reached CurrentView through
                    // MakeCurrentView; only those that the filter hides are added here, so no row
                    // is saved twice.
                    var visible = new HashSet<DataRow>();
                    foreach (DataRowView view in m_localDict.DefaultView)
                        visible.Add(view.Row);
                    foreach (DataRow row in m_localDict.Rows)
                        if (!visible.Contains(row))
                            dict.Records.AddRow(row);
                }
                // The record set is built from an empty dictionary, so local records that are in
                // neither the current table nor the local table are not written to the file.
                dict.Save();
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка сохранения локального справочника. ", ex);
            }
        }

        #endregion

        #region Вспомогательные процедуры
        /// <summary>
        /// Фильтрация справочника
        /// </summary>
        /// <param name="showWarnings">
        /// Признак, указывающий, необходимо ли отображать предупреждения,
        /// если не все настройки заданы
        /// </param>
        private void Filter(bool showWarnings)
        {
            // Parts are joined with AND in this order: settings, client, then, when Filtered is
            // true, custom and typed text. For example "A = 1" and "B = 2" give "(A = 1) AND (B =
            // 2)".
            string settingsFilter = GetSettingsFilter(showWarnings);
            string clientFilter = GetClientFilter();

            //Наложим фильтры из настроек и серверные фильтры
            if (Misc.IsStringEmpty(settingsFilter))
                settingsFilter = clientFilter;
            else if (!Misc.IsStringEmpty(clientFilter))
                settingsFilter = string.Format("({0}) AND ({1})", settingsFilter, clientFilter);

            // Without Filtered, the custom and typed-text conditions are ignored even if set.
            if (m_filtered)
            {
                if (!Misc.IsStringEmpty(m_customFilter))
                    if (Misc.IsStringEmpty(settingsFilter))
                        settingsFilter = m_customFilter;
                    else if (!Misc.IsStringEmpty(m_customFilter))
                        settingsFilter = string.Format("({0}) AND ({1})", settingsFilter, m_customFilter);

                string textFilter = GetTextFilter();
                if (Misc.IsStringEmpty(settingsFilter))
                    settingsFilter = textFilter;
                else if (!Misc.IsStringEmpty(textFilter))
                    settingsFilter = string.Format("({0}) AND ({1})", settingsFilter, textFilter);

                #region Наложим фильтры на таблицу с локальными данными
                // Local records get only the client and typed-text conditions, not the settings or
                // custom ones.
                if (m_localDict != null)
                {
                    if (Misc.IsStringEmpty(clientFilter))
                        m_localDict.DefaultView.RowFilter = textFilter;
                    else if (Misc.IsStringEmpty(textFilter))
                        m_localDict.DefaultView.RowFilter = clientFilter;
                    else
                        m_localDict.DefaultView.RowFilter = string.Format("{0} AND {1}", clientFilter, textFilter);
                }
                #endregion
            }
            else
            {
                // When not filtered, local records get only the client condition; an empty client
                // filter clears their filter.
                if (m_localDict != null)
                    m_localDict.DefaultView.RowFilter = clientFilter;
            }

            if (!Misc.IsStringEmpty(settingsFilter))
            {
                // Each backslash-quote pair becomes a plain quote before the expression reaches
                // DataView.
                settingsFilter = settingsFilter.Replace("\\'", "'");
            }
            // Filters the server rows first, then rebuilds CurrentView, which copies
            // BindableView's new RowFilter.
            FilterView(settingsFilter);
            MakeCurrentView();
        }

        /// <summary>
        /// Фильтрация
        /// </summary>
        /// <param name="filterString">Строка фильтра</param>
        private void FilterView(string filterString)
        {
            // The view is always taken again from the first table, so a filter left on an older
            // view is replaced.
            m_bindableView = m_dictionaryViewData.Tables[0].DefaultView;
            ClientLogger.Debug(string.Format("Число записей в справочнике до фильтрации {0}", m_bindableView.Count));
            // An invalid expression is logged instead of thrown, so loading and refiltering keep
            // going.
            try
            {
                ClientLogger.Debug(string.Format("Фильтруем справочник [{0}].", filterString));
                m_bindableView.RowFilter = filterString;
                ClientLogger.Debug(string.Format("Число записей в справочнике после фильтрации {0}", m_bindableView.Count));
            }
            catch (Exception ex)
            {
                ClientLogger.Error(string.Format("Ошибка при фильтрации справочника [{0}], показываем не отфильтрованный.", filterString), ex);
            }
        }

        /// <summary>
        /// Строит строку фильтрации без учета введенного пользователем значения
        /// </summary>
        /// <returns></returns>
        private string GetSettingsFilter(bool showWarnings)
        {
            // Each item below is a setting name, the column it restricts, and a flag: an empty
            // third entry gives an IN list, a non-empty one a LIKE list.
            var result = new StringBuilder("");

            var items = new[]{
                new[]{"USE_CORR_TYPE_SENDER", "CORR_TYPE", "1"},
                new[]{"USED_ACC_TYPE_SENDER", "ACC_TYPE", ""},
                new[]{"USE_TYPE_CORR", "CORR_TYPE", "1"},
                new[]{"USED_ACC_TYPE", "ACC_TYPE", ""},
                new[]{"USE_SUBSH", "LINK", ""}
            };

            // mask takes the values 1, 2, 4, 8 and 16 for the five items, so each item is tied to
            // one bit of RefNastrMask; for example a mask of 5 uses the first and third items.
            var mask = 1;
            // Counts missing settings starting from 1, so after the loop missed minus one is the
            // number missing.
            var missed = 1;
            var missedSettings = new StringBuilder("");

            foreach (var settin in items)
            {
                try
                {
                    //Посмотрим, надо ли использовать настройку, если надо, то используем
                    if ((m_callParams.RefNastrMask & mask) > 0)
                    {
                        // Settings come from the calling document's schema, so with no document no
                        // setting condition is added.
                        if (m_callParams.Doc == null)
                        {
                            ClientLogger.Error(string.Format("Не удалось получить настройку {0} не инициализирован документ. ", settin[0]));
                            continue;
                        }
                        // The setting is looked up by name; a failed lookup or any other error is
                        // caught below, logged, and that item is skipped.
                        Setting setting = ((IDocBase)m_callParams.Doc).Schema.SettingsCollection[settin[0]];
                        string curResult = "";
                        // если настройка не установлена, то добавим её id в список отсутствующих
                        if (Misc.IsStringEmpty(setting.Value))
                        {
                            missedSettings.AppendFormat("\r\n{0}. {1}", missed, setting.Name);
                            // A missing setting still adds a condition; its name is numbered in
                            // the warning list and missed moves to the next number.
                            curResult = String.Format("[{0}] IN (-1)", settin[1]); //запрет выбора
                            missed++;
                        }
                        else
                            if (Misc.IsStringEmpty(settin[2]))
                                curResult = String.Format("[{0}] IN ({1})", settin[1], setting.Value);
                            else
                                curResult = GetLikeFilterString(settin[1], setting.Value);

                        // Conditions from different items are all joined with AND.
                        if (!Misc.IsStringEmpty(result))
                            result.Append(" AND ");

                        result.Append(curResult);
                    }
                }
                catch (Exception ex)
                {
                    ClientLogger.Error(string.Format("Ошибка получения настройки {0}", settin[0]), ex);
                }
                mask *= 2;
            }


            if (showWarnings)
            {
                // With one missing setting, Substring(4) removes the leading line break and the
                // "1." numbering; with several, the numbered list is shown as built.
                if (missed == 2)
                    MessageBox.Show(String.Format("Не задана настройка:\r\n{0}", missedSettings.ToString().Substring(4)), "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                if (missed > 2)
                    MessageBox.Show(String.Format("Не заданы настройки:{0}", missedSettings), "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return result.ToString();
        }

        /// <summary>
        /// Строит клиентский фильтр (из описания)
        /// </summary>
        private string GetClientFilter()
        {
            // With no Rel value the condition text is used as given; otherwise its {n}
            // placeholders need to be resolved against the document.
            if (m_callParams.ConditionClient == null || Misc.IsStringEmpty(m_callParams.ConditionClient.Value))
                return "";
            if (Misc.IsStringEmpty(m_callParams.ConditionClient.Rel))
                return m_callParams.ConditionClient.Value;


            // Builds a pattern such as (\s+and\s+)|(\s+or\s+); the operators must have whitespace
            // on both sides to split.
            string expr = "";
            foreach (string operation in m_filterOperators)
                expr += (String.Format(@"(\s+{0}\s+)|", operation));
            expr = expr.Trim('|');
            var regex = new Regex(expr, RegexOptions.IgnoreCase);

            // Because each operator is a capturing group, Regex.Split keeps the matched operators
            // as separate items between the conditions, which MakeFilterString needs.
            return MakeFilterString(regex.Split(m_callParams.ConditionClient.Value), m_callParams.ConditionClient.Rel);
        }

        /// <summary>
        /// Составляет фильтрацию для справочнника по символу, введенному пользователем
        /// </summary>
        /// <returns></returns>
        private string GetTextFilter()
        {
            ClientLogger.Debug(
                    String.Format("Формируем строку фильтрации справочника по [{0}]", m_callParams.Value));
            var result = "";
            // Returns an empty string unless filtering is on and the user has typed a value.
            if (!(m_filtered && !Misc.IsStringEmpty(m_callParams.Value)))
                return result;
            var filterField = "";

            // ColumnsFields and DictionaryFields are parallel lists: the i-th document column is
            // filled from the i-th dictionary field.
            var dicFields = m_callParams.DictionaryFields.Split(',');
            var clmFields = m_callParams.ColumnsFields.Split(',');
            for (int i = 0; i < clmFields.Length; i++)
            {
                // A column given as alias.field matches only when both parts equal the caller's
                // coordinates, ignoring case.
                if (clmFields[i].Contains(".")) // если все же в справочном id необходима конкретизация
                {
                    var parts = clmFields[i].Trim().Split('.');
                    if (parts[0].Equals(m_coord.Alias, StringComparison.InvariantCultureIgnoreCase)
                        && parts[1].Equals(m_coord.Field, StringComparison.InvariantCultureIgnoreCase))
                    {
                        filterField = dicFields[i].Trim();
                        break;
                    }
                }
                // For example ColumnsFields "INN,NAME", DictionaryFields "INN_CODE,FULL_NAME" and
                // a caller field NAME select FULL_NAME, giving "[FULL_NAME] like '%abc%'" for a
                // typed "abc".
                if (clmFields[i].Equals(m_coord.Field, StringComparison.InvariantCultureIgnoreCase)) // колонка, используемая в запросе для поиска
                {
                    filterField = dicFields[i].Trim();
                    break;
                }
            }

            if (Misc.IsStringEmpty(filterField))
            {
                // When no column matches, the search uses the schema's OpenCode field.
                filterField = Schema.OpenCode;
            }

            // The typed value goes into the LIKE pattern with quotes and wildcards escaped, and the
            // match is a substring match anywhere in the field.
            result = String.Format("[{0}] like '%{1}%'", filterField, EscapeLikeValue(Convert.ToString(m_callParams.Value)));

            return result;
        }

        /// <summary>
        /// Brackets around *, %, [ and ] make DataView LIKE treat them as literal characters, and a
        /// quote is doubled; for example 50%'s becomes 50[%]''s.
        /// </summary>
        internal static string EscapeLikeValue(string value)
        {
            var sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (c == '*' || c == '%' || c == '[' || c == ']')
                    sb.Append('[').Append(c).Append(']');
                else if (c == '\'')
                    sb.Append("''");
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Получает фильтрацию для like
        /// filter1, filter2, filter3
        /// filter4, filter5, filter6
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="values"></param>
        /// <returns></returns>
        private static string GetLikeFilterString(string fieldName, string values)
        {
            // For example "CORR_TYPE" with "2,3" gives (CORR_TYPE like '%,2,%' OR CORR_TYPE like
            // '%,3,%' OR CORR_TYPE = '-1'); the commas in the pattern match a value inside a
            // comma-wrapped list in the field.
            string[] subArr = values.Split(',');
            string[] resultArr = new string[subArr.Length + 1];
            for (int i = 0; i < subArr.Length; i++)
            {
                resultArr[i] = String.Format("{0} like '%,{1},%'", fieldName, subArr[i]);
            }
            // The extra last slot always adds the equality with '-1' to the OR list.
            resultArr[resultArr.Length - 1] = String.Format("{0} = '-1'", fieldName);

            return String.Format("({0})", string.Join(" OR ", resultArr));
        }

        /// <summary>
        /// Возвращает фильтр, построенный клиентской частью на основе описания
        /// </summary>
        /// <param name="conditions"></param>
        /// <param name="relationStr"></param>
        /// <returns></returns>
        private string MakeFilterString(IEnumerable<string> conditions, string relationStr)
        {
            var result = "";
            var prOp = ""; // предыдущая операция
            var next = ""; // то, что будет вставлено
            // Aliases come from the document for the relation string; a placeholder {n} refers to
            // entry n-1, whose first two items are the alias and field passed to SmartCopy.
            var aliases = ((IDocBase)m_callParams.Doc).GetCallAliases(relationStr);

            // Each condition is held in next and written out only when an operator or the end of
            // the list follows. For example "A = {1}", "and", "B = 2", with the linked value 7,
            // give "A = 7 and B = 2".
            foreach (string tmp in conditions)
            {
                string filter = tmp.Trim();

                // if condition is logical operator
                if (Array.BinarySearch(m_filterOperators, filter.ToLower()) >= 0)
                {
                    // The previous condition is written out only when an operator follows it. An
                    // empty condition, one whose linked value was empty, is skipped with the
                    // operator after it, so no dangling AND or OR is left.
                    if (Misc.IsStringEmpty(next))
                        prOp = Misc.IsStringEmpty(result) ? "" : prOp;
                    else
                    {
                        {
                            if (!Misc.IsStringEmpty(prOp))
                                result += string.Format(" {0} ", prOp);
                        }
                        result += next;
                        prOp = filter;
                    }
                    continue;
                }

                // A condition that does not split into exactly two parts on '=' makes the whole
                // client filter empty instead of partly applied.
                var fltr = filter.Split('=');
                if (fltr.Length != 2)
                {
                    ClientLogger.Error(string.Format("Неверно указано условие фильтрации [{0}]", filter));
                    return "";
                }
                string left = fltr[0].Trim();
                object right = fltr[1].Trim();
                if (fltr[1].Contains("{"))
                {
                    string tmp1 = fltr[1].Trim();

                    //Получим индекс связанных полей справочника
                    int idx = Int32.Parse(tmp1.Trim(new[] { '{', '}' }));

                    var drCoord = m_coord.SmartCopy(aliases[idx - 1][0], aliases[idx - 1][1]);
                    right = ((IDocBase)m_callParams.Doc).GetValue(drCoord);
                }
                // An empty or DBNull linked value drops this condition, so an unset document field
                // does not narrow the list.
                if (right == DBNull.Value || Misc.IsStringEmpty(right))
                    next = "";
                else
                    next = string.Format("{0} = {1}", left, right);
            }

            // The last condition has no operator after it, so it is appended here with the pending
            // operator.
            if (!Misc.IsStringEmpty(next))
                result = string.Format("{0} {1} {2}", result, prOp, next);
            return result;
        }

        private void MakeCurrentView()
        {
            // Copy takes every row of the server table, including rows that the current RowFilter
            // hides; the filter is applied again on the new view at the end.
            var table = BindableView.Table.Copy();
            if (table.Columns.IndexOf(LOCAL_COLUMN) < 0)
            {
                table.Columns.Add(LOCAL_COLUMN);
                table.AcceptChanges();
            }

            if (LocalDictionarySupported && LocalDictView != null)
            {
                // ToTable copies only local rows that pass the local table's own filter, and each
                // appended row is marked with 1 in LOCAL_COLUMN.
                DataTable localDictCopy = LocalDictView.ToTable();
                if (localDictCopy.Columns.IndexOf(LOCAL_COLUMN) < 0)
                {
                    localDictCopy.Columns.Add(LOCAL_COLUMN);
                    localDictCopy.AcceptChanges();
                }

                foreach (DataRow row in localDictCopy.Rows)
                {
                    // Rows are added by position with ItemArray, so the local table must keep the
                    // same column order as the server table; both come from the same table with
                    // the marker column added last.
                    DataRow localRow = table.Rows.Add(row.ItemArray);
                    localRow[LOCAL_COLUMN] = 1;
                }

                if (localDictCopy.Rows.Count > 0)
                    table.AcceptChanges();
            }

            // на последний аккорд сортируем колонки в соответствии со схемой
            if (m_schema != null && m_schema.DocListColumns != null)
                CommonUtils.OrderColumns(table, m_schema.DocListColumns);


            // The new view is not the form's old view; the form reads it through
            // IDictionaryContent.BindableView each time.
            m_currentView = new DataView
                                {
                                    RowFilter = "",
                                    Table = table
                                };
            // The server filter is applied to the combined table, so appended local rows must also
            // pass it to be shown.
            m_currentView.RowFilter = BindableView.RowFilter;
        }

        private void CountSaveCode()
        {
            // For example ObjectCode "DICT" and reference code "DOC_A" give "DICT#doc_a"; the code
            // is lowercased so the key does not depend on case.
            m_saveCode = Schema.ObjectCode;
            if (m_callParams == null)
                return;

            if (!Misc.IsStringEmpty(m_callParams.ReferenceDocCode))
                m_saveCode += string.Format("#{0}", m_callParams.ReferenceDocCode.ToLower());

            // The query parts below are hashed with the base key in front but appended to it, so
            // callers with the same dictionary but different queries get different cache keys.
            string str = m_saveCode;

            //Возможно, есть поля для сложного зпроса
            if (!Misc.IsStringEmpty(m_callParams.SField) || !Misc.IsStringEmpty(m_callParams.SFrom) || !Misc.IsStringEmpty(m_callParams.SWhere))
            {
                // The three parts are lowercased and wrapped in brackets before MD5; the Base64
                // hash follows a second '#'.
                string str1 = string.Format("[{0}][{1}][{2}]", m_callParams.SField.ToLower(), m_callParams.SFrom.ToLower(), m_callParams.SWhere.ToLower());

                str += str1;
                var bytes = Encoding.Default.GetBytes(str);
                var alg = MD5.Create();
                m_saveCode += string.Format("#{0}", Convert.ToBase64String(alg.ComputeHash(bytes)));
            }
        }

        #endregion

        #region Обновление справочника
        
        /// <summary>
        /// Subscription goes through the accessors below, which lock on this instance because of
        /// MethodImplOptions.Synchronized.
        /// </summary>
        private AsyncCompletedHandler handler = null;
        public event AsyncCompletedHandler Updated
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                handler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                handler -= value;
            }
        }

        public void UpdateFromServerAsync()
        {
            ObjectManager om = ObjectManager.PrepareManager(this);
            // Without a manager the caller is told Failure at once and the status is left
            // unchanged.
            if (om == null)
            {
                OnUpdated(OperationResult.Failure);
                return;
            }
            // Forces a fresh download and switches the shared ObjectManager state to online for
            // every manager, not just this one.
            om.ForceDownload = true;
            ObjectManager.State = ManagerState.Online;
            // Reset so the form and callers do not use the old view while the reload is running.
            m_dictionaryStatus = DictionaryStatus.NotInitialized;
            om.Loaded += UpdateRunWorkerCompleted;
            om.LoadAsync();
        }

        private void OnUpdated(OperationResult result)
        {
            if (handler != null)
                handler(this, result);
        }

        private void UpdateRunWorkerCompleted(object managedObject, object result)
        {
            // A null result means the download failed; the status stays NotInitialized and
            // subscribers get Error.
            if (result == null)
            {
                m_dictionaryStatus = DictionaryStatus.NotInitialized;
                ClientLogger.Error(string.Format("Не удалось обновить справочник [{0}] с сервера", Schema.ObjectCode));
                OnUpdated(OperationResult.Error);
                return;
            }

            // With a calling document, its schema is reloaded as well so that GetSettingsFilter
            // uses current settings when InitDictionary filters again.
            if (m_callParams.Doc != null)
            {
                //Обновим схему документа
                var docSchema = SchemaBuilder.CreateSchema(((IDocBase)m_callParams.Doc).Schema.ObjectCode);
                var om = ObjectManager.PrepareManager(docSchema);
                if (om == null)
                {
                    OnUpdated(OperationResult.Failure);
                    return;
                }
                om.ForceDownload = true;
                om.Loaded += DocumentSchemaUpdated;
                om.LoadAsync();
            }
            else
            {
                // Without a document the dictionary is reinitialised at once; Completed is
                // reported even if InitDictionary returns false.
                EndUpdate();
                OnUpdated(OperationResult.Completed);
            }
        }

        private void DocumentSchemaUpdated(object managedObject, object data)
        {
            var schema = managedObject as IDocumentSchema;
            if (data == null || schema == null)
            {
                ClientLogger.Error(string.Format("Ошибка обновления справочника [{0}] с сервера. Не удалось обновить схему документа {1}",
                    Schema.ObjectCode, ((IDocBase)m_callParams.Doc).Schema.ObjectCode));
                OnUpdated(OperationResult.Error);
                return;
            }
            ((IDocBase)m_callParams.Doc).Schema.SettingsCollection.Refresh(schema.SettingsCollection);
            EndUpdate();
            OnUpdated(OperationResult.Completed);
        }

        private void EndUpdate()
        {
            // Reapplies the pre-processing, the local records, the formats and the filters to the
            // newly loaded data.
            InitDictionary();
        }

        #endregion

        #region Implementation of IParamDictionary

        /// <summary>
        /// Возвращает все значения справочника в "чистом" виде
        /// </summary>
        /// <returns></returns>
        public object[][] GetAllValues()
        {
            // Returns null when nothing is loaded; otherwise the first entry is the ColumnsFields
            // list, untrimmed, and each later entry holds one row's DictionaryFields values as
            // strings.
            if (DictionaryViewData == null || DictionaryViewData.Tables.Count == 0)
                return null;
            var result = new List<object[]>();
            string[] dictionaryFields = m_callParams.DictionaryFields.Split(',');
            result.Add(m_callParams.ColumnsFields.Split(','));
            // Reads the table's rows directly, so filters have no effect and every loaded row is
            // returned.
            foreach (DataRow row in DictionaryViewData.Tables[0].Rows)
            {
                var line = new List<object>();
                for (int i = 0; i < dictionaryFields.Length; i++)
                    line.Add(row[dictionaryFields[i].Trim()].ToString());
                result.Add(line.ToArray());
            }
            return result.ToArray();
        }
        #endregion

        #region IParamDictionary Members

        public string GetObjFolder()
        {
            return m_schema.ObjectCode;
        }

        public string GetSaveCode()
        {
            return m_saveCode;
        }

        /// <summary>
        /// Определяет длину поля справочника
        /// </summary>
        /// <param name="field"> проверяемое поле </param>
        /// <returns> -1, если длина не привышена и длину поля, если привышена</returns>
        public int GetMaxLength(string field)
        {
            // -1 means the length is unknown: no metadata table, no field, no matching row or no
            // usable size.
            if (SchemaTable == null)
                return -1;

            if (Misc.IsStringEmpty(field))
                return -1;

            // локаному словарь не может быть больше одного символа
            if (field.Equals(LOCAL_COLUMN, StringComparison.InvariantCultureIgnoreCase))
                return 1;

            if (SchemaTable.Columns.Contains("ColumnName") && SchemaTable.Columns.Contains("ColumnSize"))
            {
                // For example a metadata row with ColumnName "INN" and ColumnSize 12 makes
                // GetMaxLength("INN") return 12; only the first matching row is used.
                DataRow[] rows = SchemaTable.Select(string.Format("ColumnName = '{0}'", field));
                if (rows.Length < 1)
                {
                    ClientLogger.Warn(string.Format("Не удалось определить максимальную длину для колонки справочника {0}", field));
                    return -1;
                }

                if (rows[0]["ColumnSize"] == null || rows[0]["ColumnSize"] == DBNull.Value)
                    return -1;

                int result;
                if (Int32.TryParse(rows[0]["ColumnSize"].ToString(), out result))
                    return result;
                return -1;
            }
            ClientLogger.Error("В схеме не удалось найти колонку ColumnName или ColumnSize");
            return -1;
        }

        public Type[] GetSerializeTypes()
        {
            return m_possibleTypes;
        }

        /// <summary>
        /// Генерирует список полей для хэша
        /// </summary>
        public string GetSaveId()
        {
            // For example code "D" and reference "R" give "D", a path separator, then "D#R_view",
            // so each dictionary gets its own folder.
            return string.Format("{0}{2}{0}#{1}_view", m_callParams.DictionaryCode, m_callParams.ReferenceDocCode, Path.DirectorySeparatorChar);
        }
        #endregion

        #region ICacheable Members
        public object LoadCached(object data)
        {
            // A non-DataSet value becomes null here.
            m_dictionaryViewData = data as DataSet;

            //Кэшированный элемент уже загрузился в InitDictionary,
            ////если словарь не инициализировался
            if (!InitDictionary())
                return null;

            // Rebuilds the combined view with the filters that InitDictionary set.
            MakeCurrentView();
            return m_dictionaryViewData;
        }

        /// <summary>
        /// Получает справочник с сервера 
        /// </summary>
        /// <returns></returns>
        public ServerResult GetFromWebService(SyroNix service)
        {
            ClientLogger.Debug(String.Format("Кэшируем словарь [dictionaryCode: {0}", Schema.ObjectCode));
            try
            {
                ServerResult result;
                // Extended parameters send their own fill query, serialized and compressed;
                // otherwise the server builds the view from the schema code, the query parts and
                // the reference document code.
                if (m_callParams is ExtendedDictCallParams)
                {
                    string fillQuery = ((ExtendedDictCallParams)m_callParams).DictionaryFillQuery;
                    if (Misc.IsStringEmpty(fillQuery))
                    {
                        ClientLogger.Error("В ExtendedDictCallParams не инициализирован запрос получения справочника.");
                        return ServiceWrapper.GetResultObject(null, false, "", "Не инициализирован запрос получения справочника.");
                    }
                    var data = Misc.SerializeAndCompress(fillQuery);
                    result = service.ExecutePackedDS(SmartClientSettings.ConnectionString, data);
                }
                else
                    result = service.GetDictionaryView(SmartClientSettings.ConnectionString, Schema.ObjectCode,
                                                       m_callParams.SField, m_callParams.SFrom,
                                                       m_callParams.SWhere, m_callParams.ReferenceDocCode);
                // A server-side failure is passed back unchanged after logging, and no data is
                // replaced.
                if (!result.S)
                {
                    ClientLogger.Error(String.Format("Ошибка на сервисе при подготовке справочника.{0}", result.L));
                    return result;
                }
                var tmpResult = (ServerQueryResult)result;
                // The packed bytes are unpacked, and the DataSet is written back into the result
                // so the caller gets data instead of bytes.
                m_dictionaryViewData = Misc.UnPackData<DataSet>(tmpResult.D as byte[]);//получаем данные запроса
                tmpResult.D = m_dictionaryViewData;
                // Set before initialisation; the result of InitDictionary is not checked, so a
                // missing schema still returns success with the data.
                m_fromServer = true;
                InitDictionary();
                MakeCurrentView();
                
            }
            catch (Exception exc)
            {
                ClientLogger.Error("WebException при вызове метода сервиса для подготовки справочника.", exc);
                // Any exception, including unpacking errors, becomes a failed result object
                // instead of propagating.
                return ServiceWrapper.GetResultObject(null, exc);
            }

            return ServiceWrapper.GetResultObject(m_dictionaryViewData, true);
        }

        /// <summary>
        /// Можно ли вести словарь
        /// </summary>
        public bool IsCacheable
        {
            set { m_isCacheable = value; }
            get { return m_isCacheable; }
        }

        #endregion

        #region ILoadResult Members

        public ILoadResult[] Parts
        {
            // The schema is the only sub-part; when it is not an ILoadResult the array holds a
            // single null.
            get { return new ILoadResult[] { m_schema as ILoadResult }; }
        }

        public ServerResult LoadResult
        {
            get;
            set;
        }

        public bool IsDownloadForced
        {
            get { return m_callParams.ForceServer; }
        }

        #endregion

        #region Implementation of IDictionaryContent (форма выбора FormDictionaryContent)

        Classes.DictionaryStatus IDictionaryContent.Status
        {
            // Any status other than Complete, including Initializing, is reported to the form as
            // Error.
            get { return m_dictionaryStatus == DictionaryStatus.Complete ? Classes.DictionaryStatus.Loaded : Classes.DictionaryStatus.Error; }
        }

        string IDictionaryContent.DictionaryCode { get { return m_callParams.DictionaryCode; } }
        string IDictionaryContent.SaveCode { get { return m_saveCode; } }
        Classes.DocumentSchema IDictionaryContent.Schema { get { return null; } }
        /// <summary>
        /// Built again on every read from the schema's code and name.
        /// </summary>
        ObjectProperties IDictionaryContent.ObjectProperties { get { return new ObjectProperties { Code = m_schema.ObjectCode, Name = m_schema.ObjectName }; } }
        string IDictionaryContent.CloseCode { get { return m_schema.CloseCode; } }

        DataTable IDictionaryContent.ViewFields
        {
            get
            {
                // Two columns, field name and title, filled in the order of the schema's
                // DocListColumns; an empty table when the schema lists none.
                var fields = new DataTable();
                fields.Columns.Add(ColumnDescription.FIELD_DATA);
                fields.Columns.Add(ColumnDescription.TITLE);
                if (m_schema.DocListColumns != null)
                    foreach (ColumnDescription column in m_schema.DocListColumns)
                        fields.Rows.Add(column.FieldData, column.Title);
                return fields;
            }
        }

        Classes.ControlTemplate IDictionaryContent.Control { get { return null; } }

        string[] IDictionaryContent.FieldList
        {
            // Names are trimmed, so "INN, NAME" gives INN and NAME.
            get { return Array.ConvertAll(m_callParams.DictionaryFields.Split(','), f => f.Trim()); }
        }

        // Форма показывает текущий вид: записи сервера вместе с записями локального справочника
        DataView IDictionaryContent.BindableView { get { return CurrentView; } }

        private StringDictionary m_cachedValue;
        StringDictionary IDictionaryContent.CachedValue { get { return m_cachedValue; } set { m_cachedValue = value; } }

        Classes.LocalDictionaryDataType IDictionaryContent.LocalDictionaryType
        {
            // The cast converts by numeric value, so both enums must keep the same numbering.
            get { return (Classes.LocalDictionaryDataType)LocalDictionaryType; }
        }

        #endregion

        #region Implementation of IDisposable

        public void Dispose()
        {
            // Standard dispose pattern: the managed objects are released only on the disposing
            // path.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disp)
        {
            if (!disp)
                return;
            // Only the loaded data set and the current view are disposed here; the local table and
            // the bound view are not.
            if (m_dictionaryViewData != null)
                m_dictionaryViewData.Dispose();
            if (m_currentView != null)
                m_currentView.Dispose();
        }

        #endregion
    }
}
