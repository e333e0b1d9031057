// A stand-in for the messenger REST server (messenger/index.php and messenger/archive.php) that
// MAMessengerApiClient talks to. Written from the client's calls alone: it keeps users, threads,
// messages and transfers in memory and answers with the routes and keys the client reads.
using RestSharp;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Row = System.Collections.Generic.Dictionary<string, object>;

namespace MessengerServer
{
    public class MessengerServer
    {
        private delegate Reply Handler(string[] args, NameValueCollection form);

        private class Reply
        {
            public int Status;
            public object Body;

            public Reply(int status, object body)
            {
                Status = status;
                Body = body;
            }
        }

        private class MessageThread
        {
            public Row Row;
            public List<Row> Messages = new List<Row>();
            public List<long> Members = new List<long>();
        }

        private static readonly string[] PredefinedMessages =
        {
            "Aircraft launched", "Aircraft on standby", "Weather turndown", "Patient delivered"
        };

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Handler> routes = new Dictionary<string, Handler>();
        private readonly List<Row> users = new List<Row>();
        private readonly Dictionary<long, string> passwords = new Dictionary<long, string>();
        private readonly Dictionary<long, MessageThread> threads = new Dictionary<long, MessageThread>();
        private readonly Dictionary<long, Row> transfers = new Dictionary<long, Row>();
        private long nextId = 1;

        public static void Main(string[] args)
        {
            new MessengerServer(args.Length > 0 ? args[0] : "http://127.0.0.1:8080/").Start();
            Console.WriteLine("Messenger stand-in listening");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <param name="prefix">A loopback address ending in "/", e.g. "http://127.0.0.1:8080/".</param>
        public MessengerServer(string prefix)
        {
            listener.Prefixes.Add(prefix);

            routes["index.php POST users"] = CreateUser;
            routes["index.php GET users"] = (a, f) => Ok("users", users);
            routes["index.php POST login"] = Login;
            routes["index.php POST messageDispatch"] = (a, f) => Ok("thread", NewThread(Id(f["user_id"]), f["message"]).Row);
            routes["index.php GET threads"] = (a, f) => Threads(t => !Archived(t));
            routes["index.php GET threads/user/*"] = (a, f) => Threads(t => !Archived(t) && t.Members.Contains(Id(a[0])));
            routes["index.php GET threads/*"] = (a, f) => WithThread(a[0], t => Ok("messages", t.Messages));
            routes["index.php POST threads/*/message"] = (a, f) => WithThread(a[0], t => Ok("message", AddMessage(t, Id(f["user_id"]), f["message"])));
            routes["index.php GET threads/*/users"] = (a, f) => WithThread(a[0], t => Ok("users", users.Where(u => t.Members.Contains((long)u["id"]))));
            routes["index.php GET threads/*/nonUsers"] = (a, f) => WithThread(a[0], t => Ok("users", users.Where(u => !t.Members.Contains((long)u["id"]))));
            routes["index.php POST threads/*/addUser/*"] = (a, f) => WithThread(a[0], t => { t.Members.Remove(Id(a[1])); t.Members.Add(Id(a[1])); return Ok("thread", t.Row); });
            routes["index.php POST threads/*/removeUser/*"] = (a, f) => WithThread(a[0], t => { t.Members.Remove(Id(a[1])); return Ok("thread", t.Row); });
            routes["index.php POST threads/*/archive"] = (a, f) => WithThread(a[0], t => { t.Row["archived"] = true; return Ok("thread", t.Row); });
            routes["archive.php GET archive/*/*"] = (a, f) => WithThread(a[0], t => Archived(t) ? Ok("messages", t.Messages) : new Reply(404, new Row()));
            routes["index.php POST transfer"] = StartTransfer;
            routes["index.php POST transfer/*"] = UpdateTransfer;
            routes["index.php GET threads/*/transfer"] = (a, f) => WithThread(a[0], t => TransferOf(t));
            routes["index.php POST threads/*/aircraft"] = (a, f) => WithThread(a[0], t => { t.Row["time_remaining"] = Id(f["time_remaining"]); t.Row["aircraft_to"] = f["aircraft_to"]; return Ok("thread", t.Row); });
            routes["index.php POST threads/*/standby"] = (a, f) => WithThread(a[0], t => { t.Row["standby"] = true; return Ok("thread", t.Row); });
            routes["index.php GET predefinedmessages"] = (a, f) => Ok("messages", PredefinedMessages);
            routes["index.php POST threads/*/merge/*"] = Merge;
            routes["index.php GET ping"] = (a, f) => Ok("current_time", Now());
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                try
                {
                    Reply reply;
                    try
                    {
                        reply = Route(context.Request);
                    }
                    catch (Exception ex)
                    {
                        reply = new Reply(500, new Row { { "error", ex.Message } });
                    }

                    byte[] body = Encoding.UTF8.GetBytes(SimpleJson.SerializeObject(reply.Body));
                    context.Response.StatusCode = reply.Status;
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
                catch (Exception)
                {
                    // The caller has gone, or the listener has answered it already (a POST without a
                    // length gets 411).
                }
            }
        }

        /// <summary>
        /// Serves ".../messenger/{index|archive}.php/[program/]route": the path is matched as it
        /// stands first, then with the program segment left out.
        /// </summary>
        private Reply Route(HttpListenerRequest request)
        {
            string form = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            NameValueCollection values = HttpUtility.ParseQueryString(form);
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/');

            for (int start = 2; path[0] == "messenger" && start <= 3 && start < path.Length; start++)
            {
                string[] segments = path.Skip(start).ToArray();
                foreach (KeyValuePair<string, Handler> route in routes)
                {
                    string[] pattern = route.Key.Split(' ', '/');
                    if (pattern.Length != segments.Length + 2 || pattern[0] != path[1] || pattern[1] != request.HttpMethod)
                        continue;

                    List<string> args = new List<string>();
                    bool match = true;
                    for (int i = 0; i < segments.Length && match; i++)
                    {
                        if (pattern[i + 2] == "*")
                            args.Add(segments[i]);
                        else
                            match = pattern[i + 2] == segments[i];
                    }

                    if (match)
                        return route.Value(args.ToArray(), values);
                }
            }

            return new Reply(404, new Row());
        }

        private Reply CreateUser(string[] args, NameValueCollection form)
        {
            if (UserByMail(form["mail"]) != null)
                return new Reply(400, new Row { { "error", "user exists" } });

            Row user = new Row { { "id", nextId++ }, { "mail", form["mail"] } };
            foreach (string key in form.AllKeys.Where(k => k != "password"))
            {
                user[key] = form[key];
            }

            users.Add(user);
            passwords[(long)user["id"]] = Sha256(form["password"] ?? "");
            return Ok("user", user);
        }

        private Reply Login(string[] args, NameValueCollection form)
        {
            Row user = UserByMail(form["mail"]);
            if (user == null || passwords[(long)user["id"]] != form["password"])
                return new Reply(401, new Row { { "error", "wrong mail or password" } });

            Row reply = new Row { { "user_id", user["id"] } };
            object value;
            if (user.TryGetValue("local_dispatch", out value))
                reply["is_dispatch"] = value;
            if (user.TryGetValue("organization", out value))
                reply["organization"] = value;

            return new Reply(200, reply);
        }

        private Row UserByMail(string mail)
        {
            return users.FirstOrDefault(u => string.Equals((string)u["mail"], mail, StringComparison.OrdinalIgnoreCase));
        }

        private Reply StartTransfer(string[] args, NameValueCollection form)
        {
            MessageThread thread = NewThread(Id(form["user_id"]), null);
            Row transfer = new Row { { "id", nextId++ }, { "thread_id", thread.Row["id"] } };
            thread.Row["transfer_id"] = transfer["id"];
            transfers[(long)transfer["id"]] = transfer;
            return SetTransfer(transfer, form);
        }

        private Reply UpdateTransfer(string[] args, NameValueCollection form)
        {
            Row transfer;
            if (!transfers.TryGetValue(Id(args[0]), out transfer))
                return new Reply(404, new Row());

            return SetTransfer(transfer, form);
        }

        private static Reply SetTransfer(Row transfer, NameValueCollection form)
        {
            foreach (string key in form.AllKeys)
            {
                transfer[key] = form[key];
            }

            return Ok("transfer", transfer);
        }

        private Reply TransferOf(MessageThread thread)
        {
            if (!thread.Row.ContainsKey("transfer_id"))
                return new Reply(404, new Row());

            return Ok("transfer", transfers[(long)thread.Row["transfer_id"]]);
        }

        private Reply Merge(string[] args, NameValueCollection form)
        {
            MessageThread into, from;
            if (!threads.TryGetValue(Id(args[0]), out into) || !threads.TryGetValue(Id(args[1]), out from) || into == from)
                return new Reply(404, new Row());

            foreach (Row message in from.Messages)
            {
                message["thread_id"] = into.Row["id"];
                into.Messages.Add(message);
            }

            into.Members.AddRange(from.Members.Except(into.Members));
            threads.Remove((long)from.Row["id"]);
            return Ok("thread", into.Row);
        }

        private Reply Threads(Func<MessageThread, bool> which)
        {
            return new Reply(200, new Row
            {
                { "threads", threads.Values.Where(which).Select(t => t.Row) },
                { "current_time", Now() }
            });
        }

        private Reply WithThread(string id, Func<MessageThread, Reply> then)
        {
            MessageThread thread;
            return threads.TryGetValue(Id(id), out thread) ? then(thread) : new Reply(404, new Row());
        }

        private MessageThread NewThread(long userId, string message)
        {
            MessageThread thread = new MessageThread();
            thread.Row = new Row { { "id", nextId++ }, { "user_id", userId }, { "message", message }, { "created", Now() } };
            thread.Members.Add(userId);
            threads[(long)thread.Row["id"]] = thread;

            if (message != null)
                AddMessage(thread, userId, message);

            return thread;
        }

        private Row AddMessage(MessageThread thread, long userId, string text)
        {
            Row message = new Row
            {
                { "id", nextId++ }, { "thread_id", thread.Row["id"] }, { "user_id", userId }, { "message", text }, { "created", Now() }
            };
            thread.Messages.Add(message);
            return message;
        }

        private static bool Archived(MessageThread thread)
        {
            return thread.Row.ContainsKey("archived");
        }

        private static Reply Ok(string key, object value)
        {
            return new Reply(200, new Row { { key, value } });
        }

        private static long Id(string text)
        {
            long id;
            return long.TryParse(text, out id) ? id : -1;
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        private static string Sha256(string text)
        {
            using (var hash = System.Security.Cryptography.SHA256.Create())
            {
                return string.Concat(hash.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }
    }
}
