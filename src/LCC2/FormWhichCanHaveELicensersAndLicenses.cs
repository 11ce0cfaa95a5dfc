using System;
using System.Windows.Forms;

namespace LCC2
{
    /// <summary>
    /// Base class for every form that can show eLicensers and licenses: the device and license
    /// controllers and FormProgress talk to a form through these members.
    /// </summary>
    public abstract class FormWhichCanHaveELicensersAndLicenses : Form
    {
        private MethodInvoker m_ProgressWindowClosedDelegateType;
        private MethodInvoker m_ProgressWindowFinishedDelegateType;

        public FormWhichCanHaveELicensersAndLicenses()
        {
            m_ProgressWindowClosedDelegateType = new MethodInvoker(this.progressWindowClosed);
            m_ProgressWindowFinishedDelegateType = new MethodInvoker(this.progressWindowFinished);
        }

        public abstract void selectGrayELicenserGUIControllerBySerial(string inSerial);

        public abstract void selectLicenseGUIMainFormController(LicenseGUIMainFormController inLicenseGUIMainFormController);

        public abstract void selectELicenserGUIController(ELicenserGUIController inELicenserGUIController);

        public abstract void focusELicenserListGUIController();

        public abstract void copySerialOfSelectedELicenser();

        public abstract void licenseDownloadRequest(ELicenserGUIController inELicenserGUIController, string inAC);

        public abstract void licenseInitializationRequest(LicenseGUIController inLicenseGUIController);

        public abstract void setItemDescription(string inValue);

        public abstract bool isDragAndDropAllowed();

        public abstract bool shouldLicensesAreSelectable();

        public abstract bool shoudShowButtonsInController();

        public abstract void event_KeyDown(object sender, KeyEventArgs e);

        /// <summary>
        /// Called on the UI thread once the user closed the progress window.
        /// </summary>
        protected abstract void progressWindowClosed();

        /// <summary>
        /// Called on the UI thread once the progress window's process has finished.
        /// </summary>
        protected abstract void progressWindowFinished();

        public virtual void setTitle(string inTitle)
        {
            this.Text = inTitle;
        }

        /// <summary>
        /// The X-position where a button has to be.
        /// </summary>
        public virtual int getButtonPositionBaseX()
        {
            return 0;
        }

        protected virtual void initializeOwnComponent()
        {
        }

        /// <summary>
        /// Callable from any thread; dropped while the form is hidden.
        /// </summary>
        public void progressWindowClosedDelegator()
        {
            if (this.Visible)
            {
                BeginInvoke(m_ProgressWindowClosedDelegateType);
            }
        }

        public void progressWindowFinishedDelegator()
        {
            if (this.Visible)
            {
                BeginInvoke(m_ProgressWindowFinishedDelegateType);
            }
        }
    }
}
