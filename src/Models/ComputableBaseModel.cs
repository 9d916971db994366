/*
 * Base record for a monthly computation, tying an Employee to a Month and Year under an Id.
 */
using Payroll.Models.EmployeeModels;

namespace Payroll.Models
{
    public class ComputableBaseModel
    {
        public int Id { get; set; }
        public int Month { get; set; }
        public int Year { get; set; }
        public DateTime Date()
        {
            // Builds the first day of the stored month; a Month outside 1–12 makes the DateTime
            // constructor throw.
            return new DateTime(Year, Month, 1);
        }
        public Employee Employee { get; set; }
    }
}
