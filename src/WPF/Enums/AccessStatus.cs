/*
 * Result of an access check: not run, passed or failed.
 */
namespace Plugin.SailPlay.App.Wpf.Enums
{
    public enum AccessStatus
    {
        None,
        Success,
        Fail
    }
}
