/*
 * Drives the on-screen form of a document. Bind attaches the document, Init builds the control
 * collection from the document's schema and subscribes to every control's events, going down into
 * child controls, and Draw renders the controls into a container and then applies view settings. A
 * value change reported by a control goes through OnChanged to the base handlers and then back to
 * every control bound to the same alias and field; a change of the active grid row resyncs the
 * controls that depend on it. The remaining members answer queries over the control tree or act on
 * it, including key columns, active coordinates, auto-calculation formulas, required-field checks
 * and GUI messages addressed to a control by object code. Bind must come before Init, and Init
 * before the members that read the collection.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolbars;

using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Controls;
using VALSANO.Web.SmartBudget.DocumentClasses;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;

using VALSANO.Web.SmartBudget.KSBase;
using System.Runtime.CompilerServices;
using System.Linq;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Класс визуализации документа
    /// </summary>
    public class DocumentView : BaseEventsProvider,
                                IDocView,
                                System.IDisposable,
                                IToolbarProvider
    {
        /// <summary>
        /// данные (документ)
        /// </summary>
        private IDocument m_model;

        /// <summary>
        /// коллекция типизированных элементов документа (итемов)
        /// </summary>
        private IControlsCollection m_controls;

        #region Properties

        /// <summary>
        /// Документ
        /// </summary>
        protected IDocument Model
        {
            get { return m_model; }
        }

        /// <summary>
        /// Коллекция класса типизированных Итемов
        /// </summary>
        protected IControlsCollection Controls
        {
            get { return m_controls; }
        }

        #endregion

        #region IDocView Members
        /// <summary>
        /// Привязка документа к представлению
        /// </summary>
        /// <param name="document">документ</param>
        public void Bind(IDocBase document)
        {
            // Only an IDocument is accepted. The view just keeps the reference and builds no
            // controls, so Init has to follow.
            IDocument doc = document as IDocument;
            if (doc == null)
            {
                throw new System.ArgumentException("объект должен поддерживать IDocument", "document");
            }
            m_model = doc;
        }

        /// <summary>
        /// Инициализация представления. Коллекция контролов презентационного слоя
        /// </summary>
        public virtual void Init()
        {
            // Reads the schema through m_model, so Bind must have run. Calling Init again replaces
            // the collection with a newly built one.
            m_controls = new Controls.ControlsCollection(m_model, m_model.Schema.ControlsList);
            m_controls.Init();

            // Handlers are attached only after the collection is initialised, so that every
            // control in it exists.
            InitHandlers(m_controls);
        }

        /// <summary>
        /// Инициализация обработчиков всех контролов
        /// </summary>
        /// <param name="controls"></param>
        private void InitHandlers(IControlsCollection controls)
        {
            // Each handler is removed before it is added, so repeated calls on the same control
            // leave one subscription instead of two. Tool clicks are forwarded, and child
            // collections are handled by recursion.
            foreach (IControl control in controls)
            {
                //Подписка на события контролов
                control.CallDictionary -= OnCallDictionary;
                control.Validate -= OnValidate;
                control.Changed -= OnChanged;

                control.CallDictionary += OnCallDictionary;
                control.Validate += OnValidate;
                control.Changed += OnChanged;

                if (control is IToolbarProvider)
                {
                    ((IToolbarProvider)control).ToolClicked += OnToolClicked;
                }

                if (control.ChildControls != null)
                {
                    InitHandlers(control.ChildControls);
                }
            }

            // The grids of each level of the tree get the row-change handler here, so nested
            // collections hook up their grids through the recursive calls.
            if (controls.Grids == null || controls.Grids.Length == 0) return;
            foreach (ControlGrid controlGrid in controls.Grids)
            {
                controlGrid.AfterActiveRowChanged += grid_AfterActiveRowChanged;
            }
        }

        /// <summary>
        /// Обновление интерфейса после изменения данных в модели представления
        /// </summary>
        /// <param name="coord">координаты данных</param>
        /// <param name="value">измененное значение</param>
        /// <returns>false - обработка на этом завершена</returns>
        public override bool OnChanged(IDataCoordinates coord, object value)
        {
            // Because && short-circuits, the controls are synced only when the base handlers
            // return true; a false from the base stops the change from reaching the controls.
            return base.OnChanged(coord, value) && SyncControls(coord, value);
        }

        private bool SyncControls(IDataCoordinates coord, object value)
        {
            // Every control bound to this alias and field receives the value, including the
            // control that raised the change. The result of each SetValue is ignored, so the sync
            // always reports true.
            var controls = m_controls.GetControl(coord.Alias, coord.Field);
            foreach (IControl control in controls)
            {
                control.SetValue(coord, value);
            }
            return true;
        }

        /// <summary>
        /// изменение активного ряда на таблице документа
        /// </summary>
        private bool grid_AfterActiveRowChanged(IDataCoordinates coord, object value)
        {
            // если это курсор активной строки, то синхронизируем контролы, связанные с этой таблицей
            IControl[] controls = m_controls.GetControls(coord.Alias);
            foreach (IControl control in controls)
            {
                // если контрол требует синхронизации
                if (!control.IsSyncControl) continue;

                // Builds, from the grid's coordinate, a coordinate for this control's own alias
                // and data field, reads the document's value there and passes both to SyncRow.
                IDataCoordinates newCoord = coord.SmartCopy(control.Definition.Alias, control.Definition.FieldData);
                control.SyncRow(newCoord, m_model.GetValue(newCoord));
            }
            return true;
        }

        /// <summary>
        /// Collects the auto-numbering formulas of the whole control tree, each keyed by its
        /// control's alias and data field.
        /// </summary>
        public CoordCollection<string> GetAutoNumCalculations()
        {
            CoordCollection<string> coll = new CoordCollection<string>();

            AddAutoNumCalculations(coll, m_controls);

            return coll;
        }
        /// <summary>
        /// Добавление формул авторасчета в коллекцию
        /// </summary>
        /// <param name="coll"></param>
        /// <param name="controls"></param>
        private static void AddAutoNumCalculations(CoordCollection<string> coll, IControlsCollection controls)
        {
            // Children are visited before the control's own formula is added. Controls with an
            // empty formula add nothing.
            foreach (IControl control in controls)
            {
                if (control.ChildControls != null)
                {
                    AddAutoNumCalculations(coll, control.ChildControls);
                }

                if (!Misc.IsStringEmpty(control.AutoNumCalculation))
                {
                    coll.SetValue(control.Definition.Alias, control.Definition.FieldData, control.AutoNumCalculation);
                }
            }
        }
        /// <summary>
        /// Получение всех формул автонумерации
        /// </summary>
        /// <returns></returns>
        public CoordCollection<string> GetAutoStrCalculations()
        {
            // Same walk as for the auto-numbering formulas, but it collects each control's string
            // formula.
            CoordCollection<string> coll = new CoordCollection<string>();

            AddAutoStrCalculations(coll, m_controls);

            return coll;
        }

        /// <summary>
        /// Можно ли проверять поле
        /// </summary>
        /// <param name="coord"></param>
        /// <returns></returns>
        public bool IsValidatable(IDataCoordinates coord)
        {
            // A null coordinate is an error, but an empty coordinate passes.
            if (coord == null)
            {
                throw new System.ArgumentNullException("coord", "Не инициализирована координата.");
            }

            // если пустая координата или не нет никаких контролов
            if (coord.IsEmpty() || m_controls == null) return true;

            // When nothing can decide the question (an empty coordinate, no controls yet, or no
            // control for the field), the answer is true. Otherwise only an enabled control with a
            // key field is validated. For example, an enabled text field with no key gives false,
            // and so does a disabled combo box with a key.
            IControl control = m_controls.GetAnyControl(coord.Alias, coord.Field);
            // если контрол не существует
            if (control == null) return true;
            // если реквизит можно редактировать и контрол является реквизитом (у контрола определен ключ)
            return control.Definition.Editable == EditableModes.ENABLED && !control.Definition.FieldKey.IsStringEmpty();
        }

        /// <summary>
        /// Разрешить значение аргумента
        /// </summary>
        /// <param name="arg">аргумент</param>
        /// <param name="argValue">возвращаемое значение аргумента</param>
        /// <returns>результат разрешения</returns>
        /// <example>
        /// // вернуть выделенный грид
        /// resolveArg(&quot;grid&quot;);
        /// </example>
        public bool ResolveArg(string arg, out object argValue)
        {
            if (arg == null)
            {
                throw new System.ArgumentNullException("arg", "Не инициализирован аргумент.");
            }

            // Set first so that every false return leaves it null. Any name other than grid, in
            // any letter case, fails, and so does grid when there are no grids.
            argValue = null;
            // аргумент grid - аргумент в котором требуется передать грид, вместе с данными которого работает документ
            if (!arg.Equals("grid", System.StringComparison.InvariantCultureIgnoreCase) || m_controls.Grids.Length <= 0)
                return false;

            // попытка вернуть активный грид, если это не получилось, вернуть любой подходящий грид
            foreach (ControlGrid controlGrid in m_controls.Grids)
            {
                // The first active grid wins. If none is active, the first grid in the collection
                // is returned: with three grids and the second one active the result is the second
                // grid, and with none active it is the first.
                if (controlGrid.IsActive)
                {
                    argValue = controlGrid.GridControl;
                    return true;
                }
            }
            argValue = m_controls.Grids[0].GridControl;
            return true;
        }

        /// <summary>
        /// Recursive walk like the one for the auto-numbering formulas; children are visited before
        /// the control's own string formula is added.
        /// </summary>
        private static void AddAutoStrCalculations(CoordCollection<string> coll, IControlsCollection controls)
        {
            foreach (IControl control in controls)
            {
                if (control.ChildControls != null)
                {
                    AddAutoStrCalculations(coll, control.ChildControls);
                }

                if (!Misc.IsStringEmpty(control.AutoStrClaculation))
                {
                    coll.SetValue(control.Definition.Alias, control.Definition.FieldData, control.AutoStrClaculation);
                }
            }
        }
        public bool SetValue(IDataCoordinates coord, object value)
        {
            if (coord == null)
            {
                throw new System.ArgumentNullException("coord", "Не инициализирована координата.");
            }

            // Looks first for a control bound to the exact alias and field.
            IControl control = m_controls.GetAnyControl(coord.Alias, coord.Field);
            // A whole table comes with an empty field (the fill of the document); the grid of its
            // alias, whose own field is empty, takes it.
            if (control == null && Misc.IsStringEmpty(coord.Field))
                control = m_controls.Grids.FirstOrDefault(g => g.Definition.Alias.Equals(coord.Alias, System.StringComparison.InvariantCultureIgnoreCase));
            // When no control shows the coordinate, the value is accepted and true is returned.
            if (control == null) return true;
            // The coordinate names a field that is not the control's data field, such as a key
            // column; only a combo box can take such a value. The same field may still be the
            // data field of another control, which then shows it.
            if (!coord.Field.Equals(control.Definition.FieldData, System.StringComparison.InvariantCultureIgnoreCase))
            {
                // A combo box stores the key value, and a refusal fails the whole call. After
                // that, the control whose data field matches this field, if there is one, receives
                // the value. A grid found by the empty-field fallback has an empty data field too,
                // so the fields compare equal and the grid takes the value directly.
                ControlComboBox controlKeyCombobox = control as ControlComboBox;
                if (controlKeyCombobox != null && !controlKeyCombobox.SetKeyValue(coord, value)) return false;
                control = m_controls.GetControl(coord.Alias, coord.Field).FirstOrDefault();
                if (control == null) return true;
            }
            return control.SetValue(coord, value);
        }

        /// <summary>
        /// Распознает координаты есть ли данные (есть ли контрол для этих координат)
        /// </summary>
        /// <param name="coord">Координаты</param>
        /// <returns>булевский признак проверки</returns>
        public bool IsVisibleData(IDataCoordinates coord)
        {
            // Reports whether any control is bound to this alias and field, not whether that
            // control is visible on screen.
            IControl control = m_controls.GetAnyControl(coord.Alias, coord.Field);
            if (control == null) return false;
            return true;
        }

        /// <summary>
        /// подгонка размера контейнера под размеры контрола
        /// </summary>
        /// <param name="container">контейнер</param>
        public void ResizeContainer(Control container)
        {
            if (container == null)
            {
                throw new System.ArgumentNullException("container", "Не инициализирован контейнер.");
            }

            // The container reaches to the right and bottom edges of the controls plus a 10-pixel
            // margin. For example, bounds from (0,0) to (400,300) make the container 410 by 310.
            Rectangle bounds = CountBounds();
            container.Width = bounds.Left + bounds.Width + 10;
            container.Height = bounds.Top + bounds.Height + 10;
        }

        /// <summary>
        /// Возвращает активные координаты из текущего грида
        /// </summary>
        /// <returns>Координаты активной ячейки</returns>
        public IDataCoordinates GetActiveCoord()
        {
            // A single grid answers even when it is not active. Otherwise the first active grid
            // answers, then the first active tab manager with its grid coordinate, and if nothing
            // matches the result is an empty coordinate.
            if (m_controls.Grids.Length == 1)
                return m_controls.Grids[0].GetActiveCellCoord();

            foreach (ControlGrid controlGrid in m_controls.Grids)
            {
                if (controlGrid.IsActive)
                    return controlGrid.GetActiveCellCoord();
            }

            foreach (IControl control in m_controls)
            {
                ControlTabManager controlTabManager = control as ControlTabManager;
                if (controlTabManager != null && controlTabManager.IsActive)
                {
                    return controlTabManager.GetActiveGridCoord();
                }
            }

            return DataCoordinates.Empty;
        }

        /// <summary>
        /// вычисление контейнера контролов
        /// </summary>
        /// <returns>прямоугольник, в котором размещены контролы</returns>
        private Rectangle CountBounds()
        {
            // The minimums start at zero rather than at the first control, so the rectangle always
            // includes the origin. For example, controls spanning x 50..200 and 100..300 give minX
            // 0, maxX 300 and width 300. With no controls the result is an empty rectangle at
            // (0,0).
            int maxX = 0;
            int minX = 0;
            int maxY = 0;
            int minY = 0;

            foreach (IControl control in m_controls)
            {
                Rectangle bounds = control.Bounds;
                if (minX > bounds.Left) minX = bounds.Left;
                if (maxX < bounds.Right) maxX = bounds.Right;

                if (minY > bounds.Top) minY = bounds.Top;
                if (maxY < bounds.Bottom) maxY = bounds.Bottom;
            }

            return new Rectangle(minX, minY, maxX - minX, maxY - minY);
        }

        /// <summary>
        /// Реурсивный поиск связанного контрола
        /// Т.к. контролы могут быть входящими в другой коллекции
        /// </summary>
        /// <param name="controls">Колекция для поиска</param>
        /// <param name="objectCode">Имя связанного контрола с заданным псевдонимом</param>
        private static IControl GetControlByObjCode(IControlsCollection controls, string objectCode)
        {
            // Depth first: each control is compared, ignoring case, before its children are
            // searched, and the first match in that order is returned. The result is null if
            // nothing matches.
            foreach (IControl control in controls)
            {
                // сравнение псевдонимов двух объектов
                if (control.Definition.ObjCode.Equals(objectCode, System.StringComparison.InvariantCultureIgnoreCase))
                    return control;

                if (control.ChildControls == null) continue;
                IControl temp = GetControlByObjCode(control.ChildControls, objectCode);
                if (temp != null)
                    return temp;
            }
            return null;
        }

        /// <summary>
        /// Возвращает координаты контрола
        /// </summary>
        /// <param name="objectCode">код объекта</param>
        /// <returns>координаты контрола</returns>
        public IDataCoordinates GetControlCoord(string objectCode)
        {
            // The coordinate uses the control's key field, not its data field. The result is null
            // when no control has this object code.
            IControl control = GetControlByObjCode(m_controls, objectCode);
            if (control == null) return null;
            return new DataCoordinates(control.Definition.Alias, control.Definition.FieldKey);
        }

        /// <summary>
        /// Возвращает значение контрола
        /// </summary>
        /// <param name="objectCode">код объекта</param>
        /// <returns>значение контрола</returns>
        public object GetControlValue(string objectCode)
        {
            // Reads the document at the control's key-field coordinate. Returns null for an
            // unknown object code or an empty coordinate.
            IDataCoordinates controlCoord = GetControlCoord(objectCode);
            if (controlCoord == null || controlCoord.IsEmpty()) return null;
            return m_model.GetValue(controlCoord);
        }

        /// <summary>
        /// Является ли ячейка ключом таблицы
        /// </summary>
        /// <param name="coord">координаты ячейки</param>
        /// <returns>true - является ключом</returns>
        public bool IsKeyColumn(IDataCoordinates coord)
        {
            // A null or empty coordinate, or one with an empty field, is never a key column.
            if (coord == null || coord.IsEmpty() || coord.Field.IsStringEmpty())
                return false;

            foreach (IControl controlDef in m_controls)
            {
                // Matches a control with the same alias and a non-empty key field equal to the
                // cell's field, both compared ignoring case.
                if (coord.Alias.Equals(controlDef.Definition.Alias, System.StringComparison.InvariantCultureIgnoreCase) &&
                    !controlDef.Definition.FieldKey.IsStringEmpty() &&
                    controlDef.Definition.FieldKey.Equals(coord.Field, System.StringComparison.InvariantCultureIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Сохранение конфигурации 
        /// </summary>
        public void SaveDocSettings()
        {
            if (m_controls == null) return;

            // An error is logged rather than thrown. Because the try encloses the loop, the grids
            // after the failing one are not saved.
            try
            {
                ControlGrid[] controlGrids = CommonUtils.GetControls<ControlGrid>(m_controls);
                foreach (ControlGrid controlGrid in controlGrids)
                {
                    GridSettings.SaveGridSettings(controlGrid.GridControl, controlGrid.Definition.ObjCode);
                }
            }
            catch (System.Exception ex)
            {
                ClientLogger.Error("Ошибка сохранения GridSettings. ", ex);
            }
        }

        /// <summary>
        /// Only multi-row controls bound to the alias take part. Each one gets a new row. When the
        /// row count read before the loop is above one and the control names copy fields, each
        /// listed field's value is copied from row numRow - 2 into row numRow - 1. The copy goes
        /// through OnChanged, so the base handlers and synced controls see it. For example,
        /// CopyMethod "A, B" with a count of 4 copies fields A and B from row 2 into row 3.
        /// </summary>
        public bool OnAfterAddRow(IDataCoordinates coords)
        {
            List<IMultiRowControl> controls = new List<IMultiRowControl>();
            IControl[] controlArray = m_controls.GetControls(coords.Alias);
            foreach (IControl control in controlArray)
            {
                IMultiRowControl multiRowControl = control as IMultiRowControl;
                if (multiRowControl != null)
                    controls.Add(multiRowControl);
            }

            if (controls.Count == 0) return true;

            // если нет ни одного контрола, в котором есть строки

            int numRow = m_model.GetRowCount(coords.Alias);

            foreach (IMultiRowControl control in controls)
            {
                control.AddRow();

                IControl iControl = (IControl)control;
                if (numRow > 1 && !iControl.Definition.CopyMethod.IsStringEmpty())
                {
                    string[] copyMethods = iControl.Definition.CopyMethod.Split(',');

                    // One coordinate object is reused: its field and row number are reset for each
                    // copy field. The result of OnChanged is not checked.
                    MultiRowCoord coord = new MultiRowCoord(iControl.Definition.Alias, "");

                    foreach (string copyMethod in copyMethods)
                    {
                        coord.Field = copyMethod.Trim();
                        coord.RowNum = numRow - 2;

                        object oldValue = m_model.GetValue(coord);


                        coord.RowNum = numRow - 1;

                        OnChanged(coord, oldValue);

                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Every control bound to the alias that implements IMultiRow is told to delete the row.
        /// The method always returns true.
        /// </summary>
        public bool OnAfterDeleteRow(IDataCoordinates coords)
        {
            List<IMultiRow> controls = new List<IMultiRow>();

            IControl[] controlArray = m_controls.GetControls(coords.Alias);
            foreach (IControl control in controlArray)
            {
                IMultiRow multiRowControl = control as IMultiRow;
                if (multiRowControl != null)
                    controls.Add(multiRowControl);
            }


            foreach (IMultiRow multiRow in controls)
            {
                multiRow.DeleteRow(coords);
            }
            return true;
        }

        /// <summary>
        /// An empty object code is logged and refused. The target control is then found from the
        /// first entry of the document's call aliases: a one-element entry is looked up as an
        /// object code, and a longer entry as an alias and a field.
        /// </summary>
        public bool OnGUIMessage(GUISubMessage message, GUISubMessageArg arg)
        {
            if (arg.ObjectCode.IsStringEmpty())
            {
                ClientLogger.Error(string.Format("Невозможно обработать сообщение {0}. Не задан код объекта", message));
                return false;
            }

            string[][] aliases = m_model.GetCallAliases(arg.ObjectCode);

            if (aliases == null || aliases.Length == 0)
            {
                ClientLogger.Error(string.Format("Не удалось получить координаты контрола {0}", arg.ObjectCode));
                return false;
            }

            IControl control = aliases[0].Length == 1 ? m_controls.GetByObjCode(aliases[0][0]) : m_controls.GetAnyControl(aliases[0][0], aliases[0][1]);
            if (control == null)
            {
                ClientLogger.Error(string.Format(string.Format("Невозможно обработать сообщение {0}. Контрол {{0}} не найден", message), arg.ObjectCode));
                return false;
            }
            switch (message)
            {
                case GUISubMessage.SetReadonly:
                case GUISubMessage.SetAllowEmpty:
                case GUISubMessage.SetVisible:
                case GUISubMessage.SetEnabled:
                    // The four flag messages need a bool value; any other type is logged and
                    // returns false.
                    if (!(arg.Value is bool))
                    {
                        ClientLogger.Error(string.Format("Невозможно обработать сообщение {0}. Передано не bool значение", message));
                        return false;
                    }
                    if (message == GUISubMessage.SetReadonly)
                    {
                        // Clearing read-only restores the mode stored in the definition instead of
                        // forcing the control to be editable.
                        if ((bool)arg.Value)
                            control.Editable = EditableModes.DISABLED;
                        else
                            control.Editable = control.Definition.Editable;
                    }
                    if (message == GUISubMessage.SetAllowEmpty)
                        control.AllowEmpty = (bool)arg.Value;

                    if (message == GUISubMessage.SetVisible)
                        control.Visible = (bool)arg.Value;

                    if (message == GUISubMessage.SetEnabled)
                        control.Enabled = (bool)arg.Value;

                    break;
                case GUISubMessage.SetRowEditable:
                    // The value must be an object array holding the row index and then the flag. A
                    // control that is not multi-row ignores the message.
                    IMultiRowControl multiRowControl = control as IMultiRowControl;
                    if (multiRowControl != null)
                    {
                        object[] values = (object[])arg.Value;
                        multiRowControl.SetRowEditable((int)values[0], (bool)values[1]);
                    }
                    break;
                case GUISubMessage.SetTitle:
                    // Because of the as cast, a value that is not a string sets the title to null.
                    control.Title = arg.Value as string;
                    break;
            }

            // Unlisted messages still return true.
            return true;
        }

        /// <summary>
        /// Возвращает активный номер строки для таблицы (0 для табмановычкса или дерева)
        /// </summary>
        /// <param name="alias"></param>
        /// <returns></returns>
        public int GetActiveNum(string alias)
        {
            // The first multi-row control with an active cell gives its row number. When the alias
            // has no such control, or none has an active cell, the result is 0.
            IControl[] controlArray = m_controls.GetControls(alias);
            if (controlArray != null)
            {
                foreach (IControl control in controlArray)
                {
                    IMultiRowControl multiRowControl = control as IMultiRowControl;
                    if (multiRowControl != null)
                    {
                        IDataCoordinates activeCoord = multiRowControl.GetActiveCellCoord();
                        if (activeCoord != null)
                        {
                            return CommonUtils.GetRowNum(activeCoord);
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Проверка заполненности обязательных полей 
        /// </summary>
        /// <returns></returns>
        private bool CheckRequired()
        {
            // A DocBase with required-field checking turned off passes without any check. Any
            // other document is always checked.
            if (m_model is DocBase && !((DocBase)m_model).CheckRequiredFields)
                return true;

            List<string> messages = new List<string>();
            if (!CheckControls(m_controls, messages))
            {
                // All missing fields are listed in one warning box, and false is returned so that
                // the save path can stop.
                MessageBox.Show(string.Format("Не заполнены следующие обязательные реквизиты:\r\n{0}",
                        string.Join("\r\n", messages.ToArray())),
                    "Внимание",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return false;
            }
            return true;
        }

        /// <summary>
        /// Рекурсивная проверка проверка заполненности обязательных полей 
        /// </summary>
        /// <param name="controls">набор контролов</param>
        /// <param name="messages">сообщения об ошибках</param>
        /// <returns></returns>
        private static bool CheckControls(IControlsCollection controls, ICollection<string> messages)
        {
            // Hidden controls and everything under them are skipped. A filled or optional control
            // passes, and its children are then checked. An empty required control adds one line,
            // and its children are not checked. Every sibling is still examined after a failure,
            // so all messages are collected.
            int errorCount = 0;
            foreach (IControl control in controls)
            {
                if (!control.Visible)
                    continue;

                if (control.AllowEmpty || !control.IsEmpty)
                {
                    if (control.ChildControls != null && !CheckControls(control.ChildControls, messages))
                    {
                        errorCount += 1;
                    }
                }
                else
                {
                    errorCount += 1;
                    // The numbering uses the shared list's count, so it continues across nested
                    // calls: the second missing field, wherever it sits, becomes "2. " followed by
                    // its title.
                    messages.Add(string.Format("{0}. {1}", messages.Count + 1, control.Definition.Title));
                }
            }
            return errorCount == 0;
        }

        /// <summary>
        /// Обновление данных в <see cref="Model"/> из визуального контрола (метод работает только в редактируемом представлении)
        /// </summary>
        /// <returns>успех операции</returns>
        public bool UpdateData()
        {
            // No controls yet counts as success. The first control whose update fails stops the
            // loop, and the controls after it keep their old data.
            if (m_controls == null) return true;

            foreach (IControl control in m_controls)
            {
                if (!control.UpdateData())
                {
                    return false;
                }
            }

            return true;
        }

        public bool CheckData()
        {
            // Required fields are checked only after every control has pushed its data; a failed
            // update skips the check and its message box.
            return UpdateData() && CheckRequired();
        }

        #endregion

        #region IDrawable Members

        public void Draw(Control container)
        {
            // Draws with no tooltip manager.
            Draw(container, null);
        }

        public void Draw(Control container, Infragistics.Win.UltraWinToolTip.UltraToolTipManager uttm)
        {
            // For a draft schema, the DATE_EXEC control of the alias that the schema resolves from
            // "1" is hidden before drawing, if such a control exists.
            if (CommonUtils.IsDraftSchema(m_model.Schema))
            {
                IControl control = m_controls.GetAnyControl(m_model.Schema.ResolveAlias("1"), "DATE_EXEC");
                if (control != null)
                    control.Visible = false;
            }

            // визуализация всех контролов
            foreach (IControl control in m_controls)
            {
                control.Draw(container, uttm);
            }

            // установка внешнего вида
            SetViewParams();
        }

        /// <summary>
        /// Runs after all controls are drawn, because it works on the drawn controls. For an
        /// existing document with a primary schema, every file chooser is disabled. Saved layouts
        /// are then loaded into the grids by object code; an error is logged, and the grids after
        /// the failing one keep their defaults.
        /// </summary>
        private void SetViewParams()
        {
            // если существующий документ, то заливочные поля делаем не редактируемыми (PERM-5862)
            if (!m_model.IsNewDocument && m_model.Schema is PrimaryDocumentSchema)
            {
                ControlWebFileChooser[] controlFileCollection =
                    CommonUtils.GetControls<ControlWebFileChooser>(m_controls);
                foreach (IControl fileControl in controlFileCollection)
                {
                    fileControl.Enabled = false;
                }
            }
            //Обрабатываем гриды
            try
            {
                ControlGrid[] controlGrids = CommonUtils.GetControls<ControlGrid>(m_controls);
                foreach (ControlGrid controlGrid in controlGrids)
                {
                    GridSettings.LoadGridSettings(controlGrid.GridControl, controlGrid.Definition.ObjCode);
                }
            }
            catch (System.Exception ex)
            {
                ClientLogger.Error("Ошибка сохранения GridSettings. ", ex);
            }
        }

        #endregion

        public string GetLoadSumMode()
        {
            // Only the first tab manager found is consulted. The result is its active tab's object
            // code, or an empty string when there is no tab manager or no active tab.
            ControlTabManager[] tabs = CommonUtils.GetControls<ControlTabManager>(m_controls);
            if (tabs == null || tabs.Length == 0)
                return "";
            ControlTab activeTab = tabs[0].ActiveTab;
            if (activeTab == null)
                return "";

            return activeTab.Definition.ObjCode;
        }
        /// <summary>
        /// клик по тулбару
        /// </summary>
        /// <param name="props">свойства кнопки</param>
        private void OnToolClicked(ToolProps props, object[][] args)
        {
            // Passes tool clicks from controls on to the view's own subscribers, and does nothing
            // when there are none.
            if (ToolClicked != null)
            {
                ToolClicked.Invoke(props, args);
            }
        }
        #region Disposable

        /// <summary>
        /// Освобождение занятых ресурсов
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Work happens only for an explicit Dispose. The control collection is disposed; the
        /// document received through Bind is left as it is.
        /// </summary>
        protected virtual void Dispose(bool disp)
        {
            if (!disp) return;
            if (m_controls != null)
            {
                m_controls.Dispose();
            }
        }

        #endregion

        /// <summary>
        /// Событие клика по тулбару
        /// </summary>
        public event ToolClickHandler ToolClicked;
    }
}
