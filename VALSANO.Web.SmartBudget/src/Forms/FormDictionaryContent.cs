using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;

using VALSANO.Web.SmartBudget.Classes;
using DictionaryCacheState = VALSANO.Web.SmartBudget.Classes.DictionaryStatus;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;
using Mapper = VALSANO.Web.SmartBudget.Service.Mapper;

namespace VALSANO.Web.SmartBudget.Forms
{
    /// <summary>
    /// Форма вызова типового справочника
    /// </summary>
    public partial class FormDictionaryContent : BoundsStorableForm
    {
        #region Поля и свойства
        /// <summary>
        /// Подцвет записей локального справочника
        /// </summary>
        private readonly Color m_localRecordColor = Color.FromArgb(130, 200, 200, 255);

        /// <summary>
        /// Режим выбора элементов для конструктора дерева
        /// </summary>
        private readonly bool konstTreeMode;

        /// <summary>
        /// Показывает, отображать ли справочник в виде дерева
        /// </summary>
        private bool m_treeViewMode;

        /// <summary>
        /// Ключ колонки маркера
        /// </summary>
        private string m_checkedKey = "CHECKED";

        /// <summary>
        /// Организатор работы со строкой состояния
        /// </summary>
        private StatusBarManager m_statusmanager;

        /// <summary>
        /// Результаты выбора справочника
        /// </summary>
        private String[] m_values;

        /// <summary>
        /// Значения, выбранные в справочнике
        /// </summary>
        public String[] Values
        {
            get
            {
                return m_values;
            }
        }

        /// <summary>
        /// Показывает, что нажата кнопка "Добавить БК"
        /// </summary>
        private bool m_tabsMode = false;

        
        /// <summary>
        /// Объект вкладки для ручного добавления БК
        /// </summary>
        private Document m_additionBkDocument = null;

        /// <summary>
        /// Кэшированные ранее значения в дополнительной форме
        /// </summary>
        private StringDictionary m_cachedResult = new StringDictionary();

        /// <summary>
        /// Предыдущее значени БК, заполняемое вручную
        /// </summary>
        private string m_prevBkValue = "";

        /// <summary>
        /// Строка выведения на экран
        /// </summary>
        private string m_displayString = "";
        /// <summary>
        /// Значение выбранной строки в дереве
        /// </summary>
        public string DisplayString
        {
            get
            {
                return m_displayString;
            }
        }

        /// <summary>
        /// Строка ссылок на выбранные элементы, разделенных запятой
        /// </summary>
        private string m_returnLinks = "";
        /// <summary>
        /// Строка ссылок на выбранные элементы, разделенных запятой
        /// </summary>
        public string ReturnLinks
        {
            get
            {
                return m_returnLinks;
            }
        }

        /// <summary>
        /// Значения всех выбранных записей: по отмеченным строкам, без отметок - по выбранной записи
        /// </summary>
        private string[][] m_multiValues;
        public string[][] MultiValues
        {
            get
            {
                return m_multiValues;
            }
        }

        /// <summary>
        /// Справочник на показ
        /// </summary>
        private readonly Interfaces.IDictionaryContent m_dictionary;
        #endregion Поля и свойства

        #region Ctor
        public FormDictionaryContent(Interfaces.IDictionaryContent dictionary)
        {
            // A null dictionary is logged and rejected before any control is created.
            if (dictionary == null)
            {
                ClientLogger.Error("Не инициализирован справочник переданный в форму");
                throw new ArgumentNullException("dictionary","В форму справочника передан не инициализированный Dictionary");
            }

            m_dictionary = dictionary;

            InitializeComponent();
            // Window bounds are stored per dictionary code, matching SaveBounds in
            // FormDictionaryContent_FormClosing.
            LoadBounds(m_dictionary.DictionaryCode);
        }

        /// <summary>
        /// Форма показывает новый тип "дерево". Данный конструктор требуется для ее работы 
        /// </summary>
        public FormDictionaryContent()
        {
            InitializeComponent();

            // m_dictionary is readonly and set only by the other constructor, so this one always
            // loads bounds without a key.
            if (m_dictionary != null)
                LoadBounds(m_dictionary.DictionaryCode);
            else
                LoadBounds();
        }
        #endregion Ctor

        #region События формы
        /// <summary>
        /// Обработчик загрузки формы
        /// </summary>
        private void FormDictionaryContent_Load(object sender, EventArgs e)
        {
            //нам НЕ надо скрывать выпадающие окна в ОТДЕЛЬНОМ ПОТОКЕ, потому члена статусбар объекта SB инициализируем в null
            m_statusmanager = new StatusBarManager(statusBar, null);

            // With no dictionary or a failed cache, the form opens with no data; the status
            // manager is already made, so the refresh tool can still load the data.
            if (m_dictionary == null || m_dictionary.Status == DictionaryCacheState.Error)
                return;

            StatusBarManager.SetStatusBarInfo(statusBar, true, false);

            //нам нужно перевести грид на русский
            GridUtilities.LocalizeUltraGridStrings();

            if (konstTreeMode)
            {
                treeAddNode();
                return;
            }
            //если открыт справочник по кодам бюджетной классификации будем отображать вкладки. Первая вкладка содержит в себе грид,
            //вторая - документ, который отрисовывается в процессе работы формы
            m_tabsMode = (konstTreeMode == false && m_dictionary.Schema != null && m_dictionary.DictionaryCode.Equals("DICTIONARY_BK_WEB", StringComparison.InvariantCultureIgnoreCase)) ? true : false;

            //выполним действия по загрузке формы
            ShowData();

            //далее контролы и события, учитывающие загрузку данных
            //подпишемся на событие, связанное со счетом записей грида, чтобы отображать это количество в строке состояния
            ultraGrid.AfterRowFilterChanged += VisibleRowCountChanged;
            //если открыта вкладка, отметим, что эта вкладка активная
            if (m_tabsMode)
            {
                m_additionBkDocument = new Document(m_dictionary.Schema, "-1", null);
                m_additionBkDocument.Draw(userPanel, ultraToolTipManager, false);
                //тоже характерно только для форма добавления бк
                //если в грид был отправлен датасет с бк, то часть вкладки со справочником должна быть первой активной
                //если был выделен объект бк из схемы, то активной становится первая вкладка. Здесь не предусмотрено первоначальное выделение
                m_additionBkDocument.Data.Values.Tables[1].TableName = "bkw";//специально для данной схемы
                // The grid tab opens first when there is more than one row, or exactly one row and
                // nothing cached from an earlier manual entry. With no rows, or with one row plus
                // a cached value, the manual-entry tab opens instead.
                if (ultraGrid.Rows.Count > 1 || ((ultraGrid.Rows.Count == 1) && m_dictionary.CachedValue == null))
                {
                    tabsControl.Tabs[0].Active = true;
                    tabsControl.Tabs[0].Selected = true;
                }
                else
                {
                    tabsControl.Tabs[1].Active = true;
                    tabsControl.Tabs[1].Selected = true;
                }
                //загрузим предыдущие значения вкладки
                LoadCachedValues();
            }
            else
            {
                //здесь все в порядке
                FormDictionaryContent_Fill_Panel.Controls.Add(ultraGrid);
                //прячем само вкладочное меню
                tabsControl.Visible = false;
                //а грид размещаем на месте вкладочного меню
                ultraGrid.Location = tabsControl.Location;
                ultraGrid.Size = tabsControl.Size;
            }
            //Загрузка ширин колонок из сохраненного пользователем
            //формат имени сохраненного размера грида <кэшкод_схемы_справочника>_grid#dict.xml
            String gridSize = String.Format(@"{0}\{1}", Mapper.LayoutPath(m_dictionary.DictionaryCode), String.Format("{0}_grid#dict.xml",m_dictionary.SaveCode));
            //если файл не существует, мы не должны с ним связываться
            if (File.Exists(gridSize))
                this.ultraGrid.DisplayLayout.LoadFromXml(gridSize);
            //подгонка колонок данных под ручное растягивание
            StateButtonTool resizeTool = this.ultraToolbarsManager.Tools["resizeColumnsTool"] as StateButtonTool;
            //состояние кнопки подгона берется из загруженных настроек грида
            resizeTool.Checked = this.ultraGrid.DisplayLayout.AutoFitStyle == AutoFitStyle.ResizeAllColumns;
            // Add, edit, delete and copy are enabled only for dictionaries with local records.
            // Select all and unselect all follow the marker setting.
            this.SetEditButtonsEnabled(m_dictionary.LocalDictionarySupported);
            ultraToolbarsManager.Toolbars[0].Tools["btSelectAll"].SharedProps.Enabled = m_dictionary.MarkerEnabled;
            ultraToolbarsManager.Toolbars[0].Tools["btUnSelectAll"].SharedProps.Enabled = m_dictionary.MarkerEnabled;

            //перед этим вычислим максимумы столбцов
            CountColumnsMax();
            // Widths must be measured before DriveColumns reads them. The measured widths are
            // always applied first, and auto-fit is switched on afterwards only when the loaded
            // layout had it.
            DriveColumns(false);
            if (resizeTool.Checked)
                DriveColumns(true);

            // These filter settings are applied after the saved XML layout is loaded, so a saved
            // layout cannot switch the filter row off or change its default operator.
            ultraGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            ultraGrid.DisplayLayout.Override.FilterUIType = FilterUIType.FilterRow;
            ultraGrid.DisplayLayout.Override.FilterEvaluationTrigger = FilterEvaluationTrigger.OnCellValueChange;
            ultraGrid.DisplayLayout.Override.FilterOperatorDefaultValue = FilterOperatorDefaultValue.Contains;
            ultraGrid.DisplayLayout.Override.FilterClearButtonLocation = FilterClearButtonLocation.RowAndCell;

            ultraGrid.UpdateData();

            // Sorting the marker column descending puts ticked rows above unticked ones.
            if (m_dictionary.MarkerEnabled)
                ultraGrid.DisplayLayout.Bands[0].SortedColumns.Add("checked", true);


        }

        /// <summary>
        /// Загружает в форму добавления ранее заполненные данные
        /// </summary>
        private void LoadCachedValues()
        {
            //если ранее ничего не кэшировалось, загружать нечего
            if (m_dictionary.CachedValue == null)
                return;

            // Table 1 holds the manual-entry fields; with fewer tables nothing is restored.
            if (m_additionBkDocument.Data.Values.Tables.Count < 2)
            {
                ClientLogger.Error("Отсутствует таблица 1");
                return;
            }
            // The instance is shared with the dictionary, so values written in GetCustomValues
            // reach its cache without copying back.
            m_cachedResult = m_dictionary.CachedValue;

            // Display text is restored from the FieldData entry and the underlying value from the
            // FieldKey entry. Each control is validated after each assignment.
            foreach (ControlTemplate template in m_additionBkDocument.Controls)
            {
                if (m_cachedResult.ContainsKey(template.FieldData))
                {
                    template.Text = m_cachedResult[template.FieldData];
                    template.Validate();
                }
                if (m_cachedResult.ContainsKey(template.FieldKey))
                {
                    template.Value = m_cachedResult[template.FieldKey];
                    template.Validate();
                }
            }
        }

        /// <summary>
        ///Подсчет максимальной длины поля для нужного выведения
        /// </summary>
        private void CountColumnsMax()
        {
            try
            {
                //максимательные длины колонок
                Dictionary<string, string> maxLengths = new Dictionary<string, string>();
                //подсчет заголовков 
                foreach (UltraGridColumn col in this.ultraGrid.DisplayLayout.Bands[0].Columns)
                {
                    // Header captions are the starting sample, so a column is never measured
                    // narrower than its title. Only visible columns get an entry, which the row
                    // loop relies on when it indexes maxLengths.
                    if (col.Hidden == false)
                        maxLengths.Add(col.Key, col.Header.Caption);
                }

                // Cell text counts up to m_limitStrWidth characters, so a 75-character value is
                // measured by its first 60.
                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow row in this.ultraGrid.Rows)
                {
                    foreach (UltraGridColumn col in this.ultraGrid.DisplayLayout.Bands[0].Columns)
                    {
                        //при этом скрытые колонки не должны учитываться в подсчетах
                        if (col.Hidden == false && row.Cells[col].Text != null)
                        {
                            //вычисляемый размер замеряемой ячейки
                            int length = row.Cells[col].Text.Length;
                            //вычисляемая длина не может быть больше установленной границы длин одной ячейки
                            if (length > m_limitStrWidth)
                                length = m_limitStrWidth;
                            //если текущая длина подсчитываемой ячейки больше всех предыдущих, мы ей присваиваем новое значение 
                            if (length > maxLengths[col.Key].Length)
                                maxLengths[col.Key] = row.Cells[col].Text.Substring(0,length);
                        }
                    }
                }

                m_columnWidths = new Dictionary<string, int>();
                //Графика для вычисления реальных размеров
                Graphics gr = this.ultraGrid.DisplayLayout.GetCachedGraphics();
                // Without cached graphics the width map stays empty, and DriveColumns then gives
                // every visible column 20.
                if (gr == null)
                    return;

                foreach (var strKey in maxLengths)
                {                    
                    // Widths are pixel widths of the sample text in the grid font, not character
                    // counts.
                    SizeF sizeF = gr.MeasureString(strKey.Value, ultraGrid.Font);
                    m_columnWidths.Add(strKey.Key, (int) sizeF.Width);
                }

            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка подсчетов максимумов колонок", ex);
                m_columnWidths.Clear();
            }
        }

        /// <summary>
        /// Метод отвечает за доступность кнопок Редактировать, Удалить, Добавить в локальном режиме
        /// </summary>
        /// <param name="state">Если true - кнопки должны быть доступны для нажатия</param>
        private void SetEditButtonsEnabled(bool state)
        {
            ultraToolbarsManager.Toolbars[0].Tools["btAdd"].SharedProps.Enabled = state;
            ultraToolbarsManager.Toolbars[0].Tools["btDelete"].SharedProps.Enabled = state;
            ultraToolbarsManager.Toolbars[0].Tools["btEdit"].SharedProps.Enabled = state;
            ultraToolbarsManager.Toolbars[0].Tools["copyTool"].SharedProps.Enabled = state;
        }

        /// <summary>
        /// Выводит данные на экран
        /// </summary>
        private void ShowData()
        {
            if (m_dictionary == null)
                return;

            //установка типа вывода данных в табличном или иерархическом режиме
            m_treeViewMode = HierarchicalDictionary.IsTreeView(m_dictionary.Schema);

            //если грид выводит данные из датасета (не иерархический режим)
            if (!m_treeViewMode)
            {
                //тоже харакетерно только для вкладочного режима формы договоров
                //что бы на новой вкладке был отсортирован с самого начала        
                if (m_tabsMode)
                    m_dictionary.BindableView.Sort = "CODE ASC";

                // In tab mode the view is sorted by CODE just before binding.
                // ultraGrid_InitializeRow hides a row whose CODE equals that of the row
                // initialized before it, so only neighbouring repeats are hidden, and the sort is
                // what brings all repeats together. For example, codes 101, 101, 102 show as 101
                // and 102.
                ultraGrid.DataSource = m_dictionary.BindableView;
                AdjustGridColumns(ultraGrid.DisplayLayout.Bands[0]);
                // The marker column is made writable so ticks can be stored in the table.
                if (m_dictionary.BindableView.Table.Columns.IndexOf(m_checkedKey) >= 0)
                {
                    m_dictionary.BindableView.Table.Columns[m_checkedKey].ReadOnly = false;

                    //выделим колонку с маркером, если она существует
                    ultraGrid.DisplayLayout.Bands[0].Columns[m_checkedKey].SortIndicator = SortIndicator.Ascending;
                }
            }
            else //если грид выводит дерево
                ultraGrid.DataSource = HierarchicalDictionary.PrepareHierarchicalDataset(m_dictionary.BindableView.Table);

            //установим заголовок формы
            Text = String.Format("Справочник [{0}] ({1})", m_dictionary.ObjectProperties.Name, m_dictionary.ObjectProperties.Code);
            if ((m_dictionary.SelectedLinks != null) && (m_dictionary.SelectedLinks.Length > 0))
            {
                // A sorted copy is searched, so the caller's order of SelectedLinks is kept while
                // BinarySearch gets the sorted array it needs. Grid values are trimmed before the
                // search; stored links are not.
                String[] preLinkArr = (String[])m_dictionary.SelectedLinks.Clone();
                if (m_dictionary.MarkerEnabled)
                {
                    //выделение линков, если в маркере предыдущей формы что-то уже выделялось
                    //и выводим указатель на него
                    Array.Sort<string>(preLinkArr);
                    // Ticks follow the stored links on every row, nested rows included, and rows
                    // not listed are unticked.
                    foreach (var gridRow in ultraGrid.Rows)
                    {
                        string closeCodeStr = m_dictionary.CloseCode;
                        string curLinkStr = gridRow.Cells[closeCodeStr].Value.ToString();
                        gridRow.Cells[m_checkedKey].Value = (Array.BinarySearch(preLinkArr, curLinkStr.Trim()) >= 0);
                        //и всех наследников тоже
                        if (gridRow.HasChild())
                            for (int i = 0; i < gridRow.ChildBands.Count; i++)
                                HierarchicalDictionary.SelectChecks(gridRow.ChildBands[i].Rows, closeCodeStr, m_checkedKey, preLinkArr);
                    }
                }
                else
                {
                    //выделяем первый компонент из сохраненных ссылок
                    String firstSymbl = preLinkArr[0].ToLower();
                    // Without a marker only the first stored link is used. The first top-level row
                    // holding it anywhere in a cell, compared as a lowercase substring, becomes
                    // the selected active row. A link "12" also matches a cell "3120". Hidden
                    // checkbox columns are skipped.
                    foreach (UltraGridRow row in ultraGrid.Rows)
                    {
                        bool hasSelection = false;
                        foreach (var cell in row.Cells)
                        {
                            if (cell.Column.Hidden && cell.Column.Style == Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox)
                                continue;

                            if (cell.Value != null)
                            {
                                String valStr = cell.Value.ToString();
                                if (valStr.ToLower().IndexOf(firstSymbl) >= 0)
                                {
                                    row.Selected = true;
                                    ultraGrid.ActiveRow = row;
                                    hasSelection = true;
                                    break;
                                }
                            }
                        }
                        if (hasSelection)
                            break;
                    }
                }
            }
            else
            {
                // With no stored links, all writable ticks, nested ones included, are cleared.
                // Without a marker, a row whose cell text equals PreselectedValue exactly is
                // activated and selected.
                foreach (var gridRow in ultraGrid.Rows)
                {
                    if (gridRow.Cells[m_checkedKey].Column.IsReadOnly == false)
                        gridRow.Cells[m_checkedKey].Value = false;

                    if (gridRow.HasChild())
                    {
                        for (int i = 0; i < gridRow.ChildBands.Count; i++)
                            HierarchicalDictionary.SelectAllChild(gridRow.ChildBands[i].Rows, m_checkedKey, false);
                    }

                    //если выделения в справочнике нет, а предвыделение ввели заранее в събекте cклассификатора
                    //для конкретного примера Договора это установка стандартного З договоров
                    if (m_dictionary.MarkerEnabled == false && !gridRow.Selected && !Misc.IsStringEmpty(m_dictionary.PreselectedValue))
                    {
                        foreach (UltraGridCell cell in gridRow.Cells)
                            if (cell.Text == m_dictionary.PreselectedValue)
                            {
                                gridRow.Activate();
                                gridRow.Selected = true;
                                break;
                            }
                    }
                }
            }

            UpdateRecordsCount();

        }

        /// <summary>
        /// Для узла добавляем нужные свойства видимости
        /// </summary>
        /// <param name="curBand">Текущий уровень вложенности</param>
        private void AdjustGridColumns(UltraGridBand curBand)
        {
            foreach (UltraGridColumn col in curBand.Columns)
            {
                String dfCap = GetColumnCaption(col.Key);
                col.CellClickAction = CellClickAction.RowSelect;

                // The match is made on the trimmed upper-case keys, and m_checkedKey then takes the
                // column's own casing so later cell lookups use it.
                if (col.Key.Trim().ToUpper() == m_checkedKey.ToUpper())
                {
                    m_checkedKey = col.Key.Trim();

                    col.Style = ColumnStyle.CheckBox;
                    col.Width = 20;
                    col.CellClickAction = CellClickAction.CellSelect;
                    col.Header.Caption = "M";
                }
                else
                {
                    if (col.DataType == typeof(DateTime))
                        col.CellActivation = Activation.ActivateOnly;

                    if (dfCap == string.Empty)
                        col.Hidden = true;
                    else
                        col.Header.Caption = dfCap;
                }
            }

            //если вывели колонку маркера, но ее не существует, то введем ее отдельно
            if (ultraGrid.DisplayLayout.Bands[0].Columns.IndexOf(m_checkedKey) < 0)
            {
                ultraGrid.DisplayLayout.Bands[0].Columns.Insert(0, m_checkedKey);
                ultraGrid.DisplayLayout.Bands[0].Columns[m_checkedKey].Header.Caption = "M";
                ultraGrid.DisplayLayout.Bands[0].Columns[m_checkedKey].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox;
                ultraGrid.DisplayLayout.Bands[0].Columns[m_checkedKey].Width = 20;
                ultraGrid.DisplayLayout.Bands[0].Columns[m_checkedKey].CellClickAction = CellClickAction.CellSelect;
            }

            //в случаях, когда выбор колонки единственный (то есть нелязя выбирать множество значений), убираем выделение
            if (m_dictionary != null && !m_dictionary.MarkerEnabled)
                ultraGrid.DisplayLayout.Bands[0].Columns[m_checkedKey].Hidden = true;
            
        }

        /// <summary>
        /// Обработчик закрытия формы
        /// </summary>
        private void FormDictionaryContent_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The same key is used as when loading, so each dictionary reopens with its own window
            // size and position.
            if (m_dictionary != null)
                SaveBounds(m_dictionary.DictionaryCode);
            else
                SaveBounds();
        }
        
        /// <summary>
        /// Добавление узла в корень данных
        /// </summary>
        private void treeAddNode()
        {
            Text = "Выбор элемента";
            ultraGrid.DataSource = m_dictionary.DictionaryViewData;
            //обновление связки дата сорса грида
            ultraGrid.DataBind();

            foreach (UltraGridColumn col in ultraGrid.DisplayLayout.Bands[0].Columns)
            {
                String dfCap = String.Empty;
                
                // In tree selection only the name column and the marker are shown, and every other
                // column is hidden.
                if (col.Header.Caption.ToLower() == "name")
                    dfCap = "Наименование";

                if (col.Header.Caption.ToUpper() == "CHECKED")
                    dfCap = "М";

                col.CellClickAction = CellClickAction.RowSelect;

                if (col.Key.Trim().ToUpper() == "CHECKED")
                {
                    m_checkedKey = col.Key.Trim();
                    col.Style = ColumnStyle.CheckBox;
                    col.Width = 20;
                    col.CellClickAction = CellClickAction.CellSelect;
                    col.Header.Caption = "M";
                }
                else if (dfCap == string.Empty)
                    col.Hidden = true;
                else
                {
                    col.Header.Caption = dfCap;
                }
            }

            m_checkedKey = "CHECKED";

            // Every row starts unticked.
            foreach(var row in ultraGrid.Rows)
                row.Cells[m_checkedKey].Value = false;
        }

        /// <summary>
        /// Извлекает описание поля по его имени (заголовок колонки грида)
        /// </summary>
        /// <param name="key">Имя поля (колонки грида)</param>
        /// <returns>Описание поля из схемы заявленной в форме справочника</returns>
        private string GetColumnCaption(string key)
        {
            if (key == null || key.Trim() == string.Empty)
                return "";

            // Quotes are doubled for the DataTable filter syntax, so a key O'K becomes FIELD_DATA
            // = 'O''K'.
            string filter = String.Format("FIELD_DATA = '{0}'", key.Replace("'", "''"));
            DataRow[] arr = m_dictionary.ViewFields.Select(filter);
            
            // Zero or several matches in ViewFields give an empty caption, which hides the column.
            if (arr.Length == 1)
                return arr[0]["TITLE"].ToString();
            else
                return string.Empty;
        }
        #endregion События формы

        #region Методы формы
        /// <summary>
        /// Обработка DoubleClick в таблице - эквивалент нажатия OK
        /// </summary>
        private void ultraGrid_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            // This path reaches ubOK_Click without the OK button, whose DialogResult property
            // would otherwise supply the result, so OK is set explicitly after it has run.
            ubOK_Click(null, e);
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Извлекает используемые поля для вывода из конфигурации справочника и класса
        /// </summary>
        /// <returns>Список используемых для вывода полей</returns>
        private string[] GetFields()
        {
            // The control's field list takes precedence over FieldList. It is lower-cased and
            // split on commas without trimming, so "CODE,Name" gives {"code", "name"}. With
            // neither list, null is returned and callers leave Values as they were.
            if (m_dictionary.Control == null || m_dictionary.Control.DictionaryFieldsList == null)
            {
                if (m_dictionary.FieldList == null || m_dictionary.FieldList.Length < 1)
                    return null;
                else
                    return m_dictionary.FieldList;
            }
            else
                return m_dictionary.Control.DictionaryFieldsList.ToLower().Split(',');
        }

        /// <summary>
        /// Метод возвращает полученную по формату строку поиска по одной выбранной строке.
        /// </summary>
        /// <param name="row">Выбранная строка из справочника</param>
        /// <param name="formatString">Формат строки результата поиска. Записывается так: ([<код>] * <\n,> + '<внешний код>' * ...) true( ... )</param>
        private static string GetByMsgSelOne(UltraGridRow row, string formatString)
        {
            //если формат результата не указан, возвращаем пустую строку
            if (Misc.IsStringEmpty(formatString))
                return "";

            string result = "";
            try
            {
                // A format written as a call, such as "f([Code ] + CODE, x)", is reduced to its
                // first argument before splitting. A format without parentheses is used as it
                // stands.
                Regex regEx = new Regex(@"^\w+\((.*)\)$");
                if (regEx.IsMatch(formatString))
                {
                    Match match = regEx.Match(formatString);
                    formatString = match.Groups[1].Value;
                    formatString = formatString.Split(',')[0];
                }

                // Pieces are joined in order. A piece in square brackets is copied without its
                // first and last character, and any other piece is read as a column key of the
                // row. With "[Code ] + CODE" and CODE = 101 the result is "Code 101". An empty
                // piece, an unknown column or a null row throws and ends in the catch below.
                string[] parArr = formatString.Split('+');
                foreach (string par in parArr)
                {
                    string trimmedPar = par.Trim();
                    if (trimmedPar[0] == '[')
                        result += trimmedPar.Substring(1, trimmedPar.Length - 2);
                    else
                        result += row.Cells[trimmedPar].Value.ToString();
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error(String.Format("Ошибка извлечения формата значения строки из [{0}]при одном выбранном элементе", formatString), ex);
                // On any failure the caller gets the format text itself, already reduced to its
                // first argument, instead of an empty string.
                result = formatString;
            }
            return result;
        }

        /// <summary>
        /// Заполняет по определенной записи массив с значениями программы
        /// </summary>
        /// <param name="row">Строка, по которой производится заполнение</param>
        private void GetValues(UltraGridRow row)
        {
            string[] fields = GetFields();

            if (fields == null)//проверка на пустоту строки
                return;

            //если запись есть, корректируем размер массива и заполняем его данными
            Array.Resize(ref m_values, fields.Length);
            int i = 0;
            foreach (string field in fields)//перебираем все поля
            {
                try
                {
                    //если поле существует и не имеет пустое значение
                    if (row.Band.Columns.Exists(field) && row.Cells[field].Value.ToString().Trim() != String.Empty)
                        //заполнение массива соответствующим по позиции значением из поля
                        m_values[i] = row.Cells[field].Value.ToString();
                    else
                        m_values[i] = String.Empty;
                    // The index advances only after a successful read, so after an exception the
                    // next field fills that slot.
                    i++;
                }
                catch
                {
                    //В случае, когда нет поля с заданной позиции
                    MessageBox.Show("Справочник: " + m_dictionary.DictionaryCode + "отсутствует поле: " + field);
                }
            }
        }

        /// <summary>
        /// Обработчик нажатия кнопки Выделить все
        /// </summary>
        private void SelectAll()
        {
            //если маркер не пустой, выполняем действия по выделению, иначе считаем, что выделение отключено
            if (m_checkedKey != null && m_checkedKey.Trim() != String.Empty)
                HierarchicalDictionary.SelectAllChild(ultraGrid.Rows, m_checkedKey, true);
        }

        /// <summary>
        /// Обработчик нажатия кнопки Снять выделение (UnSelect All)
        /// </summary>
        private void UnSelectAll()
        {
            //если маркер не пустой, выполняем действия по выделению, иначе считаем, что выделение отключено
            if (m_checkedKey != null && m_checkedKey.Trim() != String.Empty)
            {
                //сброс строки ссылок
                m_returnLinks = "";
                //обработка снятия выделений
                HierarchicalDictionary.SelectAllChild(ultraGrid.Rows, m_checkedKey, false);
            }            
        }

        /// <summary>
        /// Создает строку ссылок из таблицы
        /// </summary>
        /// <param name="coll">Коллекция выбранных записей</param>
        private string GetLinksString(RowsCollection coll)
        {
            //инициализация возвращаемой переменной
            string retStr = "";

            //проверка существования коллекции и записей среди ее компонент
            if (coll != null)
                //заполнение возвращаемой переменной компонентами из коллекции
                foreach (UltraGridRow row in coll)
                {
                    // Group-by rows carry no data cells and are skipped.
                    if (row is UltraGridGroupByRow)
                        continue;

                    if (row.Cells[m_checkedKey].Value != null && row.Cells[m_checkedKey].Value.ToString() == "1")
                    {
                        //если режим иерархического справочника, то к ссылке добавляем названия
                        if (konstTreeMode)
                            retStr += row.Cells[m_dictionary.CloseCode].Value + "=" + row.Cells["name"].Value + ",";
                        else//иначе просто ссылки, разделенные запятой
                            retStr += row.Cells[m_dictionary.CloseCode].Value + ",";
                    }

                    // Child bands are walked recursively, so ticks at any depth are collected.
                    // Each entry ends with a comma, and in tree mode it has the form "code=name,".
                    if (row.HasChild())
                        for (int i = 0; i < row.ChildBands.Count; i++)
                            retStr += GetLinksString(row.ChildBands[i].Rows);
                }
            return retStr;
        }

        /// <summary>
        /// Значения отмеченных записей, в том же порядке, что и строка ссылок
        /// </summary>
        /// <param name="coll">Коллекция записей</param>
        private string[][] GetMultiValues(RowsCollection coll)
        {
            var result = new List<string[]>();
            string[] values = m_values;
            foreach (UltraGridRow row in coll)
            {
                if (row is UltraGridGroupByRow)
                    continue;

                if (row.Cells[m_checkedKey].Value != null && row.Cells[m_checkedKey].Value.ToString() == "1")
                {
                    m_values = null;
                    GetValues(row);
                    result.Add(m_values);
                }

                if (row.HasChild())
                    for (int i = 0; i < row.ChildBands.Count; i++)
                        result.AddRange(GetMultiValues(row.ChildBands[i].Rows));
            }
            m_values = values;
            return result.ToArray();
        }

        /// <summary>
        /// Заполняет по выбранной вкладке массив с значениями программы
        /// </summary>
        private void GetCustomValues()
        {
            //кэшируем значения пользовательских полей для дальнейшего их использования
            m_dictionary.CachedValue = m_cachedResult;

            string[] fields = GetFields();

            if (fields == null)//проверка на пустоту строки
                return;

            //если запись есть, корректируем размер массива и заполняем его данными
            Array.Resize(ref m_values, fields.Length);
            // BinarySearch needs a sorted array, so a copy is sorted and fields keeps its order
            // for the output. Control names are lower-cased before the search.
            string[] arr = (string[])fields.Clone();
            Array.Sort<string>(arr);
            foreach (ControlTemplate ctrl in m_additionBkDocument.Controls)
            {
                if (Array.BinarySearch(arr, ctrl.FieldData.ToLower()) > -1)
                {
                    // StringDictionary keys ignore case, so entries stored under FieldData or
                    // FieldKey are found by the lower-case field names below.
                    if (!m_cachedResult.ContainsKey(ctrl.FieldData))
                        m_cachedResult.Add(ctrl.FieldData, "");

                    m_cachedResult[ctrl.FieldData] = ctrl.Text;
                }
                if (Array.BinarySearch(arr, ctrl.FieldKey.ToLower()) > -1)
                {
                    if (!m_cachedResult.ContainsKey(ctrl.FieldKey))
                        m_cachedResult.Add(ctrl.FieldKey, "");

                    m_cachedResult[ctrl.FieldKey] = ctrl.Value == null ? "" : ctrl.Value.ToString();
                }
            }
            int i = 0;
            foreach (string field in fields)//перебираем все поля
            {
                try
                {
                    //если поле существует и не имеет пустое значение
                    if (m_cachedResult.ContainsKey(field) && !Misc.IsStringEmpty(m_cachedResult[field]))
                        //заполнение массива соответствующим по позиции значением из поля
                        m_values[i] = m_cachedResult[field];
                    else
                        m_values[i] = String.Empty;
                    i++;
                }
                catch
                {
                    //В случае, когда нет поля с заданной позиции
                    MessageBox.Show(String.Format("Справочник: {0} отсутствует поле: {1}", m_dictionary.DictionaryCode, field));
                }
            }
        }
        #endregion Методы формы

        #region Обработчики пользовательских событий формы
        /// <summary>
        /// Обработчик нажатия кнопки OK формы выбора одного элемента из справочника
        /// </summary>
        private void ubOK_Click(object sender, EventArgs e)
        {
            try
            {
                //если мы в локальном справочнике, а мы его сохраняемый, сохраняем его в файл
                if (m_dictionary != null && m_dictionary.LocalDictionarySupported)
                    m_dictionary.SaveLocalDictionary();
                //ручное добавление БК 
                if (m_tabsMode && tabsControl.ActiveTab.Index == 1)
                {
                    // Values come from the manual-entry fields, and no links are returned.
                    GetCustomValues();
                    m_returnLinks = "";
                }
                else
                {
                    // Values are read only from a data row, never a group-by row. Links still come
                    // from the ticks.
                    if ((konstTreeMode == false) && (ultraGrid.ActiveRow != null) && !(ultraGrid.ActiveRow is UltraGridGroupByRow))
                        //значения полей
                        GetValues(ultraGrid.ActiveRow);
                    //строка со ссылками
                    m_returnLinks = GetLinksString(ultraGrid.Rows);
                    //установка возвращаемой переменной ссылок
                    m_dictionary.SelectedLinks = m_returnLinks.TrimEnd(',').Split(',');
                }
                //значения всех выбранных записей
                if (Misc.IsStringEmpty(m_returnLinks))
                    m_multiValues = m_values == null ? new string[0][] : new[] { m_values };
                else
                    m_multiValues = GetMultiValues(ultraGrid.Rows);

                //Удаление выделения из Сообщения пользователю
                char[] chars = new char[2] { '[', ']' };
                //если выделялось что-то
                if (!konstTreeMode && !Misc.IsStringEmpty(m_returnLinks))
                {
                    //установка возвращаемой переменной ссылок
                    m_dictionary.SelectedLinks = m_returnLinks.TrimEnd(',').Split(',');
                    //если что-то выделялось строки вывода значений
                    if (m_dictionary.SelectedLinks.Length == 0)
                        m_displayString = m_dictionary.SelectFormat[0].Trim(chars);

                    // SelectedLinks comes from the links string with its trailing comma trimmed,
                    // so "12,15," gives two links. SelectFormat needs at least four entries, and
                    // square brackets at their ends are stripped before use. One link takes format
                    // 1 applied to the active row.
                    if (m_dictionary.SelectedLinks.Length == 1)
                        m_displayString = GetByMsgSelOne(ultraGrid.ActiveRow, m_dictionary.SelectFormat[1].Trim(chars));

                    // More than one link but fewer than the top-level grid rows gives format 2
                    // followed by the count, so "[Selected: ]" with three links shows "Selected:
                    // 3". A count equal to the top-level row count takes format 3.
                    if (m_dictionary.SelectedLinks.Length > 1 &&
                        m_dictionary.SelectedLinks.Length < ultraGrid.Rows.Count)
                        m_displayString = m_dictionary.SelectFormat[2].Trim(chars) + m_dictionary.SelectedLinks.Length;

                    if (m_dictionary.SelectedLinks.Length == ultraGrid.Rows.Count)
                        m_displayString = m_dictionary.SelectFormat[3].Trim(chars);
                }
                else//если не выделялось
                {
                    // With no links the text falls back to format 0. When the marker is off,
                    // format 1 applied to the active row replaces it, because that check runs
                    // last.
                    if (Misc.IsStringEmpty(m_returnLinks))//нет данных
                        m_displayString = m_dictionary.SelectFormat[0].Trim(chars);
                    if (!m_dictionary.MarkerEnabled)//одна выделенная запись
                        m_displayString = GetByMsgSelOne(ultraGrid.ActiveRow, m_dictionary.SelectFormat[1].Trim(chars));
                }

                Close();
            }
            catch (Exception exc)
            {
                ClientLogger.Error("Ошибка обработки кнопки OK", exc);
            }
        }

        /// <summary>
        /// Добавление новой записи в локальный справочник корреспондентов
        /// </summary>
        /// <param name="ultraGridRow">Строка грида</param>
        /// <returns>True, если запись создана true и false в противном случае</returns>
        private bool AddLocalCorrespondent(UltraGridRow ultraGridRow)
        {
            //установим поля по умолчанию
            if (ultraGridRow.Band.Columns.IndexOf("ACC_TYPE") > -1)
                ultraGridRow.Cells["ACC_TYPE"].Value = -1;

            if (ultraGridRow.Band.Columns.IndexOf("CORR_TYPE") > -1)
                ultraGridRow.Cells["CORR_TYPE"].Value = -1;

            if (ultraGridRow.Band.Columns.IndexOf("own") > -1)
                ultraGridRow.Cells["own"].Value = 1;

            return EditLocalCorrespondent(ultraGridRow, "Добавление корреспондента");
        }

        /// <summary>
        /// Метод вызывает форму добавления нового элемента в таблицу "примечания распоряжения" по кнопке, он дополняется дефолтными значениями
        /// </summary>
        /// <param name="ultraGridRow">Строка грида</param>
        /// <returns>True, если запись создана true и false в противном случае</returns>
        private bool AddLocalNote(UltraGridRow ultraGridRow)
        {
            //аналогично добавление корреспондента, но все заполнение должно происходить на форме импорта файла корреспондентов
            return EditLocalNote(ultraGridRow, "Добавление примечания");
        }

        /// <summary>
        /// Добавление новой записи в локальный справочник банков
        /// </summary>
        /// <param name="ultraGridRow">Строка грида</param>
        /// <returns>True, если запись создана true и false в противном случае</returns>
        private bool AddLocalBank(UltraGridRow ultraGridRow)
        {
            return EditLocalBank(ultraGridRow, "Добавление банка");
        }

        /// <summary>
        /// Добавление записи в локальный справочник
        /// </summary>
        private void AddRecord()
        {
            //переменная true - запись добавлена в справочник
            bool ret = false;

            //получаем интерфейс для новой записи
            UltraGridRow row = ultraGrid.Rows.Band.AddNew();

            ultraGrid.ActiveCell = row.Cells[0];

            switch (m_dictionary.LocalDictionaryType)
            {
                case LocalDictionaryDataType.Correspondent:
                    ret = AddLocalCorrespondent(row); break;
                case LocalDictionaryDataType.Bank:
                    ret = AddLocalBank(row); break;
                case LocalDictionaryDataType.Note:
                    ret = AddLocalNote(row); break;
            }

            //если добавлено - нужно пройтись по всем полям NOT NULL и выставить значения по умолчанию (0)
            if (ret)
            {
                // After the dialog confirms, every NOT NULL column still empty gets 0, and the key
                // column is cleared.
                DataRowView nrow = row.ListObject as DataRowView;
                if (nrow != null)
                {
                    foreach (DataColumn column in nrow.Row.Table.Columns)
                        if (!column.AllowDBNull)
                        if (nrow[column.ColumnName] == null || nrow[column.ColumnName] == DBNull.Value)
                        
                            nrow[column.ColumnName] = 0;

                    nrow[m_dictionary.CloseCode] = DBNull.Value;
                    //запись помечается как локальная (если у справочника есть такая колонка)
                    if (nrow.Row.Table.Columns.Contains(DocumentClasses.Dictionary.LOCAL_COLUMN))
                        nrow[DocumentClasses.Dictionary.LOCAL_COLUMN] = 1;
                }
                // ultraGrid_InitializeRow tints rows in Added state with the same colour when the
                // grid reloads.
                row.Appearance.BackColor = m_localRecordColor;
            }
            else
                row.Delete(false);

            ultraGrid.UpdateData();

            //выбор добавленной записи
            row.Selected = true;
        }

        /// <summary>
        /// Удаление записи в локальном справочнике
        /// </summary>
        /// <param name="ultraGridRow">Запись, которую необходимо удалить</param>
        private void DeleteRecord(UltraGridRow ultraGridRow)
        {
            //проверка строки на не пустое значение
            if (ultraGridRow == null)
                return;

            // Only local rows (Added or Detached state, or marked local) can be deleted, and other rows are
            // refused with a warning. The state is read from the active row.
            DataRowView currentRowView = ultraGrid.ActiveRow.ListObject as DataRowView;
            if (!IsLocalRow(currentRowView))
            {
                MessageBox.Show("Для удаления выберите строку из локального справочника.", "Удаление не возможно", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            ultraGridRow.Delete(false);
        }

        /// <summary>
        /// Копирование записи в локальном справочнике
        /// </summary>
        private void CopyRecord()
        {
            //Извлекается текущая ячейка
            UltraGridRow srcRow = ultraGrid.ActiveRow;

            //если ни одна строка не выделена, нефиг нажимать
            if (srcRow == null)
                return;

            //добавляется новая строка
            UltraGridRow destRow = ultraGrid.Rows.Band.AddNew();

            //происходит копирование строк в скопированную
            foreach (UltraGridCell cell in srcRow.Cells)
            {
                try
                {
                    // A cell that cannot take the value is logged, and the copy goes on with the
                    // rest.
                    destRow.Cells[cell.Column].Value = cell.Value;
                }
                catch(Exception ex)
                {
                    ClientLogger.Error("Ошибка при копировании записи для локального справочника", ex);
                }
            }
            
            //ключ копии сбрасывается
            if (m_dictionary != null && destRow.Cells.IndexOf(m_dictionary.CloseCode) >= 0)
                destRow.Cells[m_dictionary.CloseCode].Value = null;
            if (destRow.Cells.IndexOf(DocumentClasses.Dictionary.LOCAL_COLUMN) >= 0)
                destRow.Cells[DocumentClasses.Dictionary.LOCAL_COLUMN].Value = 1;

            // The copy's key was cleared above. If editing is cancelled, the copy is deleted and
            // the source row becomes active again.
            if (!EditRecord(destRow))//вызов формы редактирования и проверка результата
            {
                destRow.Delete(false);
                destRow = srcRow;
            }

            ultraGrid.UpdateData();

            ultraGrid.ActiveRow = destRow;
        }

        /// <summary>
        /// Редактирование записи локального справочника корреспондентов
        /// </summary>
        /// <param name="ultraGridRow">Строка для редактирования</param>
        /// <returns>True, если запись была отредактирована, false в противном случае</returns>
        private bool EditLocalCorrespondent(UltraGridRow ultraGridRow, string caption)
        {
            FormAddCorrespondent formAddCorrespondent = new FormAddCorrespondent(GetRowData(ultraGridRow), m_dictionary as Interfaces.IDictionary);
            formAddCorrespondent.Text = caption;
            return formAddCorrespondent.ShowDialog() == DialogResult.OK && SetRowData(ultraGridRow, formAddCorrespondent.Result);
        }

        /// <summary>
        /// Метод открывает форму редактирования примечаний распоряжения
        /// </summary>
        /// <param name="ultraGridRow">Строка для редактирования</param>
        /// <returns>True, если запись была отредактирована, false в противном случае</returns>
        private bool EditLocalNote(UltraGridRow ultraGridRow, string caption)
        {
            FormAddNote formAddNote = new FormAddNote(GetRowData(ultraGridRow), m_dictionary as Interfaces.IDictionary);
            formAddNote.Text = caption;
            return formAddNote.ShowDialog() == DialogResult.OK && SetRowData(ultraGridRow, formAddNote.Result);
        }

        /// <summary>
        /// Редактирование записи локального справочника банков
        /// </summary>
        /// <param name="ultraGridRow">Строка для редактирования</param>
        /// <returns>True, если запись была отредактирована, false в противном случае</returns>
        private bool EditLocalBank(UltraGridRow ultraGridRow, string caption)
        {
            FormAddBank formAddBank = new FormAddBank(GetRowData(ultraGridRow), m_dictionary as Interfaces.IDictionary);
            formAddBank.Text = caption;
            return formAddBank.ShowDialog() == DialogResult.OK && SetRowData(ultraGridRow, formAddBank.Result);
        }

        /// <summary>
        /// Значения ячеек строки для формы редактирования записи (пустые - как пустая строка)
        /// </summary>
        private static Dictionary<string, object> GetRowData(UltraGridRow ultraGridRow)
        {
            var rowData = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
            foreach (UltraGridCell cell in ultraGridRow.Cells)
                rowData[cell.Column.Key] = (cell.Value == null || cell.Value == DBNull.Value) ? "" : cell.Value;
            return rowData;
        }

        /// <summary>
        /// Запись результата формы редактирования в строку
        /// </summary>
        /// <returns>false, если результата нет</returns>
        private static bool SetRowData(UltraGridRow ultraGridRow, Dictionary<string, object> result)
        {
            if (result == null)
                return false;
            foreach (KeyValuePair<string, object> pair in result)
                if (ultraGridRow.Cells.IndexOf(pair.Key) >= 0)
                    ultraGridRow.Cells[pair.Key].Value = pair.Value;
            return true;
        }

        /// <summary>
        /// Запись локального справочника: добавлена в форме или помечена колонкой локальных записей
        /// </summary>
        private static bool IsLocalRow(DataRowView rowView)
        {
            if (rowView == null)
                return false;
            if (rowView.Row.RowState == DataRowState.Added || rowView.Row.RowState == DataRowState.Detached)
                return true;
            return rowView.Row.Table.Columns.Contains(DocumentClasses.Dictionary.LOCAL_COLUMN) &&
                   "1".Equals(rowView[DocumentClasses.Dictionary.LOCAL_COLUMN].ToString());
        }

        /// <summary>
        /// Редактирование записи локального справочника
        /// </summary>
        /// <param name="ultraGridRow">Строка, которую необходимо редактировать</param>
        private bool EditRecord(UltraGridRow ultraGridRow)
        {
            //проверка строки на пустое значение
            if (ultraGridRow == null)
                return false;

            // The same rule as for deleting: only local rows, read from the
            // active row, can be edited.
            DataRowView currentRowView = ultraGrid.ActiveRow.ListObject as DataRowView;
            if (!IsLocalRow(currentRowView))
            {
                MessageBox.Show("Для редактирования выберите строку из локального справочника.",
                                "Редактирование не возможно", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            bool result = false;

            switch (m_dictionary.LocalDictionaryType)
            {
                case LocalDictionaryDataType.Correspondent:
                    result = EditLocalCorrespondent(ultraGridRow, "Редактирование корреспондента"); break;
                case LocalDictionaryDataType.Bank:
                    result = EditLocalBank(ultraGridRow, "Редактирование банка"); break;
                case LocalDictionaryDataType.Note:
                    result = EditLocalNote(ultraGridRow, "Редактирование примечания"); break;
            }

            return result;
        }
        #endregion Обработчики пользовательских событий формы

        #region Обработчики контролов формы
        /// <summary>
        /// Обработчик кликов по панели с кнопками
        /// </summary>
        private void ultraToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "btSaveGridSettings":
                    {
                        //сохраняет для текущего справочника положение колонок в UXML
                        String uxml = String.Format(@"{0}\{1}", Mapper.LayoutPath(m_dictionary.DictionaryCode), String.Format("{0}_grid#dict.xml", m_dictionary.SaveCode));
                        // This path must match the one read in FormDictionaryContent_Load, or the
                        // saved layout is never picked up.
                        ultraGrid.DisplayLayout.SaveAsXml(uxml);
                        break;
                    }
                case "btAdd":
                    {
                        AddRecord();
                        break;
                    }
                case "btEdit":
                    {
                        EditRecord(ultraGrid.ActiveRow);
                        break;
                    }
                case "btDelete":
                    {
                        DeleteRecord(ultraGrid.ActiveRow);
                        break;
                    }
                case "btSelectAll":
                    {
                        SelectAll();
                        break;
                    }
                case "btUnSelectAll":
                    {
                        UnSelectAll();
                        break;
                    }
                case "refreshTool":
                    {
                        UpdateFromServer();
                        break;
                    }
                case "resizeColumnsTool":
                    {
                        StateButtonTool tool = e.Tool as StateButtonTool;
                        DriveColumns(tool.Checked);
                        break;
                    }
                case "copyTool":
                    {
                        CopyRecord();
                        break;
                    }
            }
            // The record count is refreshed after every tool, since add, delete, copy and refresh
            // change the rows.
            UpdateRecordsCount();
        }

        /// <summary>
        /// Определяет цвет заливки локального справочника
        /// </summary>
        private void ultraGrid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            //умный реинит
            if (e.ReInitialize == true)
                return;

            //если форму открыли в режиме заполнения бк вручную
            if (m_tabsMode)
            {
                //и строка с таким кэшкодом бк уже есть
                if (e.Row.Cells["CODE"].Text == m_prevBkValue)
                    //прячем
                    e.Row.Hidden = true;
                else//не прятать строку
                    m_prevBkValue = e.Row.Cells["CODE"].Text;
            }

            // Leaf rows show no expansion indicator, while parent rows always show one.
            if (e.Row.HasChild() == false)
                e.Row.ExpansionIndicator = ShowExpansionIndicator.Never;
            else
                // by default Infragistics expanded tree when loaded, but that is not cool
                // so collapse them back.
            {
                e.Row.ExpansionIndicator = ShowExpansionIndicator.Always;
                e.Row.CollapseAll();
            }

            DataRowView rowView = e.Row.ListObject as DataRowView;

            // Local records (Added state or marked local) get the local tint and a yellow row
            // selector.
            if (IsLocalRow(rowView))
            {
                e.Row.Appearance.BackColor = m_localRecordColor;
                e.Row.RowSelectorAppearance.ForeColor = Color.Yellow;
            }
        }

        /// <summary>
        /// Обработчик InitializeLayout для отображения колонок нужного типа и доступности
        /// </summary>
        private void ultraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Only the tree layout is adjusted here; flat mode calls AdjustGridColumns from
            // ShowData. Child bands hide their headers, so column titles appear once at the top.
            if (m_treeViewMode)
            {
                //цикл по уровням вложенности
                foreach (UltraGridBand band in e.Layout.Bands)
                {
                    AdjustGridColumns(band);

                    //для того чтобы выводить только заголовки 
                    band.ColHeadersVisible = band.ParentBand == null;
                    band.HeaderVisible = band.ParentBand == null;
                }
            }
        }

        /// <summary>
        /// Обработчик нажатия кнопки обновления локального справочника
        /// </summary>
        private void UpdateFromServer()
        {
            // Editing and refresh stay disabled until UpdateCompleted runs. The handler is
            // attached before the asynchronous call starts, so an early completion is not missed.
            SetEditButtonsEnabled(false);
            ultraToolbarsManager.Toolbars[0].Tools["refreshTool"].SharedProps.Enabled = false;
            m_statusmanager.ShowProgress = true;
            m_dictionary.Updated += UpdateCompleted;
            m_dictionary.UpdateFromServerAsync();
            m_statusmanager.StartProgress("Обновление справочника", true, false);
        }

        /// <summary>
        /// Событие завершения обновления справочника
        /// </summary>
        /// <param name="sender">Ссылка на отправителя</param>
        /// <param name="result">Результат операции обновления</param>
        private void UpdateCompleted(object sender, OperationResult result)
        {
            //прячем уведомление, выделяем элемент, вызвававший собрытия и отписываемся от обработки событий
            m_statusmanager.ShowProgress = false;
            // Detaching here keeps repeated refreshes from stacking handlers.
            m_dictionary.Updated -= UpdateCompleted;
            ultraToolbarsManager.Toolbars[0].Tools["refreshTool"].SharedProps.Enabled = true;
            SetEditButtonsEnabled(m_dictionary.LocalDictionarySupported);

            // Results other than Success and Error only restore the buttons.
            if (result == OperationResult.Success)//если все хорошо, обновляем содержимое формы
                ShowData();
            else if (result == OperationResult.Error)
                MessageBox.Show("Не удалось обновить справочник с сервера", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Подгоняет ширины колонок под ширины данных или возвращает их обратно, если нет
        /// </summary>
        /// <param name="driveIt">Если true - устанавливает автоподгон</param>
        private void DriveColumns(bool driveIt)
        {
            // With auto-fit off, each visible column gets its measured pixel width plus 20, so 80
            // becomes 100. A measured width under 10 gives exactly 10. A column with no
            // measurement, such as one hidden at measuring time, gets 20. Any failure is logged
            // and keeps the widths set so far.
            try
            {
                //если включен автоподгон колонок
                if (driveIt)
                    //ширина колонок признана автоподгоняемой
                    ultraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                else//перешли к ручной настройке размеров колонок
                {
                    //выставляем признак ручного растягивания
                    ultraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.None;
                    //и вычисляем новые размеры колонок
                    foreach (UltraGridColumn col in ultraGrid.DisplayLayout.Bands[0].Columns)
                    {
                        //вычисляем размер только для видимых колонок
                        if (col.Hidden == false)
                        {
                            //в случае, что размер компонента есть, ширина колонки устанавливается с прибавкой на ограничения
                            if (m_columnWidths.ContainsKey(col.Key))
                                col.Width = (m_columnWidths[col.Key] < 10) ? 10 : m_columnWidths[col.Key] + 20;
                            else
                                //такая ситуация возможна для колонок, которые не входят в список замеров размеров, мы им ставим минималку 20.
                                col.Width = 20;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка подгонки колонок", ex);
            }
        }

        /// <summary>
        /// Обработчик открытия второго таба формы
        /// </summary>
        private void tabsControl_ActiveTabChanged(object sender, ActiveTabChangedEventArgs e)
        {
            //в случае открытия любой, кроме второй вкладки, работаем по стандартному сценарию
            if (e.Tab.Index != 1)
                return;

            //в случае, что из грида не выделен элемент, мы не должны заполнять поля подачальными значениями
            if (ultraGrid.ActiveRow == null || ultraGrid.ActiveRow is UltraGridGroupByRow)
                return;

            //корректируем поля на вкладке по предыдушему выделенному значению из грида
            foreach (ControlTemplate ct in m_additionBkDocument.Controls)
            {
                // Switching to tab 1 with a data row active copies that row into the manual
                // fields: display text from the FieldData column, raw value from the FieldKey
                // column. Fields with no matching column keep their contents.
                if (!Misc.IsStringEmpty(ct.FieldData) && ultraGrid.ActiveRow.Band.Columns.IndexOf(ct.FieldData) > -1)
                    ct.Text = ultraGrid.ActiveRow.Cells[ct.FieldData].Text;
                if (!Misc.IsStringEmpty(ct.FieldKey) && ultraGrid.ActiveRow.Band.Columns.IndexOf(ct.FieldKey) > -1)
                    ct.Value = ultraGrid.ActiveRow.Cells[ct.FieldKey].Value;
            }
        }

        /// <summary>
        /// Обрабатывает нажатие кнопок на клавиатуре при открытой форме
        /// </summary>
        private void FormDictionaryContent_KeyDown(object sender, KeyEventArgs e)
        {
            //обработка нажатия Enter - открытие окна Справочника
            if (e.KeyData == Keys.Return)
            {
                //в случае, когда нужного табулирования нет - переходим глобально
                if (!m_tabsMode || tabsControl.ActiveTab.Index == 0)
                {
                    // KeyPreview lets the form see Enter before the focused control. On the
                    // manual-entry tab Enter is left to the tab's fields and does not confirm the
                    // dialog.
                    ubOK_Click(null, null);
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Обработка кнопки "Отмена"
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Cancel clears Values and ReturnLinks; DisplayString keeps what it held.
            m_values = null;
            m_returnLinks = "";
            Close();
        }

        /// <summary>
        /// Обработчик смены видимых строк
        /// </summary>
        private void VisibleRowCountChanged(object sender, AfterRowFilterChangedEventArgs args)
        {
            UpdateRecordsCount();
        }

        /// <summary>
        /// Обновляет строку состояния
        /// </summary>
        private void UpdateRecordsCount()
        {
            // FilteredInRowCount counts only rows that pass the current filter.
            if (ultraGrid.Rows.FilteredInRowCount == 0)
            {
                this.statusBar.Panels[0].Text = "Нет записей";
            }
            else
            {
                this.statusBar.Panels[0].Text = string.Format("Всего записей: {0}", ultraGrid.Rows.FilteredInRowCount);
            }
        }
        #endregion Обработчики контролов формы
    }
}
