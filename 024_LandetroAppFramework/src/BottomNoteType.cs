namespace LandetroAppFramework
{
    /// <summary>
    /// Kinds of notes shown in the bottom note bar.
    /// </summary>
    public enum BottomNoteType
    {
        Information,
        Warning
    }
}
