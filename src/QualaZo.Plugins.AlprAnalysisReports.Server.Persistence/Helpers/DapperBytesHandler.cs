/*
 * Converts byte arrays to Base64 text when Dapper writes a parameter, and decodes the column's
 * text back into bytes when reading.
 */
using System;
using System.Data;
using Dapper;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Helpers
{
    public class DapperBytesHandler : SqlMapper.TypeHandler<byte[]>
    {
        public override void SetValue(IDbDataParameter parameter, byte[] value)
        {
            parameter.Value = Convert.ToBase64String(value);
        }

        public override byte[] Parse(object value)
        {
            return Convert.FromBase64String(value.ToString());
        }
    }
}
