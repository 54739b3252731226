// Stand-in for the Windows Forms members the program calls (System.Windows.Forms is Windows-only).
// Application.Run serves the form's BlazorWebView with Blazor Server; message boxes and balloon
// tips print to standard output; the clipboard is this machine's X clipboard, read with xclip.
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using Microsoft.AspNetCore.Components.WebView.WindowsForms;

namespace System.Windows.Forms
{
    public class Control
    {
        public List<Control> Controls { get; } = new();
        public string Text { get; set; } = "";
    }

    public class FormClosingEventArgs : EventArgs { }

    public class Form : Control
    {
        public event EventHandler<FormClosingEventArgs>? FormClosing;

        public bool Visible { get; private set; }

        public void Show() { Visible = true; Console.WriteLine($"[window] {Text} shown"); }

        public void Close()
        {
            FormClosing?.Invoke(this, new FormClosingEventArgs());
            Application.Exit();
        }
    }

    public static class Application
    {
        static readonly ManualResetEventSlim exited = new();

        /// <summary>Serves the form's BlazorWebView until Exit, or until the process is told to
        /// stop, which closes the form as its close box would.</summary>
        public static void Run(Form form)
        {
            var webView = form.Controls.OfType<BlazorWebView>().FirstOrDefault()
                ?? throw new InvalidOperationException("the form holds no BlazorWebView");
            var host = BlazorServerHost.Start(webView, form.GetType().Assembly);
            form.Show();
            void stop(PosixSignalContext context) { context.Cancel = true; Task.Run(form.Close); }
            using var sigint = PosixSignalRegistration.Create(PosixSignal.SIGINT, stop);
            using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, stop);
            exited.Wait();
            host.StopAsync().Wait(TimeSpan.FromSeconds(5));
        }

        public static void Exit() => exited.Set();
    }

    public enum ToolTipIcon { None, Info, Warning, Error }

    public class NotifyIcon
    {
        public string Text { get; set; } = "";
        public bool Visible { get; set; }

        public void ShowBalloonTip(int timeout, string tipTitle, string tipText, ToolTipIcon tipIcon)
            => Console.WriteLine($"[balloon {tipIcon}] {tipTitle}: {tipText}");
    }

    public enum DialogResult { None, OK }

    public static class MessageBox
    {
        public static DialogResult Show(string text)
        {
            Console.WriteLine("[message box] " + text);
            return DialogResult.OK;
        }
    }

    public static class Clipboard
    {
        /// <summary>The X clipboard's text, or null with no X display, no xclip or no text.</summary>
        static string? ReadText()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"))) return null;
            try
            {
                var info = new ProcessStartInfo("xclip", "-selection clipboard -o") { RedirectStandardOutput = true, RedirectStandardError = true };
                using var process = Process.Start(info)!;
                var text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode == 0 && text.Length > 0 ? text : null;
            }
            catch (Exception) { return null; }
        }

        public static bool ContainsText() => ReadText() != null;

        public static string GetText() => ReadText() ?? "";
    }

    public class Screen
    {
        public static Screen[] AllScreens { get; } = { new Screen() };
        public Rectangle WorkingArea { get; } = new Rectangle(0, 0, 1920, 1080);
        public static Screen FromControl(Control control) => AllScreens[0];
    }

    /// <summary>Turns a picture handed over by the Inventor stand-in (already an Image) into an Image.</summary>
    public class AxHost : Control
    {
        protected AxHost(string clsid) { }
        protected static Image? GetPictureFromIPicture(object? picture) => picture as Image;
    }
}

/// <summary>What the Windows Forms SDK generates for the program: nothing to set up here.</summary>
public static class ApplicationConfiguration
{
    public static void Initialize() { }
}
