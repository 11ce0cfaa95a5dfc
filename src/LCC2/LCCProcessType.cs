/*
 * Lists the kinds of step that a native process reports, with values numbered implicitly from zero
 * in declaration order.
 */
namespace LCC2
{
    /// <summary>
    /// The steps a native process reports to FormProgress, in the order FormProgress.getIconForProcess lists them.
    /// </summary>
    public enum LCCProcessType
    {
        /// <summary>
        /// FindTrusted is 0 and each later member is one higher, so ResolveActivationCode is 5 and
        /// Unknown is 18. Inserting a member shifts the value of every member after it.
        /// </summary>
        kLCCProcessTypeFindTrusted,
        kLCCProcessTypeOpenTrusted,
        kLCCProcessTypeCloseTrusted,
        kLCCProcessTypeLibraryIdentification,
        kLCCProcessTypeLibraryIdentificationVerification,
        kLCCProcessTypeResolveActivationCode,
        kLCCProcessTypeDownloadLicense,
        kLCCProcessTypeStoreLicense,
        kLCCProcessTypeValidateLicense,
        kLCCProcessTypeRetrieveLicense,
        kLCCProcessTypeDeleteLicense,
        kLCCProcessTypeDeleteAllLicenses,
        kLCCProcessTypeGetLicenseUniqueIDs,
        kLCCProcessTypeGetLibraryVersion,
        kLCCProcessTypeVendorSpecificCommand,
        kLCCProcessTypeFirmwareUpdate,
        kLCCProcessTypeClearAll,
        kLCCProcessTypeDisAssociate,
        kLCCProcessTypeUnknown,
        kLCCProcessTypeRepair,
        kLCCProcessTypeMaintenance,
        kLCCProcessTypeReactivation
    }
}
