/*
 * Login reply deserialised from JSON, with the raw status text mapped to an enum.
 */
using Clients.SailPlay.Enums;
using RestSharp.Deserializers;

namespace Clients.SailPlay.ResponceContent
{
    public class LoginResponceContent
    {
        /// <summary>The service's "status": "ok" or "error".</summary>
        [DeserializeAs(Name = "status")]
        public string StatusName { get; set; }

        /// <summary>
        /// Any value other than exactly "ok", including null or "OK", gives Error.
        /// </summary>
        public ResponceStatus Status => StatusName == "ok" ? ResponceStatus.Success : ResponceStatus.Error;

        public string Token { get; set; }

        public string Message { get; set; }
    }
}
