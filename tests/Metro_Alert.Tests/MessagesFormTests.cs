/*
 * Drives MAMessagesForm through its sign-in and polling cycle. A wrong password must show the
 * failure text and leave UserId at -1. The right password must sign in and list Ann's thread.
 * Then, with the form minimized, Bob's thread with Ann added must open one owned alert form, and
 * clicking its view button must restore the window and list both threads. StandIn.Use() runs
 * before and after each test.
 */
using Metro_Alert.Util;
using System;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Metro_Alert.Tests
{
    public class MessagesFormTests : IDisposable
    {
        public MessagesFormTests()
        {
            StandIn.Use();
        }

        public void Dispose()
        {
            StandIn.Use();
        }

        [Fact]
        public void SignInListsThreadsAndNewThreadWhileMinimizedRaisesPopup()
        {
            string mail = Guid.NewGuid() + "@example.org";
            MessengerApiClientTests.SignUp(mail, "secret");
            int bob = MessengerApiClientTests.NewUser();
            // Reset so that the later wait for UserId != -1 shows that sign-in really set it.
            MetroAlert.UserId = -1;

            using (MAMessagesForm form = new MAMessagesForm())
            {
                form.Show();
                Control status = form.Controls["labelStatus"];
                ListBox threads = (ListBox)form.Controls["listBoxThreads"];
                form.Controls["textBoxMail"].Text = mail;
                form.Controls["textBoxPassword"].Text = "wrong";
                ((Button)form.Controls["buttonSignIn"]).PerformClick();
                Assert.True(Ui.WaitFor(() => status.Text == "Sign-in failed"));
                Assert.Equal(-1, MetroAlert.UserId);

                form.Controls["textBoxPassword"].Text = "secret";
                ((Button)form.Controls["buttonSignIn"]).PerformClick();
                Assert.True(Ui.WaitFor(() => MetroAlert.UserId != -1));
                int ann = MetroAlert.UserId;
                string annThread = MessengerApiClientTests.StartThread(ann, "From Ann");
                // Waits across timer polls until the new thread appears in the list.
                Assert.True(Ui.WaitFor(() => threads.Items.Count == 1));
                Assert.Equal("#" + annThread + " From Ann", threads.Items[0]);

                form.WindowState = FormWindowState.Minimized;
                Assert.True(Ui.WaitFor(() => form.WindowState == FormWindowState.Minimized));
                string bobThread = MessengerApiClientTests.StartThread(bob, "From Bob");
                // Waits for the add call to finish, whether it succeeds or fails, before checking
                // for the alert.
                StandIn.Wait(done => MAMessengerApiClient.AddUserToThread(bobThread, ann.ToString(), () => done(null), () => done(null)));
                MetroAlert.UserId = ann;
                // A later poll must find Bob's thread as new while the form is minimized.
                Assert.True(Ui.WaitFor(() => form.OwnedForms.Length == 1));

                ((Button)form.OwnedForms[0].Controls["buttonViewMessages"]).PerformClick();
                Assert.True(Ui.WaitFor(() => form.WindowState == FormWindowState.Normal));
                Assert.Equal(2, threads.Items.Count);

                // Clears the user, then sleeps and pumps messages so queued BeginInvoke callbacks
                // and ticks run before the form is disposed.
                MetroAlert.UserId = -1;
                Thread.Sleep(500);
                Application.DoEvents();
            }
        }
    }
}
