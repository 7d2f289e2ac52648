/*
 * Reads the vehicle's color, make and model out of a read's attributes XML, whose elements
 * VehicleColor, VehicleMake and VehicleModel may stand at any depth. What is absent, empty or
 * unreadable comes back as null.
 */
using System.Xml;
using System.Xml.Linq;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Helpers;

public static class ReadAttributesXmlHelper
{
    public static (string Color, string Make, string Model) ExtractVehicleAttributes(string attributesXml)
    {
        if (string.IsNullOrWhiteSpace(attributesXml))
        {
            return (null, null, null);
        }

        XElement root;
        try
        {
            root = XElement.Parse(attributesXml);
        }
        catch (XmlException)
        {
            return (null, null, null);
        }

        return (FindValue(root, "VehicleColor"), FindValue(root, "VehicleMake"), FindValue(root, "VehicleModel"));
    }

    private static string FindValue(XElement root, string name)
    {
        var value = root.DescendantsAndSelf().FirstOrDefault(element => element.Name.LocalName == name)?.Value.Trim();
        return string.IsNullOrEmpty(value) ? null : value;
    }
}
