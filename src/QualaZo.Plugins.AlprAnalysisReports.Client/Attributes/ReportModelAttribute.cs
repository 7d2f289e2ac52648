/*
 * Declares an attribute that tags a data model column with its report field type, a resource key
 * for its localized name, whether it shows by default, and whether it feeds tiles. All four values
 * are set once in the constructor and exposed read-only, so a column's description cannot change
 * after the attribute is applied. Because no AttributeUsage is declared, the defaults apply: the
 * attribute may target any element, only once per element, and it is inherited.
 */
using System;

using Genetec.Sdk;

namespace QualaZo.Plugins.AlprAnalysisReports.Client.Attributes;

/// <summary>
/// Used to annotate a column in the data model.
/// </summary>
public sealed class ReportModelAttribute : Attribute
{
    /// <summary>
    /// Gets the type of the <see cref="ReportFieldType" /> to use.
    /// </summary>
    /// <value>The type of the report field.</value>
    public ReportFieldType ReportFieldType { get; }

    /// <summary>
    /// Gets the resource key.
    /// </summary>
    /// <value>The resource key.</value>
    public string ResourceKey { get; }

    /// <summary>
    /// Gets a value indicating whether this column is visible by default.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this column is visible by default; otherwise, <c>false</c>.
    /// </value>
    public bool IsVisible { get; }

    /// <summary>
    /// Gets a value indicating whether this column is a source of tiles.
    /// </summary>
    public bool IsSource { get; }


    /// <summary>
    /// Initializes a new instance describing a column in the data model.
    /// </summary>
    /// <param name="reportFieldType">The type of the report field column.</param>
    /// <param name="resourceKey">The resource key for globalization of column names.</param>
    /// <param name="isVisible">Indicates whether this column is visible by default.</param>
    /// <param name="isSource">Indicates whether this column is a source of tiles, default is <c>false</c>.</param>
    public ReportModelAttribute(ReportFieldType reportFieldType,
                                string resourceKey,
                                bool isVisible,
                                bool isSource = false)
    {
        // The constructor only stores its arguments. A null or empty resource key is accepted
        // unchanged.
        ReportFieldType = reportFieldType;
        IsVisible = isVisible;
        ResourceKey = resourceKey;
        // isSource defaults to false, so an attribute given only three arguments marks a column
        // that is not a tile source.
        IsSource = isSource;
    }
}
