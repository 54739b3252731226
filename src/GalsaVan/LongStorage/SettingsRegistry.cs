using System.Text.Json;

namespace GalsaVan.LongStorage
{
    /// <summary>
    /// A key-value store kept in registry.json beside settings.txt.
    /// </summary>
    public static class SettingsRegistry
    {
        static Dictionary<string, string> values = new();
        static readonly SemaphoreSlim writing = new(1, 1);

        static string registryFile => Path.Combine(SettingsService.dataFolder, "registry.json");

        public static void Setup()
        {
            try
            {
                values = File.Exists(registryFile)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(registryFile)) ?? new()
                    : new();
            }
            catch (Exception e)
            {
                Console.WriteLine($"Файл «{registryFile}» повреждён, он начат заново: {e.Message}");
                values = new();
            }
        }

        /// <summary>
        /// Null for a key never set.
        /// </summary>
        public static string? Get(string key)
        {
            lock (values)
                return values.GetValueOrDefault(key);
        }

        public static async Task Set(string key, string value)
        {
            lock (values)
                values[key] = value;
            await writing.WaitAsync();
            try
            {
                string json;
                lock (values)
                    json = JsonSerializer.Serialize(values);
                Directory.CreateDirectory(SettingsService.dataFolder);
                await File.WriteAllTextAsync(registryFile, json);
            }
            finally
            {
                writing.Release();
            }
        }
    }
}
