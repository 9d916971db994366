/*
 * Computes one job-order pay period from the inherited Employee and Month. The base pay is half
 * the salary, or a quarter when Range is set in June or December; late minutes, absences and
 * ManualDeduction are taken off it, Adjustment is added, and the result is scaled by Premium to
 * give GrossAmount. NetPay then subtracts the six remittances plus EWT and ProfessionalTax,
 * clamping at zero. Deduction is inside the gross, so NetPay does not subtract it again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Payroll.Models.JobOrderComputationModels
{
    public class JobOrderPayrollModel : JOComputationBaseModel
    {
        /// <summary>
        /// Multiplier on the period's pay; the default 1 gives no premium, and 1.1 adds ten
        /// percent.
        /// </summary>
        public double Premium { get; set; } = 1;

        public double Adjustment { get; set; }

        public double OtherAdjustments { get; set; }

        /// <summary>
        ///     No. Working Days per Month
        /// </summary>
        public int WorkingDays { get; set; }

        /// <summary>
        ///     Minutes Late of the Empoyee
        /// </summary>
        public int MinutesLate { get; set; }

        /// <summary>
        ///     Expanded Withholding Tax
        /// </summary>
        public double EWT { get; set; }

        /// <summary>
        ///     Professional Tax
        /// </summary>
        public double ProfessionalTax { get; set; }

        /// <summary>
        ///     Absent Days of the Employee
        /// </summary>
        public List<DateTime> AbsentDays { get; set; }

        /// <summary>
        ///     Remarks
        /// </summary>
        public string Remarks { get; set; }
        public double ManualDeduction { get; set; }
        public int NoAbsentDays { get; set; }

        public Remittance HWMPC { get; set; }

        /// <summary>
        ///     Pagibig MP2 Savings
        /// </summary>
        public Remittance Pagibig { get; set; }

        public Remittance GSIS { get; set; }

        /// <summary>
        ///     Philhealth Contribution
        /// </summary>
        public Remittance PHIC { get; set; }

        /// <summary>
        ///     Pagibig Loan
        /// </summary>
        public Remittance PagibigLoan { get; set; }

        /// <summary>
        ///     SSS Contribution
        /// </summary>
        public Remittance SSS { get; set; }

        /// <summary>
        /// Rounded to cents. A zero salary short-circuits every computation below to 0.
        /// </summary>
        public double HalfSalary
        {
            get
            {
                if (Employee.Salary != 0) return Math.Round(Employee.Salary / 2, 2, MidpointRounding.AwayFromZero);
                return 0;
            }
        }

        /// <summary>
        /// Halves the already-rounded half salary; Salary 12345 gives 6172.5, then 3086.25.
        /// </summary>
        public double QuarterSalary
        {
            get
            {
                if (HalfSalary != 0) return Math.Round(HalfSalary / 2, 2, MidpointRounding.AwayFromZero);
                return 0;
            }
        }

        public double Deduction()
        {
            // Per-minute rate is Salary / WorkingDays / 8 / 60 for an eight-hour day, so
            // WorkingDays must be nonzero and AbsentDays non-null. Example: Salary 20000,
            // WorkingDays 22, 30 minutes late gives 56.81818.
            if (Employee.Salary != 0)
                return Math.Round(
                    (MinutesLate + 8 * 60 * AbsentDays.Count) * (Employee.Salary / WorkingDays / 8 / 60) +
                    ManualDeduction, 5, MidpointRounding.AwayFromZero);
            return 0;
        }

        public double PremiumAmount()
        {
            if (Premium > 0 && Employee.Salary != 0)
            {
                var salary = HalfSalary;

                // Only a Range payroll in June or December drops to the quarter salary; otherwise
                // the half salary stays.
                if (Range)
                    if (Month == 6 || Month == 12)
                        salary = QuarterSalary;

                var totalSalary = Math.Round(salary + Adjustment - Deduction(), 2,
                    MidpointRounding.AwayFromZero);
                // Returns only the extra above base pay. Example: total 9943.18 with Premium 1.1
                // gives 994.32. A negative total is not clamped here, unlike in GrossAmount.
                return Math.Round(totalSalary * (Premium - 1), 2, MidpointRounding.AwayFromZero);
            }

            return 0;
        }

        public double GrossAmount()
        {
            if (Employee.Salary != 0)
            {
                var salary = HalfSalary;

                if (Range)
                    if (Month == 6 || Month == 12)
                        salary = QuarterSalary;

                var totalSalary = Math.Round(salary + Adjustment - Deduction(), 2, MidpointRounding.AwayFromZero);

                // A negative adjusted salary yields 0 instead of a negative gross.
                if (totalSalary >= 0) return totalSalary * Premium;
                return 0;
            }

            return 0;
        }

        public double TotalRemittance()
        {
            // Every Remittance property must be set, since each Item is read directly.
            return HWMPC.Item +
                   Pagibig.Item +
                   GSIS.Item +
                   PHIC.Item +
                   PagibigLoan.Item +
                   SSS.Item + EWT + ProfessionalTax;
        }

        public double TotalDeductions()
        {
            // Reporting total; NetPay does not use it.
            return Deduction() + TotalRemittance();
        }


        public double NetPay()
        {
            if (Employee.Salary != 0)
            {
                // The clamp keeps remittances larger than the gross from producing negative pay.
                var retVal = GrossAmount() - TotalRemittance();
                if (retVal >= 0) return retVal;
                return 0;
            }

            return 0;
        }
    }
}
