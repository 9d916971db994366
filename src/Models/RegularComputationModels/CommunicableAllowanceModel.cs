/*
 * Monthly allowance entry whose net is the amount less the bill amount for a named month.
 */
using System.ComponentModel.DataAnnotations;

namespace Payroll.Models.RegularComputationModels
{
    public class CommunicableAllowanceModel : ComputableBaseModel
    {
        [Required]
        public double Amount { get; set; }
        [Required]
        public double MonthBillAmount { get; set; }
        public string Remarks { get; set; }
        [Required]
        public string MonthBill { get; set; }
        /// <summary>
        /// Recomputed on each read and rounded half away from zero; e.g. 1500 - 1200.25 gives
        /// 299.75.
        /// </summary>
        public double NetAmount => Math.Round(Amount - MonthBillAmount, 2, MidpointRounding.AwayFromZero);
    }
}
