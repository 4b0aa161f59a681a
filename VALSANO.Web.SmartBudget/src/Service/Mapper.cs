/*
 * Computes the folders and file paths where the client keeps its data under the user's
 * application-data directory, and clears parts of that cache. Paths nest as BasePath (the APPDATA
 * folder plus SBD), then a cache folder per database and user, then named subfolders. Every
 * subfolder property goes through DirPath, which creates the folder when it is missing, so just
 * reading those properties touches the disk. GetObjectPath picks a folder by the object's type and
 * names the file after its save id. The layout helpers build paths under the Layouts folder.
 */
using System;
using System.Collections.Generic;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;


/* Описание мест сохранения объектов
 * Mapper служит для определения полного пути данных для сохранения 
 * и загрузки классов SmartBudget
 * BASE Path - корневой путь сохранения файлов
 *      данные о пользоаптеле и базе
 * CommonDataPath - директория для сохранения/загрузки 
 * 
 * присущих всему клиенту данных
 */

namespace VALSANO.Web.SmartBudget.Service
{
    /// <summary>
    /// Сопоставление объекта приложения к пути сохранения на диске
    /// </summary>
    public static class Mapper
    {
        #region Базовая директория клиента

        public static string BasePath
        {
            get
            {
                // Joins the APPDATA value and SBD with the platform separator. For example,
                // C:\Data gives C:\Data\SBD.
                return string.Format("{0}{1}SBD",
                                     Environment.GetEnvironmentVariable("APPDATA"),
                                     System.IO.Path.DirectorySeparatorChar
                    );
            }
        }

        public static string CommonDataPath
        {
            // Unlike the user cache subfolders, this path and the backups path are only composed,
            // not created.
            get { return string.Format("{0}{1}local", BasePath, System.IO.Path.DirectorySeparatorChar); }
        }

        #region Бэкапы

        public static string BackupsPath
        {
            get { return string.Format("{0}{1}__backups", BasePath, System.IO.Path.DirectorySeparatorChar); }
        }
        
        #endregion
        #endregion

        #region Пользовательский кэш

        /// <summary>
        /// Путь к папке с пользовательским кэшем.
        /// /SBD/database/username/
        /// </summary>
        public static string UserCachePath
        {
            get
            {
                return string.Format("{0}{3}{1}{3}{2}",
                                     BasePath,
                                     SmartClientSettings.DataBase,
                                     SmartClientSettings.UserName,
                                     System.IO.Path.DirectorySeparatorChar
                    );
            }
        }

        /// <summary>
        /// Appends path to the user cache folder and creates the result, including missing parent
        /// folders, when it does not exist; CreateDirectory does nothing for an existing folder.
        /// The argument may contain separators, as LayoutPath(string) uses.
        /// </summary>
        public static string DirPath(string path)
        {
            string s = string.Format("{0}{1}{2}", UserCachePath, System.IO.Path.DirectorySeparatorChar, path);
            if (!System.IO.Directory.Exists(s))
                System.IO.Directory.CreateDirectory(s);
            return s;
        }

        /// <summary>
        /// Папка со схемами пользователя.
        /// User Cache/Schemes.
        /// </summary>
        public static string SchemesPath
        {
            get { return DirPath("Schemes"); }
        }

        /// <summary>
        /// Папка с локальными документами пользователя.
        /// User Cache/LOCALDOCS.
        /// </summary>
        public static string LocalDocsPath
        {
            get { return DirPath("LOCALDOCS"); }
        }
        /// <summary>
        /// Папка словарей
        /// </summary>
        public static string DictionariesPath
        {
            get { return DirPath("DICTIONARIES"); }
        }
        public static string ToolbarsPath
        {
            get { return DirPath("TOOLBARS"); }
        }
        /// <summary>
        /// Папка с Layout.
        /// User Cache/Layouts.
        /// </summary>
        public static string LayoutsPath
        {
            get { return DirPath("Layouts"); }
        }

        /// <summary>
        /// Папка с протоколами построения по группировкам репортов.
        /// User Cache/PROTOCOLS.
        /// </summary>
        public static string ProtocolsPath
        {
            get { return DirPath("PROTOCOLS"); }
        }

        /// <summary>
        /// Папка для сохранения репортов
        /// </summary>
        public static string ReportsPath
        {
            get { return DirPath("Reps"); }
        }

        public static string RepGenPath
        {
            get { return DirPath("RepGens"); }
        }

        /// <summary>
        /// Папка для сохранения/загрузки файлов с доп. информацией
        /// </summary>
        public static string AdditionalEntriesPath
        {
            get { return DirPath("ADDITIONAL_DATA"); }
        }

        /// <summary>
        /// Папка для сохранения/загрузки dbf
        /// </summary>
        public static string DBFPath
        {
            get { return DirPath("DBF"); }
        }

        /// <summary>
        /// Путь к временной папке Temporary в пределах UserCachePath
        /// </summary>
        public static string TemporaryPath
        {
            get { return DirPath("Temporary"); }
        }

        public static string GetObjectPath(ICacheable obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj", "Не инициализирован объект.");
            // Objects without a save id have no file, so an empty string is returned before any
            // folder is created.
            string header = obj.GetSaveId();
            if (Misc.IsStringEmpty(header))
                return string.Empty;
            // The .BASE folder is the fallback and is created even when a type check below
            // replaces it.
            string path = DirPath(".BASE");

            // The checks run in order and do not stop at a match, so the last matching type
            // decides. For example, an object that is both IDocument and IDictionary is stored in
            // DICTIONARIES.
            if (obj is IDocumentSchema)
                path = SchemesPath;
            if (obj is IDocument)
                path = LocalDocsPath;
            if (obj is Classes.ToolBarManager)
                path = ToolbarsPath;
            if (obj is IDictionary)
                path = DictionariesPath;
            if (obj is IDocumentList)
            {
                if (obj is IPrimaryDocumentList)
                    path = DirPath("PrimDoclists");
                else 
                    path = DirPath("Doclists");
            }
                
            // These objects are stored directly in the user cache folder rather than in a
            // subfolder.
            if (obj is PersonalAccount)
                path = UserCachePath;
            if (obj is DateManager)
                path = UserCachePath;
            if (obj is NavigatorTree)
                path = UserCachePath;
            if (obj is ComplexData)
                path = UserCachePath;
// Слегка коряво, но пока нет в других местах где можно сохранить схему
            if (obj is BudgetClassificationSchema)
                path = SchemesPath;

            // Example: an IDocument with save id D1 maps to UserCachePath\LOCALDOCS\D1.xml.
            return String.Format("{0}{1}{2}.xml", path, System.IO.Path.DirectorySeparatorChar, header);
        }

        /// <summary>
        /// Получить путь к файлу Layout для класса-хозяина Layout
        /// </summary>
        public static string GetLayoutPath(ILayout obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj", "Невозможно сохранить Layout объекта null");
            // Both the folder and the save code must be non-empty; otherwise ArgumentException is
            // thrown before any path is built.
            if (Misc.IsStringEmpty(obj.GetObjFolder()) || Misc.IsStringEmpty(obj.GetSaveCode()))
                throw new ArgumentException("Не указан код или папка сохранения Layout", "obj");
            string folderName = obj.GetObjFolder();
            string code = obj.GetSaveCode();
            // Only the Layouts folder is created. The folderName subfolder is only composed, not
            // created.
            return String.Format("{0}{3}{1}{3}{2}.xml", 
                DirPath("Layouts"), folderName, code, System.IO.Path.DirectorySeparatorChar);
        }
        /// <summary>
        /// Папка Layout объекта: User Cache/Layouts/code (создается при обращении).
        /// </summary>
        public static string LayoutPath(string code)
        {
            // Creates Layouts\code, making both levels if they are missing, and returns the folder
            // path.
            return DirPath(String.Format("Layouts{0}{1}", System.IO.Path.DirectorySeparatorChar, code));
        }

        /// <summary>
        /// Папка для сохранения репортов
        /// </summary>
        public static string RepPath()
        {
            return ReportsPath;
        }

        private static string LayoutDir(string folderName)
        {
            return String.Format("{0}{1}{2}", LayoutsPath, System.IO.Path.DirectorySeparatorChar, folderName);
        }
        /// <summary>
        /// Returns a file path. Only the Layouts folder is created, through LayoutsPath; the
        /// folderName subfolder is not.
        /// </summary>
        private static string LayoutPath(string folderName, string code)
        {
            return String.Format("{0}{1}{2}.xml", LayoutDir(folderName), System.IO.Path.DirectorySeparatorChar, code);
        }

        /// <summary>
        /// Получить путь к файлу Layout для грида
        /// </summary>
        public static string GetGridLayoutPath(string gridCode)
        {
            if (Misc.IsStringEmpty(gridCode))
                throw new ArgumentException("Не указан код грида для Layout", "gridCode");
            // Example: grid code G1 maps to Layouts\G1\grid_view_G1.xml.
            return 
                LayoutPath(gridCode,String.Format("grid_view_{0}", gridCode));
        }

        /// <summary>
        /// Очистить папку протоколов
        /// </summary>
        public static void ClearProtocolsDirectory()
        {
            if (!System.IO.Directory.Exists(ProtocolsPath)) return;
            System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(ProtocolsPath);
            System.IO.FileInfo[] protocols = info.GetFiles();
            // Only top-level files are removed and subfolders are kept. A file that cannot be
            // deleted is logged, and the loop goes on with the rest.
            foreach (System.IO.FileInfo fil in protocols)
            {
                try
                {
                    fil.Delete();
                }
                catch (Exception e)
                {
                    ClientLogger.Error(String.Format("Не удалось удалить файл {0}", fil.FullName), e);
                    // continue
                }
            }
        }

        public static void ClearUserCache(bool leaveLocalDocs)
        {
            if (!System.IO.Directory.Exists(UserCachePath)) return;
            System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(UserCachePath);
            string[] dirs = System.IO.Directory.GetDirectories(UserCachePath);
            foreach (string dir in dirs)
            {
                // With leaveLocalDocs true, the LOCALDOCS folder (compared without regard to case)
                // is kept. Every other subfolder is deleted with its contents, and failures are
                // logged and skipped.
                if (!leaveLocalDocs || !dir.Equals(LocalDocsPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    try
                    {
                        System.IO.Directory.Delete(dir, true);
                    }
                    catch (Exception e)
                    {
                        ClientLogger.Error(String.Format("Не удалось удалить директорию {0}", dir), e);
                        // continue
                    }
                }
            }

            // After the folders, loose files directly in the user cache folder are deleted the
            // same way.
            System.IO.FileInfo[] files = info.GetFiles();
            foreach (System.IO.FileInfo fil in files)
            {
                try
                {
                    fil.Delete();
                }
                catch(Exception e)
                {
                    ClientLogger.Error(String.Format("Не удалось удалить файл {0}",fil.FullName),e);
                    // continue
                }
            }
        }
        #endregion

    }
}
