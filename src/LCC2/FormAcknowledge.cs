/*
 * Shows a fixed-size acknowledgement dialog with an icon, a bold title, an OK button and a Cancel
 * button that is visible only in guided activation mode; one constructor can also add a
 * pre-checked checkbox. Callers build the dialog, set it up through the setters, show it, and then
 * read hasBeenCanceled and getCheckBoxState. Only the OK click clears m_Canceled, so closing the
 * window any other way reports a cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace LCC2
{
    public partial class FormAcknowledge : System.Windows.Forms.Form
    {
		/// <summary>
		/// When false, cancel() does nothing, so only the user can dismiss the dialog.
		/// </summary>
		private Boolean m_CanBeCanceledFromDeviceListUpdate;
		
		private Boolean m_Canceled;

        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelText;
        private System.Windows.Forms.PictureBox pictureBoxIcon;
        private System.Windows.Forms.CheckBox checkBox;
        /// <summary>
        /// Must be set before InitializeComponent runs, because the checkbox is created only when
        /// this is true; the checkbox setters and getCheckBoxState depend on it.
        /// </summary>
        private Boolean m_ShowCheckBox;

        public FormAcknowledge(string inTitle, Boolean inGuidedActivationMode, Boolean inCanBeCanceledFromDeviceListUpdate, Boolean inShowCheckBox)
        {
			m_CanBeCanceledFromDeviceListUpdate = inCanBeCanceledFromDeviceListUpdate;
			
			m_Canceled = true;
			
			m_ShowCheckBox = inShowCheckBox;
			
			// If InitializeComponent or InitializeCancelButton throws, the finally block frees the
			// partly built controls through base.Dispose, which skips this class's own cleanup,
			// and the exception still propagates.
			bool success = false;
			try
			{
				this.InitializeComponent();

                Text = inTitle;
				
				InitializeCancelButton(inGuidedActivationMode);
				
                success = true;
			}
			finally
			{
				if (!success)
				{
                    base.Dispose(true);
				}
			}
		}
		
        public FormAcknowledge(string inTitle, Boolean inGuidedActivationMode, Boolean inCanBeCanceledFromDeviceListUpdate)
        {
			m_CanBeCanceledFromDeviceListUpdate = inCanBeCanceledFromDeviceListUpdate;
			
			m_Canceled    = true;
			
			// This overload never creates the checkbox, so the checkbox accessors must not be used
			// on a dialog built with it.
			m_ShowCheckBox = false;
			
			bool success = false;
			try
			{
                InitializeComponent();

                Text = inTitle;
				
				InitializeCancelButton(inGuidedActivationMode);
				
				success = true;
			}
			finally
			{
				if (!success)
				{
                    base.Dispose(true);
				}
			}
		}
		
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.DisposeofManagedObjects();
				}
				finally
				{                                  
					// Runs in finally so the base form is disposed even if clearing the image
					// throws.
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
		private void DisposeofManagedObjects()
		{
            pictureBoxIcon.Image = null;
		}
		
		public void cancel()
		{
			if (m_CanBeCanceledFromDeviceListUpdate)
			{
				m_Canceled = true;
				
				this.Close();
			}
		}
		
		public void setTitle(string inTitle)
		{
            labelTitle.Text = inTitle;
		}
		
		/// <summary>
		/// Only the guided activation lets the user step back from an acknowledgement, so Cancel is
		/// shown in that mode alone.
		/// </summary>
		private void InitializeCancelButton(Boolean inGuidedActivationMode)
		{
            buttonCancel.Text    = "Cancel";
            buttonCancel.Visible = inGuidedActivationMode;
		}
		
		public void setButtonText(string inButtonText)
		{
            buttonOk.Text = inButtonText;
			
			Point fLocation = buttonOk.Location;
			
			Size msSize = buttonCancel.Size;
			
			// Places Cancel 10 pixels left of OK. With OK at X 368 and Cancel 75 wide, distance is
			// -85 and Cancel moves to X 283.
			int distance = 0 -10-(msSize.Width);
			
			Point newLocation = new Point(fLocation.X + distance, fLocation.Y);
			
			buttonCancel.Location = newLocation;
		}
		
		public void setIconID(string inIconID)
		{
			// The resource object is cast to Image, so the ID must name an image resource.
			pictureBoxIcon.Image = (Image) LCC2WinResourceManager.getObject(inIconID);
		}

		public void setCheckBoxText(string inCheckBoxText)
		{
            checkBox.Text = inCheckBoxText;
		}

		public void setCheckBoxState(Boolean inCheckBoxState)
		{
			checkBox.Checked = inCheckBoxState;
		}
		
		public Boolean getCheckBoxState()
		{
			return checkBox.Checked;
		}
		
		public Boolean hasBeenCanceled()
		{
			return m_Canceled;
		}
       
        private void buttonCancel_Click(System.Object sender, System.EventArgs e)
        {
			m_Canceled = true;
			
			this.Close();
		}

        private void buttonOk_Click(System.Object sender, System.EventArgs e)
        {
			m_Canceled = false;
			
			this.Close();
		}

        // Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelText = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
            this.AutoScaleMode = AutoScaleMode.None;
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.buttonOk.Location = new System.Drawing.Point(368, 175);
            this.buttonOk.Size = new System.Drawing.Size(165, 23);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			this.buttonOk.AutoSize = true;
            // 
            // PictureBoxIcon
            // 
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
            this.pictureBoxIcon.Visible = true;
            this.pictureBoxIcon.Location = new System.Drawing.Point(5, 5);
            this.pictureBoxIcon.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBoxIcon.Padding = new System.Windows.Forms.Padding(0);
            this.pictureBoxIcon.Size = new System.Drawing.Size(80, 80);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
            // 
            // ButtonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.buttonCancel.Location = new System.Drawing.Point(284, 175);
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
            // labelTitle
            // 
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(100, 9);
            this.labelTitle.Size = new System.Drawing.Size(434, 20);
            this.labelTitle.UseMnemonic = false;
            this.labelTitle.AutoSize = true;
            // 
            // labelText
            // 
            this.labelText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
            this.labelText.Location = new System.Drawing.Point(100, 29);
            this.labelText.Size = new System.Drawing.Size(434, 138);
			this.labelText.TextAlign = ContentAlignment.TopLeft;
            this.labelText.UseMnemonic = false;
            // 
            // FormAcknowledge
            // 
            this.Icon = (Icon) LCC2WinResourceManager.getObject("Icon");
            this.ClientSize = new System.Drawing.Size(540, 206);
            this.ShowInTaskbar = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.AutoSize = true;
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.pictureBoxIcon);
            if (m_ShowCheckBox)
            {
                System.Windows.Forms.CheckBox checkBox_ = new System.Windows.Forms.CheckBox();
                this.checkBox = checkBox_;
                checkBox_.Anchor = ((System.Windows.Forms.AnchorStyles.Left));
                this.checkBox.AutoSize = true;
                this.checkBox.Checked = true;
                this.checkBox.CheckState = CheckState.Checked;
                this.checkBox.Location = new System.Drawing.Point(12, 175);
                this.checkBox.Size = new System.Drawing.Size(15, 14);
                this.checkBox.TabIndex = 1;
                this.checkBox.UseVisualStyleBackColor = true;
                this.checkBox.Enabled = m_ShowCheckBox;
                this.Controls.Add(this.checkBox);
            }
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
