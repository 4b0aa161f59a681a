/*
 * Holds a ЛС document and computes its state through two server-side paths, each run on a
 * background worker through Utils.StartToWork. EvaluateState sends the document's save script plus
 * the schema's SaveObjectMethodSQL, keeps the returned DataSet in m_evalData and loads the grid
 * schema it names, then raises AfterEvaluateState so that BindGrid can show Tables[1].
 * EvaluateNewState loads the AccStateShow column schema once, builds a temp-table batch from the
 * rows of alias "1", keeps the result in m_newEvalData and raises AfterEvaluateNewState for
 * BindGridNew. ExportExcel writes a bound grid to an .xls workbook under a title row and opens it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Controls;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.Service;
using ObjectManager = VALSANO.Web.SmartBudget.Service.ObjectManager;
using GridUtilities = VALSANO.Web.SmartBudget.Service.GridUtilities;
using ControlsCollection = VALSANO.Web.SmartBudget.Controls.ControlsCollection;
using PelneNo.Services;
using Infragistics.Excel;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using System.Windows.Forms;
using System.IO;
using System.Text;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    public class LsDocument : Document
    {
        /// <summary>
        /// Used both as the DataTable column name and as the grid column key for the boolean
        /// selection column; BindGrid creates it and ExportExcel hides it while exporting.
        /// </summary>
        public const string CHECKED_KEY = "checked";

        /// <summary>
        /// Схема грида состояния ЛС.
        /// </summary>
        private DataSet m_newGridSchema;

        /// <summary>
        /// Result of EvaluateState: row 0 of Tables[0] carries objCode and Tables[1] is the data
        /// shown by BindGrid. EvaluateComplete sets it to null on any failure, and BindGrid then
        /// clears the grid.
        /// </summary>
        private DataSet m_evalData;

        /// <summary>
        /// Result of EvaluateNewState; BindGridNew binds its Tables[0].
        /// </summary>
        private DataSet m_newEvalData;

        /// <summary>
        /// Схема грида состояния ЛС.
        /// </summary>
        private DocumentSchema m_gridSchema;

        /// <summary>
        /// Отображение, специфичное для документа ЛС.
        /// </summary>
        private readonly LsDocumentView m_view;

        #region "Events"

        /// <summary>
        /// Событие перед действием с кнопкой.
        /// </summary>
        public event EventHandler BeforeButtonAction;

        /// <summary>
        /// Событие действия с кнопкой.
        /// </summary>
        public event EventHandler ButtonAction;

        /// <summary>
        /// Событие после вычисления состояния ЛС.
        /// </summary>
        public event EventHandler AfterEvaluateState;

        /// <summary>
        /// Событие после вычисления состояния ЛС.
        /// </summary>
        public event EventHandler AfterEvaluateNewState;

        #endregion

        #region "Constructors"

        /// <summary>
        /// The chained constructor already assigns m_view from the same base field, so this line
        /// stores the same value again.
        /// </summary>
        public LsDocument(IDocumentSchema schema) : this(schema, "0")
        {
            m_view = (LsDocumentView)m_docViewBase;
        }

        public LsDocument(IDocumentSchema schema, string link)
            : base(schema, new LsDocumentController(), new LsDocumentView(), link, null)
        {
            // Caches the base view as LsDocumentView so that view-specific members such as
            // GetAnchorPoint can be reached.
            m_view = (LsDocumentView)m_docViewBase;
        }

        #endregion

        #region "Overrides"

        public override void Init()
        {
            // Иначе не можем вводить значения в документ до первого сохранения
            DataSet documentData = m_loadedValues ?? m_documentValues;
            // Prefers the loaded values when they exist. AcceptChanges leaves the blank row in the
            // Unchanged state rather than Added.
            if (documentData.Tables[0].Rows.Count == 0)
            {
                documentData.Tables[0].Rows.Add(documentData.Tables[0].NewRow());
                documentData.Tables[0].AcceptChanges();
            }

            // Runs only after the first table is guaranteed to have at least one row.
            base.Init();
        }

        #endregion

        public void FillDocument(string account)
        {
            // CACCOUNT is read before base.FillDocument so the earlier value is still available
            // afterwards. A non-empty account is written and validated. An empty account with an
            // empty saved value returns without validation. Example: account "" and saved "123"
            // validates "123".
            DataCoordinates coordinates = new DataCoordinates(Schema.ResolveAlias("0"),"CACCOUNT");
            string savedValue = GetText(coordinates);
            base.FillDocument();
            if (!Misc.IsStringEmpty(account))
            {
                SetValue(coordinates, account);
            }
            else
            {
                if(Misc.IsStringEmpty(savedValue))
                {
                    return;
                }
                account = savedValue;
            }
            OnValidate(coordinates, account);
            
        }

        #region "Impl"

        public Point GetAnchorPoint()
        {
            // Delegates to the ЛС view.
            return m_view.GetAnchorPoint();
        }

        public void OnButtonAction()
        {
            // Raises BeforeButtonAction before ButtonAction, always in that order. Each event is
            // skipped when it has no subscribers.
            if (BeforeButtonAction != null)
            {
                BeforeButtonAction(this, EventArgs.Empty);
            }
            if (ButtonAction != null)
            {
                ButtonAction(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Вычисляет состояние с учетом введенных в документе значений.
        /// </summary>
        public void EvaluateState()
        {
            // The script carries the values entered in the document, so the server evaluates
            // unsaved input. It reaches EvaluateDoWork as e.Argument.
            string script = GetSQLSaveScript();
            if (Schema is DocumentSchema) // Данный if не рассчитан на документы, которые не загрузились, но для текущих экранов сейчас работает
            {
                script += " " + ((DocumentSchema)Schema).SaveObjectMethodSQL;
            }
            Utils.StartToWork(EvaluateDoWork, EvaluateComplete, script);
        }

        /// <summary>
        /// Выполняет вычисление состояния с учетом всех введенных в документе значений.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EvaluateDoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. e.Result holds the server result before any schema check,
            // so a later failure only needs to clear result.S for EvaluateComplete to treat the
            // run as failed.
            try
            {
                string script = e.Argument as string;
                ClientLogger.Debug("Вычисляем состояние ЛС. " + script);
                var result = CommonUtils.GetDataSet(script);
                e.Result = result;
                if (!result.S)
                {
                    return;
                }
                // Stored before the schema is loaded. If the schema step fails, S becomes false
                // and EvaluateComplete discards this data.
                m_evalData = ((ServerQueryResult) result).D as DataSet;

                // Получение схемы грида.
                string objCode = m_evalData.Tables[0].Rows[0]["objCode"].ToString();
                m_gridSchema = new DocumentSchema(objCode);
                ObjectManager manager = ObjectManager.PrepareManager(m_gridSchema);
                if (manager == null)
                {
                    result.S = false;
                    ClientLogger.Error("Не удалось получить схему грида состояния ЛС. manager==null. " + objCode);
                    return;
                }

                if (manager.Load() == null)
                {
                    result.S = false;
                    ClientLogger.Error("Ошибка получения схемы грида состояния ЛС." + objCode);
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка получения схемы грида состояния ЛС.", ex);
                // The exception becomes a result object, so the completion handler can show it as
                // an error message.
                e.Result = ServiceWrapper.GetResultObject(null, ex);
            }
        }

        private void EvaluateComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            // A missing or failed result clears m_evalData. The event is raised before the error
            // message, so handlers run even on failure and then find m_evalData null.
            var res = e.Result as ServerResult;
            if ((res == null) || (!res.S))
            {
                m_evalData = null;
            }
            if (AfterEvaluateState != null)
            {
                AfterEvaluateState(this, EventArgs.Empty);
            }
            // Logs only when ShowErrMsg returns true for this result.
            if (CommonUtils.ShowErrMsg(res, "Ошибка вычисления состояния ЛС. "))
            {
                ClientLogger.Error("Не удалось вычислить состояние ЛС");
            }
        }

        public void EvaluateNewState()
        {
            // Passes an empty argument because the script is built inside the worker from the
            // document rows.
            Utils.StartToWork(EvaluateNewDoWork, EvaluateNewComplete, "");
        }

        /// <summary>
        /// Turns text into an invariant integer literal or the word NULL, so only a number or NULL
        /// reaches the SQL. Examples: " 42" gives "42"; "4.5", "" or a value beyond the range of
        /// long gives "NULL".
        /// </summary>
        private static string ToSqlIntOrNull(string value)
        {
            long number;
            return long.TryParse(value, out number) ? number.ToString(CultureInfo.InvariantCulture) : "NULL";
        }

        private void EvaluateNewDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The column schema is fetched before the batch is built; it is loaded once per
                // document.
                InitNewGridSChema();
                // Drops #tTableAcc if a previous batch in the same session left it behind, so the
                // CREATE does not fail.
                StringBuilder script = new StringBuilder("if object_id ('tempdb..#tTableAcc','U') is not null drop table #tTableAcc \r\n");
                script.Append("CREATE TABLE #tTableAcc ([BACCOUNT] int NULL,[ACCOUNT] int NULL,[CORR] int NULL)\r\n");
                string contextAlias = Schema.ResolveAlias("1");
                MultiRowCoord currentCoords = new MultiRowCoord(contextAlias, "");
                int rowCount = GetRowCount(contextAlias);
                string stardate = "";
                // With zero rows no INSERT is written and stardate stays "", so the procedure
                // receives @cEndDate = ''.
                if(rowCount>0)
                {
                    script.Append("INSERT #tTableAcc(baccount,account,corr)\r\n");
                    for(int i=0;i<rowCount;i++)
                    {
                        currentCoords.RowNum = i;
                        
                        currentCoords.Field = "BACCOUNT";
                        string val_b_account = GetText(currentCoords);
                        val_b_account = ToSqlIntOrNull(val_b_account);
                        
                        
                        currentCoords.Field = "ACCOUNT";
                        string val_account = GetText(currentCoords);
                        val_account = ToSqlIntOrNull(val_account);
                        
                        currentCoords.Field = "CORR";
                        string val_corr = GetText(currentCoords);
                        val_corr = ToSqlIntOrNull(val_corr);

                        // Each row becomes one SELECT joined by union all. Two rows give "select
                        // 1, 2, NULL union all" followed by "select 3, 4, 5".
                        script.AppendFormat("select {0}, {1}, {2}",val_b_account, val_account, val_corr);

                        if(i < rowCount-1)
                        {
                            script.Append(" union all");
                        }
                        script.Append("\r\n");



                    }
                    // The end date comes from the first row only. A DateTime goes through
                    // ConvertDBDate; any other value uses its ToString text.
                    currentCoords.RowNum = 0;
                    currentCoords.Field = "DATE";
                    object enddate = GetValue(currentCoords);
                    if(enddate is DateTime)
                    {
                        stardate = KSPrimary.DateTimeConverter.ConvertDBDate((DateTime) enddate);
                    }else
                    {
                        stardate = enddate.ToString();
                    }
                }
                // Single quotes in the date are doubled so the text stays inside its SQL string
                // literal.
                script.AppendFormat("EXECUTE [dbo].[AccStateShow] @nMode = 1, @nLink = {0}, @cEndDate = '{1}'\r\n",Link, stardate.Replace("'", "''"));
                

               
                // The drop, create, insert and EXECUTE go to the server as one batch.
                var result = CommonUtils.GetDataSet(script.ToString());
                e.Result = result;
                if (!result.S)
                {
                    return;
                }
                m_newEvalData = ((ServerQueryResult)result).D as DataSet;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка вычисления состояния счета.", ex);
            }
        }

        private void EvaluateNewComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            // The event is raised before the error message, so subscribers run whether or not
            // evaluation succeeded.
            ServerResult res = e.Result as ServerResult;
            if (AfterEvaluateNewState != null)
            {
                AfterEvaluateNewState(this, EventArgs.Empty);
            }
            if (CommonUtils.ShowErrMsg(res, "Ошибка вычисления состояния счета. "))
            {
                ClientLogger.Error("Не удалось вычислить состояние счета");
            }
        }

        public void BindGrid(UltraGridBase ultraGrid)
        {

            // Clears the grid when the last evaluation failed or has not run.
            if (m_evalData == null)
            {
                ultraGrid.DataSource = null;
                return;
            }
            ControlsCollection controls = new ControlsCollection(null, m_gridSchema.ControlsList);

            // Так как контролы не отсортированы, то составляем список из них
            List<ControlGridColumn> listControls = new List<ControlGridColumn>();
            // Builds listControls sorted by Order through insertion: each column goes before the
            // first entry with a greater Order, so equal Orders keep their arrival order. Example:
            // Orders 3, 1, 3 give [1, 3, 3].
            foreach (IControl control in controls)
            {
                ControlGridColumn gridCol = control as ControlGridColumn;
                if (gridCol == null)
                {
                    continue;
                }
                if (listControls.Count == 0)
                {
                    listControls.Add(gridCol);
                    continue;
                }
                int counter = -1;
                for (int i = 0; i < listControls.Count; i++)
                {
                    if (listControls[i].Order <= gridCol.Order)
                    {
                        continue;
                    }
                    counter = i;
                    break;
                }
                if (counter < 0)
                {
                    listControls.Add(gridCol);
                }
                else
                {
                    listControls.Insert(counter, gridCol);
                }
            }

            // The checked column is added once; later bindings reuse it.
            if (m_evalData.Tables[1].Columns.IndexOf(CHECKED_KEY) < 0)
            {
                m_evalData.Tables[1].Columns.Add(CHECKED_KEY, typeof(bool));
            }

            // Сортируем колонки загруженные, чтобы не откатывался старый XML
            for (int i = 0; i < listControls.Count; i++)
            {
                if (Misc.IsStringEmpty(listControls[i]))
                {
                    continue;
                }

                // Reorders the DataTable columns to match the schema Order before binding, then
                // moves checked to position 0.
                m_evalData.Tables[1].Columns[listControls[i].Definition.FieldData].SetOrdinal(i);
            }
            m_evalData.Tables[1].Columns[CHECKED_KEY].SetOrdinal(0);
            ultraGrid.DataSource = m_evalData.Tables[1];

            UltraGridColumn gridColumnCheckBox;
            // The band may already hold the checked column from an earlier binding.
            if (ultraGrid.DisplayLayout.Bands[0].Columns.IndexOf(CHECKED_KEY) < 0)
            {
                gridColumnCheckBox = ultraGrid.DisplayLayout.Bands[0].Columns.Add(CHECKED_KEY);
            }
            else
            {
                gridColumnCheckBox = ultraGrid.DisplayLayout.Bands[0].Columns[CHECKED_KEY];
            }
            gridColumnCheckBox.Style = ColumnStyle.CheckBox;

            // Скрываем все колонки, кроме необходимых
            foreach (UltraGridColumn gridColumn in ultraGrid.DisplayLayout.Bands[0].Columns)
            {
                // All columns are hidden first; only columns that have a grid-column control in
                // the schema and exist in the band are shown again, with the control's Title as
                // the caption.
                gridColumn.Hidden = true;
            }

            foreach (IControl control in controls)
            {
                ControlGridColumn col = control as ControlGridColumn;
                if (col == null ||
                    ultraGrid.DisplayLayout.Bands[0].Columns.IndexOf(col.Definition.FieldData) < 0)
                {
                    continue;
                }

                if (listControls.Count == 0)
                {
                    listControls.Add(col);
                    continue;
                }
                int counter = -1;
                for (int i = 0; i < listControls.Count; i++)
                {
                    if (listControls[i].Order <= col.Order)
                    {
                        continue;
                    }
                    counter = i;
                    break;
                }
                if (counter < 0)
                {
                    listControls.Add(col);
                }
                else
                {
                    listControls.Insert(counter, col);
                }

                UltraGridColumn gridColumn = ultraGrid.DisplayLayout.Bands[0].Columns[col.Definition.FieldData];

                gridColumn.Hidden = false;
                gridColumn.Header.Caption = col.Definition.Title;
                gridColumn.CellClickAction = CellClickAction.CellSelect;
            }

            // Настройки заголовка "М"
            gridColumnCheckBox.Header.Appearance.TextHAlign = HAlign.Center;
            gridColumnCheckBox.Hidden = false;
            gridColumnCheckBox.Header.Caption = "M";
            gridColumnCheckBox.CellClickAction = CellClickAction.EditAndSelectText;

            // Загружаем отображение колонок, если такос есть
            string uilayout = String.Format("{0}{2}{1}{2}grid_view_{1}.xml",
                                                     Mapper.LayoutsPath,m_gridSchema.ObjectCode,
                                                     Path.DirectorySeparatorChar);

            if (!Misc.IsStringEmpty(uilayout) && File.Exists(uilayout))
            {
                try
                {
                    ultraGrid.DisplayLayout.LoadFromXml(uilayout);
                }
                catch (Exception ex)
                {
                    var err = String.Format("Ошибка загрузки настроек колонок. {0}", ex.Message);
                    ClientLogger.Error("Ошибка загрузки настроек колонок. ", ex);
                    MessageBox.Show(err, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // Every row starts unchecked, then Decimal sums are added.
            GridUtilities.SetAllChecks(ultraGrid, false);
            SetSummaries(ultraGrid);
        }

        /// <summary>
        /// Clears the summaries first so repeated bindings do not duplicate them, then adds one Sum
        /// summary per Decimal column, keyed by the column key and shown as the plain number.
        /// </summary>
        private static void SetSummaries(UltraGridBase ultraGrid) //# Параметры грида
        {
            //# Получаем
            UltraGridBand gridBand = ultraGrid.DisplayLayout.Bands[0];
            //# Очищаем
            gridBand.Summaries.Clear();
            //# Обходим
            foreach (UltraGridColumn col in gridBand.Columns)
            {
                if (col.DataType.ToString() != "System.Decimal" ||
                    (gridBand.Summaries.IndexOf(col.Key) >= 0))
                {
                    continue;
                }
                var summary = gridBand.Summaries.Add(col.Key, SummaryType.Sum, col);
                summary.DisplayFormat = "{0}";
            }
        }

        public string GetGridCode()
        {
            // Returns "" until a successful EvaluateState has loaded the grid schema.
            if(m_gridSchema==null)
            {
                return "";
            }
            return m_gridSchema.ObjectCode;
        }

        public object ExportExcel(UltraGrid ultraGrid)
        {
            // The title is the DATE value of alias "1". A DateTime is shown as a short date in the
            // current culture; any other value uses its ToString text. The two empty strings
            // suppress the second header line.
            var account = GetValue(new DataCoordinates(Schema.ResolveAlias("1"), "DATE"));
            string title;
            if (account is DateTime)  //  если дата документа без времени, то будет показываться без времени. Иначе - вывод старого формата даты
            {
                var date = (DateTime)(account);
                title = date.ToShortDateString();
            }
            else
            {
                title = account.ToString();
            }
            return ExportExcel(ultraGrid, Schema.ObjectCode,Schema.ObjectName, new[] { title, "", "" });
        }

        #endregion

        #region Вывод в EXCEL

        /// <summary>
        /// Выводит в Excel указанный грид.
        /// </summary>
        /// <param name="ultraGrid">Гридв Excel</param>
        /// <param name="m_code">Имя файла</param>
        /// <param name="title">Заголовок</param>
        /// <param name="exportData">Формат даты, Название документа, Дополнительный параметр</param>
        /// <returns></returns>
        public static object ExportExcel(UltraGrid ultraGrid, string m_code, string title, string[] exportData)
        {
            // File name is ProtocolsPath/code.xls passed through GetUtcAppendedFileName. Row 1
            // holds "title на: date" in bold. Row 2 is written only when both extra parameters are
            // non-empty, as "(a)b". The method returns null on every path; failures are logged and
            // shown in a message box.
            ClientLogger.Debug(string.Format("Выводим {0} в Excel", m_code));
            if (ultraGrid == null)
            {
                throw new ArgumentNullException("ultraGrid", "Не инициализирован грид.");
            }

            var baseFile = String.Format("{0}{1}{2}.xls",
                                           Mapper.ProtocolsPath, Path.DirectorySeparatorChar, m_code);

            var fileName = Utils.GetUtcAppendedFileName(baseFile);
            try
            {
                Workbook workbook = new Workbook();
                Worksheet workSheet1 = workbook.Worksheets.Add("Лист");
                
                workSheet1.Rows[1].Cells[1].Value = String.Format(title + " на: {0}", exportData[0]);

                if (!Misc.IsStringEmpty(exportData[1]) && !Misc.IsStringEmpty(exportData[2]))
                {
                    workSheet1.Rows[2].Cells[1].Value = String.Format("({0}){1}",exportData[1],exportData[2]);
                    }

                workSheet1.Rows[1].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;

                // Excel column widths are counted in 1/256 of a character, so this is about 30
                // characters.
                workSheet1.Columns[1].Width = 256 * 30;
                // The checked column is hidden so the export does not include it, and it is shown
                // again after the file is written.
                bool checkedVisible = ultraGrid.DisplayLayout.Bands[0].Columns.IndexOf(CHECKED_KEY) > -1;
                if(checkedVisible)
                {
                    ultraGrid.DisplayLayout.Bands[0].Columns[CHECKED_KEY].Hidden = true;
                }
                UltraGridExcelExporter gridExporter = new UltraGridExcelExporter();
                // Grid rows start at row 5, leaving the header rows above them.
                gridExporter.Export(ultraGrid, workSheet1, 5, 0);
                BIFF8Writer.WriteWorkbookToFile(workbook, fileName);
                if(checkedVisible)
                {
                    ultraGrid.DisplayLayout.Bands[0].Columns[CHECKED_KEY].Hidden = false;
                }
                // Opens the written file.
                ExcelWrapper.OpenFile(fileName);
            }
            catch (Exception ex)
            {
                ClientLogger.Error(String.Format("Ошибка при выводе {0} в Excel", m_code), ex);
                MessageBox.Show("Не удалость вывести в Excel", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            return null;
        }

        #endregion

        #region Состояние нового перерасчета

        private void InitNewGridSChema()
        {
            // Loaded once per document. On failure the field stays null, so the next call tries
            // again.
            if (m_newGridSchema != null)
            {
                return;
            }

            // Without @nMode the procedure returns the column description. EvaluateNewDoWork calls
            // it with @nMode = 1 for the data.
            string script = string.Format("EXECUTE [dbo].[AccStateShow] @nLink = {0}", m_link);

            var serverResult = CommonUtils.GetDataSet(script);
            if (!serverResult.S)
            {
                ClientLogger.Error("Ошибка получения схемы грида. " + serverResult.L);
                return;
            }
            m_newGridSchema = ((ServerQueryResult)serverResult).D as DataSet;
        }

        public void BindGridNew(UltraGridBase ultraGrid)
        {
            // Needs the schema loaded by EvaluateNewState.
            if (m_newGridSchema == null)
            {
                ClientLogger.Error("Не инициализирована схема грида.");
                return;
            }

            // Resetting to null before assigning the new table makes the grid rebuild its columns
            // for it.
            ultraGrid.DataSource = null;
            DataTable resultTable = m_newEvalData.Tables[0];
            ultraGrid.DataSource = resultTable;

            foreach (UltraGridColumn gridColumn in ultraGrid.DisplayLayout.Bands[0].Columns)
            {
                // Hides every column, then shows only those listed in schema Tables[0] that exist
                // in the band, setting the caption and tooltip.
                gridColumn.Hidden = true;
            }

            // The empty filter selects all rows, sorted by order_number. This order affects only
            // the sequence of setup, not the column positions.
            DataRow[] findedRowsGrid = m_newGridSchema.Tables[0].Select("", "order_number ASC");
            foreach (DataRow findedRow in findedRowsGrid)
            {
                string fieldDataName = findedRow["field_data"].ToString().Trim();
                if (ultraGrid.DisplayLayout.Bands[0].Columns.IndexOf(fieldDataName) >= 0)
                {
                    UltraGridColumn gridColumn = ultraGrid.DisplayLayout.Bands[0].Columns[fieldDataName];
                    gridColumn.Hidden = false;
                    gridColumn.Header.Caption = findedRow["title"].ToString();
                    gridColumn.Header.ToolTipText = findedRow["tooltip"].ToString();
                }
            }
        }

        #endregion
    }
}
