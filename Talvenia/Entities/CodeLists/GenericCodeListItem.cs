/*
 * Pairs a database ID with a description as public fields; the parameterless constructor leaves
 * them at 0 and null.
 */
namespace Talvenia.Entities.CodeLists
{
    /// <summary>
    /// Summary description for GenericCodeListItem.
    /// </summary>
    public class GenericCodeListItem
    {
        public int DatabaseID;
        public string Description;

        public GenericCodeListItem()
        {
        }

        public GenericCodeListItem(int databaseID, string description)
        {
            DatabaseID = databaseID;
            Description = description;
        }
    }
}
