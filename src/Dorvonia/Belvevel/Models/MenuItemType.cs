/*
 * Enumerates the navigation menu entries, including create-new and logout actions.
 */
namespace Dorvonia.Belvevel.Models
{
    public enum MenuItemType
    {
        Home,
        Clients,
        Users,
        About,
        Logout,
        NewClient,
        Accounts,
        NewAccount,
        UserProfile
    }
}
