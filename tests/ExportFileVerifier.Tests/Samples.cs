/*
 * Makes signed export files for tests by running a Python script as a child process, which writes
 * into a random temp folder that belongs to one Samples instance. Export walks up from the test
 * binaries to the folder holding ExportFileVerifier.sln to find the script. It passes the script
 * the folder and any extra options, and returns the path the script prints. Certificate reads
 * recorder.cer from that folder, which only the script writes, so Export must run first.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace ExportFileVerifier.Tests
{
    /// <summary>
    /// Signed exports made by the recorder stand-in (stubs/recorder/export.py) in a new folder.
    /// </summary>
    public sealed class Samples
    {
        public string Folder { get; } = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public X509Certificate2 Certificate
        {
            get { return new X509Certificate2(Path.Combine(Folder, "recorder.cer")); }
        }

        public string Export(string options = "")
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "ExportFileVerifier.sln")))
            {
                root = Path.GetDirectoryName(root);
            }
            ProcessStartInfo start = new ProcessStartInfo("python3",
                string.Format("\"{0}\" \"{1}\" {2}", Path.Combine(root, "stubs", "recorder", "export.py"), Folder, options))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (Process recorder = Process.Start(start))
            {
                // Reading all the output before WaitForExit keeps a full pipe from blocking the
                // child process.
                string path = recorder.StandardOutput.ReadToEnd().Trim();
                recorder.WaitForExit();
                if (recorder.ExitCode != 0)
                {
                    throw new InvalidOperationException("recorder stand-in failed: " + options);
                }
                return path;
            }
        }

        public string ExportWithOneByteChanged()
        {
            string changed = Export();
            byte[] data = File.ReadAllBytes(changed);
            // Flips the lowest bit of the middle byte; for a 1000-byte file, index 500 changes.
            data[data.Length / 2] ^= 0x01;
            File.WriteAllBytes(changed, data);
            return changed;
        }
    }
}
