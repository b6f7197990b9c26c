/*
 * Declares the async finance-side operations on requisitions, users, clients, document templates,
 * accounts and payments. Searches take a search model and return a SearchResult. Single fetches
 * take a string id, except GetUser, which takes an email. Every create except CreatePayment
 * returns the same type it takes, and every update returns only a bool.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Belvevel.Ops.Models;

namespace Dorvonia.Belvevel.Mobile.Interfaces
{
    /// <summary>
    /// Finance-side contract; unlike IBelvevelRestService, status updates send the whole requisition
    /// and return only a bool.
    /// </summary>
    public interface IFinanceRestService
    {
        Task<SearchResult<RequisitionSearchResult>> GetRequisitions(RequisitionSearch searchModel);
        Task<Requisition> GetRequisition(string requisitionId);
        Task<bool> UpdateRequisition(Requisition requisition);
        Task<Requisition> CreateRequisition(Requisition requisition);
        Task<bool> UpdateRequisitionStatus(Requisition requisition);

        Task<User> GetUser(string email);
        Task<User> CreateUser(User user);
        Task<bool> UpdateUser(User user);
        
        /// <summary>
        /// Client and account searches here return full Client and Account items, not the
        /// ClientSearchResult and AccountBase summaries that IBelvevelRestService returns.
        /// </summary>
        Task<SearchResult<Client>> GetClients(ClientSearch searchModel);
        Task<Client> GetClient(string clientId);
        Task<Client> CreateClient(Client client);
        Task<bool> UpdateClient(Client client);

        Task<SearchResult<DocumentTemplate>> GetDocumentTemplates(TemplateSearch searchModel);

        Task<SearchResult<Account>> GetAccounts(AccountSearch searchModel);
        Task<Account> GetAccount(string accountId);
        Task<Account> CreateAccount(Account account);
        Task<bool> UpdateAccount(Account account);

        /// <summary>
        /// CreatePayment is the only payment call here, and it returns a PaymentResult rather than
        /// the Payment itself.
        /// </summary>
        Task<PaymentResult> CreatePayment(Payment payment);
    }
}
