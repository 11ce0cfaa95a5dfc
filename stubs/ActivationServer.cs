// STAND-IN for the activation server that resolves an activation code into a license. It is a
// licence server, which can't be had here: this stand-in always refuses, naming the code. No
// setting, test or file makes it accept.
using System;

namespace LCC2
{
    public static class ActivationServer
    {
        public static unsafe LicenseDescription* resolveActivationCode(string inActivationCode)
        {
            throw new InvalidOperationException("The activation server refused the activation code " + inActivationCode + ".");
        }
    }
}
