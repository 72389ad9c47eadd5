namespace Talvenia.General
{
    /// <summary>
    /// Quarters numbered one to four, so zero names no quarter.
    /// </summary>
    public enum Quarters
    {
        First = 1,
        Second = 2,
        Third = 3,
        Fourth = 4
    }
}
