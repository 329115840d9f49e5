namespace MobileGameFramework.SharingSystems
{
    /// <summary>
    /// The sharing service (MGFConfiguration.Sharing); the game shares nothing through it, its files only import the namespace
    /// </summary>
    public class SharingManager
    {
    }
}
