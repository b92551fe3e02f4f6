using System.Configuration;
using System.IO;

namespace SytaVio
{
    /// <summary>
    /// The SytaVio tool as its panels see it: where its automation config file is, and the
    /// parameters read from it.
    /// </summary>
    public class SytaVio
    {
        /// <summary>
        /// The automation config file, <ItemsPath>\Automation\Test1_Config.txt; the nightly job
        /// patches the same file.
        /// </summary>
        public string AutomationConfigFile = ConfigurationManager.AppSettings["ItemsPath"] + @"\Automation\Test1_Config.txt";
        public ConfigParameters configParameters;

        public SytaVio()
        {
            configParameters = new ConfigParameters(AutomationConfigFile);
        }
    }

    /// <summary>
    /// The Name=Value lines of the automation config file that the tool uses.
    /// </summary>
    public class ConfigParameters
    {
        public string PorticoSessionKey;

        public ConfigParameters(string configFile)
        {
            foreach (string line in File.ReadAllLines(configFile))
            {
                if (line.StartsWith("PorticoSessionKey="))
                {
                    PorticoSessionKey = line.Substring("PorticoSessionKey=".Length).Trim();
                }
            }
        }
    }
}
