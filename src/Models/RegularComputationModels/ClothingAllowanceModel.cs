/*
 * Monthly clothing allowance per employee, inheriting id, month, year and employee, less loan and
 * CFI deductions.
 */
using System.ComponentModel.DataAnnotations;
using Payroll.Models.EmployeeModels;

namespace Payroll.Models.RegularComputationModels
{
    public class ClothingAllowanceModel : ComputableBaseModel
    {
        public double Allowance { get; set; }
        public string Remarks { get; set; }
        public double HWMPCLoan { get; set; }
        public double CFI { get; set; }
        public double NetAllowance()
        {
            // Allowance minus both deductions, rounded to two decimals; nothing clamps it, so 5000
            // - (3000 + 2500) gives -500.
            return Math.Round(Allowance - (HWMPCLoan + CFI), 2, MidpointRounding.AwayFromZero);
        }
    }
}
