/*
 * Drives start-up through Program.Start against the server of the shared Session. The tests cover
 * a good log-in that opens the main window and loads the navigator, a wrong password that is
 * refused with one message, and a period that is saved and then read back. Each test first
 * rewrites the user config so that earlier edits do not carry over. The constructor installs the
 * Windows Forms context, and WaitFor pumps messages so background loads can finish on this thread.
 * AllNodes and AllControls walk their trees depth first, each parent before its children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using VALSANO.Web.SmartBudget;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Forms;
using VALSANO.Web.SmartBudget.PelneNo;
using Xunit;

namespace SmartBudget.Tests
{
    /// <summary>The start: log-in against the stand-in server, the main window and its navigator.</summary>
    [Collection("session")]
    public class StartTests
    {
        /// <summary>
        /// One Session for every test in the "session" collection, shared through the collection
        /// fixture.
        /// </summary>
        private readonly Session m_session;

        public StartTests(Session session)
        {
            m_session = session;
            Session.UseWindowsFormsContext();
        }

        /// <summary>Pumps the window messages until the condition holds (loads finish in the background).
        /// Work started while pumping reports to the window context: under xunit's own context of the test
        /// method, xunit would wait after the method for completions that only this thread can run.</summary>
        public static void WaitFor(Func<bool> condition, int seconds = 30)
        {
            // It is set on every call as well, so callers from other classes also get completions
            // on this thread.
            Session.UseWindowsFormsContext();
            DateTime until = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                // The condition is checked before the time limit, so one that already holds
                // returns at once. A failed Assert ends the wait by throwing.
                Assert.True(DateTime.Now < until, "timed out");
                Application.DoEvents();
                // With the default 30 seconds and 20 ms sleeps, the loop makes at most about 1500
                // passes.
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Items are yielded lazily, so a caller can stop early without walking the whole tree.
        /// </summary>
        public static IEnumerable<UltraTreeNode> AllNodes(TreeNodesCollection nodes)
        {
            foreach (UltraTreeNode node in nodes)
            {
                yield return node;
                foreach (UltraTreeNode child in AllNodes(node.Nodes))
                    yield return child;
            }
        }

        public static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in AllControls(c))
                    yield return child;
            }
        }

        /// <summary>The text of one column in every row of the grid, in display order.</summary>
        public static string[] Column(UltraGrid grid, string key)
        {
            return grid.Rows.Cast<UltraGridRow>().Select(r => r.Cells[key].Text).ToArray();
        }

        [Fact]
        public void StartShowsTheMainWindowWithTheServersNavigator()
        {
            m_session.WriteUserConfig();
            var asked = new List<string>();
            // The message callback records each text and answers Cancel. The second delegate
            // returns false, and the wrong-password test counts its calls as log-ins.
            FormMain form = Program.Start((text, buttons, icon) => { asked.Add(text); return DialogResult.Cancel; }, () => false);
            Assert.NotNull(form);
            Assert.Empty(asked);
            try
            {
                form.Show();
                Assert.Same(form, Application.OpenForms["FormMain"]);
                Assert.True(form.IsMdiContainer);
                UltraTree navigator = form.Controls.OfType<UltraTree>().Single();
                // The navigator fills in the background, so the test waits for a childless node
                // tagged TreeLeaf before checking the tree.
                WaitFor(() => AllNodes(navigator.Nodes).Any(n => n.Nodes.Count == 0 && n.Tag is TreeLeaf));
                // the payment orders leaf of the server's navigator carries its object code
                Assert.Contains(AllNodes(navigator.Nodes), n => n.Tag != null && n.Tag.ToString() == "DOCUMENTS_T0401002");
                // a folder is marked as a node, a leaf is not
                Assert.All(AllNodes(navigator.Nodes), n => Assert.Equal(n.Nodes.Count > 0, ((TreeLeaf)n.Tag).IsParent));
                Assert.True(SmartClientSettings.Authorized);
            }
            finally
            {
                // Closing in finally keeps a failed assert from leaving FormMain in OpenForms for
                // later tests.
                form.Close();
            }
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            m_session.WriteUserConfig();
            // This only takes effect if the shipped config holds exactly that password text.
            System.IO.File.WriteAllText(m_session.UserConfig,
                System.IO.File.ReadAllText(m_session.UserConfig).Replace("Password=12345", "Password=wrong"));
            try
            {
                var asked = new List<string>();
                int logins = 0;
                FormMain form = Program.Start((text, buttons, icon) => { asked.Add(text); return DialogResult.OK; },
                                              () => { logins++; return false; });
                // A refused log-in returns null after one message and one log-in call, with no
                // retry.
                Assert.Null(form);
                Assert.Single(asked);
                Assert.Contains("Неверное имя пользователя или пароль", asked[0]);
                Assert.Equal(1, logins);
            }
            finally
            {
                // The config is restored even on failure, so the shared session stays usable.
                m_session.WriteUserConfig();
            }
        }

        [Fact]
        public void ChangedPeriodIsReadBackFromTheServer()
        {
            m_session.WriteUserConfig();
            // The manager is forced online so that GetData and Save talk to the server.
            VALSANO.Web.SmartBudget.Service.ObjectManager.State = VALSANO.Web.SmartBudget.Service.ManagerState.Online;
            DateManager dates = DateManager.GetDateManager();
            Assert.True(dates.GetData(true));
            // Расчетный период… shows the kind of the stored period
            using (var form = new FormPeriod(dates))
                Assert.Equal("за месяц", form.Controls.Find("cbShowFor", true).Single().Text);
            // The test picks whichever of two fixed dates differs from the stored one, so the save
            // always changes the value.
            DateTime current = dates.Current.Date == new DateTime(2026, 3, 15) ? new DateTime(2026, 4, 20) : new DateTime(2026, 3, 15);
            dates.Current = current;
            OperationResult saved = OperationResult.None;
            // The handler is attached before Save because the result arrives later through Saved.
            dates.Saved += (sender, result) => saved = result;
            dates.Save();
            WaitFor(() => saved != OperationResult.None);
            Assert.Equal(OperationResult.rsSuccess, saved);

            // The period is asked for again with GetData(true), so the compared value comes from
            // the second fetch.
            DateManager again = DateManager.GetDateManager();
            Assert.True(again.GetData(true));
            Assert.Equal(current, again.Current.Date);
        }
    }
}
