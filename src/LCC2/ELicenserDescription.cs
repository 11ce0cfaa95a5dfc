namespace LCC2
{
    /// <summary>
    /// Native description of one eLicenser and the licenses stored on it. It lives for the life of the
    /// program, so the GUI may keep pointers into it.
    /// </summary>
    public unsafe struct ELicenserDescription
    {
        public char* serial;
        public bool activated;
        public int lastRequestStatus;
        public uint amountOfLicenses;
        public LicenseDescription* licenses;
    }
}
