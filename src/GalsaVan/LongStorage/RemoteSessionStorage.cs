using System.Security.Cryptography;

namespace GalsaVan.LongStorage
{
    /// <summary>
    /// The key of this computer's remote session: made at random on the first start and kept.
    /// </summary>
    public static class RemoteSessionStorage
    {
        public static string RemoteSessionKey { get; private set; } = "";

        /// <summary>
        /// The sign-in link that carries the key; the QR page shows it and Telegram sign-in opens it.
        /// </summary>
        public static string RemoteSessionLink => "https://auth.company.example/InventorCrmSessionToken.php?key=" + RemoteSessionKey;

        static string keyFile => Path.Combine(SettingsService.dataFolder, "remote_session_key.txt");

        public static void setup()
        {
            RemoteSessionKey = File.Exists(keyFile) ? File.ReadAllText(keyFile).Trim() : "";
            if (RemoteSessionKey.Length != 0) return;
            RemoteSessionKey = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
            Directory.CreateDirectory(SettingsService.dataFolder);
            File.WriteAllText(keyFile, RemoteSessionKey);
        }
    }
}
