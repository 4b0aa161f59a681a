/*
 * Stores each document grid's Infragistics display layout as an XML file and restores it later.
 * The files live under Mapper.LayoutPath for the document's object code, one file per grid named
 * after the grid's ObjCode. Save stamps each file with the last write time of the document's
 * schema file. Load applies a file only while the two times still match, so after the schema file
 * changes, the older layouts are ignored.
 */
using System;
using System.IO;

using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.PelneNo;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Mapper = VALSANO.Web.SmartBudget.Service.Mapper;
using IDocument = VALSANO.Web.SmartBudget.Classes.Legacy.IDocument;

namespace VALSANO.Web.SmartBudget.Classes
{
    public class Layout : ILayout
    {
        private IDocument m_document;

        public Layout(IDocument document)
        {
            m_document = document;
        }

        #region ILayout Members

        public void Save()
        {
            string docFile = m_document.Schema.ManagerParams.fileName;

            foreach (WGrid grid in m_document.Controls.DocumentGridsList)
            {
                string destFileName = GetLayoutPath(grid.ObjCode);

                // A failure is logged for that grid only, and the loop continues with the next
                // grid.
                try
                {
                    UltraGrid g = grid.ThisControl as UltraGrid;
                    if(g != null && g.DisplayLayout != null)
                    {
                        g.DisplayLayout.SaveAsXml(destFileName, Infragistics.Win.UltraWinGrid.PropertyCategories.All);
                        File.SetLastWriteTime(destFileName, File.GetLastWriteTime(docFile));
                    }
                }
                catch (Exception ex)
                {
                    ClientLogger.Error(String.Format("Ошибка при сохранении настроек грида в файл [{0}]", destFileName), ex);
                }
            }
        }

        public void Load()
        {
            string docFile = m_document.Schema.ManagerParams.fileName;

            foreach (WGrid grid in m_document.Controls.DocumentGridsList)
            {
                string destFileName = GetLayoutPath(grid.ObjCode);

                if (File.Exists(destFileName)
                // совпадает ли время модификации...
                && File.GetLastWriteTime(destFileName).Equals(File.GetLastWriteTime(docFile)))
                {
                    // A file that fails to load is logged, and the grid keeps its current layout.
                    try
                    {
                        (grid.ThisControl as UltraGrid).DisplayLayout.LoadFromXml(destFileName, Infragistics.Win.UltraWinGrid.PropertyCategories.All);
                    }
                    catch (Exception ex)
                    {
                        ClientLogger.Error(String.Format("Ошибка при загрузке настроек грида из файла [{0}]", destFileName), ex);
                    }
                }
            }
        }

        /// <summary>
        /// For example, with layout path P and grid code g1, the file is P\g1.xml.
        /// </summary>
        private string GetLayoutPath(string wgridCode)
        {
            string path = Mapper.LayoutPath(m_document.Schema.ObjectProperties.Code);
            return String.Format("{0}\\{1}.xml", path, wgridCode);
        }
        #endregion
    }
}
