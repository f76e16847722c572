/*
 * Reads typed values from LINQ to XML nodes and attributes. Missing attributes give a fallback
 * rather than an exception: an empty string, -1, NaN or false, and the node readers return null
 * for a missing node. Text is parsed with TryParse, so unparseable attribute text also gives the
 * fallback. The array reader instead uses Convert.ToInt32, which throws on non-numeric text.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace Ninja_Desktop.Helpers
{
    public static class XMLExtensions
    {
        /// <summary>
        /// Only the exact text "1" or "0" maps to a value; "true", " 1" and missing nodes all give
        /// null.
        /// </summary>
        public static bool? NodeValueToBool(XElement node)
        {
            if (node == null) return null;
            switch (node.Value)
            {
                case "1":
                    return true;
                case "0":
                    return false;
                default:
                    return null;
                   
            }
        }
        /// <summary>
        /// A self-closing element returns null, but an element with no "lid" children returns an
        /// empty array; blank entries are skipped before conversion.
        /// </summary>
        public static int[] NodeValueToArray(XElement node)
        {
            if (node == null || node.IsEmpty) return null;
            var elements = node.Elements("lid");
            return elements?.Where(elem => !string.IsNullOrWhiteSpace(elem.Value)).Select(elem => Convert.ToInt32(elem.Value)).ToArray();
        }

        /// <summary>
        /// Callers cannot tell a missing attribute from one whose value is empty.
        /// </summary>
        public static string GetStringFromAttribute(this XElement element, string attributeName)
        {
            var attr = element.Attribute(attributeName);
            if (attr != null && attr.Value != null)
                return attr.Value;

            return "";
        }

        /// <summary>
        /// -1 doubles as the failure value, so an attribute holding "-1" looks the same as a
        /// missing one; parsing uses the current culture.
        /// </summary>
        public static int GetIntFromAttribute(this XElement element, string attributeName)
        {
            var attr = element.Attribute(attributeName);
            if (attr == null)
                return -1;
            int value;
            bool success = int.TryParse(attr.Value, out value);
            return success ? value : -1;
        }

        /// <summary>
        /// Invariant culture means "1.5" parses the same on any locale; test the result with
        /// double.IsNaN, since NaN never equals itself.
        /// </summary>
        public static double GetDoubleFromAttribute(this XElement element, string attributeName)
        {
            var attr = element.Attribute(attributeName);
            if (attr == null)
                return double.NaN;
            double value;
            bool success = double.TryParse(attr.Value, System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out value);
            return success ? value : double.NaN;
        }

        /// <summary>
        /// Same rules as the double reader, at float precision.
        /// </summary>
        public static float GetFloatFromAttribute(this XElement element, string attributeName)
        {
            var attr = element.Attribute(attributeName);
            if (attr == null)
                return float.NaN;
            float value;
            bool success = float.TryParse(attr.Value, System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out value);
            return success ? value : float.NaN;
        }

        /// <summary>
        /// bool.TryParse accepts "true" or "false" in any case but not "1", so "1" reads as false
        /// here, unlike NodeValueToBool.
        /// </summary>
        public static bool GetBoolFromAttribute(this XElement element, string attributeName)
        {
            var attr = element.Attribute(attributeName);
            if (attr == null)
                return false;
            
            bool value;
            bool success = bool.TryParse(attr.Value, out value);
            return success && value;
        }

    }
}
