/*
 * Result of a login call, derived from the reply's status text.
 */
namespace Clients.SailPlay.Enums
{
    public enum ResponceStatus
    {
        Error,
        Success
    }
}
