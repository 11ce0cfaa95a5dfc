/*
 * Abstract base for the modal selection dialogs. It has an icon, a bold title and an instruction
 * text on top, and an error line with OK and Cancel in the bottom panel. The constructor starts a
 * device-list update right away. Downloads, activation requests, drag and drop, license selection
 * and controller buttons are turned off. m_Guided decides where errors appear: in the instruction
 * text, or in a red label with an error icon. m_Canceled starts true, and in this class only
 * buttonOk_Click sets it false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace LCC2
{
    public abstract partial class FormSelectELicenserOrLicense : FormWithELicensersAndLicenses
    {

        /// <summary>
        /// Reported to the list controllers through getModeWhatToSelect.
        /// </summary>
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
            // Starting as canceled means closing through the title bar also counts as Cancel.
            m_Canceled = true;
            m_Guided = inGuided;

            m_ConcerningLicenseDescription = inConcerningLicenseDescription;
            m_SelectionMode = inMode;
            
            bool initialized = false;
            try
            {
                // deviceListUpdateHasBegun uses buttonOk and the error controls, so they must
                // exist before this body runs.
                deviceListUpdateHasBegun();
                updateGUIDeviceList(false);
                initialized = true;
            }
            finally
            {
                // On failure the partly built form is disposed before the exception leaves the
                // constructor.
                if (!initialized)
                    base.Dispose(true);
            }
        }

        /// <summary>
        /// The title goes both to the window caption and to the bold label.
        /// </summary>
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

        /// <summary>
        /// This and the next two overrides return false, which keeps the lists pure pickers.
        /// </summary>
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
            // Guards against a call before the device table exists.
            if (tableLayoutPanelELicenser != null)
                tableLayoutPanelELicenser.Focus();
        }

        public override void setItemDescription(String inValue)
        {
            
        }



        public override void deviceListUpdateHasBegun()
        {
            // A single space is passed. In guided mode nothing changes; otherwise the error icon
            // is hidden and the label is blanked.
            setErrorText(false, " ");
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
								// In guided mode an error replaces the instruction text, and a
								// non-error leaves the text untouched.
								if (inErrorOccured)
										this.labelText.Text = inErrorText;

						}
						else
						{
								if (inErrorOccured)
										pictureBoxErrorText.Visible = true;
								else
										pictureBoxErrorText.Visible = false;

								// This assignment fires labelErrorText_TextChanged, which resizes
								// the label.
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
            // Within this class, this is the only place that marks the dialog as confirmed.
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
            // Keeps Cancel 9 pixels left of OK. For example, OK at Left 766 and Cancel 75 wide
            // give Cancel Left 682, as in the designer.
            this.buttonCancel.Left = this.buttonOk.Left - this.buttonCancel.Width - 9;
            // Only the non-guided layout shows the error label, so it is resized only there.
            if (!m_Guided)
                labelErrorText_TextChanged(null, null);
        }

        protected void event_Load(object sender, EventArgs e)
        {
            updateTexts();
        }

        /// <summary>
        /// The error text fills the room left of Cancel, so a long message wraps before the buttons.
        /// </summary>
        private void labelErrorText_TextChanged(object sender, EventArgs e)
        {
            // For example, Cancel at Left 682 and the label at Left 30 give a width of 643.
            this.labelErrorText.Width = this.buttonCancel.Left - this.labelErrorText.Left - 9;
        }

        /// <summary>
        /// Selects again the eLicenser that was selected before the update, else the first one.
        /// </summary>
        public override void doSelectingAfterDeviceUpdate()
        {
            // m_LastELicenserSerial names the device selected before the update.
            ELicenserGUIController lELicenserGUIController = tableLayoutPanelELicenser.getELicenserGUIControllerToSelect(m_LastELicenserSerial);
            // With no match nothing is selected, and OK stays disabled from
            // deviceListUpdateHasBegun.
            if (lELicenserGUIController != null)
                selectELicenserGUIController(lELicenserGUIController);
        }

        protected unsafe override void errorOccuredDuringDeviceListUpdate(LCC2Exception* inException)
        {
            // The message is copied into a managed string before the base handler receives the
            // exception.
            setErrorText(true, new string(inException->message));
            base.errorOccuredDuringDeviceListUpdate(inException);
        }

        protected override void InitializeComponent()
        {
            base.InitializeComponent();
            // The size comes first, so the anchored controls keep their distances to the edges.
            this.ClientSize = new System.Drawing.Size(850, 590);
            this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelText = new System.Windows.Forms.Label();
            this.pictureBoxErrorText = new System.Windows.Forms.PictureBox();
            this.labelErrorText = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxErrorText)).BeginInit();
            // 
            // pictureBoxIcon
            // 
            this.pictureBoxIcon.Location = new System.Drawing.Point(9, 9);
            this.pictureBoxIcon.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBoxIcon.Size = new System.Drawing.Size(80, 80);
            this.pictureBoxIcon.TabStop = false;
            // 
            // labelTitle
            // 
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(100, 9);
            this.labelTitle.Size = new System.Drawing.Size(740, 20);
            this.labelTitle.UseMnemonic = false;
            // 
            // labelText
            // 
            this.labelText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelText.Location = new System.Drawing.Point(100, 29);
            this.labelText.Size = new System.Drawing.Size(740, 60);
            this.labelText.UseMnemonic = false;
            // 
            // pictureBoxErrorText
            // 
            this.pictureBoxErrorText.Image = (Image)LCC2WinResourceManager.getObject("ErrorIcon");
            this.pictureBoxErrorText.Location = new System.Drawing.Point(9, 14);
            this.pictureBoxErrorText.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxErrorText.TabStop = false;
            this.pictureBoxErrorText.Visible = false;
            // 
            // labelErrorText
            // 
            this.labelErrorText.ForeColor = System.Drawing.Color.Red;
            this.labelErrorText.Location = new System.Drawing.Point(30, 10);
            this.labelErrorText.Size = new System.Drawing.Size(640, 36);
            this.labelErrorText.UseMnemonic = false;
            this.labelErrorText.TextChanged += new System.EventHandler(this.labelErrorText_TextChanged);
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.AutoSize = true;
            this.buttonOk.Enabled = false;
            this.buttonOk.Location = new System.Drawing.Point(766, 10);
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            this.buttonOk.SizeChanged += new System.EventHandler(this.buttons_SizeChanged);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.Location = new System.Drawing.Point(682, 10);
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            this.buttonCancel.SizeChanged += new System.EventHandler(this.buttons_SizeChanged);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.pictureBoxErrorText);
            this.panelBottom.Controls.Add(this.labelErrorText);
            this.panelBottom.Controls.Add(this.buttonOk);
            this.panelBottom.Controls.Add(this.buttonCancel);
            // 
            // FormSelectELicenserOrLicense
            // 
            this.tableLayoutPanelAll.Location = new System.Drawing.Point(9, 100);
            this.tableLayoutPanelAll.Size = new System.Drawing.Size(832, 434);
            this.Controls.Add(this.pictureBoxIcon);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.labelText);
            this.MinimumSize = new System.Drawing.Size(640, 400);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.event_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxErrorText)).EndInit();
            this.FinishInitializeComponent();
        }
    }
}
