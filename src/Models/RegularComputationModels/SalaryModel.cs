/*
 * One indexed salary figure whose LP is 5% of it, rounded to two decimals; e.g. 30000 gives 1500.
 */
using System.ComponentModel.DataAnnotations;

namespace Payroll.Models.RegularComputationModels
{
    public class SalaryModel
    {
        public int Index { get; set; }
        [Required]
        public double Salary { get; set; }
        public double LP => Math.Round(Salary * 0.05, 2, MidpointRounding.AwayFromZero);
    }
}
