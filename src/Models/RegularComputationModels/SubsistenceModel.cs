/*
 * Computes subsistence and laundry pay. Work-from-home days cut subsistence by 50 and laundry by
 * 6.82 each, and absent days cut both again through the readonly rates. Example: Subsistence 1500,
 * Laundry 150, Wfh 2, one absent day, no HWMPC or Adjustment gives NewNetAmount 1479.54 and
 * NetAmount 1593.18.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Payroll.Models.RegularComputationModels
{
    public class SubsistenceModel : ComputableBaseModel
    {
        /// <summary>
        /// Used only for absence deductions; the work-from-home methods use their own literal 50
        /// and 6.82, so changing these fields does not affect them.
        /// </summary>
        public readonly double deductionPerDaySubsistenceAllowance = 50;
        public readonly double deductionPerDayLaundryAllowance = 6.82;

        [Required]
        public double Subsistence { get; set; }

        [Required]
        public double Laundry { get; set; }

        [Required]
        public double NoDaysAbsent { get; set; }

        [Required]
        public double HWMPC { get; set; }

        [Required]
        public double Adjustment { get; set; }

        [Required]
        public int Wfh { get; set; }

        public string Remarks { get; set; }

        public double SubsistencePresent()
        {
            return Subsistence - SubsistenceWfh();
        }

        public double SubsistenceWfh()
        {
            return 50 * Wfh;
        }

        public double LaundryPresent()
        {
            return Laundry - LaundryWfh();
        }

        public double LaundryWfh()
        {
            return Math.Round(6.82 * Wfh, 2, MidpointRounding.AwayFromZero);
        }

        public double LessSubsistenceAllowance => NoDaysAbsent * deductionPerDaySubsistenceAllowance;

        public double LessLaundryAllowance => NoDaysAbsent * deductionPerDayLaundryAllowance;

        public double LessTotal => LessSubsistenceAllowance + LessLaundryAllowance;

        /// <summary>
        /// Ignores Wfh; NewNetAmount is the variant that subtracts work-from-home amounts first.
        /// </summary>
        public double NetAmount => Subsistence + Laundry - (HWMPC + LessTotal + Adjustment);

        public double NewNetAmount()
        {
            return SubsistencePresent() + LaundryPresent() - (HWMPC + LessTotal + Adjustment);
        }
    }
}
