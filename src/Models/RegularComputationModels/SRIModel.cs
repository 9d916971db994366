/*
 * Holds an SRI amount with identifiers and remarks; NetAmount returns Amount unchanged, and
 * RegularPayrollModel adds it as is.
 */
namespace Payroll.Models.RegularComputationModels
{
    public partial class SRIModel
    {
        public int Id { get; set; }
        public int PayrollId { get; set; }

        public double Amount { get; set; }

        public string Remarks { get; set; }

        public double NetAmount()
        {
            return Amount;
        }
    }
}
