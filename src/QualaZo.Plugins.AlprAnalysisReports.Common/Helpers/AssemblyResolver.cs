/*
 * Base of the plug-in's assembly resolvers: once hooked, it answers the app domain's failed
 * assembly loads with the file that GetAssemblyPath names, when that file exists.
 */
using System;
using System.IO;
using System.Reflection;
using Genetec.Sdk.Diagnostics.Logging.Core;

namespace QualaZo.Plugins.AlprAnalysisReports.Common.Helpers
{
    public abstract class AssemblyResolver
    {
        protected AssemblyResolver(Logger logger)
        {
            Logger = logger;
        }

        protected Logger Logger { get; }

        public void Hook() => AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;

        public void Unhook() => AppDomain.CurrentDomain.AssemblyResolve -= OnAssemblyResolve;

        /// <summary>The file that should hold the assembly, or null when there is none.</summary>
        protected abstract string GetAssemblyPath(AssemblyName assemblyName);

        private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            var path = GetAssemblyPath(new AssemblyName(args.Name));
            return path != null && File.Exists(path) ? Assembly.LoadFrom(path) : null;
        }
    }
}
