/*
 * Wraps an LsDocument in the base document window and wires its events so that pressing the
 * document button first pulls the edited values into the document and then evaluates the state.
 * Each evaluation result, ordinary or new recalculation, is bound into a grid placed on the "tab1"
 * page. On load, a toolbar with a recalculation command and an Excel export is put under the
 * document's anchor point, with the grid below it filling the rest of the page. Binding errors are
 * logged and not passed on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using VALSANO.Web.SmartBudget.Forms;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.PelneNo;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Окно документа состояния лицевого счета (LsDocument, объект LOCAL_STATE_OBJECT): документ в
    /// окне FormDocument, под его контролами - грид состояния и команды "Новый перерасчет" и
    /// "В Excel". Кнопка документа вычисляет состояние с учетом введенных значений.
    /// Создается StateSchema.CreateForm (окно списка) из этой библиотеки рядом с программой.
    /// </summary>
    public class FormLsDocument : FormDocument
    {
        private readonly LsDocument m_lsDoc;
        private readonly UltraGrid m_grid = new UltraGrid { Name = "stateGrid" };
        private readonly ToolStrip m_tools = new ToolStrip { Name = "stateTools", Dock = DockStyle.None, GripStyle = ToolStripGripStyle.Hidden };

        /// <summary>
        /// An empty link opens the document with link "0".
        /// </summary>
        public FormLsDocument(IDocumentSchema schema, string link, IDocumentList docList)
            : this(new LsDocument(schema, Misc.IsStringEmpty(link) ? "0" : link))
        {
        }

        private FormLsDocument(LsDocument doc) : base(doc)
        {
            m_lsDoc = doc;
            Load += FormLsDocument_Load;
            // UpdateData is hooked to the before-event so that EvaluateState works on the values
            // currently typed into the form.
            doc.BeforeButtonAction += (s, e) => doc.UpdateData();
            doc.ButtonAction += (s, e) => doc.EvaluateState();
            doc.AfterEvaluateState += (s, e) => Bind(doc.BindGrid);
            doc.AfterEvaluateNewState += (s, e) => Bind(doc.BindGridNew);
        }

        public LsDocument Document { get { return m_lsDoc; } }

        public UltraGrid StateGrid { get { return m_grid; } }

        private void FormLsDocument_Load(object sender, EventArgs e)
        {
            // Needs a control named "tab1" somewhere in the form; if there is none, indexing the
            // empty Find result throws.
            Control page = Controls.Find("tab1", true)[0];
            Point anchor = m_lsDoc.GetAnchorPoint();
            m_tools.Items.Add("Новый перерасчет", null, (s, a) => { m_lsDoc.UpdateData(); m_lsDoc.EvaluateNewState(); });
            m_tools.Items.Add("В Excel", null, (s, a) => m_lsDoc.ExportExcel(m_grid));
            m_tools.Location = new Point(anchor.X, anchor.Y + 4);
            page.Controls.Add(m_tools);
            m_grid.Location = new Point(anchor.X, m_tools.Bottom + 2);
            // Size has a floor of 400x150; e.g. a 600x300 page with anchor X 20 and grid top 60
            // gives a 580x240 grid.
            m_grid.Size = new Size(Math.Max(page.ClientSize.Width - anchor.X, 400), Math.Max(page.ClientSize.Height - m_grid.Top, 150));
            m_grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            page.Controls.Add(m_grid);
        }

        /// <summary>
        /// Catches every exception, so a failed grid refresh never escapes the document event
        /// handler that called it.
        /// </summary>
        private void Bind(Action<UltraGridBase> bind)
        {
            try
            {
                bind(m_grid);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка отображения состояния ЛС.", ex);
            }
        }
    }
}
