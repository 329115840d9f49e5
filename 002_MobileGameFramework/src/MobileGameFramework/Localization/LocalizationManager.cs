namespace MobileGameFramework.Localization
{
    /// <summary>
    /// The framework's localization; the game translates through I2, its files only import the namespace
    /// </summary>
    public class LocalizationManager
    {
    }
}
