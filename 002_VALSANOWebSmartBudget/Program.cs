using System;
using System.Windows.Forms;

namespace VALSANO.Web.SmartBudget
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
        }
    }
}
