/*
 * Partial declarations that add bonus amounts as double properties to the CNA, SRI and mid-year
 * models; CNAModel and SRIModel both gain mid-year and December pay, and the BonusModel part adds
 * no members.
 */
namespace Payroll.Models.RegularComputationModels
{
    public partial class CNAModel
    {
        public double MidYearPay { get; set; }
        public double DecPay { get; set; }
    }

    public partial class SRIModel
    {
        public double MidYearPay { get; set; }
        public double DecPay { get; set; }
        public double CashGift { get; set; }
        public double HWMPCLoan { get; set; }
        public double CFI { get; set; }
        public double SunGlobeBill { get; set; }
        public double OtherReceivable { get; set; }
    }

    public partial class MidYearModel
    {
        public double AdjToCA { get; set; }
        public double SunGlobeBill { get; set; }
        public double AdjToCashGift { get; set; }
    }
    public partial class BonusModel
    {
    }
}
