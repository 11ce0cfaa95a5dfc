/*
 * Checks the main window's device list against the device file. The selected eLicenser's licenses
 * stack with a collection height and a gray bottom line. Rewriting the file rebuilds the list and
 * keeps the selection, while a malformed or deleted file shows an error. Ctrl+C and Escape act on
 * the eLicenser list.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LCC2;
using Xunit;
using static LCC2.Tests.TestSupport;

namespace LCC2.Tests
{
    public class DeviceListTests
    {
        private const string kDevices = "eLicenser 1-AAAA 1 0\nlicense 1 Plain\neLicenser 2-BBBB 1 0\nlicense 1 Bundle\nitem One\nitem Two\nitem Three\nlicense 0 Other\n";

        [Fact]
        public void MainWindowListsDevicesAndShowsLicensesOfTheSelectedOne()
        {
            useDeviceFile(kDevices);
            using (FormMain lForm = new FormMain())
            {
                showAndUpdate(lForm, "1-AAAA", "2-BBBB");
                click(device(lForm, "2-BBBB"));

                LicenseListGUIController lList = find<LicenseListGUIController>(lForm).Single();
                Assert.Same(device(lForm, "2-BBBB").getLicenseListGUIController(), lList);
                LicenseGUIController[] lLicenses = find<LicenseGUIController>(lList).ToArray();
                Assert.Equal(2, lLicenses.Length);
                Assert.IsType<CollectionLicenseGUIController>(lLicenses[0]);
                // The test expects 40 for the license plus 25 per item, which gives 115 for three
                // items.
                Assert.Equal(40 + 3 * 25, lLicenses[0].Height);
                Assert.Equal(lLicenses[0].Bottom, lLicenses[1].Top);
                Bitmap lBackground = (Bitmap)lLicenses[0].BackgroundImage;
                // The bottom-right pixel lies on the line event_Resize draws along the last row.
                Assert.Equal(Color.LightGray.ToArgb(), lBackground.GetPixel(lBackground.Width - 1, lBackground.Height - 1).ToArgb());
            }
        }

        [Fact]
        public void DeviceChangesRebuildTheListKeepingTheSelectionAndErrorsAreShown()
        {
            string lPath = useDeviceFile(kDevices);
            using (FormMain lForm = new FormMain())
            {
                showAndUpdate(lForm, "1-AAAA", "2-BBBB");
                click(device(lForm, "2-BBBB"));

                // Prepending 0-NEW gives three devices; the selection must stay on 2-BBBB.
                File.WriteAllText(lPath, "eLicenser 0-NEW 1 0\n" + kDevices);
                pumpUntil(() => serials(lForm).Count == 3);
                Assert.True(device(lForm, "2-BBBB").isSelected());

                File.WriteAllText(lPath, kDevices + "license x Broken\n");
                pumpUntil(() => find<Label>(lForm).Any(l => l.Text.Contains("line 9")));
                Assert.Empty(serials(lForm));

                // File.ReadAllText then throws FileNotFoundException, whose message carries the
                // path, so the error shows the file name.
                File.Delete(lPath);
                pumpUntil(() => find<Label>(lForm).Any(l => l.Text.Contains(Path.GetFileName(lPath))));
            }
        }

        [Fact]
        public void CtrlCCopiesTheSerialOfTheSelectedELicenserAndEscapeCloses()
        {
            useDeviceFile(kDevices);
            using (FormMain lForm = new FormMain())
            {
                showAndUpdate(lForm, "1-AAAA", "2-BBBB");
                click(device(lForm, "2-BBBB"));
                ELicenserListGUIController lList = find<ELicenserListGUIController>(lForm).Single();

                raise(lList, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.C));
                // Clipboard.GetText needs an STA thread.
                Assert.Equal("2-BBBB", Clipboard.GetText());

                raise(lList, "OnKeyDown", new KeyEventArgs(Keys.Escape));
                Assert.False(lForm.Visible);
            }
        }
    }
}
