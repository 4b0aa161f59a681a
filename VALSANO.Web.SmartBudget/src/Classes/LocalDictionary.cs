/*
 * Loads, saves and checks for local dictionary files, each an XML-serialized
 * LocalDictionaryRecords stored at a path built from Mapper.BasePath and the dictionary code.
 * GetDictionary and LoadLocalDictionary both end in the private loader. That loader deserializes
 * the records and, for every record holding both CACCOUNT and CACCEXT columns, overwrites CACCEXT
 * with the CACCOUNT value. GetEmptyDictionary returns a dictionary with no records, which Save can
 * later write to the same path, and Exists tells whether that file is present.
 */
using System;
using System.IO;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.KSBase;
using ClientLogger = VALSANO.Web.SmartBudget.PelneNo.ClientLogger;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.Service;

namespace VALSANO.Web.SmartBudget.Classes
{
    #region Класс "Локальный справочник".
    public class LocalDictionary
    {
        private const string CACCOUNT_FIELD = "CACCOUNT";
        private const string CACCEXT_FIELD = "CACCEXT";
        /// <summary>
        /// Code used by Save to rebuild the file path; set once in the constructor.
        /// </summary>
        private readonly string m_dictionaryCode;
        
        /// <summary>
        /// Private, so instances come only from the static factories; Records starts as an empty
        /// collection.
        /// </summary>
        private LocalDictionary(string dictionaryCode)
        {
            m_dictionaryCode = dictionaryCode;
            Records = new LocalDictionaryRecords();
        }

        public static LocalDictionary GetEmptyDictionary(string dictionaryCode)
        {
            return new LocalDictionary(dictionaryCode);
        }

        public static LocalDictionary GetDictionary(string dictionaryCode)
        {
            string dictPath = GetLocalDictionaryPath(dictionaryCode);

            if (!File.Exists(dictPath))
            {
                throw new FileNotFoundException(
                    string.Format("Попытка загрузить несуществующий локальный справочник [{0}]", dictionaryCode));
            }

            return GetDictionary(dictPath, dictionaryCode);
        }

        /// <summary>
        /// Shared loader for both public entry points. dictPath is the file actually read, while
        /// dictionaryCode only appears in log text and in the new dictionary, which Save will later
        /// write to the path built from that code.
        /// </summary>
        private static LocalDictionary GetDictionary(string dictPath, string dictionaryCode)
        {
            if (!File.Exists(dictPath))
            {
                throw new FileNotFoundException(
                    string.Format("Попытка загрузить несуществующий локальный справочник [{0}]", dictionaryCode));
            }
            var dict = new LocalDictionary(dictionaryCode);
            ClientLogger.Debug(string.Format("Подгружаем локальный справочник [{0}]", dictionaryCode));

            // Подгрузка из файла.
            dict.Records =
                (LocalDictionaryRecords) ObjectSerializer.Deserialize(dictPath, typeof (LocalDictionaryRecords));
            // A record having both columns gets its CACCEXT value replaced by its CACCOUNT value;
            // a record missing either column is left as read.
            for (int i = 0; i < dict.Records.Count; i++)
            {
                LocalDictionaryRecord currRecord = dict.Records[i];
                if (currRecord.Columns.IndexOf(CACCOUNT_FIELD) >= 0 &&
                    currRecord.Columns.IndexOf(CACCEXT_FIELD) >= 0)
                {
                    currRecord.Values[currRecord.Columns.IndexOf(CACCEXT_FIELD)] = currRecord.GetValue(CACCOUNT_FIELD);
                }
            }

            ClientLogger.Debug(string.Format("Загрузили локальный справочник [{0}] c {1} записями", dictionaryCode,
                                             dict.Records.Count));

            return dict;
        }
        /// <summary>
        /// Deletes any existing file and then serializes Records to the path built from the stored
        /// code. A failure in either step is logged and shown in an error box instead of being
        /// thrown, so the method returns normally in both cases.
        /// </summary>
        public void Save()
        {
            string dictPath = GetLocalDictionaryPath(m_dictionaryCode);

            ClientLogger.Debug(string.Format("Сохраняем локальный справочник [{0}], записей [{1}]", m_dictionaryCode,
                                             Records.Count));
            try
            {
                if (File.Exists(dictPath))
                {
                    File.Delete(dictPath);
                }
                ObjectSerializer.Serialize(dictPath, Records);
            }
            catch (Exception ex)
            {
                ClientLogger.Error(string.Format("Ошибка при сериализации локального справочника [{0}]", m_dictionaryCode),
                                   ex);
                MessageBox.Show("Не удалось сохранить локальный справочник.", "Ошибка", MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        public static bool Exists(string dictionaryCode)
        {
            string fileName = GetLocalDictionaryPath(dictionaryCode);
            return File.Exists(fileName);
        }

        /// <summary>
        /// Example: for code X and a BasePath of C:\App on Windows, the result is
        /// C:\App\local\DICTIONARIES\X_local.xml. The inner separators follow the platform, but the
        /// one before the file name is a literal backslash.
        /// </summary>
        private static string GetLocalDictionaryPath(string dictionaryCode)
        {
            return string.Format(@"{0}\{1}_local.xml",
                                 string.Format(@"{0}{1}local{1}DICTIONARIES", Mapper.BasePath, Path.DirectorySeparatorChar),
                                 dictionaryCode);
        }
        /// <summary>
        /// Reads a dictionary from any path and takes its code from the file name. The part of the
        /// name before its first dot must end in six characters that get dropped and must start
        /// with DICTIONARY, in any case.
        /// </summary>
        public static LocalDictionary LoadLocalDictionary(string path)
        {
            if (!File.Exists(path))
            {
                throw new ArgumentException(string.Format("Отсутствует файл {0} локального справочника", path), "path");
            }

            // Example: DICTIONARY_REGION_local.xml splits to DICTIONARY_REGION_local, and dropping
            // the last six characters removes _local, leaving DICTIONARY_REGION as the code. A
            // name part shorter than six characters makes Substring throw.
            string fileName = Path.GetFileName(path).Split('.')[0];
            fileName = fileName.Substring(0, fileName.Length - 6);
            if (!fileName.StartsWith("DICTIONARY", StringComparison.InvariantCultureIgnoreCase))
            {
                throw new ArgumentException("Указанный файл не является локальным справочником.", "path");
            }

            return GetDictionary(path, fileName);

         }

        public LocalDictionaryRecords Records { get; private set; }
    }
    #endregion Класс "Локальный справочник".

}
