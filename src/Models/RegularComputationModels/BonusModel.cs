/*
 * Holds one employee's bonus entry within a payroll, with its net amount computed on request.
 */
using System.ComponentModel.DataAnnotations;
using Payroll.Models.EmployeeModels;

namespace Payroll.Models.RegularComputationModels
{
    public partial class BonusModel
    {
        public int Id { get; set; }
        public Employee Employee { get; set; }
        public DateTime Date { get; set; }
        public int PayrollId { get; set; }
        public string Type { get; set; }
        public double Amount { get; set; }
        public double Differential { get; set; }
        public double Tax { get; set; }
        public string Remarks { get; set; }
        public double NetAmount()
        {
            // Net is amount plus differential minus tax, rounded to two decimals with halves away
            // from zero; e.g. 1000 + 200 - 150.5 gives 1049.5.
            return Math.Round(Amount + Differential - Tax, 2, MidpointRounding.AwayFromZero);
        }
    }
}
