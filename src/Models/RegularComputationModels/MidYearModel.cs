/*
 * Holds one employee's mid-year payout for a payroll, net of three receivable deductions.
 */
using Payroll.Models.EmployeeModels;

namespace Payroll.Models.RegularComputationModels
{
    public partial class MidYearModel
    {
        public int Id { get; set; }
        public Employee Employee { get; set; }
        public DateTime Date { get; set; }
        public int PayrollId { get; set; }
        public double Amount { get; set; }
        public double HWMPC { get; set; }
        public double CFI { get; set; }
        public double OtherReceivables { get; set; }
        public string Remarks { get; set; }
        public double NetAmount()
        {
            // Unlike the other models here, this result is not rounded; e.g. 20000 - (1000 + 500 +
            // 250) gives 18250.
            return Amount - (HWMPC + CFI + OtherReceivables);
        }
    }
}
