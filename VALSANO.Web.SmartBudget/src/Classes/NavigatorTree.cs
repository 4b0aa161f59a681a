/*
 * Holds the navigator's node table and turns it into an UltraTree hierarchy. The table is filled
 * either by LoadCached, from a DataTable kept under the save id "navigator", or by
 * GetFromWebService, from a packed byte buffer returned by the service. BuildTree can only succeed
 * after one of these loads has filled the table. In the table, rows point to their parent by
 * having LINK_SELF equal to the parent's LINK, and rows whose LINK_SELF is null are roots. The
 * last tree built without an exception is kept in a static field that all instances share.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Data;
using Infragistics.Win.UltraWinTree;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;
using PelneNo.Services;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Менеджер для управления деревом навигатора. Управляет загрузкой дерева, построением в TreeView.
    /// </summary>
    public sealed class NavigatorTree : Interfaces.IManagableObject
    {
        /// <summary>
        /// Node rows, read through the LINK, LINK_SELF, NAME, OBJ_CODE, IMAGE_N and IMAGE_NEXP
        /// columns. Stays null until LoadCached or GetFromWebService succeeds.
        /// </summary>
        private System.Data.DataTable m_navigatorNodes;
        /// <summary>
        /// Static, so it is shared by every NavigatorTree instance. It is assigned only after
        /// BuildTree finishes without an exception.
        /// </summary>
        private static UltraTree m_utNavigator;
        /// <summary>
        /// Copied from SmartClientSettings.ForceNavigator when the instance is created and exposed
        /// as IsDownloadForced.
        /// </summary>
        private bool m_forceDownload;

        public static UltraTree UTree { get { return m_utNavigator; } }

        /// <summary>
        /// Set to true after a service load and false after a cache load. It is left unchanged when
        /// either load returns null.
        /// </summary>
        public bool IsFromService { get; set; }

        /// <summary>
        /// private конструктор.
        /// </summary>
        private NavigatorTree() {}

        /// <summary>
        /// Возвращает новый экземпляр класса NavigatorTree.
        /// </summary>
        /// <returns>Инстанс класса NavigatorTree</returns>
        public static NavigatorTree GetNavigatorTree()
        {
            // The constructor is private, so this is the only way to create an instance, and the
            // forced-download flag is always taken from the settings here.
            NavigatorTree retVal = new NavigatorTree();
            retVal.m_forceDownload = SmartClientSettings.ForceNavigator;
            return retVal;
        }

        /// <summary>
        /// Непосредственное построение дерева в TreeView.
        /// </summary>
        /// <param name="utNavigator">Дерево, куда будет прикрепляться полученное дерево.</param>
        /// <returns>True в случае успешного выполнения. False в случае неудачного выполнения.</returns>
        public bool BuildTree(UltraTree utNavigator)
        {
            // Without this guard, Select would be called on a null table. Here the missing data is
            // logged and the method returns false instead.
            if (m_navigatorNodes == null)
            {
                ClientLogger.Error("Данные навигатора не инициализированы, дерево не строем.");
                return false;
            }

            ClientLogger.Debug("Строим дерево навигатора.");
            try
            {
                // Starts the recursion at the roots: a null parent key selects the rows whose
                // LINK_SELF is null.
                BuildTree(null, null, utNavigator);
                // If an exception is thrown, any nodes already added to utNavigator stay there,
                // and UTree keeps pointing at the previous tree.
                m_utNavigator  = utNavigator;
                ClientLogger.Debug( "Дерево навигатора построено." );
                return true;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка построения дерева. ", ex);
                return false;
            }
        }

        /// <summary>
        /// Adds every row whose LINK_SELF matches parentKey, recursing into each row before
        /// attaching it. Because of this order, every subtree is complete by the time it is added
        /// under currentNode, or directly under the control for roots.
        /// </summary>
        private void BuildTree(UltraTreeNode currentNode, string parentKey, UltraTree utNavigator)
        {
            if (utNavigator == null)
                throw new ArgumentNullException("utNavigator", "Не задано дерево.");

            // Example: a parentKey of A'B gives the filter LINK_SELF = 'A''B'. The quote is
            // doubled so that DataTable.Select reads it as part of the literal.
            string condition = "LINK_SELF is null";
            if (!Misc.IsStringEmpty(parentKey))
                condition = string.Format("LINK_SELF = '{0}'", parentKey.Replace("'", "''"));

            DataRow[] selectedRows = m_navigatorNodes.Select(condition);
            foreach (DataRow parentRow in selectedRows)
            {
                string key = parentRow["LINK"].ToString();
                // The node key is the row's LINK and the displayed text is its NAME.
                UltraTreeNode t = new UltraTreeNode(key, parentRow["NAME"].ToString());

                UltraTreeNode n = t;
                SetNodeImage(n, parentRow);
                BuildTree(n, parentRow["LINK"].ToString(), utNavigator);
                // With the children attached, "1" marks a node that has any.
                n.Tag = new TreeLeaf(parentRow["OBJ_CODE"].ToString(), n.Nodes.Count > 0 ? "1" : "0", key);
                // A null currentNode means this is the root level, so the node goes into the
                // control's own collection.
                if (currentNode == null)
                    utNavigator.Nodes.Add(n);
                else
                    currentNode.Nodes.Add(n);
            }
        }

        /// <summary>
        /// Builds resource names from the trimmed, lower-cased IMAGE_N and IMAGE_NEXP values plus
        /// ".png", and loads them from the executing assembly. For example, " Folder" becomes
        /// "folder.png". Any failure shows a message box and is logged, but it is caught here, so
        /// the tree build continues without that image.
        /// </summary>
        private static void SetNodeImage(UltraTreeNode tn, DataRow row)
        {
            try
            {
                string imageN = row["IMAGE_N"].ToString().Trim().ToLower();
                string imageExp = row["IMAGE_NEXP"].ToString().Trim().ToLower();

                // With no normal image, the expanded image is skipped as well, even if IMAGE_NEXP
                // is set.
                if (Misc.IsStringEmpty(imageN))
                    return;

                Image img = AssemblyHandler.GetImageFromAssembly( Assembly.GetExecutingAssembly() , string.Format( "{0}.png" , imageN ) );
                tn.Override.NodeAppearance.Image = img;
                if( !Misc.IsStringEmpty( imageExp ) )
                {
                    img = AssemblyHandler.GetImageFromAssembly( Assembly.GetExecutingAssembly() , string.Format( "{0}.png" , imageExp ) );
                    tn.Override.ExpandedNodeAppearance.Image = img;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ошибка установки изображения узлу дерева.\r\n{0}",
                        ex.Message), "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                ClientLogger.Error("Ошибка установки изображения для узла дерева.", ex);
            }
        }

        /// <summary>
        /// Возвращает имя метода, отвечающего за инициализацию объекта код которого был передан в метод.
        /// </summary>
        /// <param name="objCode">Код объекта, для которого необходимо осуществить поиск имени метода инициализации.</param>
        /// <returns>Имя метода инициализации формы.</returns>
        public static string GetInitMethod(string objCode)
        {
            // Asks the service for the init method of objCode. If the service can't be obtained,
            // reports an error or throws, the result is "". A payload that isn't a string comes
            // back as null from the as cast.
            try
            {
                ServerGetResult wsResult = ServiceWrapper.GetService( SmartClientSettings.ConnectionString );
                // A failure to get the service returns "" without being logged here.
                if( !wsResult.S ) return "";
                ServerQueryResult sqr = wsResult.Service.GetInitMethod( SmartClientSettings.ConnectionString , objCode );
                if( !sqr.S )
                {
                    ClientLogger.Error( string.Format( "Ошибка на сервисе, при получении метода инициализации объекта {0} : {1}" , objCode , sqr.L ) );
                    return "";
                }
                return sqr.D as string;
            }
            catch(Exception exc)
            {
                ClientLogger.Error("Ошибка получения метода инициализации объекта. ", exc);
                return "";
            }
        }

        #region IManagableObject

        /// <summary>
        /// The cache serializes the loaded data as a DataTable, which matches what LoadCached casts
        /// its argument to.
        /// </summary>
        public Type[] GetSerializeTypes()
        {
            return new Type[] { typeof(DataTable) };
        }

        public string GetSaveId()
        {
            return "navigator";
        }

        /// <summary>
        /// Casts the cached object to DataTable; data of any other type throws, and the exception
        /// is logged and rethrown. Null data returns null. LoadResult is assigned before the null
        /// check, so it is set even on that path.
        /// </summary>
        public object LoadCached( object data )
        {
            ClientLogger.Debug("Пытаемся загрузить дерево НАВИГАТОРА из кэша .");
            try
            {
                m_navigatorNodes = (DataTable) data;
                ClientLogger.Debug(string.Format("Дерево загружено из кэша."));
                LoadResult = ServiceWrapper.GetResultObject( null , true );
                if (m_navigatorNodes == null)
                {
                    ClientLogger.Warn(string.Format("Дерево загружено, но пустое, возвращаем null."));
                    return null;
                }
                IsFromService = false;
                return m_navigatorNodes;
            }
            catch (Exception exc)
            {
                ClientLogger.Error("Ошибка при загрузке дерева из кэша, возвращаем null.", exc);
                throw;
            }
        }

        public ServerResult LoadResult { get; set; }

        public bool IsDownloadForced { get { return m_forceDownload; } }

        /// <summary>
        /// Defaults to true, so the navigator is cacheable unless a caller turns this off.
        /// </summary>
        private bool m_isCacheable = true;

        public bool IsCacheable { get { return m_isCacheable; } set { m_isCacheable = value; } }

        /// <summary>
        /// Calls the service and, on success, unpacks the byte buffer into the node table. A
        /// failure flag, an empty buffer or an unpack that yields null all return null. Exceptions
        /// are logged and rethrown.
        /// </summary>
        public ServerResult GetFromWebService( SyroNix service )
        {
            ClientLogger.Debug( "Пытаемся загрузить дерево НАВИГАТОРА через сервис." );
            try
            {
                LoadResult = service.GetNavigatorTree( SmartClientSettings.ConnectionString );

                if( !LoadResult.S )
                {
                    ClientLogger.Error( string.Format( "Ошибка на сервисе при получении навигатора." +
                                                              "{0}" , LoadResult.L ) );
                    return null;
                }

                // The success result is expected to be a ServerQueryResult. Any other type makes
                // this cast throw, and the exception is handled by the catch below.
                ServerQueryResult sqr = (ServerQueryResult) LoadResult;
                byte[] buf = sqr.D as byte[];
                if (buf == null || buf.Length == 0)
                {
                    ClientLogger.Debug(string.Format("Буфер с инфой навигатора пуст, возвращаем null."));
                    return null;
                }
                m_navigatorNodes = Misc.UnPackData<DataTable>(buf);
                ClientLogger.Debug(string.Format("Навигатор загружен."));
                if (m_navigatorNodes == null)
                {
                    ClientLogger.Error(string.Format("Навигатор загружен, но формат некорректен, возвращаем null."));
                    return null;
                }
                IsFromService = true;
                // Replaces the packed bytes with the unpacked table, so the returned result
                // carries the DataTable.
                sqr.D = m_navigatorNodes;
                return sqr;
            }
            catch (Exception exc)
            {
                ClientLogger.Error("Ошибка при загрузке навигатора через сервис, возвращаем null", exc);
                throw;
            }
        }

        #endregion
    }
}
