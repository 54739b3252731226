using System.Text.Json;

namespace GalsaVan.LongStorage
{
    /// <summary>
    /// Keeps Settings in settings.txt in the program's data folder.
    /// </summary>
    public static class SettingsService
    {
        public static string dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Calbeto", "CalbetoInventorCrm");

        static string settingsFile => Path.Combine(dataFolder, "settings.txt");

        class StoredSettings
        {
            public string? lastTabUri { get; set; }
            public string? ipAddress { get; set; }
            public string? userName { get; set; }
            public int? timeoutOtherComputerDisconnected { get; set; }
            public string? restApiAddress { get; set; }
            public int? localListenerPort { get; set; }
        }

        /// <summary>
        /// Reads settings.txt; a missing file or value takes its default, and a damaged file
        /// gives the defaults with a line on the output.
        /// </summary>
        public static void setup()
        {
            StoredSettings? stored = null;
            try
            {
                if (File.Exists(settingsFile))
                    stored = JsonSerializer.Deserialize<StoredSettings>(File.ReadAllText(settingsFile));
            }
            catch (Exception e)
            {
                Console.WriteLine($"Файл настроек «{settingsFile}» повреждён, взяты настройки по умолчанию: {e.Message}");
            }
            stored ??= new StoredSettings();
            Settings.lastTabUri.Value = stored.lastTabUri;
            Settings.ipAddress = stored.ipAddress;
            Settings.userName.Value = stored.userName ?? Environment.UserName;
            Settings.timeoutOtherComputerDisconnected.Value = stored.timeoutOtherComputerDisconnected ?? 60;
            Settings.restApiAddress = stored.restApiAddress;
            Settings.localListenerPort = stored.localListenerPort ?? 5081;
        }

        public static void writeToHdd()
        {
            var stored = new StoredSettings
            {
                lastTabUri = Settings.lastTabUri.Value,
                ipAddress = Settings.ipAddress,
                userName = Settings.userName.Value,
                timeoutOtherComputerDisconnected = Settings.timeoutOtherComputerDisconnected.Value,
                restApiAddress = Settings.restApiAddress,
                localListenerPort = Settings.localListenerPort,
            };
            Directory.CreateDirectory(dataFolder);
            File.WriteAllText(settingsFile, JsonSerializer.Serialize(stored, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
