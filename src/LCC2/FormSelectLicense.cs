/*
 * Selection dialog for a license. Choosing a license controller stores its description and enables
 * OK. Choosing an eLicenser first clears the license choice and disables OK, then selects it in
 * the base. Dispose resets the pointer.
 */
using System.Windows.Forms;


namespace LCC2
{
    public class FormSelectLicense : FormSelectELicenserOrLicense
    {
        /// <summary>
        /// Points to the description of the chosen license, or null.
        /// </summary>
        protected unsafe LicenseDescription* m_SelectedLicense;

        

        public unsafe FormSelectLicense(LicenseDescription* inConcerningLicenseDescription, bool inGuided, ELicenserListGUIController_WhatToSelect inMode)
            : base( inConcerningLicenseDescription, inGuided, inMode  )
        {
            
        }

				private void cleanUp()
				{
						clearSelection();
				}

				private unsafe void clearSelection()
				{
						m_SelectedLicense = null;
				}

				
        //#################################

        public unsafe LicenseDescription* getSelectedLicenseDescription()
        {
            // Returns null when no license is chosen or after Dispose.
            return this.m_SelectedLicense;
        }

        //#################################
        
        public override void selectELicenserGUIController(ELicenserGUIController inELicenserGUIController)
				{
            // Clearing before the base selects the eLicenser means no earlier license stays chosen
            // once an eLicenser row is picked.
            selectLicenseGUIMainFormController_DoAdditionalStuff(null);
            base.selectELicenserGUIController(inELicenserGUIController);
				}

        public override void selectLicenseGUIMainFormController(LicenseGUIMainFormController inLicenseGUIMainFormController)
        {
            // The base selection runs first, then the pointer and OK follow the controller.
            base.selectLicenseGUIMainFormController(inLicenseGUIMainFormController);
            selectLicenseGUIMainFormController_DoAdditionalStuff(inLicenseGUIMainFormController);
        }

			
				// --------------------------------------------
        public unsafe void selectLicenseGUIMainFormController_DoAdditionalStuff(LicenseGUIMainFormController inLicenseGUIMainFormController)
        {
            // A null controller means no license, so OK is disabled and the pointer cleared.
            if (inLicenseGUIMainFormController != null)
            {
                this.m_SelectedLicense = inLicenseGUIMainFormController.getLicenseDescription();
                this.buttonOk.Enabled = true;
                this.buttonOk.Focus();
            }
            else
            {
                this.buttonOk.Enabled = false;
                this.m_SelectedLicense = null;
            }
        }
			
			
				// --------------------------------------------

        protected override void Dispose(bool disposing)
        {
            // Either path only resets the pointer before the base disposes the form.
            if (disposing)
            {
                try
                {
                    cleanUp();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    clearSelection();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

    }
}
