// STAND-IN for the eLicenser devices (USB dongles and their license storage) and the native
// library that reads them: they can't be had on this machine. It reads the devices from the
// text file named by the environment variable LCC2_ELICENSER_FILE (unset: no eLicenser is
// connected) and builds the native descriptions from it. Format, one item a line, # starts a
// comment:
//   eLicenser <serial> <activated 0|1> <lastRequestStatus>
//   license <activated 0|1> <name...>      (a license of the eLicenser above)
//   item <name...>                         (an item of the bundle license above)
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace LCC2
{
    public static class ELicenserDevices
    {
        public const string kFileVariable = "LCC2_ELICENSER_FILE";

        private class Device
        {
            public string m_Serial;
            public bool m_Activated;
            public int m_LastRequestStatus;
            public List<License> m_Licenses = new List<License>();
        }

        private class License
        {
            public string m_Name;
            public bool m_Activated;
            public List<string> m_Items = new List<string>();
        }

        /// <summary>
        /// The text of the device file; "" when no file is named. A file that can't be read throws.
        /// </summary>
        public static string readDeviceFile()
        {
            string lPath = Environment.GetEnvironmentVariable(kFileVariable);
            return string.IsNullOrEmpty(lPath) ? "" : File.ReadAllText(lPath);
        }

        /// <summary>
        /// Builds the native descriptions of the devices in inText. They are never freed: the GUI
        /// keeps pointers into them. A malformed line throws a FormatException that names it.
        /// </summary>
        public static unsafe ELicenserDescription* parseDevices(string inText, out uint outAmount)
        {
            List<Device> lDevices = new List<Device>();
            string[] lLines = inText.Split('\n');
            for (int lLineNumber = 1; lLineNumber <= lLines.Length; lLineNumber++)
            {
                string lLine = lLines[lLineNumber - 1];
                int lComment = lLine.IndexOf('#');
                if (lComment >= 0)
                    lLine = lLine.Substring(0, lComment);
                string[] lWords = lLine.Trim().Split(new char[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (lWords.Length == 0)
                    continue;
                string lRest = lWords.Length > 1 ? lWords[1].Trim() : "";
                Device lDevice = lDevices.Count > 0 ? lDevices[lDevices.Count - 1] : null;

                switch (lWords[0])
                {
                    case "eLicenser":
                        string[] lFields = lRest.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        int lStatus;
                        if (lFields.Length != 3 || !int.TryParse(lFields[2], out lStatus))
                            throw lineError(lLineNumber, "expected: eLicenser <serial> <activated 0|1> <lastRequestStatus>");
                        lDevice = new Device();
                        lDevice.m_Serial = lFields[0];
                        lDevice.m_Activated = parseFlag(lFields[1], lLineNumber);
                        lDevice.m_LastRequestStatus = lStatus;
                        lDevices.Add(lDevice);
                        break;
                    case "license":
                        if (lDevice == null)
                            throw lineError(lLineNumber, "a license before any eLicenser");
                        string[] lLicenseFields = lRest.Split(new char[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                        if (lLicenseFields.Length != 2)
                            throw lineError(lLineNumber, "expected: license <activated 0|1> <name>");
                        License lLicense = new License();
                        lLicense.m_Activated = parseFlag(lLicenseFields[0], lLineNumber);
                        lLicense.m_Name = lLicenseFields[1].Trim();
                        lDevice.m_Licenses.Add(lLicense);
                        break;
                    case "item":
                        if (lDevice == null || lDevice.m_Licenses.Count == 0)
                            throw lineError(lLineNumber, "an item before any license");
                        if (lRest == "")
                            throw lineError(lLineNumber, "expected: item <name>");
                        lDevice.m_Licenses[lDevice.m_Licenses.Count - 1].m_Items.Add(lRest);
                        break;
                    default:
                        throw lineError(lLineNumber, "unknown word '" + lWords[0] + "'");
                }
            }

            ELicenserDescription* lDescriptions = allocate<ELicenserDescription>(lDevices.Count);
            for (int lCounter = 0; lCounter < lDevices.Count; lCounter++)
            {
                Device lDevice = lDevices[lCounter];
                ELicenserDescription* lDescription = &lDescriptions[lCounter];
                lDescription->serial = (char*)Marshal.StringToHGlobalUni(lDevice.m_Serial);
                lDescription->activated = lDevice.m_Activated;
                lDescription->lastRequestStatus = lDevice.m_LastRequestStatus;
                lDescription->amountOfLicenses = (uint)lDevice.m_Licenses.Count;
                lDescription->licenses = allocate<LicenseDescription>(lDevice.m_Licenses.Count);
                for (int lLicenseCounter = 0; lLicenseCounter < lDevice.m_Licenses.Count; lLicenseCounter++)
                {
                    License lLicense = lDevice.m_Licenses[lLicenseCounter];
                    LicenseDescription* lLicenseDescription = &lDescription->licenses[lLicenseCounter];
                    lLicenseDescription->name = (char*)Marshal.StringToHGlobalUni(lLicense.m_Name);
                    lLicenseDescription->activated = lLicense.m_Activated;
                    lLicenseDescription->amountOfElements = (uint)lLicense.m_Items.Count;
                    lLicenseDescription->elements = (char**)allocate<IntPtr>(lLicense.m_Items.Count);
                    for (int lItemCounter = 0; lItemCounter < lLicense.m_Items.Count; lItemCounter++)
                        lLicenseDescription->elements[lItemCounter] = (char*)Marshal.StringToHGlobalUni(lLicense.m_Items[lItemCounter]);
                }
            }
            outAmount = (uint)lDevices.Count;
            return lDescriptions;
        }

        private static bool parseFlag(string inWord, int inLineNumber)
        {
            if (inWord != "0" && inWord != "1")
                throw lineError(inLineNumber, "activated must be 0 or 1, not '" + inWord + "'");
            return inWord == "1";
        }

        private static FormatException lineError(int inLineNumber, string inText)
        {
            return new FormatException("eLicenser file, line " + inLineNumber + ": " + inText);
        }

        private static unsafe T* allocate<T>(int inAmount) where T : unmanaged
        {
            return (T*)Marshal.AllocHGlobal(sizeof(T) * Math.Max(inAmount, 1));
        }
    }
}
