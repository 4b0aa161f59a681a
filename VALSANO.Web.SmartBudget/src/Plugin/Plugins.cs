using System;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Forms;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.Plugin;
using PelneNo.Services;
using Doc = VALSANO.Web.SmartBudget.DocumentClasses.Document;
using OldDocument = VALSANO.Web.SmartBudget.Classes.Document;
using LinkCopyMode = VALSANO.Web.SmartBudget.DocumentClasses.LinkCopyMode;
using NewObjectManager = VALSANO.Web.SmartBudget.Service.ObjectManager;
using CommonUtils = VALSANO.Web.SmartBudget.PelneNo.CommonUtils;

// The plugins the server's toolbars name as "SmartBudget.<Class>" (column execute_smart):
// AssemblyHandler loads them from <StartupPath>\SmartBudget.exe, namespace
// VALSANO.Web.SmartBudget.Plugins. Each takes its arguments in the order of its [CallParameters]
// (resolved by the window that runs it: FormDocumentList, FormDocument or FormEdit) and calls
// the window's or the document's own operation.
namespace VALSANO.Web.SmartBudget.Plugins
{
    #region Documents

    /// <summary>
    /// Saves the document to the server; a local copy is then dropped and the list row takes the
    /// server link. Offline it is saved to the local cache, as SaveDocumentLocal does. Returns
    /// false when nothing was saved (the window then stays open).
    /// </summary>
    [CallParameters("FORM, DOCUMENT")]
    public class SaveDocument : IPluginInterface
    {
        public object Execute(object[] p)
        {
            Doc doc = p[1] as Doc;
            if (doc != null && NewObjectManager.IsOffline)
            {
                return new SaveDocumentLocal().Execute(p);
            }
            if (doc != null)
            {
                string oldLink = doc.Link;
                bool wasCached = doc.IsCached;
                SaveDocumentResult result = doc.SaveEditToServer();
                if (!Saved(result))
                {
                    return false;
                }
                if (wasCached)
                {
                    NewObjectManager.DeleteFromCache(doc);
                }
                DocumentList list = doc.DocList as DocumentList;
                if (list != null && list.Grid != null && oldLink != result.LN)
                {
                    list.UpdateSavedLinks(new[] { new[] { oldLink, result.LN } });
                }
                doc.Link = result.LN;
                doc.AddToList();
                FormDocument form = p[0] as FormDocument;
                if (form != null)
                {
                    form.ShowLink();
                }
                return true;
            }

            OldDocument old = p[1] as OldDocument;
            if (old == null || !old.SaveToLocal(true))
            {
                return false;
            }
            string localLink = old.Link;
            SaveDocumentResult oldResult = old.SaveToServer();
            if (!Saved(oldResult))
            {
                return false;
            }
            old.DeleteFromCache();
            if (old.DocList != null && old.DocList.Grid != null && localLink != oldResult.LN)
            {
                old.DocList.UpdateSavedLinks(new[] { new[] { localLink, oldResult.LN } });
            }
            old.Link = oldResult.LN;
            return true;
        }

        internal static bool Saved(SaveDocumentResult result)
        {
            if (result == null)
            {
                return false;
            }
            if (Misc.IsStringEmpty(result.ER) && !Misc.IsStringEmpty(result.LN))
            {
                return true;
            }
            MessageBox.Show(string.Format("Документ не сохранен. {0}", result.ER), "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
    }

    /// <summary>
    /// Saves the document to the local cache (offline work; sent later by UploadDocuments).
    /// </summary>
    [CallParameters("FORM, DOCUMENT")]
    public class SaveDocumentLocal : IPluginInterface
    {
        public object Execute(object[] p)
        {
            Doc doc = p[1] as Doc;
            if (doc != null)
            {
                if (!doc.SaveToLocal())
                {
                    return false;
                }
                doc.AddToList();
                return true;
            }
            FormEdit form = p[0] as FormEdit;
            if (form == null || !form.SaveToLocal())
            {
                return false;
            }
            form.Document.AddDocumentToList();
            return true;
        }
    }

    /// <summary>
    /// Closes the window (its own closing asks whether to save changes).
    /// </summary>
    [CallParameters("FORM")]
    public class CloseDocument : IPluginInterface
    {
        public object Execute(object[] p)
        {
            Form form = p[0] as Form;
            if (form != null)
            {
                form.Close();
            }
            return true;
        }
    }

    /// <summary>
    /// A copy of the document (the active one in a list) with a new local link, in a new window.
    /// </summary>
    [CallParameters("DOCUMENT")]
    public class CopyDocument : IPluginInterface
    {
        public object Execute(object[] p)
        {
            Doc doc = p[0] as Doc;
            if (doc == null || !doc.MakeCopy(LinkCopyMode.None))
            {
                return false;
            }
            new FormDocument(doc).Show();
            return true;
        }
    }

    /// <summary>
    /// Deletes the marked (or active) documents of a list, or the document of a document window,
    /// from the local cache and the server.
    /// </summary>
    [CallParameters("FORM, DOCUMENT, SELECTED_LINKS")]
    public class DeleteDocument : IPluginInterface
    {
        public object Execute(object[] p)
        {
            FormDocumentList listForm = p[0] as FormDocumentList;
            string[] links = p[2] as string[];
            if (listForm == null)
            {
                // In a document window: its own document, in the list window that shows it.
                OldDocument old = p[1] as OldDocument;
                if (old != null && old.DocList != null)
                {
                    old.DocList.DeleteDocument(old.Link);
                    ((Form)p[0]).Close();
                    return true;
                }
                Doc doc = p[1] as Doc;
                if (doc == null)
                {
                    return false;
                }
                foreach (Form form in Application.OpenForms)
                {
                    FormDocumentList candidate = form as FormDocumentList;
                    if (candidate != null && candidate.DocumentList != null && candidate.DocumentList == doc.DocList)
                    {
                        listForm = candidate;
                    }
                }
                if (listForm == null)
                {
                    return false;
                }
                links = new[] { doc.Link };
            }
            if (links == null || links.Length == 0)
            {
                return false;
            }
            if (MessageBox.Show(string.Format("Удалить документы ({0})?", links.Length), "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return false;
            }
            bool deleted = listForm.DeleteDocuments(links);
            if (deleted && p[0] is FormDocument)
            {
                ((Form)p[0]).Close();
            }
            return deleted;
        }
    }

    /// <summary>
    /// A new row at the end of the document's table ARGS[0] (a grid's menu names its grid's alias):
    /// the document adds it, and the grid of that alias shows it.
    /// </summary>
    [CallParameters("DOCUMENT, ARGS")]
    public class AddRow : IPluginInterface
    {
        public object Execute(object[] p)
        {
            Doc doc = p[0] as Doc;
            string[] args = p[1] as string[];
            return doc != null && args != null && args.Length > 0 && doc.AddRow(new DataCoordinates(args[0], ""));
        }
    }

    #endregion

    #region List

    [CallParameters("FORM")]
    public class NewDocument : IPluginInterface
    {
        public object Execute(object[] p)
        {
            FormDocumentList form = p[0] as FormDocumentList;
            return form != null && form.OpenDocument(null) != null;
        }
    }

    [CallParameters("FORM, ACTIVE_LINK")]
    public class OpenDocument : IPluginInterface
    {
        public object Execute(object[] p)
        {
            FormDocumentList form = p[0] as FormDocumentList;
            string link = p[1] as string;
            if (form == null || Misc.IsStringEmpty(link))
            {
                return false;
            }
            form.OpenDocument(link);
            return true;
        }
    }

    [CallParameters("FORM")]
    public class RefreshList : IPluginInterface
    {
        public object Execute(object[] p)
        {
            FormDocumentList form = p[0] as FormDocumentList;
            if (form != null)
            {
                form.RefreshList();
            }
            return form != null;
        }
    }

    /// <summary>
    /// Sends the marked documents saved locally to the server.
    /// </summary>
    [CallParameters("FORM, SELECTED_LINKS")]
    public class UploadDocuments : IPluginInterface
    {
        public object Execute(object[] p)
        {
            FormDocumentList form = p[0] as FormDocumentList;
            return form != null && form.UploadDocuments(p[1] as string[]) > 0;
        }
    }

    [CallParameters("DOC_LIST")]
    public class CheckAll : IPluginInterface
    {
        public object Execute(object[] p)
        {
            Interfaces.IDocumentList list = p[0] as Interfaces.IDocumentList;
            if (list != null) list.SetAllChecks(true);
            return list != null;
        }
    }

    [CallParameters("DOC_LIST")]
    public class UncheckAll : IPluginInterface
    {
        public object Execute(object[] p)
        {
            Interfaces.IDocumentList list = p[0] as Interfaces.IDocumentList;
            if (list != null) list.SetAllChecks(false);
            return list != null;
        }
    }

    [CallParameters("DOC_LIST")]
    public class InverseSelection : IPluginInterface
    {
        public object Execute(object[] p)
        {
            Interfaces.IDocumentList list = p[0] as Interfaces.IDocumentList;
            if (list != null) list.InverseSelection();
            return list != null;
        }
    }

    [CallParameters("DOC_LIST")]
    public class CheckBeetweenSelected : IPluginInterface
    {
        public object Execute(object[] p)
        {
            Interfaces.IDocumentList list = p[0] as Interfaces.IDocumentList;
            if (list != null) list.CheckBeetweenSelected();
            return list != null;
        }
    }

    [CallParameters("DOC_LIST")]
    public class CheckFromStartTillCurrent : IPluginInterface
    {
        public object Execute(object[] p)
        {
            Interfaces.IDocumentList list = p[0] as Interfaces.IDocumentList;
            if (list != null) list.CheckFromStartTillCurrent();
            return list != null;
        }
    }

    [CallParameters("DOC_LIST")]
    public class CheckFromCurrentTillEnd : IPluginInterface
    {
        public object Execute(object[] p)
        {
            Interfaces.IDocumentList list = p[0] as Interfaces.IDocumentList;
            if (list != null) list.CheckFromCurrenttTillEnd();
            return list != null;
        }
    }

    /// <summary>
    /// The batch (initial) document over the marked documents.
    /// </summary>
    [CallParameters("FORM, SELECTED_LINKS")]
    public class OpenInitialDocument : IPluginInterface
    {
        public object Execute(object[] p)
        {
            FormDocumentList form = p[0] as FormDocumentList;
            return form != null && form.OpenInitialDocument(p[1] as string[]) != null;
        }
    }

    /// <summary>
    /// The register of the marked payment orders.
    /// </summary>
    [CallParameters("SELECTED_LINKS")]
    public class PrintReestr : IPluginInterface
    {
        public object Execute(object[] p)
        {
            string[] links = p[0] as string[];
            if (links == null || links.Length == 0)
            {
                return false;
            }
            new FormPrint(links).Show();
            return true;
        }
    }

    /// <summary>
    /// A server service mode (ARGS[0]) over the marked documents; its protocol is shown.
    /// </summary>
    [CallParameters("FORM, ARGS, SELECTED_LINKS")]
    public class ExecServiceMode : IPluginInterface
    {
        public object Execute(object[] p)
        {
            FormDocumentList form = p[0] as FormDocumentList;
            string[] args = p[1] as string[];
            if (form == null || args == null || args.Length == 0)
            {
                return false;
            }
            CommonUtils.ExecServiceModule(form.ObjectCode, args[0], p[2] as string[]);
            return true;
        }
    }

    /// <summary>
    /// The list's grid to an Excel file.
    /// </summary>
    [CallParameters("FORM")]
    public class ExportExcel : IPluginInterface
    {
        public object Execute(object[] p)
        {
            FormDocumentList form = p[0] as FormDocumentList;
            if (form == null)
            {
                return false;
            }
            return CommonUtils.ExportExcel(form.Grid, form.ObjectCode, "checked", new global::PelneNo.ExcelPrintParams { title = form.Text, dateStr = DateTime.Now.ToShortDateString() });
        }
    }

    #endregion
}
