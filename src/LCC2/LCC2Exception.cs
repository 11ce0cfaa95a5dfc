namespace LCC2
{
    /// <summary>
    /// Native error: a code and a message.
    /// </summary>
    public unsafe struct LCC2Exception
    {
        public int errorCode;
        public char* message;
    }
}
