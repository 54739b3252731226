/*
 * Sends JSON POST requests through one static HttpClient that the whole process shares. setup sets
 * its base address and default headers, and must run before the first request, because HttpClient
 * rejects BaseAddress changes once it has sent one.
 */
using System.Text;
using System.Text.Json;
using GalsaVan.LongStorage;

namespace GalsaVan.RestApi
{
    class CalbetoComHttpsClient
    {
        // Replies compressed as setup's Accept-Encoding allows are decompressed here.
        public static HttpClient sharedClient = new(new HttpClientHandler { AutomaticDecompression = System.Net.DecompressionMethods.All })
        {
            BaseAddress = new Uri(@"https://auth.crm-service.example"),
        };

        /// <summary>
        /// When Settings.restApiAddress is not null, it replaces the built-in base address. The
        /// default headers are appended, so each further call adds the Accept-Encoding and
        /// User-Agent values again.
        /// </summary>
        public static void setup()
        {
            if (Settings.restApiAddress != null)
                sharedClient.BaseAddress = new Uri(Settings.restApiAddress);
            sharedClient.DefaultRequestHeaders.Accept.Clear();
            sharedClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            sharedClient.DefaultRequestHeaders.Add("Accept-Encoding", "br; q = 1.0, gzip; q = 0.8, *; q = 0.1");
            sharedClient.DefaultRequestHeaders.Add("User-Agent", @"Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.2; WOW64; Trident/6.0)");
        }

        public static async System.Threading.Tasks.Task PostAsync()
        {
            using var jsonContent = new StringContent(JsonSerializer.Serialize(new { id = 999999999 }), Encoding.UTF8, "application/json");
            // The relative path resolves against BaseAddress, and the reply body is read and
            // discarded.
            using var response = await CalbetoComHttpsClient.sharedClient.PostAsync("vba1GetAllOpenedDocuments.json", jsonContent);
            await response.Content.ReadAsStringAsync();
        }
    }
}
