/*
 * Reads and writes payroll-related rows in a MySQL database and turns them into model objects:
 * allowance and bonus lists for a month, payroll records for one user, the list of employees with
 * a cellphone/RATA entry, and the dates recorded in payroll.enable_view. Each reader method builds
 * its SQL, opens its own MySqlConnection with CONNECTION_STRING, reads every row into a new model,
 * closes the connection and returns the list, so no connection or reader is shared between calls.
 * The write methods build a statement string and hand it to ExecuteQueryBoolResponseAsync.
 * Month-based queries join payroll tables to pis.personal_information, to the 'Present' row of
 * pis.work_experience, and to dts section and designation lookups.
 */
using Microsoft.AspNetCore.Http;
using MySql.Data.MySqlClient;
using Payroll.Models;
using Payroll.Models.EmployeeModels;
using Payroll.Models.JobOrderComputationModels;
using Payroll.Models.RegularComputationModels;
using System.Data;
using System.Text;
using Convert = Extensions.Convert;

namespace Payroll.Services
{
    public partial class DbContext : IDbContext
    {
        /// <summary>
        /// Builds the clothing allowance list for the month and year of the given date; the day and
        /// time parts of the date are ignored.
        /// </summary>
        public async Task<IEnumerable<ClothingAllowanceModel>> GetClothingAllowancesAsync(DateTime date)
        {
            StringBuilder query = new StringBuilder();
            // The inner subquery keeps only employees whose current work_experience row has
            // date_to = 'Present'; an allowance row whose user has none still comes back through
            // the outer LEFT JOIN, but with empty name, designation and grade fields.
            query.AppendFormat(@"
                SELECT ca.userid, ca.allowance, ca.hwmpc_loan, ca.cfi, 
                pi.section, pi.monthly_salary, ca.remarks,
                pi.fname, pi.mname, pi.lname, pi.designation, pi.salary_grade, pi.salary_charge
                FROM payroll.clothing_allowance ca
                LEFT JOIN (
	                SELECT info.userid, info.fname, info.mname, info.lname, des.description AS designation,
	                we.date_to, we.salary_grade, sec.description AS section, we.monthly_salary, info.salary_charge
	                FROM pis.personal_information info
	                LEFT JOIN (SELECT * FROM pis.work_experience WHERE date_to = 'Present') we on we.userid = info.userid
	                LEFT JOIN dts.designation des ON des.id = info.designation_id
	                LEFT JOIN dts.section sec ON sec.id = info.section_id
	                WHERE we.date_to = 'Present'
                ) pi ON pi.userid = ca.userid
                WHERE ca.month = {0} AND ca.year = {1} ORDER BY pi.lname;
            ", date.Month, date.Year);
            // Month and year are formatted into the SQL from DateTime integers, so only digits
            // reach the query text.
            List<ClothingAllowanceModel> allowances = new List<ClothingAllowanceModel>();

            // A fresh connection per call; the using blocks dispose the command and connection
            // even if reading throws before CloseAsync runs.
            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (MySqlCommand command = new MySqlCommand(query.ToString(), connection))
                {
                    var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // A NULL column read through ToString yields an empty string, since
                        // DBNull.ToString returns "", so unmatched joins give blank Employee
                        // fields instead of throwing.
                        allowances.Add(new ClothingAllowanceModel()
                        {
                            Employee = new Employee()
                            {
                                UserId = reader["userid"].ToString(),
                                Lname = reader["lname"].ToString(),
                                Fname = reader["fname"].ToString(),
                                Mname = reader["mname"].ToString(),
                                Position = reader["designation"].ToString(),
                                SalaryGrade = reader["salary_grade"].ToString()
                            },
                            Allowance = Convert.ToDouble(reader["allowance"]),
                            HWMPCLoan = Convert.ToDouble(reader["hwmpc_loan"]),
                            CFI = Convert.ToDouble(reader["cfi"]),
                            Remarks = reader["remarks"].ToString()
                        });
                    }
                }
                await connection.CloseAsync();
            }
            // The SQL sort by last name becomes the final tie-breaker: LINQ ordering is stable, so
            // rows with equal Tranch(), Grade() and Step() keep their lname order. The result is a
            // deferred ordered sequence, sorted again each time it is enumerated.
            return allowances.OrderByDescending(x => x.Employee.Tranch()).ThenByDescending(x => x.Employee.Grade()).ThenByDescending(x => x.Employee.Step());
        }
        /// <summary>
        /// Lists CNA amounts and deductions for permanent, ATM-paid employees on the regular
        /// payroll of the given month and year.
        /// </summary>
        public async Task<IEnumerable<CNAModel>> GetCNAsAsync(DateTime date)
        {
            StringBuilder query = new StringBuilder();
            // Although rp is LEFT JOINed, the final condition rp.amount > 0 drops every employee
            // with no CNA row for the month or a zero amount, so only paid employees are returned.
            // Employees in another region are excluded, while a NULL region is treated as
            // included.
            query.AppendFormat(@"
                SELECT pi.userid, pi.fname, pi.mname, pi.lname, pi.name_extension, pi.disbursement_type, pi.salary_charge,
                 we.salary_grade, s.description as section, d.description as designation, rp.amount, 
                 rp.hwmpc_loan, rp.cfi, rp.hear_ho, rp.sun_globe_bill, rp.other_receivables, rp.month, rp.year
                FROM pis.personal_information pi 
                LEFT JOIN (
	                SELECT rp.userid, c.amount, c.hwmpc_loan, c.cfi, c.hear_ho,
	                c.sun_globe_bill, c.other_receivables, rp.month, rp.year
	                FROM payroll.regular_payroll rp
	                JOIN payroll.cna c ON c.payroll_id = rp.id
	                WHERE month = {0} 
	                AND year = {1})
                rp ON rp.userid = pi.userid
                LEFT JOIN (
	                SELECT * FROM pis.work_experience WHERE date_to = 'Present'
                ) we ON we.userid = pi.userid
                LEFT JOIN dts.section s ON s.id = pi.section_id
                LEFT JOIN dts.designation d ON d.id = pi.designation_id
                WHERE pi.employee_status = 1 AND pi.job_status = 'Permanent' 
                AND pi.userid != 'hr_admin' 
                AND (pi.region IS NULL OR pi.region = 'region_7') 
                AND pi.disbursement_type = 'ATM'
                AND rp.amount > 0 ORDER BY pi.lname;
                ", date.Month, date.Year);

            List<CNAModel> cnaList = new List<CNAModel>();

            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (MySqlCommand command = new MySqlCommand(query.ToString(), connection))
                {
                    var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // Date is rebuilt as the first day of the payroll's year and month; for
                        // example year 2020 and month 6 give 1 June 2020.
                        cnaList.Add(new CNAModel() { 
                            Employee = new Employee()
                            {
                                UserId = reader["userid"].ToString(),
                                Lname = reader["lname"].ToString(),
                                Fname = reader["fname"].ToString(),
                                Mname = reader["mname"].ToString(),
                                NameExtension = reader["name_extension"].ToString(),
                                SalaryCharge = reader["salary_charge"].ToString(),
                                SalaryGrade = reader["salary_grade"].ToString(),
                                DisbursementType = reader["disbursement_type"].ToString(),
                                Designation = reader["designation"].ToString(),
                                Section = new Office()
                                {
                                    Description = reader["section"].ToString()
                                }

                            },
                            Date = new DateTime(Convert.ToInt(reader["year"]), 
                            Convert.ToInt(reader["month"]), 1),
                            Amount = Convert.ToDouble(reader["amount"]),
                            CFI = Convert.ToDouble(reader["cfi"]),
                            HWMPCLoan = Convert.ToDouble(reader["hwmpc_loan"]),
                            HearHo = Convert.ToDouble(reader["hear_ho"]),
                            SunGlobeBill = Convert.ToDouble(reader["sun_globe_bill"]),
                            OtherReceivable = Convert.ToDouble(reader["other_receivables"]),
                            Remarks = ""
                        });
                    }
                }
                await connection.CloseAsync();
            }
            // Rows come back in SQL order by last name; no further sorting is done here.
            return cnaList;
        }
        /// <summary>
        /// Returns bonus rows for the month and year; type "pei" reads payroll.pei, and any other
        /// value reads payroll.regular_bonus rows whose bonus_name equals type.
        /// </summary>
        public async Task<IEnumerable<BonusModel>> GetBonusesAsync(DateTime date, string type)
        {
            // Query is a builder kept on the class rather than a local, so it is cleared first to
            // keep earlier text out of this statement.
            Query.Clear();
            // The comparison is exact and case-sensitive, so "PEI" takes the regular_bonus branch.
            if (type == "pei")
            {
                Query.AppendFormat(@"
                SELECT pi.userid, pi.fname, pi.mname, pi.lname, pi.name_extension, pi.disbursement_type, rp.month, rp.year,
                we.salary_grade, s.description as section, d.description as designation, rp.amount, rp.tax, pi.salary_charge,
                we.salary_grade
                FROM pis.personal_information pi 
                LEFT JOIN (
	                SELECT rp.userid, p.amount, p.tax, rp.month, rp.year
	                FROM payroll.regular_payroll rp
	                JOIN payroll.pei p ON p.payroll_id = rp.id
	                WHERE month = {0} 
	                AND year = {1})
                rp ON rp.userid = pi.userid
                LEFT JOIN (
	                SELECT * FROM pis.work_experience WHERE date_to = 'Present'
                ) we ON we.userid = pi.userid
                LEFT JOIN dts.section s ON s.id = pi.section_id
                LEFT JOIN dts.designation d ON d.id = pi.designation_id
                WHERE pi.employee_status = 1 AND pi.job_status = 'Permanent' 
                AND pi.userid != 'hr_admin' 
                AND (pi.region IS NULL OR pi.region = 'region_7') 
                AND pi.disbursement_type = 'ATM'
                AND rp.amount > 0 ORDER BY pi.lname;
                ", date.Month, date.Year);
            }
            else
            {
                // bonus_amount is aliased to amount so the mapping below reads the same column
                // name in both branches; this branch also selects differential, which the pei
                // query does not.
                Query.AppendFormat(@"
                SELECT pi.userid, pi.fname, pi.mname, pi.lname, pi.name_extension, pi.disbursement_type, rp.month, rp.year,
                we.salary_grade, s.description as section, d.description as designation, rp.bonus_amount as amount, rp.tax, 
                rp.differential, pi.salary_charge, we.salary_grade
                FROM pis.personal_information pi 
                LEFT JOIN (
	                SELECT rp.userid, p.bonus_amount, p.differential, p.tax, rp.month, rp.year
	                FROM payroll.regular_payroll rp
	                JOIN payroll.regular_bonus p ON p.payroll_id = rp.id AND p.bonus_name = @type
	                WHERE month = {0} 
	                AND year = {1})
                rp ON rp.userid = pi.userid
                LEFT JOIN (
	                SELECT * FROM pis.work_experience WHERE date_to = 'Present'
                ) we ON we.userid = pi.userid
                LEFT JOIN dts.section s ON s.id = pi.section_id
                LEFT JOIN dts.designation d ON d.id = pi.designation_id
                WHERE pi.employee_status = 1 AND pi.job_status = 'Permanent' 
                AND pi.userid != 'hr_admin' 
                AND (pi.region IS NULL OR pi.region = 'region_7') 
                AND pi.disbursement_type = 'ATM'
                AND rp.bonus_amount > 0 ORDER BY pi.lname;
                ", date.Month, date.Year);
            }

            List<BonusModel> bonuses = new List<BonusModel>();

            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (MySqlCommand command = new MySqlCommand(Query.ToString(), connection))
                {
                    // The @type parameter is always added, even for the pei query, which does not
                    // reference it.
                    command.Parameters.AddWithValue("@type", type);
                    var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // Differential is read only when type is "oca"; for "pei" the column does
                        // not exist in the result, and for other regular_bonus types it is
                        // selected but set to 0.
                        bonuses.Add(new BonusModel()
                        {
                            Employee = new Employee()
                            {
                                UserId = reader["userid"].ToString(),
                                Lname = reader["lname"].ToString(),
                                Fname = reader["fname"].ToString(),
                                Mname = reader["mname"].ToString(),
                                NameExtension = reader["name_extension"].ToString(),
                                DisbursementType = reader["disbursement_type"].ToString(),
                                Designation = reader["designation"].ToString(),
                                Section = new Office()
                                {
                                    Description = reader["section"].ToString()
                                },
                                SalaryCharge = reader["salary_charge"].ToString(),
                                SalaryGrade = reader["salary_grade"].ToString()
                            },
                            Date = new DateTime(Convert.ToInt(reader["year"]), Convert.ToInt(reader["month"]), 1),
                            Amount = Convert.ToDouble(reader["amount"]),
                            Differential = type == "oca" ? Convert.ToDouble(reader["differential"]) : 0,
                            Tax = Convert.ToDouble(reader["tax"]),
                            Remarks = ""
                        });
                    }
                }
                await connection.CloseAsync();
            }
            return bonuses;
        }
        /// <summary>
        /// Lists mid-year amounts, deductions and remarks for permanent ATM-paid employees in the
        /// given month and year.
        /// </summary>
        public async Task<IEnumerable<MidYearModel>> GetMidYearsAsync(DateTime date)
        {
            StringBuilder query = new StringBuilder();
            // This query also selects the section acronym, used below in place of the section
            // description when present; the amount > 0 filter again removes employees without a
            // mid-year row.
            query.AppendFormat(@"
                SELECT pi.userid, pi.fname, pi.mname, pi.lname, pi.name_extension, pi.disbursement_type, pi.salary_charge,
                    we.salary_grade, s.description as section, s.acronym, d.description as designation, rp.amount, 
                    rp.hwmpc, rp.cfi, rp.others, rp.remarks, rp.month, rp.year
                FROM pis.personal_information pi 
                LEFT JOIN (
	                SELECT rp.userid, my.amount, my.hwmpc, my.cfi, my.others, my.remarks, rp.month, rp.year
	                FROM payroll.regular_payroll rp
	                JOIN payroll.mid_year my ON my.payroll_id = rp.id
	                WHERE month = {0}
	                AND year = {1})
                rp ON rp.userid = pi.userid
                LEFT JOIN (
	                SELECT * FROM pis.work_experience WHERE date_to = 'Present'
                ) we ON we.userid = pi.userid
                LEFT JOIN dts.section s ON s.id = pi.section_id
                LEFT JOIN dts.designation d ON d.id = pi.designation_id
                WHERE pi.employee_status = 1 AND pi.job_status = 'Permanent' 
                AND pi.userid != 'hr_admin' 
                AND (pi.region IS NULL OR pi.region = 'region_7') 
                AND pi.disbursement_type = 'ATM'
                AND rp.amount > 0 ORDER BY pi.lname;
                ", date.Month, date.Year);

            List<MidYearModel> midYears = new List<MidYearModel>();

            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (MySqlCommand command = new MySqlCommand(query.ToString(), connection))
                {
                    var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // Section.Description takes the acronym when it is non-empty and falls
                        // back to the full section description otherwise, including when the
                        // acronym column is NULL.
                        midYears.Add(new MidYearModel()
                        {
                            Employee = new Employee()
                            {
                                UserId = reader["userid"].ToString(),
                                Lname = reader["lname"].ToString(),
                                Fname = reader["fname"].ToString(),
                                Mname = reader["mname"].ToString(),
                                NameExtension = reader["name_extension"].ToString(),
                                SalaryCharge = reader["salary_charge"].ToString(),
                                SalaryGrade = reader["salary_grade"].ToString(),
                                DisbursementType = reader["disbursement_type"].ToString(),
                                Designation = reader["designation"].ToString(),
                                Section = new Office()
                                {
                                    Description = string.IsNullOrEmpty(reader["acronym"].ToString()) ? reader["section"].ToString() : reader["acronym"].ToString()
                                }

                            },
                            Date = new DateTime(Convert.ToInt(reader["year"]),
                            Convert.ToInt(reader["month"]), 1),
                            Amount = Convert.ToDouble(reader["amount"]),
                            CFI = Convert.ToDouble(reader["cfi"]),
                            HWMPC = Convert.ToDouble(reader["hwmpc"]),
                            OtherReceivables = Convert.ToDouble(reader["others"]),
                            Remarks = reader["remarks"].ToString()
                        });
                    }
                }
                await connection.CloseAsync();
            }
            return midYears;
        }
        /// <summary>
        /// Loads every regular payroll record of one user across all months and years, without date
        /// filtering or ordering.
        /// </summary>
        public async Task<IEnumerable<RegularPayrollModel>> GetPayrollByUserid(string userid)
        {
            string query = "SELECT * FROM payroll.regular_payroll WHERE userid = @userid";
            List<RegularPayrollModel> payrolls = new List<RegularPayrollModel>();

            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (MySqlCommand command = new MySqlCommand(query, connection))
                {
                    // userid is bound as a parameter rather than concatenated into the SQL text.
                    command.Parameters.AddWithValue("@userid", userid);
                    var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // The tax column is stored as ProfessionalTax and philhealth as Phic;
                        // absent_days is parsed into a list of dates by Convert.ToDateTimeList.
                        payrolls.Add(new RegularPayrollModel()
                        {
                            Employee = new Employee()
                            {
                                UserId = reader["userid"].ToString(),
                                Salary = Convert.ToDouble(reader["month_salary"])
                            },
                            Id = Convert.ToInt(reader["id"]),
                            WorkingDays = Convert.ToInt(reader["working_days"]),
                            Year = Convert.ToInt(reader["year"]),
                            Month = Convert.ToInt(reader["month"]),
                            MinutesLate = Convert.ToInt(reader["minutes_late"]),
                            AbsentDays = Convert.ToDateTimeList(reader["absent_days"]),
                            Remarks = reader["remarks"].ToString(),
                            PERA = Convert.ToDouble(reader["pera"]),
                            ProfessionalTax = Convert.ToDouble(reader["tax"]),
                            GSIS_Premium = Convert.ToDouble(reader["gsis_premium"]),
                            PagibigPremium = Convert.ToDouble(reader["pagibig_premium"]),
                            Phic = Convert.ToDouble(reader["philhealth"])
                        });
                    }
                    // The reader is closed before the connection, matching the other per-user
                    // readers below.
                    await reader.CloseAsync();  
                }
                await connection.CloseAsync();
            }
            return payrolls;
        }
        /// <summary>
        /// Returns the user's regular payroll records whose month and year match a date enabled for
        /// Permanent employees in payroll.enable_view.
        /// </summary>
        public async Task<IEnumerable<RegularPayrollModel>> GetPayrollEnabledByUserid(string userid)
        {
            StringBuilder query = new StringBuilder();
            // The join pairs each enable_view date with payroll rows of the same calendar month
            // and year; a view_date in March matches payroll rows with month 3 of that year. The
            // WHERE on r.userid removes enable_view dates with no matching payroll row, so the
            // LEFT JOIN behaves like an inner join here.
            query.Append(@"
                SELECT
	                r.id, r.userid, r.month, r.year 
                FROM payroll.enable_view e
                LEFT JOIN payroll.regular_payroll r ON r.month = MONTH(e.view_date) AND r.year = YEAR(e.view_date)
                WHERE e.job_status = 'Permanent' AND r.userid = @userid;");
            List<RegularPayrollModel> payrolls = new List<RegularPayrollModel>();

            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (MySqlCommand command = new MySqlCommand(query.ToString(), connection))
                {
                    // Only id, userid, month and year are selected, so the other
                    // RegularPayrollModel fields keep their defaults.
                    command.Parameters.AddWithValue("@userid", userid);
                    var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        payrolls.Add(new RegularPayrollModel()
                        {
                            Employee = new Employee()
                            {
                                UserId = reader["userid"].ToString()
                            },
                            Id = Convert.ToInt(reader["id"]),
                            Year = Convert.ToInt(reader["year"]),
                            Month = Convert.ToInt(reader["month"])
                        });
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }
            return payrolls;
        }
        /// <summary>
        /// Returns the user's job order payroll periods whose start date matches an enable_view
        /// date recorded for 'Job Order'.
        /// </summary>
        public async Task<IEnumerable<JobOrderPayrollModel>> GetJOPayrollEnabledByUserid(string userid)
        {
            StringBuilder query = new StringBuilder();
            // The job status test sits in the join condition, and the WHERE on r.userid then drops
            // enable_view rows that matched no payroll row.
            query.Append(@"
                SELECT
	                r.id, r.userid, r.start_date, r.end_date
                FROM payroll.enable_view e
                LEFT JOIN payroll.payroll r ON r.start_date = e.view_date AND e.job_status = 'Job Order' 
                WHERE r.userid = @userid;");
            List<JobOrderPayrollModel> payrolls = new List<JobOrderPayrollModel>();

            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (MySqlCommand command = new MySqlCommand(query.ToString(), connection))
                {
                    command.Parameters.AddWithValue("@userid", userid);
                    var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // Year and month come from the start date, not from separate columns as in
                        // the regular payroll.
                        DateTime start = Convert.ToDateTime(reader["start_date"]);
                        DateTime end = Convert.ToDateTime(reader["end_date"]);
                        // Range is true only when the period starts on the 16th; a period starting
                        // on the 1st gives false.
                        payrolls.Add(new JobOrderPayrollModel() {
                            Employee = new Employee()
                            {
                                UserId = reader["userid"].ToString()
                            },
                            Id = Convert.ToInt(reader["id"]),
                            Year = start.Year,
                            Month = start.Month,
                            Range = start.Day == 16,
                            StartDate = start,
                            EndDate = end
                        });
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }
            return payrolls;
        }

        /// <summary>
        /// Lists the employees registered in payroll.employee_cellphone_rata, with names from
        /// personal information.
        /// </summary>
        public async Task<List<Employee>> GetEmployeesWithCPRATA()
        {
            // The LEFT JOIN keeps registered user ids with no personal information row; their
            // names come back empty.
            string query = "SELECT ecr.userid, ecr.cellphone, ecr.rata, pi.fname, pi.mname, pi.lname FROM payroll.employee_cellphone_rata ecr LEFT JOIN pis.personal_information pi ON pi.userid = ecr.userid";
            List<Employee> employees = new List<Employee>();

            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (MySqlCommand command = new MySqlCommand(query, connection))
                {
                    var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // Only the user id and the three name parts are copied into each Employee.
                        employees.Add(new Employee()
                        {
                            UserId = reader["userid"].ToString(),
                            Fname = reader["fname"].ToString(),
                            Mname = reader["mname"].ToString(),
                            Lname = reader["lname"].ToString()
                        });
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }

            return employees;
        }
        /// <summary>
        /// Removes the user's cellphone/RATA registration and returns the helper's success flag.
        /// </summary>
        public async Task<bool> DeleteCellphoneRataAsync(string userid)
        {
            // The user id is passed through EscapeSql and placed inside single quotes in the
            // statement text.
            string query = "DELETE FROM payroll.employee_cellphone_rata WHERE userid = '" + EscapeSql(userid) + "'";
            return await this.ExecuteQueryBoolResponseAsync(query);
        }
        /// <summary>
        /// Registers a user in the cellphone/RATA table.
        /// </summary>
        public async Task<bool> AddCellphoneRataAsync(string userid)
        {
            // The four values are positional, so they must match the table's column order; REPLACE
            // removes any existing row with the same primary or unique key before inserting, so a
            // repeated key does not fail as a duplicate.
            string query = "REPLACE INTO payroll.employee_cellphone_rata VALUES ('0', '" + EscapeSql(userid) + "', 1, 1)";
            return await this.ExecuteQueryBoolResponseAsync(query);
        }


        /// <summary>
        /// Lists every payroll date for the given job status with a flag saying whether that date
        /// has an enable_view entry; jobStatus must not be null, since Equals is called on it.
        /// </summary>
        public async Task<IEnumerable<EnableViewModel>> GetPayrollDates(string jobStatus)
        {
            StringBuilder query = new StringBuilder();
            // For regular payroll each distinct year and month becomes the first day of that
            // month, for example year 2021 and month 9 give 2021-09-01, which is then matched
            // against Permanent enable_view dates.
            query.Append(@"
                SELECT DISTINCT(DATE(CONCAT(r.year,'-', r.month,'-1'))) as date, e.job_status as enabled FROM payroll.regular_payroll r
                LEFT JOIN (SELECT * FROM payroll.enable_view WHERE job_status = 'Permanent') e ON e.view_date = DATE(CONCAT(r.year, '-', r.month, '-1'));");
            // Only the exact string "Job Order" switches to the job order query; any other value
            // keeps the Permanent query.
            if (jobStatus.Equals("Job Order"))
            {
                query.Clear();
                query.Append(@"
                SELECT DISTINCT r.start_date, r.end_date, e.job_status as enabled FROM payroll.payroll r
                LEFT JOIN (SELECT * FROM payroll.enable_view WHERE job_status = 'Job Order') e ON e.view_date = r.start_date;");
            }

            List<EnableViewModel> dates = new List<EnableViewModel>();

            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (MySqlCommand command = new MySqlCommand(query.ToString(), connection))
                {
                    var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // Enabled is true when the LEFT JOIN found an enable_view row, whose
                        // non-null job_status gives a non-empty string; EndDate is set only for
                        // job order periods and stays null for monthly ones.
                        dates.Add(new EnableViewModel()
                        {
                            Date = jobStatus.Equals("Job Order") ? Convert.ToDateTime(reader["start_date"]) : Convert.ToDateTime(reader["date"]),
                            EndDate = jobStatus.Equals("Job Order") ? Convert.ToDateTime(reader["end_date"]) : null,
                            JobStatus = jobStatus,
                            Enabled = string.IsNullOrEmpty(reader["enabled"].ToString()) ? false : true
                        });
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }
            return dates;
        }
        /// <summary>
        /// Reads every enable_view row for one job status, Permanent unless another is given.
        /// </summary>
        public async Task<IEnumerable<EnableViewModel>> GetEnabledYears(string jobStatus = "Permanent")
        {
            // The job status is bound as a parameter, so the string is compared as a value rather
            // than inserted into the SQL.
            var query = "select * from payroll.enable_view WHERE job_status = @jobStatus;";

            List<EnableViewModel> years = new List<EnableViewModel>();

            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (MySqlCommand command = new MySqlCommand(query, connection))
                {
                    command.Parameters.AddWithValue("@jobStatus", jobStatus);
                    var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // The date, job status and range flag are read straight from each
                        // enable_view row, with Convert.ToBool turning the stored range into a
                        // bool.
                        years.Add(new EnableViewModel()
                        {
                            Date = Convert.ToDateTime(reader["view_date"]),
                            JobStatus = reader["job_status"].ToString(),
                            Range = Convert.ToBool(reader["range"])
                        });
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }
            return years;
        }
        /// <summary>
        /// Adds an enable_view row that marks a date as enabled for a job status.
        /// </summary>
        public async Task<bool> SetEnabledDate(EnableViewModel model)
        {
            // The bool is written as 1 or 0 because the statement text is built by hand.
            int range = model.Range ? 1 : 0;
            // Values are positional in the order date, range, job status; the date is formatted by
            // Convert.ToDbDatetime and the job status is escaped before quoting.
            var query = $"INSERT INTO payroll.enable_view VALUES ('{Convert.ToDbDatetime(model.Date)}', {range},'{EscapeSql(model.JobStatus)}')";
            return await ExecuteQueryBoolResponseAsync(query);
        }
        /// <summary>
        /// Deletes the enable_view rows for the model's date and job status and returns the
        /// helper's success flag.
        /// </summary>
        public async Task<bool> DisableDate(EnableViewModel model)
        {
            StringBuilder query = new StringBuilder();
            // The date is formatted with Convert.ToDbDate and the job status passes through
            // EscapeSql before being quoted.
            query.AppendFormat(@"
                DELETE FROM payroll.enable_view
                WHERE view_date = '{0}'
                AND job_status = '{1}' 
                ", Convert.ToDbDate(model.Date), EscapeSql(model.JobStatus));
            // The extra range condition is appended only when JobStatus equals the string
            // "JobOrder"; for every other status all rows with that date and job status are
            // deleted.
            if (model.JobStatus == "JobOrder")
            {
                query.Append($"AND range = {model.Range}");
            }
            return await ExecuteQueryBoolResponseAsync(query.ToString());
        }
    }
}
