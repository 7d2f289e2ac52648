/*
 * Stand-in for the platform SDK's workspace (not served): pages, their descriptors, the report
 * page that a report plug-in fills with its columns and filters, and the custom report filter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;

namespace Genetec.Sdk.Workspace.Pages
{
    public enum TaskIconColor
    {
        Blue,
        Yellow,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PageAttribute : Attribute
    {
        public PageAttribute(Type descriptorType)
        {
            DescriptorType = descriptorType;
        }

        public Type DescriptorType { get; }
    }

    /// <summary>What the workspace shows of a page type before it is opened.</summary>
    public abstract class PageDescriptor
    {
        protected IEngine m_sdk;

        public abstract string Name { get; }

        public abstract Guid Type { get; }

        public abstract Guid CategoryId { get; }

        public abstract TaskIconColor IconColor { get; }

        public abstract ImageSource Icon { get; }

        public abstract ImageSource Thumbnail { get; }

        public virtual bool HasPrivilege() => true;

        internal void Initialize(IEngine sdk) => m_sdk = sdk;
    }

    public abstract class Page
    {
        protected Workspace Workspace { get; private set; }

        internal void Initialize(Workspace workspace) => Workspace = workspace;
    }

    /// <summary>A report page: the platform runs its query and shows the rows in these fields.</summary>
    public abstract class ReportPage : Page
    {
        public abstract List<ReportField> Fields { get; }

        public virtual bool SupportsTiles => false;

        public virtual bool SupportsCharts => false;

        protected virtual List<EntityType> EntityTypes { get; } = new List<EntityType>();

        protected virtual bool DisplayEntityFilter => false;

        protected virtual bool DisplayTimeRangeFilter => false;

        protected virtual ReportFilter CustomFilter => null;

        protected virtual byte[] Serialize() => null;

        protected virtual void Deserialize(byte[] data)
        {
        }

        /// <summary>One column of the report's rows.</summary>
        public class ReportField
        {
            public string Name { get; set; }

            public string DisplayName { get; set; }

            public ReportFieldType Type { get; set; }

            public bool IsVisible { get; set; }

            public bool IsSource { get; set; }

            public double InitialWidth { get; set; }

            public double ImageMaxHeight { get; set; }

            public double ImageMaxWidth { get; set; }
        }
    }

    /// <summary>The report's own filter view; its filter data is the custom query's filter.</summary>
    public abstract class ReportFilter : UserControl
    {
        /// <summary>Null or empty resets the filter to its defaults.</summary>
        public abstract string FilterData { get; set; }
    }
}

namespace Genetec.Sdk.Workspace.Pages.Contents
{
    /// <summary>What a tile shows.</summary>
    public abstract class Content
    {
        protected Workspace Workspace { get; private set; }

        public void Initialize(Workspace workspace) => Workspace = workspace;
    }

    /// <summary>Content shown by the tile view builder whose id it carries.</summary>
    public abstract class TilePluginContent : Content
    {
        protected TilePluginContent(Guid tilePlugin)
        {
        }
    }
}
