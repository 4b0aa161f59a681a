using System;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Элемент дерева
    /// </summary>
    public class TreeLeaf
    {
        private string m_objectCode;
        private bool m_isParent = true;

        /// <summary>
        /// Бит отвечающий за "узловость" элемента
        /// </summary>
        public bool IsParent
        {
            get { return m_isParent; }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="objectCode"></param>
        /// <param name="parent"></param>
        public TreeLeaf(String objectCode, String parent)
        {
            m_objectCode = objectCode;
            // Only the exact string "1" marks a node; null, "0" or any other text makes the leaf a
            // non-parent.
            m_isParent = (parent == "1");
        }

        /// <summary>
        /// Конструктор элемента навигатора
        /// </summary>
        /// <param name="objectCode">Код объекта</param>
        /// <param name="parent">"1" для узла, у которого есть дочерние элементы</param>
        /// <param name="key">Ключ (LINK) узла</param>
        public TreeLeaf(String objectCode, String parent, String key) : this(objectCode, parent)
        {
            m_key = key;
        }

        private string m_key;

        /// <summary>
        /// Ключ (LINK) узла навигатора
        /// </summary>
        public string Key
        {
            get { return m_key; }
        }

        /// <summary>
        /// Строковое представление
        /// </summary>
        public override string ToString()
        {
            // Returns an empty string rather than null so the leaf can be shown as tree text.
            return m_objectCode != null ? m_objectCode : "";
        }

    } // class TreeLeaf
} // namespace VALSANO.Web.SmartBudget.Classes
