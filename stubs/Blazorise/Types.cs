// Stand-in for Blazorise's plain types that the pages use.
namespace Blazorise
{
    public sealed class Color
    {
        Color(string name) => Name = name;
        public string Name { get; }
        public static Color Default { get; } = new("default");
        public static Color Success { get; } = new("success");
        public static Color Danger { get; } = new("danger");
    }

    public enum SortDirection { Default, Ascending, Descending }
}

namespace Blazorise.DataGrid
{
    public enum DataGridEditMode { Form, Inline, Popup }
    public enum DataGridFilterMode { Default, Menu }
    public enum DataGridSortMode { Multiple, Single }
    public enum DataGridPagerPosition { Bottom, Top, TopAndBottom }

    public class DataGridPagerOptions { }

    /// <summary>
    /// Empty here; Blazorise's carries the requested page and page size.
    /// </summary>
    public class DataGridReadDataEventArgs<TItem> : EventArgs { }

    public class DataGridPageChangedEventArgs : EventArgs { }

    public class DataGridSortChangedEventArgs : EventArgs
    {
        public DataGridSortChangedEventArgs(string? columnFieldName, SortDirection sortDirection)
        {
            ColumnFieldName = columnFieldName;
            SortDirection = sortDirection;
        }
        public string? ColumnFieldName { get; }
        public SortDirection SortDirection { get; }
    }
}
