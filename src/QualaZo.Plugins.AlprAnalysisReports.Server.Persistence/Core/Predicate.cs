/*
 * One filter condition made of a column name, a comparison and a value; for
 * GetManyByPredicateAsync, the value must be a non-empty list.
 */
using System;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Core
{
    public class Predicate
    {
        public Predicate(string fieldName, Operator op, object value)
        {
            FieldName = fieldName;
            Operator = op;
            Value = value;
        }

        public string FieldName { get; set; }
        public Operator Operator { get; set; }
        public object Value { get; set; }
    }
}
