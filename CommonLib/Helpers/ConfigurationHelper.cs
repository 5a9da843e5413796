using System.Configuration;

namespace CommonLib.Helpers
{
    /// <summary>
    /// Reads and writes the appSettings of the program's configuration file.
    /// </summary>
    public static class ConfigurationHelper
    {
        private static Configuration configuration;

        private static Configuration Configuration =>
            configuration ?? (configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None));

        /// <summary>
        /// Returns "" for a key the file does not hold.
        /// </summary>
        public static string Read(string key)
        {
            return Configuration.AppSettings.Settings[key]?.Value ?? string.Empty;
        }

        /// <summary>
        /// Changes the value in memory, adding the key if it is missing; Save writes it to the file.
        /// </summary>
        public static void Write(string key, string value)
        {
            var settings = Configuration.AppSettings.Settings;
            if (settings[key] == null)
                settings.Add(key, value);
            else
                settings[key].Value = value;
        }

        public static void Save()
        {
            Configuration.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }
    }
}
