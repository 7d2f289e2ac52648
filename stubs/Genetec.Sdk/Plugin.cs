/*
 * Stand-in for the platform SDK (not served): the plug-in base that a host loads, and the
 * database types through which a plug-in with its own database gets its connection.
 */
using System;
using System.Data.SqlClient;

namespace Genetec.Sdk.Plugin
{
    public abstract class Plugin : IDisposable
    {
        protected IEngine Engine { get; private set; }

        protected Guid PluginGuid { get; private set; }

        /// <summary>Called by the host once it has made the plug-in's role.</summary>
        public void Initialize(IEngine engine, Guid pluginGuid)
        {
            Engine = engine;
            PluginGuid = pluginGuid;
            OnPluginLoaded();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected abstract void OnPluginLoaded();

        protected abstract void Dispose(bool disposing);
    }

    /// <summary>Implemented by a plug-in that keeps its own database.</summary>
    public interface IPluginDatabaseSupport
    {
        DatabaseManager DatabaseManager { get; }
    }

    public abstract class DatabaseManager
    {
        public abstract string GetSpecificCreationScript(string databaseName);

        public abstract void SetDatabaseInformation(DatabaseConfiguration databaseConfiguration);
    }

    /// <summary>The connection to the plug-in's database, as the host configured it.</summary>
    public sealed class DatabaseConfiguration
    {
        public DatabaseConfiguration(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; }

        public SqlConnection CreateSqlConnection() => new SqlConnection(ConnectionString);
    }
}
