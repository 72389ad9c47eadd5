/*
 * Web control events; the names are lowercase, so ToString yields the HTML event attribute names.
 */
namespace Talvenia.Web
{
	public enum ControlEventTypeEnum
	{
		onchange,
		onclick
	}
}
