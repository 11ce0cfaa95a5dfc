/*
 * Checks that the help screen follows the saved show-always setting. With the setting off, it
 * reports it shouldn't show, and checking its box and closing saves the setting. With the setting
 * on, the main window opens the help when shown.
 */
using System.Linq;
using System.Windows.Forms;
using LCC2;
using Xunit;
using static LCC2.Tests.TestSupport;

namespace LCC2.Tests
{
    public class HelpScreenTests
    {
        [Fact]
        public void TheSavedChoiceDecidesAndClosingSavesTheBox()
        {
            ELCCSettings.SetShouldAlwaysShowHelpScreen(false);
            using (FormHelpScreen lForm = new FormHelpScreen())
            {
                Assert.False(lForm.shouldShow());
                CheckBox lShowAlways = find<CheckBox>(lForm).Single();
                Assert.False(lShowAlways.Checked);
                Assert.Contains("Ctrl+C", find<RichTextBox>(lForm).Single().Text);

                lForm.Show();
                lShowAlways.Checked = true;
                button(lForm, "Close").PerformClick();
            }
            // Read after the form is disposed, so the value must have been saved on close.
            Assert.True(ELCCSettings.GetShouldAlwaysShowHelpScreen());
        }

        [Fact]
        public void TheMainWindowShowsTheHelpAtStartWhileShowAlwaysIsOn()
        {
            useDeviceFile("");
            ELCCSettings.SetShouldAlwaysShowHelpScreen(true);
            bool lShown = false;
            // Registered before the main window is shown; it records the showing and closes the
            // help.
            whenShown<FormHelpScreen>(lForm =>
            {
                lShown = true;
                lForm.Close();
            });
            using (FormMain lMain = new FormMain())
            {
                lMain.Show();
                pumpUntil(() => lShown);
            }
        }
    }
}
