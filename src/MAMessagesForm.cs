/*
 * Signs in with the mail and password boxes and then polls the thread list every 3000 ms through
 * the timer. When a thread id not seen before shows up while the window is minimized or hidden, it
 * opens a MAMinimalAlertForm. A successful sign-in stores the user id in MetroAlert.UserId and
 * starts the timer. seenThreadIds lives as long as the form and is never cleared, so each id can
 * raise the alert at most once.
 */
using Metro_Alert.Util;
using System;
using System.Collections;
using System.Windows.Forms;

namespace Metro_Alert
{
    public partial class MAMessagesForm : Form
    {
        private Hashtable seenThreadIds = new Hashtable();

        public MAMessagesForm()
        {
            InitializeComponent();
        }

        private void buttonSignIn_Click(object sender, EventArgs e)
        {
            MAMessengerApiClient.Login(textBoxMail.Text, textBoxPassword.Text, LoggedIn, SignInFailed);
        }

        // The client's delegates run on a worker thread, so their work is handed to the UI thread.
        private void LoggedIn(string userId, bool local)
        {
            BeginInvoke(new MethodInvoker(() =>
            {
                MetroAlert.UserId = int.Parse(userId);
                labelStatus.Text = "Signed in";
                timerThreads.Start();
                // Polls at once so the list fills without waiting for the first tick.
                timerThreads_Tick(this, EventArgs.Empty);
            }));
        }

        private void SignInFailed()
        {
            BeginInvoke(new MethodInvoker(() => labelStatus.Text = "Sign-in failed"));
        }

        private void timerThreads_Tick(object sender, EventArgs e)
        {
            // A failed poll is ignored, and the list keeps its last contents until a later tick
            // succeeds.
            MAMessengerApiClient.GetThreads(GotThreads, () => { });
        }

        private void GotThreads(ArrayList threads)
        {
            BeginInvoke(new MethodInvoker(() =>
            {
                bool newThread = false;
                // The list is rebuilt on every poll, so threads missing from the reply drop out of
                // it.
                listBoxThreads.Items.Clear();
                foreach (Hashtable thread in threads)
                {
                    listBoxThreads.Items.Add(string.Format("#{0} {1}", thread["id"], thread["message"]));
                    string id = thread["id"].ToString();
                    // Ids are keyed by their string form, so a numeric 7 and the text "7" count as
                    // the same thread.
                    if (!seenThreadIds.ContainsKey(id))
                    {
                        seenThreadIds[id] = true;
                        newThread = true;
                    }
                }

                // Threads already present at the first poll are also marked as seen, and they
                // raise the alert only if the window was minimized or hidden then. However many
                // new threads arrive in one poll, it opens only one alert.
                if (newThread && (WindowState == FormWindowState.Minimized || !Visible))
                {
                    new MAMinimalAlertForm(this).Show();
                }
            }));
        }
    }
}
