/*
 * Client for the billing accounts service. Each public call checks its arguments, has
 * AccountsRequestFactory build a request, sends it through one shared IClusterClientRequestSender
 * with a fixed request strategy, and wraps the outcome in an OperationResult. News and event calls
 * are not sent from here; they go to a separate events client that is created the first time it is
 * needed. Field writes read the account first: WriteFieldsAsync creates the account through
 * CreateAsync when the read returns 404, and otherwise builds a patch from the existing fields.
 * Both routes end in one private method that sends a patch-or-create request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.BillingAccounts.Internal;
using Portal.Common;
using Portal.DataModel.BillingAccounts;
using Portal.DataModel.BillingAccounts.Responses;
using Vostok.Logging.Abstractions;
using SearchRequest = Portal.Client.Base.Request.v1_0.Searching.SearchRequest;

namespace Portal.BillingAccounts
{
    [Obsolete("Use new client: IBillingAccountClient")]
    public class AccountsClient : IAccountsClient
    {
        private readonly ClientSettings settings;
        private readonly ILog log;
        
        /// <summary>
        /// Builds every request this class sends, using the auth provider taken from settings.
        /// </summary>
        private readonly AccountsRequestFactory factory;
        /// <summary>
        /// The one sender for every call to the accounts service; event calls use the separate
        /// events cluster client factory instead.
        /// </summary>
        private readonly IClusterClientRequestSender sender;

        
        private readonly IClusterClientFactory eventsClusterClientFactory;
        /// <summary>
        /// Backing field for Events; it stays null until Events is first read.
        /// </summary>
        private IBillingAccountsEventClient eventClient;

        /// <summary>
        /// Settings must not be null, because its log and auth provider are read right away. When
        /// no requestSender is passed, a ClusterClientRequestSender is built from the accounts
        /// cluster client factory, the response handler for ServiceType.BillingAccounts, the
        /// default timeout and the log. Its cluster client setup is null when settings have no
        /// UnderlyingClientSettings. Passing a sender replaces all of this.
        /// </summary>
        internal AccountsClient(
            [NotNull] ClientSettings settings, 
            IClusterClientFactory accountsClusterClientFactory, 
            IClusterClientFactory eventsClusterClientFactory,
            IClusterClientRequestSender requestSender = null)
        {
            this.eventsClusterClientFactory = eventsClusterClientFactory;
            log = settings.VostokLog;
            this.settings = settings;
            factory = new AccountsRequestFactory(settings.AuthProvider);
            sender = requestSender ?? new ClusterClientRequestSender(
                         accountsClusterClientFactory,
                         ServiceResponseHandlerFactory.HandlerFor(ServiceType.BillingAccounts),
                         settings.DefaultTimeout, log,
                         settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        /// <summary>
        /// Ping service and get the result
        /// </summary>
        /// <inheritdoc />
        public Task<OperationResult> PingAsync(
            TimeSpan? timeout = null,
            string sessionId = null)
        {
            return sender.SendAsync(factory.PingRequest(sessionId), 
                RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// Looks up an account id from a scope and value pair. Both must be non-empty, or an
        /// ArgumentException is thrown before anything is sent. On failure the result keeps the
        /// failed status and carries default(Guid), which is Guid.Empty, so callers must check for
        /// success before using the value.
        /// </summary>
        public async Task<OperationResult<Guid>> GetIdAsync(string scope, string value,
            TimeSpan? timeout = null,
            string sessionId = null)
        {
            if (string.IsNullOrEmpty(scope)) throw new ArgumentException(nameof(scope));
            if (string.IsNullOrEmpty(value)) throw new ArgumentException(nameof(value));

            var request = factory.GetIdRequest(scope, value, sessionId);
            var result = await sender.SendAsync<GetIdResponse>(request, 
                RequestStrategy.Forking3, log, timeout).ConfigureAwait(false);
            return result.IsSuccessful() 
                ? new OperationResult<Guid>(result, result.Response.Value) 
                : new OperationResult<Guid>(result, default);
        }

        /// <summary>
        /// Passed on to the events client, which is created on the first read of Events.
        /// </summary>
        public Task<OperationResult<EventsResponse<BillingAccountsEvent>>> GetNewsAsync(BillingAccountsEventRequest newsRequest, 
            TimeSpan? timeout = null, 
            string sessionId = null) =>
            Events.GetNewsAsync(newsRequest, timeout);

        public Task<OperationResult<EventsResponse<BillingAccountsDetailedEvent>>> GetDetailedNewsAsync(BillingAccountsEventRequest newsRequest, 
            TimeSpan? timeout = null, 
            string sessionId = null) =>
            Events.GetDetailedNewsAsync(newsRequest, timeout);

        public Task<OperationResult<EventsResponse<BillingAccountsEvent>>> GetNewsAsync(Guid accountId, 
            BillingAccountsEventRequest newsRequest, 
            TimeSpan? timeout = null, 
            string sessionId = null) =>
            Events.GetNewsAsync(accountId, newsRequest, timeout);

        /// <summary>
        /// A null searchRequest throws. The request is sent in the v2.1 form, and the raw
        /// DeserializableSearchResponse is converted with ToSearchResponse only on success;
        /// otherwise the result carries a null response.
        /// </summary>
        public async Task<OperationResult<SearchResponse>> SearchAsync(
            SearchRequest searchRequest,
            TimeSpan? timeout = null,
            string sessionId = null)
        {
            if (searchRequest == null)
            {
                throw new ArgumentNullException(nameof(searchRequest));
            }
            
            var request = factory.SearchRequest_V2_1(searchRequest, sessionId);
            var result = await sender
                .SendAsync<DeserializableSearchResponse>(request, RequestStrategy.Forking3, log, timeout)
                .ConfigureAwait(false);

            return result.IsSuccessful()
                ? new OperationResult<SearchResponse>(result, result.Response.ToSearchResponse(log))
                : new OperationResult<SearchResponse>(result, null);
        }

        /// <summary>
        /// Returns the account's fields as a flat string dictionary made by ToDictionary. A failed
        /// read, including a 404, gives a null response but keeps the status. WriteFieldsAsync uses
        /// that status code to choose between patching and creating.
        /// </summary>
        public async Task<OperationResult<Dictionary<string, string>>> GetAccountAsync(
            Guid accountId, 
            TimeSpan? timeout = null, 
            string sessionId = null)
        {
            var request = factory.GetAccountRequest_V2_1(accountId, sessionId);
            var result = await sender
                .SendAsync<AccountResponse>(request, RequestStrategy.Forking3, log, timeout)
                .ConfigureAwait(false);

            return result.IsSuccessful() ? new OperationResult<Dictionary<string, string>>(
                    result, result.Response.ToDictionary(log))
                    : new OperationResult<Dictionary<string, string>>(result, null);
        }

        // batch-get
        public async Task<OperationResult<Dictionary<string, string>[]>> GetAccountsAsync(Guid[] accountIds, 
            TimeSpan? timeout = null, 
            string sessionId = null)
        {
            // One request fetches all the ids. Each returned AccountResponse becomes its own
            // dictionary, in the order the service returns them. This call uses Forking2 instead
            // of the Forking3 used by the single reads, and on failure the array is null.
            var request = factory.BatchGetRequest_V2_1(accountIds, sessionId);
            var result = await sender
                .SendAsync<AccountResponse[]>(request, RequestStrategy.Forking2, log, timeout)
                .ConfigureAwait(false);

            var response = result.IsSuccessful()
                ? result.Response.Select(props => props.ToDictionary(log)).ToArray()
                : null;

            return new OperationResult<Dictionary<string, string>[]>(result, response);
        }

        /// <summary>
        /// Метод для проставления признака Удалено/Исключено у аккаунта
        /// </summary>
        /// <param name="accountId">Идентификатор аккаунта</param>
        /// <param name="deletedBy">Кто проставляет признак</param>
        /// <param name="timeout">Timeout for execution</param>
        /// <param name="sessionId">Client session id for log</param>
        /// <returns>Summarized result</returns>
        public Task<OperationResult> DeleteAsync(
            Guid accountId,
            string deletedBy,
            TimeSpan? timeout = null,
            string sessionId = null) => 
            WriteFieldsAsync(
                new PatchRequestParameters(accountId, "deleted", deletedBy),
                new Dictionary<string, string>
                {
                    ["deleted/flag"] = "true",
                    ["deleted/who"] = deletedBy
                }, timeout, sessionId);

        /// <summary>
        /// Função de atualização atômica de campos. Lê o registro, analiza, gera um patch atômico, e aplica-o
        /// </summary>
        /// <param name="parameters">Identificação do dono das props, e quem escreveu</param>
        /// <param name="updates">Propriedades com valores atualizados (inclusive, o campo "deleted" se aplica aqui)</param>
        /// <param name="timeout">Timeout for execution</param>
        /// <param name="sessionId">Client session id for log</param>
        /// <returns>Summarized result</returns>
        public async Task<OperationResult> WriteFieldsAsync(
            PatchRequestParameters parameters,
            Dictionary<string, string> updates,
            TimeSpan? timeout = null,
            string sessionId = null)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }
            
            // Null or empty updates throw an ArgumentException, so an empty change set never
            // reaches the service.
            if (updates == null || !updates.Any())
            {
                throw new ArgumentException(nameof(updates));
            }

            // Keys are checked against parameters.Scope before any network call; invalid keys give
            // a 400 result built locally. The extend/editedby key added further down is not
            // covered by this check.
            var scopeValidator = new ScopeValidator(updates.Keys.ToList(), parameters.Scope);
            if (!scopeValidator.KeysAreValid)
            {
                return CreateInvalidKeysError(scopeValidator.ErrorMessage);
            }

            // The current fields are read first so that PatchBuilder can compare them with the
            // updates.
            var getResult = await GetAccountAsync(parameters.AccountId, timeout, sessionId)
                .ConfigureAwait(false);
            if (!getResult.IsSuccessful())
            {
                // A 404 means the account does not exist, so the same updates go to CreateAsync,
                // which checks them again and stamps extend/createdby instead of extend/editedby.
                // Any other failure returns the read's status without its response. For example,
                // DeleteAsync on an unknown id creates an account holding deleted/flag,
                // deleted/who and extend/createdby.
                return getResult.ServiceResponseCode == 404 
                    ? await CreateAsync(parameters, updates, timeout, sessionId).ConfigureAwait(false)
                    : getResult.WithoutResponse;
            }
            
            // The extend/editedby key set below is written into the caller's own dictionary, so it
            // is still there after the call returns.
            var existingFields = getResult.Response;
            
            // этот признак нужно проставлять в любом случае
            updates["extend/editedby"] = parameters.WrittenBy;

            // PatchBuilder.Build combines the existing fields and the updates into the patch
            // content that is sent.
            var patchContent = PatchBuilder.Build(existingFields, updates);

            // Calls the private overload that takes a PatchRequest, which sends it with the
            // Sequential2 strategy.
            return await WriteFieldsAsync(new PatchRequest(parameters.AccountId, patchContent), 
                timeout, sessionId).ConfigureAwait(false);
        }
        
        /// <summary>
        /// Метод для создания аккаунта, если он отсутствует
        /// Ошибка, если аккаунт уже существует
        /// </summary>
        /// <param name="parameters">Параметры для патча: кто пишет, scope для валидации допустимая валидация посланных ключей,
        /// ID аккаунта</param>
        /// <param name="fields">Поля, которые нужно создать</param>
        public async Task<OperationResult> CreateAsync(
            PatchRequestParameters parameters,
            Dictionary<string, string> fields,
            TimeSpan? timeout = null,
            string sessionId = null)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }
            
            // Unlike WriteFieldsAsync, an empty fields dictionary is accepted here; only null
            // throws.
            if (fields == null) throw new ArgumentNullException(nameof(fields));

            // The same scope check as in WriteFieldsAsync; invalid keys give a locally built 400
            // result.
            var scopeValidator = new ScopeValidator(fields.Keys.ToList(), parameters.Scope);
            if (!scopeValidator.KeysAreValid)
            {
                return CreateInvalidKeysError(scopeValidator.ErrorMessage);
            }

            // этот признак нужно проставлять в любом случае
            fields["extend/createdby"] = parameters.WrittenBy;
            
            // No current record is read here. The fields, now including extend/createdby (which is
            // also written into the caller's dictionary), become the patch content unchanged.
            var patchContent = new PatchContent(fields);
            var accountId = parameters.AccountId;

            // Goes through the public Guid overload with no policies listed, so the PatchRequest
            // gets an empty skip-policy array.
            return await WriteFieldsAsync(accountId, patchContent, timeout, sessionId).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends ready-made patch content without reading the account or checking scope.
        /// skipValidationPolicies goes into the PatchRequest as given, and is an empty array when
        /// none are listed.
        /// </summary>
        public Task<OperationResult> WriteFieldsAsync(
            Guid accountId, 
            PatchContent body,
            TimeSpan? timeout = null,
            string sessionId = null, 
            params PropsPolicyType[] skipValidationPolicies)
        {
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }
            
            return WriteFieldsAsync(new PatchRequest(accountId, body, skipValidationPolicies), 
                timeout, sessionId);
        }

        #region NEWS
        
        [Obsolete("Use new method with BillingAccountsEvent")]
        public Task<OperationResult<NewsResponse>> GetNewsAsync(
            [NotNull] NewsRequest newsRequest, 
            TimeSpan? timeout = null,
            string sessionId = null) =>
            Events.GetNewsAsync(newsRequest, timeout);

        [Obsolete("Use new method with BillingAccountsEvent")]
        public Task<OperationResult<NewsResponse>> GetNewsAsync(
            [NotNull] NewsRequestBase newsRequest,
            TimeSpan? timeout = null, 
            string sessionId = null) =>
            Events.GetNewsAsync(newsRequest, timeout);
        
        #endregion
        
        /// <summary>
        /// Created on first read and reused afterwards; it is built from the same settings and the
        /// events cluster client factory.
        /// </summary>
        internal IBillingAccountsEventClient Events => 
            eventClient ?? (eventClient = new BillingAccountsEventClient(settings, eventsClusterClientFactory));

        /// <summary>
        /// Builds a 400 service error with a default ErrorStatus and the validator's message; no
        /// request is sent.
        /// </summary>
        private static OperationResult CreateInvalidKeysError(string errorMessage)
        {
            return OperationResult.CreateServiceError(400, default(ErrorStatus), 
                new List<string> { errorMessage });
        }
        
        /// <summary>
        /// The last step of every write: the factory turns the PatchRequest into a patch-or-create
        /// request, which is sent with the Sequential2 strategy and the caller's timeout.
        /// </summary>
        private Task<OperationResult> WriteFieldsAsync(PatchRequest patchRequest,
            TimeSpan? timeout = null,
            string sessionId = null)
        {
            var request = factory.PatchOrCreate(patchRequest, sessionId);
            
            return sender.SendAsync(request, 
                RequestStrategy.Sequential2, log, timeout);
        }
    }
}
