/*
 * Tells the base AssemblyResolver where a requested assembly should be found. It reads the
 * plugin's client module path from a machine-wide registry value and expects the assembly as a
 * .dll with the same simple name in that module's directory. When the value or its directory is
 * missing, it logs at debug level and returns null.
 */
namespace QualaZo.Plugins.AlprAnalysisReports.Client.Helpers
{
    using System.IO;
    using System.Reflection;

    using QualaZo.Plugins.AlprAnalysisReports.Common.Helpers;

    using Genetec.Sdk.Diagnostics.Logging.Core;

    using Microsoft.Win32;

    /// <summary>
    /// Resolver to help locate assemblies loaded by QualaZo Plugins AlprAnalysisReports client.
    /// </summary>
    public sealed class ClientAssemblyResolver : AssemblyResolver
    {
        /// <summary>
        /// PluginName is a const, so it already has its value when this static field is
        /// initialized, even though it is declared below.
        /// </summary>
        private static readonly string RegistryKeyName =
            $"HKEY_LOCAL_MACHINE\\SOFTWARE\\Genetec\\Security Center\\Plugins\\{PluginName}";

        private const string PluginName = "QualaZo.Plugins.AlprAnalysisReports";
        private const string RegistryValueName = "ClientModule";

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientAssemblyResolver"/> class.
        /// </summary>
        public ClientAssemblyResolver()
            : base(Logger.CreateClassLogger(typeof(ClientAssemblyResolver)))
        {
        }

        /// <summary>
        /// <see cref="AssemblyResolver"/>
        /// </summary>
        protected override string GetAssemblyPath(AssemblyName assemblyName)
        {
            // Registry.GetValue returns null when the key is absent and the string.Empty default
            // when only the value is absent. The "as string" cast also turns a non-string value
            // into null, so all three cases reach the check below.
            var assemblyClientPath = Registry.GetValue(RegistryKeyName, RegistryValueName, string.Empty) as string;

            if (string.IsNullOrEmpty(assemblyClientPath))
            {
                Logger.TraceDebug($"Registry key '{RegistryKeyName}' not found for plugin: {PluginName}.");
                return null;
            }

            // Example: "C:\Plugins\X\Client.dll" gives "C:\Plugins\X". A bare root path gives
            // null, which becomes empty.
            var pluginDirectory = Path.GetDirectoryName(assemblyClientPath) ?? string.Empty;
            if (string.IsNullOrEmpty(pluginDirectory))
            {
                Logger.TraceDebug($"Could not find directory '{pluginDirectory}' for plugin: {PluginName}.");
                return null;
            }

            // Example: a request for Autofac gives "C:\Plugins\X\Autofac.dll". Version and culture
            // are ignored, and the file's existence is not checked here.
            return Path.Combine(pluginDirectory, $"{assemblyName.Name}.dll");
        }
    }
}
