using System.Windows.Forms;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.Classes;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Схема документа-изображения
    /// </summary>
    public class PrimaryDocumentSchema : DocumentSchema
    {
        /// <summary>
        /// Объектный код схемы
        /// </summary>
        public const string PRIMARY_SCHEMA_CODE = "DOCUMENT_MODE_PRIMARY_IMAGE";

        /// <summary>
        /// Признак контроля ссылок
        /// </summary>
        public override bool UseLongLink
        {
            // Always false for this schema, whatever the base class returns.
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Always false for this schema, so the control step is not skipped.
        /// </summary>
        public override bool SkipControl
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Родительский код документа
        /// </summary>
        public string ParentCode { get; set; } = "";

        /// <summary>
        /// Конструктор схемы.
        /// </summary>
        public PrimaryDocumentSchema()
            : base(PRIMARY_SCHEMA_CODE)
        {
        }
    }
}
