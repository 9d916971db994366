/*
 * Plain data carrier pairing a start date with an optional end date, a job status string and two
 * flags.
 */
using System.ComponentModel.DataAnnotations;

namespace Payroll.Models
{
    public class EnableViewModel
    {
        public DateTime Date { get; set; }
        public DateTime? EndDate { get; set; }
        public string JobStatus { get; set; }
        public bool Range { get; set; }
        public bool Enabled { get; set; }
    }
}
