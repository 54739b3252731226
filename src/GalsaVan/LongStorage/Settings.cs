namespace GalsaVan.LongStorage
{
    /// <summary>
    /// The program's settings; SettingsService reads and writes them.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// The local path of the page shown when the program closed; null on a first start.
        /// </summary>
        public static readonly SuperVar2<string?> lastTabUri = new();

        /// <summary>
        /// The gRPC server's address; null means the program's own default.
        /// </summary>
        public static string? ipAddress;

        public static readonly SuperVar2<string?> userName = new();

        /// <summary>
        /// Seconds after which another computer's report counts as gone.
        /// </summary>
        public static readonly SuperVar2<int?> timeoutOtherComputerDisconnected = new();

        /// <summary>
        /// The REST server's address; null keeps CalbetoComHttpsClient's own.
        /// </summary>
        public static string? restApiAddress;

        /// <summary>
        /// The port ListenerLocalPort listens on at 127.0.0.1.
        /// </summary>
        public static int localListenerPort;
    }
}
