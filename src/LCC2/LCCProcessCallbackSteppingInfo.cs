namespace LCC2
{
    /// <summary>
    /// One step of a native process, as FormProgress shows it; progress runs from 0 to 1.
    /// </summary>
    public unsafe struct LCCProcessCallbackSteppingInfo
    {
        public LCCProcessType processType;
        public double progress;
        public char* title;
        public char* text;
        public char* progressText;
    }
}
