using System;
using System.Runtime.InteropServices;

namespace LCC2
{
    public static class NativeFunctions
    {
        /// <summary>
        /// Copies a native exception so that the UI thread owns it; free the copy with deleteException.
        /// </summary>
        public static unsafe LCC2Exception* copyException(LCC2Exception* inException)
        {
            LCC2Exception* lCopy = (LCC2Exception*)Marshal.AllocHGlobal(sizeof(LCC2Exception));
            lCopy->errorCode = inException->errorCode;
            lCopy->message = (char*)Marshal.StringToHGlobalUni(new string(inException->message));
            return lCopy;
        }

        public static unsafe void deleteException(LCC2Exception* inException)
        {
            Marshal.FreeHGlobal((IntPtr)inException->message);
            Marshal.FreeHGlobal((IntPtr)inException);
        }
    }
}
