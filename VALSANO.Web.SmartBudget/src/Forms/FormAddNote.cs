/*
 * Dialog for editing one record of the note dictionary. On load it builds a caption and text box
 * pair in a two-column table for each field in m_fields that rowData contains, with a length cap
 * taken from IDictionary.GetMaxLength when that is positive. OK copies the boxes' text into
 * Result, and every close saves the window bounds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.Classes;
using ClientLogger = VALSANO.Web.SmartBudget.PelneNo.ClientLogger;

namespace VALSANO.Web.SmartBudget.Forms
{
    /// <summary>
    /// Добавление и редактирование записи локального справочника примечаний распоряжения.
    /// Как в FormAddBank, показываются только известные поля справочника, под их заголовками, и
    /// лишь те, что есть в строке; OK возвращает их значения в Result.
    /// </summary>
    public class FormAddNote : BoundsStorableForm
    {
        /// <summary>
        /// Rows are pairs of column name and caption; there is one field now.
        /// </summary>
        private static readonly string[,] m_fields = { { "NOTE", "Примечание" } };

        private readonly Dictionary<string, object> m_rowData;
        private readonly Interfaces.IDictionary m_info;
        private readonly Dictionary<string, TextBox> m_editors = new Dictionary<string, TextBox>();

        private TableLayoutPanel tableFields;
        private Button ubOK;
        private Button ubCancel;

        /// <summary>
        /// null, пока не нажата кнопка OK; затем - текст каждого поля строки
        /// </summary>
        public Dictionary<string, object> Result { get; private set; }

        public FormAddNote(Dictionary<string, object> rowData, Interfaces.IDictionary info)
        {
            // rowData is required; info may be null, and then no length limits are applied.
            if (rowData == null) throw new ArgumentNullException("rowData", "Не указан ряд для редактирования");
            InitializeComponent();
            m_rowData = rowData;
            m_info = info;
            LoadPosition();
        }

        private void FormAddNote_Load(object sender, EventArgs e)
        {
            ClientLogger.Debug("Открываем форму добавления локальной записи примечания");
            for (int i = 0; i < m_fields.GetLength(0); i++)
            {
                string field = m_fields[i, 0];
                // Missing columns are logged and skipped, so the form may show no editors at all.
                if (!m_rowData.ContainsKey(field))
                {
                    ClientLogger.Error(String.Format("Не найден столбец {0}.", field));
                    continue;
                }
                var label = new Label { Text = m_fields[i, 1], AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Top, Margin = new Padding(3, 6, 3, 3) };
                // Convert.ToString turns null or DBNull into empty text.
                var editor = new TextBox { Text = Convert.ToString(m_rowData[field]), Dock = DockStyle.Fill };
                // Zero or negative lengths leave the text box's default limit.
                if (m_info != null && m_info.GetMaxLength(field) > 0)
                    editor.MaxLength = m_info.GetMaxLength(field);
                tableFields.Controls.Add(label);
                tableFields.Controls.Add(editor);
                m_editors[field] = editor;
            }
        }

        private void ubOK_Click(object sender, EventArgs e)
        {
            // Result holds strings even where the source values were not strings, and only fields
            // that got an editor.
            Result = new Dictionary<string, object>();
            foreach (KeyValuePair<string, TextBox> pair in m_editors)
                Result[pair.Key] = pair.Value.Text;
        }

        private void FormAddNote_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, Cancel included.
            SaveBounds();
        }

        private void InitializeComponent()
        {
            this.tableFields = new TableLayoutPanel();
            this.ubOK = new Button();
            this.ubCancel = new Button();
            this.SuspendLayout();
            // 
            // tableFields
            // 
            this.tableFields.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.tableFields.AutoScroll = true;
            this.tableFields.ColumnCount = 2;
            this.tableFields.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.AutoSize));
            this.tableFields.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 100F));
            this.tableFields.Location = new Point(8, 8);
            this.tableFields.Name = "tableFields";
            this.tableFields.Size = new Size(416, 216);
            // 
            // ubOK
            // 
            this.ubOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.ubOK.DialogResult = DialogResult.OK;
            this.ubOK.Location = new Point(256, 232);
            this.ubOK.Name = "ubOK";
            this.ubOK.Size = new Size(80, 24);
            this.ubOK.Text = "OK";
            this.ubOK.Click += new EventHandler(this.ubOK_Click);
            // 
            // ubCancel
            // 
            this.ubCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.ubCancel.DialogResult = DialogResult.Cancel;
            this.ubCancel.Location = new Point(344, 232);
            this.ubCancel.Name = "ubCancel";
            this.ubCancel.Size = new Size(80, 24);
            this.ubCancel.Text = "Отмена";
            // 
            // FormAddNote
            // 
            this.AcceptButton = this.ubOK;
            this.CancelButton = this.ubCancel;
            this.ClientSize = new Size(432, 264);
            this.Controls.Add(this.tableFields);
            this.Controls.Add(this.ubOK);
            this.Controls.Add(this.ubCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAddNote";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Примечание";
            this.Load += new EventHandler(this.FormAddNote_Load);
            this.FormClosing += new FormClosingEventHandler(this.FormAddNote_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
