using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LCC2;
using Xunit;

// The windows share one UI thread per test and LCC2Facade's device list, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LCC2.Tests
{
    internal static class TestSupport
    {
        /// <summary>
        /// Points the device stand-in at a new file holding inText.
        /// </summary>
        public static string useDeviceFile(string inText)
        {
            string lPath = Path.GetTempFileName();
            File.WriteAllText(lPath, inText);
            Environment.SetEnvironmentVariable(ELicenserDevices.kFileVariable, lPath);
            return lPath;
        }

        /// <summary>
        /// Shows a device-list window and has the program update its list, as the guided dialog does through Module1.dmx.
        /// </summary>
        public static void showAndUpdate(Form inForm, params string[] inExpectedSerials)
        {
            ELCCSettings.SetShouldAlwaysShowHelpScreen(false);
            inForm.Show();
            update(inForm, inExpectedSerials);
        }

        /// <summary>
        /// Waits until the list was rebuilt by the update asked for here, so no update is pending.
        /// </summary>
        public static void update(Form inForm, params string[] inExpectedSerials)
        {
            ELicenserListGUIController lOldList = find<ELicenserListGUIController>(inForm).SingleOrDefault();
            LCC2Facade.requestDeviceListUpdate(false);
            pumpUntil(() => find<ELicenserListGUIController>(inForm).Any(l => l != lOldList) && serials(inForm).SequenceEqual(inExpectedSerials));
        }

        public static void pumpUntil(Func<bool> inCondition)
        {
            DateTime lEnd = DateTime.Now.AddSeconds(10);
            while (!inCondition())
            {
                Assert.True(DateTime.Now < lEnd, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static List<T> find<T>(Control inRoot) where T : Control
        {
            List<T> lFound = new List<T>();
            foreach (Control lChild in inRoot.Controls)
            {
                if (lChild is T)
                    lFound.Add((T)lChild);
                lFound.AddRange(find<T>(lChild));
            }
            return lFound;
        }

        public static List<string> serials(Control inForm)
        {
            return find<ELicenserGUIController>(inForm).Select(c => c.getSerial()).ToList();
        }

        public static ELicenserGUIController device(Control inForm, string inSerial)
        {
            return find<ELicenserGUIController>(inForm).Single(c => c.getSerial() == inSerial);
        }

        public static Button button(Control inForm, string inText)
        {
            return find<Button>(inForm).Single(b => b.Text == inText);
        }

        /// <summary>
        /// A user's click: raises the control's Click as the window would.
        /// </summary>
        public static void click(Control inControl)
        {
            raise(inControl, "OnClick", EventArgs.Empty);
        }

        public static void raise(Control inControl, string inOnMethod, EventArgs inArguments)
        {
            typeof(Control).GetMethod(inOnMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(inControl, new object[] { inArguments });
        }

        /// <summary>
        /// Runs inAction once on the first visible window of type T that opens (for modal windows).
        /// </summary>
        public static void whenShown<T>(Action<T> inAction) where T : Form
        {
            System.Windows.Forms.Timer lTimer = new System.Windows.Forms.Timer();
            lTimer.Interval = 50;
            lTimer.Tick += (sender, e) =>
            {
                T lForm = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (lForm == null)
                    return;
                lTimer.Stop();
                inAction(lForm);
            };
            lTimer.Start();
        }
    }
}
