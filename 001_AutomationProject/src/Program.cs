/*
 * Runs one unattended build-and-test job on a Windows machine. It wipes and recreates a GIT folder
 * tree four levels above the working directory, reads credentials from a key=value config file,
 * and checks out one SVN project and several git repositories into that tree. It then patches a
 * test config file, builds two projects with batch files, starts a simulator process and runs the
 * automation suite. Finally it parses the per-run result folders into count tuples, zips the
 * results folder and mails it with the job log. The static path fields are set at the top of Main
 * before any helper runs, and every helper depends on them. On any failure the exit code is set to
 * 1, and the finally block stops the simulator and deletes the tree.
 */
using log4net;
using System;
using System.IO;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Net.Mail;
using System.Linq;
using System.Collections.Generic;
using System.Net.Mime;
using System.IO.Compression;

[assembly: log4net.Config.XmlConfigurator(Watch = true)]
namespace AutomationProject
{
   
    class Program
    {
        /// <summary>
        /// Checkout locations, all derived in Main from targetDir. They are null until Main assigns
        /// them, so no helper may run before those assignments.
        /// </summary>
        static string gitDir = null;
        static string POSAppsDir = null;
        static string POSLibsDir = null;
        static string POSToolsDir = null;
        static string POSToolsUtilitiesDir = null;
        static string POSToolsPromptsDir = null;
        /// <summary>
        /// Filled only by GetConfigValues. After it returns, UserName, Password and SVNURL are
        /// non-null, and Email holds either the config value or a default.
        /// </summary>
        static string UserName = null;
        static string Password = null;
        static string SVNURL = null;
        static string Email = null;

        /// <summary>
        /// Path of the job log copy in targetDir. CopyAutomationJobLog writes it there, and
        /// SendEmail attaches it if it exists.
        /// </summary>
        static string logFile = null;

        /// <summary>
        /// Set only by RunMirage. Main's finally block uses it to stop the simulator.
        /// </summary>
        private static Process mirageProc;
        /// <summary>
        /// One entry per result subfolder, added by ParseAutomationResultsFolder and read by
        /// SendEmail. The items are, in order: input file name, completion time, folder name, then
        /// the executed, passed, failed and response-missed counts.
        /// </summary>
        static List<Tuple<string, string,string, int, int, int, int>> testcaseCountList = new List<Tuple<string, string, string, int, int, int, int>>();

        /// <summary>
        /// The logger is named after Program. The assembly-level XmlConfigurator attribute
        /// configures log4net from the application config and watches that config for changes.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The steps run in a fixed order, because each step uses folders or files that the one
        /// before it created. Any exception skips the remaining steps and goes to the catch, but
        /// the finally cleanup always runs.
        /// </summary>
        static void Main(string[] args)
        {
            string workingDir = Directory.GetCurrentDirectory();
            Console.WriteLine(workingDir);
            // GetFullPath collapses the four parent hops and keeps the trailing separator. For
            // example, C:\w\a\b\c\d gives C:\w\. Later concatenations rely on that separator: the
            // log path and the DEV_PARMS source add none, while the \GIT paths end up with a
            // doubled backslash, which Windows accepts.
            string targetDir= Path.GetFullPath(Path.Combine(workingDir, @"..\..\..\..\"));
            gitDir = targetDir + "\\GIT";
            POSAppsDir = gitDir+ "\\POS_Apps";
            POSLibsDir = gitDir + "\\POS_Libs";

            //svn
            POSToolsDir = gitDir + "\\POS_Tools";
            POSToolsUtilitiesDir = POSToolsDir + "\\Utilities";
            POSToolsPromptsDir = POSToolsUtilitiesDir + "\\PromptFileGenerator";

            // No separator is added here, so this resolves to targetDir's AutomationJob.log only
            // because targetDir ends with a backslash.
            logFile = targetDir+ "AutomationJob.log";
            try
            {
                log.Info("Deleting folder structure");
                // The folders are cleared before the run as well as after it, so leftovers from an
                // earlier run are removed. A failure here ends the process inside
                // DeleteFolderStructure.
                DeleteFolderStructure(targetDir);
                log.Info("Creating folder structure");
                CreateFolderStructure();
                // Must run before the checkout below, because QuoteArgument would throw on a null
                // SVNURL, UserName or Password.
                GetConfigValues(targetDir);

                //pull svn code for POS_Tools
                log.Info("Pulling SVN code for POS_Tools");
                // Each value is quoted, so a URL, path or password containing spaces stays a
                // single argument to svn.
                string arguments = " checkout " + QuoteArgument(SVNURL) + " " + QuoteArgument(POSToolsPromptsDir) + "  --username " + QuoteArgument(UserName) + " --password " + QuoteArgument(Password);
                ExecuteBatFile("svn.exe", POSToolsPromptsDir,arguments);
                

                //pull git code for projects
                log.Info("Pulling GIT code for projects");
                // The batch file gets the user name and password as two unquoted arguments, each
                // preceded by a space.
                ExecuteBatFile("PullGITCode.bat", targetDir," "+UserName+" "+Password);
               
                
                //Update Test1_Config.txt file with IPAddress=localhost
                log.Info("Updating Test1_Config.txt file with IPAddress=localhost");
                // Runs after the git pull, because the file it edits lives inside the pulled tree.
                UpdateSytaVioAutomationTestConfigFile(targetDir);

                // copy Dev_Parms.txt file
                Thread.Sleep(10000);
                // A missing source or destination only logs a warning, and the job continues
                // without the copy.
                CopyDevParmsFile(targetDir);

                //Build SytaVio
                log.Info("Building SytaVio project");
                ExecuteBatFile("Build_SytaVio.bat", targetDir);
                
                //Build HeartSIP
                log.Info("Building HeartSIP Mirage project");
                // The build batch file receives the single argument 1.
                ExecuteBatFile("Build_HeartSIPMirage.bat", targetDir,"1");
                
                //Run Mirage
                log.Info("Running Mirage");
                // This returns as soon as the process has started. A 30 s wait follows before the
                // suite runs against it.
                RunMirage(targetDir);
                Thread.Sleep(30000);

                //Run SytaVio 
                log.Info("Running SytaVio Automation");
                // This blocks until the suite's batch file exits. A non-zero exit code throws, so
                // no results are parsed or mailed.
                ExecuteBatFile("Run_SytaVio.bat", targetDir);
               
                log.Info("SytaVio Automation Done");

                //Parse Result Folder
                log.Info("Parsing Automation Results folder");
                // Adds one tuple to testcaseCountList for each result subfolder. SendEmail must
                // run after this, or its mail reports that there were no results.
                ParseAutomationResultsFolder(targetDir);

                // Copy Log File
                log.Info("Uploading SytaVio Automation Test Results and AutomationJob log");
                // The log is copied before mailing. Lines logged after this copy are not in the
                // attached copy.
                CopyAutomationJobLog(targetDir,workingDir);
                // Zip and Send results
                ZipAndUploadTestResults(targetDir);

            }
            catch (Exception e)
            {
                // Setting ExitCode, instead of calling Environment.Exit, lets the finally block
                // below still run.
                log.Error("Exception Occurred :" + e.Message +","+e.StackTrace.ToString());
                Environment.ExitCode = 1;
            }
            finally
            {
                // mirageProc stays null unless RunMirage was reached, so an early failure skips
                // the shutdown. Kill is skipped if the simulator has already exited, where it
                // would throw and skip the final cleanup.
                if (mirageProc != null)
                {
                    // The remaining steps are ordered for a reason: Kill only requests
                    // termination, WaitForExit then blocks until the process is gone, and only
                    // after that can ExitCode be read.
                    log.Info("Closing Mirage");
                    if (!mirageProc.HasExited)
                    {
                        mirageProc.Kill();
                    }
                    mirageProc.WaitForExit();
                    Int32 exitCode = mirageProc.ExitCode;
                    log.Info("Exit code:" + exitCode);
                }

                // Delete Folders
                Thread.Sleep(20000);
                // This also takes at least 20 s of its own waits. If the deletion fails,
                // DeleteFolderStructure ends the process with exit code 1.
                DeleteFolderStructure(targetDir);
                
            }
        }

        /// <summary>
        /// Wraps the value in double quotes and escapes any embedded quote with a backslash, so
        /// ab"c becomes "ab\"c". A null value throws NullReferenceException.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            return "\"" + value.Replace("\"", "\\\"") + "\"";
        }

        /// <summary>
        /// Removes the known checkout folders, and then the whole GIT folder. It waits 10 s before
        /// POS_Libs and again before SytaVio, so it always takes at least 20 s.
        /// </summary>
        private static void DeleteFolderStructure(string targetDir)
        {
            // Each repository's .git\objects\pack files are made writable and deleted before the
            // recursive delete, because git usually marks pack files read-only and a recursive
            // delete would fail on them.
            try
            {
                string gitObjectString = @"\.git\objects\pack";
                string releaseDirString = @"\bin\Release\x86";
                Thread.Sleep(10000);
                if (Directory.Exists(POSLibsDir+@"\POSLibs"))
                {
                    log.Debug("Deleting POS_Libs folder");
                    if (Directory.Exists(POSLibsDir + @"\POSLibs" + gitObjectString))
                    {
                        foreach (var file in Directory.GetFiles(POSLibsDir + @"\POSLibs" + gitObjectString))
                        {
                            File.SetAttributes(file, FileAttributes.Normal);
                            File.Delete(file);
                        }
                    }
                    Directory.Delete(POSLibsDir + @"\POSLibs", true);
                }

                Thread.Sleep(10000);

                if (Directory.Exists(POSAppsDir+ @"\SytaVio"))
                {
                    log.Debug("Deleting SytaVio folder");
                    if (Directory.Exists(POSAppsDir + @"\SytaVio" + gitObjectString))
                    {
                        foreach (var file in Directory.GetFiles(POSAppsDir + @"\SytaVio" + gitObjectString))
                        {
                            File.SetAttributes(file, FileAttributes.Normal);
                            File.Delete(file);
                        }
                    }
                    // WinDivert64.sys is moved out to targetDir before the SytaVio tree is
                    // deleted. The driver file can still be locked by a loaded driver, so it is
                    // parked outside the tree rather than deleted with it.
                    if (Directory.Exists(POSAppsDir + @"\SytaVio" + releaseDirString) && File.Exists(POSAppsDir + @"\SytaVio" + releaseDirString + @"\WinDivert64.sys"))
                    {
                        // If the old parked copy in targetDir cannot be deleted, the catch deletes
                        // the source file instead. The Exists check below then skips the Move,
                        // which would otherwise throw because the destination already exists.
                        string fileSource = POSAppsDir + @"\SytaVio" + releaseDirString + @"\WinDivert64.sys";
                        try
                        {
                            if (File.Exists(targetDir + @"\WinDivert64.sys"))
                            {
                                log.Debug("Trying to delete WinDivert64.sys file from: " + targetDir + @"\WinDivert64.sys");
                                File.Delete(targetDir + @"\WinDivert64.sys");
                                log.Debug("Deleted WinDivert64.sys file from: " + targetDir + @"\WinDivert64.sys");
                            }
                        }
                        catch (Exception)
                        {
                            log.Warn("Unable to delete WinDivert64.sys file from: " + targetDir + @"\WinDivert64.sys");
                            File.Delete(POSAppsDir + @"\SytaVio" + releaseDirString + @"\WinDivert64.sys");
                            log.Debug("Deleted WinDivert64.sys file from: " + POSAppsDir + @"\SytaVio" + releaseDirString + @"\WinDivert64.sys");
                        }

                        if (File.Exists(POSAppsDir + @"\SytaVio" + releaseDirString + @"\WinDivert64.sys"))
                        {
                            File.Move(fileSource, targetDir + @"\WinDivert64.sys");
                        }
                    }
                    Directory.Delete(POSAppsDir + @"\SytaVio", true);
                }


                if (Directory.Exists(POSAppsDir+ @"\HeartSIP"))
                {
                    log.Debug("Deleting HeartSIP folder");
                    if (Directory.Exists(POSAppsDir + @"\HeartSIP" + gitObjectString))
                    {
                        foreach (var file in Directory.GetFiles(POSAppsDir + @"\HeartSIP" + gitObjectString))
                        {
                            File.SetAttributes(file, FileAttributes.Normal);
                            File.Delete(file);
                        }
                    }
                    Directory.Delete(POSAppsDir + @"\HeartSIP", true);
                }
                if (Directory.Exists(POSAppsDir+ @"\Mirage"))
                {
                    log.Debug("Deleting Mirage folder");
                    if (Directory.Exists(POSAppsDir + @"\Mirage" + gitObjectString))
                    {
                        foreach (var file in Directory.GetFiles(POSAppsDir + @"\Mirage" + gitObjectString))
                        {
                            File.SetAttributes(file, FileAttributes.Normal);
                            File.Delete(file);
                        }
                    }
                    Directory.Delete(POSAppsDir + @"\Mirage", true);
                }

                // delete POS_Tools
                if (Directory.Exists(POSToolsUtilitiesDir + @"\PromptFileGenerator"))
                {
                    log.Debug("Deleting PromptFileGenerator folder");
                    // SVN keeps read-only copies in the subfolders of .svn\pristine. Only files
                    // one level below pristine are made writable before the recursive delete.
                    string pristineFolder = @"\.svn\pristine";

                    if (Directory.Exists(POSToolsUtilitiesDir + @"\PromptFileGenerator" + pristineFolder))
                    {
                        var pristineDirs = Directory.GetDirectories(POSToolsUtilitiesDir + @"\PromptFileGenerator" + pristineFolder);
                        foreach (var pristineDir in pristineDirs)
                        {
                            foreach (var svnFile in Directory.GetFiles(pristineDir))
                            {
                                File.SetAttributes(svnFile,FileAttributes.Normal);
                                File.Delete(svnFile);
                            }
                        }
                    }
                    Directory.Delete(POSToolsUtilitiesDir + @"\PromptFileGenerator", true);

                }


                // Delete GIT
                if (Directory.Exists(gitDir))
                {
                    log.Debug("Deleting GIT folder and sub folders");

                    // This removes everything under GIT, including the emptied POS_Tools and
                    // Utilities folders and anything not listed above.
                    Directory.Delete(gitDir, true);
                }

            }
            catch (Exception ex)
            {
                // Any failure at any stage stops the process immediately with exit code 1. When
                // this runs from Main's finally block, nothing after it runs.
                log.Error("Error Deleting folders: " + ex.Message);
                Environment.Exit(1);

            }
        }

        /// <summary>
        /// Each folder is created only if it is missing, so calling this twice is harmless. The
        /// PromptFileGenerator folder must exist before the svn checkout into it, which is why this
        /// runs before the checkout.
        /// </summary>
        private static void CreateFolderStructure()
        {
            // Create GIT
            if (!Directory.Exists(gitDir))
            {
                log.Debug("Creating GIT folder");
                Directory.CreateDirectory(gitDir);
            }

            // Create POS_APPS
            if (!Directory.Exists(POSAppsDir))
            {
                log.Debug("Creating POS_Apps folder");
                Directory.CreateDirectory(POSAppsDir);
            }

            // Create POS_Libs
            if (!Directory.Exists(POSLibsDir))
            {
                log.Debug("Creating POS_Libs folder");
                Directory.CreateDirectory(POSLibsDir);
            }


            //Create POS_Tools
            if (!Directory.Exists(POSToolsDir))
            {
                log.Debug("Creating POS_Tools folder");
                Directory.CreateDirectory(POSToolsDir);
            }
            //Create Utilities
            if (!Directory.Exists(POSToolsUtilitiesDir))
            {
                log.Debug("Creating Utilities folder");
                Directory.CreateDirectory(POSToolsUtilitiesDir);
            }

            //Create PromptFileGenerator
            if (!Directory.Exists(POSToolsPromptsDir))
            {
                log.Debug("Creating PromptFileGenerator folder");
                Directory.CreateDirectory(POSToolsPromptsDir);
            }

        }

        /// <summary>
        /// Runs a program or batch file in workingDir and blocks until it exits. Any non-zero exit
        /// code counts as failure.
        /// </summary>
        private static void ExecuteBatFile(string fileName, string workingDir, string arguments = null)
        {
            try
            {
                // If arguments is null, no arguments are passed at all.
                ProcessStartInfo psi = new ProcessStartInfo(fileName);
                if (arguments != null)
                {
                    psi.Arguments = arguments;
                }
                psi.WorkingDirectory = workingDir;
                psi.FileName = fileName;
                psi.CreateNoWindow = false;
                psi.WindowStyle = ProcessWindowStyle.Normal;

                using (Process batchFileRunner = Process.Start(psi))
                {
                    batchFileRunner.WaitForExit();
                    log.Info("Process Exit Code:" + batchFileRunner.ExitCode);
                    // A non-zero exit code is turned into an exception. Start failures, such as a
                    // missing file, also land in the catch below.
                    if(batchFileRunner.ExitCode != 0)
                    {
                        throw new Exception(fileName + " failed to execute");
                    }

                }
            }
            catch (Exception ex)
            {
                log.Error("Exception Occurred : " + ex.Message + " " + ex.StackTrace.ToString());
                // The rethrow keeps only the message. Callers see a plain Exception without the
                // original type or stack, which is already logged here.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Starts the simulator executable from the built tree, using the executable's own folder
        /// as the working directory. It does not wait for the process. The Process object is stored
        /// in mirageProc so Main can stop it later.
        /// </summary>
        private static void RunMirage(string currentDir)
        {
            string filePath = currentDir + @"\GIT\POS_Apps\Mirage\Software\bld\pos\Mirage.exe";
            mirageProc = Process.Start(new ProcessStartInfo
            {
                WorkingDirectory = Convert.ToString(Directory.GetParent(filePath)),
                FileName = filePath,
                WindowStyle = ProcessWindowStyle.Normal

            });
        }

        private static void ZipAndUploadTestResults(string targetDir)
        {
            string zipStartDirectory = targetDir + @"\GIT\POS_Apps\SytaVio\Automation\Automation_Results";
            // The zip goes to targetDir, outside the GIT tree, so it survives the final delete. A
            // per-second timestamp keeps the name distinct between runs, which matters because
            // CreateFromDirectory throws if the file already exists.
            string zipDestinationFile = targetDir + @"\" + @"Automation_Results_" + DateTime.Now.ToString("MMddyyyy_HHmmss") + ".zip";
            log.Debug("Automation Results Zip file: " + zipDestinationFile);

            if (!Directory.Exists(zipStartDirectory))
            {
                // Reaching this sends the job into Main's catch, and no mail is sent.
                throw new Exception("Automation_Results folder does not exist, hence unable to create zip file");
            }

            ZipFile.CreateFromDirectory(zipStartDirectory, zipDestinationFile);
            SendEmail(zipDestinationFile);
        }

        /// <summary>
        /// Builds an HTML mail that contains one block per tuple in testcaseCountList, attaches the
        /// results zip and, if present, the job log, and sends it to Email. Only SmtpException is
        /// caught and rewrapped. Any other exception propagates unchanged.
        /// </summary>
        private static void SendEmail(string filename)
        {
            try
            {
                System.Net.Mime.ContentType resultsContentType = new ContentType("application/zip");

                // Sends with the process account's Windows credentials where the runtime has them
                // (Mono has none). A missing SMTPServer setting throws NullReferenceException,
                // which is not caught here. Disposing the message releases its attachments' files.
                using (Attachment resultsData = new Attachment(filename, resultsContentType))
                using (SmtpClient client = new SmtpClient(ConfigurationManager.AppSettings["SMTPServer"].ToString()))
                {
                    client.UseDefaultCredentials = Type.GetType("Mono.Runtime") == null;
                    MailAddress from = new MailAddress("HeartSIPAutomation@corp.example", "HeartSIPAutomation");
                    MailAddress sendTo = new MailAddress(Email);
                    using (MailMessage message = new MailMessage(from, sendTo))
                    {
                        message.Subject = "HeartSIP Automation Results";
                        message.SubjectEncoding = System.Text.Encoding.UTF8;
                        message.BodyEncoding = System.Text.Encoding.UTF8;
                        message.IsBodyHtml = true;

                        string body = @"<html>
                      <body>
                      <p>HeartSIP Automation Job completed Successfully.</p>
                      <p><b><u>Automation Results:</u></b><br><br></p>";

                        // An empty list, which is the case when ParseAutomationResultsFolder found
                        // no subfolders, produces a single line saying no results were generated.
                        if (testcaseCountList != null && testcaseCountList.Count() > 0)
                        {
                            foreach (var tuple in testcaseCountList)
                            {
                                log.Debug(tuple.Item1);
                                log.Debug("Automation Completion time: " + tuple.Item2);
                                log.Debug("FolderName: " + tuple.Item3);
                                log.Debug("Total Testcases Executed: " + tuple.Item4);
                                log.Debug("Total Testcases Passed: " + tuple.Item5);
                                log.Debug("Total Testcases Failed: " + tuple.Item6);
                                log.Debug("Total Testcases Response Missed: " + tuple.Item7);

                                // Every count appears exactly as parsed. A file that was missing
                                // or a line that could not be parsed shows up as 0, and a missing
                                // name or time shows up empty.
                                body=body+ "<p><b><u>" + tuple.Item1 + "</u></b></br>" + "<p>Automation Completion time:  " + tuple.Item2 + " </br>"
                                    + "<p>FolderName:  " + tuple.Item3 + " </br>"
                                    + "<p>Total Testcases Executed:  " + tuple.Item4 + " </br>"
                                    + "<p>Total Testcases Passed:  " + tuple.Item5 + " </br>"
                                    + "<p>Total Testcases Failed:  " + tuple.Item6 + " </br>"
                                    + "<p>Total Testcases Response Missed:  " + tuple.Item7 + " </br></br></p>";


                            }
                        }
                        else
                        {
                            body = body + "<p>SytaVio Automation did not generate any results<\\br></p>";
                        }
                        body = body + "<p></br></p>"
                                    + "<p>Regards,<br>Automation Job</br></p>" +
                                 @"
                      </ body >
                      </ html >
                     ";
                        message.Body = body;
                        message.Attachments.Add(resultsData);

                        // logFile is targetDir's AutomationJob.log, which CopyAutomationJobLog placed
                        // there.
                        if (logFile != null && File.Exists(logFile))
                        {
                            // The log is attached with a text/html content type.
                            System.Net.Mime.ContentType logContentType = new ContentType("text/html");
                            Attachment logData = new Attachment(logFile, logContentType);
                            message.Attachments.Add(logData);
                        }

                        client.Send(message);
                    }


                }
            }
            catch (SmtpException smtpEx)
            {
                log.Info("SmtpException has occured: " + smtpEx.Message );
                throw new Exception("SmtpException has occured: " + smtpEx.Message);
            }
        }

        /// <summary>
        /// Reads the suite's test config from the pulled tree and replaces one fixed IPAddress=
        /// entry with IPAddress=localhost, so the tests point at this machine. Text that does not
        /// match that exact entry is left unchanged. If the file is missing, nothing happens.
        /// </summary>
        private static void UpdateSytaVioAutomationTestConfigFile(string targetDir)
        {
            string dataFile = targetDir + @"\GIT\POS_Apps\SytaVio\Automation\Test1_Config.txt";

            if (File.Exists(dataFile))
            {
                string text = File.ReadAllText(dataFile);
                text = text.Replace("IPAddress=10.18.26.62", "IPAddress=localhost");
                File.WriteAllText(dataFile, text);
            }
        }

        /// <summary>
        /// Treats each subfolder of the results folder as one run. It reads counts and a completion
        /// time from the TransactionResults.txt file and the input file name from the Log.txt file,
        /// then adds one tuple per subfolder. Exceptions are rewrapped with only their message.
        /// </summary>
        private static void ParseAutomationResultsFolder(string targetDir)
        {
            try
            {
                string POSAppAutomationResultsDir = targetDir + @"\GIT\POS_Apps\SytaVio\Automation\Automation_Results";

                if (Directory.Exists(POSAppAutomationResultsDir))
                {
                    string[] automationResultsSubDir = Directory.GetDirectories(POSAppAutomationResultsDir);
                    if (automationResultsSubDir.Length > 0)
                    {
                        foreach (string resultDir in automationResultsSubDir)
                        {
                            string folderName = Path.GetFileName(resultDir);

                            string fileInputName = null;
                            int totalTestCasesExecuted = 0;
                            int totalTestCasesPassed = 0;
                            int totalTestCasesFailed = 0;
                            int totalTestCasesRespMissed = 0;
                            string completionTime = null;

                            // Files are matched by a substring of their full path. A path that
                            // matches TransactionResults.txt is never also checked for Log.txt.
                            foreach (string file in Directory.GetFiles(resultDir))
                            {
                                if (file.Contains("TransactionResults.txt"))
                                {
                                    // FileShare.ReadWrite lets the file be read even if another
                                    // process still has it open for writing.
                                    using (FileStream fs = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                                    using (BufferedStream bs = new BufferedStream(fs))
                                    using (StreamReader sr = new StreamReader(bs))
                                    {
                                        string line;
                                        while ((line = sr.ReadLine()) != null)
                                        {
                                            if (line.Contains("TOTAL TESTCASES EXECUTED:"))
                                            {

                                                // The value is the text after the first colon. For
                                                // example, TOTAL TESTCASES PASSED: 42 gives 42. A
                                                // failed TryParse leaves 0, and if a label appears
                                                // more than once, the last line wins.
                                                int.TryParse(line.Substring(line.IndexOf(":") + 1).Trim(), out totalTestCasesExecuted);
                                            }

                                            else if (line.Contains("TOTAL TESTCASES PASSED:"))
                                            {
                                                int.TryParse(line.Substring(line.IndexOf(":") + 1).Trim(), out totalTestCasesPassed);
                                            }

                                            else if (line.Contains("TOTAL TESTCASES FAILED:"))
                                            {
                                                int.TryParse(line.Substring(line.IndexOf(":") + 1).Trim(), out totalTestCasesFailed);
                                            }

                                            else if (line.Contains("TOTAL TESTCASES RESPONSE MISSED:"))
                                            {
                                                int.TryParse(line.Substring(line.IndexOf(":") + 1).Trim(), out totalTestCasesRespMissed);
                                            }

                                            else if (line.Contains("AUTOMATION COMPLETED AT:"))
                                            {
                                                // Only the first colon is used as the split point,
                                                // so a time such as 10:15:30 after the label is kept
                                                // whole.
                                                completionTime = line.Substring(line.IndexOf(":") + 1).Trim();
                                            }

                                        }
                                    }

                                }

                                else if (file.Contains("Log.txt"))
                                {
                                    using (FileStream fs = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                                    using (BufferedStream bs = new BufferedStream(fs))
                                    using (StreamReader sr = new StreamReader(bs))
                                    {
                                        string line;
                                        while ((line = sr.ReadLine()) != null)
                                        {
                                            if (line.Contains(":Automation Input file name:"))
                                            {
                                                // The value is everything after the line's first
                                                // colon, which comes at or before the label.
                                                fileInputName = line.Substring(line.IndexOf(":") + 1).Trim();
                                            }
                                        }
                                    }
                                }
                            }


                            // A subfolder without the expected files still adds a tuple, with null
                            // name and time and all counts at 0.
                            Tuple<string, string,string, int, int, int, int> testcasesTuple = Tuple.Create(fileInputName, completionTime,folderName,
                               totalTestCasesExecuted, totalTestCasesPassed, totalTestCasesFailed, totalTestCasesRespMissed);

                            testcaseCountList.Add(testcasesTuple);
                        }
                    }

                }


            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

     

        /// <summary>
        /// Copies DEV_PARMS.TXT from targetDir into the pulled project's resource folder,
        /// overwriting any copy already there. The source path relies on targetDir's trailing
        /// separator.
        /// </summary>
        private static void CopyDevParmsFile(string targetDir)
        {
            string destDir = targetDir+@"\GIT\POS_Apps\HeartSIP\Software\res\Ingenico\iSC250";
            if (Directory.Exists(destDir) && File.Exists(targetDir + @"DEV_PARMS.TXT"))
            {
                log.Info("Copying Dev_Parms file");
                File.Copy(targetDir + @"DEV_PARMS.TXT", destDir + @"\DEV_PARMS.TXT", true);
            }
            else
            { 
                log.Warn("DEV_PARMS.txt file not found hence unable to copy to HeartSIP project");
            }
        }

        /// <summary>
        /// Copies AutomationJob.log from the working directory to targetDir, overwriting any
        /// earlier copy. That target path is the same one held in logFile, which SendEmail
        /// attaches. If the source is missing, it only logs a warning.
        /// </summary>
        private static void CopyAutomationJobLog(string targetDir, string currentDir)
        {
            if (Directory.Exists(currentDir) && File.Exists(currentDir + "\\AutomationJob.log"))
            {
                log.Debug("Copy AutomationJoblog file");
                File.Copy(currentDir + "\\AutomationJob.log", targetDir  + "\\AutomationJob.log", true);
            }
            else
            {
                log.Warn("AutomationJob.log file not found hence unable to copy");
            }
        }

        /// <summary>
        /// Reads targetDir's AutomationProject\Config.txt as Key=Value lines into the credential
        /// and email fields. Any problem is rethrown as a single Error with Config File exception.
        /// </summary>
        private static void GetConfigValues(string targetDir)
        {
            try
            {
                string configFile = targetDir+@"\AutomationProject\Config.txt";
                if (!File.Exists(configFile))
                {
                    throw new Exception("Config file does not exist");
                }
                // Splitting at the first '=' only lets values contain '='. For example,
                // Password=a=b gives the value a=b. A line without '=', including a blank line,
                // throws when split[1] is read, and this happens lazily during ToDictionary below.
                var lines = from line in File.ReadAllLines(configFile)
                            let split = line.Split(new[] { '=' }, 2)
                            select new { Key = split[0], Value = split[1] };

                // A duplicate key throws ArgumentException. Key matching is case-sensitive, so
                // username would not fill UserName.
                var configValues = lines.ToDictionary(
                    line => line.Key,
                    line => line.Value);

                if (configValues.ContainsKey("UserName"))
                {
                    UserName = configValues["UserName"];
                }

                if (configValues.ContainsKey("Password"))
                {
                    Password = configValues["Password"];
                }

                if (configValues.ContainsKey("SVNURL"))
                {
                    SVNURL = configValues["SVNURL"];
                }

                if (configValues.ContainsKey("Email"))
                {
                    Email = configValues["Email"];
                }

                // These three values are required. Keys that are present but empty pass this
                // check, because their values are empty strings and not null.
                if (UserName == null || Password == null || SVNURL == null)
                {
                    throw new Exception("Missing Fields in Config file");
                }

                if (Email == null || Email == "")
                {
                    // The fallback address is the Windows account name at a fixed mail domain.
                    Email = Environment.UserName + "@corp.example";
                    log.Warn("Email not provided in Config File, Hence using default account email: " + Email);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error with Config File: " + ex.Message);
            }

        }
    }


}
