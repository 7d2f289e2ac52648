/*
 * Builds CohortTileContent from a report row when its Type field is the cohort report type guid.
 * Otherwise it returns the base builder's result. Guid fields default to Guid.Empty, and other
 * fields default to null when missing or of another type.
 */
using System;
using QualaZo.Plugins.AlprAnalysisReports.Common.Globals;
using QualaZo.Plugins.AlprAnalysisReports.Common.Properties;
using Genetec.Sdk.Workspace.Components.ContentBuilder;

namespace QualaZo.Plugins.AlprAnalysisReports.Client.Tiles.Cohort
{
    /// <summary>
    /// ContentBuilder class for cohort report tiles
    /// </summary>
    public sealed class CohortTileContentBuilder : ContentBuilder
    {
        ///<inheritdoc/>
        public override string Name => Resources.STE_TITLE_COHORTREPORTTILEVIEW;

        ///<inheritdoc/>
        public override Guid UniqueId => new Guid("8EBD8874-1198-4A48-A8B5-9518B138E483");

        ///<inheritdoc/>
        public override int Priority => 100;

        ///<inheritdoc/>
        public override Genetec.Sdk.Workspace.Pages.Contents.Content BuildContent(ContentBuilderContext context)
        {
            // Rows whose Type is null or not a Guid also go to the base builder.
            if (!(context.Fields["Type"] is Guid contentType) || contentType != PluginGlobals.CohortReportTypeGuid)
            {
                return base.BuildContent(context);
            }

            // Tagging the content with CohortTileViewBuilder.Id ties it to that tile view builder.
            var content = new CohortTileContent(CohortTileViewBuilder.Id);

            content.Initialize(Workspace);

            content.ReadId = (context.Fields["ReadId"] as Guid?) ?? Guid.Empty;
            content.AlprUnit = (context.Fields["AlprUnit"] as Guid?) ?? Guid.Empty;
            content.ContextImage = context.Fields["ContextImage"] as byte[];
            content.LprImage = context.Fields["PlateImage"] as byte[];
            content.LicensePlate = context.Fields["LicensePlate"] as string;
            content.SourceId = (context.Fields["SourceEntityGuid"] as Guid?) ?? Guid.Empty;
            // A null timestamp here later makes the tile view model skip fetching the full images.
            content.Timestamp = context.Fields["ReadTimestamp"] as DateTime?;

            return content;
        }
    }
}
