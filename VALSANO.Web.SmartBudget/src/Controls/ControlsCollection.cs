/*
 * Builds and holds the tree of controls for a document from a flat list of column descriptions.
 * The public constructor creates each control and nests children under the control named by their
 * ParentCode. It then passes the remaining roots to Reorder, which moves grid columns into grids
 * with the same alias and gathers tab controls under one generated tab manager. The lookup methods
 * search that tree, most of them recursing into each control's ChildControls, which the code casts
 * to ControlsCollection. Grids lists every grid created, wherever it sits in the tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.Controls
{
    public class ControlsCollection : IControlsCollection, IEnumerable, IEnumerator, IDisposable
    {
        /// <summary>
        /// Controls at this level of the tree; child collections' lists are filled directly by the
        /// collection that builds the tree.
        /// </summary>
        private readonly List<IControl> m_controlsList;
        /// <summary>
        /// The single tab manager made by Reorder; recursion also runs on this same collection, so
        /// nested tabs share it.
        /// </summary>
        private ControlTabManager m_tabManager;
        private readonly IDocument m_document;
        public IDocument Document { get { return m_document; } }

        /// <summary>
        /// Every grid created by the public constructor, used by Reorder to place grid columns by
        /// alias.
        /// </summary>
        private readonly List<ControlGrid> m_gridsList = new List<ControlGrid>();
        public ControlGrid[] Grids { get { return m_gridsList.ToArray(); } }

        internal ControlsCollection(IDocument doc)
        {
            m_document = doc;
            // Гриды в коллекции.
            m_gridsList = new List<ControlGrid>();
            // Глобальный контрол-контейнер.
            m_controlsList = new List<IControl>();
        }

        // Конструктор для создания коллекций контролов..
        public ControlsCollection(IDocument doc, IEnumerable<ColumnDescription> controls)
            : this(doc)
        {
            foreach (ColumnDescription control in controls)
            {
                IControl c = ControlBuilder.CreateControl(control, this);
                // Descriptions for which the builder returns null are dropped.
                if (c == null) continue;
                m_controlsList.Add(c);
                var g = c as ControlGrid;
                if (g != null) m_gridsList.Add(g);
            }

            // Раскидываем контролы по родительским контейнерам.
            var rootControls = new List<IControl>();
            // At this point m_controlsList still holds every created control, so the indexer finds
            // a parent by ObjCode at any depth. A control whose ParentCode names no control stays
            // a root.
            foreach (IControl ctrl in m_controlsList)
            {
                if (!Misc.IsStringEmpty(ctrl.ParentCode))
                {
                    IControl parent = this[ctrl.ParentCode];
                    if (parent != null)
                    {
                        ((ControlsCollection)parent.ChildControls).m_controlsList.Add(ctrl);
                        // колонка, вложенная в грид, знает свой грид (как и разложенная в Reorder)
                        if (ctrl is ControlGridColumn && parent is ControlGrid)
                            ((ControlGridColumn)ctrl).Grid = (ControlGrid)parent;
                        continue;
                    }
                }
                rootControls.Add(ctrl);
            }

            // Отсортим контролы.
            m_controlsList = Reorder(rootControls);
        }
        // Создание логической коллекции контролов.
        private List<IControl> Reorder(IEnumerable<IControl> srcCollection)
        {
            // Returns the new list for srcCollection. Root grid columns go into the first grid
            // whose alias matches, tabs move under the shared tab manager, and everything else
            // keeps its order. Example: roots Group, Tab1, Tab2 give Group and TAB_MANAGER, with
            // manager children Tab1 and Tab2.
            var resultCollection = new List<IControl>();
            foreach (IControl ctrl in srcCollection)
            {
                var gc = ctrl as ControlGridColumn;
                if (gc != null)
                {
                    bool orederd = false;
                    // A column with no matching grid falls through and is kept at this level.
                    foreach (var grid in m_gridsList)
                    {
                        orederd = grid.Definition.Alias.Equals(gc.Definition.Alias, StringComparison.InvariantCultureIgnoreCase);
                        if (orederd)
                        {
                            ((ControlsCollection)grid.ChildControls).m_controlsList.Add(gc);
                            gc.Grid = grid;
                            break;
                        }
                    }
                    if (orederd) continue;
                }

                var ctoll = ctrl as ControlTab;
                if (ctoll != null)
                {
                    // The first tab met creates the manager from a copy of its definition, and the
                    // manager takes that tab's place in the result.
                    if (m_tabManager == null)
                    {
                        ColumnDescription cd = ctrl.Definition.Copy();
                        cd.ObjCode = "TAB_MANAGER";
                        cd.AspType = "tabManager";
                        m_tabManager = new ControlTabManager(cd, this);
                        resultCollection.Add(m_tabManager);

                        ctoll.TabManager = m_tabManager;
                        ((ControlsCollection)m_tabManager.ChildControls).m_controlsList.Add(ctoll);
                    }
                    else if (ctoll.TabManager == null)
                    {
                        // A later tab without a manager is attached to the shared one and left out
                        // of the result, so it leaves its old container.
                        ctoll.TabManager = m_tabManager;
                    }
                    else
                    {
                        // A tab that already has a manager stays in the list. This happens when
                        // the manager's own children are reordered in the recursion below, so Tab1
                        // and Tab2 keep their places there.
                        resultCollection.Add(ctrl);
                    }

                    var controlCollection = ((ControlsCollection)m_tabManager.ChildControls).m_controlsList;
                    // IndexOf keeps a tab from being added to the manager twice, as on that second
                    // pass.
                    if (controlCollection.IndexOf(ctrl) < 0)
                    {
                        controlCollection.Add(ctrl);
                    }
                }
                else
                {
                    resultCollection.Add(ctrl);
                }
            }

          
            // Recurses into each container's children, skipping grids and empty containers. The
            // tab manager is included, and that is the pass where its tabs are kept by the branch
            // above.
            foreach (var item in resultCollection)
            {
                if (item is ControlGrid || item.ChildControls == null || ((ControlsCollection)item.ChildControls).m_controlsList.Count == 0) continue;
                ControlsCollection controlsCollection = (ControlsCollection) item.ChildControls;
                var reorderItem = Reorder(controlsCollection.m_controlsList);
                controlsCollection.m_controlsList.Clear();
                controlsCollection.m_controlsList.AddRange(reorderItem);
            }

            return resultCollection;
        }
        

        // Полная инициализация всех контролов.
        public void Init()
        {
            // Calls Init on the controls at this level.
            foreach (IControl ctrl in m_controlsList)
            {
                ctrl.Init();
            }
        }

        /// <summary>
        /// Depth-first: a control's matching descendants are added before the control itself. The
        /// alias comparison ignores case.
        /// </summary>
        public IControl[] GetControls(string alias)
        {
            List<IControl> result = new List<IControl>();
            foreach (IControl control in m_controlsList)
            {
                if (control.ChildControls != null)
                {
                    result.AddRange(control.ChildControls.GetControls(alias));
                }

                if (control.Definition.Alias.Equals(alias, StringComparison.InvariantCultureIgnoreCase))
                {
                    result.Add(control);
                }
            }
            return result.ToArray();
        }

        // Получение указанного контрола.
        public IControl[] GetControl(string alias, string field)
        {
            IControl[] controls = GetControls(alias);

            // Returns null when no control has the alias, but an empty array when some do and none
            // has the field as FieldData.
            if (controls == null || controls.Length == 0) return null;

            var result = new List<IControl>();

            foreach (IControl control in controls)
            {
                if (!Misc.IsStringEmpty(control.Definition.FieldData)
                    &&
                    control.Definition.FieldData.Equals(field, StringComparison.InvariantCultureIgnoreCase)
                    )
                {
                    result.Add(control);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// For each control with the alias, FieldData is tested before FieldKey; the first control
        /// matching either is returned, or null if none does.
        /// </summary>
        public IControl GetAnyControl(string alias, string field)
        {
            IControl[] controls = GetControls(alias);

            foreach (IControl control in controls)
            {
                
                if (!Misc.IsStringEmpty(control.Definition.FieldData) && control.Definition.FieldData.Equals(field, StringComparison.InvariantCultureIgnoreCase))
                {
                    return control;
                }
                if (!Misc.IsStringEmpty(control.Definition.FieldKey)&&control.Definition.FieldKey.Equals(field, StringComparison.InvariantCultureIgnoreCase))
                {
                    return control;
                }
            }
            return null;
            
        }
        

        /// <summary>
        /// Pre-order search: a control is checked before its children, and the first match in tree
        /// order is returned.
        /// </summary>
        public IControl GetByObjCode(string objCode)
        {
            foreach (IControl control in m_controlsList)
            {
                if (control.Definition.ObjCode.Equals(objCode, StringComparison.InvariantCultureIgnoreCase))
                {
                    return control;
                }
                if (control.ChildControls != null)
                {
                    var controlsCollection = control.ChildControls.GetByObjCode(objCode);
                    if (controlsCollection != null)
                    {
                        return controlsCollection;
                    }
                }
            }
            return null;
        }
        
        // Для работы с ICollection.
        public IControl this[string key]
        {
            // Unlike GetByObjCode, the indexer searches only this level, not child collections.
            get
            {
                foreach (IControl control in m_controlsList)
                {
                    if (control.Definition.ObjCode.Equals(key, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return control;
                    }
                }
                return null;
            }
        }
        #region Работа с ICollection
        public IEnumerator GetEnumerator()
        {
            return m_controlsList.GetEnumerator();
        }
        public bool MoveNext()
        {
            return m_controlsList.GetEnumerator().MoveNext();
        }
        public void Reset()
        {
            throw new Exception("NO RESET");
        }
        public object Current { get { return m_controlsList.GetEnumerator().Current; } }

        /// <summary>
        /// Disposes the tab manager this collection created; other controls are not disposed here.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disp)
        {
            if (!disp) return;
            
            if (m_tabManager != null) m_tabManager.Dispose(); 
        }

        #endregion
    }        

}
