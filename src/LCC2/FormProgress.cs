/*
 * Shows the progress of one LCC process whose steps come from a worker thread. Each step goes
 * through setLCCProcessCallbackSteppingInfoDelegator, which uses Invoke to move it onto the UI
 * thread, where setLCCProcessCallbackSteppingInfo updates the title, text, progress text and bar.
 * While m_InProgress is true, the FormClosing handler refuses every close. The finishing step
 * clears that flag, records success, enables Close and notifies the parent, and clicking Close
 * then closes the window and notifies the parent again. setParent must be called before the
 * finishing step, and resetFields prepares the form for another run.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace LCC2
{
    public partial class FormProgress : System.Windows.Forms.Form
    {
		/// <summary>
		/// Receives the finished and closed notifications. The form does not own it, so disposal
		/// only drops the reference.
		/// </summary>
		protected FormWhichCanHaveELicensersAndLicenses m_Parent;

        /// <summary>
        /// Built once in the constructor and reused by every Invoke call.
        /// </summary>
        unsafe private SetLCCProcessCallbackSteppingInfoDelegateType m_SetLCCProcessCallbackSteppingInfoDelegateType;

        private LCCProcessType m_LCCProcessType;
		
		/// <summary>
		/// Stays false until a finishing step arrives, so wasSuccess reports failure for a process
		/// that has not ended.
		/// </summary>
		private bool m_Succeeded;

		/// <summary>
		/// Starts true, and event_FormClosing cancels any close request while it is set.
		/// </summary>
		private bool m_InProgress;
		
        private System.Windows.Forms.Label labelText;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Label labelProgressText;
        private System.Windows.Forms.PictureBox pictureBoxIcon;
        private System.Windows.Forms.ProgressBar progressBarMain;

        unsafe public FormProgress(string inTitle)
        {
			m_Parent 		= null;
			
			m_Succeeded  	= false;
			
			m_InProgress 	= true;
			
			// Holds no real process type until the first started step replaces it.
			m_LCCProcessType = (LCCProcessType) (-1);
			
			bool success = false;
			try
			{
				this.InitializeComponent();
				
				m_SetLCCProcessCallbackSteppingInfoDelegateType = new SetLCCProcessCallbackSteppingInfoDelegateType(this.setLCCProcessCallbackSteppingInfo);
				
				this.Text = inTitle;
				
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
		
        unsafe override protected void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.DisposeofManagedObjects();
				}
				finally
				{                                  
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
			m_Parent = null;
		}
		
		public void setParent(FormWhichCanHaveELicensersAndLicenses inParent)
		{
			m_Parent = inParent;
		}
		
		/// <summary>
		/// Makes the form reusable. It detaches the parent, blanks the labels and icon, zeroes the
		/// bar, disables Close and sets m_InProgress again, so the window cannot close until the
		/// next process finishes. A parent must be set again afterwards.
		/// </summary>
		public void resetFields()
		{
			m_Parent = null;
			
			m_LCCProcessType = (LCCProcessType) (-1);

			this.setTitle("");
			this.setText("");
			this.setButtonText("");
			this.setIconID("");
			this.setProgressText("");
			this.setProgress(0.0);
			
			buttonClose.Enabled = false;
			
			m_InProgress = true;
		}
		
		unsafe public Boolean wasSuccess()
		{
			return m_Succeeded;
		}

		protected void setTitle(string inTitle)
		{
            labelTitle.Text = inTitle;
		}

		protected void setText(string inText)
		{
            labelText.Text = inText;
		}
		
		protected void setButtonText(string inButtonText)
		{
            buttonClose.Text = inButtonText;
		}
		
		protected void setIconID(string inIconID)
		{
			pictureBoxIcon.Image = (Image) LCC2WinResourceManager.getObject(inIconID);
		}
		
		protected void setProgressText(string inProgressText)
		{
            labelProgressText.Text = inProgressText;
		}
		
		protected void setProgress(double inProgress)
		{
			// The bar runs from 0 to 1000, so the fraction is scaled by 1000 and truncated: 0.4567
			// gives 456. Values up to 1.002 are treated as 1.0, so a step reporting 1.001 fills
			// the bar; anything larger leaves the bar unchanged.
			if ((inProgress > 1.0) && (inProgress <= 1.002))
			{
				inProgress = 1.0;
			}
		
			if (inProgress <= 1.0)
			{															
                progressBarMain.Value = (int) (inProgress * 1000.0);
			}
		}
		
        /// <summary>
        /// Maps a process type to a resource ID for the icon; an empty string means no icon.
        /// </summary>
        protected string getIconForProcess(LCCProcessType inLCCProcessType)
		{
			// Several process types share an icon ID and several have none. Types not listed here
			// fall through to the empty string after the switch.
			switch (inLCCProcessType)
			{
				case LCCProcessType.kLCCProcessTypeFindTrusted:
				{
					return "5010";
				}
				break;
				case LCCProcessType.kLCCProcessTypeOpenTrusted:
				case LCCProcessType.kLCCProcessTypeCloseTrusted:
				case LCCProcessType.kLCCProcessTypeLibraryIdentification:
				{
					return "";
				}
				break;
				case LCCProcessType.kLCCProcessTypeLibraryIdentificationVerification:
				{
					return "5015";
				}
				break;
				case LCCProcessType.kLCCProcessTypeResolveActivationCode:
				{
					return "5014";
				}
				break;
				case LCCProcessType.kLCCProcessTypeDownloadLicense:
				{
					return "";
				}
				break;
				case LCCProcessType.kLCCProcessTypeStoreLicense:
				{
					return "5012";
				}
				break;
				case LCCProcessType.kLCCProcessTypeValidateLicense:
				{
					return "";
				}
				break;
				case LCCProcessType.kLCCProcessTypeRetrieveLicense:
				{
					return "5011";
				}
				break;
				case LCCProcessType.kLCCProcessTypeDeleteLicense:
				{
					return "5013";
				}
				break;
				case LCCProcessType.kLCCProcessTypeDeleteAllLicenses:
				{
					return "5016";
				}
				break;
				case LCCProcessType.kLCCProcessTypeGetLicenseUniqueIDs:
				{
					return "";
				}
				break;
				case LCCProcessType.kLCCProcessTypeGetLibraryVersion:
				case LCCProcessType.kLCCProcessTypeVendorSpecificCommand:
				{
					return "5016";
				}
				break;
				case LCCProcessType.kLCCProcessTypeFirmwareUpdate:
				{
					return "5010";
				}
				break;
				case LCCProcessType.kLCCProcessTypeClearAll:
				case LCCProcessType.kLCCProcessTypeDisAssociate:
				case LCCProcessType.kLCCProcessTypeUnknown:
				{
					return "";
				}
				break;
				case LCCProcessType.kLCCProcessTypeRepair:
				case LCCProcessType.kLCCProcessTypeMaintenance:
				case LCCProcessType.kLCCProcessTypeReactivation:
				{
					return "5016";
				}
				break;
			}
			
            return "";
		}

		unsafe private delegate void SetLCCProcessCallbackSteppingInfoDelegateType(LCCProcessCallbackSteppingInfo * inLCCProcessCallbackSteppingInfo, LCC2Exception * inException, Boolean inStarted, Boolean inFinish, Boolean inError);

		/// <summary>
		/// Callable from the worker thread once the window handle exists. It waits until the UI
		/// thread has shown the step, so the worker's structs stay valid for the call.
		/// </summary>
		unsafe public void setLCCProcessCallbackSteppingInfoDelegator(LCCProcessCallbackSteppingInfo * inLCCProcessCallbackSteppingInfo, LCC2Exception * inException, Boolean inStarted, Boolean inFinish, Boolean inError)
		{
			// Invoke blocks the worker until the UI thread has run the handler. Pointers are boxed
			// as IntPtr to pass through the object array, and an exception thrown by the handler
			// is rethrown in the worker.
			this.Invoke(m_SetLCCProcessCallbackSteppingInfoDelegateType, new object[] { (IntPtr) inLCCProcessCallbackSteppingInfo, (IntPtr) inException, inStarted, inFinish, inError });
		}
		
		/// <summary>
		/// Shows one step; the first step sets the process type and its icon. On finish the error's
		/// message (if any) replaces the text, Close is enabled and the parent is told.
		/// </summary>
		unsafe private void setLCCProcessCallbackSteppingInfo(LCCProcessCallbackSteppingInfo * inLCCProcessCallbackSteppingInfo, LCC2Exception * inException, Boolean inStarted, Boolean inFinish, Boolean inError)
		{
			if (inStarted)
			{
				// Read only on the started step, so the icon stays fixed for the rest of the
				// process.
				m_LCCProcessType = inLCCProcessCallbackSteppingInfo->processType;
				this.setIconID(getIconForProcess(m_LCCProcessType));
			}
			
			this.setTitle(new string(inLCCProcessCallbackSteppingInfo->title));
			// On error the exception's message replaces the step text, so inException must be
			// valid whenever inError is true; otherwise it is not read.
			this.setText(inError ? new string(inException->message) : new string(inLCCProcessCallbackSteppingInfo->text));
			this.setProgressText(new string(inLCCProcessCallbackSteppingInfo->progressText));
			this.setProgress(inLCCProcessCallbackSteppingInfo->progress);
			
			if (inFinish)
			{
				// Clearing m_InProgress here is what lets the later Close click actually close the
				// window.
				m_Succeeded  = !inError;
				m_InProgress = false;
				this.setButtonText("Close");
				buttonClose.Enabled = true;
				// Requires setParent to have been called, since m_Parent is dereferenced here.
				m_Parent.progressWindowFinishedDelegator();
			}
		}

        unsafe private void buttonClose_Click(System.Object sender, System.EventArgs e)
        {
            // The window closes before the parent is told, so the parent sees it already closed.
            Close();

			m_Parent.progressWindowClosedDelegator();
        }

		unsafe private void event_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Blocks every close request while the process runs, whether it comes from the user or
			// from code.
			if (m_InProgress)
			{
				e.Cancel  = true;
			}
		}
		
        // Windows Form Designer generated code
        private void InitializeComponent()
        {
			this.buttonClose = new System.Windows.Forms.Button();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelText = new System.Windows.Forms.Label();
            this.labelProgressText = new System.Windows.Forms.Label();
            this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
            this.progressBarMain = new System.Windows.Forms.ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.buttonClose.AutoSize = true;
            this.buttonClose.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonClose.Enabled = false;
            this.buttonClose.Location = new System.Drawing.Point(626, 270);
            this.buttonClose.MinimumSize = new System.Drawing.Size(125, 23);
            this.buttonClose.Size = new System.Drawing.Size(125, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);            
			// 
            // labelTitle
            // 
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(100, 9);
            this.labelTitle.Size = new System.Drawing.Size(614, 20);
            this.labelTitle.UseMnemonic = false;
            // 
            // labelText
            // 
            this.labelText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
            this.labelText.Location = new System.Drawing.Point(100, 29);
            this.labelText.Size = new System.Drawing.Size(654, 210);
            this.labelText.UseMnemonic = false;
			// 
            // labelProgressText
            // 
            this.labelProgressText.Location = new System.Drawing.Point(9, 274);
            this.labelProgressText.Size = new System.Drawing.Size(569, 23);
            this.labelProgressText.AutoSize = true;
			this.labelProgressText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelProgressText.BackColor = System.Drawing.Color.Transparent;
            this.labelProgressText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
            this.labelProgressText.ForeColor = System.Drawing.Color.Gray;
            this.labelProgressText.UseMnemonic = false;
            // 
            // pictureBoxIcon
            // 
            this.pictureBoxIcon.Location = new System.Drawing.Point(9, 9);
            this.pictureBoxIcon.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBoxIcon.Size = new System.Drawing.Size(80, 80);
            this.pictureBoxIcon.TabStop = false;
            // 
            // progressBarMain
            // 
            this.progressBarMain.Location = new System.Drawing.Point(9, 240);
            this.progressBarMain.Maximum = 1000;
            this.progressBarMain.Size = new System.Drawing.Size(742, 23);
            // 
            // FormProgress
            // 
	        this.Icon = (Icon) LCC2WinResourceManager.getObject("Icon");
            this.ClientSize = new System.Drawing.Size(760, 301);
            this.ShowInTaskbar  = true;
            this.MaximizeBox    = false;
            this.MinimizeBox    = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.labelProgressText);
            this.Controls.Add(this.pictureBoxIcon);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.progressBarMain);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.event_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
