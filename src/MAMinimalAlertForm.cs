using Metro_Alert.Properties;
using Metro_Alert.Util;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Metro_Alert
{
    /// <summary>
    /// A borderless, always-on-top popup that tells the user about new alerts without taking
    /// focus away from the window in use.
    /// </summary>
    public partial class MAMinimalAlertForm : Form
    {
        private MAMessagesForm parent;

        public MAMinimalAlertForm(MAMessagesForm _parent)
        {
            InitializeComponent();

            parent = _parent;
            // Setting the owner keeps the popup above its parent. ScreenSize also depends on it,
            // so the owner must be set before the position is worked out below.
            this.Owner = _parent;

            this.TopMost = true;

            if (MetroAlert.IsWeldelio)
            {
                this.panelProgramImage.BackgroundImage = Resources.MetroAlert_Logo;
                this.BackColor = ColorTranslator.FromHtml("#0061AA");
                this.labelOrganizationName.Text = "";
            }
            else
            {
                this.panelProgramImage.BackgroundImage = Resources.MetroAlert_Logo_metro;
                this.BackColor = ColorTranslator.FromHtml("#ED2024");

                var client = MetroAlert.ClientForInternalName(Settings.Default.program);
                this.labelOrganizationName.Text = client.OrganizationName;
            }
            
            // The popup is centred horizontally in the parent's working area and sits 32 px above
            // its bottom edge. For example, a working area 1920 wide at X 0 and a 527 px wide form
            // give x = 696. Both are measured from the working area's own edges, so the popup also
            // lands right on a monitor whose working area does not start at 0.
            int x = (ScreenSize().Width - Size.Width) / 2 + ScreenSize().X;
            int y = ScreenSize().Height - Size.Height - 32 + ScreenSize().Y;

            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(x, y);
        }

        private Rectangle ScreenSize()
        {
            var screen = Screen.FromControl(this.Owner);
            return screen.WorkingArea;
        }

        protected override bool ShowWithoutActivation
        {
            // windows should not be activated
            get
            {
                return true;
            }
        }

        private void buttonViewMessages_Click(object sender, EventArgs e)
        {
            parent.Show();
            // The parent is restored from minimized as well as shown, so it comes back at normal
            // size.
            parent.WindowState = FormWindowState.Normal;
            this.Close();
        }
    }
}
