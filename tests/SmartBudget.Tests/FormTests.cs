/*
 * Builds the bank dialog from a row dictionary, finds its editors by name anywhere in the control
 * tree, edits one and clicks the accept button. It then checks that Result holds both the edited
 * column and the untouched one, and that it leaves out a column the row never had.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using VALSANO.Web.SmartBudget.Forms;
using Xunit;

namespace SmartBudget.Tests
{
    /// <summary>A designer-built dialog shows its editors, and what the user enters comes back.</summary>
    [Collection("session")]
    public class FormTests
    {
        /// <summary>
        /// Takes the shared session only so the class runs inside the session collection; nothing
        /// from it is kept.
        /// </summary>
        public FormTests(Session session)
        {
        }

        [Fact]
        public void BankDialogReturnsWhatWasEntered()
        {
            var row = new Dictionary<string, object> { { "CBANK", "044525225" }, { "BANK_NAME", "Банк" }, { "CITY", "Москва" } };
            using (var form = new FormAddBank(row, null))
            {
                form.Show();
                Control[] found = form.Controls.Find("bankText", true);
                // Single fails the test if the name matches no control or more than one; the
                // search includes nested containers.
                var bank = (UltraTextEditor)found.Single();
                Assert.Equal("Банк", bank.Text);
                // a column the row lacks is not offered
                Assert.False(((UltraTextEditor)form.Controls.Find("sbankText", true).Single()).Enabled);

                bank.Text = "Сбербанк";
                var ok = (UltraButton)form.Controls.Find("ubOK", true).Single();
                Assert.Same(ok, form.AcceptButton);
                // PerformClick runs the same handler as a user click, and the Result checks below
                // depend on it.
                ok.PerformClick();

                Assert.Equal("Сбербанк", form.Result["BANK_NAME"]);
                Assert.Equal("044525225", form.Result["CBANK"]);
                // A key absent from the input row stays absent from Result rather than coming back
                // empty.
                Assert.False(form.Result.ContainsKey("BANK_SNAME"));
            }
        }
    }
}
