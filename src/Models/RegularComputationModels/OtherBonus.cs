/*
 * Names one extra bonus and its amount, linked to a payroll only by PayrollId and carrying no
 * employee reference.
 */
using System.ComponentModel.DataAnnotations;

namespace Payroll.Models.RegularComputationModels
{
    public class OtherBonus
    {
        public int Id { get; set; }
        public int PayrollId { get; set; }
        public string BonusName { get; set; }
        public double BonusAmount { get; set; }
    } 
}
