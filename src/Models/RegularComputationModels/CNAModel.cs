/*
 * Records one employee's CNA payout for a payroll: a gross amount plus a cash gift, reduced by
 * five deduction fields, with both totals rounded to two decimals.
 */
using Payroll.Models.EmployeeModels;

namespace Payroll.Models.RegularComputationModels
{
    public partial class CNAModel
    {
        public int Id { get; set; }
        public Employee Employee { get; set; }
        public int PayrollId { get; set; }
        public DateTime Date { get; set; }
        public double Amount { get; set; }
        public double CashGift { get; set; }
        public double HWMPCLoan { get; set; }
        public double CFI { get; set; }
        public double SunGlobeBill { get; set; }
        public double OtherReceivable { get; set; }
        public double HearHo { get; set; }
        public double TotalDeductions()
        {
            // Sums the five deduction fields and rounds half away from zero.
            return Math.Round(HWMPCLoan + CFI + SunGlobeBill + OtherReceivable + HearHo, 2, MidpointRounding.AwayFromZero);
        }
        public double NetAmount()
        {
            // Gross plus cash gift less the already rounded deduction total; e.g. 5000 + 1000 -
            // 750 gives 5250.
            return Math.Round(Amount + CashGift - TotalDeductions(), 2, MidpointRounding.AwayFromZero);
        }
        public string Remarks { get; set; }
    }
}
