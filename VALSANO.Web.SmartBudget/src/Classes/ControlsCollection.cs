/*
 * Builds the controls of one document from the rows of a control-definition table and keeps them
 * in m_controlsList in row order. While building, each grid and tree gets the table of the
 * document data set named by its Alias. Grid columns are gathered by ObjCode and then attached to
 * each grid with the same Alias, and all tabs are tied to one shared tab control. CountBounds then
 * feeds grid appearance, anchoring and tab layout. Draw later puts each control into its parent's
 * control or into the default container. The other members look controls up, read or write their
 * values, check required fields and relay change events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;

using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinDataSource;
using IControl = VALSANO.Web.SmartBudget.Classes.Legacy.IControl;
using IDocument = VALSANO.Web.SmartBudget.Classes.Legacy.IDocument;

namespace VALSANO.Web.SmartBudget.Classes
{
    public delegate void ControlHandler(ControlTemplate sender, ControlHandlerArgs args);

    public class ControlsCollection : IEnumerable, IEnumerator
    {
        /// <summary>
        /// Holds all built controls in table row order. It is null when the constructor got a null
        /// table, and the grid, tree and tab lists then stay null too.
        /// </summary>
        private List<IControl>  m_controlsList;
        private List<WGrid>     m_documentGridsList;
        private List<WTree>     m_documentTreeList;
        private List<WTab>      m_documentTabList;
        private IDocument       m_document;
        public List<WGrid> DocumentGridsList
        {
            get
            {
                return m_documentGridsList;
            }
            set
            {
                m_documentGridsList = value;
            }
        }
        public List<WTree> DocumentTreeList
        {
            get
            {
                return m_documentTreeList;
            }
            set
            {
                m_documentTreeList = value;
            }
        }
        public List<WTab> DocumentTabsList
        {
            get { return m_documentTabList; }
        }

        public event ControlHandler ControlChanged;

        /// <summary>
        /// Grid columns are keyed by ObjCode with the default case-sensitive comparer, while the
        /// indexer and the other lookups compare ignoring case.
        /// </summary>
        private Dictionary<string, ControlTemplate> m_allGridColumns = new Dictionary<string, ControlTemplate>();

        #region .ctor

        public IDocument Document
        {
            get { return m_document; }
            set { m_document = value; }
        }


        public Dictionary<string, ControlTemplate> AllGridColumns
        {
            get
            {
                return m_allGridColumns;
            }
        }

        /// <summary>
        /// rawControls gives one row per control. DocumentValues supplies the tables that grids and
        /// trees bind to, looked up by each control's Alias. A null rawControls leaves every list
        /// except AllGridColumns null.
        /// </summary>
        public ControlsCollection(System.Data.DataTable rawControls, System.Data.DataSet DocumentValues)
        {
            if (rawControls == null)
                return;

            m_controlsList = new List<IControl>(rawControls.Rows.Count);
            m_documentGridsList = new List<WGrid>();
            m_documentTreeList = new List<WTree>();
            m_documentTabList = new List<WTab>();

            foreach (System.Data.DataRow dr in rawControls.Rows)
            {
                // Rows that ControlBuilder does not turn into a ControlTemplate are logged and
                // skipped, so the list can be shorter than the table.
                ControlTemplate control = ControlBuilder.CreateControl(dr) as ControlTemplate;

                if (control == null)
                {
                    ClientLogger.Debug("Так как control == null, пропускаем");
                    continue;
                }

                m_controlsList.Add(control);

                // Dictionary.Add throws when two columns share an ObjCode with identical casing.
                if (control is WGridColumn)
                    m_allGridColumns.Add(control.ObjCode, control);

                if (control is WGrid)
                {
                    (control as WGrid).DataSource = DocumentValues.Tables[control.Alias];
                    m_documentGridsList.Add(control as WGrid);
                }
                if (control is WTree)
                {
                    (control as WTree).DataSource = DocumentValues.Tables[control.Alias];
                    m_documentTreeList.Add(control as WTree);
                }
                // The first tab gets a new UltraTabControl, and each later tab is assigned the
                // Parent of the first tab in the list. DrawTabs later places that shared control.
                if (control is WTab)
                {
                    WTab t = control as WTab;
                    if (m_documentTabList.Count == 0)
                    {
                        UltraTabControl tempTab = new UltraTabControl();
                        t.Assign(tempTab);
                    }
                    else
                    {
                        t.Assign(m_documentTabList[0].Parent);
                    }
                    m_documentTabList.Add(t);
                }

                // Every kept control is initialised, and its Changed event is routed through
                // OnControlChanged to this collection's ControlChanged.
                control.InitControl();
                control.Changed += new ControlHandler(OnControlChanged);
            }

            // Columns are attached only after all rows have been read, so a column row may come
            // before its grid. Matching is by Alias, ignoring case, and a column is added to every
            // grid whose Alias it matches.
            foreach (WGrid g in m_documentGridsList)
            {
                foreach (WGridColumn x in m_allGridColumns.Values)
                {
                    if (g.Alias.Equals(x.Alias, StringComparison.InvariantCultureIgnoreCase))
                    {
                        x.BindWGrid(g);
                        g.Columns.Add(x.ObjCode, x as IControl);
                    }
                }
            }
            // Both steps call CountBounds, which reads the position of every built control, so
            // they run only after the loop has created all of them.
            SetGridsParams();
            SetTabsParams();
        }
        #endregion

        /// <summary>
        /// An empty parentCode means the default container. Otherwise the control whose ObjCode
        /// equals parentCode supplies its ThisControl. An unknown parent code gives null, and Draw
        /// then skips that control.
        /// </summary>
        private Control DetermineContainer(Control defaultContainer, string parentCode)
        {
            if(Misc.IsStringEmpty(parentCode))
                return defaultContainer;
            ControlTemplate ct = this[parentCode];
            if (ct != null)
                return ct.ThisControl;
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Positions and sizes the shared tab control from the first tab's Left, Top, Width and
        /// Height, then adds it to the container. With no tabs nothing happens.
        /// </summary>
        private void DrawTabs(Control container)
        {
            if(m_documentTabList != null && m_documentTabList.Count > 0)
            {
                UltraTabControl tabControl = m_documentTabList[0].Parent;
                tabControl.Location = new System.Drawing.Point(m_documentTabList[0].Left, m_documentTabList[0].Top);
                tabControl.Size = new System.Drawing.Size(m_documentTabList[0].Width, m_documentTabList[0].Height);
                container.Controls.Add(tabControl);
            }
        }

        /// <summary>
        /// Gives the box around every control except grid columns, widened by the shared tab
        /// control when tabs exist. Left and top start at 0 and only decrease, so a control at Left
        /// 20, Top 30 still gives a box that starts at 0,0. Right and bottom grow to the largest
        /// edge found.
        /// </summary>
        private System.Drawing.Rectangle CountBounds()
        {
            int r = 0, l = 0, t = 0, b = 0;
            foreach (ControlTemplate ct in this)
            {
                if(ct is WGridColumn)
                    continue;
                if (l > ct.ThisControl.Left)
                    l = ct.ThisControl.Left;
                if (r < ct.ThisControl.Right)
                    r = ct.ThisControl.Right;
                if (t > ct.ThisControl.Top)
                    t = ct.ThisControl.Top;
                if (b < ct.ThisControl.Bottom)
                    b = ct.ThisControl.Bottom;
            }
            if(DocumentTabsList.Count > 0)
            {
                if (r < DocumentTabsList[0].Parent.Right)
                    r = DocumentTabsList[0].Parent.Right;
                if (l > DocumentTabsList[0].Parent.Left)
                    l = DocumentTabsList[0].Parent.Left;
                if (t > DocumentTabsList[0].Parent.Top)
                    t = DocumentTabsList[0].Parent.Top;
                if (b < DocumentTabsList[0].Parent.Bottom)
                    b = DocumentTabsList[0].Parent.Bottom;
            }
            return new System.Drawing.Rectangle(l, t, r - l, b - t);
        }

        /// <summary>
        /// Adds a 10-pixel margin to the right and bottom edges. For example, bounds ending at x
        /// 400 and y 250 give a container 410 wide and 260 high.
        /// </summary>
        public void ResizeContainer(System.Windows.Forms.Control container)
        {
            System.Drawing.Rectangle R = CountBounds();
            container.Width = R.Left + R.Width + 10;
            container.Height = R.Top + R.Height + 10;
        }

        /// <summary>
        /// This overload also sets the global Infragistics Office 2007 colour scheme to Black
        /// before drawing, and it passes the tooltip manager to each control.
        /// </summary>
        public void Draw(Control defaultContainer, UltraToolTipManager uttm)
        {
            Infragistics.Win.Office2007ColorTable.ColorScheme =
                Infragistics.Win.Office2007ColorScheme.Black;
            
            DrawTabs(defaultContainer);

            foreach (IControl obj in m_controlsList)
            {
                // A control whose parent code names no known control is neither drawn nor given
                // DocumentControls.
                Control container = DetermineContainer(defaultContainer, obj.ParentCode);
                if (container != null)
                {
                    obj.Draw(container, uttm);
                    obj.DocumentControls = this;
                }
            }
        }
        public void Draw(Control defaultContainer)
        {
            DrawTabs(defaultContainer);

            foreach (IControl obj in m_controlsList)
            {
                Control container = DetermineContainer(defaultContainer, obj.ParentCode);
                if (container != null)
                {
                    obj.Draw(container);
                    obj.DocumentControls = this;
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid anchors in two passes. The first grid marked HorizontalResizeable
        /// stretches left and right, and the first VerticalResizeable grid stretches top and
        /// bottom. A grid that shares the stretching grid's ParentCode and lies beside it is
        /// anchored to the far side from that grid. Every other grid is anchored to the left and
        /// top.
        /// </summary>
        private void SetGridsAnchors()
        {
            //  сброс
            foreach (WGrid g in m_documentGridsList)
            {
                // Anchors are reset first because the vertical pass adds flags with |= onto
                // whatever the horizontal pass set.
                g.ThisControl.Anchor = AnchorStyles.None;
            }
            //  выравнивание по ширине
            WGrid HResizeGrid = null;
            foreach (WGrid g in m_documentGridsList)
            {
                if (g.HorizontalResizeable)
                {
                    HResizeGrid = g;
                    g.ThisControl.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                    break;
                }
            }
            foreach (WGrid g in m_documentGridsList)
            {
                if (g == HResizeGrid)
                    continue;

                if (HResizeGrid == null || HResizeGrid.ParentCode != g.ParentCode)
                    g.ThisControl.Anchor = AnchorStyles.Left; 
                else
                {
                    if (g.ThisControl == HResizeGrid.ThisControl)
                        continue;

                    //  по уровню
                    if (((HResizeGrid.ThisControl.Top >= g.ThisControl.Top) &&
                        (HResizeGrid.ThisControl.Top <= g.ThisControl.Top + g.ThisControl.Height))
                        ||
                        ((g.ThisControl.Top <= HResizeGrid.ThisControl.Top) &&
                        (g.ThisControl.Top + g.ThisControl.Height >= HResizeGrid.ThisControl.Top)))
                    {
                        g.ThisControl.Anchor = g.ThisControl.Left < HResizeGrid.ThisControl.Left
                            ? AnchorStyles.Left
                            : AnchorStyles.Right;
                    }
                    else
                    {
                        g.ThisControl.Anchor = AnchorStyles.Left;
                    }
                }
            }
            //  выравнивание по высоте
            HResizeGrid = null;
            foreach (WGrid g in m_documentGridsList)
            {
                if (g.VerticalResizeable)
                {
                    g.ThisControl.Anchor |= AnchorStyles.Top | AnchorStyles.Bottom;
                    HResizeGrid = g;
                    break;
                }
            }
            foreach (WGrid g in m_documentGridsList)
            {
                if (g == HResizeGrid)
                    continue;

                if (HResizeGrid == null || HResizeGrid.ParentCode != g.ParentCode)
                    g.ThisControl.Anchor |= AnchorStyles.Top;
                else
                {
                    if (g.ThisControl == HResizeGrid.ThisControl)
                        continue;

                    //  по уровню
                    if (((HResizeGrid.ThisControl.Left >= g.ThisControl.Left) &&
                        (HResizeGrid.ThisControl.Left <= g.ThisControl.Left + g.ThisControl.Width))
                        ||
                        ((g.ThisControl.Left <= HResizeGrid.ThisControl.Left) &&
                        (g.ThisControl.Left + g.ThisControl.Width >= HResizeGrid.ThisControl.Left)))
                        g.ThisControl.Anchor |= g.ThisControl.Top < HResizeGrid.ThisControl.Top
                            ? AnchorStyles.Top
                            : AnchorStyles.Bottom;
                    else
                        g.ThisControl.Anchor |= AnchorStyles.Top;
                }
            }
        }

        /// <summary>
        /// With no grids nothing changes. Otherwise each grid is styled against the bounds of all
        /// controls, a lone grid is made resizable both ways, and the anchors are recomputed from
        /// the resulting flags.
        /// </summary>
        public void SetGridsParams()
        {
            if (m_documentGridsList.Count == 0)
                return;
            System.Drawing.Rectangle parentRect = CountBounds();

            foreach (WGrid g in m_documentGridsList)
            {
                g.SetGridAppearence(parentRect);
            }

            if (m_documentGridsList.Count == 1)
            {
                m_documentGridsList[0].HorizontalResizeable = true;
                m_documentGridsList[0].VerticalResizeable = true;
            }

            SetGridsAnchors();
        }

        /// <summary>
        /// Устанока табов (в коде табов могут быть высчитаны с учетом их положени
        /// </summary>
        private void SetTabsParams()
        {
            if (m_documentTabList.Count == 0)
                return;
            System.Drawing.Rectangle parentRect = CountBounds();

            // Only the first tab lays out the shared tab control, against the bounds of all
            // controls.
            m_documentTabList[0].InitParentTabControl(parentRect);
        }

        /// <summary>
        /// The lookup ignores case. A trailing _h asks for the control's Value instead of its Text:
        /// Amount_H looks up amount and returns Value.ToString(), or Text when Value is null. Date
        /// choosers always return SqlConvertibleText. An unknown code is logged and gives null.
        /// </summary>
        public string GetControlValueByObjCode(string controlObjCode)
        {
            bool isHiddenValue = false;
            controlObjCode = controlObjCode.ToLower();
            if (controlObjCode.EndsWith("_h", StringComparison.InvariantCultureIgnoreCase))
            {
                controlObjCode = controlObjCode.Substring(0, controlObjCode.Length - "_h".Length);
                isHiddenValue = true;
            }

            IControl control = this[controlObjCode];
            if (control == null)
            {
                ClientLogger.Error(String.Format("Контрол [{0}] отсутствует в коллекции", controlObjCode));
                return null;
            }

            string result = isHiddenValue && control.Value != null ? control.Value.ToString() : control.Text;
            if (control is WDateChooser)
                result = (control as WDateChooser).SqlConvertibleText;

            return result;
        }

        /// <summary>
        /// Uses the first grid with this ObjCode whose first band has the field and at least one
        /// row. The cell is read from the active row, or from the first row when none is active. If
        /// no grid qualifies, the result is null.
        /// </summary>
        public string GetValueFromGrid(string gridCode, string fieldName)
        {
            foreach (WGrid g in m_documentGridsList)
            {
                if (g.ObjCode.Equals(gridCode, StringComparison.InvariantCultureIgnoreCase))
                {
                    Infragistics.Win.UltraWinGrid.UltraGrid grid =
                        g.ThisControl as Infragistics.Win.UltraWinGrid.UltraGrid;

                    if (grid != null && grid.DisplayLayout.Bands[0].Columns.IndexOf(fieldName) != -1
                        && grid.Rows.Count >= 1)
                    {
                        Infragistics.Win.UltraWinGrid.UltraGridRow r = grid.ActiveRow == null ?
                            grid.Rows[0] : grid.ActiveRow;
                        return r.Cells[fieldName].Text;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Applies the same rule as the overload above, but only to the first grid built.
        /// </summary>
        public string GetValueFromGrid(string fieldName)
        {
            if (m_documentGridsList.Count == 0)
                return null;

            Infragistics.Win.UltraWinGrid.UltraGrid grid =
                         m_documentGridsList[0].ThisControl as Infragistics.Win.UltraWinGrid.UltraGrid;

            if (grid != null && grid.DisplayLayout.Bands[0].Columns.IndexOf(fieldName) != -1
                && grid.Rows.Count >= 1)
            {
                Infragistics.Win.UltraWinGrid.UltraGridRow r = grid.ActiveRow == null ?
                    grid.Rows[0] : grid.ActiveRow;
                return r.Cells[fieldName].Text;
            }

            return null;
        }

        /// <summary>
        /// First tries each grid whose Alias is tableCode, through SetValueToGrid with that grid's
        /// ObjCode. If no grid accepts, the value goes into the first row of the first document
        /// data table with that name that has the column and at least one row. That step needs
        /// Document to have been set. Returns false when neither path writes.
        /// </summary>
        public bool SetValueToTable(string tableCode, string fieldName, object value)
        {
            foreach (WGrid g in m_documentGridsList)
            {
                if (g.Alias.Equals(tableCode, StringComparison.InvariantCultureIgnoreCase)
                    && SetValueToGrid(g.ObjCode, fieldName, value))
                    return true;
            }

            foreach (System.Data.DataTable t in m_document.Data.Values.Tables)
            {
                if (t.TableName.Equals(tableCode, StringComparison.InvariantCultureIgnoreCase)
                    && t.Columns.Contains(fieldName)
                    && t.Rows.Count > 0)
                {
                    t.Rows[0][fieldName] = value;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Writes into the active row, or into the first row when none is active, of the first
        /// matching grid that has the field and a row. A string that Misc.IsStringEmpty reports as
        /// empty is stored as DBNull.Value.
        /// </summary>
        public bool SetValueToGrid(string gridCode, string fieldName, object value)
        {
            foreach (WGrid g in m_documentGridsList)
            {
                if (g.ObjCode.Equals(gridCode, StringComparison.InvariantCultureIgnoreCase))
                {
                    Infragistics.Win.UltraWinGrid.UltraGrid grid =
                        g.ThisControl as Infragistics.Win.UltraWinGrid.UltraGrid;

                    if (grid != null && grid.DisplayLayout.Bands[0].Columns.IndexOf(fieldName) != -1
                        && grid.Rows.Count >= 1)
                    {
                        Infragistics.Win.UltraWinGrid.UltraGridRow r = grid.ActiveRow == null ?
                            grid.Rows[0] : grid.ActiveRow;
                        if (value is string && Misc.IsStringEmpty(value))
                            value = DBNull.Value;

                        r.Cells[fieldName].Value = value;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Searches linearly by ObjCode, ignoring case. The first match wins, and null means there
        /// was no match.
        /// </summary>
        public ControlTemplate this[string key]
        {
            get
            {
                foreach (IControl c in m_controlsList)
                {
                    ControlTemplate ct = c as ControlTemplate;
                    if (ct != null && ct.ObjCode.Equals(key, StringComparison.InvariantCultureIgnoreCase))
                        return ct;
                }
                return null;
            }
        }

        public bool CheckRequiredValues(out string message)
        {
            string textMessage = "\r\n";
            message = "";
            bool result = true;
            int num = 0;
            foreach(ControlTemplate c in m_controlsList)
            {
                if(!c.AllowEmpty && c.IsEmpty)
                {
                    ++num;
                    textMessage += String.Format("{0}. {1}\r\n", num, c.Title);
                    result = false;
                }
            }

            if(!result)            
                message = String.Format("Не заполнены следующие обязательные реквизиты:\r\n{0}", textMessage);

            return result;
        }

        #region Events

        private void OnControlChanged(ControlTemplate sender, ControlHandlerArgs argument)
        {
            if (ControlChanged != null)
                ControlChanged(sender, argument);
        }

        #endregion

        /// <summary>
        /// Returns the first control whose FieldData equals the argument, ignoring case. An empty
        /// argument gives null.
        /// </summary>
        public ControlTemplate GetControlByFieldData(string fieldData)
        {
            if (Misc.IsStringEmpty(fieldData))
                return null;

            foreach (ControlTemplate c in m_controlsList)
            {
                if (c.FieldData.Equals(fieldData, StringComparison.InvariantCultureIgnoreCase))
                    return c;
            }
            return null;
        }

        /// <summary>
        /// Возвращает контрол по указанной таблице и полю.
        /// </summary>
        /// <param name="table">Выборка с данными</param>
        /// <param name="field">Поле выборки</param>
        /// <returns>Контрол</returns>
        public ControlTemplate GetControl(string table, string field)
        {
            // A null list means the constructor got no table. Controls without an Alias or
            // FieldData are skipped.
            if (m_controlsList == null)
                return null;
            foreach (ControlTemplate c in m_controlsList)
            {
                if (!Misc.IsStringEmpty(c.Alias) && !Misc.IsStringEmpty(c.FieldData)
                    && c.Alias.Equals(table, StringComparison.InvariantCultureIgnoreCase)
                    && c.FieldData.Equals(field, StringComparison.InvariantCultureIgnoreCase))
                    return c;
            }
            return null;
        }

        #region IEnumerable Members

        /// <summary>
        /// Yields the controls in build order. A foreach over the collection uses this method, not
        /// the MoveNext and Current below.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return this.m_controlsList.GetEnumerator();
        }

        public bool MoveNext()
        {
            return m_controlsList.GetEnumerator().MoveNext();
        }


        public void Reset()
        {
            // Reset is not supported and throws.
            throw new Exception("NO RESET");
        }

        public object Current
        {
            get
            {
                return m_controlsList.GetEnumerator().Current;
            }
        }

        #endregion
    }
}
