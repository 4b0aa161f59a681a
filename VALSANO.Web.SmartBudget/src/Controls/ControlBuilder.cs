/*
 * Maps a column description to the matching control class. The lowercased AspType chooses among
 * grid columns, simple editors and containers. When AspType is null or empty, the lowercased
 * ClassName chooses a grid or a tree instead. Each new control gets the description and the shared
 * controls collection. An unrecognised type logs a warning and returns null, so callers must be
 * ready for a null result.
 */
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using ClientLogger = VALSANO.Web.SmartBudget.PelneNo.ClientLogger;

namespace VALSANO.Web.SmartBudget.Controls
{
    /// <summary>
    /// Создает контролы
    /// </summary>
    static class ControlBuilder
    {
        /// <summary>
        /// Создает контрол по его описанию
        /// </summary>
        /// <param name="description">Описание контрола</param>
        /// <param name="controls">Коллекция контролов</param>
        /// <returns>Контрол</returns>
        public static IControl CreateControl(ColumnDescription description, IControlsCollection controls)
        {
            IControl control = null;
            // AspType takes priority. ClassName is read only when AspType is null or empty, and on
            // that branch it must be non-null because ToLower is called on it.
            if (!string.IsNullOrEmpty(description.AspType))
            {
                // Lowercasing makes the match case-insensitive: for example "WebTextEdit" and
                // "RC_TEXTBOX" both reach ControlTextBox.
                switch (description.AspType.ToLower())
                {
                    // All five gc_ names produce the same class, ControlGridColumn.
                    case "gc_textbox":
                    case "gc_datetime":
                    case "gc_checkbox":
                    case "gc_moneybox":
                    case "gc_combobox":
                        control = new ControlGridColumn(description, controls);
                        break;
                    case "rc_textbox":
                    case "rc_textedit":
                    case "webtextbox":
                    case "webtextedit":
                    case "textbox":
                        control = new ControlTextBox(description, controls);
                        break;
                    case "rc_datetime":
                    case "webdatechooser":
                        control = new ControlDateChooser(description, controls);
                        break;
                    case "checkbox":
                        control = new ControlCheckBox(description, controls);
                        break;
                    case "label":
                        control = new ControlLabel(description, controls);
                        break;
                    case "rc_combobox":
                    case "dropdownlist":
                        control = new ControlComboBox(description, controls);
                        break;
                    case "webnumericedit":
                        control = new ControlNumericEdit(description, controls);
                        break;
                    // "panel" and "groupbox" both become a ControlGroupBox.
                    case "panel":
                    case "groupbox":
                        control = new ControlGroupBox(description, controls);
                        break;
                    case "tabcontrol":
                        control = new ControlTab(description, controls);
                        break;
                    case "webfilechooser":
                        control = new ControlWebFileChooser(description, controls);
                        break;
                    case "button":
                        control = new ControlButton(description, controls);
                        break;
                    // An unrecognised AspType leaves control null; there is no fallback to
                    // ClassName, since that branch runs only for an empty AspType.
                    default:
                        break;
                }
            }
            else
            {
                switch (description.ClassName.ToLower())
                {
                    case "grid_class":
                        control = new ControlGrid(description, controls);
                        break;
                    case "treeview_class":
                        control = new ControlTree(description, controls);
                        break;
                    default:
                        break;
                }
            }
            // Reached for unknown AspType or ClassName values; the warning records ObjCode and
            // AspType, and null is still returned.
            if (control == null)
            {
                ClientLogger.Warn(string.Format("ЭУ не создан. code={0} asptype = {1}", description.ObjCode, description.AspType));
            }
            return control;
        }
    }
}
