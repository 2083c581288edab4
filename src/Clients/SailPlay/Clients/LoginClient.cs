/*
 * Logs a store department in by sending its id, key and PIN code as query parameters, and writes
 * the status code and any returned message to the Serilog logger.
 */
using Clients.SailPlay.Models;
using Clients.SailPlay.ResponceContent;
using LazyCache;
using RestSharp;
using Serilog;

namespace Clients.SailPlay.Clients
{
    public class LoginClient
    {
        private readonly SailPlayConfig _config;
        private readonly ILogger _logger;

        public LoginClient(SailPlayConfig config, ILogger logger, IAppCache appCache)
        {
            _config = config;
            _logger = logger;
        }

        public IRestResponse<LoginResponceContent> Login()
        {
            var request = new RestRequest("api/v2/login/", Method.GET)
                .AddQueryParameter("store_department_id", _config.StoreDepartmentId)
                .AddQueryParameter("store_department_key", _config.StoreDepartmentKey)
                .AddQueryParameter("pin_code", _config.PinCode);

            var response = new RestClient(_config.Server).Execute<LoginResponceContent>(request);
            // Data can be null when no body was parsed, so Message is read with ?.; only the
            // department id goes to the log, not the key or PIN.
            _logger.Information("SailPlay login of {StoreDepartmentId}: {StatusCode} {Message}", _config.StoreDepartmentId, response.StatusCode, response.Data?.Message);
            // Data is kept even on a failed call, so callers tell success by the parsed Status.
            return response;
        }
    }
}
