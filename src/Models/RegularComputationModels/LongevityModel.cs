/*
 * Computes longevity pay for an employee's month: each listed salary contributes its 5% LP, the
 * LPs are summed, the adjustment is added, deductions are subtracted, and the result is floored at
 * zero.
 */
using System.ComponentModel.DataAnnotations;
using Payroll.Models.EmployeeModels;

namespace Payroll.Models.RegularComputationModels
{
    public class LongevityModel : ComputableBaseModel
    {
        public string EntranceToDuty { get; set; }
        public List<SalaryModel> Salaries { get; set; }
        [Required]
        public double Disallowance { get; set; }
        [Required]
        public double Adjustment { get; set; }
        public double AdjustmentMinus { get; set; }
        /// <summary>
        /// Sum throws if Salaries is null; an empty list gives 0.
        /// </summary>
        public double TotalLPMO => Salaries.Sum(x => x.LP);
        public double TotalDeduction => Disallowance + AdjustmentMinus;
        public double NetPay
        {
            get
            {
                var result = TotalLPMO + Adjustment - TotalDeduction;

                // Negative results become 0 and the value is not rounded; e.g. LP total 500 + 0
                // adjustment - 700 deductions gives 0, not -200.
                return result < 0 ? 0 : result;
            }
        }
        public string Remarks { get; set; }
    }
}
