/*
 * Computes a regular employee's monthly pay from the inherited Employee. GrossIncome is salary
 * plus PERA. Deduction converts late minutes and absent days to money at a per-minute rate and
 * adds ManualDeduction. TotalDeductions adds the GSIS, Pag-IBIG and other remittance groups,
 * ProfessionalTax and Phic. NetPay subtracts that total, clamped at zero, and splits into two
 * half-month amounts. The bonus properties sum the optional bonus models, skipping null ones. The
 * summary and payslip regions regroup the same terms for reports.
 */
using Payroll.Models.EmployeeModels;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Payroll.Models.RegularComputationModels
{
    public class RegularPayrollModel : ComputableBaseModel
    {
        /// <summary>
        /// Amount taken from PERA per absent day, used only by PERAWithDeduction; two absences on
        /// PERA 2000 give 1818.18.
        /// </summary>
        private double PERADeductionPerDay = 90.91;

        /// <summary>
        ///     Absent Days of the Employee
        /// </summary>
        public List<DateTime> AbsentDays { get; set; }

        /// <summary>
        /// PERA Employee's PERA
        /// </summary>
        [Required]
        public double PERA { get; set; }

        /// <summary>
        ///     No. Working Days per Month
        /// </summary>
        [Required]
        public int WorkingDays { get; set; }

        /// <summary>
        ///     Minutes Late of the Empoyee
        /// </summary>
        [Required]
        public int MinutesLate { get; set; }

        /// <summary>
        ///     Professional Tax
        /// </summary>
        [Required]
        public double ProfessionalTax { get; set; }

        /// <summary>
        ///     Philhealth
        /// </summary>
        [Required]
        public double Phic { get; set; }

        /// <summary>
        ///     Remarks
        /// </summary>
        public string Remarks { get; set; }

        /// <summary>
        ///     CNA Model Object
        /// </summary>
        public CNAModel CNAModel { get; set; }

        /// <summary>
        ///     SRI Model Object
        /// </summary>
        public SRIModel SRIModel { get; set; }

        /// <summary>
        ///     PEI Model Object
        /// </summary>
        public BonusModel PEIModel { get; set; }

        /// <summary>
        ///     OCA Model Object
        /// </summary>
        public BonusModel OCAModel { get; set; }

        /// <summary>
        ///     PHS Model Object
        /// </summary>
        public BonusModel PHSModel { get; set; }

        /// <summary>
        ///     Mid Year Bonus Model Object
        /// </summary>
        public MidYearModel MidYearBonus { get; set; }

        public double ManualDeduction { get; set; }
        public int NoAbsentDays { get; set; }

        public Remittance HWMPC { get; set; }

        /// <summary>
        ///     Service Insurance Mutual Credit
        /// </summary>
        public Remittance SIMC { get; set; }

        /// <summary>
        ///     Development Bank of the Philippines
        /// </summary>
        public Remittance DBP { get; set; }

        public Remittance Adjustment { get; set; }

        public Remittance CFI { get; set; }

        public double TotalOthers()
        {
            // All five Remittance properties must be non-null. Adjustment.Item is summed here like
            // the others and is backed out again in TotalDeductionsRemittance.
            return CFI.Item + SIMC.Item + HWMPC.Item +
                Adjustment.Item + DBP.Item;
        }

        /// <summary>
        ///     Pagibig Premium
        /// </summary>
        [Required]
        public double PagibigPremium { get; set; }

        /// <summary>
        ///     Pagibig Loan
        /// </summary>
        public Remittance PagibigLoan { get; set; }

        /// <summary>
        ///     Pagibig MP2
        /// </summary>
        public Remittance PagibigMP2 { get; set; }

        /// <summary>
        ///     Pagibig Calamity
        /// </summary>
        public Remittance PagibigCalamity { get; set; }

        public double TotalPagibig()
        {
            // PagibigLoan, PagibigMP2 and PagibigCalamity must be non-null.
            return PagibigPremium + PagibigLoan.Item + PagibigMP2.Item +
                   PagibigCalamity.Item;
        }

        /// <summary>
        ///     GSIS Premium
        /// </summary>
        [Required]
        public double GSIS_Premium { get; set; }

        /// <summary>
        ///     GSIS GFA Loan
        /// </summary>
        public Remittance GSIS_GFAL { get; set; }

        /// <summary>
        ///     GSIS Computer
        /// </summary>
        public Remittance GSIS_COMP { get; set; }

        /// <summary>
        ///     GSIS Consolidated Loan
        /// </summary>
        public Remittance GSIS_Consoloan { get; set; }

        /// <summary>
        ///     GSIS Policy Loan
        /// </summary>
        public Remittance GSIS_PolicyLoan { get; set; }

        /// <summary>
        ///     GSIS Emergency Mobilization Loan
        /// </summary>
        public Remittance GSIS_EML { get; set; }

        public Remittance GSIS_EDU { get; set; }

        public Remittance GSIS_Help { get; set; }

        /// <summary>
        ///     GSIS MPL
        /// </summary>
        public Remittance GSIS_MPL { get; set; }

        public double TotalGsis()
        {
            // All eight GSIS Remittance properties must be set.
            return GSIS_Premium + GSIS_GFAL.Item + GSIS_COMP.Item + GSIS_Consoloan.Item + GSIS_PolicyLoan.Item +
                   GSIS_EML.Item + GSIS_EDU.Item + GSIS_Help.Item + GSIS_MPL.Item;
        }

        /// <summary>
        ///     Total Bonus
        /// </summary>
        public double TotalBonus
        {
            get
            {
                // Each bonus counts as 0 when its model is null. OCA and PHS use
                // BonusModel.NetAmount, so they follow the same CaseYear and Semi multipliers as
                // PEI.
                double sriTotal = SRIModel == null ? 0 : SRIModel.NetAmount(),
                    cnaTotal = CNAModel == null ? 0 : CNAModel.NetAmount(),
                    peiTotal = PEIModel == null ? 0 : PEIModel.NetAmount(),
                    ocaTotal = OCAModel == null ? 0 : OCAModel.NetAmount(),
                    phsTotal = PHSModel == null ? 0 : PHSModel.NetAmount(),
                    midYearTotal = MidYearBonus == null ? 0 : MidYearBonus.NetAmount();
                return sriTotal + cnaTotal + peiTotal + ocaTotal + phsTotal + midYearTotal;
            }
        }

        /// <summary>
        ///     First Half Total Bonus
        /// </summary>
        public double FirstHalfTotalBonus
        {
            get
            {
                // PEI alone makes up the first-half bonus; SecondHalfTotalBonus holds every other
                // bonus, so the two add up to TotalBonus.
                if (PEIModel != null) return PEIModel.NetAmount();
                return 0;
            }
        }

        /// <summary>
        ///     Second Half Total Bonus
        /// </summary>
        public double SecondHalfTotalBonus
        {
            get
            {
                double sriTotal = SRIModel == null ? 0 : SRIModel.NetAmount(),
                    cnaTotal = CNAModel == null ? 0 : CNAModel.NetAmount(),
                    ocaTotal = OCAModel == null ? 0 : OCAModel.NetAmount(),
                    phsTotal = PHSModel == null ? 0 : PHSModel.NetAmount(),
                    midYearTotal = MidYearBonus == null ? 0 : MidYearBonus.NetAmount();
                return sriTotal + cnaTotal + ocaTotal + phsTotal + midYearTotal;
            }
        }

        /// <summary>
        ///     Gross Income
        /// </summary>
        public double GrossIncome => Employee.Salary + PERA;

        /// <summary>
        ///     Net Amount
        /// </summary>
        public double NetAmount => Employee.Salary + PERA - Deduction;

        /// <summary>
        ///     Deduction Per Minute
        /// </summary>
        public double DeductionPerDay => Employee.Salary / WorkingDays / 8 / 60;

        /// <summary>
        ///     Deduction Late
        /// </summary>
        public double DeductionLate => MinutesLate * DeductionPerDay;

        /// <summary>
        ///     Deduction Absent
        /// </summary>
        public double DeductionAbsent => 8 * 60 * (AbsentDays?.Count() ?? 0) * DeductionPerDay;

        /// <summary>
        /// Example: Salary 26400 and WorkingDays 22 give a per-minute rate of 2.5. Thirty minutes
        /// late is 75, and two AbsentDays entries are 960 minutes, or 2400. Deduction is then 2475
        /// plus ManualDeduction. NoAbsentDays only affects PERAWithDeduction.
        /// </summary>
        public double Deduction => DeductionLate + DeductionAbsent + ManualDeduction;

        /// <summary>
        ///     Total Deductions
        /// </summary>
        public double TotalDeductions()
        {
            // Attendance deductions, all remittance groups and taxes together; this total is what
            // NetPay and NetPayWithBonus subtract from gross.
            return Deduction + TotalGsis() + TotalPagibig() + TotalOthers() + ProfessionalTax + Phic;
        }

        public double FirstHalfNetPay()
        {
            // The first half is rounded to cents, and SecondHalfNetPay takes the remainder, so the
            // two halves always add back to NetPay.
            return Math.Round(NetPay() / 2, 2, MidpointRounding.AwayFromZero);
        }

        public double SecondHalfNetPay()
        {
            return NetPay() - FirstHalfNetPay();
        }

        /// <summary>
        ///     Net Pay
        /// </summary>
        public double NetPay()
        {
            // Clamped at zero when deductions exceed salary plus PERA.
            var retVal = GrossIncome - TotalDeductions();
            if (retVal < 0) return 0;
            return retVal;
        }

        public double NetPayWithBonus()
        {
            // The bonus is added before the clamp, so it can offset deductions larger than the
            // gross.
            var retVal = GrossIncome + TotalBonus - TotalDeductions();
            if (retVal < 0) return 0;
            return retVal;
        }

        public double SummaryBasicRate()
        {
            // Same value as SalaryLessDeduction.
            return Employee.Salary - Deduction;
        }

        public double SummaryGross()
        {
            return SummaryBasicRate() + PERA;
        }

        #region PER EMPLOYEE PAYROLL SUMMARY

        public double TotalDeductionsRemittance()
        {
            // Subtracting Adjustment.Item cancels the amount TotalOthers added, so this total
            // leaves out the adjustment and, like the others here, the attendance Deduction.
            return TotalGsis() + TotalPagibig() + TotalOthers() + ProfessionalTax + Phic - Adjustment.Item;
        }

        public double TotalDeductionsRemittanceWithAdjustment()
        {
            // Equals PayrollPDFTotalDeduction, and TotalDeductions minus Deduction.
            return TotalGsis() + TotalPagibig() + TotalOthers() + ProfessionalTax + Phic;
        }

        public double SummaryNetPay()
        {
            // Leaves Adjustment out, so it differs from NetPay by that amount before clamping.
            var retVal = SummaryGross() - TotalDeductionsRemittance();
            if (retVal < 0) return 0;
            return retVal;
        }

        public double SummaryNetPayWithAdjustment()
        {
            // Algebraically this is GrossIncome minus TotalDeductions, the same value NetPay
            // returns.
            var retVal = SummaryGross() - TotalDeductionsRemittanceWithAdjustment();
            if (retVal < 0) return 0;
            return retVal;
        }

        public double FirstHalfSummaryNetPay()
        {
            // Rounds half of NetPay, matching FirstHalfNetPay.
            return Math.Round(NetPay() / 2, 2, MidpointRounding.AwayFromZero);
        }

        public double SecondHalfSummaryNetPay()
        {
            // Since SummaryNetPayWithAdjustment equals NetPay, this matches SecondHalfNetPay.
            return SummaryNetPayWithAdjustment() - FirstHalfSummaryNetPay();
        }

        #endregion

        #region PAYROLLSLIP 

        public double SalaryLessDeduction()
        {
            return Employee.Salary - Deduction;
        }

        public double PERAWithDeduction()
        {
            // Absences come from both the AbsentDays list (null counts as 0) and NoAbsentDays, so
            // both are charged against PERA; the result is not clamped and can go negative.
            var noAbsentDays = AbsentDays?.Count() ?? 0;
            var totalNoAbsentDays = noAbsentDays + NoAbsentDays;
            return PERA - (totalNoAbsentDays * PERADeductionPerDay);
        }

        public double PayrollPDFGrossIncome()
        {
            // Same value as SummaryGross; the full PERA is used, not PERAWithDeduction.
            return SalaryLessDeduction() + PERA;
        }

        public double PayrollPDFTotalDeduction()
        {
            // Same total as TotalDeductionsRemittanceWithAdjustment.
            return TotalGsis() + TotalPagibig() + TotalOthers() + ProfessionalTax + Phic;
        }

        #endregion

        public string SalaryCharged()
        {
            return Employee.SalaryCharge;
        }
    }
}
