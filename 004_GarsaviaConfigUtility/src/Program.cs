/*
 * Sets or clears the proxy host, port and optional login inside a settings blob kept in one HKLM
 * registry value, and returns an exit code. Main picks a mode from the argument count: none shows
 * usage, one is "clear" or host:port, and three is host:port plus username and password. Inputs
 * pass through ParseAndValidateProxyHost and ValidateProxyCredentials, which print usage on
 * failure. UpsertSettings then reads the current blob (base-64, then machine-scope DPAPI, then
 * UTF-8 JSON), replaces only the proxy fields, and writes it back through the same steps in
 * reverse.
 */
using Garsavia.Config.Utility.Models;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Garsavia.Config.Utility
{
    internal class Program
    {
        /// <summary>
        /// The path names the 32-bit registry view explicitly. Reads and writes only open this key
        /// and never create it.
        /// </summary>
        private const string RegistryKeyName = @"SOFTWARE\WOW6432Node\Garsavia\Garsavia for Active Directory\";
        private const string RegistryValueName = @"LocalSettings";

        /// <summary>
        /// Main returns these as exit codes. Running with no arguments shows usage and still
        /// returns 0.
        /// </summary>
        private const int ReturnCodeSuccess = 0;
        private const int InvalidInput = 1;
        private const int InvalidHost = 2;
        private const int InvalidCredentials = 3;

        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                DumpUsage();
                return ReturnCodeSuccess;
            }

            // Prepare with empty values
            string proxyIp = null;
            // On "clear", these values are written as they stand: null host, username and
            // password, and port 8080. They replace the empty strings set by the settings
            // constructor.
            int proxyPort = 8080;
            string proxyUsername = null;
            string proxyPassword = null;

            if (args.Length == 1)
            {
                var argumentVal = args[0].Trim();

                // The comparison is ordinal and case-sensitive. "Clear" therefore goes to host
                // parsing, splits into one part, and returns InvalidHost (2).
                if (string.Equals(argumentVal, "clear"))
                {
                    // Clear proxy settings
                    UpsertSettings(proxyIp, proxyPort, proxyUsername, proxyPassword);
                    return ReturnCodeSuccess;
                }

                var result = ParseAndValidateProxyHost(argumentVal);
                if (result == null)
                {
                    return InvalidHost;
                }
                proxyIp = result.Item1;
                proxyPort = result.Item2;

                // Proxy input is valid. Upsert the new settings.
                UpsertSettings(proxyIp, proxyPort, proxyUsername, proxyPassword);
                return ReturnCodeSuccess;
            }
            else if (args.Length == 3)
            {
                var proxyAddress = args[0].Trim();
                var username = args[1].Trim();
                // The username is trimmed but the password is not, so leading and trailing spaces
                // stay part of the stored password.
                var password = args[2];

                // Validate proxy host input
                var hostResult = ParseAndValidateProxyHost(proxyAddress);
                if (hostResult == null)
                {
                    return InvalidHost;
                }
                proxyIp = hostResult.Item1;
                proxyPort = hostResult.Item2;

                // Validate credentials
                var credentialsValid = ValidateProxyCredentials(username, password);
                if (!credentialsValid)
                {
                    return InvalidCredentials;
                }
                proxyUsername = username;
                proxyPassword = password;

                // Inputs are valid. Upsert the new settings.
                UpsertSettings(proxyIp, proxyPort, proxyUsername, proxyPassword);
                return ReturnCodeSuccess;
            }
            else
            {
                // Two arguments, such as a host with a username but no password, land here and
                // return 1.
                DumpUsage("Invalid input.");
                return InvalidInput;
            }
        }

        private static Tuple<string, int> ParseAndValidateProxyHost(string input)
        {
            // Pieces are trimmed and blank ones dropped, so "host:" leaves one part and "a:b:80"
            // leaves three, and both are rejected. The host part is only required to be non-blank.
            var ipAndPort = input.Split(':').Select(x => x.Trim()).Where(x => !string.IsNullOrWhiteSpace(x)).ToArray();
            if (ipAndPort.Length != 2)
            {
                DumpUsage("Invalid proxy address and port.");
                return null;
            }
            string ip = ipAndPort[0];

            var portValid = int.TryParse(ipAndPort[1], out int port);
            if (!portValid)
            {
                DumpUsage("Invalid proxy port. Value is not a number.");
                return null;
            }
            // Only 1 through 65535 pass, so "0" or "70000" is rejected even though it parses as a
            // number.
            if (port < 1 || port > 65535)
            {
                DumpUsage("Invalid proxy port. Value is out of the acceptable range for an IP port.");
                return null;
            }

            return Tuple.Create(ip, port);
        }

        private static bool ValidateProxyCredentials(string username, string password)
        {
            // Whitespace-only values fail too. Both checks run only in the three-argument mode,
            // where both values are given.
            if (string.IsNullOrWhiteSpace(username))
            {
                DumpUsage("Invalid username. If the username argument is specified, it cannot be empty.");
                return false;
            }
            if (string.IsNullOrWhiteSpace(password))
            {
                DumpUsage("Invalid password. If the password argument is specified, it cannot be empty.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// A non-blank error is printed first with an "ERROR:" prefix and a blank line, then the
        /// full usage text follows.
        /// </summary>
        private static void DumpUsage(string error = null)
        {
            if (!string.IsNullOrWhiteSpace(error))
            {
                Console.WriteLine($"ERROR: {error}");
                Console.WriteLine();
            }

            Console.WriteLine("IMPORTANT - Ensure the ObveRio is not running when using this utility.");
            Console.WriteLine();
            Console.WriteLine("Usage: Garsavia.Config.Utility.exe clear | [PROXY_IP]:[PROXY_PORT] [PROXY_USERNAME] [PROXY_PASSWORD]");
            Console.WriteLine("\t\tPROXY_IP and PROXY_PORT are required. Pass \"clear\" as the only argument if you want to remove the proxy settings.");
            Console.WriteLine("\t\tPROXY_USERNAME is optional");
            Console.WriteLine("\t\tPROXY_PASSWORD is only required if PROXY_USERNAME was specified");
            Console.WriteLine();
            Console.WriteLine("Examples");
            Console.WriteLine("\t\tTo clear the proxy settings: Garsavia.Config.Utility.exe clear");
            Console.WriteLine("\t\tTo set the proxy settings without a login: Garsavia.Config.Utility.exe 127.0.0.1:8080");
            Console.WriteLine("\t\tTo set the proxy settings with a login: Garsavia.Config.Utility.exe 127.0.0.1:8080 myuser mypassword");
        }

        /// <summary>
        /// The existing settings are read first so that the usage statistics in the same blob are
        /// written back with them and only the four proxy fields change.
        /// </summary>
        private static void UpsertSettings(string address, int port, string username, string password)
        {
            var settings = ReadCurrentSettingsOrDefault();
            settings.ProxySettings.ServerHost = address;
            settings.ProxySettings.ServerPort = port;
            settings.ProxySettings.Username = username;
            settings.ProxySettings.Password = password;

            WriteSettings(settings);
        }

        private static GarsaviaForAdLocalSettings ReadCurrentSettingsOrDefault()
        {
            // Read the encoded blob from the registry
            var base64Data = ReadStringFromHKLM(RegistryKeyName, RegistryValueName, null);
            // A missing key, a missing value or a blank value all give a fresh default object. Bad
            // base-64 or a failed decryption below is not caught and ends the program with an
            // exception.
            if (string.IsNullOrWhiteSpace(base64Data))
            {
                return new GarsaviaForAdLocalSettings();
            }

            // Decode the base-64 encoded data
            var encryptedSettingsRaw = Convert.FromBase64String(base64Data);

            // Decrypt the JSON
            var jsonRaw = ProtectedData.Unprotect(encryptedSettingsRaw, null, DataProtectionScope.LocalMachine);

            // Decode the JSON and deserialize into the GarsaviaForAdLocalSettings class
            var jsonEncoded = Encoding.UTF8.GetString(jsonRaw);
            // Property names follow the model's attributes, so CmpUsage is read from "cpmUsage",
            // the same name WriteSettings produces.
            return JsonConvert.DeserializeObject<GarsaviaForAdLocalSettings>(jsonEncoded);
        }

        private static void WriteSettings(GarsaviaForAdLocalSettings settings)
        {
            // Serialize the settings into a JSON string
            var json = JsonConvert.SerializeObject(settings);

            // Convert the JSON encoded string into a byte array
            var jsonRaw = Encoding.UTF8.GetBytes(json);

            // Encrypt the JSON byte[]
            var encryptedSettingsRaw = ProtectedData.Protect(jsonRaw, null, DataProtectionScope.LocalMachine);

            // Encode the encrypted data into a base-64 string
            var encryptedSettingsEncoded = Convert.ToBase64String(encryptedSettingsRaw);

            // Write the base64 encoded encrypted data as a string to the registry
            WriteStringToHKLM(RegistryKeyName, RegistryValueName, encryptedSettingsEncoded);

            Console.WriteLine("Proxy settings updated successfully.");
        }

        private static string ReadStringFromHKLM(string keyName, string valueName, string defaultValue)
        {
            // This opens the key read-only, and OpenSubKey returns null when the key does not
            // exist.
            var subKey = Registry.LocalMachine.OpenSubKey(keyName);
            if (subKey != null)
            {
                try
                {
                    var result = subKey.GetValue(valueName);
                    if (result != null)
                    {
                        // ToString returns the text itself for a string value. Other value kinds
                        // yield their type's ToString output instead.
                        return result.ToString();
                    }
                }
                finally
                {
                    // Close runs in finally, so the handle is released even if GetValue throws.
                    subKey.Close();
                }
            }
            return defaultValue;
        }

        private static void WriteStringToHKLM(string keyName, string valueName, string value)
        {
            var subKey = Registry.LocalMachine.OpenSubKey(keyName, RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
            // If the key does not exist, nothing is written, no key is created and no error is
            // raised.
            if (subKey != null)
            {
                try
                {
                    // The value is stored as REG_SZ, which ReadStringFromHKLM reads back as a
                    // string.
                    subKey.SetValue(valueName, value, RegistryValueKind.String);
                }
                finally
                {
                    subKey.Close();
                }
            }
        }
    }
}
