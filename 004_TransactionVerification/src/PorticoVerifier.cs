using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace TransactionVerification
{
    /// <summary>
    /// Client of the Portico payment gateway at the address that the automation config file's
    /// PorticoURL= line names.
    /// </summary>
    public class PorticoVerifier
    {
        /// <summary>The session key that the gateway calls act on.</summary>
        public static string sessionPK;

        private readonly string porticoUrl;

        public PorticoVerifier(string automationConfigFile)
        {
            porticoUrl = File.ReadAllLines(automationConfigFile).First(l => l.StartsWith("PorticoURL=")).Substring("PorticoURL=".Length).Trim().TrimEnd('/');
        }

        /// <summary>
        /// true asks the gateway to hold back its responses for sessionPK; false deletes that
        /// session key, which restores the normal timeout. True only when the gateway confirms.
        /// </summary>
        public async Task<bool> DisablePorticoResponseAsync(bool disable)
        {
            string uri = porticoUrl + "/sessionkeys/" + Uri.EscapeDataString(sessionPK ?? "");
            try
            {
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) })
                using (HttpResponseMessage response = disable ? await client.PutAsync(uri, new StringContent("")) : await client.DeleteAsync(uri))
                {
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException)
            {
                return false;
            }
        }
    }
}
