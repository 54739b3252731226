/*
 * Posts caller-built JSON strings through an injected HttpClient to baseAddress and returns the
 * raw reply text. status and requestStatusText let other code watch progress. The constructor
 * marks the object READY, whyCanNotRequest reports whether a new request may start, and doRequest
 * moves status to REQUESTING and back to READY.
 */
using System.Net.Http.Headers;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Text;
using System.Threading.Tasks;
using System;

namespace GalsaVan.RestApi
{
    public class TbrExchangeJson
    {
        private HttpClient? httpClient;
        public string? baseAddress;

        /// <summary>
        /// UNINIT is only the initial value, which the constructor replaces with READY; REQUESTING
        /// lasts while doRequest runs.
        /// </summary>
        public enum Status : byte
        {
            UNINIT,
            READY,
            REQUESTING
        };

        public Status status { get; set; } = Status.UNINIT;
        public string requestStatusText = "???";
        public string? errorCode;

        private static HttpClient sharedClient = new()
        {
            BaseAddress = new Uri(@"https://auth.crm-service.example"),
        };

        public TbrExchangeJson(HttpClient httpClient, string? baseAddress)
        {
            this.httpClient = httpClient;
            this.baseAddress = baseAddress;
            status = Status.READY;
        }

        /// <summary>
        /// Returns null when status is READY, otherwise the reason text "not ready".
        /// </summary>
        public string? whyCanNotRequest(string jsonRequest = "")
        {
            if (this.status != Status.READY) return "not ready";
            else return null;
        }

        public async Task<string> doRequest(string jsonRequest, System.Nullable<ulong> counterRequest = null)
        {
            // Status is not reset if posting or reading throws, so it stays REQUESTING and
            // whyCanNotRequest keeps returning "not ready".
            this.status = Status.REQUESTING;
            this.requestStatusText = @"Шаг 1/4. Формируем StringContent.";
            using var jsonContent = new StringContent(
                jsonRequest, 
                System.Text.Encoding.UTF8, "application/json");

            System.Threading.CancellationTokenSource timeOutToken = new CancellationTokenSource();
            requestStatusText = @"Шаг 2/4. Отправляем httpClient.PostAsync()";
            // For example, a counterRequest of 7 appends " #7" to the step-two text.
            if (counterRequest != null) requestStatusText += " #" + counterRequest;
            using HttpResponseMessage response = await httpClient.PostAsync(this.baseAddress, jsonContent, timeOutToken.Token);
            requestStatusText = @"Шаг 3/4. Парсим response.Content.ReadAsStringAsync()";
            string str = await response.Content.ReadAsStringAsync();
            requestStatusText = @"Шаг 4/4. Возвращаем данные.";
            this.status = Status.READY;
            return str;
        }
    }	
}
