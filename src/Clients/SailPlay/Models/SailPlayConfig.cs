/*
 * Credentials of one store department and the login server's address, all sent by the login
 * client.
 */
namespace Clients.SailPlay.Models
{
    public class SailPlayConfig
    {
        public string StoreDepartmentId { get; set; }

        public string StoreDepartmentKey { get; set; }

        public string PinCode { get; set; }

        public string Server { get; set; }
    }
}
