/*
 * Starts PhoneHost under mono for one app, writes the whole command script to its input, and
 * splits what it prints into one string per screen. Each run gets its own fresh isolated-storage
 * folder unless the caller passes one, and extra environment variables name the devices an app may
 * use. The assembly attribute stops xUnit from running tests in parallel, so host runs happen one
 * at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs an app in PhoneHost as a user does: the commands go to its input, and each screen that
    /// it prints comes back, the start screen first.
    /// </summary>
    internal static class Phone
    {
        public static string Folder { get { return AppDomain.CurrentDomain.BaseDirectory; } }

        /// <summary>
        /// The GUID in N format gives a new, empty directory under the temp path on every call.
        /// </summary>
        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "phone-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static List<string> Run(string app, string commands, string isostore = null, string control = null, Dictionary<string, string> devices = null)
        {
            // When given, control is passed as one more argument after the app's assembly name.
            var start = new ProcessStartInfo("mono", "PhoneHost.exe " + app + ".dll" + (control == null ? "" : " " + control))
            {
                WorkingDirectory = Folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            // Without an isostore argument the app starts with an empty new folder, so no stored
            // state carries over between runs.
            start.EnvironmentVariables["PHONE_ISOSTORE"] = isostore ?? NewFolder();
            foreach (var device in devices ?? new Dictionary<string, string>())
                start.EnvironmentVariables[device.Key] = device.Value;
            using (var host = Process.Start(start))
            {
                // Each "; " becomes a newline so the host reads one command per line; closing
                // input marks the end of the script.
                host.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
                host.StandardInput.Close();
                // Reading all output before waiting keeps the host from blocking on a full output
                // pipe.
                var output = host.StandardOutput.ReadToEnd();
                // Fails the test if the host is still running after two minutes.
                Assert.True(host.WaitForExit(120000));
                // Screens are separated by "--- ", so each string starts with the command that
                // produced it.
                return output.Split(new[] { "--- " }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
        }
    }
}
