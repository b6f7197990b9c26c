using Belvevel.Ops.ViewModels.Navigation;

namespace Belvevel.Ops.DataService
{
    /// <summary>
    /// Hands out the icon names list model, read once from IconNamesList.json.
    /// </summary>
    public class IconNamesListDataService
    {
        public static IconNamesListDataService Instance { get; } = new IconNamesListDataService();
        public IconNamesListViewModel IconNamesListViewModel { get; } = EmbeddedData.Read<IconNamesListViewModel>("IconNamesList.json");
    }
}
