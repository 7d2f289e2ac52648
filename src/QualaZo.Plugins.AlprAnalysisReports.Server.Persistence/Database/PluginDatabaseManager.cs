/*
 * Database manager handed to each DataService. It holds the connection configuration set through
 * SetDatabaseInformation and builds the creation script by inserting the requested database name
 * into the embedded script. Its constructor registers Dapper handlers for DateTime and byte[]
 * values.
 */
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.DatabaseScripts;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Helpers;
using Dapper;
using Genetec.Sdk.Plugin;
using System;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Database
{
    /// <summary>
    /// The database manager for the plugin.
    /// </summary>
    /// <seealso cref="Genetec.Sdk.Plugin.DatabaseManager" />
    public class PluginDatabaseManager : DatabaseManager
    {
        private const string DefaultDatabaseName = "DATABASE_NAME";

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginDatabaseManager"/> class.
        /// </summary>
        public PluginDatabaseManager()
        {
            // SqlMapper is static, so these handlers apply to every Dapper call in the app domain,
            // not just this plugin's.
            SqlMapper.AddTypeHandler(typeof(DateTime), new DapperDateTimeHandler());
            SqlMapper.AddTypeHandler(typeof(byte[]), new DapperBytesHandler());
        }

        /// <summary>
        /// Gets the database configuration used to access the database.
        /// </summary>
        /// <value>
        /// The database configuration.
        /// </value>
        public DatabaseConfiguration DatabaseConfiguration { get; private set; }

        /// <inheritdoc/>
        public override string GetSpecificCreationScript(string databaseName)
        {
            // String.Replace changes every occurrence, so both CREATE DATABASE [DATABASE_NAME] and
            // USE [DATABASE_NAME] receive the given name.
            return Resources.CreateDatabase.Replace(DefaultDatabaseName, databaseName);
        }

        /// <inheritdoc/>
        public override void SetDatabaseInformation(DatabaseConfiguration databaseConfiguration)
        {
            this.DatabaseConfiguration = databaseConfiguration;
        }
    }
}
