/*
 * Builds the device list as a single-column, scrolling TableLayoutPanel, with one
 * ELicenserGUIController for each entry of LCC2Facade's device array. Rows are created only in the
 * constructor and are kept in m_ELicenserGUIControllers in array order. The selection state lives
 * in the rows, and the methods here walk every row to read it, set it or find a row by serial.
 * Because serials are compared with ==, the first row that matches wins.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace LCC2
{
    /// <summary>
    /// The device list on the left: one ELicenserGUIController per eLicenser in LCC2Facade's device list.
    /// </summary>
    public class ELicenserListGUIController : TableLayoutPanel
    {
        private ELicenserListGUIController_WhatToSelect m_WhatToSelect;
        private List<ELicenserGUIController> m_ELicenserGUIControllers = new List<ELicenserGUIController>();

        public unsafe ELicenserListGUIController(FormWhichCanHaveELicensersAndLicenses inFormWhichCanHaveELicensersAndLicenses, ELicenserListGUIController_WhatToSelect inWhatToSelect)
        {
            m_WhatToSelect = inWhatToSelect;
            this.Dock = DockStyle.Fill;
            this.AutoScroll = true;
            this.ColumnCount = 1;
            // A single column at 100 percent makes every row span the full width.
            this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.KeyDown += new KeyEventHandler(inFormWhichCanHaveELicensersAndLicenses.event_KeyDown);

            uint lAmount;
            // Each row keeps an address into this array; when lAmount is zero the panel stays
            // empty.
            ELicenserDescription* lDescriptions = LCC2Facade.getELicenserDescriptions(out lAmount);
            for (uint lCounter = 0; lCounter < lAmount; lCounter++)
            {
                ELicenserGUIController lELicenserGUIController = new ELicenserGUIController(inFormWhichCanHaveELicensersAndLicenses, this, &lDescriptions[lCounter]);
                m_ELicenserGUIControllers.Add(lELicenserGUIController);
                this.Controls.Add(lELicenserGUIController);
            }
        }

        public ELicenserListGUIController_WhatToSelect getModeWhatToSelect()
        {
            return m_WhatToSelect;
        }

        /// <summary>
        /// The serial of the selected eLicenser, or null while none is selected.
        /// </summary>
        public string getSerialOfSelectedELicenser()
        {
            foreach (ELicenserGUIController lELicenserGUIController in m_ELicenserGUIControllers)
            {
                // Returns the first selected row in list order; used with
                // deselectAllELicenserExceptThisELicenser, at most one row is selected.
                if (lELicenserGUIController.isSelected())
                    return lELicenserGUIController.getSerial();
            }
            return null;
        }

        /// <summary>
        /// The eLicenser to select after a device update: the one with inSerial, else the first,
        /// else null when there is none.
        /// </summary>
        public ELicenserGUIController getELicenserGUIControllerToSelect(string inSerial)
        {
            foreach (ELicenserGUIController lELicenserGUIController in m_ELicenserGUIControllers)
            {
                // Rows always hold non-null serials, so a null inSerial matches no row. For
                // example, with rows "A" and "B", the serial "C" returns row A.
                if (lELicenserGUIController.getSerial() == inSerial)
                    return lELicenserGUIController;
            }
            return m_ELicenserGUIControllers.Count > 0 ? m_ELicenserGUIControllers[0] : null;
        }

        public void deselectAllELicenserExceptThisELicenser(ELicenserGUIController inELicenserGUIController)
        {
            foreach (ELicenserGUIController lELicenserGUIController in m_ELicenserGUIControllers)
                lELicenserGUIController.setSelected(lELicenserGUIController == inELicenserGUIController);
        }

        public void deselectAllGrayELicenserExceptELicenserWithThisSerial(string inSerial)
        {
            foreach (ELicenserGUIController lELicenserGUIController in m_ELicenserGUIControllers)
                lELicenserGUIController.setGraySelected(lELicenserGUIController.getSerial() == inSerial);
        }

        public void copySerialOfSelectedELicenser()
        {
            string lSerial = getSerialOfSelectedELicenser();
            // When no row is selected, nothing is copied and the clipboard keeps its contents.
            if (lSerial != null)
                Clipboard.SetText(lSerial);
        }
    }
}
