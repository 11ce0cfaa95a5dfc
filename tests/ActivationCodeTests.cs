/*
 * Drives the guided activation-code dialog. A complete code is refused by the activation server,
 * and the dialog unlocks again. A code one character short keeps Continue disabled. Each process
 * type maps to its own icon name. A license handed in directly is shown and leads to choosing an
 * activated target eLicenser.
 */
using System.Linq;
using System.Windows.Forms;
using LCC2;
using Xunit;
using static LCC2.Tests.TestSupport;

namespace LCC2.Tests
{
    public class ActivationCodeTests
    {
        /// <summary>
        /// 32 characters; Substring(0, 31) below leaves it one short.
        /// </summary>
        private const string kCode = "ABCD1234EFGH5678IJKL9012MNOP3456";

        [Fact]
        public unsafe void ACompleteCodeIsRefusedAndTheInputUnlocks()
        {
            useDeviceFile("");
            using (FormMain lMain = new FormMain())
            using (FormActivationCodeInput_Guided lDialog = new FormActivationCodeInput_Guided(lMain, kCode))
            {
                lDialog.Show();
                pumpUntil(() => button(lDialog, "Continue").Enabled);

                string lProgressTexts = null;
                bool lProgressSucceeded = true;
                // Registered before the Continue click that opens the progress window, since the
                // checks run inside this handler.
                whenShown<FormProgress>(lProgress =>
                {
                    // An enabled button marks the finished process; the label texts are joined
                    // with | for the asserts below.
                    pumpUntil(() => find<Button>(lProgress).Single().Enabled);
                    lProgressTexts = string.Join("|", find<Label>(lProgress).Select(l => l.Text));
                    lProgressSucceeded = lProgress.wasSuccess();
                    button(lProgress, "Close").PerformClick();
                });
                button(lDialog, "Continue").PerformClick();

                // The text comes from the activation server's exception, which names the code.
                Assert.Contains("refused the activation code " + kCode, lProgressTexts);
                Assert.False(lProgressSucceeded);
                // After the progress window closes, the dialog must show the refusal, unlock the
                // code box and hold no license.
                pumpUntil(() => button(lDialog, "Continue").Enabled);
                Assert.Contains(find<Label>(lDialog), l => l.Text.Contains("refused the activation code " + kCode));
                Assert.True(find<MaskedTextBox>(lDialog).Single().Enabled);
                Assert.True(lDialog.SolvedLicense == null);
            }
        }

        [Fact]
        public void AnIncompleteCodeLeavesContinueDisabled()
        {
            useDeviceFile("");
            using (FormMain lMain = new FormMain())
            using (FormActivationCodeInput_Guided lDialog = new FormActivationCodeInput_Guided(lMain, kCode.Substring(0, 31)))
            {
                lDialog.Show();
                pumpUntil(() => lDialog.AC == kCode.Substring(0, 31));
                Assert.False(button(lDialog, "Continue").Enabled);

                // Completing the code enables Continue at once, without pumping.
                lDialog.AC = kCode;
                Assert.True(button(lDialog, "Continue").Enabled);
            }
        }

        /// <summary>
        /// Exposes the protected getIconForProcess so the mapping can be checked without a running
        /// process.
        /// </summary>
        private class ProbeFormProgress : FormProgress
        {
            public ProbeFormProgress() : base("") { }

            public string iconFor(LCCProcessType inLCCProcessType)
            {
                return getIconForProcess(inLCCProcessType);
            }
        }

        [Fact]
        public void EachProcessTypeGetsItsOwnIcon()
        {
            using (ProbeFormProgress lFormProgress = new ProbeFormProgress())
            {
                Assert.Equal("5014", lFormProgress.iconFor(LCCProcessType.kLCCProcessTypeResolveActivationCode));
                Assert.Equal("5012", lFormProgress.iconFor(LCCProcessType.kLCCProcessTypeStoreLicense));
                Assert.Equal("", lFormProgress.iconFor(LCCProcessType.kLCCProcessTypeUnknown));
            }
        }

        [Fact]
        public unsafe void AKnownLicenseIsShownAndContinuePicksTheTargetELicenser()
        {
            // 1-OFF is not activated and holds one license, Bundle, with items A and B; 2-ON is
            // activated and holds no licenses.
            useDeviceFile("eLicenser 1-OFF 0 0\nlicense 1 Bundle\nitem A\nitem B\neLicenser 2-ON 1 0\n");
            using (FormMain lMain = new FormMain())
            using (FormActivationCodeInput_Guided lDialog = new FormActivationCodeInput_Guided(lMain, kCode))
            {
                showAndUpdate(lMain, "1-OFF", "2-ON");
                // The first entry of 1-OFF's license array, which is Bundle.
                LicenseDescription* lLicense = device(lMain, "1-OFF").getELicenserDescription()->licenses;
                lDialog.Show();
                pumpUntil(() => button(lDialog, "Continue").Enabled);

                lDialog.setLicenseDescriptionDelegator(lLicense, true);
                // Two items make Bundle a collection license, so exactly one collection control
                // must appear.
                pumpUntil(() => find<CollectionLicenseGUIController>(lDialog).Count == 1);
                Assert.True(lDialog.SolvedLicense == lLicense);
                lDialog.progressWindowClosedDelegator();
                pumpUntil(() => button(lDialog, "Continue").Enabled);

                bool lOkForInactive = true;
                // Inside the selection dialog, choosing the inactive 1-OFF must leave OK disabled
                // before 2-ON is chosen and confirmed.
                whenShown<FormSelectELicenser>(lSelect =>
                {
                    click(device(lSelect, "1-OFF"));
                    lOkForInactive = button(lSelect, "OK").Enabled;
                    click(device(lSelect, "2-ON"));
                    button(lSelect, "OK").PerformClick();
                });
                button(lDialog, "Continue").PerformClick();

                Assert.False(lOkForInactive);
                Assert.Equal("2-ON", new string(lDialog.ValidTargetDevice->serial));
                Assert.False(lDialog.hasBeenCanceled());
            }
        }
    }
}
