/*
 * Adds a date span, a Range flag and a salary-charge label to ComputableBaseModel;
 * JobOrderPayrollModel's pay methods read Range.
 */
using Payroll.Models.EmployeeModels;
using System;
using System.ComponentModel.DataAnnotations;

namespace Payroll.Models.JobOrderComputationModels
{
    public class JOComputationBaseModel : ComputableBaseModel
    {
        public bool Range { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public string SalaryCharge { get; set; }
    }
}
