/*
 * Tests the nightly automation job end to end and some of its private steps. The end-to-end tests
 * lay out a fresh workspace, run AutomationProject.exe under mono, and then check its output, its
 * log, the mail it sent and that the GIT folder is gone afterwards. One SMTP server, shared by
 * every test in the class, collects that mail into a maildir. Each workspace uses its own address,
 * so a test reads only its own messages. The remaining tests use reflection to call private static
 * methods of AutomationProject.Program and to read its static fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using Xunit;

namespace Tests
{
    /// <summary>An SMTP server on this machine's port 25 (Debian's python3-aiosmtpd) writing to a maildir.</summary>
    public sealed class SmtpServer : IDisposable
    {
        public readonly string MailDir = Paths.NewTempDir();
        private readonly Process server;

        public SmtpServer()
        {
            // These are the three subfolders of a maildir, created before the server starts;
            // MailTo reads only "new", where delivered messages land.
            foreach (string sub in new[] { "cur", "new", "tmp" }) Directory.CreateDirectory(Path.Combine(MailDir, sub));
            server = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                "-m aiosmtpd -n -l 127.0.0.1:25 -c aiosmtpd.handlers.Mailbox " + MailDir) { UseShellExecute = false });
            // Waits here so that no job runs before the server is listening.
            Paths.WaitForPort(25);
        }

        /// <summary>The raw messages sent to an address.</summary>
        public List<string> MailTo(string address)
        {
            // Matches on the X-RcptTo header that aiosmtpd's Mailbox handler adds to each stored
            // message.
            return Directory.GetFiles(Path.Combine(MailDir, "new")).Select(File.ReadAllText)
                .Where(m => m.Contains("X-RcptTo: " + address)).ToList();
        }

        public void Dispose()
        {
            // WaitForExit after Kill lets the process end and free port 25 before Dispose returns.
            server.Kill();
            server.WaitForExit();
        }
    }

    /// <summary>
    /// As an xUnit class fixture, one SmtpServer is created for all tests of this class and
    /// disposed after the last one.
    /// </summary>
    public class AutomationJobTests : IClassFixture<SmtpServer>
    {
        private readonly SmtpServer smtp;

        public AutomationJobTests(SmtpServer smtp)
        {
            this.smtp = smtp;
        }

        private class Workspace
        {
            public readonly string Root = Paths.NewTempDir();
            public readonly string Email;
            public string Bin { get { return Path.Combine(Root, "AutomationProject", "AutomationProject", "bin", "Release"); } }
            public string ConfigFile { get { return Path.Combine(Root, "AutomationProject", "Config.txt"); } }
            /// <summary>
            /// Read from disk on each access, so it shows the log as it is at that moment.
            /// </summary>
            public string Log { get { return File.ReadAllText(Path.Combine(Bin, "AutomationJob.log")); } }

            public Workspace(string name)
            {
                Email = name + "@example.com";
                // The address is built from the test's own name, which keeps mail from different
                // tests apart on the shared server.
                Paths.Run("bash", Paths.Quote(Path.Combine(Paths.Repo, "001_AutomationProject", "layout-workspace.sh")) + " " + Paths.Quote(Root) + " " + Email, Root);
            }

            /// <summary>Runs the job as the start command does; returns what it and its programs printed.</summary>
            public string RunJob()
            {
                // Root is put ahead of PATH, so a program placed in Root (such as the Mirage.exe
                // written by a test below) is found before any other of that name.
                return Paths.Run("mono", "AutomationProject.exe", Bin, "PATH", Root + ":" + Environment.GetEnvironmentVariable("PATH"));
            }
        }

        /// <summary>Splits a MIME message into its parts' headers and decoded bodies.</summary>
        private static List<Tuple<string, byte[]>> Parts(string message)
        {
            // Takes the text after "boundary=" on the first multipart/mixed header line, trimmed
            // of whitespace only.
            string boundary = message.Split('\n').First(l => l.StartsWith("Content-Type: multipart/mixed")).Split(new[] { "boundary=" }, StringSplitOptions.None)[1].Trim();
            // Skip(1) drops the text before the first delimiter, and the Where drops the closing
            // "--boundary--" piece. Each part is split at its first blank line into headers and
            // body. The body is read as base64 with its line breaks removed, so every part must be
            // base64-encoded.
            return message.Split(new[] { "--" + boundary }, StringSplitOptions.None).Skip(1).Where(p => !p.StartsWith("--"))
                .Select(p => p.Replace("\r\n", "\n").Trim('\n').Split(new[] { "\n\n" }, 2, StringSplitOptions.None))
                .Select(hb => Tuple.Create(hb[0], Convert.FromBase64String(hb[1].Replace("\n", "")))).ToList();
        }

        [Fact]
        public void NightlyJobMailsTheParsedResultsWithTheZipAndTheLog()
        {
            Workspace ws = new Workspace("nightly");
            string output = ws.RunJob();

            Assert.Contains("Build_HeartSIPMirage.bat: building with DEV_PARMS.TXT: DEV_PARMS for the Ingenico iSC250", output);
            Assert.False(Directory.Exists(Path.Combine(ws.Root, "GIT")));
            string message = Assert.Single(smtp.MailTo(ws.Email));
            Assert.Contains("Subject: HeartSIP Automation Results", message);
            List<Tuple<string, byte[]>> parts = Parts(message);

            // The first part is taken as the mail's text body.
            string body = Encoding.UTF8.GetString(parts[0].Item2);
            byte[] zip = parts.Single(p => p.Item1.Contains("application/zip")).Item2;
            using (ZipArchive archive = new ZipArchive(new MemoryStream(zip)))
            {
                ZipArchiveEntry results = archive.Entries.Single(e => e.Name == "TransactionResults.txt");
                // The results folder's name is the first segment of the zip entry's path, and the
                // body must show that same name.
                string folder = results.FullName.Split('/')[0];
                Assert.Contains("FolderName:  " + folder + " ", body);
                string log = new StreamReader(archive.Entries.Single(e => e.Name == "Log.txt").Open()).ReadToEnd();
                Assert.Contains("INFO:IPAddress: localhost", log);
                Assert.Contains("<u>Automation Input file name: Sale_Input.txt</u>", body);
            }
            Assert.Contains("Total Testcases Executed:  4 ", body);
            Assert.Contains("Total Testcases Passed:  3 ", body);
            Assert.Contains("Total Testcases Failed:  1 ", body);
            Assert.Contains("Total Testcases Response Missed:  0 ", body);
            string jobLog = Encoding.UTF8.GetString(parts.Single(p => p.Item1.Contains("name=AutomationJob.log")).Item2);
            Assert.Contains("Running SytaVio Automation", jobLog);
        }

        [Theory]
        [InlineData("noconfig", "Error with Config File: Config file does not exist")]
        [InlineData("nosvnurl", "Error with Config File: Missing Fields in Config file")]
        [InlineData("failingstep", "PullGITCode.bat failed to execute")]
        public void AFailingStepIsLoggedSendsNoMailAndWipesGit(string name, string logged)
        {
            // Each case damages the freshly laid-out config in a different way before the run.
            Workspace ws = new Workspace(name);
            string config = File.ReadAllText(ws.ConfigFile);
            if (name == "noconfig") File.Delete(ws.ConfigFile);
            // Drops the SVNURL line and any empty lines.
            if (name == "nosvnurl") File.WriteAllLines(ws.ConfigFile, config.Split('\n').Where(l => l != "" && !l.StartsWith("SVNURL=")).ToArray());
            // An empty user name counts as present, but leaves PullGITCode.bat one argument short.
            if (name == "failingstep") File.WriteAllText(ws.ConfigFile, config.Replace("UserName=automation", "UserName="));

            string output = ws.RunJob();

            Assert.Contains(logged, ws.Log);
            Assert.DoesNotContain("Running SytaVio Automation", ws.Log);
            // No build output means the job stopped at the failing step.
            Assert.DoesNotContain("Build_SytaVio.bat", output);
            Assert.Empty(smtp.MailTo(ws.Email));
            Assert.False(Directory.Exists(Path.Combine(ws.Root, "GIT")));
        }

        [Fact]
        public void AMirageThatHasAlreadyExitedIsPassedOverAndGitIsStillWiped()
        {
            Workspace ws = new Workspace("mirageexited");
            // A simulator that ends at once, so no request is answered.
            File.WriteAllText(Path.Combine(ws.Root, "Mirage.exe"), "#!/bin/sh\nexit 0\n");

            ws.RunJob();

            // All 4 testcases are counted as missed because the simulator answered none of them.
            Assert.Contains("Total Testcases Response Missed:  4 ", Encoding.UTF8.GetString(Parts(Assert.Single(smtp.MailTo(ws.Email)))[0].Item2));
            Assert.Contains("Closing Mirage", ws.Log);
            Assert.False(Directory.Exists(Path.Combine(ws.Root, "GIT")));
        }

        /// <summary>
        /// Loaded once for the class.
        /// </summary>
        private static readonly Type program = Assembly.Load("AutomationProject").GetType("AutomationProject.Program");

        private static object Call(string method, params object[] args)
        {
            try
            {
                return program.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the method's own exception, so assertions see its real type and
                // message.
                throw e.InnerException;
            }
        }

        private static string Field(string name)
        {
            return (string)program.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        [Fact]
        public void ConfigNeedsKeyValueLinesOnceEachAndDefaultsTheEmail()
        {
            string root = Paths.NewTempDir();
            string configFile = Path.Combine(root, "AutomationProject", "Config.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(configFile));

            // "Password=p=w" expects only the first '=' to split key from value. "Email=" with
            // nothing after it expects the default address built from the user name.
            File.WriteAllText(configFile, "UserName=u\nPassword=p=w\nSVNURL=file:///svn\nEmail=\n");
            Call("GetConfigValues", root);
            Assert.Equal("p=w", Field("Password"));
            Assert.Equal(Environment.UserName + "@corp.example", Field("Email"));

            // A line without '=' and a key given twice must each be rejected.
            foreach (string bad in new[] { "UserName=u\nPassword\nSVNURL=s\n", "UserName=u\nUserName=v\nPassword=p\nSVNURL=s\n" })
            {
                File.WriteAllText(configFile, bad);
                // xUnit's Assert.Throws<Exception> requires exactly System.Exception, not a
                // subclass.
                Exception e = Assert.Throws<Exception>(() => Call("GetConfigValues", root));
                Assert.StartsWith("Error with Config File: ", e.Message);
            }
        }

        [Fact]
        public void ResultsParsingTakesOneEntryPerFolderAndLeavesWhatIsMissingEmpty()
        {
            string root = Paths.NewTempDir();
            string results = Path.Combine(root, "GIT", "POS_Apps", "SytaVio", "Automation", "Automation_Results");
            Directory.CreateDirectory(Path.Combine(results, "run1"));
            Directory.CreateDirectory(Path.Combine(results, "run2"));
            File.WriteAllText(Path.Combine(results, "run1", "TransactionResults.txt"),
                "TOTAL TESTCASES EXECUTED: 7\nTOTAL TESTCASES PASSED: 5\nTOTAL TESTCASES FAILED: x\nTOTAL TESTCASES RESPONSE MISSED: 2\nAUTOMATION COMPLETED AT: 10:15:02\n");
            File.WriteAllText(Path.Combine(results, "run1", "Log.txt"), "x:Automation Input file name: a.txt\n");
            // The list is a static field that keeps entries between calls, so it is emptied first
            // to leave only this run's entries.
            var list = (List<Tuple<string, string, string, int, int, int, int>>)program.GetField("testcaseCountList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            list.Clear();

            Call("ParseAutomationResultsFolder", root);

            // run1 is parsed as follows. The input file name is the log line's text after its
            // first ':'. The time is the value after "AUTOMATION COMPLETED AT: ". "FAILED: x" is
            // not a number and gives 0.
            Assert.Equal(Tuple.Create("Automation Input file name: a.txt", "10:15:02", "run1", 7, 5, 0, 2), list.Single(t => t.Item3 == "run1"));
            // run2 has no files, so both strings are null and all counts are 0.
            Assert.Equal(Tuple.Create((string)null, (string)null, "run2", 0, 0, 0, 0), list.Single(t => t.Item3 == "run2"));
        }
    }
}
