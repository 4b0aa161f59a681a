/*
 * Builds one wrapper control object from a cached DataRow that describes a form element. The
 * wrapper class is picked from the ASPTYPE column, or from CLASS_NAME when ASPTYPE is blank, and
 * the whole row is passed to that wrapper's constructor. An unknown type gives null plus a
 * warning. Any exception is logged, shown to the user and also turned into null, so callers must
 * check the result.
 */
using System;
using System.Data;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSPrimary;
using System.Windows.Forms;
using IControl = VALSANO.Web.SmartBudget.Classes.Legacy.IControl;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Класс для формирования объектов формы
    /// </summary>
    public sealed class ControlBuilder
    {
        /// <summary>
        /// Метод создания контрола по данным из кэша
        /// </summary>
        /// <param name="dataRow"> Строка данных, содержащая информацию о контроле</param>
        /// <returns> Новый объект</returns>
        public static IControl CreateControl(DataRow dataRow)
        {
            IControl ctrlNew = null;

            try
            {   //Если в датасете есть запись ASPTYPE, то формируем объект в соответствии с этим полем,
                //иначе формируем с CLASS_NAME                
                string sAspType = dataRow["ASPTYPE"].ToString().Trim().ToLower();
            
                // A DBNull ASPTYPE converts to an empty string, so rows with no ASPTYPE value fall
                // through to the CLASS_NAME branch. A table with no ASPTYPE column at all throws
                // and ends in the catch block.
                if (sAspType != string.Empty)
                {
                    switch (sAspType)
                    {
                        // All five gc_ kinds share one wrapper, WGridColumn, which receives the
                        // same row.
                        case "gc_textbox":
                        case "gc_datetime":
                        case "gc_checkbox":
                        case "gc_moneybox":
                        case "gc_combobox":
                            ctrlNew = new WGridColumn(dataRow); break;
                        // Matching is on the trimmed, lower-cased value, so "WebTextBox " and
                        // "webtextbox" both pick WWebTextBox. An unlisted value leaves ctrlNew
                        // null.
                        case "webtextbox":
                        case "webtextedit":
                        case "textbox":
                            ctrlNew = new WWebTextBox(dataRow); break;
                        case "webdatechooser":
                            ctrlNew = new WDateChooser(dataRow); break;
                        case "checkbox":
                            ctrlNew = new WCheckBox(dataRow); break;
                        case "label":
                            ctrlNew = new WLabel(dataRow); break;
                        case "dropdownlist":
                            ctrlNew = new WComboBox(dataRow); break;
                        case "webnumericedit":
                            ctrlNew = new WNumericEdit(dataRow); break;
                        case "groupbox":
                            ctrlNew = new WGroupBox(dataRow); break;
                        case "tabcontrol":
                            ctrlNew = new WTab(dataRow); break;
                        case "webfilechooser":
                            ctrlNew = new WebFileChooser(dataRow); break;
                    }
                }
                else
                {
                    string sClassName = dataRow["CLASS_NAME"].ToString().Trim().ToLower();
                    // Only grid and tree containers are built from CLASS_NAME. Any other class
                    // name, including an empty one, leaves ctrlNew null.
                    switch (sClassName)
                    {
                        case "grid_class":
                            ctrlNew = new WGrid(dataRow);break;
                        case "treeview_class":
                            ctrlNew = new WTree(dataRow);break;
                    }
                }
                //Построение не успешно
                if (ctrlNew == null)
                {
                    // obj_code is optional in the cache table, so it is added to the warning only
                    // when the column exists. The warning is the only trace left by an unknown
                    // type.
                    if (dataRow.Table.Columns.Contains("obj_code"))
                    {
                        string objCode = dataRow["obj_code"].ToString();
                        ClientLogger.Warn(string.Format("ЭУ не создан. code={0} asptype = {1}", objCode, sAspType));
                    }
                    else
                    {
                        ClientLogger.Warn(string.Format("ЭУ не создан. asptype = {0}", sAspType));
                    }
                }
            }
            catch (Exception exc)
            {
                // Errors from reading the row or from a wrapper constructor end here: they are
                // logged and reported in a modal box, and the caller gets null, the same as for an
                // unknown type.
                ClientLogger.Error("Ошибка при создании контрола", exc);
                MessageBox.Show("Ошибка создания ЭУ формы", "Ошибка", MessageBoxButtons.OK,MessageBoxIcon.Error);
                return null;
            }
            return ctrlNew;
        }
    }
}
