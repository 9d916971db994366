using Extensions;
using System;

namespace Payroll.Models.EmployeeModels
{
    /// <summary>
    /// Employee record; SalaryGrade is kept as "Tranche|Grade-Step", e.g. "First|1-1".
    /// </summary>
    public class Employee
    {
        /// <summary>
        ///     First Name of the Employee
        /// </summary>
        public string Fname { get; set; }

        /// <summary>
        ///     Middle Name of the Employee
        /// </summary>
        public string Mname { get; set; }

        /// <summary>
        ///     Last Name of the Employee
        /// </summary>
        public string Lname { get; set; }

        public string UserId { get; set; }

        /// <summary>
        ///     Position of the Employee
        /// </summary>
        public string Position { get; set; }

        public string Designation { get; set; }

        /// <summary>
        ///     Division of the Employee
        /// </summary>
        public Office Division { get; set; }

        /// <summary>
        ///     Section of the Employee
        /// </summary>
        public Office Section { get; set; }

        /// <summary>
        ///     Salary of the Employee
        /// </summary>
        public double Salary { get; set; }

        /// <summary>
        ///     Disbursement Type e.g. Cash, Bank Account
        /// </summary>
        public string DisbursementType { get; set; }

        /// <summary>
        ///     Salary Grade was set as string - Format ('Tranche|Grade-Step'), e.g. 'First|1-1'
        /// </summary>
        public string SalaryGrade { get; set; }

        /// <summary>
        ///     Philhealth Number
        /// </summary>
        public string PhicNo { get; set; }

        /// <summary>
        ///     Tax Identification Number
        /// </summary>
        public string Tin { get; set; }

        /// <summary>
        ///     Pagibig Number
        /// </summary>
        public string PagibigNo { get; set; }

        /// <summary>
        ///     Salary Charge
        /// </summary>
        public string SalaryCharge { get; set; }

        /// <summary>
        ///     Part Time Or Not
        /// </summary>
        public bool PartTime { get; set; }

        /// <summary>
        ///     Salary divided by 2
        /// </summary>
        public double FirstHalfSalary => Math.Round(Salary / 2, 5, MidpointRounding.AwayFromZero);

        /// <summary>
        /// The second half takes whatever is left after the 5-decimal rounding, so the two halves
        /// add up exactly to Salary.
        /// </summary>
        public double SecondHalfSalary => Salary - FirstHalfSalary;

        public string JobStatus { get; set; }

        public string NameExtension { get; set; }

        public string MiddleInitial()
        {
            if (!string.IsNullOrEmpty(Mname)) return Mname[0].ToString().ToUpper();
            return "";
        }

        public string Fullname()
        {
            return Fname + " " + Lname;
        }

        public string FullnameWithMI()
        {
            return Fname + " " + (string.IsNullOrEmpty(Mname) ? "" : MiddleInitial() + ". ") + Lname;
        }

        public string LastFullname()
        {
            return Lname + ", " + Fname;
        }

        public string LastFullNameWithMiddleName()
        {
            return $"{Lname}, {Fname} {Mname}";
        }

        /// <summary>
        /// An unknown tranche word or an empty grade gives 0.
        /// </summary>
        public int Tranch()
        {
            if (!string.IsNullOrEmpty(SalaryGrade))
            {
                switch (SalaryGrade.Split('|')[0])
                {
                    case "First": return 1;
                    case "Second": return 2;
                    case "Third": return 3;
                    case "Fourth": return 4;
                }
            }

            return 0;
        }

        public int Grade()
        {
            // A grade with no '|' or '-' throws IndexOutOfRangeException, since only an empty
            // value is guarded.
            if (!string.IsNullOrEmpty(SalaryGrade)) return SalaryGrade.Split('|')[1].Split('-')[0].ToInt();
            return 0;
        }

        public int Step()
        {
            if (!string.IsNullOrEmpty(SalaryGrade)) return SalaryGrade.Split('|')[1].Split('-')[1].ToInt();
            return 0;
        }

        /// <summary>
        /// Sort key for salary charge groups; 6 is never returned and every value not listed sorts
        /// last as 9.
        /// </summary>
        public int SalaryChargeOrder()
        {
            switch (SalaryCharge)
            {
                case "RD_ARD":
                    return 1;

                case "MSD":
                    return 2;

                case "RLED":
                    return 3;

                case "LHSD":
                    return 4;

                case "PROVINCIAL HEALTH TEAM-CEBU":
                    return 5;

                case "PROVINCIAL HEALTH TEAM-BOHOL":
                    return 7;

                case "PROVINCIAL HEALTH TEAM-NEGROS AND SIQUIJOR":
                    return 8;

                default:
                    return 9;
            }
        }
    }

    public class Office
    {
        public int Id { get; set; }

        public string Description { get; set; }

        public string Abbreviation { get; set; }
    }
}
