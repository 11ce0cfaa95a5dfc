/*
 * Selection dialog for an eLicenser. Every selection passes through a filter that accepts only an
 * activated controller whose description does not have lastRequestStatus 3 or 4. An accepted pick
 * stores the description pointer and enables OK. Any other pick clears the pointer and disables
 * OK. Dispose resets the pointer.
 */
using System.Windows.Forms;


namespace LCC2
{
    public class FormSelectELicenser : FormSelectELicenserOrLicense
    {
        /// <summary>
        /// Points to the description of the accepted eLicenser, or null.
        /// </summary>
        protected unsafe ELicenserDescription* m_SelectedELicenser;

        

        public unsafe FormSelectELicenser(LicenseDescription* inConcerningLicenseDescription, bool inGuided, ELicenserListGUIController_WhatToSelect inMode )
            : base( inConcerningLicenseDescription, inGuided, inMode )
        {
            
        }

				private void cleanUp()
				{
						clearSelection();
				}

				private unsafe void clearSelection()
				{
						m_SelectedELicenser = null;
				}

				



        //#################################
        
        public unsafe ELicenserDescription* getSelectedELicenserDescription()
        {
            // Returns null when nothing passed the filter or after Dispose.
            return (ELicenserDescription*)this.m_SelectedELicenser;
        }

        //#################################

        public override void selectELicenserGUIController(ELicenserGUIController inELicenserGUIController)
				{
            // The base selects first, then the filter decides whether OK may be used.
            base.selectELicenserGUIController(inELicenserGUIController);
            selectELicenserGUIController_DoAdditionalStuff(inELicenserGUIController);
				}

			
				// --------------------------------------------
        public unsafe void selectELicenserGUIController_DoAdditionalStuff(ELicenserGUIController inELicenserGUIController)
		    {
            if (inELicenserGUIController != null)
            {
                ELicenserDescription* _eLicenserDescription = inELicenserGUIController.getELicenserDescription();
                // A null description skips the status test. If the controller still reports
                // activated, OK is enabled with a null selection.
                if (_eLicenserDescription == null || (_eLicenserDescription->lastRequestStatus != 3 && _eLicenserDescription->lastRequestStatus != 4))
                    if (inELicenserGUIController.isActivated())
                    {
                        this.m_SelectedELicenser = _eLicenserDescription;
                        this.buttonOk.Enabled = true;
                        this.buttonOk.Focus();
                        return;
                    }
            }

            // This is reached for a null controller, status 3 or 4, or an eLicenser that is not
            // activated.
            this.buttonOk.Enabled = false;
            this.m_SelectedELicenser = null;
            return;
        }
			
			
				// --------------------------------------------

        protected override void Dispose(bool disposing)
        {
            // Either path only forgets the pointer before the base disposes the form.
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
