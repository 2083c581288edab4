/*
 * Fetches a location's address from the location service with the bearer token from the config,
 * and hands back the whole RestSharp response so callers can also read the status.
 */
using Clients.MtsPremium.Models;
using Clients.MtsPremium.ResponceContent;
using LazyCache;
using RestSharp;

namespace Clients.MtsPremium.Clients
{
    public class PremiumClient
    {
        private readonly MtsConfig _config;

        public PremiumClient(MtsConfig config, IAppCache appCache)
        {
            _config = config;
        }

        /// <returns>Data is null unless the server found the location for this token.</returns>
        public IRestResponse<LocationResponceContent> GetLocationData(string locationId)
        {
            var request = new RestRequest("api/v1/locations/{id}", Method.GET)
                .AddUrlSegment("id", locationId)
                .AddHeader("Authorization", "Bearer " + _config.AuthorizationToken);

            // Builds a new RestClient for each call; a location id of "7" requests
            // api/v1/locations/7 on _config.Server.
            var response = new RestClient(_config.Server).Execute<LocationResponceContent>(request);
            // IsSuccessful is false for a non-2xx status or a transport error, so a 401 or 404
            // body never reaches callers as Data.
            if (!response.IsSuccessful)
                response.Data = null;

            return response;
        }
    }
}
