namespace LCC2
{
    /// <summary>
    /// Native description of one license; a bundle has amountOfElements item names in elements.
    /// </summary>
    public unsafe struct LicenseDescription
    {
        public char* name;
        public bool activated;
        public uint amountOfElements;
        public char** elements;
    }
}
