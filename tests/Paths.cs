/*
 * Gives the tests the repository root, fresh temporary folders, a way to run an external program
 * and capture its output, and a way to wait until a local TCP port accepts connections. Run
 * collects standard output and standard error into one shared buffer through asynchronous line
 * events, so both streams arrive interleaved in the order the events fire. Repo is computed once
 * when the class is first used.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tests
{
    /// <summary>Where the repository is, temporary folders, and running programs for the tests.</summary>
    public static class Paths
    {
        /// <summary>
        /// Four levels up from the test assembly's folder, e.g. a base of /r/tests/bin/Debug/x/
        /// resolves to /r.
        /// </summary>
        public static readonly string Repo = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));

        public static string NewTempDir()
        {
            // The "N" format gives 32 hex digits without hyphens, so each call gets its own
            // folder; nothing here deletes it.
            string dir = Path.Combine(Path.GetTempPath(), "toolset-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Quote(string value)
        {
            // Keeps a path containing spaces as one argument inside Run's argument string.
            return "\"" + value + "\"";
        }

        /// <summary>Runs a program to its end (five minutes at most) and returns what it printed.</summary>
        public static string Run(string file, string arguments, string workingDir, string envName = null, string envValue = null)
        {
            ProcessStartInfo psi = new ProcessStartInfo(file, arguments)
            {
                UseShellExecute = false, WorkingDirectory = workingDir,
                RedirectStandardOutput = true, RedirectStandardError = true
            };
            if (envName != null) psi.EnvironmentVariables[envName] = envValue;
            StringBuilder output = new StringBuilder();
            using (Process p = new Process { StartInfo = psi })
            {
                // Both handlers run on background threads and share one builder, hence the lock;
                // at end of stream e.Data is null and AppendLine adds an empty line.
                p.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                p.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                p.Start();
                p.BeginOutputReadLine();
                p.BeginErrorReadLine();
                // 300000 ms is five minutes; after a kill the short wait lets the asynchronous
                // readers flush their last lines.
                if (!p.WaitForExit(300000)) p.Kill();
                p.WaitForExit(1000);
            }
            lock (output) return output.ToString();
        }

        /// <summary>Waits up to ten seconds for something to listen on a port of this machine.</summary>
        public static void WaitForPort(int port)
        {
            // 100 tries with 100 ms pauses gives about ten seconds; if nothing listens by then it
            // returns quietly and the caller fails later.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
