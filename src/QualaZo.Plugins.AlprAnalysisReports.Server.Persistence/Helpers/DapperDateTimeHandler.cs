/*
 * Passes DateTime parameters to the database unchanged, and marks every DateTime read back as UTC.
 */
using System;
using System.Data;
using Dapper;
using Light.GuardClauses;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Helpers
{
    public class DapperDateTimeHandler : SqlMapper.TypeHandler<DateTime>
    {
        public override void SetValue(IDbDataParameter parameter, DateTime value)
        {
            parameter.MustNotBeNull(nameof(parameter)).Value = value;
        }

        public override DateTime Parse(object value)
        {
            // SpecifyKind only relabels the value: a stored 10:00 reads back as 10:00 UTC, and the
            // clock time is not shifted.
            return DateTime.SpecifyKind(value.MustBeOfType<DateTime>(nameof(value)), DateTimeKind.Utc);
        }
    }
}
