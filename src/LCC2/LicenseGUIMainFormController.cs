/*
 * Ties one native license description to its display control. The constructor keeps the form, the
 * license pointer and the owning eLicenser's controller, loads the selection image once, creates
 * the control through LicenseGUIController.create and then listens to its Resize and Click. Every
 * resize and every setSelected call rebuilds the control's background bitmap from m_Selected and
 * m_DragStarted. A click asks the form to select this controller and then hands focus back to the
 * eLicenser list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LCC2
{
    /// <summary>
    /// Joins one license of a license list to the form: it owns the control that shows the license
    /// (a CollectionLicenseGUIController for a bundle), draws its background and passes its clicks on.
    /// </summary>
    public class LicenseGUIMainFormController
    {
        protected FormWhichCanHaveELicensersAndLicenses m_FormWhichCanHaveELicensersAndLicenses;
        protected LicenseGUIController m_LicenseGUIController;
        protected ELicenserGUIController m_SuperiorELicenser;
        protected string m_RealSerial;
        protected internal bool m_Selected;
        /// <summary>
        /// While true, event_Resize leaves out the selection image even for a selected license.
        /// </summary>
        protected bool m_DragStarted;
        protected Image m_BackgroundIfSelected;
        /// <summary>
        /// Points into the eLicenser's license array; it is only passed on here, never copied or
        /// freed.
        /// </summary>
        protected unsafe LicenseDescription* m_ThisLicense;

        public unsafe LicenseGUIMainFormController(FormWhichCanHaveELicensersAndLicenses inFormWhichCanHaveELicensersAndLicenses, LicenseDescription* inThisLicense, ELicenserGUIController inSuperiorELicenser, string inRealSerial)
        {
            m_FormWhichCanHaveELicensersAndLicenses = inFormWhichCanHaveELicensersAndLicenses;
            m_ThisLicense = inThisLicense;
            m_SuperiorELicenser = inSuperiorELicenser;
            m_RealSerial = inRealSerial;
            m_BackgroundIfSelected = (Image)LCC2WinResourceManager.getObject("LicenseBackgroundIfSelected");

            m_LicenseGUIController = LicenseGUIController.create(this, inThisLicense);
            m_LicenseGUIController.Resize += new EventHandler(this.event_Resize);
            m_LicenseGUIController.Click += new EventHandler(this.event_Click);
        }

        public unsafe LicenseDescription* getLicenseDescription()
        {
            return m_ThisLicense;
        }

        public LicenseGUIController getLicenseGUIController()
        {
            return m_LicenseGUIController;
        }

        public void setSelected(bool inSelected)
        {
            m_Selected = inSelected;
            m_LicenseGUIController.writeTextsAgain(inSelected);
            // The handler is called by hand because only it draws the selection image; without
            // this call the highlight would wait for the next real resize.
            event_Resize(m_LicenseGUIController, EventArgs.Empty);
        }

        /// <summary>
        /// Rebuilds the background of the license's control: the selection image, then a light gray
        /// bottom line on the bitmap's last row.
        /// </summary>
        protected virtual void event_Resize(object sender, EventArgs e)
        {
            // The previous bitmap is disposed before a new one is assigned, so each resize does
            // not leave a GDI+ bitmap behind.
            if (m_LicenseGUIController.BackgroundImage != null)
            {
                m_LicenseGUIController.BackgroundImage.Dispose();
            }

            // The height comes from getControlHeight, not Height; a width or height of 0 makes new
            // Bitmap throw an ArgumentException.
            int lHeight = (int)m_LicenseGUIController.getControlHeight();
            m_LicenseGUIController.BackgroundImage = new Bitmap(m_LicenseGUIController.Width, lHeight);

            using (Graphics lDrawGraphics = Graphics.FromImage(m_LicenseGUIController.BackgroundImage))
            using (Pen lPen = new Pen(Color.LightGray))
            {
                if (m_Selected == true && m_DragStarted == false)
                {
                    lDrawGraphics.DrawImage(m_BackgroundIfSelected, 0, 0, m_LicenseGUIController.Width, lHeight);
                }
                // The line lies on row lHeight - 1, the bitmap's last row: for a height of 115
                // that is row 114.
                lDrawGraphics.DrawLine(lPen, 0, lHeight - 1, m_LicenseGUIController.Width, lHeight - 1);
            }
        }

        /// <summary>
        /// A click selects the license where the form's list selects licenses.
        /// </summary>
        private void event_Click(object sender, EventArgs e)
        {
            // Selection happens if the form lets licenses be selected at all, or if the owning
            // eLicenser is in license-selecting mode.
            if (m_FormWhichCanHaveELicensersAndLicenses.shouldLicensesAreSelectable() || m_SuperiorELicenser.getModeWhatToSelect() == ELicenserListGUIController_WhatToSelect.kELicenserListGUIController_WhatToSelectLicense)
            {
                m_FormWhichCanHaveELicensersAndLicenses.selectLicenseGUIMainFormController(this);
            }
            // Runs on every click, whether or not the license was selected.
            m_FormWhichCanHaveELicensersAndLicenses.focusELicenserListGUIController();
        }
    }
}
