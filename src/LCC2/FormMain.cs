using System;
using System.Windows.Forms;

namespace LCC2
{
    /// <summary>
    /// The main window: the eLicensers on the left, the licenses of the selected one on the right,
    /// and a button that opens the guided activation code dialog. The help screen shows at start
    /// while its "show always" setting is on.
    /// </summary>
    public class FormMain : FormWithELicensersAndLicenses
    {
        private Button buttonActivationCode;

        public FormMain()
        {
            deviceListUpdateHasBegun();
            updateGUIDeviceList(false);
        }

        protected override void InitializeComponent()
        {
            base.InitializeComponent();
            // The size comes first, so the anchored controls keep their distances to the edges.
            this.ClientSize = new System.Drawing.Size(850, 500);
            this.buttonActivationCode = new System.Windows.Forms.Button();
            // 
            // buttonActivationCode
            // 
            this.buttonActivationCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonActivationCode.AutoSize = true;
            this.buttonActivationCode.Location = new System.Drawing.Point(686, 12);
            this.buttonActivationCode.Size = new System.Drawing.Size(152, 23);
            this.buttonActivationCode.TabIndex = 0;
            this.buttonActivationCode.Text = "Enter Activation Code";
            this.buttonActivationCode.UseVisualStyleBackColor = true;
            this.buttonActivationCode.Click += new System.EventHandler(this.buttonActivationCode_Click);
            // Mono leaves right-anchored controls out of the AutoSize height, so the panel keeps its own.
            this.panelBottom.MinimumSize = new System.Drawing.Size(0, 51);
            this.panelBottom.Controls.Add(this.buttonActivationCode);
            // 
            // FormMain
            // 
            this.tableLayoutPanelAll.Location = new System.Drawing.Point(12, 12);
            this.tableLayoutPanelAll.Size = new System.Drawing.Size(826, 436);
            this.MinimumSize = new System.Drawing.Size(640, 400);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "eLicensers and Licenses";
            this.Load += new System.EventHandler(this.event_Load);
            this.Shown += new System.EventHandler(this.event_Shown);
            this.FinishInitializeComponent();
        }

        private void event_Load(object sender, EventArgs e)
        {
            updateTexts();
        }

        private void event_Shown(object sender, EventArgs e)
        {
            FormHelpScreen lFormHelpScreen = new FormHelpScreen();
            if (lFormHelpScreen.shouldShow())
                lFormHelpScreen.ShowDialog(this);
            lFormHelpScreen.Dispose();
        }

        private void buttonActivationCode_Click(object sender, EventArgs e)
        {
            FormActivationCodeInput_Guided lFormActivationCodeInput = new FormActivationCodeInput_Guided(this, "");
            lFormActivationCodeInput.ShowDialog(this);
            lFormActivationCodeInput.Dispose();
        }

        /// <summary>
        /// Selects again the eLicenser that was selected before the update, else the first one.
        /// </summary>
        public override void doSelectingAfterDeviceUpdate()
        {
            ELicenserGUIController lELicenserGUIController = tableLayoutPanelELicenser.getELicenserGUIControllerToSelect(m_LastELicenserSerial);
            if (lELicenserGUIController != null)
                selectELicenserGUIController(lELicenserGUIController);
        }

        public override ELicenserListGUIController_WhatToSelect getModeWhatToSelect()
        {
            return ELicenserListGUIController_WhatToSelect.kELicenserListGUIController_WhatToSelectELicenser;
        }

        public override bool shouldLicensesAreSelectable()
        {
            return true;
        }

        public override bool isDragAndDropAllowed()
        {
            return false;
        }

        public override bool shoudShowButtonsInController()
        {
            return false;
        }

        public override void licenseDownloadRequest(ELicenserGUIController inELicenserGUIController, string inAC)
        {
            // Nothing, licenses come through the activation code dialog
        }

        public override void licenseInitializationRequest(LicenseGUIController inLicenseGUIController)
        {
            // Nothing, the main window does not activate or deactivate licenses
        }

        public override void setItemDescription(string inValue)
        {
        }

        protected override void progressWindowClosed()
        {
            // Nothing, the main window opens no progress window
        }

        protected override void progressWindowFinished()
        {
            // Nothing, the main window opens no progress window
        }
    }
}
