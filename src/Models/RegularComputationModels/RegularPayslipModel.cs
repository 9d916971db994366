/*
 * Combines a month's regular payroll with allowance models into two payslip amounts. FirstHalf
 * holds the RegularPayroll used for both halves of base pay, plus Longevity and Subsistence.
 * SecondHalf adds hazard, communicable allowance, RATA and the year-end bonus. Every referenced
 * model must be non-null.
 */
using Payroll.Models.EmployeeModels;

namespace Payroll.Models.RegularComputationModels
{
    public class RegularPayslipModel
    {
        public Employee Employee { get; set; }
        public FirstHalf FirstHalf { get; set; }
        public SecondHalf SecondHalf { get; set; }

        public double FirstHalfNetPay()
        {
            return FirstHalf.RegularPayroll.FirstHalfNetPay() + FirstHalf.PartialNetPay;
        }

        public double SecondHalfNetPay()
        {
            // The second-half base pay is taken from the payroll stored in FirstHalf.
            return FirstHalf.RegularPayroll.SecondHalfNetPay() + SecondHalf.PartialNetPay;
        }
    }

    public class FirstHalf
    {
        public RegularPayrollModel RegularPayroll { get; set; }

        public SubsistenceModel Subsistence { get; set; }
        public LongevityModel Longevity { get; set; }

        /// <summary>
        /// Uses NewNetAmount, so work-from-home days reduce the subsistence and laundry paid.
        /// </summary>
        public double PartialNetPay => Longevity.NetPay + Subsistence.NewNetAmount();
    }

    public class SecondHalf
    {
        public HazardModel Hazard { get; set; }
        public CommunicableAllowanceModel CommAll { get; set; }
        public RataModel Rata { get; set; }

        public double YearEndBonus { get; set; }

        public double PartialNetPay => Hazard.NetAmount() + CommAll.NetAmount + YearEndBonus + Rata.Total;
    }
}
