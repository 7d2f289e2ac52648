/*
 * Stand-in for the platform SDK's workspace (not served): tile views and their builders, and the
 * content builders that turn a report row into tile content.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Genetec.Sdk.Workspace.Pages.Contents;

namespace Genetec.Sdk.Workspace.Components
{
    public enum Placement
    {
        Inline,
        Overlay,
    }
}

namespace Genetec.Sdk.Workspace.Components.TileView
{
    public sealed class TilePluginContext
    {
        public TilePluginContext(Content content)
        {
            Content = content;
        }

        public Content Content { get; }
    }

    public abstract class TileView
    {
        public abstract UIElement View { get; }

        public Placement Placement { get; set; }

        public abstract void Update(TilePluginContext context);
    }

    public abstract class TileViewBuilder : Component
    {
        public abstract string Name { get; }

        public abstract Guid UniqueId { get; }

        public abstract TileView CreateView();

        public abstract bool IsSupported(TilePluginContext context);
    }
}

namespace Genetec.Sdk.Workspace.Components.ContentBuilder
{
    /// <summary>The fields of one report row, by column name; a missing field reads as null.</summary>
    public sealed class ContentBuilderFields
    {
        private readonly IDictionary<string, object> _values;

        public ContentBuilderFields(IDictionary<string, object> values)
        {
            _values = values;
        }

        public object this[string name] => _values.TryGetValue(name, out var value) ? value : null;
    }

    public sealed class ContentBuilderContext
    {
        public ContentBuilderContext(IDictionary<string, object> fields)
        {
            Fields = new ContentBuilderFields(fields);
        }

        public ContentBuilderFields Fields { get; }
    }

    public abstract class ContentBuilder : Component
    {
        public abstract string Name { get; }

        public abstract Guid UniqueId { get; }

        public virtual int Priority => 0;

        /// <summary>The base builds nothing: null leaves the row to other builders.</summary>
        public virtual Content BuildContent(ContentBuilderContext context) => null;
    }
}
