using System.IO.Compression;
using System.Text.Json;

namespace GalsaVan.Version
{
    /// <summary>
    /// The program's version file (version.json beside the program) and its zip for delivery.
    /// </summary>
    public class MyAppVersion
    {
        public static string programFolder => Path.GetDirectoryName(typeof(MyAppVersion).Assembly.Location)!;

        public static string versionFilePath => Path.Combine(programFolder, "version.json");

        public static string version => typeof(MyAppVersion).Assembly.GetName().Version!.ToString();

        /// <summary>
        /// The zip goes beside the program's folder, named with the version.
        /// </summary>
        public static string zipFilePath => Path.Combine(Path.GetDirectoryName(programFolder)!, $"{nameof(GalsaVan)}_{version}.zip");

        /// <summary>
        /// Writes the version and build time, leaving a file that already says so as it is.
        /// </summary>
        public static void checkVersionFile()
        {
            var buildTime = File.GetLastWriteTimeUtc(typeof(MyAppVersion).Assembly.Location);
            var json = JsonSerializer.Serialize(new { version, buildTime }, new JsonSerializerOptions { WriteIndented = true });
            if (File.Exists(versionFilePath) && File.ReadAllText(versionFilePath) == json) return;
            File.WriteAllText(versionFilePath, json);
        }

        public static void packToZip()
        {
            File.Delete(zipFilePath);
            ZipFile.CreateFromDirectory(programFolder, zipFilePath);
        }
    }
}
