/*
 * Keeps the navigator's rows in a DataTable and turns them into an Infragistics UltraTree. The
 * table is filled either from a cache through LoadCached or from the service through
 * GetFromWebService, and BuildTree only works after one of them has run. Rows link to each other
 * through LINK (the node's own key) and LINK_SELF (its parent's key), and a row with a null
 * LINK_SELF is a root. Instances come only from GetNewTreeManager, and LoadResult keeps the
 * outcome of the last load.
 */
using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;
using PelneNo.Services;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Управление деревом навигаторов
    /// </summary>
    public  sealed class TreeManager: Interfaces.IManagableObject, ICacheable, IGetable, ILoadResult
    {
        /// <summary>
        /// Set only by LoadCached or GetFromWebService. While it is null, BuildTree logs a message
        /// and builds nothing.
        /// </summary>
        private DataTable m_navigatorNodes = null;
        /// <summary>
        /// Copied from SmartClientSettings.ForceNavigator when the instance is created, and exposed
        /// read-only through IsDownloadForced.
        /// </summary>
        private bool m_forceDownload = false;
        private bool m_isCacheable = true;
        
        /// <summary>
        /// Kept private so that every instance goes through GetNewTreeManager, which sets the
        /// force-download flag.
        /// </summary>
        private TreeManager()
        { }

        public static TreeManager GetNewTreeManager()
        {
            TreeManager tm = new TreeManager();
            tm.m_forceDownload = SmartClientSettings.ForceNavigator;
            return tm;
        }
        /// <summary>
        /// Загружает навигатор
        /// </summary>
        /// <param name="utNavigator">Где строить</param>
        public void BuildTree(UltraTree utNavigator)
        {
            if (this.m_navigatorNodes == null)
            {
                ClientLogger.Debug("Данные навигатора не инициализированы, дерево не строем.");
                return;
            }
            ClientLogger.Debug("Строим дерево навигатора.");
            try
            {
                // A null node and a null key select the root rows and add them directly to the
                // control. Any exception from the recursion, including the ArgumentNullException
                // for a missing tree, is logged here and not passed on, so the tree can be left
                // half built.
                BuildTree(null, null, utNavigator);
                ClientLogger.Debug("Дерево построено.");
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка построения дерева.", ex);
            }
        }
        /// <summary>
        /// Построение дерева
        /// </summary>
        /// <param name="currentNode">Узел, в который добавляются дочерние ветви</param>
        /// <param name="parentKey">Ключ родительского узла</param>
        /// <param name="utNavigator">Где строить</param>
        public void BuildTree(UltraTreeNode currentNode, string parentKey, UltraTree utNavigator)
        {
            if (utNavigator == null)
                throw new ArgumentNullException("utNavigator", "Не задано дерево.");

            //отбираем все записи где LINK_SELF равно parentKey
            string condition = "LINK_SELF is null";
            // With a key the filter matches the children of that parent, and single quotes are
            // doubled so the key stays a valid DataTable literal: the key a'b becomes LINK_SELF =
            // 'a''b'. An empty key keeps the root filter.
            if (!Misc.IsStringEmpty(parentKey))
                condition = string.Format("LINK_SELF = '{0}'", parentKey.Replace("'", "''"));
            DataRow[] childRows = m_navigatorNodes.Select(condition);

            //собираем для них узлы и добавляем в текущий
            UltraTreeNode newNode = null;
            foreach (DataRow row in childRows)
            {
                newNode = new UltraTreeNode(row["LINK"].ToString(), row["NAME"].ToString());
                //картинка
                SetNodeImage(newNode, row);

                //добавляем дочерние ветви
                BuildTree(newNode, row["LINK"].ToString(), utNavigator);
                //tag: "1" for a node that has child rows, known once they are added
                newNode.Tag = new TreeLeaf(row["OBJ_CODE"].ToString(), newNode.Nodes.Count > 0 ? "1" : "0");

                //добавляем сам узел
                if (currentNode == null)
                    utNavigator.Nodes.Add(newNode);
                else
                    currentNode.Nodes.Add(newNode);
            }//for
        }

        private static void SetNodeImage(UltraTreeNode tn, DataRow row)
        {
            try
            {
                // Both names are trimmed and lowercased before ".png" is added, so " Folder "
                // loads "folder.png". The expanded image is looked at only when a normal image is
                // set.
                string image_n = row["IMAGE_N"].ToString().Trim().ToLower();
                string image_exp = row["IMAGE_NEXP"].ToString().Trim().ToLower();
                if (Misc.IsStringEmpty(image_n))
                    return;//не задано не чего

                Image img = AssemblyHandler.GetImageFromAssembly(Assembly.GetExecutingAssembly(), image_n + ".png");
                tn.Override.NodeAppearance.Image = img;
                if (!Misc.IsStringEmpty(image_exp))
                {
                    img = AssemblyHandler.GetImageFromAssembly(Assembly.GetExecutingAssembly(), image_exp + ".png");
                    tn.Override.ExpandedNodeAppearance.Image = img;
                }
            }
            catch (Exception ex)
            {
                // A failed image load shows a dialog and is logged, but it does not stop building
                // the tree. The node keeps any image that was already set on it.
                MessageBox.Show(string.Format("Ошибка установки изображения узлу дерева.\r\n{0}", ex.Message),
                                 "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ClientLogger.Error("Ошибка установки изображения для узла дерева.", ex);
            }
        }

        #region - IManagableObject -
        public Type[] GetSerializeTypes()
        {
            // Lists the single type the cached navigator data is made of, a DataTable.
            Type[] st = new Type[1];
            st[0] = typeof(DataTable);

            return st;
        }
        public string GetSaveId()
        {
            // The fixed identifier returned for saving this object's data.
            return "navigator";
        }
               
        public object LoadCached(object data)
        {
            ClientLogger.Debug("Пытаемся загрузить дерево НАВИГАТОРА из кэша .");

            try
            {
                // A value that is not a DataTable throws InvalidCastException, which is logged and
                // rethrown. A null value passes the cast.
                m_navigatorNodes = (DataTable)data;
                
                ClientLogger.Debug(string.Format("Дерево загружено из кэша."));
                // Records a result built with true even when the cached data turns out to be null.
                LoadResult = ServiceWrapper.GetResultObject(null, true);

                if (m_navigatorNodes == null)
                {
                    ClientLogger.Warn(string.Format("Дерево загружено, но пустое, возвращаем null."));
                    return null;
                }
                else
                    return m_navigatorNodes;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка при загрузке дерева из кэша, возвращаем null.", ex);
                throw;
            }
        }

        public ServerResult LoadResult
        { get; set; }

        /// <summary>
        /// Taken from the flag that GetNewTreeManager copied from the settings.
        /// </summary>
        public bool IsDownloadForced
        {
            get
            { return this.m_forceDownload; }
        }
        /// <summary>
        /// Если устанавливается в false, навигатор не сохраняется в кэше. 
        /// </summary>
        public bool IsCacheable
        {
            // Backed by a field that starts as true.
            get { return m_isCacheable; }
            set { m_isCacheable = value; }
        }
        /// <summary>
        /// Загружает навигатор через сервис
        /// </summary>
        /// <param name="service">Сервис</param>
        /// <returns>Результат запроса с данными навигатора или null</returns>
        public ServerResult GetFromWebService(SyroNix service)
        {
            ClientLogger.Debug("Пытаемся загрузить дерево НАВИГАТОРА через сервис.");

            try
            {
                // LoadResult is overwritten before it is checked, so after a failure it still
                // holds the service's failed result.
                LoadResult = service.GetNavigatorTree(SmartClientSettings.ConnectionString);
                
                // When S is false, L is written to the log and null is returned, leaving the
                // current table as it was.
                if (!LoadResult.S)
                {
                    ClientLogger.Error(string.Format("Ошибка на сервисе при получении навигатора.{0}", LoadResult.L));
                    return null;
                }

                // A successful result is cast to ServerQueryResult, whose D is expected to hold
                // the packed bytes.
                ServerQueryResult sqr = (ServerQueryResult)LoadResult;

                byte[] data = sqr.D as byte[];
                if (data == null || data.Length == 0)
                {
                    ClientLogger.Debug(string.Format("Буфер с инфой навигатора пуст, возвращаем null."));
                    return null;
                }

                // If unpacking gives null, the stored table becomes null as well, so a later
                // BuildTree does nothing.
                m_navigatorNodes = Misc.UnPackData<DataTable>(data);
                ClientLogger.Debug(string.Format("Навигатор загружен."));

                if (m_navigatorNodes == null)
                {
                    ClientLogger.Error(string.Format("Навигатор загружен, но формат некорректен, возвращаем null."));
                    return null;
                }
                
                // D is replaced with the unpacked table, so the caller gets the same DataTable
                // this object now holds instead of the raw bytes.
                sqr.D = m_navigatorNodes;
                return sqr;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка при загрузке навигатора через сервис, возвращаем null", ex);
                throw;
            }
        }
        #endregion
    }
}
