/*
 * Ways a dashboard link can act; NotEnabled is zero, the default value.
 */
namespace Talvenia.Entities
{
    public enum DashboardLinkAction
    {
        NotEnabled,
        InternetExplorerPopup,
        DefaultBrowser,
        Form,
    }
}
