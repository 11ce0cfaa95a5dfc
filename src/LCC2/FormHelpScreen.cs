/*
 * Help window that shows the read-only "HelpText" resource. Its checkbox mirrors the ELCCSettings
 * always-show flag: it is loaded during construction, written back whenever the form closes, and
 * read through shouldShow.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Drawing;

namespace LCC2
{
    public class FormHelpScreen : Form
    {
        
        private CheckBox checkBoxShowAlways;
        private Button buttonClose;
        private RichTextBox richTextBoxHelp;


        public FormHelpScreen()
        {
            // If either initialization step throws, the form is disposed before the exception
            // leaves the constructor.
            bool initialized = false;
            try
            {
                InitializeComponent();

                ownInitializeComponent();
                initialized = true;
            }
            finally
            {
                if (!initialized)
                    base.Dispose(true);
            }
        }

        void ownInitializeComponent()
        {
            this.Text = "Help";
            this.checkBoxShowAlways.Text = "Show this help at every start";
            this.buttonClose.Text = "Close";
            this.richTextBoxHelp.Text = (string)LCC2WinResourceManager.getObject("HelpText");
            loadShouldShowAlwaysState();
        }

        public bool shouldShow()
        {
            // The checkbox holds the saved choice, loaded by ownInitializeComponent.
            return this.checkBoxShowAlways.Checked;
        }
        private void event_ButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Saving on FormClosed covers both the Close button and closing through the title bar.
        /// </summary>
        private void event_FormClosed(object sender, FormClosedEventArgs e)
        {
            saveShowAlwaysState();
        }

        void saveShowAlwaysState()
        {
            ELCCSettings.SetShouldAlwaysShowHelpScreen(this.checkBoxShowAlways.Checked);
        }
        void loadShouldShowAlwaysState()
        {
            this.checkBoxShowAlways.Checked = ELCCSettings.GetShouldAlwaysShowHelpScreen();
        }

        private void InitializeComponent()
        {
            this.richTextBoxHelp = new System.Windows.Forms.RichTextBox();
            this.checkBoxShowAlways = new System.Windows.Forms.CheckBox();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // richTextBoxHelp
            // 
            this.richTextBoxHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBoxHelp.BackColor = System.Drawing.SystemColors.Window;
            this.richTextBoxHelp.Location = new System.Drawing.Point(12, 12);
            this.richTextBoxHelp.ReadOnly = true;
            this.richTextBoxHelp.Size = new System.Drawing.Size(589, 449);
            this.richTextBoxHelp.TabIndex = 2;
            this.richTextBoxHelp.ZoomFactor = 0.9F;
            // 
            // checkBoxShowAlways
            // 
            this.checkBoxShowAlways.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxShowAlways.AutoSize = true;
            this.checkBoxShowAlways.Checked = true;
            this.checkBoxShowAlways.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowAlways.Location = new System.Drawing.Point(12, 470);
            this.checkBoxShowAlways.Size = new System.Drawing.Size(15, 14);
            this.checkBoxShowAlways.TabIndex = 1;
            this.checkBoxShowAlways.UseVisualStyleBackColor = true;
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.Location = new System.Drawing.Point(526, 467);
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new EventHandler(this.event_ButtonClose_Click);
            // 
            // LicenseHelp
            // 
            this.Icon = ((System.Drawing.Icon)LCC2WinResourceManager.getObject("Icon"));
            this.ClientSize = new System.Drawing.Size(613, 496);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.checkBoxShowAlways);
            this.Controls.Add(this.richTextBoxHelp);
            this.MinimumSize = new System.Drawing.Size(621, 523);
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosed += new FormClosedEventHandler(this.event_FormClosed);
            this.SizeGripStyle = SizeGripStyle.Show;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

				/// <summary>
				/// Both branches just forward the flag to the base, because the form owns nothing
				/// beyond its controls.
				/// </summary>
				protected override void Dispose(bool disposing)
				{
						if (disposing)
						{
								base.Dispose(true);
								return;
						}

						base.Dispose(false);
				}

			
    }
}
