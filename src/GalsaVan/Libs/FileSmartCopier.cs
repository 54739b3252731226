namespace GalsaVan.Libs
{
    /// <summary>
    /// One file to copy, compared with the file already at its destination by length and date.
    /// </summary>
    public class FileSmartCopier
    {
        public FileSmartCopier(FileInfo sourceFileInfo, FileInfo destFileInfo)
        {
            this.sourceFileInfo = sourceFileInfo;
            this.destFileInfo = destFileInfo;
        }

        public FileInfo sourceFileInfo { get; }
        public FileInfo destFileInfo { get; }

        public bool isSameLength => sourceFileInfo.Exists && destFileInfo.Exists && sourceFileInfo.Length == destFileInfo.Length;

        public bool isSameLastWriteTime => sourceFileInfo.Exists && destFileInfo.Exists && sourceFileInfo.LastWriteTimeUtc == destFileInfo.LastWriteTimeUtc;

        /// <summary>
        /// Same length and date: most likely the same file already.
        /// </summary>
        public bool isFilesLikeEquals => isSameLength && isSameLastWriteTime;

        /// <summary>
        /// Copies the source over the destination, keeping its date; a destination that is
        /// already like the source is left as it is.
        /// </summary>
        public void copyFile()
        {
            sourceFileInfo.Refresh();
            destFileInfo.Refresh();
            if (isFilesLikeEquals) return;
            copy(sourceFileInfo, destFileInfo);
        }

        /// <summary>
        /// Once the file itself is copied, its drawings (.idw of the same name beside the source)
        /// go beside the destination under the destination's name.
        /// </summary>
        public void copyFileIdwIfOk()
        {
            destFileInfo.Refresh();
            if (!isFilesLikeEquals)
                throw new Exception($"Файл «{destFileInfo.FullName}» не скопирован, его чертёж не копируется.");
            foreach (var drawing in WindowsFuncs.FindSameNameFilesSameDir(sourceFileInfo) ?? [])
                if (drawing.Extension.Equals(".idw", StringComparison.OrdinalIgnoreCase))
                    copy(drawing, new FileInfo(Path.ChangeExtension(destFileInfo.FullName, drawing.Extension)));
        }

        static void copy(FileInfo source, FileInfo dest)
        {
            Directory.CreateDirectory(dest.DirectoryName!);
            File.Copy(source.FullName, dest.FullName, overwrite: true);
            File.SetLastWriteTimeUtc(dest.FullName, source.LastWriteTimeUtc);
            dest.Refresh();
        }
    }
}
