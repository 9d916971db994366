/*
 * Monthly RA and TA entry for an employee; Rata is their sum, and Total subtracts deductions from
 * it.
 */
using System.ComponentModel.DataAnnotations;

namespace Payroll.Models.RegularComputationModels
{
    public class RataModel : ComputableBaseModel
    {
        [Required]
        public double RA { get; set; }
        [Required]
        public double TA { get; set; }
        [Required]
        public double Deductions { get; set; }
        /// <summary>
        /// Rounded half away from zero; e.g. RA 5000 + TA 5000 - 1250.5 deductions gives 8749.5.
        /// </summary>
        public double Total => Math.Round(Rata - Deductions, 2, MidpointRounding.AwayFromZero);
        public double Rata => RA + TA;
        public string Remarks { get; set; }
    }
}
