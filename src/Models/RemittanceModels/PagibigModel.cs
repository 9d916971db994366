/*
 * Per-employee remittance row of Pagibig identifier and text fields plus EEShare and ERShare
 * amounts; it only stores values and computes nothing.
 */
using System.ComponentModel.DataAnnotations;
using Payroll.Models.EmployeeModels;

namespace Payroll.Models.RemittanceModels
{
    public class PagibigModel
    {
        public Employee Employee { get; set; }
        public string PagibigID { get; set; }
        public string PagibigAccNo { get; set; }
        public string MembershipPro { get; set; }
        public string PerCov { get; set; }
        public double EEShare { get; set; }
        public double ERShare { get; set; }
        public string Remarks{ get; set; }
    }
}
