namespace NGConfigTabContent
{
    /// <summary>
    /// The field last pressed, dragged or added in a field list, and its row in the output list
    /// it belongs to (-1 when it is not in one). Row buttons such as delete act on that row.
    /// DragDropManager keeps it up to date.
    /// </summary>
    public static class CurrentList
    {
        public static object SelectedItem { get; set; }
        public static int SelectedListIndex { get; set; } = -1;
    }
}
