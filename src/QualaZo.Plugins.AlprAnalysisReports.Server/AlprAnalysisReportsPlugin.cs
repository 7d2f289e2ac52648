/*
 * The plug-in role that the platform loads. On load it builds the container, gives the engine
 * service its engine, resolves both query handlers with this plug-in's guid and listens to the
 * report manager: custom queries of the cohort or the speed report type go to the custom query
 * handler, activity-trail queries to the activity trails handler, and every cancellation to both.
 * The host reaches the plug-in's database manager through IPluginDatabaseSupport.
 */
using Genetec.Sdk;
using Genetec.Sdk.Diagnostics.Logging.Core;
using Genetec.Sdk.EventsArgs;
using Genetec.Sdk.Plugin;
using Genetec.Sdk.Queries;
using QualaZo.Plugins.AlprAnalysisReports.Common.Globals;
using QualaZo.Plugins.AlprAnalysisReports.Server.Args;
using QualaZo.Plugins.AlprAnalysisReports.Server.Containers;
using QualaZo.Plugins.AlprAnalysisReports.Server.Handlers;

namespace QualaZo.Plugins.AlprAnalysisReports.Server;

public sealed class AlprAnalysisReportsPlugin : Plugin, IPluginDatabaseSupport
{
    private ContainerManager _containerManager;
    private ICustomQueryHandler _customQueryHandler;
    private IActivityTrailsQueryHandler _activityTrailsQueryHandler;

    public DatabaseManager DatabaseManager => _containerManager.ResolveDatabaseManager();

    protected override void OnPluginLoaded()
    {
        _containerManager = new ContainerManager(() => Logger.CreateClassLogger(typeof(AlprAnalysisReportsPlugin)));
        _containerManager.ResolveEngineService().Initialize(Engine);
        _customQueryHandler = _containerManager.ResolveCustomQueryHandler(PluginGuid);
        _activityTrailsQueryHandler = _containerManager.ResolveActivityTrailsQueryHandler(PluginGuid);

        Engine.ReportManager.QueryReceived += OnQueryReceived;
        Engine.ReportManager.QueryCancelled += OnQueryCancelled;
    }

    protected override void Dispose(bool disposing)
    {
        if (!disposing || _containerManager == null)
        {
            return;
        }

        Engine.ReportManager.QueryReceived -= OnQueryReceived;
        Engine.ReportManager.QueryCancelled -= OnQueryCancelled;
        _containerManager.Dispose();
    }

    private void OnQueryReceived(object sender, ReportQueryReceivedEventArgs e)
    {
        switch (e.Query)
        {
            case CustomQuery query when query.CustomReportId == PluginGlobals.CohortReportTypeGuid || query.CustomReportId == PluginGlobals.SpeedReportTypeGuid:
                _customQueryHandler.ProcessQueryReceived(new CustomReportQueryReceivedArgs(e));
                break;
            case ActivityTrailsQuery:
                _activityTrailsQueryHandler.ProcessQueryReceived(new ActivityTrailsReportQueryReceivedArgs(e));
                break;
        }
    }

    private void OnQueryCancelled(object sender, ReportQueryCancelledEventArgs e)
    {
        _customQueryHandler.ProcessQueryCancelled(new CustomReportQueryCancelledArgs(e));
        _activityTrailsQueryHandler.ProcessQueryCancelled(new ActivityTrailsReportQueryCancelledArgs(e));
    }
}
