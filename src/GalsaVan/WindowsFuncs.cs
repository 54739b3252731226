/*
 * Provides Windows helpers. They bring a window to the foreground by its handle, report the first
 * reason a FileInfo's name or directory is invalid, find sibling files that share a base name, and
 * pick a working area on a monitor other than a form's.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace GalsaVan
{
    public class WindowsFuncs
    {
        private static readonly char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
        private static readonly char[] invalidPathChars = Path.GetInvalidPathChars();

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// The int handle is widened into an IntPtr. SetForegroundWindow's false result is ignored,
        /// so a refused focus shows nothing; only a thrown exception produces the message box.
        /// </summary>
        public static void FocusInventorWindow(int hwnd)
        {
            try
            {
                IntPtr hwndInventor = new IntPtr(hwnd);
                SetForegroundWindow(hwndInventor);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error focusing Inventor window: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns null when the file info passes every check. Otherwise it returns a message for
        /// the first failure, checking in this order: null, blank name, blank directory, bad name
        /// characters, bad directory characters, then path normalization.
        /// </summary>
        public static string WhyNotValidFileInfo(FileInfo fileInfo)
        {
            if (fileInfo == null)
                return "fileInfo is null";

            if (string.IsNullOrWhiteSpace(fileInfo.Name))
                return "Имя файла не может быть пустым или состоять только из пробелов.";

            if (string.IsNullOrWhiteSpace(fileInfo.DirectoryName))
                return "Директория не может быть пустой или состоять только из пробелов.";

            // The name is checked against the stricter file-name set, which includes separators.
            // The directory is checked only against invalid path characters, because it
            // legitimately contains separators.
            foreach (char c in fileInfo.Name)
                if (invalidFileNameChars.Contains(c))
                    return $"Имя файла «{fileInfo.Name}» содержит недопустимый символ «{c}».";

            foreach (char c in fileInfo.DirectoryName)
                if (invalidPathChars.Contains(c))
                    return $"Имя директории «{fileInfo.DirectoryName}» содержит недопустимый символ «{c}».";

            try
            {
                // Пробуем собрать и нормализовать полный путь
                Path.GetFullPath(fileInfo.FullName);
            }
            catch (Exception ex)
            {
                return "Ошибка при проверке пути: " + ex.Message;
            }

            return null; // всё OK
        }

        /// <summary>
        /// Returns null when the source is missing. Base names must match exactly, and the source's
        /// own extension is excluded. For part.ipt, the result would include part.dwg but not
        /// part.ipt itself.
        /// </summary>
        public static FileInfo[] FindSameNameFilesSameDir(FileInfo sourceFileInfo)
        {
            if (sourceFileInfo == null || !sourceFileInfo.Exists)
                return null;

            string sourceDir = sourceFileInfo.DirectoryName ?? string.Empty;
            string sourceNameNoExt = Path.GetFileNameWithoutExtension(sourceFileInfo.Name);

            return Directory.GetFiles(sourceDir)
                .Select(filePath => new FileInfo(filePath))
                .Where(fileInfo =>
                    Path.GetFileNameWithoutExtension(fileInfo.Name) == sourceNameNoExt &&
                    fileInfo.Extension != sourceFileInfo.Extension)
                .ToArray();
        }
        /// <summary>
        /// With several monitors and a form given, returns the first other screen's working area.
        /// Otherwise it returns the first entry of AllScreens.
        /// </summary>
        public static Rectangle GetWorkingAreaOnAnotherScreen(Form? relativeForm)
        {
            var screens = Screen.AllScreens;
            if (screens.Length > 1 && relativeForm != null)
            {
                var currentScreen = Screen.FromControl(relativeForm);
                // FromControl gives a new Screen object; Equals compares the monitors.
                var otherScreen = screens.FirstOrDefault(s => !s.Equals(currentScreen)) ?? screens[0];
                return otherScreen.WorkingArea;
            }
            else
                return screens[0].WorkingArea;
        }
    }
}
