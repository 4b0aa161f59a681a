/*
 * Persists and restores the form's window placement through BoundsConfigSection, optionally with a
 * document code, but only while SmartClientSettings.SaveWindowPosition is on. Subclasses call the
 * protected Save and Load methods themselves. With the setting off, every method returns at once
 * and StartPosition is left unchanged.
 */
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.PelneNo;

namespace VALSANO.Web.SmartBudget.Classes
{
    public class BoundsStorableForm : Form
    {
        public BoundsStorableForm()
        {
            if (!SmartClientSettings.SaveWindowPosition)
                return;
            // Manual makes Windows Forms honour a Location set in code, so restored coordinates
            // are not overridden when the form is shown.
            StartPosition = FormStartPosition.Manual;
        }

        protected void SaveBounds()
        {
            if (!SmartClientSettings.SaveWindowPosition)
                return;

            BoundsConfigSection.SaveFormBounds(this);
        }
        protected void SaveBounds(string docCode)
        {
            if (!SmartClientSettings.SaveWindowPosition)
                return;

            BoundsConfigSection.SaveFormBounds(this, docCode);
        }

        protected void LoadBounds()
        {
            if (!SmartClientSettings.SaveWindowPosition)
                return;

            // A false result means no stored bounds were applied, so the form uses a system-chosen
            // location instead of staying Manual at its default coordinates.
            if (!BoundsConfigSection.LoadFormBounds(this))
                StartPosition = FormStartPosition.WindowsDefaultLocation;
        }
        protected void LoadBounds(string docCode)
        {
            if (!SmartClientSettings.SaveWindowPosition)
                return;

            if (!BoundsConfigSection.LoadFormBounds(this, docCode))
                StartPosition = FormStartPosition.WindowsDefaultLocation;
        }
        protected void LoadPosition()
        {
            if (!SmartClientSettings.SaveWindowPosition)
                return;

            if (!BoundsConfigSection.LoadFormPosition(this))
                StartPosition = FormStartPosition.WindowsDefaultLocation;
        }
        protected void LoadPosition(string docCode)
        {
            if (!SmartClientSettings.SaveWindowPosition)
                return;
            
            if (!BoundsConfigSection.LoadFormPosition(this, docCode))
                StartPosition = FormStartPosition.WindowsDefaultLocation;
        }
    }
}
