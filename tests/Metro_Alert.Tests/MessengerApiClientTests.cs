/*
 * Exercises MAMessengerApiClient end to end against the MessengerServer that StandIn starts on a
 * loopback port. Each client call is asynchronous and reports through success and failure
 * delegates. StandIn.Wait turns a call into a returned value by pumping the UI thread until a
 * delegate fires, and the helpers SignUp, NewUser, StartThread, Threads and Messages build on it.
 * Tests share static state in Settings.Default and MetroAlert, which StandIn.Use resets around
 * every test. Failure paths are reached by pointing ApiAddress at a FreePort that has no listener.
 */
using Metro_Alert.Properties;
using Metro_Alert.Util;
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using Xunit;

namespace Metro_Alert.Tests
{
    public class MessengerApiClientTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this reset runs before every one and a
        /// dead ApiAddress or IsWeldelio flag left by an earlier test cannot leak in.
        /// </summary>
        public MessengerApiClientTests()
        {
            StandIn.Use();
        }

        /// <summary>
        /// Runs after each test, so changes a test makes to Settings.Default and MetroAlert do not
        /// reach later tests, including the form tests that share this static state.
        /// </summary>
        public void Dispose()
        {
            StandIn.Use();
        }

        /// <summary>
        /// Maps each of CreateUser's three delegates to its own string, so a test can tell created,
        /// already existing and failed sign-ups apart; organization "North Air" and local_dispatch
        /// "true" are checked after login.
        /// </summary>
        internal static object SignUp(string mail, string password)
        {
            Hashtable info = new Hashtable { { "firstname", "Ann" }, { "mail", mail }, { "organization", "North Air" }, { "local_dispatch", "true" }, { "password", password } };
            return StandIn.Wait(done => MAMessengerApiClient.CreateUser(info, () => done("created"), () => done("exists"), () => done("failure")));
        }

        /// <summary>
        /// Signs up a random address so users never collide across tests, then parses the id string
        /// that Login passes to its success delegate; a failed login yields null and int.Parse
        /// throws, failing the test.
        /// </summary>
        internal static int NewUser()
        {
            string mail = Guid.NewGuid() + "@example.org";
            SignUp(mail, "pw");
            return int.Parse((string)StandIn.Wait(done => MAMessengerApiClient.Login(mail, "pw", (id, local) => done(id), () => done(null))));
        }

        /// <summary>
        /// StartThread takes no user argument, so the owner is set through the static
        /// MetroAlert.UserId first; the id is returned as text because tests compare ids as
        /// strings.
        /// </summary>
        internal static string StartThread(int userId, string message)
        {
            MetroAlert.UserId = userId;
            Hashtable thread = (Hashtable)StandIn.Wait(done => MAMessengerApiClient.StartThread(message, t => done(t), () => done(null)));
            return thread["id"].ToString();
        }

        /// <summary>
        /// Sets UserId first because GetThreads reads it: 0 lists every thread, a user id lists
        /// that user's own, and -1 makes no call at all.
        /// </summary>
        private static ArrayList Threads(int userId)
        {
            MetroAlert.UserId = userId;
            return (ArrayList)StandIn.Wait(done => MAMessengerApiClient.GetThreads(t => done(t), () => done(null)));
        }

        private static ArrayList Messages(string threadId)
        {
            return (ArrayList)StandIn.Wait(done => MAMessengerApiClient.GetMessagesForThread(threadId, m => done(m), () => done(null)));
        }

        /// <summary>
        /// Converts decoded rows to id strings, so they can be compared with string ids whatever
        /// numeric type the decoder produced.
        /// </summary>
        private static string[] Ids(ArrayList rows)
        {
            return rows.Cast<Hashtable>().Select(r => r["id"].ToString()).ToArray();
        }

        [Fact]
        public void SignUpCreatesOnceThenReportsExistingUserAndFailureWithoutServer()
        {
            string mail = Guid.NewGuid() + "@example.org";
            Assert.Equal("created", SignUp(mail, "pw"));
            // The same mail reports exists even with another password, so uniqueness rests on the
            // mail alone.
            Assert.Equal("exists", SignUp(mail, "other"));

            // FreePort stops its listener before returning, so nothing answers on this port and
            // the call must end in the failure delegate.
            Settings.Default["ApiAddress"] = "http://127.0.0.1:" + StandIn.FreePort();
            Assert.Equal("failure", SignUp(Guid.NewGuid() + "@example.org", "pw"));
        }

        [Fact]
        public void SignInWithTrimmedMailGivesIdDispatchAndOrganizationWrongPasswordFails()
        {
            string mail = Guid.NewGuid() + "@example.org";
            SignUp(mail, "secret");
            // Cleared so the check below proves that Login itself stores the organization.
            MetroAlert.UserOrganization = null;

            // Spaces around the mail test that Login trims it; the success delegate yields the id
            // as a string and the local dispatch flag as a bool.
            object[] signedIn = (object[])StandIn.Wait(done => MAMessengerApiClient.Login("  " + mail + " ", "secret", (id, local) => done(new object[] { id, local }), () => done(null)));
            ArrayList users = (ArrayList)StandIn.Wait(done => MAMessengerApiClient.GetUsers(u => done(u), () => done(null)));
            Hashtable user = users.Cast<Hashtable>().Single(u => (string)u["mail"] == mail);
            Assert.Equal(user["id"].ToString(), signedIn[0]);
            Assert.Equal(true, signedIn[1]);
            Assert.Equal("North Air", MetroAlert.UserOrganization);
            // The user list must not expose the password field.
            Assert.False(user.ContainsKey("password"));

            Assert.Equal("failure", StandIn.Wait(done => MAMessengerApiClient.Login(mail, "wrong", (id, local) => done(id), () => done("failure"))));
        }

        [Fact]
        public void GetThreadsListsAllOrTheUsersOwnAndSkipsWithoutUser()
        {
            int ann = NewUser(), bob = NewUser();
            string annThread = StartThread(ann, "Need a flight");
            string bobThread = StartThread(bob, "Standing by");

            ArrayList all = Threads(0);
            Assert.Contains(annThread, Ids(all));
            Assert.Contains(bobThread, Ids(all));
            // current_time decodes as long, the type the decoder gives for whole numbers.
            Assert.All(all.Cast<Hashtable>(), t => Assert.IsType<long>(t["current_time"]));
            Assert.Equal(new[] { annThread }, Ids(Threads(ann)));

            // With UserId -1, the state after StandIn.Use, GetThreads must call neither delegate;
            // the half-second sleep gives a stray call time to happen before the check.
            MetroAlert.UserId = -1;
            bool called = false;
            MAMessengerApiClient.GetThreads(t => called = true, () => called = true);
            Thread.Sleep(500);
            Assert.False(called);

            Settings.Default["ApiAddress"] = "http://127.0.0.1:" + StandIn.FreePort();
            // Threads returns null if the failure delegate fires, so this passes only if an
            // unreachable server makes GetThreads give an empty list to the success delegate.
            Assert.Empty(Threads(0));
        }

        [Fact]
        public void JsonDecodeConvertsNestedValuesAndGivesNullForBadText()
        {
            // Integers decode to long, fractions to double, arrays to ArrayList and objects to
            // Hashtable, including an empty nested object.
            Hashtable json = (Hashtable)JSON.JsonDecode("{\"a\": [1, 2.5, \"x\", true, null, {\"b\": {}}]}");
            ArrayList a = (ArrayList)json["a"];
            Assert.Equal(new object[] { 1L, 2.5, "x", true, null }, a.GetRange(0, 5).ToArray());
            Assert.IsType<Hashtable>(((Hashtable)a[5])["b"]);

            // Truncated, empty and null input all give null rather than an exception.
            Assert.Null(JSON.JsonDecode("{\"a\": [1,"));
            Assert.Null(JSON.JsonDecode(""));
            Assert.Null(JSON.JsonDecode(null));
        }

        [Fact]
        public void SentMessageIsAddedToThreadAndFailsWithoutServer()
        {
            string thread = StartThread(NewUser(), "First");
            Assert.Equal("sent", StandIn.Wait(done => MAMessengerApiClient.SendMessageToThread(thread, "Second", () => done("sent"), () => done("failure"))));

            // Messages come back in sending order, with the thread's opening message first.
            Assert.Equal(new[] { "First", "Second" }, Messages(thread).Cast<Hashtable>().Select(m => m["message"]).ToArray());

            Settings.Default["ApiAddress"] = "http://127.0.0.1:" + StandIn.FreePort();
            Assert.Equal("failure", StandIn.Wait(done => MAMessengerApiClient.SendMessageToThread(thread, "Third", () => done("sent"), () => done("failure"))));
        }

        [Fact]
        public void ThreadMembersCanBeListedAddedAndRemoved()
        {
            int ann = NewUser(), bob = NewUser();
            string thread = StartThread(ann, "Hello");
            // The lambdas fetch fresh lists on each call, so every assertion sees the server state
            // after the latest change.
            Func<ArrayList> members = () => (ArrayList)StandIn.Wait(done => MAMessengerApiClient.GetUsersForThread(thread, u => done(u), () => done(null)));
            Func<ArrayList> nonMembers = () => (ArrayList)StandIn.Wait(done => MAMessengerApiClient.GetNonUsersForThread(thread, u => done(u), () => done(null)));

            Assert.Equal(new[] { ann.ToString() }, Ids(members()));
            Assert.Contains(bob.ToString(), Ids(nonMembers()));
            Assert.DoesNotContain(ann.ToString(), Ids(nonMembers()));

            // Both delegates complete the wait the same way, so the outcome is judged only by the
            // member lists that follow.
            StandIn.Wait(done => MAMessengerApiClient.AddUserToThread(thread, bob.ToString(), () => done(null), () => done(null)));
            // Members are listed in the order they joined, with the thread's starter first.
            Assert.Equal(new[] { ann.ToString(), bob.ToString() }, Ids(members()));
            Assert.DoesNotContain(bob.ToString(), Ids(nonMembers()));

            StandIn.Wait(done => MAMessengerApiClient.RemoveUserFromThread(thread, bob.ToString(), () => done(null), () => done(null)));
            Assert.Equal(new[] { ann.ToString() }, Ids(members()));
        }

        [Fact]
        public void ArchivedThreadLeavesListAndItsMessagesComeFromArchive()
        {
            int ann = NewUser();
            string thread = StartThread(ann, "Closed case");
            StandIn.Wait(done => MAMessengerApiClient.ArchiveThread(thread, () => done(null), () => done(null)));

            // Threads(0) lists every thread that is not archived, so absence here shows the
            // archived thread left the list.
            Assert.DoesNotContain(thread, Ids(Threads(0)));
            // GetArchive hands back raw JSON text rather than a decoded Hashtable, so the test
            // decodes it to reach the messages array.
            string archive = (string)StandIn.Wait(done => MAMessengerApiClient.GetArchive(thread, ann.ToString(), c => done(c), () => done(null)));
            ArrayList messages = (ArrayList)((Hashtable)JSON.JsonDecode(archive))["messages"];
            Assert.Equal("Closed case", ((Hashtable)messages[0])["message"]);
        }

        [Fact]
        public void TransfersAreStartedUpdatedAndFoundFromTheirThread()
        {
            // StartTransfer takes no user argument, so the creator comes from MetroAlert.UserId.
            MetroAlert.UserId = NewUser();
            Hashtable patient = new Hashtable { { "patient_name", "P. Doe" }, { "additional_notes", "Allergic" }, { "bipap", "true" } };
            Hashtable started = (Hashtable)StandIn.Wait(done => MAMessengerApiClient.StartTransfer(patient, t => done(t), () => done(null)));
            // The test expects additional_notes to come back as additional_information and bipap
            // to be absent while IsWeldelio is false; with it true below, the update returns bipap
            // as the string "true".
            Assert.Equal("Allergic", started["additional_information"]);
            Assert.False(started.ContainsKey("additional_notes"));
            Assert.False(started.ContainsKey("bipap"));

            MetroAlert.IsWeldelio = true;
            patient["patient_name"] = "Pat Doe";
            Hashtable updated = (Hashtable)StandIn.Wait(done => MAMessengerApiClient.UpdateTransfer(started["id"].ToString(), patient, t => done(t), () => done(null)));
            Assert.Equal("true", updated["bipap"]);

            // The transfer is found through the thread it created and shows the patient name from
            // the update.
            Hashtable found = (Hashtable)StandIn.Wait(done => MAMessengerApiClient.GetTransferFromThread(started["thread_id"].ToString(), t => done(t), () => done(null)));
            Assert.Equal(started["id"], found["id"]);
            Assert.Equal("Pat Doe", found["patient_name"]);
        }

        [Fact]
        public void AircraftStatusAndStandbyAreSetOnTheThread()
        {
            string thread = StartThread(NewUser(), "Flight");
            // 15 comes back as the long 15L, as the decoder gives for whole numbers, and the
            // destination comes back unchanged.
            Hashtable status = (Hashtable)StandIn.Wait(done => MAMessengerApiClient.UpdateAircraftStatus(thread, 15, "County General", t => done(t), () => done(null)));
            Assert.Equal(15L, status["time_remaining"]);
            Assert.Equal("County General", status["aircraft_to"]);

            Hashtable standby = (Hashtable)StandIn.Wait(done => MAMessengerApiClient.UpdateStandby(thread, t => done(t), () => done(null)));
            // Standby is a bool on the thread row itself, whose id matches the thread.
            Assert.Equal(true, standby["standby"]);
            Assert.Equal(thread, standby["id"].ToString());
        }

        [Fact]
        public void PredefinedMessagesAndPingAnswer()
        {
            ArrayList messages = (ArrayList)StandIn.Wait(done => MAMessengerApiClient.GetPredefinedMessages(m => done(m), () => done(null)));
            // Checks only that the server has some predefined messages and that Ping answers with
            // non-empty text.
            Assert.NotEmpty(messages);
            Assert.False(string.IsNullOrEmpty((string)StandIn.Wait(done => MAMessengerApiClient.Ping(c => done(c), () => done(null)))));
        }

        [Fact]
        public void MergeMovesMessagesAndUnknownIdFails()
        {
            int ann = NewUser();
            string first = StartThread(ann, "One");
            string second = StartThread(NewUser(), "Two");

            // Merges second into first, so first then holds both messages in order, and ann's list
            // still holds only first.
            Assert.Equal("merged", StandIn.Wait(done => MAMessengerApiClient.MergeConversations(first, second, () => done("merged"), () => done("failure"))));
            Assert.Equal(new[] { "One", "Two" }, Messages(first).Cast<Hashtable>().Select(m => m["message"]).ToArray());
            Assert.Equal(new[] { first }, Ids(Threads(ann)));

            // Repeating the merge fails because second no longer exists after the first merge.
            Assert.Equal("failure", StandIn.Wait(done => MAMessengerApiClient.MergeConversations(first, second, () => done("merged"), () => done("failure"))));
        }

        [Fact]
        public void RequestsCarryTheProgramOnlyWithoutWeldelioAndGoThroughTheProxy()
        {
            // Both addresses share one port, where RequestLineOf listens itself, answers "{}" and
            // returns the request's first line, so each call's path can be read.
            int port = StandIn.FreePort();
            Settings.Default["ApiAddress"] = "http://127.0.0.1:" + port;
            Settings.Default["WeldelioApiAddress"] = "http://127.0.0.1:" + port;
            // Without Weldelio the paths carry a metro segment, and the archive path gives the
            // thread id first and the user id second.
            Assert.Equal("GET /messenger/index.php/metro/ping HTTP/1.1", StandIn.RequestLineOf(port, () => MAMessengerApiClient.Ping(c => { }, () => { })));
            Assert.Equal("GET /messenger/archive.php/metro/archive/4/7 HTTP/1.1", StandIn.RequestLineOf(port, () => MAMessengerApiClient.GetArchive("4", "7", c => { }, () => { })));

            MetroAlert.IsWeldelio = true;
            // With IsWeldelio set, the metro segment is dropped and the Weldelio address is used.
            Assert.Equal("GET /messenger/index.php/ping HTTP/1.1", StandIn.RequestLineOf(port, () => MAMessengerApiClient.Ping(c => { }, () => { })));

            MetroAlert.IsWeldelio = false;
            // A .invalid host never resolves, so a request that reaches the local port must have
            // gone through the proxy, which is why its request line holds the absolute URL.
            Settings.Default["ApiAddress"] = "http://messenger.invalid";
            MetroAlert.UseProxy = true;
            MetroAlert.ProxyDomain = "127.0.0.1";
            MetroAlert.ProxyPort = port;
            Assert.Equal("GET http://messenger.invalid/messenger/index.php/metro/ping HTTP/1.1", StandIn.RequestLineOf(port, () => MAMessengerApiClient.Ping(c => { }, () => { })));
        }
    }
}
