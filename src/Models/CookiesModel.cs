/*
 * Extends the employee record with a username and password pair, adding no behavior.
 */
using System.Text.Json.Serialization;
using Payroll.Models.EmployeeModels;

namespace Payroll.Models
{
    public class CookiesModel : Employee
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
