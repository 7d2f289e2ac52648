/*
 * Reads the plate image, the context image and the plate state from the first row of a DataTable.
 * The public overloads check the table for null. The private overloads look up each column by its
 * fixed name and cast the cell; a database null gives null.
 */
namespace QualaZo.Plugins.AlprAnalysisReports.Client.Helpers
{
    using System.Data;

    using Light.GuardClauses;

    /// <summary>
    /// Provides helper methods to manage license plate read context.
    /// </summary>
    public static class ReadDataHelper
    {
        /// <summary>
        /// Obtains the plate image from the given data table.
        /// </summary>
        /// <param name="dataTable">The table containing the data. Expected is a vertical table of a single row.</param>
        public static byte[] GetLprImage(DataTable dataTable)
        {
            // An empty table makes Rows[0] throw. Rows after the first are ignored.
            return GetLprImage(dataTable.MustNotBeNull(nameof(dataTable)).Rows[0]);
        }

        /// <summary>
        /// Obtains the context image from the given data table.
        /// </summary>
        /// <param name="dataTable">The table containing the data. Expected is a vertical table of a single row.</param>
        public static byte[] GetContextImage(DataTable dataTable)
        {
            return GetContextImage(dataTable.MustNotBeNull(nameof(dataTable)).Rows[0]);
        }

        /// <summary>
        /// Obtains the plate state from the given data table.
        /// </summary>
        /// <param name="dataTable">The table containing the data. Expected is a vertical table of a single row.</param>
        public static string GetPlateState(DataTable dataTable)
        {
            return GetPlateState(dataTable.MustNotBeNull(nameof(dataTable)).Rows[0]);
        }

        private static byte[] GetLprImage(DataRow row)
        {
            // The column name must match the table schema exactly, or the indexer throws. A cell of
            // another type makes the cast throw InvalidCastException.
            return row.IsNull("LprImage") ? null : (byte[]) row["LprImage"];
        }

        private static byte[] GetContextImage(DataRow row)
        {
            return row.IsNull("ContextImage") ? null : (byte[]) row["ContextImage"];
        }

        private static string GetPlateState(DataRow row)
        {
            // Same rules as the image lookups: a missing column throws, and a non-string cell fails
            // the cast.
            return row.IsNull("PlateState") ? null : (string) row["PlateState"];
        }
    }
}
