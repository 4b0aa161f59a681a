using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Схема локального документа состояния (объектный код LOCAL_STATE_OBJECT). В отличие от
    /// BoSchema, модель не строится на клиенте: схема загружается, как у любого документа, по коду.
    /// </summary>
    public class StateSchema : DocumentSchema
    {
        public const string STATE_OBJECT_CODE = "LOCAL_STATE_OBJECT";

        /// <summary>Библиотека документа состояния (LsDocument) в папке запуска программы.</summary>
        public const string DOCUMENT_CLASSES_FILE = "SmartBudget.DocumentClasses.dll";

        public StateSchema() : base(STATE_OBJECT_CODE)
        {
        }

        /// <summary>
        /// Окно документа состояния лицевого счета (FormLsDocument над LsDocument) из библиотеки
        /// SmartBudget.DocumentClasses.dll папки запуска, загружаемой как сборки плагинов.
        /// </summary>
        public Form CreateForm(string link, IDocumentList docList)
        {
            Assembly assembly = Assembly.LoadFrom(Path.Combine(Application.StartupPath, DOCUMENT_CLASSES_FILE));
            Type formType = assembly.GetType("VALSANO.Web.SmartBudget.DocumentClasses.FormLsDocument", true);
            return (Form)Activator.CreateInstance(formType, this, link, docList);
        }
    }
}
