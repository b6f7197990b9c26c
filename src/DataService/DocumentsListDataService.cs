using Belvevel.Ops.ViewModels.Navigation;

namespace Belvevel.Ops.DataService
{
    /// <summary>
    /// Hands out the documents list model, read once from DocumentsList.json.
    /// </summary>
    public class DocumentsListDataService
    {
        public static DocumentsListDataService Instance { get; } = new DocumentsListDataService();
        public DocumentsViewModel DocumentsViewModel { get; } = EmbeddedData.Read<DocumentsViewModel>("DocumentsList.json");
    }
}
