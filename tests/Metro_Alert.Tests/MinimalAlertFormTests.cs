/*
 * Checks the MAMinimalAlertForm popup owned by an MAMessagesForm: its colour, program image and
 * organization label, its place at the bottom centre of the parent's screen, and that View
 * Messages restores a minimized, hidden parent and disposes the popup. The assembly attribute
 * turns off parallel runs because tests share static MetroAlert and Settings state and pump one UI
 * thread through Ui.WaitFor.
 */
using Metro_Alert.Util;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Metro_Alert.Tests
{
    public class MinimalAlertFormTests
    {
        [Fact]
        public void PopupShowsProgramOverMessagesWindowAndViewMessagesRestoresIt()
        {
            using (MAMessagesForm parent = new MAMessagesForm())
            {
                parent.Show();
                MAMinimalAlertForm popup = new MAMinimalAlertForm(parent);

                // Compared as ARGB because Color equality also weighs how a colour was built, not
                // only its value.
                Assert.Equal(ColorTranslator.FromHtml("#ED2024").ToArgb(), popup.BackColor.ToArgb());
                Assert.NotNull(popup.Controls["panelProgramImage"].BackgroundImage);
                Assert.Equal("Metro Alert", popup.Controls["labelOrganizationName"].Text);
                Rectangle area = Screen.FromControl(parent).WorkingArea;
                // Centred in the working area, 32 pixels above its bottom; for example, area X 0,
                // width 1920 and popup width 400 give X = 760.
                Assert.Equal(area.X + (area.Width - popup.Width) / 2, popup.Location.X);
                Assert.Equal(area.Bottom - popup.Height - 32, popup.Location.Y);
                Assert.Same(parent, popup.Owner);

                parent.WindowState = FormWindowState.Minimized;
                // The test waits for the minimize to take effect before hiding, so the restore
                // starts from a minimized, hidden parent.
                Assert.True(Ui.WaitFor(() => parent.WindowState == FormWindowState.Minimized));
                parent.Hide();
                popup.Show();
                ((Button)popup.Controls["buttonViewMessages"]).PerformClick();

                Assert.True(parent.Visible);
                Assert.True(Ui.WaitFor(() => parent.WindowState == FormWindowState.Normal));
                Assert.True(popup.IsDisposed);
            }
        }

        [Fact]
        public void WeldelioPopupIsBlueWithoutOrganization()
        {
            // IsWeldelio is static, so the finally resets it even when an assertion fails.
            MetroAlert.IsWeldelio = true;
            try
            {
                using (MAMessagesForm parent = new MAMessagesForm())
                using (MAMinimalAlertForm popup = new MAMinimalAlertForm(parent))
                {
                    Assert.Equal(ColorTranslator.FromHtml("#0061AA").ToArgb(), popup.BackColor.ToArgb());
                    Assert.NotNull(popup.Controls["panelProgramImage"].BackgroundImage);
                    // Under Weldelio the organization label is empty rather than "Metro Alert".
                    Assert.Equal("", popup.Controls["labelOrganizationName"].Text);
                }
            }
            finally
            {
                MetroAlert.IsWeldelio = false;
            }
        }
    }
}
