/*
 * The proxy and flavour fields are copied from Settings.Default when the type initializes. After
 * that, assignments change only the in-memory values.
 */
using Metro_Alert.Properties;
using System;
using System.Security.Cryptography;
using System.Text;

namespace Metro_Alert.Util
{
    /// <summary>
    /// The program's shared state: which server flavour and program to talk to, the proxy, and
    /// the signed-in user.
    /// </summary>
    static class MetroAlert
    {
        private static readonly Client[] Clients =
        {
            new Client { InternalName = "metro", OrganizationName = "Metro Alert" }
        };

        public static bool IsWeldelio = Settings.Default.IsWeldelio;

        public static bool UseProxy = Settings.Default.UseProxy;

        public static string ProxyDomain = Settings.Default.ProxyDomain;

        public static int ProxyPort = Settings.Default.ProxyPort;

        public static string UserOrganization;

        /// <summary>
        /// -1 means no user is signed in, and the messages form sets it from the login reply.
        /// </summary>
        public static int UserId = -1;

        public static string UserProgram
        {
            get { return Settings.Default.program; }
        }

        public static string sha256(string text)
        {
            using (SHA256 hash = SHA256.Create())
            {
                byte[] bytes = hash.ComputeHash(Encoding.UTF8.GetBytes(text));
                // BitConverter gives text like "AB-CD-…". Removing the dashes and lowering the
                // case turns that into "abcd…", 64 hex characters for a SHA-256 digest.
                return BitConverter.ToString(bytes).Replace("-", "").ToLower();
            }
        }

        public static Client ClientForInternalName(string internalName)
        {
            // Array.Find returns null when no entry has that name. Only "metro" is listed, which
            // matches the default program setting.
            return Array.Find(Clients, c => c.InternalName == internalName);
        }
    }

    class Client
    {
        public string InternalName;

        public string OrganizationName;
    }
}
