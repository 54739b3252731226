namespace GalsaVan.Libs
{
    /// <summary>
    /// The files of a project being saved into a folder: one copier a source file, and the counts.
    /// </summary>
    public static class ServiceFileSaving
    {
        public static Dictionary<string, FileSmartCopier?> dictionaryNonDubles = new();

        public static bool isNowSaving;

        public static int? fileCountCur;
        public static int? fileCountMax;
        public static int? fileCountSkip;
    }
}
