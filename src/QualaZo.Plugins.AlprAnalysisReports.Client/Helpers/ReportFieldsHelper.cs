/*
 * Builds report column definitions by reflecting over a model type's public static fields. Each
 * field that carries a ReportModelAttribute becomes a ReportField. The field's value is the column
 * key, and the header text is looked up in the shared resources by the attribute's resource key.
 * Model classes declare one constant per column for this, and image columns get fixed size limits.
 */
namespace QualaZo.Plugins.AlprAnalysisReports.Client.Helpers
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    using QualaZo.Plugins.AlprAnalysisReports.Client.Attributes;
    using QualaZo.Plugins.AlprAnalysisReports.Common.Helpers;

    using Genetec.Sdk;
    using Genetec.Sdk.Workspace.Pages;

    using ReportField = Genetec.Sdk.Workspace.Pages.ReportPage.ReportField;
    using Resources = QualaZo.Plugins.AlprAnalysisReports.Common.Properties.Resources;

    /// <summary>
    /// Helper to retrieve report fields.
    /// </summary>
    public static class ReportFieldsHelper
    {
        #region Methods

        /// <summary>
        /// Retrieves the report fields of a specific model.
        /// </summary>
        public static IEnumerable<ReportField> RetrieveReportFields<T>()
            where T : class
        {
            var reportFields = new List<ReportField>();
            // Const fields are public static fields, so they are included. Type.GetFields returns
            // fields in no guaranteed order, and columns come out in whatever order it gives.
            var modelFields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static);
            var resourcesType = typeof(Resources);

            // Get all columns of the report model.
            foreach (var modelField in modelFields)
            {
                // Retrieve the report model attribute.
                if (modelField.GetCustomAttributes().FirstOrDefault(data => data is ReportModelAttribute) is not ReportModelAttribute reportModelAttribute)
                {
                    // A constant without the attribute produces no column.
                    continue;
                }

                var reportFieldType = reportModelAttribute.ReportFieldType;
                // ResourceKey is the name of a resources property, for example
                // nameof(Resources.STE_HEADER_LICENSEPLATE), resolved here to its localized text.
                var resourcesValue = ResourcesHelper.RetrieveResourceValue(resourcesType, reportModelAttribute.ResourceKey);

                // GetValue(null) works because the fields are static. For constants declared as
                // nameof(X), Name equals the field name. When the resource lookup yields null or
                // empty text, the header falls back to the field name.
                var reportField = new ReportField
                {
                    Name = modelField.GetValue(null).ToString(),
                    DisplayName = string.IsNullOrEmpty(resourcesValue) ? modelField.Name : resourcesValue,
                    Type = reportFieldType,
                    IsVisible = reportModelAttribute.IsVisible,
                    IsSource = reportModelAttribute.IsSource
                };

                // Report row height and width specific field.
                if (reportFieldType == ReportFieldType.Image)
                {
                    // Image columns start 40 wide, and their images are limited to 80 by 80.
                    reportField.InitialWidth = 40;
                    reportField.ImageMaxHeight = 80;
                    reportField.ImageMaxWidth = 80;
                }

                reportFields.Add(reportField);
            }

            // Returns a new list on every call. Callers such as the cohort page copy it once into
            // their own Fields list.
            return reportFields;
        }
        #endregion
    }
}
