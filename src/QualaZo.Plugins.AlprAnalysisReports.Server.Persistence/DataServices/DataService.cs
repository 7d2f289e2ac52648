/*
 * Generic SQL Server storage for one business type, using a table named exactly after the type.
 * Reads map rows straight to TBusiness through Dapper. Writes first pass the item through the
 * injected converter to get a BaseData row with Id, CreatedOn and ModifiedOn. The simple calls
 * give Dapper an unopened connection and let it open and close that connection. The bulk methods
 * open the connection themselves and run every step in one transaction: they stage values in a
 * session-local # temporary table with SqlBulkCopy, then delete, select or insert from it. Every
 * method reads the database manager's current configuration, so that configuration must be set
 * before any call.
 */
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Core;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.DataConverters;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Database;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Helpers;
using Dapper;
using Light.GuardClauses;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.DataServices
{
    /// <summary>
    /// Provides basic data services on a table.
    /// </summary>
    /// <typeparam name="TBusiness">The business entity.</typeparam>
    public class DataService<TBusiness> : IDataService<TBusiness> where TBusiness : class
    {
        /// <summary>
        /// Supplies DatabaseConfiguration, which each call reads again. It stays null until
        /// SetDatabaseInformation runs, and every method here dereferences it.
        /// </summary>
        private readonly PluginDatabaseManager _databaseManager;
        /// <summary>
        /// Used only by the insert, update and delete methods. Reads skip it and let Dapper map
        /// columns to TBusiness properties by name.
        /// </summary>
        private readonly IDataConverter<TBusiness> _dataConverter;


        /// <summary>
        /// Initializes a new instance of the <see cref="DataService{TBusiness}"/> class.
        /// </summary>
        /// <param name="databaseManager">The database manager.</param>
        /// <param name="dataConverter">The data converter.</param>
        public DataService(PluginDatabaseManager databaseManager, IDataConverter<TBusiness> dataConverter)
        {
            _databaseManager = databaseManager;
            _dataConverter = dataConverter;
        }

        /// <inheritdoc/>
        public async Task<TBusiness> GetAsync(long id)
        {
            using var sqlConnection = _databaseManager.DatabaseConfiguration.CreateSqlConnection();

            var selectQuery = $"SELECT TOP 1 * FROM [{typeof(TBusiness).Name}] WHERE Id = @Id";
            // QueryFirstAsync throws when no row has this Id rather than returning null; TOP 1
            // only stops the server from reading further.
            return await sqlConnection.QueryFirstAsync<TBusiness>(selectQuery, new { Id = id }).ConfigureAwait(false);
        }

        /// <summary>
        /// Pages through the rows whose predicate field is among the values in predicate.Value. The
        /// values are bulk-copied into a temporary table and matched with IN instead of being sent
        /// as one SQL parameter each. Example: skipResults 20 and maxResults 10 return the rows at positions
        /// 21 to 30 in Id order.
        /// </summary>
        public async Task<IEnumerable<TBusiness>> GetManyByPredicateAsync(uint maxResults, Predicate predicate, uint skipResults)
        {
            // Value must be a list. Anything else becomes null here and the guard throws, as it
            // does for an empty list, which also keeps values[0] below valid.
            var values = predicate.Value as IList;
            values.MustNotBeNullOrEmpty();

            IEnumerable<TBusiness> data = new List<TBusiness>();

            using var sqlConnection = _databaseManager.DatabaseConfiguration.CreateSqlConnection();
            // The connection must be open before BeginTransaction; Dapper opens a closed
            // connection itself only for a single command.
            if (sqlConnection.State == ConnectionState.Closed)
            {
                await sqlConnection.OpenAsync().ConfigureAwait(false);
            }

            // The temporary table, the bulk copy and the query share this transaction, so a
            // failure at any step rolls all of them back.
            using var transaction = sqlConnection.BeginTransaction();
            try
            {
                // Create table with clone of business schema, but no data
                string selectTableName = typeof(TBusiness).Name;
                // The # prefix makes a local temporary table that only this connection sees, so
                // concurrent calls on other connections can use the same name.
                string tempTableName = $"#Select_{selectTableName}";
                // SELECT TOP 0 ... INTO copies the column definition from the real table without
                // copying any rows.
                await sqlConnection.ExecuteAsync(
                        $"SELECT TOP 0 {predicate.FieldName} INTO [{tempTableName}] FROM [{selectTableName}]",
                        transaction: transaction)
                    .ConfigureAwait(false);

                // Bulk Copy data into temporary table
                using (var bulkCopy = new SqlBulkCopy(sqlConnection, SqlBulkCopyOptions.Default, transaction))
                {
                    // A batch size equal to the value count sends every value in a single batch.
                    bulkCopy.BatchSize = values.Count;
                    bulkCopy.DestinationTableName = tempTableName;

                    var dataTable = new DataTable();// Create values table to import
                    // The column type comes from the first value's runtime type, so every value in
                    // the list must have that same type.
                    dataTable.Columns.Add(predicate.FieldName, values[0].GetType());
                    bulkCopy.ColumnMappings.Add(predicate.FieldName, predicate.FieldName);

                    foreach (var val in values)
                    {
                        dataTable.Rows.Add(val);
                    }

                    // The bulk copy was built with the transaction, which SqlBulkCopy needs when
                    // its connection has one open.
                    await bulkCopy.WriteToServerAsync(dataTable).ConfigureAwait(false);
                }

                // Join and select from list
                var paginationQuery = $"ORDER BY {nameof(Data.BaseData.Id)} OFFSET {skipResults} ROWS FETCH NEXT {maxResults} ROWS ONLY";
                // The subquery reads the temporary table's only column, predicate.FieldName.
                var whereClause = $"WHERE {predicate.FieldName} IN (SELECT {predicate.FieldName} FROM {tempTableName})";
                var selectQuery = $"SELECT * FROM [{typeof(TBusiness).Name}] {whereClause} {paginationQuery}";
                // Dapper's QueryAsync buffers by default, so all rows are read before the
                // temporary table is dropped and the transaction ends.
                data = await sqlConnection.QueryAsync<TBusiness>(selectQuery, transaction: transaction).ConfigureAwait(false);

                // Drop temporary table
                await sqlConnection.ExecuteAsync($"DROP TABLE {tempTableName}", transaction: transaction).ConfigureAwait(false);

                transaction.Commit();
            }
            catch
            {
                // Undoes the temporary table and any partial work, then rethrows the original
                // exception unchanged.
                transaction.Rollback();
                throw;
            }
            return data;
        }

        /// <inheritdoc/>
        public async Task<IEnumerable<TBusiness>> GetListAsync(uint maxResults, IList<Predicate> predicatesAnd, IList<Predicate> predicatesOr, uint? skipResults = null)
        {
            using var sqlConnection = _databaseManager.DatabaseConfiguration.CreateSqlConnection();

            (string whereClause, IEnumerable<KeyValuePair<string, object>> parameters) = SqlQueryHelper.BuildWhereClause(predicatesAnd, predicatesOr);
            var paginationQuery = string.Empty;
            var topQuery = string.Empty;
            // With skipResults, the query is ordered by Id and paged with OFFSET/FETCH. Without
            // it, only TOP limits the count and no ORDER BY is added, so SQL Server chooses which
            // rows come first. Example: maxResults 50 with skipResults 0 gives ORDER BY Id OFFSET
            // 0 ROWS FETCH NEXT 50 ROWS ONLY, while a null skipResults gives SELECT TOP 50 *.
            if (skipResults.HasValue)
            {
                paginationQuery = $" ORDER BY {nameof(Data.BaseData.Id)} OFFSET {skipResults.Value} ROWS FETCH NEXT {maxResults} ROWS ONLY";
            }
            else
            {
                topQuery = $"TOP {maxResults}";
            }
            var selectQuery = $"SELECT {topQuery} * FROM [{typeof(TBusiness).Name}] {whereClause} {paginationQuery}";
            // Filter values are passed as the helper's Dapper parameters; only the uint limits are
            // written into the SQL text.
            return await sqlConnection.QueryAsync<TBusiness>(selectQuery, parameters).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<uint> GetCountAsync(IList<Predicate> predicatesAnd, IList<Predicate> predicatesOr)
        {
            using var sqlConnection = _databaseManager.DatabaseConfiguration.CreateSqlConnection();

            (string whereClause, IEnumerable<KeyValuePair<string, object>> parameters) = SqlQueryHelper.BuildWhereClause(predicatesAnd, predicatesOr);

            // Uses the same helper as GetListAsync for the where clause and parameters, so a count
            // and a list built from the same predicates cover the same rows.
            var selectQuery = $"SELECT COUNT(id) FROM [{typeof(TBusiness).Name}] {whereClause}";
            return await sqlConnection.QuerySingleAsync<uint>(selectQuery, parameters).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<long> InsertAsync(TBusiness item)
        {
            // Both timestamps are set in UTC on the converted row, replacing any values the
            // converter copied from the item.
            var data = _dataConverter.ToData(item);
            data.CreatedOn = DateTime.UtcNow;
            data.ModifiedOn = DateTime.UtcNow;

            using var sqlConnection = _databaseManager.DatabaseConfiguration.CreateSqlConnection();

            // We need to generate a field-value mapping to pass the values as parameters to the Dapper query
            (string fieldMappingClause, IList<KeyValuePair<string, object>> parameters) = SqlQueryHelper.BuildInsertClause(data);

            // Return the id of the inserted element
            string query = $"INSERT INTO [{typeof(TBusiness).Name}] " + fieldMappingClause + "; SELECT CAST(SCOPE_IDENTITY() as bigint);";
            // SCOPE_IDENTITY returns the identity this INSERT created in the same batch. It comes
            // back as numeric, so the cast to bigint lets Dapper map it to long.
            return await sqlConnection.QuerySingleAsync<long>(query, parameters).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task InsertManyAsync(IList<TBusiness> items)
        {
            // Conversion to data
            var allData = items.Select(business =>
            {
                // Each row reads the clock separately, so rows in one batch can carry slightly
                // different timestamps.
                var data = _dataConverter.ToData(business);
                data.CreatedOn = DateTime.UtcNow;
                data.ModifiedOn = DateTime.UtcNow;
                return data;
            }).ToList();

            // A single sql transaction is used for all 3 steps to ensure that the database handles one large operation (beneficial especially for logging)
            using var sqlConnection = _databaseManager.DatabaseConfiguration.CreateSqlConnection();
            // Opened here because BeginTransaction requires an open connection.
            if (sqlConnection.State == ConnectionState.Closed)
            {
                await sqlConnection.OpenAsync().ConfigureAwait(false);
            }
            using var transaction = sqlConnection.BeginTransaction();

            try
            {
                var tableName = typeof(TBusiness).Name;
                var tempTableName = $"#Insert_{tableName}";
                // The column list comes from the first row alone and is applied to every row.
                // First throws InvalidOperationException on an empty list before any SQL runs, and
                // the catch below rolls back.
                IList<string> propertiesToImport = SqlQueryHelper.BuildInsertPropertiesNames(allData.First());

                // The temporary table, the data table and the final INSERT column list are all
                // built from propertiesToImport. The INSERT ... SELECT * relies on the temporary
                // table's columns being in that same order.
                await sqlConnection.ExecuteAsync(SqlQueryHelper.BuildInsertTempTableScript(tableName, tempTableName, propertiesToImport), transaction: transaction).ConfigureAwait(false);

                using (var bulkCopy = new SqlBulkCopy(sqlConnection, SqlBulkCopyOptions.Default, transaction))
                {
                    bulkCopy.BatchSize = allData.Count;
                    bulkCopy.DestinationTableName = tempTableName;
                    // Each row is cast to object so the helper receives a List<object>; the data
                    // table's columns follow propertiesToImport.
                    var dataTable = SqlQueryHelper.CreateDataTable(allData.Cast<object>().ToList(), propertiesToImport);

                    // Write all data directly to the server (insert without the Id property)
                    await bulkCopy.WriteToServerAsync(dataTable.CreateDataReader()).ConfigureAwait(false);
                }

                // Insert the data from the temporary table into the destination table
                await sqlConnection.ExecuteAsync(
                    $"INSERT INTO [{tableName}] ({string.Join(",", propertiesToImport)}) SELECT * FROM [{tempTableName}]",
                    transaction: transaction)
                    .ConfigureAwait(false);

                // Drop temporary table
                await sqlConnection.ExecuteAsync($"DROP TABLE [{tempTableName}]", transaction: transaction).ConfigureAwait(false);

                transaction.Commit();
            }
            catch
            {
                // The rollback also discards the temporary table, because it was created inside
                // the transaction.
                transaction.Rollback();
                throw;
            }
        }

        /// <inheritdoc/>
        public async Task<bool> UpdateAsync(TBusiness item)
        {
            // Only ModifiedOn is stamped here, whereas InsertAsync stamps both timestamps.
            var data = _dataConverter.ToData(item);
            data.ModifiedOn = DateTime.UtcNow;

            using var sqlConnection = _databaseManager.DatabaseConfiguration.CreateSqlConnection();

            (string setClause, IList<KeyValuePair<string, object>> parameters) = SqlQueryHelper.BuildSetClause(data);

            var updateQuery = $"UPDATE [{typeof(TBusiness).Name}] {setClause} WHERE Id = @Id";
            // Id is added after the set clause is built because the WHERE clause reads it as @Id.
            parameters.Add(new KeyValuePair<string, object>("Id", data.Id));
            // Returns true when a row with this Id existed; a missing row gives false, not an
            // exception.
            return (await sqlConnection.ExecuteAsync(updateQuery, parameters).ConfigureAwait(false) > 0);
        }

        /// <inheritdoc/>
        public async Task<bool> DeleteAsync(TBusiness item)
        {
            // The item is converted only to read its Id.
            var data = _dataConverter.ToData(item);

            using var sqlConnection = _databaseManager.DatabaseConfiguration.CreateSqlConnection();

            var deleteQuery = $"DELETE FROM [{typeof(TBusiness).Name}] WHERE Id = @Id";
            // Returns false when no row had that Id.
            return (await sqlConnection.ExecuteAsync(deleteQuery, new { data.Id }).ConfigureAwait(false) > 0);
        }

        /// <inheritdoc/>
        public async Task<bool> DeleteManyAsync(IList<Predicate> predicatesAnd, IList<Predicate> predicatesOr)
        {
            using var sqlConnection = _databaseManager.DatabaseConfiguration.CreateSqlConnection();

            (string whereClause, IEnumerable<KeyValuePair<string, object>> parameters) = SqlQueryHelper.BuildWhereClause(predicatesAnd, predicatesOr);
            var deleteQuery = $"DELETE FROM [{typeof(TBusiness).Name}] {whereClause}";
            // Returns true when the filter removed at least one row. No explicit transaction is
            // used because this is a single statement.
            return (await sqlConnection.ExecuteAsync(deleteQuery, parameters).ConfigureAwait(false) > 0);
        }

        /// <summary>
        /// Deletes every row whose Id is in the list: the ids are staged in a temporary bigint
        /// table and removed through one IN subquery inside one transaction. Duplicate ids are
        /// harmless because IN matches each row once. An empty list creates and drops the table and
        /// deletes nothing.
        /// </summary>
        public async Task DeleteManyByIdsAsync(IList<long> ids)
        {
            // A single transaction is used to ensure that the database handles one large operation (beneficial especially for logging)
            using var sqlConnection = _databaseManager.DatabaseConfiguration.CreateSqlConnection();
            // Opened explicitly because the transaction below needs an open connection.
            if (sqlConnection.State == ConnectionState.Closed)
            {
                await sqlConnection.OpenAsync().ConfigureAwait(false);
            }

            using var transaction = sqlConnection.BeginTransaction();
            try
            {
                var tableName = typeof(TBusiness).Name;
                var tempTableName = $"#DEL_{tableName}";

                // The table is created explicitly with a bigint column, which matches the long
                // values placed in the data table.
                await sqlConnection.ExecuteAsync($"CREATE TABLE [{tempTableName}] ({nameof(Data.BaseData.Id)} bigint)", transaction: transaction).ConfigureAwait(false);

                using (var bulkCopy = new SqlBulkCopy(sqlConnection, SqlBulkCopyOptions.Default, transaction))
                {
                    bulkCopy.BatchSize = ids.Count;
                    bulkCopy.DestinationTableName = tempTableName;

                    var dataTable = new DataTable();// Create values table to import
                    dataTable.Columns.Add(nameof(Data.BaseData.Id), typeof(long));
                    // Maps the data table column to the temporary table column of the same name.
                    bulkCopy.ColumnMappings.Add(nameof(Data.BaseData.Id), nameof(Data.BaseData.Id));

                    foreach (var id in ids)
                    {
                        dataTable.Rows.Add(id);
                    }

                    await bulkCopy.WriteToServerAsync(dataTable).ConfigureAwait(false);
                }

                // Join and select from list
                var whereClause = $"WHERE Id IN (SELECT Id FROM [{tempTableName}])";
                var deleteQuery = $"DELETE FROM [{tableName}] {whereClause}";
                // The count of deleted rows is discarded, so callers are not told how many ids
                // matched.
                await sqlConnection.ExecuteAsync(deleteQuery, transaction: transaction).ConfigureAwait(false);

                // Drop temporary table
                await sqlConnection.ExecuteAsync($"DROP TABLE {tempTableName}", transaction: transaction).ConfigureAwait(false);

                transaction.Commit();
            }
            catch
            {
                transaction.Rollback();
                throw;
            }
        }
    }
}
