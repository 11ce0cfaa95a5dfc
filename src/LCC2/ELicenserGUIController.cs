/*
 * Shows one eLicenser as a Label row in the device list and owns the license list built from the
 * same native description. The constructor copies the serial into a managed string, styles the row
 * and creates the LicenseListGUIController. The list controller sets two flags, m_Selected and
 * m_GraySelected, and each change repaints the background through updateBackColor. A click does
 * not select the row itself: it asks the form to select it, then to focus the device list. Dispose
 * also disposes the owned license list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LCC2
{
    /// <summary>
    /// One row of the device list, showing the serial of an eLicenser; it owns the license list
    /// that the form shows while the row is selected.
    /// </summary>
    public class ELicenserGUIController : Label
    {
        private FormWhichCanHaveELicensersAndLicenses m_FormWhichCanHaveELicensersAndLicenses;
        private ELicenserListGUIController m_ELicenserListGUIController;
        /// <summary>
        /// Address of this device's entry in the array that LCC2Facade handed out; isActivated
        /// reads through it on every call, so it reports the native value rather than a copy.
        /// </summary>
        private unsafe ELicenserDescription* m_ELicenserDescription;
        private LicenseListGUIController m_LicenseListGUIController;
        private string m_Serial;
        private bool m_Selected;
        private bool m_GraySelected;

        public unsafe ELicenserGUIController(FormWhichCanHaveELicensersAndLicenses inFormWhichCanHaveELicensersAndLicenses, ELicenserListGUIController inELicenserListGUIController, ELicenserDescription* inELicenserDescription)
        {
            m_FormWhichCanHaveELicensersAndLicenses = inFormWhichCanHaveELicensersAndLicenses;
            m_ELicenserListGUIController = inELicenserListGUIController;
            m_ELicenserDescription = inELicenserDescription;
            // The serial is copied once, so getSerial and the serial comparisons in the list never
            // read native memory; a later change to the native serial would not show in Text.
            m_Serial = new string(inELicenserDescription->serial);

            this.Text = m_Serial;
            this.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
            // A device that is not activated is shown gray.
            this.ForeColor = inELicenserDescription->activated ? Color.Black : Color.Gray;
            this.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.Height = 40;
            this.Margin = new Padding(0);
            this.Padding = new Padding(10, 0, 0, 0);
            this.TextAlign = ContentAlignment.MiddleLeft;
            // An '&' in a serial is drawn as a literal character instead of being taken as an
            // access-key marker.
            this.UseMnemonic = false;
            // Both flags are still false here, so every new row starts white.
            updateBackColor();
            this.Click += new EventHandler(this.event_Click);

            // Created last, once the row is fully set up, and given this row as its owner.
            m_LicenseListGUIController = new LicenseListGUIController(inFormWhichCanHaveELicensersAndLicenses, this, inELicenserDescription);
        }

        public unsafe ELicenserDescription* getELicenserDescription()
        {
            return m_ELicenserDescription;
        }

        public unsafe bool isActivated()
        {
            return m_ELicenserDescription->activated;
        }

        public LicenseListGUIController getLicenseListGUIController()
        {
            return m_LicenseListGUIController;
        }

        public string getSerial()
        {
            return m_Serial;
        }

        public ELicenserListGUIController_WhatToSelect getModeWhatToSelect()
        {
            return m_ELicenserListGUIController.getModeWhatToSelect();
        }

        public bool isSelected()
        {
            return m_Selected;
        }

        public void setSelected(bool inSelected)
        {
            m_Selected = inSelected;
            updateBackColor();
        }

        public void setGraySelected(bool inGraySelected)
        {
            m_GraySelected = inGraySelected;
            updateBackColor();
        }

        private void updateBackColor()
        {
            // Selected outranks gray-selected: with both flags true the row is LightSteelBlue,
            // with only the gray flag LightGray, otherwise White.
            this.BackColor = m_Selected ? Color.LightSteelBlue : (m_GraySelected ? Color.LightGray : Color.White);
        }

        private void event_Click(object sender, EventArgs e)
        {
            // Selecting goes through the form so that it can clear the other rows; focusing
            // afterwards sends key presses to the list, whose KeyDown is wired to the form's
            // handler.
            m_FormWhichCanHaveELicensersAndLicenses.selectELicenserGUIController(this);
            m_FormWhichCanHaveELicensersAndLicenses.focusELicenserListGUIController();
        }

        protected override void Dispose(bool disposing)
        {
            // Setting the field to null makes a second Dispose call skip the license list.
            if (disposing && m_LicenseListGUIController != null)
            {
                m_LicenseListGUIController.Dispose();
                m_LicenseListGUIController = null;
            }
            base.Dispose(disposing);
        }
    }
}
