/*
 * Lists the comparisons a Predicate can apply between its field and value.
 */
namespace QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Core
{
    public enum Operator
    {
        Eq,
        Gt,
        Ge,
        Lt,
        Le,
        Like,
    }
}
