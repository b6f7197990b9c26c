using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using Acr.UserDialogs;
using Belvevel.Ops.Models.Security;
using Belvevel.Ops.Interfaces;
using Belvevel.Ops.Models;
using Xamarin.Forms;
using Belvevel.Models;

namespace Belvevel.Ops.Services
{
    /// <summary>
    /// Belvevel REST service
    /// </summary>
	public class BelvevelRestService : IBelvevelRestService, IDisposable
	{
        #region Constructor(s)

        /// <summary>
        /// Default constructor
        /// </summary>
        private BelvevelRestService()
        {
           
        }

        #endregion

        #region Methods

        /// <summary>
        /// Generic authenticated GET. It returns null when the success body is empty or the literal
        /// null, so callers must handle a null result as well as the exceptions from
        /// HandleErrorResponse.
        /// </summary>
        public async Task<T> GetAsync<T>(Uri uri) where T : class
        {
            // Set up the result model
            T resultModel = null;

            //Set request headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Make the request
            HttpResponseMessage response = null;
            response = await HttpClient.GetAsync(uri);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                // HandleErrorResponse throws on every path, so a value is returned only after a
                // success status.
                await HandleErrorResponse(response);
            }

            // Return the result model
            return resultModel;
        }
        
        
        /// <summary>
        /// Success bodies are deserialized into M. Every failure path throws, so a null result
        /// means only that the body itself was empty or null.
        /// </summary>
        private async Task<M> HandleResponse<M>(HttpResponseMessage response) where M : BaseModel
        {
            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                return await DeserializeModelFromResponse<M>(response);
            }
            else
            {
                await HandleErrorResponse(response);
                // Never reached, because HandleErrorResponse always throws. The return is there
                // only to satisfy the compiler.
                return null;
            }
        }

        /// <summary>
        /// Reads the whole body as a string before parsing, so the full reply is buffered in
        /// memory.
        /// </summary>
        private async Task<M> DeserializeModelFromResponse<M>(HttpResponseMessage response) where M : BaseModel
        {
            return JsonConvert.DeserializeObject<M>(await response.Content.ReadAsStringAsync());
        }

        private async Task HandleErrorResponse(HttpResponseMessage response)
        {
            // A 401 becomes a SecurityException carrying only the reason phrase, and its body is
            // never read. Callers can catch this type to tell an expired or missing token apart
            // from other failures.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                // Authentication error
                throw new System.Security.SecurityException(response.ReasonPhrase);
            }
            else
            {
                // Any other failure status has its body parsed as an Error. An empty body
                // deserializes to null and falls back to the reason phrase. A body that is not
                // JSON makes Json.NET throw its own reader exception instead.
                var error = await DeserializeModelFromResponse<Error>(response);
                if (error != null)
                {
                    throw new Exception(error.Message);
                }
                else
                {
                    // All other errors
                    throw new Exception(response.ReasonPhrase);
                }
            }
        }
        #endregion
      
        #region Properties

        public HttpClient HttpClient
        {
            get
            {
                if (_httpClient == null)
                {
                    // Created on first use and then reused by every call on this instance. Passing
                    // false for disposeHandler means disposing this client leaves the handler
                    // undisposed.
                    _httpClient = new HttpClient(new HttpClientHandler
                    {
                        MaxRequestContentBufferSize = 15256000,
                    }, false)
                    {
                        // BaseAddress is set, but each method builds an absolute Uri from
                        // Settings.WebApiBaseUrl, so the base address does not affect them. The
                        // setting must end with "/", because routes are joined by plain
                        // concatenation: base + "clients/" + "42" gives ".../clients/42".
                        BaseAddress = new Uri(Settings.WebApiBaseUrl),
                    };
                }
                return _httpClient;
            }
        }

        #endregion

        #region Singleton

        // Singleton instance for the BelvevelRestService
        private static BelvevelRestService _instance = null;
        
        // Object used to lock so that the singleton is thread-safe
        private static readonly object _padlock = new object();

        // The http client
        private HttpClient _httpClient;

        /// <summary>
        /// Gets an instance of the BelvevelRestService
        /// </summary>
        public static BelvevelRestService Instance
        {
            get
            {
                // Lock on the padlock so that the instance is thread-safe
                lock (_padlock)
                {
                    // Checked inside the lock, so concurrent first calls create exactly one
                    // instance. Later calls still take the lock, but only read the field.
                    if (_instance == null)
                    {
                        // Create an instance
                        _instance = new BelvevelRestService();
                    }
                    // Every caller shares this one instance, and with it the one HttpClient and
                    // its default headers.
                    return _instance;
                }
            }
        }

        #endregion

        #region Requisitions

        /// <summary>
        /// Gets requisitions
        /// </summary>
        /// <returns>The requisition search result</returns>
        public async Task<SearchResult<RequisitionSearchResult>> GetRequisitions(RequisitionSearch searchModel)
        {
            // Set up the result model
            SearchResult<RequisitionSearchResult> resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the search model
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "requisitions/");
            // Search criteria go in a JSON POST body rather than the query string. A null
            // searchModel serializes to the text null.
            var content = new StringContent(JsonConvert.SerializeObject(searchModel), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PostAsync(requestUri, content);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<SearchResult<RequisitionSearchResult>>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                // This method has no BadRequest branch, so the server's error body is dropped and
                // only the reason phrase reaches the caller.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        /// <summary>
        /// Gets a requisition
        /// </summary>
        /// <returns>The requisition</returns>
        public async Task<Requisition> GetRequisition(string requisitionId)
        {
            // Declare the result model
            Requisition resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            // The id is appended without escaping. A null id gives the collection route, and
            // characters such as "/" or "?" change the path or query. The Uri constructor throws
            // UriFormatException if the result is not a valid absolute URI.
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "requisitions/" + requisitionId);

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.GetAsync(requestUri);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<Requisition>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }


        /// <summary>
        /// Create a requisition
        /// </summary>
        /// <returns>The created requisition</returns>
        public async Task<Requisition> CreateRequisition(Requisition requisition)
        {
            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the requisition as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "requisitions/new");
            var content = new StringContent(JsonConvert.SerializeObject(requisition), Encoding.UTF8, "application/json");

            //Make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PostAsync(requestUri, content);

            // Uses the shared handler, so a failure message comes from the server's Error body
            // when one is present, unlike the sibling methods that use only the reason phrase.
            return await HandleResponse<Requisition>(response);
        }

        public async Task<bool> UpdateRequisition(Requisition requisition)
        {
            // Declare the result
            bool resultModel = false;

            // requisition must not be null, because Id is read before any request is made. A null
            // Id sends the PUT to the collection route.
            string requisitionId = requisition.Id;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the requisition as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "requisitions/" + requisitionId);
            var content = new StringContent(JsonConvert.SerializeObject(requisition), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PutAsync(requestUri, content);
            if (response.IsSuccessStatusCode)
            {
                // true is the only value ever returned. Every non-success status throws instead of
                // returning false.
                resultModel = true;
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        public async Task<Requisition> UpdateRequisitionStatus(string requisitionId, RequisitionStatus updateToStatus)
        {
            // Declare the result model
            Requisition resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Build the request uri with the new status
            Uri requestUri = new Uri(string.Format("{0}requisitions/{1}/updatestatus/{2}", Settings.WebApiBaseUrl, requisitionId, (int)updateToStatus));

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.GetAsync(requestUri);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<Requisition>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        #endregion

        #region Users

        /// <summary>
        /// Gets users
        /// </summary>
        /// <returns>The user</returns>
        public async Task<User> GetUsers(UserSearch searchModel)
        {
            // Stays null when the search finds no user.
            User resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the usersearch object as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "users/");
            var content = new StringContent(JsonConvert.SerializeObject(searchModel), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PostAsync(requestUri, content);

            if (response.IsSuccessStatusCode)
            {
                var searchResult = JsonConvert.DeserializeObject<SearchResult<User>>(await response.Content.ReadAsStringAsync());
                // Only the first item is returned, so a search matching several users yields just
                // one of them. The Items order set by the server decides which.
                if (searchResult.Count > 0)
                {
                    resultModel = searchResult.Items.First();
                }
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        public async Task<User> GetUser()
        {
            // Set up the result model
            User resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            // With no id in the route, the server decides which user to return. The only input it
            // has is the bearer token.
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "users");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.GetAsync(requestUri);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<User>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    // For 400 the raw body text becomes the exception message, whether it is JSON
                    // or plain text.
                    throw new Exception(await response.Content.ReadAsStringAsync());
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        /// <summary>
        /// The route is written with a capital "Users", while other user routes are lower case.
        /// Whether they match depends on the server's case rules.
        /// </summary>
        public async Task<User> CreateUser(User user)
        {
            //Declare the result
            User resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the user as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "Users/new");
            var content = new StringContent(JsonConvert.SerializeObject(user), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PostAsync(requestUri, content);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<User>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        public async Task<bool> UpdateUser(User user)
        {
            bool resultModel = false;

            // user must not be null, because Id is read before the request is made.
            string userId = user.Id;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the user as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "Users/" + userId);
            var content = new StringContent(JsonConvert.SerializeObject(user), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PutAsync(requestUri, content);

            if (response.IsSuccessStatusCode)
            {
                // Returns true or throws, never false.
                resultModel = true;
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        /// <summary>
        /// This method does not set the Authorization header. Whatever value an earlier call left
        /// on the shared client is still sent with the login request.
        /// </summary>
        public async Task<AuthenticateResponse> Authenticate(UserLoginInfo loginInfo)
        {
            // Declare the auth response result model
            AuthenticateResponse resultModel = null;

            //Create the http content - the login info as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "auth/token");
            // Login details are sent as JSON in the body.
            var content = new StringContent(JsonConvert.SerializeObject(loginInfo), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PostAsync(requestUri, content);

            if (response.IsSuccessStatusCode)
            {
                // Authentication was successful
                resultModel = JsonConvert.DeserializeObject<AuthenticateResponse>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    // Error handling is inlined here and matches HandleErrorResponse: an Error
                    // message when the body has one, otherwise the reason phrase.
                    var error = JsonConvert.DeserializeObject<Error>(await response.Content.ReadAsStringAsync());
                    if (error != null)
                    {
                        throw new Exception(error.Message);
                    }
                    else
                    {
                        // All other errors
                        throw new Exception(response.ReasonPhrase);
                    }
                }
            }

            // Return the result model
            return resultModel;
        }

        /// <summary>
        /// Like Authenticate, this does not set a token, so any Authorization value already on the
        /// shared client goes with it.
        /// </summary>
        public async Task<User> CreateUserPending(User user)
        {
            User resultModel = null;

            //Create the http content - the user as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "users/pending");
            var content = new StringContent(JsonConvert.SerializeObject(user), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PostAsync(requestUri, content);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<User>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    // Same fallback as HandleErrorResponse: an empty body gives a null Error and
                    // then the reason phrase.
                    var error = JsonConvert.DeserializeObject<Error>(await response.Content.ReadAsStringAsync());
                    if (error != null)
                    {
                        throw new Exception(error.Message);
                    }
                    else
                    {
                        // All other errors
                        throw new Exception(response.ReasonPhrase);
                    }
                }
            }

            // Return the result model
            return resultModel;
        }

        public async Task<SignatureInfo> GetUserSignature(string userId)
        {
            // Get the request Uri
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "users/" + userId + "/signature");

            // GetAsync sets the bearer token and throws on failure. A null result means an empty
            // success body.
            return await GetAsync<SignatureInfo>(requestUri);
        }
        #endregion

        #region Clients

        /// <summary>
        /// Client search posts its criteria, and a 400 reply surfaces the server's body text as the
        /// message.
        /// </summary>
        public async Task<SearchResult<ClientSearchResult>> GetClients(ClientSearch searchModel)
        {
            // Set up the result model
            SearchResult<ClientSearchResult> resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the client search model as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "clients/");
            var content = new StringContent(JsonConvert.SerializeObject(searchModel), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PostAsync(requestUri, content);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<SearchResult<ClientSearchResult>>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    throw new Exception(await response.Content.ReadAsStringAsync());
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        /// <summary>
        /// No id is sent, so the server chooses the client from the bearer token alone.
        /// </summary>
        public async Task<Client> GetClient()
        {
            // Set up the result model
            Client resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "clients");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.GetAsync(requestUri);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<Client>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    throw new Exception(await response.Content.ReadAsStringAsync());
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        public async Task<SearchResult<MyFileBase>> GetClientMyFiles(string clientId)
        {
            //Declare the result
            SearchResult<MyFileBase> resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            // The client id is embedded unescaped, so it must not contain reserved URI characters.
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "clients/" + clientId + "/myfiles");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.GetAsync(requestUri);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<SearchResult<MyFileBase>>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    throw new Exception(await response.Content.ReadAsStringAsync());
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        /// <summary>
        /// Creates a file on the server through a GET. Both ids are embedded unescaped, in the
        /// order client then template.
        /// </summary>
        public async Task<MyFile> CreateMyFileFromTemplate(string clientId, string fromTemplateId)
        {
            // Declare the result model
            MyFile resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            // This route differs from the one used by the single-argument overload in the My files
            // region, so the two overloads reach different endpoints.
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "clients/" + clientId + "/myfiles/new/" + fromTemplateId);

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.GetAsync(requestUri);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<MyFile>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    throw new Exception(await response.Content.ReadAsStringAsync());
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        public async Task<Client> GetClient(string clientId)
        {
            // Declare the result model
            Client resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "clients/" + clientId);

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.GetAsync(requestUri);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<Client>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    throw new Exception(await response.Content.ReadAsStringAsync());
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        public async Task<Client> CreateClient(Client client)
        {
            //Declare the result
            Client resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the client as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "clients/new");
            // A null client sends an empty body that is still labelled application/json, and the
            // server decides how to treat it.
            var content = new StringContent(client != null ? JsonConvert.SerializeObject(client) : string.Empty, Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PostAsync(requestUri, content);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<Client>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    throw new Exception(await response.Content.ReadAsStringAsync());
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        public async Task<bool> UpdateClient(Client client)
        {
            bool resultModel = false;

            // client must not be null, because Id is read before the request is made.
            string clientId = client.Id;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the client as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "clients/" + clientId);
            // The whole client object is sent, so the server receives every serialized field, not
            // only the changed ones.
            var content = new StringContent((JsonConvert.SerializeObject(client)), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PutAsync(requestUri, content);

            if (response.IsSuccessStatusCode)
            {
                // Returns true or throws, never false.
                resultModel = true;
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    throw new Exception(await response.Content.ReadAsStringAsync());
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        /// <summary>
        /// Completes without a value on success. Failures throw, with no special case for 400.
        /// </summary>
        public async Task DeleteClient(string clientId)
        {
            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Build the request uri
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "Clients/" + clientId);

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.DeleteAsync(requestUri);

            if (response.IsSuccessStatusCode)
            {
                // The body is read and then discarded. Nothing from a successful delete reaches
                // the caller.
                await response.Content.ReadAsStringAsync();
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }
        }

        public async Task<SignatureInfo> GetClientSignature(string clientId)
        {
            // Get the request Uri
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "clients/" + clientId + "/signature");

            return await GetAsync<SignatureInfo>(requestUri);
        }

        /// <summary>
        /// Merges the second client into the first, as the route order "clients/{to}/merge/{from}"
        /// shows. Swapping the arguments reverses the direction of the merge. It is issued as a
        /// GET, and the merged client is returned.
        /// </summary>
        public async Task<Client> MergeClients(string copyToClientId, string copyFromClientId)
        {
            //Declare the result
            Client resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "clients/" + copyToClientId + "/merge/" + copyFromClientId);

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.GetAsync(requestUri);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<Client>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    throw new Exception(await response.Content.ReadAsStringAsync());
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }
        #endregion 
        
        #region Templates

        /// <summary>
        /// Templates and their categories are both searched with a TemplateSearch body, on
        /// different routes.
        /// </summary>
        public async Task<SearchResult<DocumentTemplate>> GetDocumentTemplates(TemplateSearch searchModel)
        {
            // Set up the result model
            SearchResult<DocumentTemplate> resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the template search model as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "templates/");
            var content = new StringContent(JsonConvert.SerializeObject(searchModel), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PostAsync(requestUri, content);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<SearchResult<DocumentTemplate>>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        /// <summary>
        /// Failures other than 401 report only the reason phrase.
        /// </summary>
        public async Task<SearchResult<Category>> GetCategories(TemplateSearch searchModel)
        {
            // Set up the result model
            SearchResult<Category> resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the template search model as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "templates/categories");
            var content = new StringContent(JsonConvert.SerializeObject(searchModel), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PostAsync(requestUri, content);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<SearchResult<Category>>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        #endregion

        #region Account
        /// <summary>
        /// Account routes start with a capital "Accounts". Whether they match lower-case forms
        /// depends on the server.
        /// </summary>
        public async Task<SearchResult<AccountBase>> GetAccounts(AccountSearch searchModel)
        {
            // Set up the result model
            SearchResult<AccountBase> resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the account search model as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "Accounts/");
            var content = new StringContent(JsonConvert.SerializeObject(searchModel), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PostAsync(requestUri, content);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<SearchResult<AccountBase>>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        /// <summary>
        /// Get an account
        /// </summary>
        /// <returns>The account</returns>
        public async Task<Account> GetAccount(string accountId)
        {
            // Declare the result model
            Account resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "Accounts/" + accountId);

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.GetAsync(requestUri);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<Account>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        public async Task<Account> CreateAccount(Account account)
        {
            //Declare the result
            Account resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the account as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "Accounts/new");
            var content = new StringContent(JsonConvert.SerializeObject(account), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PostAsync(requestUri, content);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<Account>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        public async Task<bool> UpdateAccount(Account account)
        {
            bool resultModel = false;

            // account must not be null, because Id is read before the request is made.
            string accountId = account.Id;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the account as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "Accounts/" + accountId);
            var content = new StringContent(JsonConvert.SerializeObject(account), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PutAsync(requestUri, content);

            if (response.IsSuccessStatusCode)
            {
                // Returns true or throws, never false.
                resultModel = true;
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }
        #endregion

        #region Payments
        /// <summary>
        /// Creation posts to the collection route itself rather than to a "new" route, and the
        /// server replies with a PaymentResult instead of the payment.
        /// </summary>
        public async Task<PaymentResult> CreatePayment(Payment payment)
        {
            //Declare the result
            PaymentResult resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the payment as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "Payments/");
            var content = new StringContent(JsonConvert.SerializeObject(payment), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PostAsync(requestUri, content);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<PaymentResult>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        /// <summary>
        /// The delete reply body is parsed as a PaymentResult. An empty success body gives null.
        /// </summary>
        public async Task<PaymentResult> DeletePayment(string paymentId)
        {
            //Declare the result
            PaymentResult resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Build the request uri
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "Payments/" + paymentId);

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.DeleteAsync(requestUri);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<PaymentResult>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        /// <summary>
        /// Get a payment
        /// </summary>
        /// <returns>The payment</returns>
        public async Task<Payment> GetPayment(string paymentId)
        {
            // Declare the result model
            Payment resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "Payments/" + paymentId);

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.GetAsync(requestUri);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<Payment>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        /// <summary>
        /// Gets payments
        /// </summary>
        /// <returns>The payment search result</returns>
        public async Task<SearchResult<Payment>> GetPayments(PaymentSearch searchModel)
        {
            // Set up the result model
            SearchResult<Payment> resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the request search model as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "payments/search");
            // Payment search uses a dedicated "search" route, because the bare collection route is
            // taken by creation.
            var content = new StringContent(JsonConvert.SerializeObject(searchModel), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PostAsync(requestUri, content);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<SearchResult<Payment>>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    // A 400 reply passes its raw body through as the message.
                    throw new Exception(await response.Content.ReadAsStringAsync());
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }
        #endregion

        #region Email

        /// <summary>
        /// Returns true on success. Failures go through HandleErrorResponse, so it never returns
        /// false.
        /// </summary>
        public async Task<bool> SendEmail(EmailRequest request)
        {
            // Set up the result model
            bool resultModel = false;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the email request as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "Email/send");
            var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PostAsync(requestUri, content);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = true;
            }
            else
            {
                // Unlike most methods here, an email failure shows the server's Error message when
                // the body holds one.
                await HandleErrorResponse(response);
            }

            // Return the result model
            return resultModel;
        }

        /// <summary>
        /// Send an email using a template.
        /// </summary>
        /// <returns>The task</returns>
        /// <param name="request">Email request</param>
        public async Task<bool> SendEmailTemplate(TemplateEmailRequest request)
        {
            // Set up the result model
            bool resultModel = false;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the email request as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "Email/send/template");
            var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PostAsync(requestUri, content);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = true;
            }
            else
            {
                // Same error handling as SendEmail.
                await HandleErrorResponse(response);
            }

            // Return the result model
            return resultModel;
        }

        #endregion 

        #region My files

        /// <summary>
        /// File search posts its criteria. Failures other than 401 report only the reason phrase.
        /// </summary>
        public async Task<SearchResult<MyFileBase>> GetMyFiles(MyFileSearch searchModel)
        {
            // Set up the result model
            SearchResult<MyFileBase> resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the MyFile search model as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "MyFiles/");
            var content = new StringContent(JsonConvert.SerializeObject(searchModel), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PostAsync(requestUri, content);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<SearchResult<MyFileBase>>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        /// <summary>
        /// Get a MyFile
        /// </summary>
        /// <returns>The MyFile</returns>
        public async Task<MyFile> GetMyFile(string myFileId)
        {
            // Declare the result model
            MyFile resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "MyFiles/" + myFileId);

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.GetAsync(requestUri);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<MyFile>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        /// <summary>
        /// Create a MyFile
        /// </summary>
        /// <returns>The created MyFile</returns>
        public async Task<MyFile> CreateMyFile(MyFile myFile)
        {
            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the MyFile as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "MyFiles/new");
            // The whole file object is serialized into the body, so large files make a large
            // request. Buffered request content is capped by the handler's
            // MaxRequestContentBufferSize of 15256000 bytes, about 14.5 MiB.
            var content = new StringContent(JsonConvert.SerializeObject(myFile), Encoding.UTF8, "application/json");

            //Make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PostAsync(requestUri, content);

            // Failures surface the server's Error message when the body has one.
            return await HandleResponse<MyFile>(response);
        }


        public async Task<bool> UpdateMyFile(MyFile myFile)
        {
            // Declare the result
            bool resultModel = false;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the MyFile as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "MyFiles/" + myFile.Id);
            // myFile must not be null, because Id is read while building the URI.
            var content = new StringContent(JsonConvert.SerializeObject(myFile), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PutAsync(requestUri, content);
            if (response.IsSuccessStatusCode)
            {
                // Returns true or throws, never false.
                resultModel = true;
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        /// <summary>
        /// Posts to "MyFiles/create/{templateId}", a different route from the client-scoped
        /// overload.
        /// </summary>
        public async Task<MyFile> CreateMyFileFromTemplate(string templateId)
        {
            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Build the request uri
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "MyFiles/create/" + templateId);
            var content = new StringContent(string.Empty, Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            // The POST is sent with no body at all.
            response = await HttpClient.PostAsync(requestUri, null);

            return await HandleResponse<MyFile>(response);
        }

        #endregion 

        #region Access invites

        /// <summary>
        /// Create an access invitation
        /// </summary>
        /// <returns>The created access invitation</returns>
        public async Task<AccessInvite> CreateAccessInvite(AccessInvite accessInvite)
        {
            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the access invite as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "accessinvites/new");
            // A null invite sends an empty body labelled application/json, the same as
            // CreateClient.
            var content = new StringContent(accessInvite !=null? JsonConvert.SerializeObject(accessInvite): string.Empty, Encoding.UTF8, "application/json");

            //Make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PostAsync(requestUri, content);

            // Failures surface the server's Error message when present, through the shared
            // handler.
            return await HandleResponse<AccessInvite>(response);
        }

        /// <summary>
        /// Gets access invitations
        /// </summary>
        /// <returns>The access invitation search result</returns>
        public async Task<SearchResult<AccessInvite>> GetAccessInvites(AccessInviteSearch searchModel)
        {
            // Set up the result model
            SearchResult<AccessInvite> resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the request search model as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "AccessInvites/");
            var content = new StringContent(JsonConvert.SerializeObject(searchModel), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PostAsync(requestUri, content);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<SearchResult<AccessInvite>>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        /// <summary>
        /// accessInvite must not be null, because Id is read while building the URI.
        /// </summary>
        public async Task<bool> UpdateAccessInvite(AccessInvite accessInvite)
        {
            // Declare the result
            bool resultModel = false;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the access invite as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "AccessInvites/" + accessInvite.Id);
            var content = new StringContent(JsonConvert.SerializeObject(accessInvite), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PutAsync(requestUri, content);
            if (response.IsSuccessStatusCode)
            {
                // Returns true or throws, never false.
                resultModel = true;
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }
        #endregion
        #region Invoices

        /// <summary>
        /// Invoice search posts its criteria. Only 401 is told apart from other failures.
        /// </summary>
        public async Task<SearchResult<Invoice>> GetInvoices(InvoiceSearch searchModel)
        {
            // Set up the result model
            SearchResult<Invoice> resultModel = null;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Create the http content - the invoice search model as json
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "Invoices/");
            var content = new StringContent(JsonConvert.SerializeObject(searchModel), Encoding.UTF8, "application/json");

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.PostAsync(requestUri, content);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<SearchResult<Invoice>>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }

        /// <summary>
        /// The invoice id is appended unescaped to the route.
        /// </summary>
        public async Task<Invoice> GetInvoice(string invoiceId)
        {
            // Set up the result model
            Invoice resultModel = null ;

            //Set the http client headers
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.LoginManager.GetAccessToken());

            //Build the request uri
            Uri requestUri = new Uri(Settings.WebApiBaseUrl + "Invoices/" + invoiceId);

            //make the request
            HttpResponseMessage response = null;
            response = await HttpClient.GetAsync(requestUri);

            if (response.IsSuccessStatusCode)
            {
                // The request was successful
                resultModel = JsonConvert.DeserializeObject<Invoice>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new System.Security.SecurityException(response.ReasonPhrase);
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }
            }

            // Return the result model
            return resultModel;
        }
        #endregion
        #region Dispose

        /// <summary>
        /// Dispose of this instance
        /// </summary>
        public void Dispose()
		{
            // Disposes the shared client, which every user of the singleton depends on. The
            // handler is left undisposed because it was created with disposeHandler false.
            HttpClient.Dispose();
        }
        #endregion
    }
}
