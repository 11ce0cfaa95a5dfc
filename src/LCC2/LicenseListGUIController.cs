/*
 * Builds one row control per license of an eLicenser description and stacks them in a scrolling
 * white panel. Bundles, meaning licenses with elements, get the collection variant. Each row's top
 * is the sum of the heights above it, and Anchor keeps every row as wide as the panel. The row
 * controllers are kept in license order so deselectAllLicensesExceptThisLicense can set each one's
 * selection. A device with no licenses gets a gray label instead.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LCC2
{
    /// <summary>
    /// The scrolling license list of one eLicenser: one row per license, stacked from the top. It
    /// always holds at least one control; a device without licenses gets a label that says so.
    /// </summary>
    public class LicenseListGUIController : Panel
    {
        private List<LicenseGUIMainFormController> m_LicenseGUIMainFormControllers = new List<LicenseGUIMainFormController>();

        public unsafe LicenseListGUIController(FormWhichCanHaveELicensersAndLicenses inFormWhichCanHaveELicensersAndLicenses, ELicenserGUIController inELicenserGUIController, ELicenserDescription* inELicenserDescription)
        {
            this.Dock = DockStyle.Fill;
            this.AutoScroll = true;
            this.BackColor = Color.White;
            // Key presses while the panel has focus go to the form's own handler.
            this.KeyDown += new KeyEventHandler(inFormWhichCanHaveELicensersAndLicenses.event_KeyDown);

            int lTop = 0;
            for (uint lCounter = 0; lCounter < inELicenserDescription->amountOfLicenses; lCounter++)
            {
                // The row gets the address of the array entry, not a copy, so it reads the
                // eLicenser's own memory.
                LicenseDescription* lLicense = &inELicenserDescription->licenses[lCounter];
                LicenseGUIMainFormController lLicenseGUIMainFormController;
                // Example: a license with three items takes the collection branch; one with zero
                // items gets the plain controller.
                if (lLicense->amountOfElements > 0)
                    lLicenseGUIMainFormController = new CollectionLicenseGUIMainFormController(inFormWhichCanHaveELicensersAndLicenses, lLicense, inELicenserGUIController, inELicenserGUIController.getSerial());
                else
                    lLicenseGUIMainFormController = new LicenseGUIMainFormController(inFormWhichCanHaveELicensersAndLicenses, lLicense, inELicenserGUIController, inELicenserGUIController.getSerial());
                m_LicenseGUIMainFormControllers.Add(lLicenseGUIMainFormController);

                LicenseGUIController lLicenseGUIController = lLicenseGUIMainFormController.getLicenseGUIController();
                // With a first row 115 high, the second starts at top 115, which is its
                // predecessor's Bottom.
                lLicenseGUIController.SetBounds(0, lTop, this.ClientSize.Width, lLicenseGUIController.Height);
                lLicenseGUIController.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                lTop += lLicenseGUIController.Height;
                this.Controls.Add(lLicenseGUIController);
            }

            // Each loop pass adds one control, so the count is 0 only when amountOfLicenses is 0.
            if (this.Controls.Count == 0)
            {
                Label lLabelNoLicenses = new Label();
                lLabelNoLicenses.Text = "This eLicenser holds no licenses.";
                lLabelNoLicenses.ForeColor = Color.Gray;
                lLabelNoLicenses.Dock = DockStyle.Top;
                lLabelNoLicenses.Height = 40;
                lLabelNoLicenses.TextAlign = ContentAlignment.MiddleCenter;
                this.Controls.Add(lLabelNoLicenses);
            }
        }

        /// <summary>
        /// Selects inLicenseGUIMainFormController (null: none) and deselects every other license.
        /// </summary>
        public void deselectAllLicensesExceptThisLicense(LicenseGUIMainFormController inLicenseGUIMainFormController)
        {
            // Every row gets setSelected and redraws. == compares references here, so null matches
            // no row and clears them all.
            foreach (LicenseGUIMainFormController lLicenseGUIMainFormController in m_LicenseGUIMainFormControllers)
                lLicenseGUIMainFormController.setSelected(lLicenseGUIMainFormController == inLicenseGUIMainFormController);
        }
    }
}
