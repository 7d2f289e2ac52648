/*
 * Stand-in for the platform SDK (not served): the enums that the plug-in names. Members carry the
 * values that the plug-in casts to: (ActivityType)14, (ApplicationType)5, (RetrieveImagesOptions)2.
 */
namespace Genetec.Sdk
{
    public enum EntityType
    {
        None = 0,
        LprUnit,
        Role,
    }

    public enum ReportType
    {
        Configuration,
        ReadSummary,
        ReadById,
        Custom,
        ActivityTrails,
    }

    public enum RetrieveImagesOptions
    {
        DoNotRetrieveImages = 0,
        LicensePlateImage = 1,
        RetrieveImages = 2,
    }

    public enum Severity
    {
        Information,
        Error,
    }

    public enum ReportError
    {
        None,
        Failed,
        Cancelled,
    }

    public enum ActivityType
    {
        ReportQueried = 14,
    }

    public enum ApplicationType
    {
        Plugin = 5,
    }

    public enum ReportFieldType
    {
        String,
        Boolean,
        Guid,
        Date,
        Duration,
        Image,
    }

    public enum SdkPrivilege
    {
        PlateReadsReport,
    }
}
