/// <summary>
/// Native helpers of the program's own layer.
/// </summary>
internal static unsafe class Module1
{
    /// <summary>
    /// Copies the LIR record inOther onto inInstance.
    /// </summary>
    public static void fgm(eLicenserLIRAccessData* inInstance, eLicenserLIRAccessData* inOther)
    {
        System.Buffer.MemoryCopy(inOther, inInstance, sizeof(eLicenserLIRAccessData), sizeof(eLicenserLIRAccessData));
    }

    /// <summary>
    /// Clears one LIR record.
    /// </summary>
    public static void fgn(eLicenserLIRAccessData* inInstance)
    {
        byte* lBytes = (byte*)inInstance;
        for (int lCounter = 0; lCounter < sizeof(eLicenserLIRAccessData); lCounter++)
            lBytes[lCounter] = 0;
    }

    /// <summary>
    /// Asks for a device-list update; inImmediately wakes the update thread at once.
    /// </summary>
    public static void dmx(bool inImmediately, bool inSLDUpdateNeeded)
    {
        if (inImmediately)
            LCC2.LCC2Facade.requestDeviceListUpdate(inSLDUpdateNeeded);
    }
}
