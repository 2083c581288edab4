/*
 * Body of a location reply; only the address is read.
 */
namespace Clients.MtsPremium.ResponceContent
{
    public class LocationResponceContent
    {
        public string Address { get; set; }
    }
}
