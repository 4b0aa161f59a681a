/*
 * Static helpers for a Windows Forms client that talks to a remote service. Most server calls get
 * a handle from ServiceWrapper.GetService with the configured connection string, stop when its S
 * flag is false, call one service method, and unpack the byte payload in D with Misc.UnPackData.
 * ExecServiceModule runs a server operation on a worker while a modal progress form is shown. It
 * shares that form, through a static field, with the completion handler, which closes it and shows
 * the result.
 */
using System;
using System.Collections.Generic;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.DocumentClasses;
using VALSANO.Web.SmartBudget.Forms;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.Service;
using PelneNo;
using PelneNo.Services;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Excel;

using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinStatusBar;
using System.IO;


namespace VALSANO.Web.SmartBudget.PelneNo
{
    /// <summary>
    /// Declared static so that GetControls can be an extension method on IControlsCollection.
    /// </summary>
    public static class CommonUtils
    {
        /// <summary>
        /// Возвращает истину, если указанные объекты имеют какие-либо данные в локальном кэше.
        /// </summary>
        public static bool HasLocalDocuments(IDocumentSchema documentSchema, string[] links)
        {
            // A null schema is logged and rejected before any link is inspected.
            if (documentSchema == null)
            {
                ClientLogger.Error("Не задана схема документа (== null). Выбрасываем исключение.");
                throw new ArgumentNullException("documentSchema", "Параметр схема документа не инициализирован");
            }

            // If Utils.HasNegativeLinks reports a match, the method returns true at once, without
            // creating any Document.
            if (Utils.HasNegativeLinks(links)) return true;

            // An empty array skips the loop and returns false.
            foreach (var item in links)
            {
                // Each link is wrapped in a Document only to read IsCached, and the first cached
                // one ends the search.
                var doc = new DocumentClasses.Document(documentSchema, item, null);
                if (doc.IsCached)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Возвращает истину, если второе слово кода объекта схемы начинается с "T".
        /// </summary>
        public static bool IsDraftSchema(IDocumentSchema schema)
        {
            if (schema == null)
            {
                ClientLogger.Error("Не задана схема документа (== null). Выбрасываем исключение.");
                throw new ArgumentNullException("schema", "Параметр схема документа не инициализирован");
            }

            // Example: "DOCUMENTS_TGOS_ZAKAZ" splits into DOCUMENTS, TGOS and ZAKAZ, and TGOS
            // starts with T, so the result is true. A code with no underscore gives one word and
            // returns false. StartsWith here is case-sensitive, so a lowercase "t" does not match.
            var words = schema.ObjectCode.Split('_');
            if (words.Length >= 2)
            {
                var obj = words[1];
                return obj.StartsWith("T");
            }
            return false;
        }

        /// <summary>
        /// Returns true only when an error box was shown, so callers can write "if
        /// (ShowErrMsg(...)) return;". A null result counts as a failure.
        /// </summary>
        public static bool ShowErrMsg(ServerResult result, string basicMessage)
        {
            if (result != null && result.S)
                return false;

            string resultMessage = basicMessage;

            // The server's user text U is appended directly to basicMessage, which is why callers
            // end basicMessage with ". ".
            if (result != null)
                resultMessage += result.U;

            MessageBox.Show(resultMessage, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            return true;
        }

        /// <summary>
        /// Same contract as the ServerResult overload, but it reads LoadResult. A null object or a
        /// null LoadResult shows basicMessage alone.
        /// </summary>
        public static bool ShowErrMsg(ILoadResult obj, string basicMessage)
        {
            if (obj != null && obj.LoadResult != null && obj.LoadResult.S)
                return false;

            string resultMessage = basicMessage;

            if (obj != null && obj.LoadResult != null)
                resultMessage += obj.LoadResult.U;

            MessageBox.Show(resultMessage, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            return true;
        }

        /// <summary>
        /// Returns an empty string when the service is unavailable, the call fails or an exception
        /// is thrown. It returns null when the call succeeds but D is not a string, because the
        /// "as" cast yields null.
        /// </summary>
        public static string GetBksVersion()
        {
            string res = "";

            try
            {
                var service = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);

                if (service != null && service.S)
                {
                    var result = service.Service.GetBksVersion(SmartClientSettings.ConnectionString);

                    if (result.S)
                    {
                        res = result.D as string;
                    }
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Не удалось получить версию БКС", ex);
                res = "";
            }

            return res;
        }

        /// <summary>
        /// Empty SQL returns a failed result object without contacting the server. On success the
        /// returned ServerQueryResult holds the unpacked DataSet in D.
        /// </summary>
        public static ServerResult GetDataSet(string commandText)
        {
            if (Misc.IsStringEmpty(commandText))
            {
                ClientLogger.Debug("Пустой текст sql для запроса.");
                return ServiceWrapper.GetResultObject(null, false);
            }

            ClientLogger.Debug(string.Format("Получение выборки [{0}]", commandText));

            try
            {
                ServerGetResult sres = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);

                // The failed ServerGetResult itself is returned, so callers should check S before
                // treating the return value as a query result.
                if (!sres.S)
                    return sres;

                // The SQL text is sent serialized and compressed, and the reply's D arrives as a
                // packed byte array.
                ServerQueryResult res = sres.Service.ExecutePackedDS(SmartClientSettings.ConnectionString, commandText.SerializeAndCompress());
                if (res.S)
                {
                    // D is overwritten in place, so from here on it holds a DataSet instead of
                    // bytes.
                    res.D = Misc.UnPackData<DataSet>(res.D as byte[]);
                }
                else
                {
                    ClientLogger.Debug(string.Format("Не удалось получить выборку с сервера [{0}]", commandText));
                }

                return res;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Exception при получении выборки с сервера. ", ex);
                // Exceptions are turned into a result object instead of being passed on to the
                // caller.
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        /// <summary>
        /// Assigned by ExecServiceModule before the worker starts, and read by
        /// ServiceModule_WorkCompleted to close the progress dialog.
        /// </summary>
        static FormMessage m_progressForm;

        public static void ExecServiceModule(string docCode, string mode, string[] links)
        {
            // The worker receives a single argument object, so the three inputs are packed as
            // string arrays. ServiceModule_DoWork reads them back from indexes 0, 1 and 2.
            var par = new List<string[]> { new[] { docCode }, new[] { mode }, links };

            // The form is assigned before the worker is started, so the completion handler has a
            // form to close.
            m_progressForm = new FormMessage("Выполнение", "Выполнение операции");

            Utils.StartToWork(ServiceModule_DoWork, ServiceModule_WorkCompleted, par);

            // ShowDialog blocks this call until ServiceModule_WorkCompleted closes the form.
            m_progressForm.ShowDialog();
        }

        /// <summary>
        /// Every outcome, including a failed connection or an exception, is stored in e.Result
        /// rather than shown. ServiceModule_WorkCompleted then reports it.
        /// </summary>
        private static void ServiceModule_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var par = (List<string[]>)e.Argument;
                string docCode = par[0][0];
                string mode = par[1][0];
                string[] links = par[2];

                ClientLogger.Debug(string.Format("Получение выборки [{0}{1}]", docCode, mode));

                ServerGetResult sres = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);

                if (!sres.S)
                {
                    e.Result = sres;
                    return;
                }

                ServerQueryResult res = sres.Service.ExecuteServiceMode(SmartClientSettings.ConnectionString, docCode, mode, links);

                if (res.S)
                {
                    // On success the packed reply is unpacked into a string, which the completion
                    // handler displays in FormPrint.
                    res.D = Misc.UnPackData<string>(res.D as byte[]);
                }
                else
                {
                    // L carries the server's log text, and it is used here only for the client
                    // log.
                    ClientLogger.Error(string.Format("Не удалось получить выборку с сервера [{0}{1}]: {2}", docCode, mode, res.L));
                }

                e.Result = res;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Exception при получении выборки с сервера.", ex);
                e.Result = ServiceWrapper.GetResultObject(null, ex);
            }
        }

        /// <summary>
        /// If the progress form is already disposed, the handler returns and shows neither an error
        /// nor a result.
        /// </summary>
        private static void ServiceModule_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (m_progressForm.IsDisposed)
                return;

            // Closing the form ends the modal ShowDialog loop in ExecServiceModule.
            m_progressForm.Hide();
            m_progressForm.Close();

            // A null or non-ServerResult value makes ShowErrMsg show the generic message and stop
            // here.
            var result = e.Result as ServerResult;

            if (ShowErrMsg(result, "Ошибка выполнения операции. "))
                return;

            // For successful outcomes, ServiceModule_DoWork stores the ExecuteServiceMode result,
            // whose D is the unpacked string shown below.
            var res = (ServerQueryResult)result;

            var form = new FormPrint(res.D as string);
            form.Text = "Результат";

            form.ShowDialog();
        }

        /// <summary>
        /// Only MultiRowCoord and CurrentRowCoord carry a row number. Any other coordinate type, or
        /// null, yields 0.
        /// </summary>
        public static int GetRowNum(IDataCoordinates coord)
        {
            MultiRowCoord mr = coord as MultiRowCoord;
            if (mr != null)
                return mr.RowNum;

            CurrentRowCoord cr = coord as CurrentRowCoord;
            if (cr != null)
                return cr.RowNum;

            return 0;
        }

        /// <summary>
        /// Every failure path returns an empty string: no service, a failed call, or an exception.
        /// </summary>
        public static string GetObjectName(string objCode)
        {
            try
            {
                ServerGetResult sres = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);

                if (!sres.S)
                    return "";

                ServerQueryResult res = sres.Service.GetObjectName(SmartClientSettings.ConnectionString, objCode);

                if (res.S)
                {
                    return Misc.UnPackData<string>(res.D as byte[]);
                }

                ClientLogger.Debug(string.Format("Не удалось получить имя объекта с сервера [{0}]", objCode));
                return "";
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Exception при получении имени объекта с сервера.", ex);
                return "";
            }
        }

        /// <summary>
        /// Permission is decided by bit 0 of the parsed flags. For example, 3 has bit 0 set and
        /// returns false, while 2 returns true. reason receives the server's U text whenever the
        /// flags call succeeds.
        /// </summary>
        public static bool IsAllowServerModify(string objCode, string link, out string reason)
        {
            reason = "";

            try
            {
                ServerResult sres = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);

                if (sres.S)
                {
                    sres = ((ServerGetResult)sres).Service.GetObjectFlags(SmartClientSettings.ConnectionString, objCode, link);
                    if (sres.S)
                    {
                        // A null D becomes an empty string, which fails int parsing and so falls
                        // through to returning true.
                        var res = ((ServerQueryResult)sres).D as string ?? "";
                        reason = sres.U;
                        int restr;
                        if (int.TryParse(res.Trim(), out restr))
                            return (restr & 1) == 0;
                        ClientLogger.Error(string.Format("Не удалось разобрать значение флагов. [{0}]", res));
                        // Flags that cannot be parsed are logged and treated as permission
                        // granted.
                        return true;
                    }
                    ClientLogger.Error(string.Format("Ошибка на сервисе при получении прав подписывания на сервисе. {0}", sres.L));
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка получения прав подписывания.", ex);
            }

            // если что-то не срослось - всегда разрешаем подписывать
            return true;
        }


        /// <summary>
        /// Columns that have an order key are moved to the front, sorted by that key. All other
        /// columns keep their relative order after them.
        /// </summary>
        public static void OrderColumns(DataTable table, ColumnDescription[] descColumns)
        {
            if (table == null)
                throw new ArgumentNullException("table", "Не задана таблица");
            if (descColumns == null)
                throw new ArgumentNullException("descColumns", "Не указаны колонки");

            // сортировочный словарь, по которому происходит перестановка
            var orderDict = new SortedDictionary<string, List<string>>();

            // готовим его
            foreach (var item in descColumns)
            {
                // A description whose FieldData is not a column of the table is ignored.
                if (table.Columns.IndexOf(item.FieldData) >= 0)
                {
                    // Orders takes precedence and OrderNumber is the fallback. When both are
                    // empty, the column is not moved.
                    string ord = Misc.IsStringEmpty(item.Orders) ? item.OrderNumber : item.Orders;
                    if (!Misc.IsStringEmpty(ord))
                    {
                        // The keys are sorted as strings, so a one-character key is padded. For
                        // example, "2" becomes "02" and sorts before "10".
                        if (ord.Length == 1)
                        {
                            ord = "0" + ord;
                        }
                        if (!orderDict.ContainsKey(ord))
                        {
                            orderDict.Add(ord, new List<string>());
                        }
                        // Columns that share a key stay in their descColumns order within that
                        // key.
                        orderDict[ord].Add(item.FieldData);
                    }
                }
            }

            // переставляем
            int index = 0;
            // Ordinals are assigned in ascending key order. For example, keys "01" with [A] and
            // "02" with [B, C] put A at 0, B at 1 and C at 2.
            foreach (var kvp in orderDict)
            {
                foreach (var item in kvp.Value)
                {
                    table.Columns[item].SetOrdinal(index);
                    index++;
                }
            }
        }


        /// <summary>
        /// Values come from an inline Dictionary string when ControlDictMethod is empty, and
        /// otherwise from a dictionary loaded through that method. Returns null if any step of the
        /// second path fails.
        /// </summary>
        public static object[][] GetComboValues(string docCode, ColumnDescription Definition)
        {
            if (Misc.IsStringEmpty(Definition.ControlDictMethod) && !Misc.IsStringEmpty(Definition.Dictionary) &&
                 Definition.Dictionary.Contains("@"))
            {
                // Entries are separated by '@', and each is split at '#' into a first value
                // (quotes trimmed) and a second value. For example, "\"Yes\"#1@\"No\"#0" gives the
                // rows ["Yes","1"] and ["No","0"].
                string[] arr = Definition.Dictionary.Split('@');
                var lst = new List<object[]>();
                // The first row holds the field names FieldData and FieldKey, so value rows start
                // at index 1.
                lst.Add(new object[] { Definition.FieldData, Definition.FieldKey });

                string[] words;

                foreach (string vals in arr)
                {
                    // Empty segments, such as the one after a trailing '@', are skipped.
                    if (!Misc.IsStringEmpty(vals))
                    {
                        words = vals.Split('#');
                        lst.Add(new object[] { words[0].Trim('"'), words[1] });
                    }
                }

                return lst.ToArray();
            }

            // Only the first set of call parameters is used to build the dictionary.
            var callParams = MacroOperation.GetCallParams(docCode, Definition.ControlDictMethod);

            if (callParams == null || callParams.Length == 0)
            {
                ClientLogger.Error("Не удалось получить справочник. Нет ни одного параметра вызова");
                return null;
            }

            // пытаемся строить справочник из его параметров
            var dict = DocumentClasses.Dictionary.BuildDictionary(new DataCoordinates(Definition.Alias, Definition.FieldData), callParams[0]);

            // The dictionary is handed to the manager as an ILoadResult. manager.Load() must
            // succeed before GetAllValues is called.
            var manager = Service.ObjectManager.PrepareManager(dict as ILoadResult);
            if (manager == null)
            {
                ClientLogger.Error("Не удалось получить справочник. manager == null");
                return null;
            }

            // грузим справочник
            if (manager.Load() == null)
            {
                ClientLogger.Error("Не удалось загрузить справочник. Load() == null");
                return null;
            }

            return dict.GetAllValues();
        }


        /// <summary>
        /// A null collection yields an empty array, not null.
        /// </summary>
        public static T[] GetControls<T>(this IControlsCollection coll)
        {
            var lst = new List<T>();

            if (coll != null)
            {
                foreach (IControl item in coll)
                {
                    // The "is T" test skips null items and items of other types.
                    if (item is T)
                        lst.Add((T)item);
                }
            }

            return lst.ToArray();
        }


        /// <summary>
        /// Only PluginCommand items are executed, in the order PrepareCommands returned them. A
        /// null command array does nothing.
        /// </summary>
        public static void ExecuteXmlPlugins(IDocument doc, string pluginString, ArgumentResolverHandler argResolver)
        {
            IMacroCommand[] commands = MacroOperation.PrepareCommands(null, doc, pluginString);

            if (commands == null)
                return;

            foreach (var item in commands)
            {
                PluginCommand plugin = item as PluginCommand;
                if (plugin != null)
                {
                    plugin.Execute(argResolver);
                }
            }
        }


        /// <summary>
        /// The local cache version is sent, and the server answers with an int. Zero or below means
        /// the local cache is current. A positive value clears the user cache and becomes the
        /// stored version. Errors leave the cache untouched.
        /// </summary>
        public static void CheckCacheActual()
        {
            int version;
            try
            {
                ServerGetResult service = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);

                if (!service.S)
                    return;

                ServerQueryResult result = service.Service.CheckCacheVersion(SmartClientSettings.ConnectionString,
                                                              SmartClientSettings.CacheVersion);

                if (!result.S)
                {
                    ClientLogger.Error(string.Format("Ошибка получения версии кэша на сервисе. {0}", result.L));
                    return;
                }
                // D is unboxed directly to int.
                version = (int)result.D;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка проверки кэша. ", ex);
                return;
            }
            if (version <= 0 /*exist actual cache*/)
            {
                return;
            }
            // The cache is cleared before the new version is saved. If clearing throws, the old
            // version is kept and the next check runs again.
            Mapper.ClearUserCache(true);
            SmartClientSettings.CacheVersion = version;
        }

        /// <summary>
        /// Returns true only after a network-deployed update was downloaded and a restart was
        /// requested. Every other path returns false, at most after showing a warning.
        /// </summary>
        public static bool IsClientUpdated()
        {
            // получаем адрес местоположения на случай обновления
            try
            {
                if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
                {
                    ClientLogger.Debug(
                        string.Format("Адрес обновления : {0}",
                                      System.Deployment.Application.ApplicationDeployment.CurrentDeployment.UpdateLocation.
                                          AbsoluteUri));
                }
                // CurrentDeployment throws when the application is not network deployed. The catch
                // only logs it, and execution continues.
                ClientLogger.Debug(string.Format("Путь к программе : {0}",
                                                 System.Deployment.Application.ApplicationDeployment.CurrentDeployment.
                                                    DataDirectory));
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка получения пути обновления. ", ex);
            }

            System.Deployment.Application.UpdateCheckInfo updateInfo;
            System.Deployment.Application.ApplicationDeployment ad;
            if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
            {
                // получаем обновления, если таковые имеются
                ad = System.Deployment.Application.ApplicationDeployment.CurrentDeployment;
                try
                {
                    // If the update check fails, the method returns false and skips the server
                    // version check below.
                    updateInfo = ad.CheckForDetailedUpdate();
                }
                catch (Exception ex)
                {
                    ClientLogger.Error("Ошибка обновления программы. ", ex);
                    return false;
                }

                try
                {
                    if (updateInfo.UpdateAvailable)
                    {
                        System.Windows.Forms.MessageBox.Show("Обнаружена новая версия программы. " +
                                                             "\n\nНажмите OK для загрузки обновления.",
                                                             "Внимание", System.Windows.Forms.MessageBoxButtons.OK,
                                                             System.Windows.Forms.MessageBoxIcon.Information);
                        // The update is downloaded synchronously, before the confirmation box and
                        // the restart.
                        ad.Update();
                        System.Windows.Forms.MessageBox.Show("Обновление успешно завершено.\n\n" +
                                                             " Нажмите OK для ее перезапуска программы.",
                                                             "Внимание", System.Windows.Forms.MessageBoxButtons.OK,
                                                             System.Windows.Forms.MessageBoxIcon.Information);
                        System.Windows.Forms.Application.Restart();
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    ClientLogger.Error("Ошибка загрузки обновления. ", ex);
                    return false;
                }
            }

            // проверяем версию клиента
            try
            {
                ServerGetResult service = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);

                if (!service.S)
                    return false;

                string serviceVersion = service.Service.GetVersion();
                // Both versions are parsed as dot-separated strings and compared with the
                // VersionData > operator. An outdated client only gets a warning, and the method
                // still returns false.
                var client = new VersionData(System.Windows.Forms.Application.ProductVersion, '.');
                var server = new VersionData(serviceVersion, '.');
                if (server > client)
                {
                    ClientLogger.Debug(string.Format("Необходимо обновить клиент. Текущая: {0} Сервис: {1}", client, server));
                    MessageBox.Show("Версия Вашей программы устарела. Необходимо обновление.", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return false;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка проверка обновления клиента. ", ex);
                return false;
            }
        }

        /// <summary>
        /// With fromService the bar shows database.png and the tooltip "from server", otherwise it
        /// shows document and "from cache". It returns silently if the bar is disposed, is called
        /// from another thread, or has no "image" panel.
        /// </summary>
        public static void SetStatusImage(UltraStatusBar statusBar, bool fromService)
        {
            if (statusBar == null) throw new ArgumentNullException("statusBar", "Не инициализирован статусбар.");

            // в случае отсуствия контрола, не инициализированного грида или другого потока - завершаем
            if (statusBar.IsDisposed || statusBar.InvokeRequired) return;
            if (statusBar.Panels.IndexOf("image") < 0) return;

            string resource = fromService ? "database.png" : "document";

            statusBar.Panels["image"].Appearance.Image = AssemblyHandler.GetImage(resource);
            statusBar.Panels["image"].ToolTipText = fromService ? "Из сервера" : "Из кэша";
        }

        #region Методы парсинга даты

        /// <summary>
        /// Unlike DateTime.TryParse, this throws on an empty string. It tries culture-based parsing
        /// first, then a positional parse: day from characters 0–1, month from 3–4, year from 6–9.
        /// Characters 2 and 5 are not checked.
        /// </summary>
        public static bool TryParseDate(string str, out DateTime result)
        {
            if (Misc.IsStringEmpty(str)) throw new Exception("Пустая строка даты");

            str = str.Trim();

            try
            {
                if (DateTime.TryParse(str, out result))
                    return true;
                else ClientLogger.Error(string.Format("Не удалось DateTime.TryParse даты = {0}. ", str));
            }
            catch (Exception ex)
            {
                ClientLogger.Error(string.Format("Ошибка DateTime.TryParse даты = {0}. ", str), ex);
            }

            int day, month, year;

            if (str.Length < 10)
                ClientLogger.Error(string.Format("Неверный формат строки даты = {0}", str));
            else
                if (int.TryParse(str.Substring(0, 2), out day) && int.TryParse(str.Substring(3, 2), out month) && int.TryParse(str.Substring(6, 4), out year)
                    && year >= 1 && month >= 1 && month <= 12 && day >= 1 && day <= DateTime.DaysInMonth(year, month))
                {
                    result = new DateTime(year, month, day);
                    return true;
                }
                else
                    ClientLogger.Error(string.Format("Не удалось разобрать строку даты по частям = {0}", str));

            // On failure, result is set to the current time rather than the default value.
            result = DateTime.Now;
            return false;

        }
        #endregion

        /// <summary>
        /// Matches exactly two object codes, ignoring case. Any other code returns false.
        /// </summary>
        public static bool IsTrade(string objCode)
        {
            if (objCode.Equals("DOCUMENTS_GOS_ZAKAZ", StringComparison.InvariantCultureIgnoreCase)) return true;
            if (objCode.Equals("DOCUMENTS_TGOS_ZAKAZ", StringComparison.InvariantCultureIgnoreCase)) return true;
            return false;
        }

        /// <summary>
        /// The method always returns null, whether the export succeeds or fails.
        /// </summary>
        public static object ExportExcel(Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid, string objCode, string checkedKey, ExcelPrintParams exportData)
        {
            ClientLogger.Debug(string.Format("Выводим {0} в Excel", objCode));
            if (ultraGrid == null) throw new ArgumentNullException("ultraGrid", "Не инициализирован грид.");
            // The file is placed in Mapper.ProtocolsPath and named after objCode. The path
            // actually written comes from GetUtcAppendedFileName.
            var fileName = Mapper.ProtocolsPath + Path.DirectorySeparatorChar + objCode + ".xls";
            var newFileName = fileName.GetUtcAppendedFileName();
            try
            {
                //создаем новый документ
                #region excel-export
                var wb = new Workbook();
                var sheet = wb.Worksheets.Add("Лист");
                if (exportData != null)
                {
                    // The inner Format turns the title into "<title> на: {0}", with the braces
                    // escaped. The outer Format then inserts dateStr.
                    sheet.Rows[1].Cells[1].Value = string.Format(
                        string.Format("{0} на: {{0}}", exportData.title), exportData.dateStr
                        );
                    if (!Misc.IsStringEmpty(exportData.detailsStr))
                        sheet.Rows[2].Cells[1].Value = exportData.detailsStr;
                }
                sheet.Rows[1].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                sheet.Columns[1].Width = 8192 - 512;
                bool hKey = ultraGrid.DisplayLayout.Bands[0].Columns.IndexOf(checkedKey) > -1;
                // The checkedKey column is hidden so it is left out of the sheet, and it is shown
                // again after the file is written.
                if (hKey) ultraGrid.DisplayLayout.Bands[0].Columns[checkedKey].Hidden = true;
                var exporter = new UltraGridExcelExporter();
                // Grid rows start at row 5, column 0, which leaves the title and details rows
                // above them.
                exporter.Export(ultraGrid, sheet, 5, 0);
                BIFF8Writer.WriteWorkbookToFile(wb, newFileName);
                if (hKey) ultraGrid.DisplayLayout.Bands[0].Columns[checkedKey].Hidden = false;
                #endregion

                ExcelWrapper.OpenFile(newFileName);
            }
            catch (Exception ex)
            {
                ClientLogger.Error(string.Format("Ошибка при выводе {0} в Excel. ", objCode), ex);
                // The error is both logged and shown to the user.
                MessageBox.Show("Не удалость вывести в Excel.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return null;
            }
            return null;
        }
    }
}
