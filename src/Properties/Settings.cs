/*
 * Creates the instance that Default returns, wrapped by Synchronized so its settings are
 * synchronized across threads.
 */
namespace ThermoFisher.UXLibrary.Themes.Properties
{
    internal sealed partial class Settings
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public Settings()
        {
        }
    }
}
