using System;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.DocumentClasses;
using ClientLogger = VALSANO.Web.SmartBudget.PelneNo.ClientLogger;

namespace VALSANO.Web.SmartBudget.Forms
{
    /// <summary>
    /// Окно атрибутов поиска документов: таблица условий документа поиска (SearchDocumentView)
    /// и флажки признаков справа от неё. OK подтверждает условия, введенные в таблицу.
    /// </summary>
    public partial class FormSearch : Form
    {
        private readonly SearchDocument m_document;

        public FormSearch(SearchDocument document)
        {
            if (document == null)
                throw new ArgumentNullException("document", "Не инициализирован документ поиска");
            InitializeComponent();
            m_document = document;
        }

        private void FormSearch_Load(object sender, EventArgs e)
        {
            try
            {
                m_document.Draw(ultraGrid, false);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка отображения атрибутов поиска. ", ex);
                MessageBox.Show("Не удалось отобразить атрибуты поиска.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = DialogResult.Cancel;
            }
        }

        private void ubOK_Click(object sender, EventArgs e)
        {
            // Значение редактируемой ячейки попадает в документ до закрытия окна
            m_document.UpdateData();
            DialogResult = DialogResult.OK;
        }
    }
}
