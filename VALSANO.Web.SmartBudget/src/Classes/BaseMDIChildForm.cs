using System.Windows.Forms;

using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Базовая дочерняя форма приложения.
    /// </summary>
    public class BaseMDIChildForm : BoundsStorableForm
    {
        /// <summary>
        /// Default constructor (Studio сможет создать инстанс формы).
        /// </summary>
        public BaseMDIChildForm() : this( false ) {}
        /// <summary>
        /// Конструктор. Создает форму.
        /// </summary>
        /// <param name="openAsDialog">Плохое название, но означает, 
        /// что форма открывается не как дочерняя главной формы
        /// и не отображается в Taskbar.</param>
        public BaseMDIChildForm( bool openAsDialog )
        {
            // The parent is looked up by the form name "FormMain"; if no such form is open, the
            // MdiParent assignment gets null.
            if( !openAsDialog )
                MdiParent = (Form) Application.OpenForms[ "FormMain" ];
            else
                ShowInTaskbar = false;
        }

    }
}
