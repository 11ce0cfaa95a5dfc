/*
 * Checks the selection dialogs and FormAcknowledge. FormSelectELicenser refuses inactive devices
 * and those with last request status 3 or 4. FormSelectLicense returns the clicked license and
 * drops it when another eLicenser is chosen. A malformed device file shows its error in both
 * dialog variants. FormAcknowledge is checked in a non-cancelable and a cancelable setup.
 */
using System.Linq;
using System.Windows.Forms;
using LCC2;
using Xunit;
using static LCC2.Tests.TestSupport;

namespace LCC2.Tests
{
    public class SelectionTests
    {
        [Fact]
        public unsafe void FormSelectELicenserAcceptsOnlyAnActivatedDeviceThatIsNotRefused()
        {
            // All four are activated except 4-OFF; the statuses are 0, 3, 4 and 0, so only 1-OK
            // qualifies.
            useDeviceFile("eLicenser 1-OK 1 0\neLicenser 2-STATUS3 1 3\neLicenser 3-STATUS4 1 4\neLicenser 4-OFF 0 0\n");
            using (FormSelectELicenser lForm = new FormSelectELicenser(null, false, ELicenserListGUIController_WhatToSelect.kELicenserListGUIController_WhatToSelectELicenser))
            {
                lForm.setOkButtonText("OK");
                // The checks run in the shown handler because ShowDialog below does not return
                // until OK closes the dialog.
                whenShown<FormSelectELicenser>(lShown =>
                {
                    update(lForm, "1-OK", "2-STATUS3", "3-STATUS4", "4-OFF");
                    foreach (string lRefused in new string[] { "2-STATUS3", "3-STATUS4", "4-OFF" })
                    {
                        click(device(lForm, lRefused));
                        Assert.False(button(lForm, "OK").Enabled);
                        // A refused device must also leave no selection, not just a disabled
                        // button.
                        Assert.True(lForm.getSelectedELicenserDescription() == null);
                    }
                    click(device(lForm, "1-OK"));
                    button(lForm, "OK").PerformClick();
                });
                lForm.ShowDialog();

                Assert.False(lForm.hasBeenCanceled());
                Assert.Equal("1-OK", new string(lForm.getSelectedELicenserDescription()->serial));
            }
        }

        [Fact]
        public unsafe void FormSelectLicenseReturnsTheChosenLicenseAndChoosingAnELicenserDropsIt()
        {
            // 1-A holds First and Second; 2-B holds Third.
            useDeviceFile("eLicenser 1-A 1 0\nlicense 1 First\nlicense 1 Second\neLicenser 2-B 1 0\nlicense 1 Third\n");
            using (FormSelectLicense lForm = new FormSelectLicense(null, false, ELicenserListGUIController_WhatToSelect.kELicenserListGUIController_WhatToSelectLicense))
            {
                lForm.setOkButtonText("OK");
                whenShown<FormSelectLicense>(lShown =>
                {
                    update(lForm, "1-A", "2-B");
                    // Rows follow the file order, so index 1 is Second.
                    click(find<LicenseGUIController>(lForm)[1]);
                    Assert.Equal("Second", new string(lForm.getSelectedLicenseDescription()->name));

                    // Choosing another eLicenser must clear the license and disable OK until a
                    // license of 2-B is chosen.
                    click(device(lForm, "2-B"));
                    Assert.True(lForm.getSelectedLicenseDescription() == null);
                    Assert.False(button(lForm, "OK").Enabled);

                    click(find<LicenseGUIController>(lForm).Single());
                    button(lForm, "OK").PerformClick();
                });
                lForm.ShowDialog();

                Assert.False(lForm.hasBeenCanceled());
                Assert.Equal("Third", new string(lForm.getSelectedLicenseDescription()->name));
            }
        }

        [Fact]
        public unsafe void ADeviceListErrorShowsInTheErrorLineOrReplacesTheGuidedText()
        {
            useDeviceFile("item Orphan\n");
            using (FormSelectELicenser lForm = new FormSelectELicenser(null, false, ELicenserListGUIController_WhatToSelect.kELicenserListGUIController_WhatToSelectELicenser))
            using (FormSelectELicenser lGuided = new FormSelectELicenser(null, true, ELicenserListGUIController_WhatToSelect.kELicenserListGUIController_WhatToSelectELicenser))
            {
                // The guided dialog's text is expected to give way to the error message.
                lGuided.setText("Choose the eLicenser.");
                ELCCSettings.SetShouldAlwaysShowHelpScreen(false);
                lForm.Show();
                lGuided.Show();
                LCC2Facade.requestDeviceListUpdate(false);
                // The plain dialog is expected to show the message in exactly two labels.
                pumpUntil(() => find<Label>(lGuided).Any(l => l.Text.StartsWith("eLicenser file, line 1")) && find<Label>(lForm).Count(l => l.Text.StartsWith("eLicenser file, line 1")) == 2);
                Assert.DoesNotContain(find<Label>(lGuided), l => l.Text == "Choose the eLicenser.");
                Assert.True(find<PictureBox>(lForm).Last().Visible);
            }
        }

        [Fact]
        public void FormAcknowledgeReportsOkAndOnlyADeviceListUpdateCancelsACancelableOne()
        {
            // The first setup shows no Cancel button and ignores cancel(); the second shows the
            // button, and cancel() hides the form and marks it canceled.
            using (FormAcknowledge lForm = new FormAcknowledge("Title", false, false))
            {
                lForm.setButtonText("OK");
                lForm.Show();
                Assert.False(button(lForm, "Cancel").Visible);
                lForm.cancel();
                Assert.True(lForm.Visible);
                button(lForm, "OK").PerformClick();
                Assert.False(lForm.hasBeenCanceled());
            }
            using (FormAcknowledge lForm = new FormAcknowledge("Title", true, true))
            {
                lForm.Show();
                Assert.True(button(lForm, "Cancel").Visible);
                lForm.cancel();
                Assert.False(lForm.Visible);
                Assert.True(lForm.hasBeenCanceled());
            }
        }
    }
}
