/*
 * Guided dialog that turns an activation code into a target eLicenser in two steps, with
 * m_LicenseDescription deciding which step Continue performs. While it is null, Continue starts
 * LCC2Facade.resolveActivationCode and blocks on a modal FormProgress. A resolved license arrives
 * through setLicenseDescription and a failure through errorOccuredWhileSolving; both put the
 * license into the license panel. Once a license is shown, Continue opens FormSelectELicenser
 * instead. Confirming a device there stores its pointer in ValidTargetDevice and closes the form
 * with m_Canceled false.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LCC2
{
    public sealed partial class FormActivationCodeInput_Guided : IFormActivationCodeInput
    {
				private System.Windows.Forms.PictureBox pictureBoxIcon;
				private System.Windows.Forms.Panel panelAll;
				private System.Windows.Forms.GroupBox groupBoxACInput;
				private System.Windows.Forms.TableLayoutPanel panelLicense;
				private System.Windows.Forms.Label labelUpdating;
				private System.Windows.Forms.Panel panelButtons;
				private System.Windows.Forms.Panel panelButtonsInternalCancel;
				private System.Windows.Forms.Button buttonCancel;
				private System.Windows.Forms.Panel panelButtonsInternalOk;
				private System.Windows.Forms.Button buttonOk;

        /// <summary>
        /// Holds null until the user has chosen the target eLicenser in buttonOk_Click.
        /// </summary>
        private unsafe ELicenserDescription* m_ValidTargetDevice;
				/// <summary>
				/// The constructor argument is kept here and written into AC only in event_Shown,
				/// after the texts have been filled.
				/// </summary>
				private string m_ActivationCode;

        /// <summary>
        /// The base gets an empty string, and no target device is set until the user confirms one.
        /// </summary>
        public unsafe FormActivationCodeInput_Guided(FormMain inParentForm, string inAC) 
            :
				base(inParentForm, "")
        {
						this.m_ValidTargetDevice = null;
						this.m_ActivationCode = inAC;
        }

				// --------------------------------------------
				// Overriden by Guided
				protected sealed override unsafe void setLicenseDescription(LicenseDescription* inLicenseDescription, bool enableContinueButton)
				{
						// The enableContinueButton argument is not used, and
						// fillFormFromFacade(false) disables Continue. Only
						// maskedTextBoxAC_TextChanged enables it again.
						setLicenseDescription_DoGUIStuff(inLicenseDescription);
						fillFormFromFacade(false);
				}
				
				/// <summary>
				/// The pointer stays null unless a device was confirmed in the selection dialog, so
				/// a canceled run reads as null.
				/// </summary>
				public unsafe ELicenserDescription* ValidTargetDevice
				{
						get { return this.m_ValidTargetDevice; }
				}
				// --------------------------------------------

				private void setOkButtonText(string inText)
				{
						this.buttonOk.Text = inText;
				}

				private void setCancelButtonText(string inText)
				{
						this.buttonCancel.Text = inText;
				}

				private void setIconID(string inIconID)
				{
						this.pictureBoxIcon.Image = (Image)LCC2WinResourceManager.getObject(inIconID);
				}
				private void setACBoxText(string inText)
				{
						this.groupBoxACInput.Text = inText;
				}

				private void buttonCancel_Click(Object sender, System.EventArgs e)
				{
						this.m_Canceled = true;
						Close();
				}

				/// <summary>
				/// Fits the label's height to its word-wrapped text and moves panelAll below it.
				/// For example, a text measuring 100 pixels high gives nextTop 125, so panelAll
				/// moves to 125. A text 60 pixels high gives 85, which is raised to 112.
				/// </summary>
				private void labelText_TextChanged(object sender, EventArgs e)
				{
						// Only the width limits the measurement. It is the panel width minus 84,
						// so wrapping happens at the same width the label gets.
						Size normalSize = new Size(panelLicense.Width - 84,
								this.labelText.Height);


						Size size = TextRenderer.MeasureText(
								this.labelText.Text, 
								this.labelText.Font,
								normalSize,
								TextFormatFlags.WordBreak);

						Size newSize = new Size(panelLicense.Width - 84,
								size.Height);

						this.labelText.Size = newSize;

						// The label starts at y 9, so adding 25 leaves a 16-pixel gap between its
						// bottom and panelAll.
						int nextTop = newSize.Height + 25;

						int nextAcTop;
						// 112 is panelAll's designer top, so a short text never pulls the panel up
						// over the icon.
						if(nextTop < 112)
								nextAcTop = 112;
						else
								nextAcTop = nextTop;

						// Layout is suspended around the move so the auto-sized panel recomputes
						// only once.
						this.panelAll.SuspendLayout();
						this.panelAll.Top = nextAcTop;
						this.panelAll.ResumeLayout(false);
						this.panelAll.PerformLayout();
				}
				private void event_Load(System.Object sender, System.EventArgs e)
				{
						Module1.dmx(true, false);
				}

				private void event_Shown(System.Object sender, System.EventArgs e)
				{
						// Texts come first, which disables Continue; AC is set afterwards.
						fillFormFromFacade(false);
						AC = m_ActivationCode;
						this.maskedTextBoxAC.Focus();
				}

				/// <summary>
				/// Continue needs a complete code of 32 letters or digits, and no code being resolved.
				/// </summary>
				protected sealed override void maskedTextBoxAC_TextChanged(object sender, System.EventArgs e)
				{
						// MaskCompleted becomes true only when all 32 positions are filled, since
						// the dashes are mask literals.
						this.buttonOk.Enabled = !this.m_InputLock && this.maskedTextBoxAC.MaskCompleted;
				}

				protected sealed override unsafe void errorOccuredWhileSolving(LCC2Exception* inException, LicenseDescription* inLicenseDescription)
				{
						// The description may be null, which just empties the license panel.
						setLicenseDescription_DoGUIStuff(inLicenseDescription);
						// The message is copied into a managed string before deleteException
						// releases the native exception, so these two lines must stay in this
						// order.
						setText(new string(inException->message));
						NativeFunctions.deleteException(inException);
				}

				/// <summary>
				/// Shows inLicenseDescription in the license panel; null empties it.
				/// </summary>
				private unsafe void setLicenseDescription_DoGUIStuff(LicenseDescription* inLicenseDescription)
				{
						// Each call removes and disposes the previous controller first, so at most
						// one license view is ever in the panel.
						this.m_LicenseDescription = inLicenseDescription;
						if (this.m_ActualLicenseGUIController != null)
						{
								this.panelLicense.Controls.Remove(this.m_ActualLicenseGUIController);
								this.m_ActualLicenseGUIController.Dispose();
								this.m_ActualLicenseGUIController = null;
						}
						if (inLicenseDescription == null)
								return;

						this.m_ActualLicenseGUIController = LicenseGUIController.create(null, inLicenseDescription);
						// The width is set before the view is added, so it matches the panel's
						// client area.
						this.m_ActualLicenseGUIController.Width = this.panelLicense.ClientSize.Width;
						this.panelLicense.Controls.Add(this.m_ActualLicenseGUIController);
				}

				/// <summary>
				/// Fills the texts for the dialog's state: a code to enter, or a license whose target
				/// eLicenser is chosen next.
				/// </summary>
				private unsafe void fillFormFromFacade(bool inEnableContinueButton)
				{
						this.Text = "Activation Code";
						setACBoxText("Activation Code");
						setOkButtonText("Continue");
						setCancelButtonText("Cancel");
						setIconID("1060");
						// The text depends only on whether a license is currently shown.
						if (this.m_LicenseDescription == null)
								setText("Enter the activation code of your license (32 letters or digits) and press Continue.");
						else
								setText("The activation code belongs to the license below. Press Continue to choose the eLicenser that will hold it.");
						this.buttonOk.Enabled = inEnableContinueButton;
				}

				/// <summary>
				/// Continue resolves the code with a progress window; once a license is known it lets the
				/// user choose the target eLicenser instead.
				/// </summary>
				private unsafe void buttonOk_Click(System.Object sender, System.EventArgs e)
				{
						if (this.m_LicenseDescription == null)
						{
								SetActivationCode(false, false);
								// Continue stays disabled while the resolve runs, so a second
								// click cannot start another one.
								this.buttonOk.Enabled = false;
								FormProgress lFormProgress = new FormProgress("Activation Code");
								lFormProgress.setParent(this);
								// The worker calls into the progress window, so its handle must exist first.
								IntPtr lHandle = lFormProgress.Handle;
								LCC2Facade.resolveActivationCode(this, lFormProgress, AC);
								// ShowDialog blocks until the progress window closes, and the
								// window is disposed right after.
								lFormProgress.ShowDialog(this);
								lFormProgress.Dispose();
								return;
						}

						// Second step: the license is known, so the user now picks an activated
						// eLicenser for it.
						FormSelectELicenser lFormSelectELicenser = new FormSelectELicenser(this.m_LicenseDescription, true, ELicenserListGUIController_WhatToSelect.kELicenserListGUIController_WhatToSelectELicenser);
						lFormSelectELicenser.setTitle("Choose the eLicenser");
						lFormSelectELicenser.setText("Choose the activated eLicenser that will hold the license.");
						lFormSelectELicenser.setOkButtonText("OK");
						lFormSelectELicenser.setCancelButtonText("Cancel");
						lFormSelectELicenser.setIconID("1060");
						lFormSelectELicenser.ShowDialog(this);
						// On Cancel the guided form stays open and keeps any earlier
						// ValidTargetDevice.
						if (!lFormSelectELicenser.hasBeenCanceled())
						{
								// Only the pointer is copied. Disposing the selector afterwards
								// clears its own field but not this one.
								this.m_ValidTargetDevice = lFormSelectELicenser.getSelectedELicenserDescription();
								this.m_Canceled = false;
								Close();
						}
						lFormSelectELicenser.Dispose();
				}

				// --------------------------------------------
				// Overwriten by the GuidedInputForm
				protected sealed override void InitializeComponent()
				{
						this.panelAll = new System.Windows.Forms.Panel();
						this.groupBoxACInput = new System.Windows.Forms.GroupBox();
						this.maskedTextBoxAC = new System.Windows.Forms.MaskedTextBox();
						this.buttonOk = new System.Windows.Forms.Button();
						this.buttonCancel = new System.Windows.Forms.Button();
						this.panelLicense = new System.Windows.Forms.TableLayoutPanel();
						this.panelButtons = new System.Windows.Forms.Panel();
						this.panelButtonsInternalOk = new System.Windows.Forms.Panel();
						this.panelButtonsInternalCancel = new System.Windows.Forms.Panel();
						this.labelUpdating = new System.Windows.Forms.Label();
						this.labelText = new System.Windows.Forms.Label();
						this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
						this.panelAll.SuspendLayout();
						this.panelButtons.SuspendLayout();
						this.panelLicense.SuspendLayout();
						this.panelButtonsInternalOk.SuspendLayout();
						this.panelButtonsInternalCancel.SuspendLayout();
						this.groupBoxACInput.SuspendLayout();
						this.SuspendLayout();
						((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
						// 
						// pictureBoxIcon
						// 
						this.pictureBoxIcon.Location = new System.Drawing.Point(9, 9);
						this.pictureBoxIcon.Margin = new System.Windows.Forms.Padding(
								0, 0, 0, 0);
						this.pictureBoxIcon.Padding = new System.Windows.Forms.Padding(
								0, 0, 0, 0);
						this.pictureBoxIcon.Size = new System.Drawing.Size(90, 90);
						this.pictureBoxIcon.SizeMode = 
								System.Windows.Forms.PictureBoxSizeMode.StretchImage;
						this.pictureBoxIcon.Image = (Image)LCC2WinResourceManager.getObject("1060");
						((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
						//--------------------------------------------------------
						// labelText
						// 
						this.labelText.Font = new System.Drawing.Font(
								"Microsoft Sans Serif", 
								9.75F, 
								System.Drawing.FontStyle.Regular, 
								System.Drawing.GraphicsUnit.Point, 
								((byte)(0)));
						this.labelText.Location = new System.Drawing.Point(100, 9);
						this.labelText.Size = new System.Drawing.Size(453, 45);
						this.labelText.MinimumSize = this.labelText.Size;
						this.labelText.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
						this.labelText.TextChanged += new System.EventHandler(labelText_TextChanged);
						// 
						// panelAll
						// 
						this.panelAll.Anchor = ((System.Windows.Forms.AnchorStyles)(
								(System.Windows.Forms.AnchorStyles.Top 
									| System.Windows.Forms.AnchorStyles.Left 
									| System.Windows.Forms.AnchorStyles.Right)));
						this.panelAll.AutoSizeMode = 
								System.Windows.Forms.AutoSizeMode.GrowAndShrink;
						this.panelAll.AutoSize = true;
						this.panelAll.Controls.Add(this.panelButtons);
						this.panelAll.Controls.Add(this.groupBoxACInput);
						this.panelAll.Controls.Add(this.panelLicense);
						this.panelAll.Location = new System.Drawing.Point(9, 112);
						this.panelAll.Margin = new System.Windows.Forms.Padding(0);
						this.panelAll.Padding = new System.Windows.Forms.Padding(0);
						this.panelAll.Size = new System.Drawing.Size(537, 138);
						this.panelAll.MinimumSize = new System.Drawing.Size(537, 138);
						// 
						// groupBoxACInput
						// 
						this.groupBoxACInput.Controls.Add(this.maskedTextBoxAC);
						this.groupBoxACInput.Dock = System.Windows.Forms.DockStyle.Top;
						this.groupBoxACInput.Location = new System.Drawing.Point(0, 0);
						this.groupBoxACInput.Size = new System.Drawing.Size(537, 55);
						this.groupBoxACInput.TabStop = false;
						// 
						// maskedTextBoxAC
						// 
						this.maskedTextBoxAC.AllowPromptAsInput = false;
						this.maskedTextBoxAC.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
						this.maskedTextBoxAC.CutCopyMaskFormat = System.Windows.Forms.MaskFormat.ExcludePromptAndLiterals;
						this.maskedTextBoxAC.Font = new System.Drawing.Font("Courier New", 11.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
						this.maskedTextBoxAC.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
						this.maskedTextBoxAC.Location = new System.Drawing.Point(85, 19);
						this.maskedTextBoxAC.Mask = ">AAAA-AAAA-AAAA-AAAA-AAAA-AAAA-AAAA-AAAA";
						this.maskedTextBoxAC.PromptChar = '#';
						this.maskedTextBoxAC.ResetOnPrompt = false;
						this.maskedTextBoxAC.ResetOnSpace = false;
						this.maskedTextBoxAC.Size = new System.Drawing.Size(367, 24);
						this.maskedTextBoxAC.TabIndex = 0;
						this.maskedTextBoxAC.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
						this.maskedTextBoxAC.TextMaskFormat = System.Windows.Forms.MaskFormat.ExcludePromptAndLiterals;
						this.maskedTextBoxAC.TextChanged += new System.EventHandler(this.maskedTextBoxAC_TextChanged);
						// 
						// panelLicense
						// 
						this.panelLicense.Anchor = ((System.Windows.Forms.AnchorStyles)(
							((System.Windows.Forms.AnchorStyles.Top 
									| System.Windows.Forms.AnchorStyles.Bottom) 
								| (System.Windows.Forms.AnchorStyles.Left 
									| System.Windows.Forms.AnchorStyles.Right))));
						this.panelLicense.AutoSizeMode = 
								System.Windows.Forms.AutoSizeMode.GrowAndShrink;
						this.panelLicense.AutoSize = true;
						this.panelLicense.BackColor = System.Drawing.Color.White;
						this.panelLicense.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
						this.panelLicense.Location = new System.Drawing.Point(0, 61);
						this.panelLicense.MinimumSize = new System.Drawing.Size(537, 44);
						this.panelLicense.MaximumSize = new System.Drawing.Size(593, 174);
						this.panelLicense.Size = new System.Drawing.Size(537, 44);
						this.panelLicense.AutoScroll = true;
						// 
						// labelUpdating
						// 
						this.labelUpdating.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
								| System.Windows.Forms.AnchorStyles.Right)));
						this.labelUpdating.AutoSize = true;
						this.labelUpdating.BackColor = System.Drawing.Color.White;
						this.labelUpdating.ForeColor = System.Drawing.Color.Gray;
						this.labelUpdating.Location = new System.Drawing.Point(258, 190);
						this.labelUpdating.Size = new System.Drawing.Size(59, 13);
						this.labelUpdating.Visible = false;
						// 
						// panelButtons
						// 
						this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
						this.panelButtons.Location = new System.Drawing.Point(0, 109);
						this.panelButtons.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
						this.panelButtons.Size = new System.Drawing.Size(543, 35);
						this.panelButtons.Controls.Add(this.panelButtonsInternalCancel);
						this.panelButtons.Controls.Add(this.panelButtonsInternalOk);
						// 
						// panelButtonsInternalCancel
						// 
						this.panelButtonsInternalCancel.AutoSizeMode = 
							System.Windows.Forms.AutoSizeMode.GrowAndShrink;
						this.panelButtonsInternalCancel.AutoSize = true;
						this.panelButtonsInternalCancel.Size = new System.Drawing.Size(81, 23);
						this.panelButtonsInternalCancel.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
						this.panelButtonsInternalCancel.Dock = System.Windows.Forms.DockStyle.Right;
						this.panelButtonsInternalCancel.Location = new System.Drawing.Point(0, 0);
						this.panelButtonsInternalCancel.Controls.Add(this.buttonCancel);
						// 
						// panelButtonsInternalOk
						// 
						this.panelButtonsInternalOk.AutoSizeMode = 
							System.Windows.Forms.AutoSizeMode.GrowAndShrink;
						this.panelButtonsInternalOk.AutoSize = true;
						this.panelButtonsInternalOk.Size = new System.Drawing.Size(81, 23);
						this.panelButtonsInternalOk.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
						this.panelButtonsInternalOk.Dock = System.Windows.Forms.DockStyle.Right;
						this.panelButtonsInternalOk.Location = new System.Drawing.Point(0, 0);
						this.panelButtonsInternalOk.Controls.Add(this.buttonOk);
						// 
						// buttonCancel
						// 
						this.buttonCancel.AutoSizeMode = 
							System.Windows.Forms.AutoSizeMode.GrowAndShrink;
						this.buttonCancel.AutoSize = true;

						this.buttonCancel.Size = new System.Drawing.Size(75, 23);
						this.buttonCancel.MinimumSize = new System.Drawing.Size(75, 23);

						this.buttonCancel.Dock = System.Windows.Forms.DockStyle.Fill;
						this.buttonCancel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
						this.buttonCancel.TabIndex = 2;
						this.buttonCancel.UseVisualStyleBackColor = true;
						this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
						// 
						// buttonOk
						// 
						this.buttonOk.AutoSizeMode = 
							System.Windows.Forms.AutoSizeMode.GrowAndShrink;
						this.buttonOk.AutoSize = true;

						this.buttonOk.Size = new System.Drawing.Size(75, 23);
						this.buttonOk.MinimumSize = new System.Drawing.Size(75, 23);


						this.buttonOk.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
						this.buttonOk.Dock = System.Windows.Forms.DockStyle.Fill;
						this.buttonOk.TabIndex = 1;
						this.buttonOk.UseVisualStyleBackColor = true;
						this.buttonOk.Enabled = false;
						this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
						// 
						// LicenseManagementForm
						// 
						this.Icon = (Icon)LCC2WinResourceManager.getObject("Icon");
						this.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
								| System.Windows.Forms.AnchorStyles.Right)));
						this.Size = new System.Drawing.Size(562, 275);
						this.AutoSize = true;
						this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;

						this.ShowInTaskbar = true;
						this.MaximizeBox = false;
						this.MinimizeBox = false;
						this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
						this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
						this.Controls.Add(this.pictureBoxIcon);
						this.Controls.Add(this.labelText);
						this.Controls.Add(this.labelUpdating);
						this.Controls.Add(this.panelAll);
						this.Shown += new System.EventHandler(this.event_Shown);
						this.Load += new System.EventHandler(this.event_Load);
						this.panelLicense.ResumeLayout(false);
						this.panelLicense.PerformLayout();
						this.panelButtons.ResumeLayout(false);
						this.panelButtons.PerformLayout();
						this.panelButtonsInternalCancel.ResumeLayout(false);
						this.panelButtonsInternalCancel.PerformLayout();
						this.panelButtonsInternalOk.ResumeLayout(false);
						this.panelButtonsInternalOk.PerformLayout();
						this.panelAll.ResumeLayout(false);
						this.panelAll.PerformLayout();
						this.groupBoxACInput.ResumeLayout(false);
						this.groupBoxACInput.PerformLayout();
						this.ResumeLayout(false);
						this.PerformLayout();
				}// InitializeComponent
    }
} // LCC2
