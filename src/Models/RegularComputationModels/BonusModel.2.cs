/*
 * Computes a bonus from a base built as Amount plus Pera plus Over, minus Late. WithBonus scales
 * that base by a month fraction, rounded to cents. The NetAmount variants use CaseYear and Semi to
 * decide whether this half-month pays the bonus. A worked base: Amount 20000, Pera 2000, Over 0,
 * Late 100 gives 21900, and WithBonus(0.5) gives 10950.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Payroll.Models.RegularComputationModels
{
    public class BonusModel : ComputableBaseModel
    {
        [Required]
        public int CaseYear { get; set; }

        [Required]
        public string Semi { get; set; }

        public double Amount { get; set; } = 0;

        public double AmountWithBonus { get; set; }

        public double AmountWithBonusOcaPhs { get; set; }

        [Required]
        public double Pera { get; set; }

        [Required]
        public double Over { get; set; }

        [Required]
        public double Late { get; set; }

        [Required]
        public int WorkingDaysCompPeriod { get; set; }

        [Required]
        public int WorkingDaysCompPeriodPhs { get; set; }

        public string Remarks { get; set; }

        /// <summary>
        /// + Pera
        /// </summary>
        /// <returns></returns>
        public double WithPera() => Amount + Pera;

        /// <summary>
        /// + Overtime
        /// </summary>
        /// <returns></returns>
        public double WithOvertime() => WithPera() + Over;

        /// <summary>
        /// - Late
        /// </summary>
        /// <returns></returns>
        public double WithDeductionLate() => WithOvertime() - Late;

        /// <summary>
        /// 1 Month = None
        /// 6 Months = 0.5 Basic
        /// 1 Year = 1 Basic
        /// SRI = noMonth
        /// </summary>
        /// <param name="NoMonth"></param>
        /// <returns></returns>
        public double WithBonus(double NoMonth) => Math.Round(WithDeductionLate() * NoMonth, 2, MidpointRounding.AwayFromZero);

        /// <summary>
        /// The default 0.2 times 5 gives a factor of 1, so without an argument this returns the
        /// full base rounded to cents.
        /// </summary>
        public double WithBonusOcaPhs(double NoMonth = 0.2) => Math.Round(WithDeductionLate() * NoMonth * 5, 2, MidpointRounding.AwayFromZero);

        public double NetAmount()
        {
            double retval;
            // CaseYear 1 pays the full base, but only outside the first half. CaseYear 2 pays half
            // the base in every half. CaseYear 3 pays half, again only outside the first half. Any
            // other value pays nothing.
            switch (CaseYear)
            {
                case 1:
                    // Only the exact string "FirstHalf" suppresses payment; any other Semi value,
                    // null included, counts as the second half.
                    if (Semi == "FirstHalf") retval = 0;
                    else retval = WithBonus(1);
                    break;

                case 2:
                    retval = WithBonus(0.5);
                    break;

                case 3:
                    if (Semi == "FirstHalf") retval = 0;
                    else retval = WithBonus(0.5);
                    break;

                default:
                    retval = 0;
                    break;
            }

            return retval;
        }

        /// <summary>
        /// Same CaseYear and Semi rules as NetAmount, but every paying case uses WithBonusOcaPhs's
        /// default factor instead of 1 or 0.5.
        /// </summary>
        public double NetAmountOca()
        {
            double retval;
            switch (CaseYear)
            {
                case 1:
                    if (Semi == "FirstHalf") retval = 0;
                    else retval = WithBonusOcaPhs();
                    break;

                case 2:
                    retval = WithBonusOcaPhs();
                    break;

                case 3:
                    if (Semi == "FirstHalf") retval = 0;
                    else retval = WithBonusOcaPhs();
                    break;

                default:
                    retval = 0;
                    break;
            }

            return retval;
        }

        /// <summary>
        /// Identical to NetAmountOca.
        /// </summary>
        public double NetAmountPhs()
        {
            double retval;
            switch (CaseYear)
            {
                case 1:
                    if (Semi == "FirstHalf") retval = 0;
                    else retval = WithBonusOcaPhs();
                    break;

                case 2:
                    retval = WithBonusOcaPhs();
                    break;

                case 3:
                    if (Semi == "FirstHalf") retval = 0;
                    else retval = WithBonusOcaPhs();
                    break;

                default:
                    retval = 0;
                    break;
            }

            return retval;
        }
    }
}
