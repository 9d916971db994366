/*
 * Declares an asynchronous lookup that returns employees for one salary charge.
 */
using Payroll.Models.EmployeeModels;

namespace Payroll.Interfaces
{
    public interface IRegularEmployeeRepository
    {
        Task<IEnumerable<Employee>> GetBySalaryCharge(string salaryCharge);
    }
}
