/*
 * Address of the location server, the bearer token and a location id.
 */
namespace Clients.MtsPremium.Models
{
    public class MtsConfig
    {
        public string Server { get; set; }

        public string AuthorizationToken { get; set; }

        public string LocationId { get; set; }
    }
}
