using System;
using System.Drawing;
using System.Windows.Forms;


namespace LCC2
{
    public abstract partial class FormSelectELicenserOrLicense : FormWithELicensersAndLicenses
    {

        private ELicenserListGUIController_WhatToSelect m_SelectionMode;
        protected bool m_Canceled;
        protected bool m_Guided;

        private delegate void OnlineStatusRequestStartedDelegateType();
        private OnlineStatusRequestStartedDelegateType m_OnlineStatusRequestStartedDelegateType;

        private delegate void GotOnlineStatusDelegateType(int inOnlineStatus);
        private GotOnlineStatusDelegateType m_GotOnlineStatusDelegateType;

        protected unsafe LicenseDescription* m_ConcerningLicenseDescription;
        protected PictureBox pictureBoxIcon;
        private Label labelErrorText;
        private PictureBox pictureBoxErrorText;
        protected Label labelText;
        protected Label labelTitle;
        protected Button buttonOk;
        protected Button buttonCancel;
        

        //################### 

        public unsafe FormSelectELicenserOrLicense(LicenseDescription* inConcerningLicenseDescription, bool inGuided, ELicenserListGUIController_WhatToSelect inMode)
        {
            // The form counts as canceled until OK is pressed, so closing it any other way reports
            // cancel.
            m_Canceled = true;
            m_Guided = inGuided;

            // The pointer is stored, not copied, so the caller must keep the description alive for
            // the life of the form.
            m_ConcerningLicenseDescription = inConcerningLicenseDescription;
            m_SelectionMode = inMode;
            
            bool initialized = false;
            try
            {
                // These calls need buttonOk and the error labels to exist already, which means the
                // controls must be created before this point in construction.
                deviceListUpdateHasBegun();
                updateGUIDeviceList(false);
                initialized = true;
            }
            finally
            {
                // Disposes the half-built form if the device list setup throws.
                if (!initialized)
                    base.Dispose(true);
            }
        }

        public override void setTitle(string inTitle)
        {
						this.Text = inTitle;
            this.labelTitle.Text = inTitle;
        }
        public void setText(string inText)
        {
            this.labelText.Text = inText;
        }

        public void setOkButtonText(string inButtonText)
        {
            this.buttonOk.Text = inButtonText;
        }

        public void setCancelButtonText(string inButtonText)
        {
            this.buttonCancel.Text = inButtonText;
        }

        public void setIconID(string inIconID)
        {
            this.pictureBoxIcon.Image = (Image)LCC2WinResourceManager.getObject(inIconID);
        }

        public bool hasBeenCanceled()
        {
            return this.m_Canceled;
        }


				// ---------------------------------------------

        public override void licenseDownloadRequest ( ELicenserGUIController inELicenserGUIController, string inAC  )
        {
            // Nothing, this form is only for selecting and not for downloading licenses
        }

        public override void licenseInitializationRequest(LicenseGUIController inLicenseGUIController)
        {
            // Nothing, this form is only for selecting and not for activating/deactivating licenses
        }

        public override bool isDragAndDropAllowed()
        {
            return false;
        }

        public override bool shouldLicensesAreSelectable()
        {
            return false;
        }

        public override bool shoudShowButtonsInController()
        {
            return false;
        }

        public override ELicenserListGUIController_WhatToSelect getModeWhatToSelect()
        {
            return m_SelectionMode;
        }

        public override void focusELicenserListGUIController()
        {
            // The list panel may not exist yet when focus is asked for early in setup.
            if (tableLayoutPanelELicenser != null)
                tableLayoutPanelELicenser.Focus();
        }

        public override void setItemDescription(String inValue)
        {
            
        }



        public override void deviceListUpdateHasBegun()
        {
            // A single space rather than an empty string keeps the error label's height stable.
            setErrorText(false, " ");
            // OK stays disabled until a valid selection arrives after the refresh.
            this.buttonOk.Enabled = false;
            base.deviceListUpdateHasBegun();
        }



        //##################### 


				
				// --------------------------------------------
        public unsafe LicenseDescription* getConcerningLicenseDescription()
        {
            return this.m_ConcerningLicenseDescription;
        }
				// --------------------------------------------

        public void setErrorText(bool inErrorOccured, string inErrorText)
				{
						// GUIDED
						if (m_Guided)
						{
								// In guided mode the main text is only replaced on error. Clearing
								// an error does not restore the earlier text.
								if (inErrorOccured)
										this.labelText.Text = inErrorText;

						}
						else
						{
								if (inErrorOccured)
										pictureBoxErrorText.Visible = true;
								else
										pictureBoxErrorText.Visible = false;

								this.labelErrorText.Text = inErrorText;
						}
        }

        protected override void progressWindowClosed()
        {
            // Nothing yet
        }

        protected override void progressWindowFinished()
        {
            // Nothing yet
        }

        protected override void initializeOwnComponent()
        {
            base.initializeOwnComponent();
        }

        protected void buttonOk_Click(object sender, EventArgs e)
        {
            this.m_Canceled = false;
            Close();
        }

        protected void buttonCancel_Click(object sender, EventArgs e)
        {
            this.m_Canceled = true;
            Close();
        }

        protected void buttons_SizeChanged(object sender, EventArgs e)
        {
            // The 9-pixel gap keeps Cancel left of OK. For example, OK at 400 with Cancel 75 wide
            // places Cancel at 316.
            this.buttonCancel.Left = this.buttonOk.Left - this.buttonCancel.Width - 9;
            if (!m_Guided)
                labelErrorText_TextChanged(null, null);
        }

        protected void event_Load(object sender, EventArgs e)
        {
            updateTexts();
        }
    }
}
