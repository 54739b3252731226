/*
 * Page that shows the remote session link as a centered QR code sized to 80% of the smaller
 * viewport side. On initialization the link is encoded with error-correction level Q and drawn at
 * 20 pixels per module. The image is saved as PNG and embedded in the img src as a base64 data
 * URI.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using QRCoder;
using GalsaVan.LongStorage;
using System.Drawing;
using System.Drawing.Imaging;

namespace GalsaVan.Pages;

[Route("/qr_code_remote_access")]
public class QrCodeRemoteAccess : ComponentBase
{
    [Parameter]
    public string Url { get; set; }

    private string QrCodeImage { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", "width: 80vmin; height: 80vmin; position:fixed;left:calc(50vw - 40vmin);top:calc(50vh - 40vmin);1background:red");
        builder.OpenElement(2, "img");
        builder.AddAttribute(3, "src", QrCodeImage);
        builder.AddAttribute(4, "alt", "QR Code");
        builder.AddAttribute(5, "style", "width:100%;height:100%;");
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        if (!string.IsNullOrEmpty(Url))
        {
            GenerateQrCode();
        }

        // Any Url passed as a parameter is overwritten here and the image is regenerated, so the
        // stored remote session link is always what is displayed.
        Url = RemoteSessionStorage.RemoteSessionLink;
        GenerateQrCode();
    }

    private void GenerateQrCode()
    {

        using var qrGenerator = new QRCodeGenerator();
        using var qrCodeData = qrGenerator.CreateQrCode(Url, QRCodeGenerator.ECCLevel.Q);
        using var qrCode = new QRCode(qrCodeData);
        using Bitmap bitmap = qrCode.GetGraphic(20);

        QrCodeImage = $"data:image/png;base64,{Convert.ToBase64String(BitmapToBytes(bitmap))}";
    }

    /// <summary>
    /// Writes the bitmap as PNG into a memory stream and returns the bytes.
    /// </summary>
    private byte[] BitmapToBytes(Bitmap bitmap)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            bitmap.Save(stream, ImageFormat.Png);
            return stream.ToArray();
        }
    }
}
