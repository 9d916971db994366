/*
 * Maps integer codes to CSS-style keyword strings for vertical alignment, horizontal alignment and
 * border styles, kept in static dictionaries shared by the whole process. A constant names the
 * rotate style. The codes in VAlignments are sparse (1, 2, 5, 8, 9), so an indexer lookup with any
 * other key throws KeyNotFoundException, while TryGetValue returns false.
 */
using System.Collections.Generic;
namespace Payroll.PDFEZ.Properties
{
    public class Dictionaries
    {
        public Dictionaries(){}
        public static Dictionary<int, string> VAlignments = new Dictionary<int, string>()
        {
            {2, "bottom" }, {5,"middle" }, {1, "sub" }, {9, "super" }, {8, "top" },
        };
        public static Dictionary<int, string> HAlignments = new Dictionary<int, string>()
        {
            {0,"center"}, {1,"end" }, {2, "justify" }, {3, "left" }, {4, "right" }, {5, "start" }
        ,
            {6,"inherit" }, {7, "initial"}, {8, "unset" }
        };
        public static Dictionary<int, string> BrdrStyles = new Dictionary<int, string>()
        {
            {0, "none"}, {1, "hidden"}, {2, "dotted"}, { 3, "dashed"}, { 4, "solid"}, { 5, "double"}, { 6, "groove"}, { 7, "ridge"}, { 8, "inset"}, { 9, "outset"}, { 10,"dotted solid double dashed"}, {11, "dotted solid" }, {12, "initial" }
        };
    }
    public class Styles
    {
        public const string Rotate = "rotate";
    }
}
