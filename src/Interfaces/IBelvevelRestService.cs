/*
 * Declares the app's async REST contract for requisitions, users, clients, document templates and
 * categories, accounts, payments, email, client files with access invites, and invoices. Search
 * calls take a search model and return a SearchResult, and single fetches mostly take a string id.
 * GetUser() and GetClient() take no id, so the record they return is decided by the
 * implementation. Search results often use lighter types than the single fetches, such as
 * ClientSearchResult, AccountBase and MyFileBase.
 */
using System.Threading.Tasks;
using Belvevel.Ops.Models;
using Belvevel.Ops.Models.Security;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Interfaces
{
    public interface IBelvevelRestService
    {
        #region Requisition Functions
        Task<SearchResult<RequisitionSearchResult>> GetRequisitions(RequisitionSearch searchModel);
        Task<Requisition> GetRequisition(string requisitionId);
        Task<bool> UpdateRequisition(Requisition requisition);
        Task<Requisition> CreateRequisition(Requisition requisition);
        /// <summary>
        /// Unlike UpdateRequisition, this call takes only an id and a target status and returns a
        /// Requisition instead of a bool.
        /// </summary>
        Task<Requisition> UpdateRequisitionStatus(string requisitionId, RequisitionStatus updateToStatus);
        #endregion

        #region User Functions
        Task<User> GetUsers(UserSearch searchModel);
        Task<User> GetUser();
        Task<User> CreateUser(User user);
        Task<bool> UpdateUser(User user);
        Task<AuthenticateResponse> Authenticate(UserLoginInfo loginInfo);
        Task<User> CreateUserPending(User user);
        Task<SignatureInfo> GetUserSignature(string userId);
        #endregion

        #region Client Functions
        /// <summary>
        /// Client search returns ClientSearchResult items, while GetClient returns a full Client.
        /// </summary>
        Task<SearchResult<ClientSearchResult>> GetClients(ClientSearch searchModel);
        Task<Client> GetClient(string clientId);
        Task<Client> GetClient();
        Task<Client> CreateClient(Client client);
        Task<bool> UpdateClient(Client client);
        /// <summary>
        /// DeleteClient returns a plain Task, so the caller gets no result value, only completion
        /// or a faulted task.
        /// </summary>
        Task DeleteClient(string clientId);
        /// <summary>
        /// Argument order matters: the first id is copyToClientId and the second is
        /// copyFromClientId.
        /// </summary>
        Task<Client> MergeClients(string copyToClientId, string copyFromClientId);
        Task<SearchResult<MyFileBase>> GetClientMyFiles(string clientId);
        /// <summary>
        /// Builds a client file from a template for the given client; the overload with only a
        /// templateId takes no client.
        /// </summary>
        Task<MyFile> CreateMyFileFromTemplate(string clientId, string templateId);
        Task<SignatureInfo> GetClientSignature(string clientId);
        #endregion

        #region DocumentTemplate Functions
        /// <summary>
        /// Templates and categories are both searched with the same TemplateSearch model.
        /// </summary>
        Task<SearchResult<DocumentTemplate>> GetDocumentTemplates(TemplateSearch searchModel);
        Task<SearchResult<Category>> GetCategories(TemplateSearch searchModel);
        #endregion

        #region Account Functions
        /// <summary>
        /// Account search yields AccountBase items, and GetAccount returns a full Account for a
        /// single id.
        /// </summary>
        Task<SearchResult<AccountBase>> GetAccounts(AccountSearch searchModel);
        Task<Account> GetAccount(string accountId);
        Task<Account> CreateAccount(Account account);
        Task<bool> UpdateAccount(Account account);
        #endregion

        #region Payment Functions
        Task<PaymentResult> CreatePayment(Payment payment);
        /// <summary>
        /// DeletePayment returns a PaymentResult, the same type as CreatePayment, rather than a
        /// bool.
        /// </summary>
        Task<PaymentResult> DeletePayment(string paymentId);
        Task<Payment> GetPayment(string paymentId);
        Task<SearchResult<Payment>> GetPayments(PaymentSearch searchModel);

        #endregion

        #region Email Functions
        /// <summary>
        /// The request type lives in the Belvevel.Models namespace, not Belvevel.Ops.Models.
        /// </summary>
        Task<bool> SendEmail(Belvevel.Models.EmailRequest request);
        Task<bool> SendEmailTemplate(TemplateEmailRequest request);
        #endregion

        #region BelveVel Pro
        /// <summary>
        /// Client files come back as MyFileBase in searches and as MyFile when fetched, created or
        /// built from a template.
        /// </summary>
        Task<SearchResult<MyFileBase>> GetMyFiles(MyFileSearch searchModel);
        Task<MyFile> GetMyFile(string myFileId);
        Task<MyFile> CreateMyFile(MyFile myFile);
        Task<bool> UpdateMyFile(MyFile myFile);
        Task<AccessInvite> CreateAccessInvite(AccessInvite accessInvite);
        Task<SearchResult<AccessInvite>> GetAccessInvites(AccessInviteSearch searchModel);
        Task<bool> UpdateAccessInvite(AccessInvite accessInvite);
        Task<MyFile> CreateMyFileFromTemplate(string templateId);
        #endregion

        #region Invoice
        /// <summary>
        /// Invoices are read-only here: only a fetch by id and a search are declared.
        /// </summary>
        Task<Invoice> GetInvoice(string invoiceId);
        Task<SearchResult<Invoice>> GetInvoices(InvoiceSearch searchModel);
        #endregion
    }

}
