namespace Payroll.Models.RegularComputationModels
{
    /// <summary>
    /// Row of payroll.cna, keyed one per regular payroll by PayrollId. MidYearPay, DecPay and
    /// HearHo are not written by every query here: SaveCNAAsync writes HearHo, but the generated
    /// rows leave it to the column default.
    /// </summary>
    public class CNAModel
    {
        public int Id { get; set; } = 0;
        public int PayrollId { get; set; }
        public double Amount { get; set; }
        public double MidYearPay { get; set; }
        public double DecPay { get; set; }
        public double CashGift { get; set; }
        public double HWMPCLoan { get; set; }
        public double CFI { get; set; }
        public double SunGlobeBill { get; set; }
        public double OtherReceivable { get; set; }
        public double HearHo { get; set; }
        public string Remarks { get; set; }
    }

    /// <summary>
    /// Row of payroll.sri. Only Id, PayrollId, Amount and Remarks are read or written by the data
    /// layer; the other fields stay at their defaults.
    /// </summary>
    public class SRIModel
    {
        public int Id { get; set; } = 0;
        public int PayrollId { get; set; }
        public double Amount { get; set; }
        public double MidYearPay { get; set; }
        public double DecPay { get; set; }
        public double CashGift { get; set; }
        public double HWMPCLoan { get; set; }
        public double CFI { get; set; }
        public double SunGlobeBill { get; set; }
        public double OtherReceivable { get; set; }
        public string Remarks { get; set; }
    }

    /// <summary>
    /// Row of payroll.mid_year. AdjToCA, SunGlobeBill and AdjToCashGift are never loaded or saved
    /// by GetMidYearAsync, SaveMidYearAsync or UpdateMidYearAsync.
    /// </summary>
    public class MidYearModel
    {
        public int Id { get; set; } = 0;
        public int PayrollId { get; set; }
        public double Amount { get; set; }
        public double HWMPC { get; set; }
        public double CFI { get; set; }
        public double OtherReceivables { get; set; }
        public double AdjToCA { get; set; }
        public double SunGlobeBill { get; set; }
        public double AdjToCashGift { get; set; }
        public string Remarks { get; set; }
    }
    /// <summary>
    /// Shared shape for payroll.pei and payroll.regular_bonus. Type is "pei" for the first table
    /// and otherwise the bonus_name stored in the second.
    /// </summary>
    public class BonusModel
    {
        public int Id { get; set; } = 0;
        public int PayrollId { get; set; }
        public string Type { get; set; }
        public double Amount { get; set; }
        public double Tax { get; set; }
        public double Differential { get; set; }
        public string Remarks { get; set; }
    }
}
