namespace Extensions
{
    public static class Constants
    {
        /// <summary>
        /// Month name to month number.
        /// </summary>
        public static readonly Dictionary<string, int> Months = new()
        {
            { "January", 1 }, { "February", 2 }, { "March", 3 }, { "April", 4 }, { "May", 5 }, { "June", 6 },
            { "July", 7 }, { "August", 8 }, { "September", 9 }, { "October", 10 }, { "November", 11 }, { "December", 12 }
        };

        /// <summary>
        /// Premium multiplier of a job-order period to its label; 1 is no premium.
        /// </summary>
        public static readonly Dictionary<double, string> Premium = new()
        {
            { 1, "None" }, { 1.1, "10%" }, { 1.2, "20%" }, { 1.25, "25%" }
        };

        /// <summary>
        /// Colours of the computation lists, by option: payroll, hazard, longevity, subsistence,
        /// clothing, RATA, communicable.
        /// </summary>
        public static readonly string[] BoxBackgroundColor = { "bg-primary", "bg-danger", "bg-success", "bg-warning", "bg-info", "bg-secondary", "bg-dark" };

        public static readonly string[] BtnBackgroundColor = { "btn-primary", "btn-danger", "btn-success", "btn-warning", "btn-info", "btn-secondary", "btn-dark" };

        /// <summary>
        /// Amount of each generated bonus type.
        /// </summary>
        public static readonly Dictionary<string, double> Bonuses = new()
        {
            { "CNA", 25000 }, { "SRI", 20000 }, { "PEI", 5000 }
        };
    }
}
