using System.Globalization;

namespace Extensions
{
    /// <summary>
    /// Reads database values and text; NULL, DBNull or empty text give 0, false, default or an
    /// empty list.
    /// </summary>
    public static class Convert
    {
        private const string DateFormat = "yyyy-MM-dd";

        private static bool IsEmpty(object value) => value == null || value is DBNull || value.ToString().Trim() == "";

        public static int ToInt(this object value)
        {
            if (IsEmpty(value)) return 0;
            if (value is string text) return (int)Math.Round(double.Parse(text, CultureInfo.InvariantCulture), MidpointRounding.AwayFromZero);
            return System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static double ToDouble(this object value)
        {
            if (IsEmpty(value)) return 0;
            return System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public static bool ToBool(this object value)
        {
            if (IsEmpty(value)) return false;
            if (value is string text) return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
            return System.Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        public static DateTime ToDateTime(this object value)
        {
            if (IsEmpty(value)) return default;
            if (value is DateTime date) return date;
            return DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a date text of the given type: "monthly" is "yyyy-MM", "yearly" is "yyyy", any
        /// other type a full date.
        /// </summary>
        public static DateTime ToDateTime(string text, string type)
        {
            switch (type)
            {
                case "monthly": return DateTime.ParseExact(text, "yyyy-MM", CultureInfo.InvariantCulture);
                case "yearly": return DateTime.ParseExact(text, "yyyy", CultureInfo.InvariantCulture);
                default: return DateTime.Parse(text, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The dates of an absent_days text, written by ToDateTimeLine.
        /// </summary>
        public static List<DateTime> ToDateTimeList(this object value)
        {
            if (IsEmpty(value)) return new List<DateTime>();
            return value.ToString().Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(x => DateTime.ParseExact(x, DateFormat, CultureInfo.InvariantCulture)).ToList();
        }

        /// <summary>
        /// The dates as one comma-separated text, as absent_days stores them.
        /// </summary>
        public static string ToDateTimeLine(this List<DateTime> dates)
        {
            if (dates == null) return "";
            return string.Join(",", dates.Select(x => x.ToString(DateFormat, CultureInfo.InvariantCulture)));
        }

        public static string ToDbDatetime(DateTime date) => date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

        public static string ToDbDate(DateTime date) => date.ToString(DateFormat, CultureInfo.InvariantCulture);

        /// <summary>
        /// The count of a remittance once this month's payment is made.
        /// </summary>
        public static int IncrementPaid(int paid) => paid + 1;

        /// <summary>
        /// Hazard pay of the public health workers: 25% of the monthly salary up to salary grade
        /// 19, one point less for each grade above it, down to 14% at grade 30.
        /// </summary>
        public static double ComputeHazardPay(double salary, int grade)
        {
            double rate = grade <= 19 ? 0.25 : Math.Max(0.14, 0.25 - (grade - 19) * 0.01);
            return Math.Round(salary * rate, 2, MidpointRounding.AwayFromZero);
        }
    }
}
