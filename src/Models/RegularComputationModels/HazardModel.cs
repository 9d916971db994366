namespace Payroll.Models.RegularComputationModels
{
    /// <summary>
    /// Hazard pay of one month, less the loan, mortuary, phone bills and receivables it carries.
    /// </summary>
    public class HazardModel : ComputableBaseModel
    {
        public double HazardPay { get; set; }
        public double HWMPCLoan { get; set; }
        public double Mortuary { get; set; }
        public int DaysWithLeave { get; set; }
        public int DaysWithOO { get; set; }
        public double GlobeBill { get; set; }
        public double SunBill { get; set; }
        public double OtherReceivables { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// The phone bills together, stored as digitel_billing.
        /// </summary>
        public double DigitelBilling()
        {
            return Math.Round(GlobeBill + SunBill, 2, MidpointRounding.AwayFromZero);
        }
        public double NetAmount()
        {
            return Math.Round(HazardPay - (HWMPCLoan + Mortuary + DigitelBilling() + OtherReceivables), 2, MidpointRounding.AwayFromZero);
        }
    }
}
