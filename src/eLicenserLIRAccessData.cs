/*
 * An opaque fixed-size value type whose two static helpers pass raw pointers straight to routines
 * in Module1.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Sequential layout with Size 196 gives the struct a 196-byte footprint even though it declares no
/// fields.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 196)]
internal unsafe struct eLicenserLIRAccessData
{
    #region Methods (2)
    // Public Methods (2) 

    public static void fls(eLicenserLIRAccessData* instance, eLicenserLIRAccessData* other) { Module1.fgm(instance, other); }

    /// <summary>
    /// Passes its single pointer on unchanged; callers need an unsafe context to obtain that
    /// pointer.
    /// </summary>
    public static void flt(eLicenserLIRAccessData* instance) { Module1.fgn(instance); }
    #endregion Methods (2)
}
