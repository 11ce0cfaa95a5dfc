namespace LCC2
{
    /// <summary>
    /// What a device list form lets the user pick.
    /// </summary>
    public enum ELicenserListGUIController_WhatToSelect
    {
        kELicenserListGUIController_WhatToSelectELicenser,
        kELicenserListGUIController_WhatToSelectLicense
    }
}
