/*
 * Lays out a window with an eLicenser list in a 330 px left column, the selected eLicenser's
 * license list in the right column and a bottom panel. Device-list notifications reach the form
 * through three public delegator methods, which queue work on the UI thread with BeginInvoke, and
 * only while the form is visible. deviceListUpdateHasBegun shows an "updating" label, remembers
 * the selected serial and disposes the old list controller. updateGUIDeviceList then builds a new
 * controller and lets the subclass choose what to select, while an error notification puts a red
 * message in the left column instead. FinishInitializeComponent resumes the layouts that
 * InitializeComponent suspends, and the constructor does not call it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace LCC2
{
    /// <summary>
    /// Base class for a Form which has a ELicenserListController on the left side, and a LicenseListController on the right (aka the users license list).
    /// A extended form must implement the methods.
    /// 1. doSelectingAfterDeviceUpdate
    /// 2. getModeWhatToSelect
    ///    In these methods both CAN call GUI-functions.          
    /// </summary>
    public abstract class FormWithELicensersAndLicenses : FormWhichCanHaveELicensersAndLicenses
    {
        /// <summary>
        /// Serial of the eLicenser that was selected when the last update began; it is set in
        /// deviceListUpdateHasBegun and cleared on dispose, and it is not read in this class.
        /// </summary>
        protected String m_LastELicenserSerial = null;

        protected System.Windows.Forms.TableLayoutPanel tableLayoutPanelAll;
        /// <summary>
        /// The left-hand eLicenser list controller, owned and disposed by this form; it is null
        /// before the first update, while an update is running and after dispose.
        /// </summary>
        protected ELicenserListGUIController tableLayoutPanelELicenser;
        /// <summary>
        /// The license list now shown in the right column, taken from the selected eLicenser
        /// controller; this class removes and nulls it but never disposes it.
        /// </summary>
        protected LicenseListGUIController actualSelectedLicenseList;
        protected System.Windows.Forms.Panel panelELicensers;
        protected System.Windows.Forms.Panel panelLicenses;
        protected Panel panelBGColorELicenser;
        protected Panel panelBGImageELicenser;
        protected System.Windows.Forms.Panel panelBGColorLicenses;
        protected Panel panelBGImageLicenses;
        protected Label labelLicensesView;
        protected Panel panelBottom;
        protected Label labelELicenserView;
        protected Label labelUpdating;

        /// <summary>
        /// This method MUST be implemented in childs. Here you have to do the selecting in the GUI according the required Selection-Method (got with getModeWhatToSelect)
        /// after an ELicenser device update
        /// </summary>
        abstract public void doSelectingAfterDeviceUpdate();

        /// <summary>
        /// This method MUST be implemented in childs. Here you have to return the required Selection-Method (see getModeWhatToSelect) after an ELicenser device update
        /// !!! ATTENTION !!!
        /// This function must not call GUI-functions!
        /// </summary>
        abstract public ELicenserListGUIController_WhatToSelect getModeWhatToSelect();        


        /// <summary>
        /// Builds the controls, creates the three delegates the delegators pass to BeginInvoke,
        /// hooks closing and then registers with the facade. If any step throws, the base form is
        /// disposed before rethrowing.
        /// </summary>
        public unsafe FormWithELicensersAndLicenses()
            : base()
        {
            tableLayoutPanelELicenser = null;
            try
            {
                this.InitializeComponent();
                this.initializeOwnComponent();
                m_UpdateGUIDeviceListDelegateType = new UpdateGUIDeviceListDelegateType(this.updateGUIDeviceList);
                m_DeviceListUpdateHasBegunDelegateType = new SimpleDelegatorNoParameter(this.deviceListUpdateHasBegun);
                m_ErrorOccuredDuringDeviceListUpdateDelegateType = new ErrorOccuredDuringDeviceListUpdateDelegateType(this.errorOccuredDuringDeviceListUpdate);
                this.FormClosing += new FormClosingEventHandler(this.event_FormClosing);
                LCC2Facade.registerForm(this);
            }
            catch
            {
                // Calling the base Dispose skips this class's doDispose, so unregisterForm is not
                // called for a form that may never have been registered.
                base.Dispose(true);
                throw;
            }


        }       


        /// <summary>
        /// Grid of two rows and three columns: a 19 px header row over a filling row, and a 330 px
        /// eLicenser column, a 10 px gap and the rest for licenses. Every control forwards KeyDown
        /// to event_KeyDown, so Ctrl+C and Escape work wherever the focus is. Layouts are suspended
        /// here and left suspended.
        /// </summary>
        protected virtual void InitializeComponent()
        {
            this.tableLayoutPanelAll = new System.Windows.Forms.TableLayoutPanel();
            this.panelELicensers = new System.Windows.Forms.Panel();
            this.panelLicenses = new System.Windows.Forms.Panel();
            this.panelBGColorELicenser = new System.Windows.Forms.Panel();
            this.panelBGColorLicenses = new System.Windows.Forms.Panel();
            this.panelBGImageELicenser = new System.Windows.Forms.Panel();
            this.panelBGImageLicenses = new System.Windows.Forms.Panel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.labelELicenserView = new System.Windows.Forms.Label();
            this.labelLicensesView = new System.Windows.Forms.Label();
            this.labelUpdating = new System.Windows.Forms.Label();
            this.tableLayoutPanelAll.SuspendLayout();
            this.panelELicensers.SuspendLayout();
            this.panelLicenses.SuspendLayout();
            this.panelBGColorELicenser.SuspendLayout();
            this.panelBGColorLicenses.SuspendLayout();
            this.panelBGImageELicenser.SuspendLayout();
            this.panelBGImageLicenses.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelAll
            // 
            this.tableLayoutPanelAll.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanelAll.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelAll.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelAll.ColumnCount = 3;
            this.tableLayoutPanelAll.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 330F));
            this.tableLayoutPanelAll.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanelAll.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelAll.Controls.Add(this.panelLicenses, 2, 1);
            this.tableLayoutPanelAll.Controls.Add(this.panelELicensers, 0, 1);
            this.tableLayoutPanelAll.Controls.Add(this.panelBGColorELicenser, 0, 0);
            this.tableLayoutPanelAll.Controls.Add(this.panelBGColorLicenses, 2, 0);
            this.tableLayoutPanelAll.ForeColor = System.Drawing.Color.Black;
            this.tableLayoutPanelAll.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelAll.RowCount = 2;
            this.tableLayoutPanelAll.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 19F));
            this.tableLayoutPanelAll.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelAll.Size = new System.Drawing.Size(827, 424);
            this.tableLayoutPanelAll.KeyDown += new System.Windows.Forms.KeyEventHandler(this.event_KeyDown);
            // 
            // panelLicenses
            // 
            this.panelLicenses.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelLicenses.AutoSize = true;
            this.panelLicenses.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelLicenses.BackColor = System.Drawing.Color.White;
            this.panelLicenses.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelLicenses.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.panelLicenses.Location = new System.Drawing.Point(330, 19);
            this.panelLicenses.Margin = new System.Windows.Forms.Padding(0);
            this.panelLicenses.KeyDown += new System.Windows.Forms.KeyEventHandler(this.event_KeyDown);
            // 
            // panelELicensers
            // 
            this.panelELicensers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelELicensers.AutoSize = true;
            this.panelELicensers.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelELicensers.BackColor = System.Drawing.Color.White;
            this.panelELicensers.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelELicensers.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.panelELicensers.Location = new System.Drawing.Point(0, 19);
            this.panelELicensers.Margin = new System.Windows.Forms.Padding(0);
            this.panelELicensers.KeyDown += new System.Windows.Forms.KeyEventHandler(this.event_KeyDown);
            // 
            // labelUpdating
            // 
            this.labelUpdating.BackColor = System.Drawing.Color.Transparent;
            this.labelUpdating.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelUpdating.ForeColor = System.Drawing.Color.Gray;
            this.labelUpdating.Location = new System.Drawing.Point(0, 0);
            this.labelUpdating.Size = new System.Drawing.Size(panelELicensers.Width, panelELicensers.Height);
            this.labelUpdating.Dock = DockStyle.Fill;
            this.labelUpdating.TextAlign = ContentAlignment.MiddleCenter;
            this.labelUpdating.Visible = true;
            this.labelUpdating.KeyDown += new System.Windows.Forms.KeyEventHandler(this.event_KeyDown);
            // 
            // panelBGColorELicenser
            // 
            this.panelBGColorELicenser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelBGColorELicenser.AutoSize = true;
            this.panelBGColorELicenser.BackColor = System.Drawing.Color.Black;
            this.panelBGColorELicenser.Controls.Add(this.panelBGImageELicenser);
            this.panelBGColorELicenser.Location = new System.Drawing.Point(0, 0);
            this.panelBGColorELicenser.Margin = new System.Windows.Forms.Padding(0);
            this.panelBGColorELicenser.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.panelBGColorELicenser.KeyDown += new System.Windows.Forms.KeyEventHandler(this.event_KeyDown);
            // 
            // panelBGImageELicenser
            // 
            this.panelBGImageELicenser.AllowDrop = true;
            this.panelBGImageELicenser.BackColor = System.Drawing.Color.DarkGray;
            this.panelBGImageELicenser.BackgroundImage = ((System.Drawing.Image)(LCC2WinResourceManager.getObject("panelBGImageELicenser.BackgroundImage")));
            this.panelBGImageELicenser.Controls.Add(this.labelELicenserView);
            this.panelBGImageELicenser.Location = new System.Drawing.Point(1, 0);
            this.panelBGImageELicenser.Margin = new System.Windows.Forms.Padding(0);
            this.panelBGImageELicenser.Dock = DockStyle.Fill;
            this.panelBGImageELicenser.KeyDown += new System.Windows.Forms.KeyEventHandler(this.event_KeyDown);
            // 
            // labelELicenserView
            // 
            this.labelELicenserView.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left));
            this.labelELicenserView.AutoSize = true;
            this.labelELicenserView.BackColor = System.Drawing.Color.Transparent;
            this.labelELicenserView.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelELicenserView.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.labelELicenserView.Location = new System.Drawing.Point(5, 4);
            this.labelELicenserView.Margin = new System.Windows.Forms.Padding(0);
            this.labelELicenserView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.event_KeyDown);
            // 
            // panelBGColorLicenses
            // 
            this.panelBGColorLicenses.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelBGColorLicenses.AutoSize = true;
            this.panelBGColorLicenses.BackColor = System.Drawing.Color.Black;
            this.panelBGColorLicenses.Controls.Add(this.panelBGImageLicenses);
            this.panelBGColorLicenses.Location = new System.Drawing.Point(330, 0);
            this.panelBGColorLicenses.Margin = new System.Windows.Forms.Padding(0);
            this.panelBGColorLicenses.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.panelBGColorLicenses.KeyDown += new System.Windows.Forms.KeyEventHandler(this.event_KeyDown);
            this.panelBGColorLicenses.Click += new EventHandler(this.event_LicenseSort_CLick);
            // 
            // panelBGImageLicenses
            // 
            this.panelBGImageLicenses.Anchor = ((System.Windows.Forms.AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.panelBGImageLicenses.BackgroundImage = ((System.Drawing.Image)(LCC2WinResourceManager.getObject("panelBGImageLicenses.BackgroundImage")));
            this.panelBGImageLicenses.Controls.Add(this.labelLicensesView);
            this.panelBGImageLicenses.Location = new System.Drawing.Point(1, 0);
            this.panelBGImageLicenses.Margin = new System.Windows.Forms.Padding(0);
            this.panelBGImageLicenses.Dock = DockStyle.Fill;
            this.panelBGImageLicenses.KeyDown += new System.Windows.Forms.KeyEventHandler(this.event_KeyDown);
            this.panelBGImageLicenses.Click += new EventHandler(this.event_LicenseSort_CLick);
            // 
            // labelLicensesView
            // 
            this.labelLicensesView.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left));
            this.labelLicensesView.AutoSize = true;
            this.labelLicensesView.BackColor = System.Drawing.Color.Transparent;
            this.labelLicensesView.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLicensesView.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.labelLicensesView.Location = new System.Drawing.Point(5, 4);
            this.labelLicensesView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.event_KeyDown);
            this.labelLicensesView.Click += new EventHandler(this.event_LicenseSort_CLick);
            this.labelLicensesView.Margin = new System.Windows.Forms.Padding(0);
            this.labelLicensesView.TabIndex = 0;
            // 
            // panelBottom
            // 
            this.panelBottom.AutoSize = true;
            this.panelBottom.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 508);
            this.panelBottom.Size = new System.Drawing.Size(850, 51);
            this.panelBottom.KeyDown += new System.Windows.Forms.KeyEventHandler(this.event_KeyDown);
            // 
            // Icon
            // 
            this.Icon = ((System.Drawing.Icon)(LCC2WinResourceManager.getObject("Icon")));
            // 
            // BackgroundGUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.event_KeyDown);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.tableLayoutPanelAll);
        }

        /// <summary>
        /// Resumes each container suspended in InitializeComponent, and finally the form, forcing a
        /// layout pass on each.
        /// </summary>
        protected void FinishInitializeComponent()
        {
            this.tableLayoutPanelAll.ResumeLayout(false);
            this.tableLayoutPanelAll.PerformLayout();
            this.panelELicensers.ResumeLayout(false);
            this.panelELicensers.PerformLayout();
            this.panelLicenses.ResumeLayout(false);
            this.panelLicenses.PerformLayout();
            this.panelBGColorELicenser.ResumeLayout(false);
            this.panelBGColorELicenser.PerformLayout();
            this.panelBGColorLicenses.ResumeLayout(false);
            this.panelBGColorLicenses.PerformLayout();
            this.panelBGImageELicenser.ResumeLayout(false);
            this.panelBGImageELicenser.PerformLayout();
            this.panelBGImageLicenses.ResumeLayout(false);
            this.panelBGImageLicenses.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Sets the header texts and the text shown while the device list is updated.
        /// </summary>
        protected void updateTexts()
        {
            this.labelELicenserView.Text = "eLicensers";
            this.labelLicensesView.Text = "Licenses";
            this.labelUpdating.Text = "Updating the eLicenser list...";
        }

        /// <summary>
        /// Runs on the UI thread through updateGUIDeviceListDelegator; the parameter is not used
        /// here. getModeWhatToSelect is read while the new controller is built, and
        /// doSelectingAfterDeviceUpdate runs only after the controller is stored and added, so
        /// selection code sees it in tableLayoutPanelELicenser.
        /// </summary>
        public virtual void updateGUIDeviceList([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool inSLDUpdateNeeded)
        {
                if (tableLayoutPanelELicenser != null)
                {
                    panelELicensers.Controls.Remove(actualSelectedLicenseList);
                    {
                        IDisposable controller = tableLayoutPanelELicenser;
                        if (controller != null)
                            controller.Dispose();
                        tableLayoutPanelELicenser = null;
                    }                    
                }

                // Also removes the updating label or the error label left there by the earlier
                // notifications.
                panelELicensers.Controls.Clear();
                ELicenserListGUIController localTableLayoutPanelELicenser = new ELicenserListGUIController(this, getModeWhatToSelect());
                tableLayoutPanelELicenser = localTableLayoutPanelELicenser;
                panelELicensers.Controls.Add(localTableLayoutPanelELicenser);
                doSelectingAfterDeviceUpdate();
        }

        /// <summary>
        /// Empties both columns and shows the updating label in place of the list until
        /// updateGUIDeviceList or an error replaces it.
        /// </summary>
        public virtual void deviceListUpdateHasBegun()
        {
            panelLicenses.Controls.Clear();
            panelELicensers.Controls.Clear();
            panelELicensers.Controls.Add(labelUpdating);
            actualSelectedLicenseList = null;
            ELicenserListGUIController localTableLayoutPanelELicenser = tableLayoutPanelELicenser;
            if (localTableLayoutPanelELicenser != null)
            {
                // Read before Dispose, because the serial comes from the controller being thrown
                // away.
                m_LastELicenserSerial = localTableLayoutPanelELicenser.getSerialOfSelectedELicenser();
                localTableLayoutPanelELicenser.Dispose();
                tableLayoutPanelELicenser = null;
            }            
        }

    
        public override void selectGrayELicenserGUIControllerBySerial(String inSerial)
        {
            // Assumes an eLicenser list is present; the field is null while an update is running.
            tableLayoutPanelELicenser.deselectAllGrayELicenserExceptELicenserWithThisSerial(inSerial);
        }

        /// <summary>
        /// Deselect all except <paramref name="inLicenseGUIMainFormController"/> in the actual selected LicenseListGUIController 
        /// </summary>
        /// <param name="inLicenseGUIMainFormController">The LicenseGUIMainFormController to select</param>
        public override void selectLicenseGUIMainFormController(LicenseGUIMainFormController inLicenseGUIMainFormController)
        {
            actualSelectedLicenseList.deselectAllLicensesExceptThisLicense(inLicenseGUIMainFormController);
        }

        /// <summary>
        /// Show the given ELicenserGUIController and the contained LicenseListController
        /// </summary>
        /// <param name="inELicenserGUIController">The given ELicenserGUIController</param>
        public override void selectELicenserGUIController(ELicenserGUIController inELicenserGUIController)
        {
            panelLicenses.Controls.Remove(actualSelectedLicenseList);
            panelLicenses.Controls.Clear();
            LicenseListGUIController localActualSelectedLicenseList = inELicenserGUIController.getLicenseListGUIController();
            actualSelectedLicenseList = localActualSelectedLicenseList;
            // Scrolls to the first child, so the license list needs at least one control.
            actualSelectedLicenseList.ScrollControlIntoView(localActualSelectedLicenseList.Controls[0]);
            actualSelectedLicenseList.deselectAllLicensesExceptThisLicense(null);
            tableLayoutPanelELicenser.deselectAllELicenserExceptThisELicenser(inELicenserGUIController);
            // Added only after the license and eLicenser selection has been reset.
            panelLicenses.Controls.Add(localActualSelectedLicenseList);
        }

        public override void focusELicenserListGUIController()
        {
            if (tableLayoutPanelELicenser != null)
            {
                tableLayoutPanelELicenser.Focus();
            }
        }

        public override void copySerialOfSelectedELicenser()
        {
            if (tableLayoutPanelELicenser != null)
            {
                tableLayoutPanelELicenser.copySerialOfSelectedELicenser();
            }
        }

        /// <summary>
        /// This method returns the X-position where a button has to be.
        /// </summary>
        /// <returns>this.Width - 396 plus the horizontal scroll value of the actual selected LicenseListGUIController, minus 17 if its vertical scroll bar is visible</returns>
        public override int getButtonPositionBaseX()
        {
            // 330 equals the eLicenser column width. Example: Width 900 gives 504; a horizontal
            // scroll of 20 makes it 524; a visible vertical scroll bar brings it to 507.
            int returnValue = this.Width - 330 - 66;
            LicenseListGUIController localactualSelectedLicenseList = actualSelectedLicenseList;
            if (localactualSelectedLicenseList != null)
            {
                returnValue = returnValue + localactualSelectedLicenseList.HorizontalScroll.Value;
                if (actualSelectedLicenseList.VerticalScroll.Visible)
                    returnValue -= 17;
            }
            return returnValue;
        }

        /// <summary>
        /// On explicit disposal the finally block still disposes the base form if doDispose throws.
        /// On the finalizer path doDispose is skipped, since it touches other managed objects.
        /// </summary>
        protected override void Dispose(Boolean inDisposing)
        {
            if (inDisposing)
            {
                try
                {
                    doDispose();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
                base.Dispose(false);
        }

        private void doDispose()
        {
            // The form leaves the facade before its controls and the list controller are released.
            LCC2Facade.unregisterForm(this);
            this.panelELicensers.Controls.Clear();
            actualSelectedLicenseList = null;
            if (tableLayoutPanelELicenser != null)
            {
                tableLayoutPanelELicenser.Dispose();
                tableLayoutPanelELicenser = null;
            }
            tableLayoutPanelAll = null;
            m_LastELicenserSerial = null;
        }


        /// <summary>
        /// Only hides the form and does not cancel the close; once it is hidden, the delegators
        /// ignore any notification that arrives.
        /// </summary>
        protected virtual void event_FormClosing(Object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            this.Visible = false;
        }

        /// <summary>
        /// Empty hook for clicks on the license header, which subclasses can override.
        /// </summary>
        protected virtual void event_LicenseSort_CLick(Object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// May be called from any thread. BeginInvoke queues updateGUIDeviceList on the UI thread
        /// and returns without waiting, with the bool boxed into the argument array.
        /// </summary>
        public void updateGUIDeviceListDelegator([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool inSLDUpdateNeeded)
        {
            if (this.Visible)
            {
                Object[] argument = { inSLDUpdateNeeded };
                BeginInvoke(m_UpdateGUIDeviceListDelegateType, argument);
            }
        }

        protected unsafe delegate void ErrorOccuredDuringDeviceListUpdateDelegateType(LCC2Exception* inException);
        public unsafe void errorOccuredDuringDeviceListUpdateDelegator(LCC2Exception* inException)
        {
            if (this.Visible)
            {
                // BeginInvoke returns before the handler runs, so the handler gets its own copy,
                // passed as an IntPtr and freed by errorOccuredDuringDeviceListUpdate.
                Object[] argument = { (IntPtr)NativeFunctions.copyException(inException) };
                BeginInvoke(m_ErrorOccuredDuringDeviceListUpdateDelegateType, argument);
            }
        }
        private ErrorOccuredDuringDeviceListUpdateDelegateType m_ErrorOccuredDuringDeviceListUpdateDelegateType;

        /// <summary>
        /// Shows the error where the device list would be, and frees the copy the delegator made.
        /// </summary>
        protected unsafe virtual void errorOccuredDuringDeviceListUpdate(LCC2Exception* inException)
        {
            // Created once on the first error and reused for later ones.
            if (m_LabelDeviceListError == null)
            {
                m_LabelDeviceListError = new Label();
                m_LabelDeviceListError.Dock = DockStyle.Fill;
                m_LabelDeviceListError.ForeColor = Color.Red;
                m_LabelDeviceListError.TextAlign = ContentAlignment.MiddleCenter;
            }
            // new string copies the message into managed memory, which must happen before the
            // native copy is deleted on the next line.
            m_LabelDeviceListError.Text = new string(inException->message);
            NativeFunctions.deleteException(inException);
            // Replaces whatever the left column held, such as the updating label.
            panelELicensers.Controls.Clear();
            panelELicensers.Controls.Add(m_LabelDeviceListError);
        }
        private Label m_LabelDeviceListError;

        /// <summary>
        /// U1 marshals the bool as a single byte when it crosses the native boundary.
        /// </summary>
        protected delegate void UpdateGUIDeviceListDelegateType([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool inSLDUpdateNeeded);
        private UpdateGUIDeviceListDelegateType m_UpdateGUIDeviceListDelegateType;

        protected delegate void SimpleDelegatorNoParameter();

        private SimpleDelegatorNoParameter m_DeviceListUpdateHasBegunDelegateType;
        /// <summary>
        /// Same pattern as the other delegators: it is skipped while the form is hidden and
        /// otherwise queued without waiting.
        /// </summary>
        public void deviceListUpdateHasBegunDelegator()
        {
            if (this.Visible)
            {
                BeginInvoke(m_DeviceListUpdateHasBegunDelegateType);
            }
        }

        /// <summary>
        /// The two checks are independent: Ctrl+C copies the selected serial, and Escape closes the
        /// form, which hides it in event_FormClosing.
        /// </summary>
        public override void event_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.C)
            {
                e.Handled = true;
                this.copySerialOfSelectedELicenser();
            }
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                Close();
            }
        }
    }
}
