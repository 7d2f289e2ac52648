/*
 * Turns a report row's fields into a SpeedTileContent when the row's Type field equals the speed
 * report type guid, and defers to the base builder for every other row. Missing or mistyped Guid
 * fields become Guid.Empty, other missing fields become null, and a TimeSpan total time becomes an
 * hh:mm:ss string.
 */
using System;
using QualaZo.Plugins.AlprAnalysisReports.Common.Globals;
using QualaZo.Plugins.AlprAnalysisReports.Common.Properties;
using Genetec.Sdk.Workspace.Components.ContentBuilder;

namespace QualaZo.Plugins.AlprAnalysisReports.Client.Tiles.Speed
{
    /// <summary>
    /// ContentBuilder class for speed report tiles
    /// </summary>
    public sealed class SpeedTileContentBuilder : ContentBuilder
    {
        ///<inheritdoc/>
        public override string Name => Resources.STE_TITLE_TIMEANDSPEED;

        ///<inheritdoc/>
        public override Guid UniqueId => new Guid("399911B4-D639-4D77-8FB6-96C056770E60");

        ///<inheritdoc/>
        public override int Priority => 100;

        ///<inheritdoc/>
        public override Genetec.Sdk.Workspace.Pages.Contents.Content BuildContent(ContentBuilderContext context)
        {
            // The pattern match also fails when Type is null or not a Guid, so those rows fall
            // back to the base builder as well.
            if (!(context.Fields["Type"] is Guid contentType) || contentType != PluginGlobals.SpeedReportTypeGuid)
            {
                return base.BuildContent(context);
            }

            // Tagging the content with SpeedTileViewBuilder.Id ties it to that tile view builder.
            var content = new SpeedTileContent(SpeedTileViewBuilder.Id);

            content.Initialize(Workspace);

            content.SourceId = (context.Fields["SourceEntityGuid"] as Guid?) ?? Guid.Empty;
            content.AlprUnit1 = (context.Fields["AlprUnit1"] as Guid?) ?? Guid.Empty;
            content.AlprUnit2 = (context.Fields["AlprUnit2"] as Guid?) ?? Guid.Empty;
            content.Read1Id = (context.Fields["Read1Id"] as Guid?) ?? Guid.Empty;
            content.Read2Id = (context.Fields["Read2Id"] as Guid?) ?? Guid.Empty;
            content.LicensePlate = context.Fields["LicensePlate"] as string;
            content.ContextImage1 = context.Fields["ContextImage1"] as byte[];
            content.ContextImage2 = context.Fields["ContextImage2"] as byte[];
            content.LprImage1 = context.Fields["PlateImage1"] as byte[];
            content.LprImage2 = context.Fields["PlateImage2"] as byte[];
            // as DateTime? yields null for any value that is not a DateTime.
            content.Timestamp1 = context.Fields["ReadTimestamp1"] as DateTime?;
            content.Timestamp2 = context.Fields["ReadTimestamp2"] as DateTime?;
            content.AverageSpeed = context.Fields["AverageSpeed"] as string;
            // hh is the hours component from 0 to 23, so 1 day, 2 h, 3 min and 4 s renders as
            // 02:03:04 and the day is dropped.
            content.TotalTime = context.Fields["TotalTime"] is TimeSpan time ? time.ToString(@"hh\:mm\:ss") : string.Empty;

            return content;
        }
    }
}
