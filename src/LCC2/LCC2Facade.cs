using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace LCC2
{
    /// <summary>
    /// The core between the windows and the native layer: it holds the current device list, keeps
    /// it up to date on a background thread and resolves activation codes on worker threads. The
    /// threads reach the windows only through their delegators.
    /// </summary>
    public static class LCC2Facade
    {
        private static readonly object s_Lock = new object();
        private static readonly List<FormWithELicensersAndLicenses> s_Forms = new List<FormWithELicensersAndLicenses>();
        private static readonly AutoResetEvent s_UpdateRequested = new AutoResetEvent(false);
        private static Thread s_DeviceListThread;
        private static unsafe ELicenserDescription* s_ELicenserDescriptions;
        private static uint s_AmountOfELicensers;
        private static bool s_SLDUpdateNeeded;

        /// <summary>
        /// The device file text the list was last built from (or failed on); null until first read.
        /// </summary>
        private static string s_DeviceFileText;

        /// <summary>
        /// The current device list. The first call reads it at once, so the first window shows the devices.
        /// </summary>
        public static unsafe ELicenserDescription* getELicenserDescriptions(out uint outAmount)
        {
            lock (s_Lock)
            {
                readFirstDeviceList();
                outAmount = s_AmountOfELicensers;
                return s_ELicenserDescriptions;
            }
        }

        /// <summary>
        /// Called under s_Lock. A first read that fails leaves the list empty; the update thread
        /// then reads again and reports the error to the windows.
        /// </summary>
        private static unsafe void readFirstDeviceList()
        {
            if (s_DeviceFileText != null)
                return;
            s_DeviceFileText = "\0";
            try
            {
                string lText = ELicenserDevices.readDeviceFile();
                s_ELicenserDescriptions = ELicenserDevices.parseDevices(lText, out s_AmountOfELicensers);
                s_DeviceFileText = lText;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A window that shows the device list registers here to be told of updates; the first one
        /// starts the update thread.
        /// </summary>
        public static void registerForm(FormWithELicensersAndLicenses inForm)
        {
            lock (s_Lock)
            {
                s_Forms.Add(inForm);
                if (s_DeviceListThread == null)
                {
                    s_DeviceListThread = new Thread(pollDeviceList);
                    s_DeviceListThread.IsBackground = true;
                    s_DeviceListThread.Start();
                }
            }
        }

        public static void unregisterForm(FormWithELicensersAndLicenses inForm)
        {
            lock (s_Lock)
            {
                s_Forms.Remove(inForm);
            }
        }

        /// <summary>
        /// Wakes the update thread, which then updates the device list at once.
        /// </summary>
        public static void requestDeviceListUpdate(bool inSLDUpdateNeeded)
        {
            lock (s_Lock)
            {
                s_SLDUpdateNeeded |= inSLDUpdateNeeded;
            }
            s_UpdateRequested.Set();
        }

        /// <summary>
        /// Looks at the devices about once a second and updates the list when they changed or an
        /// update was asked for.
        /// </summary>
        private static void pollDeviceList()
        {
            while (true)
            {
                bool lRequested = s_UpdateRequested.WaitOne(1000);
                string lText = null;
                Exception lReadError = null;
                try
                {
                    lText = ELicenserDevices.readDeviceFile();
                }
                catch (Exception lException)
                {
                    lReadError = lException;
                }

                string lState = lReadError == null ? lText : "\0" + lReadError.Message;
                string lLastState;
                lock (s_Lock)
                {
                    readFirstDeviceList();
                    lLastState = s_DeviceFileText;
                    s_DeviceFileText = lState;
                }
                if (lRequested || lState != lLastState)
                    updateDeviceList(lText, lReadError);
            }
        }

        /// <summary>
        /// Builds the list from inText, the device file just read, or reports inReadError when it
        /// could not be read.
        /// </summary>
        private static unsafe void updateDeviceList(string inText, Exception inReadError)
        {
            List<FormWithELicensersAndLicenses> lForms;
            bool lSLDUpdateNeeded;
            lock (s_Lock)
            {
                lForms = new List<FormWithELicensersAndLicenses>(s_Forms);
                lSLDUpdateNeeded = s_SLDUpdateNeeded;
                s_SLDUpdateNeeded = false;
            }

            foreach (FormWithELicensersAndLicenses lForm in lForms)
                tellForm(() => lForm.deviceListUpdateHasBegunDelegator());

            LCC2Exception lError;
            try
            {
                if (inReadError != null)
                    throw inReadError;
                uint lAmount;
                ELicenserDescription* lDescriptions = ELicenserDevices.parseDevices(inText, out lAmount);
                lock (s_Lock)
                {
                    s_ELicenserDescriptions = lDescriptions;
                    s_AmountOfELicensers = lAmount;
                }
                foreach (FormWithELicensersAndLicenses lForm in lForms)
                    tellForm(() => lForm.updateGUIDeviceListDelegator(lSLDUpdateNeeded));
                return;
            }
            catch (Exception lException)
            {
                lError.errorCode = 1;
                lError.message = (char*)Marshal.StringToHGlobalUni(lException.Message);
            }

            // Each delegator copies the error for its window, so it is freed here.
            LCC2Exception* lErrorPointer = &lError;
            foreach (FormWithELicensersAndLicenses lForm in lForms)
                tellForm(() => lForm.errorOccuredDuringDeviceListUpdateDelegator(lErrorPointer));
            Marshal.FreeHGlobal((IntPtr)lError.message);
        }

        /// <summary>
        /// A window may be closed while it is told; it then is left out.
        /// </summary>
        private static void tellForm(Action inCall)
        {
            try
            {
                inCall();
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Resolves inActivationCode on a worker thread: inDialog is told that solving started and
        /// then gets the license or the error; inFormProgress shows the step. Its window handle must
        /// exist before this is called.
        /// </summary>
        public static void resolveActivationCode(IFormActivationCodeInput inDialog, FormProgress inFormProgress, string inActivationCode)
        {
            Thread lThread = new Thread(() => solveActivationCode(inDialog, inFormProgress, inActivationCode));
            lThread.IsBackground = true;
            lThread.Start();
        }

        private static unsafe void solveActivationCode(IFormActivationCodeInput inDialog, FormProgress inFormProgress, string inActivationCode)
        {
            inDialog.activationCodeSolvingStartedDelegator();

            LCCProcessCallbackSteppingInfo lInfo;
            lInfo.processType = LCCProcessType.kLCCProcessTypeResolveActivationCode;
            lInfo.progress = 0.0;
            lInfo.title = (char*)Marshal.StringToHGlobalUni("Resolving the activation code");
            lInfo.text = (char*)Marshal.StringToHGlobalUni("The activation server is asked for the license of the activation code " + inActivationCode + ".");
            lInfo.progressText = (char*)Marshal.StringToHGlobalUni("Asking the activation server...");
            inFormProgress.setLCCProcessCallbackSteppingInfoDelegator(&lInfo, null, true, false, false);

            LicenseDescription* lLicense = null;
            LCC2Exception lError;
            lError.errorCode = 0;
            lError.message = null;
            try
            {
                lLicense = ActivationServer.resolveActivationCode(inActivationCode);
            }
            catch (Exception lException)
            {
                lError.errorCode = 1;
                lError.message = (char*)Marshal.StringToHGlobalUni(lException.Message);
            }

            lInfo.progress = 1.0;
            Marshal.FreeHGlobal((IntPtr)lInfo.progressText);
            lInfo.progressText = (char*)Marshal.StringToHGlobalUni(lError.message == null ? "Done" : "Failed");
            if (lError.message == null)
            {
                inFormProgress.setLCCProcessCallbackSteppingInfoDelegator(&lInfo, null, false, true, false);
                inDialog.setLicenseDescriptionDelegator(lLicense, true);
            }
            else
            {
                inFormProgress.setLCCProcessCallbackSteppingInfoDelegator(&lInfo, &lError, false, true, true);
                inDialog.errorOccuredWhileSolvingDelegator(&lError, null);
                Marshal.FreeHGlobal((IntPtr)lError.message);
            }
            Marshal.FreeHGlobal((IntPtr)lInfo.title);
            Marshal.FreeHGlobal((IntPtr)lInfo.text);
            Marshal.FreeHGlobal((IntPtr)lInfo.progressText);
        }
    }
}
