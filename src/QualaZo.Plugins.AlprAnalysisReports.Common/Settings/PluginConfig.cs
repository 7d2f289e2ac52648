/*
 * Serializable settings holder; CreateDefault returns an instance with IsDefault true, while a
 * plainly constructed one has it false.
 */
namespace QualaZo.Plugins.AlprAnalysisReports.Common.Settings
{
    [System.Serializable]
    public sealed class PluginConfig
    {
        public bool IsDefault { get; set; }

        public static PluginConfig CreateDefault()
        {
            return new PluginConfig
            {
                IsDefault = true,
            };
        }
    }
}
