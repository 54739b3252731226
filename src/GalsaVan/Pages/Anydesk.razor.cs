/*
 * Sends Anydesk connection data as tab-separated text to a gRPC save call and shows the result
 * message it returns in a Windows Forms message box. One method sends only a header row, and the
 * other reads text from the Windows clipboard and sends it unchanged.
 */
using System;
using Grpc.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using GalsaVan.GrpcNamespace;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace GalsaVan.Pages
{
    public partial class Anydesk : ComponentBase
    {
        System.Threading.Timer timer;
        ErrorDiv errorDiv;
        public async Task clearAnydeskTable()
        {
            GrpcServiceCalbetoInventor.AnydeskDataTextRequest request = new();
            // Four tab-separated column names with no data rows follow them.
            request.AnydeskDataTextRequest_ = "AnydeskId\tIpAddress\tAnydeskPassword\tDescription";
            System.Windows.Forms.MessageBox.Show((await MyGrpcClient.client.AnydeskDataTextSaveAsync(request)).ResultMessage);
        }
        public async Task parseClipboardTable()
        {
            string clipboardText = "";
            // The clipboard is read inside InvokeAsync, so the closure fills clipboardText before
            // the gRPC request is built. If there is no text, the exception stops the method and
            // nothing is sent.
            await InvokeAsync(() =>
            {
                if (!Clipboard.ContainsText()) throw new Exception($"Буфер обмена пуст и не содержит текста скопированного из Google таблиц с данными об Anydesk подключениях.");
                //Другие варианты доступа к буферу обмена https://sqlitecsharp.ru/article/read-write-to-clipboard-in-windows-forms/
                clipboardText = Clipboard.GetText();
            });
            GrpcServiceCalbetoInventor.AnydeskDataTextRequest request = new GrpcServiceCalbetoInventor.AnydeskDataTextRequest();
            request.AnydeskDataTextRequest_ = clipboardText;
            MessageBox.Show((await MyGrpcClient.client.AnydeskDataTextSaveAsync(request)).ResultMessage);
        }
        public void Dispose() { timer?.Dispose(); }
        static void OnDataStreamReceived()
        {
        }
    }
}
