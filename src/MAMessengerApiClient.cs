/*
 * Wraps the messenger web API in static methods that each build a fresh RestSharp client, send one
 * request and report the outcome through delegates the caller passes in. GetClient and
 * GetArchiveClient choose the base address from settings and MetroAlert.IsWeldelio, attach an NTLM
 * authenticator and, when MetroAlert.UseProxy is set, a proxy. Requests read shared state from
 * MetroAlert, such as UserId and UserProgram, at the moment they are built, and Login writes
 * UserOrganization back. Every public method returns before the server answers, and the delegates
 * run later inside the ExecuteAsync callback, so callers must not expect results when the call
 * returns.
 */
using Metro_Alert.Util;
using RestSharp;
using RestSharp.Authenticators;
using System;
using System.Collections;
using System.Net;

namespace Metro_Alert
{
    class MAMessengerApiClient
    {
        /// <summary>
        /// Read from application settings on each access, so a changed setting is used by the next
        /// client built.
        /// </summary>
        static string API_ADDRESS { get { return Properties.Settings.Default.ApiAddress; } }

        /// <summary>
        /// Weldelio requests use this address instead of API_ADDRESS and leave UserProgram out of
        /// the path.
        /// </summary>
        static string WELDELIO_API_ADDRESS { get { return Properties.Settings.Default.WeldelioApiAddress; } }

        /// <summary>
        /// A new client is built per call, so changes to MetroAlert.IsWeldelio, UserProgram or the
        /// proxy settings take effect on the next request. Only the non-Weldelio base path carries
        /// the user's program as a trailing segment, e.g. ".../messenger/index.php/abc" when
        /// UserProgram is "abc".
        /// </summary>
        private static RestClient GetClient()
        {
            if(MetroAlert.IsWeldelio)
            {
                RestClient client = new RestClient(string.Format("{0}/messenger/index.php", WELDELIO_API_ADDRESS));
                client.Authenticator = new NtlmAuthenticator();
                EnableProxy(client);

                return client;
            }

            RestClient aClient = new RestClient(string.Format("{0}/messenger/index.php/{1}", API_ADDRESS, MetroAlert.UserProgram));
            aClient.Authenticator = new NtlmAuthenticator();
            EnableProxy(aClient);

            return aClient;
        }

        /// <summary>
        /// Mirrors GetClient but targets archive.php instead of index.php, with the same
        /// program-segment rule; GetArchive is the method in this class that calls it.
        /// </summary>
        private static RestClient GetArchiveClient()
        {
            if (MetroAlert.IsWeldelio)
            {
                RestClient client = new RestClient(string.Format("{0}/messenger/archive.php", WELDELIO_API_ADDRESS));
                client.Authenticator = new NtlmAuthenticator();
                EnableProxy(client);

                return client;
            }

            RestClient aClient = new RestClient(string.Format("{0}/messenger/archive.php/{1}", API_ADDRESS, MetroAlert.UserProgram));
            aClient.Authenticator = new NtlmAuthenticator();
            EnableProxy(aClient);

            return aClient;
        }

        /// <summary>
        /// Returns null when no proxy is configured; EnableProxy checks UseProxy itself first, so
        /// it never assigns that null.
        /// </summary>
        private static WebProxy GetProxy()
        {
            if (MetroAlert.UseProxy)
            {
                return new WebProxy(MetroAlert.ProxyDomain, MetroAlert.ProxyPort);
            }

            return null;
        }

        /// <summary>
        /// When UseProxy is off the client's Proxy property is left as RestSharp created it rather
        /// than set to null.
        /// </summary>
        private static void EnableProxy(RestClient client)
        {
            if (MetroAlert.UseProxy)
                client.Proxy = GetProxy();
        }

        /// <summary>
        /// Registers an account from userInfo by key, with "os" and "state" fixed to "pc" and
        /// "pending"; a key absent from the Hashtable reads as null and is sent as a null value.
        /// </summary>
        public static void CreateUser(Hashtable userInfo, CreatedUser d, UserExists ue, Failure f)
        {
            var client = GetClient();

            var request = new RestRequest("users", Method.POST);
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("firstname", userInfo["firstname"]);
            request.AddParameter("lastname", userInfo["lastname"]);
            request.AddParameter("phone", userInfo["phone"]);
            request.AddParameter("mail", userInfo["mail"]);
            request.AddParameter("organization", userInfo["organization"]);
            request.AddParameter("certification", userInfo["certification"]);
            request.AddParameter("statevalue", userInfo["statevalue"]);
            request.AddParameter("countyvalue", userInfo["countyvalue"]);
            request.AddParameter("local_dispatch", userInfo["local_dispatch"]);
            request.AddParameter("password", userInfo["password"]);
            request.AddParameter("os", "pc");

            request.AddParameter("state", "pending");

            // ExecuteAsync returns at once; the lambda runs once, when the response or a transport
            // error comes back.
            client.ExecuteAsync(request, response =>
            {
                // Exactly one delegate fires: d on 200, ue on 400, and f on any other status, for
                // example 500.
                if(response.StatusCode == HttpStatusCode.OK)
                {
                    d();
                }
                else if(response.StatusCode == HttpStatusCode.BadRequest)
                {
                    ue();
                }
                else
                {
                    f();
                }
            });
        }

        /// <summary>
        /// The password is sent as a SHA-256 hash, never as plain text, and the mail address is
        /// trimmed first. A 200 reply that lacks "user_id", or whose body does not decode to an
        /// object, goes to the failure delegate.
        /// </summary>
        public static void Login(string username, string password, LoggedIn d, Failure f)
        {
            var client = GetClient();

            var request = new RestRequest("login", Method.POST);
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("mail", username.Trim());
            request.AddParameter("password", MetroAlert.sha256(password));

            client.ExecuteAsync(request, response =>
            {
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    Hashtable json = JSON.JsonDecode(response.Content) as Hashtable;
                    if (json == null || json["user_id"] == null)
                    {
                        f();
                        return;
                    }

                    bool local = false;
                    if(json.ContainsKey("is_dispatch"))
                    {
                        // Accepts a boolean or a string: true turns into "True", which lowercases
                        // to "true", so true and "TRUE" both set local, while false or "yes" leave
                        // it false.
                        local = json["is_dispatch"].ToString().ToLower().Equals("true");
                    }

                    if (json.ContainsKey("organization"))
                    {
                        // Stored before d runs, so the LoggedIn handler can already read
                        // MetroAlert.UserOrganization; if the key is absent the earlier value is
                        // kept.
                        MetroAlert.UserOrganization = json["organization"].ToString();
                    }

                    // user_id is handed on in its ToString form, so a numeric id reaches d as
                    // text.
                    d(json["user_id"].ToString(), local);
                }
                else
                {
                    f();
                }
            });
        }

        /// <summary>
        /// Hands d an ArrayList in every case that sends a request: a reply without "threads", an
        /// undecodable body, a null "threads" value or an element that is not a Hashtable all end
        /// in an empty list.
        /// </summary>
        public static void GetThreads(GotThreads d, Failure f)
        {
            // With UserId -1 no request is sent and neither delegate is called, so the caller gets
            // no answer at all.
            if (MetroAlert.UserId == -1)
                return;

            var client = GetClient();

            string path = "threads";
            // UserId 0 requests "threads"; any other value, say 12, requests "threads/user/12".
            if (MetroAlert.UserId != 0)
            {
                path = "threads/user/" + MetroAlert.UserId;
            }

            var request = new RestRequest(path, Method.GET);
            request.RequestFormat = DataFormat.Json;            

            client.ExecuteAsync(request, response =>
            {
                // Decoded outside the try, but a null result fails only at ContainsKey inside it,
                // so it still reaches the catch.
                Hashtable json = JSON.JsonDecode(response.Content) as Hashtable;
                try
                {
                    if(!json.ContainsKey("threads"))
                    {
                        d(new ArrayList());
                    }
                    else
                    {
                        ArrayList threads = (ArrayList)json["threads"];

                        // The reply's top-level current_time is copied into every thread
                        // Hashtable, so each item carries the server time it came with; without
                        // that key each item gets null.
                        foreach(Hashtable h in threads)
                        {
                            h["current_time"] = json["current_time"];
                        }

                        d(threads);
                    }
                }
                catch(Exception ex)
                {
                    d(new ArrayList());
                }
            });
        }

        /// <summary>
        /// Only a 200 status counts as success.
        /// </summary>
        public static void ArchiveThread(string threadId, ArchivedThread d, Failure f)
        {
            var client = GetClient();
            var request = new RestRequest("threads/{id}/archive", Method.POST);
            request.AddUrlSegment("id", threadId);
            request.RequestFormat = DataFormat.Json;

            client.ExecuteAsync(request, response =>
            {
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    d();
                }
                else
                {
                    f();
                }
            });
        }

        /// <summary>
        /// Passes the raw response body to g without checking the status or decoding it, so an
        /// error body reaches g as text just like a normal one.
        /// </summary>
        public static void GetArchive(string threadId, string userId, GotArchivedThread g, Failure f)
        {
            // Uses the archive.php base, so thread and user ids are appended after archive.php
            // and, outside Weldelio, after the program segment.
            var client = GetArchiveClient();
            var request = new RestRequest("archive/{id}/{user}", Method.GET);

            request.AddUrlSegment("id", threadId);
            request.AddUrlSegment("user", userId);

            client.ExecuteAsync(request, response =>
            {
                g(response.Content);
            });
        }

        /// <summary>
        /// Reuses the GotArchivedThread delegate to hand back the raw body of the ping endpoint,
        /// whatever the status.
        /// </summary>
        public static void Ping(GotArchivedThread g, Failure f)
        {
            var client = GetClient();
            var request = new RestRequest("ping", Method.GET);

            client.ExecuteAsync(request, response =>
            {
                g(response.Content);
            });
        }

        /// <summary>
        /// A missing "messages" key or an undecodable body gives d an empty list, but a key that is
        /// present with a null value is passed on as null, since casting null to ArrayList
        /// succeeds.
        /// </summary>
        public static void GetMessagesForThread(string threadId, GotMessages d, Failure f)
        {
            var client = GetClient();
            var request = new RestRequest("threads/{id}", Method.GET);

            request.AddUrlSegment("id", threadId);
            request.RequestFormat = DataFormat.Json;

            client.ExecuteAsync(request, response =>
            {
                Hashtable json = JSON.JsonDecode(response.Content) as Hashtable;
                try
                {
                    if (!json.ContainsKey("messages"))
                    {
                        d(new ArrayList());
                    }
                    else
                    {
                        // A value that is not an array throws InvalidCastException here, and the
                        // catch turns it into an empty list.
                        ArrayList messages = (ArrayList)json["messages"];
                        d(messages);
                    }
                }
                catch (Exception ex)
                {
                    d(new ArrayList());
                }
            });
        }

        /// <summary>
        /// Reads the "users" key of the reply from threads/{id}/users, with the same empty-list and
        /// null rules as GetMessagesForThread.
        /// </summary>
        public static void GetUsersForThread(string threadId, GotUsers d, Failure f)
        {
            var client = GetClient();
            var request = new RestRequest("threads/{id}/users", Method.GET);

            request.AddUrlSegment("id", threadId);
            request.RequestFormat = DataFormat.Json;

            client.ExecuteAsync(request, response =>
            {
                Hashtable json = JSON.JsonDecode(response.Content) as Hashtable;
                try
                {
                    if (!json.ContainsKey("users"))
                    {
                        d(new ArrayList());
                    }
                    else
                    {
                        ArrayList users = (ArrayList)json["users"];
                        d(users);
                    }
                }
                catch (Exception ex)
                {
                    d(new ArrayList());
                }
            });
        }

        /// <summary>
        /// Same handling as GetUsersForThread, including the "users" key, but against the nonUsers
        /// path.
        /// </summary>
        public static void GetNonUsersForThread(string threadId, GotUsers d, Failure f)
        {
            var client = GetClient();
            var request = new RestRequest("threads/{id}/nonUsers", Method.GET);

            request.AddUrlSegment("id", threadId);
            request.RequestFormat = DataFormat.Json;

            client.ExecuteAsync(request, response =>
            {
                Hashtable json = JSON.JsonDecode(response.Content) as Hashtable;
                try
                {
                    if (!json.ContainsKey("users"))
                    {
                        d(new ArrayList());
                    }
                    else
                    {
                        ArrayList users = (ArrayList)json["users"];
                        d(users);
                    }
                }
                catch (Exception ex)
                {
                    d(new ArrayList());
                }
            });
        }

        /// <summary>
        /// Only a 200 status counts as success.
        /// </summary>
        public static void AddUserToThread(string threadId, string userId, AddedUser d, Failure f)
        {
            var client = GetClient();
            // Both ids are put into the path by placeholder name, so the names passed to
            // AddUrlSegment must match the braces in the resource string.
            var request = new RestRequest("threads/{threadId}/addUser/{userId}", Method.POST);
            request.AddUrlSegment("threadId", threadId);
            request.AddUrlSegment("userId", userId);
            request.RequestFormat = DataFormat.Json;

            client.ExecuteAsync(request, response =>
            {
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    d();
                }
                else
                {
                    f();
                }
            });
        }

        /// <summary>
        /// Mirrors AddUserToThread on the removeUser path: 200 calls d, any other status calls f.
        /// </summary>
        public static void RemoveUserFromThread(string threadId, string userId, RemovedUser d, Failure f)
        {
            var client = GetClient();
            var request = new RestRequest("threads/{threadId}/removeUser/{userId}", Method.POST);
            request.AddUrlSegment("threadId", threadId);
            request.AddUrlSegment("userId", userId);
            request.RequestFormat = DataFormat.Json;

            client.ExecuteAsync(request, response =>
            {
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    d();
                }
                else
                {
                    f();
                }
            });
        }

        /// <summary>
        /// Lists users with no thread in the path; the reply is read under "users" like the
        /// thread-scoped calls.
        /// </summary>
        public static void GetUsers(GotUsers d, Failure f)
        {
            var client = GetClient();
            var request = new RestRequest("users", Method.GET);

            request.RequestFormat = DataFormat.Json;

            client.ExecuteAsync(request, response =>
            {
                Hashtable json = JSON.JsonDecode(response.Content) as Hashtable;
                try
                {
                    if (!json.ContainsKey("users"))
                    {
                        d(new ArrayList());
                    }
                    else
                    {
                        ArrayList users = (ArrayList)json["users"];
                        d(users);
                    }
                }
                catch (Exception ex)
                {
                    d(new ArrayList());
                }
            });
        }

        /// <summary>
        /// Hands d the reply's "thread" object without looking at the status. A missing key gives d
        /// null, because the cast of null succeeds, while an undecodable body or a value that is
        /// not an object gives an empty Hashtable.
        /// </summary>
        public static void StartThread(string message, StartedThread d, Failure f)
        {
            var client = GetClient();
            var request = new RestRequest("messageDispatch", Method.POST);
            request.RequestFormat = DataFormat.Json;

            // UserId is read now, so the thread is sent as coming from whoever is logged in when
            // the call is made.
            request.AddParameter("user_id", MetroAlert.UserId);
            request.AddParameter("message", message);

            client.ExecuteAsync(request, response =>
            {
                Hashtable json = JSON.JsonDecode(response.Content) as Hashtable;
                try
                {
                    d((Hashtable)json["thread"]);
                }
                catch (Exception ex)
                {
                    d(new Hashtable());
                }
            });
        }

        /// <summary>
        /// Only a 200 status counts as success.
        /// </summary>
        public static void SendMessageToThread(string threadId, string message, SentMessage d, Failure f)
        {
            var client = GetClient();
            var request = new RestRequest("threads/{id}/message", Method.POST);
            request.AddUrlSegment("id", threadId);
            request.RequestFormat = DataFormat.Json;

            // The sender is taken from MetroAlert.UserId, not from a parameter of this method.
            request.AddParameter("user_id", MetroAlert.UserId);
            request.AddParameter("message", message);
            
            client.ExecuteAsync(request, response =>
            {
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    d();
                }
                else
                {
                    f();
                }
            });
        }

        /// <summary>
        /// Same result rule as StartThread, but for the "transfer" object: null for a missing key,
        /// an empty Hashtable when decoding or the cast fails.
        /// </summary>
        public static void GetTransferFromThread(string threadId, GotTransfer d, Failure f)
        {
            var client = GetClient();
            var request = new RestRequest("threads/{id}/transfer", Method.GET);
            request.AddUrlSegment("id", threadId);
            request.RequestFormat = DataFormat.Json;

            client.ExecuteAsync(request, response =>
            {
                Hashtable json = JSON.JsonDecode(response.Content) as Hashtable;
                try
                {
                    d((Hashtable)json["transfer"]);
                }
                catch (Exception ex)
                {
                    d(new Hashtable());
                }
            });
        }

        /// <summary>
        /// The form key "additional_notes" is sent under the parameter name
        /// "additional_information". The four clinical flags are only sent for Weldelio. Missing
        /// keys go as null values.
        /// </summary>
        public static void StartTransfer(Hashtable patientInfo, GotTransfer d, Failure f)
        {
            var client = GetClient();
            var request = new RestRequest("transfer", Method.POST);
            request.RequestFormat = DataFormat.Json;
            // user_id comes from MetroAlert.UserId, not from patientInfo.
            request.AddParameter("user_id", MetroAlert.UserId);

            request.AddParameter("patient_name", patientInfo["patient_name"]);
            request.AddParameter("age", patientInfo["age"]);
            request.AddParameter("weight", patientInfo["weight"]);
            request.AddParameter("units_kg", patientInfo["units_kg"]);
            request.AddParameter("reason_for_transport", patientInfo["reason_for_transport"]);

            request.AddParameter("sending_facility", patientInfo["sending_facility"]);
            request.AddParameter("sending_unit", patientInfo["sending_unit"]);
            request.AddParameter("sending_bed_number", patientInfo["sending_bed_number"]);
            request.AddParameter("sending_physician", patientInfo["sending_physician"]);

            request.AddParameter("receiving_facility", patientInfo["receiving_facility"]);
            request.AddParameter("receiving_unit", patientInfo["receiving_unit"]);
            request.AddParameter("receiving_bed_number", patientInfo["receiving_bed_number"]);
            request.AddParameter("receiving_physician", patientInfo["receiving_physician"]);

            request.AddParameter("contact_name", patientInfo["contact_name"]);
            request.AddParameter("phone_number", patientInfo["phone_number"]);
            request.AddParameter("additional_information", patientInfo["additional_notes"]);
            request.AddParameter("weather_turndown", patientInfo["weather_turndown"]);
            request.AddParameter("turndown_service", patientInfo["turndown_service"]);
            request.AddParameter("special_equipment", patientInfo["special_equipment"]);
            request.AddParameter("date_of_birth", patientInfo["date_of_birth"]);

            // These four fields are only sent when MetroAlert.IsWeldelio is set.
            if(MetroAlert.IsWeldelio)
            {
                request.AddParameter("more_than_3_drips", patientInfo["more_than_3_drips"]);
                request.AddParameter("bipap", patientInfo["bipap"]);
                request.AddParameter("intubated", patientInfo["intubated"]);
                request.AddParameter("external_pacer", patientInfo["external_pacer"]);
            }

            client.ExecuteAsync(request, response =>
            {
                Hashtable json = JSON.JsonDecode(response.Content) as Hashtable;
                try
                {
                    d((Hashtable)json["transfer"]);
                }
                catch (Exception ex)
                {
                    d(new Hashtable());
                }
            });
        }

        /// <summary>
        /// Sends the same field set as StartTransfer, including the renamed notes field and the
        /// Weldelio-only flags, to transfer/{id}, so a field added to one of the two has to be
        /// added to the other for both to send it. The reply is read like StartTransfer's.
        /// </summary>
        public static void UpdateTransfer(string transferId, Hashtable patientInfo, GotTransfer d, Failure f)
        {
            var client = GetClient();
            var request = new RestRequest("transfer/{id}", Method.POST);
            request.AddUrlSegment("id", transferId);
            request.RequestFormat = DataFormat.Json;
            request.AddParameter("user_id", MetroAlert.UserId);

            request.AddParameter("patient_name", patientInfo["patient_name"]);
            request.AddParameter("age", patientInfo["age"]);
            request.AddParameter("weight", patientInfo["weight"]);
            request.AddParameter("units_kg", patientInfo["units_kg"]);
            request.AddParameter("reason_for_transport", patientInfo["reason_for_transport"]);

            request.AddParameter("sending_facility", patientInfo["sending_facility"]);
            request.AddParameter("sending_unit", patientInfo["sending_unit"]);
            request.AddParameter("sending_bed_number", patientInfo["sending_bed_number"]);
            request.AddParameter("sending_physician", patientInfo["sending_physician"]);

            request.AddParameter("receiving_facility", patientInfo["receiving_facility"]);
            request.AddParameter("receiving_unit", patientInfo["receiving_unit"]);
            request.AddParameter("receiving_bed_number", patientInfo["receiving_bed_number"]);
            request.AddParameter("receiving_physician", patientInfo["receiving_physician"]);

            request.AddParameter("contact_name", patientInfo["contact_name"]);
            request.AddParameter("phone_number", patientInfo["phone_number"]);
            // The Hashtable key additional_notes goes out as additional_information here as well.
            request.AddParameter("additional_information", patientInfo["additional_notes"]);
            request.AddParameter("weather_turndown", patientInfo["weather_turndown"]);
            request.AddParameter("turndown_service", patientInfo["turndown_service"]);
            request.AddParameter("special_equipment", patientInfo["special_equipment"]);
            request.AddParameter("date_of_birth", patientInfo["date_of_birth"]);

            if (MetroAlert.IsWeldelio)
            {
                request.AddParameter("more_than_3_drips", patientInfo["more_than_3_drips"]);
                request.AddParameter("bipap", patientInfo["bipap"]);
                request.AddParameter("intubated", patientInfo["intubated"]);
                request.AddParameter("external_pacer", patientInfo["external_pacer"]);
            }

            client.ExecuteAsync(request, response =>
            {
                Hashtable json = JSON.JsonDecode(response.Content) as Hashtable;
                try
                {
                    d((Hashtable)json["transfer"]);
                }
                catch (Exception ex)
                {
                    d(new Hashtable());
                }
            });
        }

        /// <summary>
        /// Sends timeRemaining as a number and location as aircraft_to for the thread, then passes
        /// the reply's "thread" object to d: null if the key is missing, an empty Hashtable if
        /// decoding or the cast fails.
        /// </summary>
        public static void UpdateAircraftStatus(string threadId, int timeRemaining, string location, UpdatedTimeRemaining d, Failure f)
        {
            var client = GetClient();
            var request = new RestRequest("threads/{id}/aircraft", Method.POST);
            request.AddUrlSegment("id", threadId);
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("user_id", MetroAlert.UserId);
            request.AddParameter("time_remaining", timeRemaining);
            request.AddParameter("aircraft_to", location);

            client.ExecuteAsync(request, response =>
            {
                Hashtable json = JSON.JsonDecode(response.Content) as Hashtable;
                try
                {
                    d((Hashtable)json["thread"]);
                }
                catch (Exception ex)
                {
                    d(new Hashtable());
                }
            });
        }

        /// <summary>
        /// Posts only the current user id to the thread's standby path; the reply is read exactly
        /// as in UpdateAircraftStatus.
        /// </summary>
        public static void UpdateStandby(string threadId, UpdatedStandby d, Failure f)
        {
            var client = GetClient();
            var request = new RestRequest("threads/{id}/standby", Method.POST);
            request.AddUrlSegment("id", threadId);
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("user_id", MetroAlert.UserId);

            client.ExecuteAsync(request, response =>
            {
                Hashtable json = JSON.JsonDecode(response.Content) as Hashtable;
                try
                {
                    d((Hashtable)json["thread"]);
                }
                catch (Exception ex)
                {
                    d(new Hashtable());
                }
            });
        }

        /// <summary>
        /// Hands pm the reply's "messages" array; without that key pm gets null, and an undecodable
        /// body or a value that is not an array gives an empty list.
        /// </summary>
        public static void GetPredefinedMessages(PredefinedMessages pm, Failure f)
        {
            var client = GetClient();
            var request = new RestRequest("predefinedmessages", Method.GET);

            client.ExecuteAsync(request, response =>
            {
                Hashtable json = JSON.JsonDecode(response.Content) as Hashtable;
                try
                {
                    pm((ArrayList)json["messages"]);
                }
                catch (Exception ex)
                {
                    pm(new ArrayList());
                }
            });
        }

        /// <summary>
        /// Both ids are put straight into the path with string.Format rather than through
        /// AddUrlSegment. A 200 reply calls mt and any other status calls f.
        /// </summary>
        public static void MergeConversations(string threadId, string mergeId, MergedThreads mt, Failure f)
        {
            var client = GetClient();
            var request = new RestRequest(string.Format("threads/{0}/merge/{1}", threadId, mergeId), Method.POST);

            client.ExecuteAsync(request, response =>
            {
                // Writes the raw reply to the console before the status is checked, whatever the
                // outcome.
                Console.WriteLine("Response: {0}",response.Content);

                if(response.StatusCode == HttpStatusCode.OK)
                {
                    mt();
                }
                else
                {
                    f();
                }
            });
        }
    }
}
