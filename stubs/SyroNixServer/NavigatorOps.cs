// Stand-in for the program's application server (SyroNix): navigator tree and toolbars.
// Answers from system.xml (navigator, toolbar) and objects/<CODE>.xml (INIT_METHOD).
using System.Data;
using System.Linq;
using PelneNo.Services;

namespace SyroNixServer
{
    public sealed class NavigatorOps : Ops
    {
        private static readonly string[] ToolColumns =
            { "title", "execute_smart", "icon", "style", "button", "access_mask", "hotkey", "code", "visible", "parent_button" };

        public NavigatorOps(Store store) : base(store) { }

        /// <summary>The tree as a table: LINK, LINK_SELF (parent, NULL for roots), NAME, OBJ_CODE, IMAGE_N, IMAGE_NEXP.</summary>
        public ServerQueryResult GetNavigatorTree(string cS)
        {
            Store.Login(cS);
            return Packed(Store.Table("navigator").Copy());
        }

        /// <summary>The name of the method that opens the object (its INIT_METHOD).</summary>
        public ServerQueryResult GetInitMethod(string cS, string oC)
        {
            Store.Login(cS);
            return Ok(Store.Object(oC).Tables["object"].Rows[0]["INIT_METHOD"].ToString());
        }

        /// <summary>The toolbar of an object: kind "1" list (view), "2" edit; or of a grid control (its
        /// menu, by the control's code). Tables[0] the buttons, Tables[1] the sub-buttons
        /// (parent_button = a button of Tables[0]).</summary>
        public ServerQueryResult GetToolBar(string cS, string code, string kind, string mask, string navLink)
        {
            Store.Login(cS);
            DataRow[] rows = Store.Table("toolbar").Select(string.Format("OBJ_CODE = '{0}' AND KIND = '{1}'", code.Replace("'", "''"), kind.Replace("'", "''")));
            if (rows.Length == 0)
            {
                Store.Object(code);
                throw new Refusal(string.Format("Для объекта {0} нет панели инструментов вида {1}.", code, kind));
            }
            var ds = new DataSet("toolbar");
            DataTable buttons = ds.Tables.Add("buttons"), subButtons = ds.Tables.Add("subbuttons");
            foreach (string c in ToolColumns)
            {
                buttons.Columns.Add(c, typeof(string));
                subButtons.Columns.Add(c, typeof(string));
            }
            foreach (DataRow row in rows)
            {
                DataTable target = row["parent_button"].ToString().Length == 0 ? buttons : subButtons;
                target.Rows.Add(ToolColumns.Select(c => row[c]).ToArray());
            }
            return Packed(ds);
        }

        /// <summary>The older name of GetToolBar (FormEdit, tree context menus): the same payload.</summary>
        public ServerQueryResult GetToolbar(string cS, string code, string kind, string mask, string navLink)
        {
            return GetToolBar(cS, code, kind, mask, navLink);
        }
    }
}
