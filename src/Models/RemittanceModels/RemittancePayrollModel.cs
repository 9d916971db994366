/*
 * Links an employee to a remittance amount with its NoPayment and NoPaid counts, like Remittance
 * but holding an Employee instead of an Id.
 */
using Payroll.Models.EmployeeModels;

namespace Payroll.Models.RemittanceModels
{
    public class RemittancePayrollModel
    {
        public Employee Employee { get; set; }
        public double Amount { get; set; }
        public int NoPayment { get; set; }
        public int NoPaid { get; set; }
    }
}
