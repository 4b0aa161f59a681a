using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Net.Security;
using System.Security.Principal;
using System.Data;
using System.Data.SqlClient;
using Infragistics.Win.UltraWinGrid;
using PelneNo.Services;
using System.ComponentModel;
using System.Diagnostics;
using VALSANO.Web.SmartBudget.Forms;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.Classes;
using Mapper = VALSANO.Web.SmartBudget.Service.Mapper;

namespace VALSANO.Web.SmartBudget.PelneNo
{
	/// <summary>
	/// Статичный класс. Содержит различные методы, системного характера
	/// </summary>
	public static class Utils
	{
		static FormMessage m_progressForm;

		/// <summary>
		/// Признак запущенной ОС семейства NT
		/// </summary>
		public static bool IsNtFamily
		{
			get
			{
				OperatingSystem os = Environment.OSVersion;
				return os.Platform == PlatformID.Win32NT;
			}
		}

		/// <summary>
		/// Распаковать данные
		/// </summary>
		/// <typeparam name="T">Тип результата</typeparam>
		/// <param name="packedData">Упакованные данные</param>
		/// <returns>Результат распаковки</returns>
		public static T UnPackData<T>(byte[] packedData)
		{
			T res;
			try
			{
				// Data is decompressed first and then deserialized; any failure is logged and
				// rethrown unchanged to the caller.
				byte[] dataBytes = Zipper.Decompress(packedData);
				res = (T)ObjectSerializer.Deserialize(dataBytes, typeof(T));
			}
			catch (Exception exp)
			{
				ClientLogger.Error("Ошибка распаковки данных: ", exp);
				throw;
			}
			return res;
		}

		/// <summary>
		/// 	Извлечение массива аргументов из вызова плагина
		/// </summary>
		/// <param name="pluginCallString"><para>строка вызова плагина вида</para>
		/// <para>plugin_name(&apos;arg1&apos;, &apos;arg2&apos;,...)</para></param>
		/// <param name="pluginString"><para>выходной параметр: после отработки</para>
		/// <para>функции получим строку вызова плагина вида</para>
		/// <para>plugin_name</para></param>
		/// <returns>
		/// 	<para>возвращаемое значение:</para>
		/// 	<para>массив строк аргументов вида</para>
		/// 	<para>{'arg1','arg2' ...}</para>
		/// </returns>
		public static string[] ExtractPluginArguments(string pluginCallString, out string pluginString)
		{
			// When there are no parentheses, the whole call string is returned as the plugin name.
			pluginString = pluginCallString;

			// Empty input returns null arguments, as does a string with no '(' or with '(' as its
			// first character.
			if (Misc.IsStringEmpty(pluginString))
				return null;

			string[] args = null;

			int i = pluginString.IndexOf('(');
			if (i > 0)
			{
				// Trim removes every leading '(' and trailing ')', so nested brackets at the edges
				// are lost too.
				string argsString = pluginString.Substring(i).TrimStart('(').TrimEnd(')');

				try
				{
					// последняя запятая в regex 
					System.Text.RegularExpressions.Regex reg_ex = new System.Text.RegularExpressions.Regex(@"(([^\',]|(\'([^\'\\]|(\\\'))*\'))*(?:\,|$))");
					System.Text.RegularExpressions.Match m = reg_ex.Match(argsString);
					// Once parsing starts, a call with no arguments yields an empty array rather
					// than null.
					args = new string[0];
					while (m.Success)
					{
						string matchString = m.ToString();
						// The regex can match an empty string at the end of the input; those empty
						// matches are skipped.
						if (!Misc.IsStringEmpty(matchString))
						{
							// убираем кавычки
							matchString = matchString.Trim().TrimStart('\'').TrimEnd(',');
							// убираем кавычки в конце если есть
							if (matchString.LastIndexOf('\'') == matchString.Length - 1)
								matchString = matchString.Substring(0, matchString.Length - 1);
							// убиарем обрамленные слеш-кавычки
							matchString = matchString.Replace("\\'", "'");
							Array.Resize(ref args, args.Length + 1);
							args[args.Length - 1] = matchString;
						}
						m = m.NextMatch();
					}
				}
				catch (ArgumentException ex)
				{
					// A regex failure is only logged: the arguments collected so far are returned
					// and the plugin name is still cut.
					ClientLogger.Error(String.Format("Ошибка при разборе аргументов вызова регэкспом [{0}]",
					    argsString), ex);
				}

				// обрубаем аргументы
				pluginString = pluginString.Substring(0, i);
			}
			return args;
		}

        /// <summary>
        /// Добавляет к имени файла его уникальную UTC метку
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        /// <returns>Имя файла с добавоенной на его конец UTC-меткой</returns>
        public static string GetUtcAppendedFileName(this string fileName)
        {
            // Both null and empty names throw ArgumentNullException.
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException("fileName", "Строка с именем файла не инициализирована");
            
            // ищем последнюю точку - начало расширения, после которого уже не влезем
            int dotIndex = fileName.LastIndexOf('.');
            if (dotIndex == -1) // если точки нет, то добавляем метку в конец и все
                return string.Format("{0}_{1}", fileName, DateTime.Now.ToFileTimeUtc());

            var extName = fileName.Substring(0, dotIndex); // имя файла без расширения
            // dotIndex is always less than the length here, so a trailing dot gives an empty
            // extension, e.g. "a." becomes "a_<time>.".
            var ext = dotIndex < fileName.Length ? fileName.Substring(dotIndex + 1) : string.Empty; // само расширение без точки

            // Example: report.xml becomes report_<FileTime UTC ticks>.xml.
            return string.Format("{0}_{1}.{2}", extName, DateTime.Now.ToFileTimeUtc(), ext); // составное имя получается из заглавного имени, UTC-метки и расширения (с точкой)
        }

		/// <summary>
		/// Сброс временной директории для протоколов
		/// </summary>
		public static void ClearProtocolsDirectory()
		{
			DirectoryInfo dirInfo = new DirectoryInfo(Mapper.DirPath("PROTOCOLS"));
			FileInfo[] files = dirInfo.GetFiles();
			foreach (FileInfo file in files)
			{
				try
				{
					// Each file is deleted separately, so one locked file does not stop the rest
					// from being removed.
					file.Delete();
				}
				catch (Exception ex)
				{
					ClientLogger.Error(String.Format("Не удалось удалить файл {0}",file.FullName), ex);
				}
			}
		}

		/// <summary>
		/// Перенос файла кэша
		/// </summary>
		/// <param name="oldPath">старый путь</param>
		/// <param name="newDir">новая директория</param>
		/// <param name="newName">новое имя файла без расширения</param>
		private static void MoveXmlFile(string oldPath, string newDir, string newName)
		{
			if (!Directory.Exists(newDir))
			{
				Directory.CreateDirectory(newDir);
			}
			// Copy with overwrite and then delete, so an existing target is replaced; if the
			// delete fails, the copy stays.
			File.Copy(oldPath, String.Format("{0}\\{1}.xml", newDir, newName), true);
			File.Delete(oldPath);
		}

		/// <summary>
		/// Переупорядочивание кэша
		/// </summary>
		public static void ReorderChache()
		{
			try
			{
				string dir = Mapper.DirPath("DICTIONARIES");
				string[] xmlFiles = Directory.GetFiles(dir, "*.xml");
				foreach (string file in xmlFiles)
				{
					string fileName = Path.GetFileNameWithoutExtension(file);
					// Assumes at least 5 characters after the last '#'-free part; names shorter
					// than 5 throw and stop the whole reorder at the catch below.
					string folderName = fileName.Substring(0, fileName.Length - 5).Split('#')[0];
					MoveXmlFile(file, String.Format("{0}\\{1}", dir, folderName), fileName);
				}
				dir = Mapper.DirPath("TOOLBARS");
				xmlFiles = Directory.GetFiles(dir, "*.xml");
				foreach (string file in xmlFiles)
				{
					string fileName = Path.GetFileNameWithoutExtension(file);
					// The first 8 characters of the toolbar file name are skipped; names shorter
					// than that throw.
					string toolbarName = fileName.Substring(8);
					if (toolbarName.StartsWith("edit_"))
					{
						toolbarName = toolbarName.Substring(5);
					}
					MoveXmlFile(file, String.Format("{0}\\Toolbar_{1}", dir, toolbarName), fileName);
				}
				dir = Mapper.DirPath("");
				xmlFiles = Directory.GetFiles(dir, "*_grid.xml");
				foreach (string file in xmlFiles)
				{
					string fileName = Path.GetFileNameWithoutExtension(file);
					// Strips the 5-character "_grid" suffix that the file filter guarantees.
					string folderName = fileName.Substring(0, fileName.Length - 5);
					if (fileName.StartsWith("DICTIONARY_", StringComparison.InvariantCultureIgnoreCase))
					{
						// Only the target file name gets the "#dict" mark; the folder is still
						// chosen from the unmarked name.
						fileName = fileName + "#dict";
					}
					MoveXmlFile(file, Mapper.LayoutPath(folderName), fileName);
				}
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка переупорядочивания кэша", ex);
				MessageBox.Show(String.Format("Ошибка переупорядочивания кэша.\r\n{0}", ex.Message),"Ошибка",MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Вычислить коллекцию ссылок для отчетов и печатных форм
		/// </summary>
		/// <param name="links">Текущая коллекция ссылок. 
		/// Может быть null</param>
		/// <param name="link">Размерность текущей строки грида.
		/// Может быть пустой строкой либо null</param>
		/// <returns>Если links не null, возвращается links. 
		/// Иначе, если link не пустая, формируется массив ссылок
		/// из link. Иначе, возвращается null</returns>
		public static string[] EvalLinks(string[] links, string link)
		{
			// An array holding a single blank link counts as no links, so the row's own link is
			// used instead.
			if ((links == null || links.Length == 0) || (links.Length == 1 && Misc.IsStringEmpty(links[0].Trim())))
			{
				if (Misc.IsStringEmpty(link))
				{
					return null;
				}
				else
				{
					return new string[]{link};
				}
			}
			return links;
		}

		/// <summary>
		/// Отфильтровать противоположные ссылки в коллекции.
		/// Противоположные - отрицательные.
		/// </summary>
		/// <param name="links">коллекция ссылок</param>
		/// <returns>коллекция ссылок без отрицательных</returns>
		public static string[] FilterNegativeLinks(string[] links)
		{
			if (links == null)
				return null;
			List<string> result = new List<string>();
			foreach (string item in links)
			{
				// Empty entries are dropped along with negative ones.
				if (!Misc.IsStringEmpty(item) && !item.StartsWith("-"))
				{
					result.Add(item);
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// Определить, если ли в коллекции ссылок отрицательные.
		/// </summary>
		/// <param name="links">коллекция ссылок</param>
		/// <returns>признак наличия отрицательных ссылок в коллекции</returns>
		public static bool HasNegativeLinks(string[] links)
		{
			// A null links array throws here; there is no null check.
			foreach (string item in links)
			{
				if (!Misc.IsStringEmpty(item) && item.StartsWith("-"))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Определить, если ли в коллекции ссылок недоступные локально документы.
		/// Если есть отрицательные ссылки, возвращается true
		/// Если хоть один документ доступен локально, возвращается true
		/// </summary>
		/// <param name="documentSchema">схема документа</param>
		/// <param name="links">коллекция ссылок</param>
		/// <returns>признак наличия недоступных локально ссылок в коллекции</returns>
		public static bool HasLocalDocuments(DocumentSchema documentSchema, string[] links)
		{
			if (documentSchema == null)
			{
				ClientLogger.Error("Не задана схема документа (== null). Выбрасываем исключение.");
				throw new ArgumentNullException("documentSchema", "Параметр схема документа не инициализирован");
			}

			// признак заполнения временной таблицы отрицательными ссылкам
			// взвращаем true в любом случае
			if (HasNegativeLinks(links))
				return true;

			foreach (string link in links)
			{
				Document currentDocument = new Document(documentSchema, link, null);
				if (currentDocument.IsCached)
					return true;
			}
			return false;
		}

		/// <summary>
		/// 	Проверка принадлежности схемы к черновикам
		/// </summary>
		/// <param name="schema"></param>
		/// <returns></returns>
		public static bool IsDraftSchema(DocumentSchema schema)
		{
			if (schema == null)
			{
				ClientLogger.Error("Не задана схема документа (== null). Выбрасываем исключение.");
				throw new ArgumentNullException("schema", "Параметр схема документа не инициализирован");
			}

			string[] shemParts = schema.ObjectProperties.Code.Split('_');
			// Example: code "DOC_T01" has second part "T01", so it counts as a draft; a code with
			// no '_' never does.
			return shemParts.Length >= 2 && shemParts[1].StartsWith("T");
		}

		/// <summary>
		/// Запуск поточного процесса
		/// </summary>
		/// <param name="workHandler">Обработчик события работы</param>
		/// <param name="completeHandler">Обработчик события окончания работы</param>
		/// <param name="passValue">Формальный параметр</param>
		public static BackgroundWorker StartToWork(DoWorkEventHandler workHandler,
			RunWorkerCompletedEventHandler completeHandler, object passValue)
		{
			// The worker is not kept here; it is returned to the caller, and completion is
			// reported through completeHandler.
			BackgroundWorker worker = new BackgroundWorker();
			// FormDocument cancels the load or save it holds when it closes.
			worker.WorkerSupportsCancellation = true;
			worker.DoWork += workHandler;
			worker.RunWorkerCompleted += completeHandler;
			worker.RunWorkerAsync(passValue);
			return worker;
		}

		/// <summary>
		/// Показать документ
		/// </summary>
		/// <param name="errorMessage">Сообщение об ошибке</param>
		/// <param name="path">Путь к документу</param>
		public static void ShowDocument(string errorMessage, string path)
		{
			try
			{
				Process.Start("iexplore.exe", path);

			}
			catch (Exception exception)
			{
				ClientLogger.Error(errorMessage, exception);
				MessageBox.Show(String.Format("{0} {1}", errorMessage, exception.Message),
				                "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Вывод сообщения об ошибке с результат запроса
		/// </summary>
		/// <param name="managable"></param>
		/// <param name="basicMessage"></param>
		public static bool ShowErrMsg(IManagableObject managable, string basicMessage)
		{
			// Returns false (no error) when the result is missing; a null managable shows the base
			// message alone.
			if (managable != null)
				if (managable.ManagerParams == null || managable.ManagerParams.Result == null || managable.ManagerParams.Result.Success)
					return false;

			string errMessage = basicMessage;

			if (managable != null && managable.ManagerParams.Result != null)
				errMessage += managable.ManagerParams.Result.UserMessage;

			MessageBox.Show(errMessage,
							"Ошибка",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
			return true;
		}

		/// <summary>
		/// Вывод сообщения об ошибке с результат запроса
		/// </summary>
		/// <param name="result"></param>
		/// <param name="basicMessage"></param>
		public static bool ShowErrMsg(ServerResult result, string basicMessage)
		{
			// A null result counts as an error and shows only the base message.
			if (result != null)
				if (result.Success)
					return false;

			string errMessage = basicMessage;

			if (result != null)
				errMessage += result.UserMessage;

			MessageBox.Show(errMessage,
							"Ошибка",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
			return true;
		}

		/// <summary>
		/// Получение размера директории (с учетом всех уровней вложенной структуры)
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static long GetDirectorySize(string path)
		{
			// Recursive; throws on unreadable folders, as nothing here catches the error.
			long directorySize = 0;
			string[] files = Directory.GetFiles(path);

			foreach (string file in files)
				directorySize += (new FileInfo(file).Length);

			string[] directories = Directory.GetDirectories(path);

			foreach (string directory in directories)
				directorySize += GetDirectorySize(directory);

			return directorySize;
		}

		/// <summary>
		/// Получение версии БКС
		/// </summary>
		/// <returns></returns>
		public static string GetBksVersion()
		{
			string bksVersion = "";
			try
			{
				// Any failure gives an empty string instead of throwing.
				ServerGetResult getResult = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
				if (getResult != null && getResult.Success)
				{
					ServerQueryResult result = getResult.Service.GetBksVersion(SmartClientSettings.ConnectionString);
					if (result.Success)
						bksVersion = result.Data as string;
				}
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Не удалось получить версию БКС", ex);
				bksVersion = "";
			}
			return bksVersion;
		}

		public static ServerResult GetDataSet(string connectionString, string commandText)
		{
			if (Misc.IsStringEmpty(commandText))
			{
				ClientLogger.Debug("Пустой текст sql для запроса.");
				return ServiceWrapper.GetResultObject(null, false);
			}
			ClientLogger.Debug(String.Format("Получение выборки [{0}]", commandText));
			try
			{
				ServerGetResult getResult =
					ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
				// A failed service lookup is returned as the result itself.
				if (!getResult.Success)
					return getResult;
				ServerQueryResult result = getResult.Service.ExecutePackedDataSet(SmartClientSettings.ConnectionString,
				                                                                  commandText);
				if (result.Success)
				{
					// On success, Data is replaced by the unpacked DataSet, so callers get a
					// DataSet and not bytes.
					result.Data = UnPackData<DataSet>(result.Data as byte[]);
				}
				else
				{
					ClientLogger.Debug(String.Format("Не удалось получить выборку с сервера [{0}]", commandText));
				}
				return result;
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Exception при получении выборки с сервера.", ex);
				return ServiceWrapper.GetResultObject(null, ex);
			}
		}

		/// <summary>
		/// Запуск серверного модуля для бизнес-процесса
		/// </summary>
		/// <param name="docCode">Код документа</param>
		/// <param name="mode">код режима</param>
		/// <param name="links">Записи реестра</param>
		public static void ExecServiceModule(string docCode, string mode, string[] links )
		{
			string tmpTableName = "#TMP_EXEC_LINKS";
			// The temp table is recreated on every call so links from an earlier run on the same
			// connection don't leak in.
			string commandText = String.Format("if object_id('tempdb..{0}') is not null drop table {0} create table {0} (record int)", tmpTableName);
			if (links != null)
				foreach (string link in links)
				{
					int record;
					// Links that are not integers, including negative-marked ones that fail to
					// parse, are silently left out.
					if (Int32.TryParse(link, out record))
						commandText += String.Format(" insert into {0} (record) values({1}) ", tmpTableName, record);
				}
			
			// Quotes are doubled so that the codes stay inside their SQL string literals.
			commandText += String.Format("exec EXECUTE_SERVICE_MODES @cDocCode='{0}', @cModeCode='{1}', @cTable={2}",
				docCode == null ? null : docCode.Replace("'", "''"),
				mode == null ? null : mode.Replace("'", "''"),
				tmpTableName);
			
			// запуск окна прогресса
			m_progressForm = new FormMessage("Выполнение", "Выполнение операции");
			// запуск потока построения
			StartToWork(new DoWorkEventHandler(ServiceModule_DoWork), new RunWorkerCompletedEventHandler(ServiceModule_WorkCompleted), commandText);

			// ShowDialog blocks here until the completion handler closes the form; the worker has
			// already started, so the form is created before it.
			m_progressForm.ShowDialog();
		}

		/// <summary>
		/// Запуск потока
		/// </summary>
		static void ServiceModule_DoWork(object sender, DoWorkEventArgs e)
		{
			e.Result = GetDataSet(SmartClientSettings.ConnectionString, e.Argument as string);
		}

		/// <summary>
		/// окончание потока
		/// </summary>
		static void ServiceModule_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// If the user closed the progress window, the result is dropped without any message.
			if (m_progressForm.IsDisposed)
				return;

			m_progressForm.Hide();
			m_progressForm.Close();

			if (Utils.ShowErrMsg(e.Result as ServerResult, 
				"Ошибка выполнения операции. "))
					return;

			DataSet result = ((e.Result as ServerResult) as ServerQueryResult).Data as DataSet;
			StandardResultHandler(result);

		}

		/// <summary>
		/// обработка результата штатными средствами
		/// </summary>
		/// <param name="data"></param>
		public static void StandardResultHandler(DataSet data)
		{

			// The first row must have both "result" and "htmlcode" columns; otherwise a generic
			// error is shown.
			if (data == null || data.Tables.Count == 0 || data.Tables[0].Rows.Count == 0 || data.Tables[0].Columns.IndexOf("result") < 0 || data.Tables[0].Columns.IndexOf("htmlcode") < 0)
			{
				ClientLogger.Error("Неверная структура результата запроса");
				MessageBox.Show("Ошибка получения данных", "Ощибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			string result = data.Tables[0].Rows[0]["result"].ToString();
			string htmlCode = data.Tables[0].Rows[0]["htmlcode"].ToString();
			// Throws if "result" is not an integer; zero or below means failure, and htmlcode then
			// holds the message text.
			int iResult = Int32.Parse(result);
			if (iResult <= 0)
			{
				MessageBox.Show(htmlCode, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			FormPrint fp = new FormPrint(htmlCode);
			fp.ShowDialog();
		}

		/// <summary>
		/// Получение имени неиспользуемой временной ссылки на файл 
		/// </summary>
		/// <param name="baseName">Расширение для файла с результатами запроса</param>
		/// <returns></returns>
		public static string GetUniqueFileName(string baseName)
		{
			string result;
			do
			{
				// A temp file is created only to reserve a unique name and then deleted; only the
				// extension of baseName is used, and the loop repeats while a file with the new
				// extension already exists.
				result = Path.GetTempFileName();
				File.Delete(result);
				result = Path.ChangeExtension(result, Path.GetExtension(baseName));
			} while (File.Exists(result));
			return result;
		}

		/// <summary>
		/// Рекурсивное добавение всех дочерних таб-контрол в список
		/// Дочернние контролы добавляются только если выполняются три условия:
		///  1) контрол можно выбрать (CanSelect == true)
		///  2) контрол виден (Visible == true)
		///  3) у контрола не нулевая ширина и высота
		/// </summary>
		/// <param name="control"></param>
		private static void GetAllTabControls(Control control, List<Control> allControls)
		{
			if (control.HasChildren)
			{
				foreach (Control childControl in control.Controls)
				{
					// A skipped control's children are skipped too, so anything inside a hidden or
					// zero-size container gets no tab index.
					if (childControl.Visible && childControl.Width != 0 && childControl.Height != 0)
					{
						if (childControl.CanSelect)
							allControls.Add(childControl);
						GetAllTabControls(childControl, allControls);
					}
				}
			}
		}

		/// <summary>
		/// Построение таб-порядка сверху вниз и слева направо
		/// </summary>
		/// <param name="form"></param>
		public static void BuildTabOrder(Control form)
		{
			TabOrderComparer comparer = new TabOrderComparer();

			// Получаем список всех селектитмых и видимых контролов
			List<Control> allControls = new List<Control>();
			GetAllTabControls(form, allControls);
			// сортируем список таб-контролов сверху вниз слева направо
			allControls.Sort(comparer);
			// задаем индекс в табуляционном порядке для каждого контрола
			for (int index = 0; index < allControls.Count; index++)
				allControls[index].TabIndex = index;
		}

		/// <summary>
		/// Вызов плагина, назначенного кнопке панели инструментов (ToolProps.Plugin в Tag кнопки)
		/// </summary>
		/// <param name="manager">Панель инструментов</param>
		/// <param name="toolKey">Ключ нажатой кнопки</param>
		/// <param name="argResolver">Разрешение аргументов плагина</param>
		/// <returns>Результат плагина; null, если плагин не найден</returns>
		public static object ExecutePlugin(Infragistics.Win.UltraWinToolbars.UltraToolbarsManager manager, string toolKey, KSBase.ArgumentResolverHandler argResolver)
		{
			ToolProps props = manager.Tools[toolKey].Tag as ToolProps;
			return ExecutePlugin(props == null ? null : props.Plugin, toolKey, argResolver);
		}

		/// <summary>
		/// Вызов плагина по строке вида SmartBudget.Name('arg1', ...). Имена параметров плагина
		/// (CallParametersAttribute) задают порядок аргументов; CONN_PARAMS - строка подключения,
		/// остальные разрешает argResolver.
		/// </summary>
		/// <returns>Результат плагина; null, если плагин не найден</returns>
		public static object ExecutePlugin(string callString, string pressedToolKey, KSBase.ArgumentResolverHandler argResolver)
		{
			string plugin;
			string[] args = ExtractPluginArguments(callString, out plugin);

			Plugin.IPluginInterface pi = AssemblyHandler.GetPluginInterface(plugin);
			if (pi == null)
				return null;

			Plugin.CallParametersAttribute cpa = (Plugin.CallParametersAttribute)Attribute.GetCustomAttribute(pi.GetType(), typeof(Plugin.CallParametersAttribute));
			string[] names = cpa.methodParams.Split(',');
			object[] p = new object[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				string name = names[i].Trim().ToUpper();
				p[i] = name == "CONN_PARAMS" ? SmartClientSettings.ConnectionString : argResolver(name, pressedToolKey, args);
			}
			return pi.Execute(p);
		}

		/// <summary>
		/// Индекс строки грида по индексу строки в источнике данных (после сортировки они различаются)
		/// </summary>
		/// <returns>Индекс строки или -1, если строки нет</returns>
		public static int GetRowIndexByListIndex(UltraGrid grid, int listIndex)
		{
			foreach (UltraGridRow row in grid.Rows)
				if (row.ListIndex == listIndex)
					return row.Index;
			return -1;
		}
	}


	/// <summary>
	/// Сравнить положение двух контролов в их родителе
	/// 
	/// На основе этого класса сравнивается положение контролов в их родителе
	/// Контрол выше стоящий считается первым по иерархии, если положения по вертикале равны,
	/// то первым считается левый контрол
	/// </summary>
	class TabOrderComparer : IComparer<Control>
	{
		/// <summary>
		/// Nulls sort first; then by Top, then by Left; equal positions compare as 0 and their
		/// order after sorting is not fixed.
		/// </summary>
		public int Compare(Control x, Control y)
		{
			if (x == y)
				return 0;

			if (x == null)
			{
				if (y == null)
					return 0;
				else
					return -1;
			}
			else
			{
				if (y == null)
					return 1;
			}

			if (x.Top < y.Top)
				return -1;

			if (x.Top > y.Top)
				return 1;

			// вертикальные координаты равны
			if (x.Left < y.Left)
				return -1;

			if (x.Left > y.Left)
				return 1;

			// координаты контролов идентичны
			return 0;
		}
	}
}
