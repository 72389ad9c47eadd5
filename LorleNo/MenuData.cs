/*
 * Holds one menu entry's values as public settable properties, with no validation or logic.
 */
namespace LorleNo {
	public class MenuData {
		public int ParentId { get; set;}
		public int ItemId { get; set;}
		public string Description { get; set;}
		public string ScreenFormName { get; set;}
		public int IconId { get; set;}
		public int SortOrder { get; set;}
		public bool BarHeader { get; set;}
	}
}
