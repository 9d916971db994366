/*
 * Reads and writes Job Order payroll data in MySQL as part of DbContext. It lists active Job Order
 * employees and their distinct salary charges for a disbursement type, builds draft half-month
 * payrolls from each employee's most recent payroll row, and reads back stored payrolls and
 * per-type remittance amounts. The "No Salary Charge" label that GetJobOrderSalaryCharges returns
 * for a blank charge is the value callers pass back to the employee and draft queries, which turn
 * it into an IS NULL test. GenerateJoPayrollBySalaryCharge calls GetJoPayrollsBySalaryCharge and
 * hands each draft to SaveJobOrderPayrollAsync. A half-month is carried as Range: false for days 1
 * to 15, true for the 16th to month end. Each method opens its own connection from
 * CONNECTION_STRING, so calls share nothing but that string.
 */
using System;
using System.Text;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Data.Common;
using Microsoft.AspNetCore.Mvc;
using MySql.Data.MySqlClient;
using Payroll.Models;
using Payroll.Models.EmployeeModels;
using Payroll.Models.JobOrderComputationModels;
using Payroll.Models.RemittanceModels;
using Extensions;

namespace Payroll.Services
{
    public partial class DbContext : IDbContext
    {
        //jo employee list by salary charge query
        public async Task<IEnumerable<Employee>> GetJobOrderEmployeesByDisbursement(string type, string salaryCharge)
        {
            // Only the tail of the WHERE clause changes with the salary charge, so the query is
            // built with AppendFormat and {0} is filled with either an IS NULL test or an equality
            // against the parameter.
            StringBuilder query = new StringBuilder();
            
            // The "No Salary Charge" label is the one GetJobOrderSalaryCharges returns for a null
            // or empty charge, so it is turned back into IS NULL here, an empty charge counting as
            // NULL. Any other value is matched exactly through @salaryCharge.
            query.AppendFormat(@"
            SELECT pi.userid, pi.fname, pi.mname, pi.lname, ds.description AS designation, dv.description AS division,
            sc.description AS section, pi.employee_status, pi.job_status, wx.monthly_salary,
            pi.disbursement_type, pi.division_id, pi.section_id
            FROM pis.personal_information pi
            LEFT JOIN dts.designation ds ON ds.id = pi.designation_id
            LEFT JOIN dts.division dv ON dv.id = pi.division_id
            LEFT JOIN dts.section sc ON sc.id = pi.section_id
            LEFT JOIN (SELECT* FROM pis.work_experience WHERE date_to = 'Present') AS wx ON wx.userid = pi.userid
            WHERE pi.employee_status = 1 
            AND pi.userid != 'hr_admin' 
            AND (pi.region IS NULL OR pi.region = 'region_7') 
            AND pi.job_status = 'Job Order' 
            AND pi.disbursement_type = @type AND NULLIF(pi.salary_charge, '') {0}"
            , salaryCharge == "No Salary Charge" ? "IS NULL;" : "= @salaryCharge;");

            // One Employee is added per joined row. An employee with two work_experience rows
            // dated 'Present' therefore appears twice, each with that row's monthly salary.
            List<Employee> jobOrders = new List<Employee>();
            // The connection lives only for this call and is disposed by the using block, even if
            // the reader throws.
            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using(MySqlCommand command = new MySqlCommand(query.ToString(), connection))
                {
                    // A null type is sent as an empty string, so it matches only rows whose
                    // disbursement_type is empty, never NULL ones.
                    command.Parameters.AddWithValue("@type", type ?? "");
                    // The parameter is added in both branches, but only the "= @salaryCharge" form
                    // refers to it. A null or empty charge matches nothing: NULLIF turns a stored
                    // '' into NULL, and NULL = '' is never true, while a non-empty charge is never
                    // equal to ''.
                    command.Parameters.AddWithValue("@salaryCharge", salaryCharge ?? "");
                    // The reader is not in a using block; it is closed explicitly after the loop
                    // and released with the connection.
                    DbDataReader reader = await command.ExecuteReaderAsync();

                    while (await reader.ReadAsync())
                    {
                        // Division and Section keep both the numeric id and the description, so
                        // callers can group by id without parsing the text.
                        jobOrders.Add(new Employee 
                        {
                            UserId = reader["userid"].ToString(),
                            Fname = reader["fname"].ToString(),
                            Mname = reader["mname"].ToString(),
                            Lname = reader["lname"].ToString(),
                            Salary = reader["monthly_salary"].ToDouble(),
                            Position = reader["designation"].ToString(),
                            Division = new Office
                            {
                                Id = reader["division_id"].ToInt(),
                                Description = reader["division"].ToString(),
                            },
                            Section = new Office
                            {
                                Id = reader["section_id"].ToInt(),
                                Description = reader["section"].ToString(),
                            }
                        });
                    }
                    // The reader is closed before the connection so the command's result set is
                    // finished first.
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            } 
            return jobOrders;
        }

        /// <summary>
        /// Returns the distinct salary charges of active Job Order employees for one disbursement
        /// type, for use as choices that are passed back into the salary-charge queries.
        /// </summary>
        public async Task<IEnumerable<string>> GetJobOrderSalaryCharges(string type)
        {
            // There are no optional parts here, so Append is used without format arguments.
            StringBuilder query = new StringBuilder();

            // Like the employee lists, this accepts a NULL region as well as 'region_7'.
            query.Append(@"
                SELECT distinct pi.salary_charge
                FROM pis.personal_information pi
                WHERE pi.employee_status = 1 
                AND pi.userid != 'hr_admin' 
                AND (pi.region IS NULL OR pi.region = 'region_7')
                AND pi.job_status = 'Job Order' 
                AND pi.disbursement_type = @type ORDER BY salary_charge");

            // DISTINCT keeps NULL and '' as separate values, so when both occur the list holds "No
            // Salary Charge" twice. Because MySQL sorts NULL first in ascending order, such
            // entries come before every named charge.
            List<string> salaryCharges = new List<string>();
            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (MySqlCommand command = new MySqlCommand(query.ToString(), connection))
                {
                    // Same null-to-empty rule as the employee list: a null type matches only an
                    // empty disbursement_type.
                    command.Parameters.AddWithValue("@type", type ?? "");
                    DbDataReader reader = await command.ExecuteReaderAsync();

                    while (await reader.ReadAsync())
                    {
                        // A NULL column comes back as DBNull, whose ToString is empty, so NULL and
                        // '' both reach the else branch.
                        string salaryCharge = reader["salary_charge"].ToString();
                        if (!string.IsNullOrEmpty(salaryCharge))
                        {
                            // The column is read a second time, but the value is the same one
                            // already checked in salaryCharge.
                            salaryCharges.Add(reader["salary_charge"].ToString());
                        }
                        else
                        {
                            // This exact text is compared against in
                            // GetJobOrderEmployeesByDisbursement and GetJoPayrollsBySalaryCharge.
                            // Changing it here without changing those comparisons would make blank
                            // charges match nothing.
                            salaryCharges.Add("No Salary Charge");
                        }

                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }

            return salaryCharges;
        }

        //jo computables list query
        public async Task<IEnumerable<JOComputationBaseModel>> JoComputablesList(string userid)
        {
            // Every stored payroll period of one user is read, without date filtering or ordering,
            // so the result follows the order the database returns.
            string query = "SELECT * FROM payroll.payroll WHERE userid = @userid;";

            List<JOComputationBaseModel> payrolls = new List<JOComputationBaseModel>();
            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (MySqlCommand command = new MySqlCommand(query, connection))
                {
                    // A null userid becomes an empty string, so the call returns an empty list
                    // rather than failing.
                    command.Parameters.AddWithValue("@userid", userid ?? "");
                    DbDataReader reader = await command.ExecuteReaderAsync();

                    while (await reader.ReadAsync())
                    {
                        // Month, Year and Range all come from the start date. A row starting on
                        // the 16th is flagged as the second half (Range true), and one starting on
                        // the 1st as the first half.
                        DateTime date = reader["start_date"].ToDateTime();
                        payrolls.Add(new JOComputationBaseModel
                        {
                            Id = reader["id"].ToInt(),
                            Employee = new Employee
                            {
                                UserId = reader["userid"].ToString(),
                            },
                            Month = date.Month,
                            Year = date.Year,
                            Range = date.Day == 16,
                            StartDate = reader["start_date"].ToDateTime(),
                            EndDate = reader["end_date"].ToDateTime()
                        });
                    }
                    // Only identity, dates and the derived period flags are filled; amounts and
                    // remittances are left unset on these models.
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();

            }
            // An unknown user yields an empty list, not null.
            return payrolls;
        }

        //jo employees with payroll query by salary charge
        public async Task<IEnumerable<JobOrderPayrollModel>> GetJoPayrollsBySalaryCharge(string type, string salaryCharge, bool range, DateTime date)
        {
            // The outer query keeps every matching active Job Order employee, with or without
            // earlier payrolls. The "latest" subquery takes each user's greatest start_date and
            // joins back to payroll.payroll, so only the most recent period is copied. If two rows
            // share that start_date, both come back and the employee gets two drafts. Each
            // remittance type is a separate LEFT JOIN with IFNULL defaults, so a missing
            // remittance reads as amount 0.00 with counters 0.
            StringBuilder query = new StringBuilder();
            
            query.AppendFormat(@"
                SELECT 
                /*JOB ORDER PAYROLL*/
                rp.id, pi.userid, rp.start_date, rp.end_date, rp.salary_charge, rp.absent_days, rp.working_days, rp.month_salary,
                rp.adjustment, rp.minutes_late, rp.tax, rp.other_adjustment, rp.ewt, rp.remarks, rp.premium,
                /*PERSONAL_INFORMATION*/
                pi.fname, pi.mname, pi.lname, 
                /*REMITTANCES*/
                rp.coop_id, rp.coop_amount, rp.coop_max, rp.coop_ctr,  
                rp.pagibig_id, rp.pagibig_amount, rp.pagibig_max, rp.pagibig_ctr,  
                rp.phic_id, rp.phic_amount, rp.phic_max, rp.phic_ctr,  
                rp.gsis_id, rp.gsis_amount, rp.gsis_max, rp.gsis_ctr,  
                rp.ploan_id, rp.ploan_amount, rp.ploan_max, rp.ploan_ctr,
                rp.sss_id, rp.sss_amount, rp.sss_max, rp.sss_ctr
                FROM pis.personal_information pi
                LEFT JOIN
                (
	                SELECT
	                /*JOB ORDER PAYROLL*/
	                rp.id, rp.userid, rp.start_date, rp.end_date, rp.salary_charge, rp.absent_days, rp.working_days, rp.month_salary,
	                rp.adjustment, rp.minutes_late, rp.tax, rp.other_adjustment, rp.ewt, rp.remarks, rp.premium,
	                /*PERSONAL_INFORMATION*/
	                pi.fname, pi.mname, pi.lname,
	                /*REMITTANCES*/
	                coop.id as coop_id, ifnull(coop.amount, 0.00) as coop_amount, ifnull(coop.no_payment, 0) as coop_max, ifnull(coop.no_paid, 0) as coop_ctr,  
	                pagibig.id as pagibig_id, ifnull(pagibig.amount, 0.00) as pagibig_amount, ifnull(pagibig.no_payment, 0) as pagibig_max, ifnull(pagibig.no_paid, 0) as pagibig_ctr,  
	                ploan.id as ploan_id, ifnull(ploan.amount, 0.00) as ploan_amount, ifnull(ploan.no_payment, 0) as ploan_max, ifnull(ploan.no_paid, 0) as ploan_ctr, 
	                gsis.id as gsis_id, ifnull(gsis.amount, 0.00) as gsis_amount, ifnull(gsis.no_payment, 0) as gsis_max, ifnull(gsis.no_paid, 0) as gsis_ctr,  
	                phic.id as phic_id, ifnull(phic.amount, 0.00) as phic_amount, ifnull(phic.no_payment, 0) as phic_max, ifnull(phic.no_paid, 0) as phic_ctr,
                    sss.id as sss_id, ifnull(sss.amount, 0.00) as sss_amount, ifnull(sss.no_payment, 0) as sss_max, ifnull(sss.no_paid, 0) as sss_ctr  
	                FROM 
	                (SELECT *
		                FROM payroll.payroll rpii
		                INNER JOIN
		                (SELECT rpiii.userid as userid_iii, MAX(rpiii.start_date) as start_date_iii FROM payroll.payroll rpiii GROUP BY rpiii.userid) latest
		                ON latest.userid_iii = rpii.userid AND latest.start_date_iii = rpii.start_date
	                ) rp
	                LEFT JOIN pis.personal_information pi ON pi.userid = rp.userid 	
	                LEFT JOIN payroll.joborder_remittance coop ON rp.id = coop.payroll_id AND coop.remittance_type = 'HWMPC'
	                LEFT JOIN payroll.joborder_remittance pagibig ON rp.id = pagibig.payroll_id AND pagibig.remittance_type = 'Pagibig'
	                LEFT JOIN payroll.joborder_remittance ploan ON rp.id = ploan.payroll_id AND ploan.remittance_type = 'PagibigLoan'
	                LEFT JOIN payroll.joborder_remittance gsis ON rp.id = gsis.payroll_id AND gsis.remittance_type = 'GSIS'
	                LEFT JOIN payroll.joborder_remittance phic ON rp.id = phic.payroll_id AND phic.remittance_type = 'PHIC'
                    LEFT JOIN payroll.joborder_remittance sss ON rp.id = sss.payroll_id AND sss.remittance_type = 'SSS'
                ) rp ON rp.userid = pi.userid
                LEFT JOIN (SELECT * FROM pis.work_experience we WHERE we.date_to = 'present') we ON pi.userid = we.userid
                WHERE pi.employee_status = 1 
                AND pi.userid != 'hr_admin' 
                AND (pi.region IS NULL OR pi.region = 'region_7') 
                AND pi.job_status = 'Job Order'
                AND pi.disbursement_type = @type AND NULLIF(pi.salary_charge, '') {0}"
                , salaryCharge == "No Salary Charge" ? "IS NULL;" : "= @salaryCharge;");

            // WorkingDays is computed once for the requested date and used only for employees with
            // no earlier payroll row.
            List<JobOrderPayrollModel> payrolls = new List<JobOrderPayrollModel>();
            int workingDays = WorkingDays(date);
            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (MySqlCommand command = new MySqlCommand(query.ToString(), connection))
                {
                    // The same disbursement and salary-charge rules as the employee list apply,
                    // including the "No Salary Charge" to IS NULL mapping.
                    command.Parameters.AddWithValue("@type", type ?? "");
                    command.Parameters.AddWithValue("@salaryCharge", salaryCharge ?? "");
                    DbDataReader reader = await command.ExecuteReaderAsync();

                    while (await reader.ReadAsync())
                    {
                        // The last day of the requested month ends the second half, e.g. 29 for
                        // February in a leap year and 28 otherwise.
                        int endOfMonth = DateTime.DaysInMonth(date.Year, date.Month);
                        
                        // The salary is taken from the employee's latest payroll row. When that
                        // reads as 0, it is looked up fresh through GetSalary.
                        double salary = reader["month_salary"].ToDouble();
                        // The LEFT JOIN leaves id NULL when an employee has no payroll yet. A row
                        // whose id converts to 0 is treated as new, so period-specific values such
                        // as late minutes, absences and remarks are reset instead of copied.
                        bool new_payroll = reader["id"].ToInt() == 0;

                        if (salary == 0)
                        {
                            salary = await GetSalary(reader["userid"].ToString());
                        }

                        // Id is always 0 on the draft, so the source row's id only decides
                        // new_payroll and is not carried into the draft.
                        payrolls.Add(new JobOrderPayrollModel
                        {
                            Employee = new Employee()
                            {
                                UserId = reader["userid"].ToString(),
                                Fname = reader["fname"].ToString(),
                                Mname = reader["mname"].ToString(),
                                Lname = reader["lname"].ToString(),
                                Salary = salary,
                            },
                            Id = 0,
                            WorkingDays = new_payroll ? workingDays : reader["working_days"].ToInt(),
                            Year = date.Year,
                            Month = date.Month,
                            Range = range,
                            Premium = reader["premium"].ToDouble(),
                            StartDate = range ? new DateTime(date.Year, date.Month, 16) : new DateTime(date.Year, date.Month, 1),
                            EndDate = range ? new DateTime(date.Year, date.Month, endOfMonth) : new DateTime(date.Year, date.Month, 15),
                            MinutesLate = new_payroll ? 0 : reader["minutes_late"].ToInt(),
                            AbsentDays = new_payroll ? new List<DateTime>() : reader["absent_days"].ToDateTimeList().ToList(),
                            Remarks = new_payroll ? "" : reader["remarks"].ToString(),
                            ProfessionalTax = reader["tax"].ToDouble(),
                            Adjustment = reader["adjustment"].ToDouble(),
                            OtherAdjustments = reader["other_adjustment"].ToDouble(),
                            EWT = reader["ewt"].ToDouble(),
                            GSIS = SetRemittance(reader["gsis_id"].ToInt(), reader["gsis_amount"].ToDouble(), reader["gsis_max"].ToInt(), reader["gsis_ctr"].ToInt(), new_payroll),
                            HWMPC = SetRemittance(reader["coop_id"].ToInt(), reader["coop_amount"].ToDouble(), reader["coop_max"].ToInt(), reader["coop_ctr"].ToInt(), new_payroll),
                            Pagibig = SetRemittance(reader["pagibig_id"].ToInt(), reader["pagibig_amount"].ToDouble(), reader["pagibig_max"].ToInt(), reader["pagibig_ctr"].ToInt(), new_payroll),
                            PHIC = new_payroll ? JoPhicRemittance(date) : SetRemittance(reader["phic_id"].ToInt(), reader["phic_amount"].ToDouble(), reader["phic_max"].ToInt(), reader["phic_ctr"].ToInt(), new_payroll),
                            PagibigLoan = SetRemittance(reader["ploan_id"].ToInt(), reader["ploan_amount"].ToDouble(), reader["ploan_max"].ToInt(), reader["ploan_ctr"].ToInt(), new_payroll),
                            SSS = SetRemittance(reader["sss_id"].ToInt(), reader["sss_amount"].ToDouble(), reader["sss_max"].ToInt(), reader["sss_ctr"].ToInt(), new_payroll),
                        });
                    }
                    // Nothing is written by this method; the drafts exist only in memory until a
                    // caller saves them.
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }
            return payrolls;
        }

        //jo payroll generation by salary charge query
        public async Task<bool> GenerateJoPayrollBySalaryCharge(string type, string salaryCharge, bool range, DateTime date)
        {
            // The drafts are built first, then each one is passed to SaveJobOrderPayrollAsync in
            // turn, one employee at a time.
            IEnumerable<JobOrderPayrollModel> payrolls = await GetJoPayrollsBySalaryCharge(type, salaryCharge, range, date);
            foreach (var payroll in payrolls)
            {
                // Range is the value passed in, so every draft in one call takes the same branch.
                if (payroll.Range)
                {
                    // For the second half of June or December, one 16-to-month-end draft becomes
                    // two records. The first covers the 16th to the 23rd and keeps the copied
                    // values and remittances.
                    if(payroll.Month == 6 || payroll.Month == 12) {
                        payroll.StartDate = new DateTime(date.Year, date.Month, 16);
                        payroll.EndDate = new DateTime(date.Year, date.Month, 23);
                        await SaveJobOrderPayrollAsync(payroll);
                  
                        // The second record covers the 24th to the month end, 30 for June and 31
                        // for December. It reuses the same Employee instance, salary, working days
                        // and premium, but starts with empty remittances. Fields not set here keep
                        // the model's defaults.
                        JobOrderPayrollModel _payroll = new JobOrderPayrollModel()
                        {
                            Id = 0,
                            Employee = payroll.Employee,
                            Month = payroll.Month,
                            Year = payroll.Year,
                            Range = payroll.Range,
                            WorkingDays = payroll.WorkingDays,
                            Premium = payroll.Premium,
                            StartDate = new DateTime(date.Year, date.Month, 24),
                            EndDate = new DateTime(date.Year, date.Month, date.Month == 6 ? 30 : 31),
                            GSIS = new Remittance(),
                            HWMPC = new Remittance(),
                            Pagibig = new Remittance(),
                            PagibigLoan = new Remittance(),
                            PHIC = new Remittance(),
                            SSS = new Remittance(),
                        };
                        // Both halves are saved with Id 0, in the order 16 to 23, then 24 to month
                        // end.
                        await SaveJobOrderPayrollAsync(_payroll);
                    }else
                        await SaveJobOrderPayrollAsync(payroll);
                }else
                await SaveJobOrderPayrollAsync(payroll);

            }
            // The result only says whether at least one draft was built; an empty salary charge
            // group returns false without saving anything.
            return payrolls.Count() > 0;
        }

        public async Task<List<JobOrderPayrollModel>> GetJoPayrollByDate(DateTime date, int range, string disbursement, string salary_charge)
        {
            // Any range other than 1 selects the second half. For range 1 the period is the 1st to
            // the 15th; otherwise it is the 16th to the last day of the month.
            DateTime start = range == 1 ? new DateTime(date.Year, date.Month, 1) : new DateTime(date.Year, date.Month, 16);
            DateTime end = range == 1 ? new DateTime(date.Year, date.Month, 15) : new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
            StringBuilder query = new StringBuilder();
            // The period dates are formatted as yyyy-MM-dd literals and must equal start_date and
            // end_date exactly, so only periods with exactly those bounds are read. The
            // disbursement filter is on the joined personal_information, so a payroll row whose
            // user has no matching record is left out.
            query.AppendFormat(@"
                SELECT p.id, p.userid, p.start_date, p.end_date, p.absent_days, p.working_days, p.adjustment, p.minutes_late, p.premium, p.manual_deduction,
                pi.fname, pi.mname, pi.lname, pi.designation, pi.section, pi.division, pi.disbursement_type, pi.tin_no, pi.salary_charge, p.no_absent_days,
                ifnull(cr.amount, 0.00) as coop_amount, ifnull(cr.no_payment, 0) as coop_max, ifnull(cr.no_paid, 0) as coop_ctr,
                we.position_title, p.month_salary, p.other_adjustment, p.ewt,
                ifnull(pr.amount, 0.00) as pagibig_amount, ifnull(pr.no_payment, 0) as pagibig_max, ifnull(pr.no_paid, 0) as pagibig_ctr,
                ifnull(gr.amount, 0.00) as gsis_amount, ifnull(gr.no_payment, 0) as gsis_max, ifnull(gr.no_paid, 0) as gsis_ctr,
                ifnull(phr.amount, 0.00) as phic_amount, ifnull(phr.no_payment, 0) as phic_max, ifnull(phr.no_paid, 0) as phic_ctr,
                ifnull(plr.amount, 0.00) as ploan_amount, ifnull(plr.no_payment, 0) as ploan_max, ifnull(plr.no_paid, 0) as ploan_ctr,
                ifnull(sr.amount, 0.00) as sss_amount, ifnull(sr.no_payment, 0) as sss_max, ifnull(sr.no_paid, 0) as sss_ctr,
                p.tax, p.remarks
                FROM payroll.payroll p
                LEFT JOIN (
                   SELECT pis.userid, pis.fname, pis.mname, pis.lname, pis.tin_no, pis.disbursement_type,
                   des.description AS designation, pis.salary_charge,
                   divi.description AS division, sec.description AS section FROM pis.personal_information pis
                   LEFT JOIN dts.designation des ON des.id = pis.designation_id
                   LEFT JOIN dts.division divi ON divi.id = pis.division_id
                   LEFT JOIN dts.section sec ON sec.id = pis.section_id
                ) pi ON pi.userid = p.userid
                LEFT JOIN (SELECT * FROM pis.work_experience WHERE date_to = 'Present') we ON we.userid = p.userid
                LEFT JOIN payroll.joborder_remittance cr ON cr.payroll_id = p.id AND cr.remittance_type = 'HWMPC'
                LEFT JOIN payroll.joborder_remittance pr ON pr.payroll_id = p.id AND pr.remittance_type = 'Pagibig'
                LEFT JOIN payroll.joborder_remittance gr ON gr.payroll_id = p.id AND gr.remittance_type = 'GSIS'
                LEFT JOIN payroll.joborder_remittance phr ON phr.payroll_id = p.id AND phr.remittance_type = 'PHIC'
                LEFT JOIN payroll.joborder_remittance plr ON plr.payroll_id = p.id AND plr.remittance_type = 'PagibigLoan'
                LEFT JOIN payroll.joborder_remittance sr ON sr.payroll_id = p.id AND sr.remittance_type = 'SSS'
                WHERE pi.disbursement_type = @disbursement
                AND p.start_date = '{0}'
                AND p.end_date = '{1}'
            ", start.ToString("yyyy-MM-dd"), end.ToString("yyyy-MM-dd"));

            // An empty value or "ALL" skips the salary charge filter, so every charge under the
            // disbursement type is returned.
            if (!String.IsNullOrEmpty(salary_charge) && salary_charge != "ALL")
            {
                query.Append(" AND pi.salary_charge = @salary_charge");
            }

            List<JobOrderPayrollModel> payrolls = new List<JobOrderPayrollModel>();

            using(MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using(MySqlCommand command = new MySqlCommand(query.ToString(), connection))
                {
                    command.Parameters.AddWithValue("@disbursement", disbursement ?? "");
                    // This parameter is bound even when the filter was not appended; it is then
                    // simply not referenced.
                    command.Parameters.AddWithValue("@salary_charge", salary_charge ?? "");
                    DbDataReader reader = await command.ExecuteReaderAsync();

                    while (await reader.ReadAsync())
                    {
                        // Unlike the draft builder, this keeps the stored month_salary and derives
                        // Year, Month and Range from the stored start date, with Range true when
                        // it falls on the 16th.
                        payrolls.Add(new JobOrderPayrollModel
                        {
                            Employee = new Employee()
                            {
                                UserId = reader["userid"].ToString(),
                                Fname = reader["fname"].ToString(),
                                Mname = reader["mname"].ToString(),
                                Lname = reader["lname"].ToString(),
                                Salary = reader["month_salary"].ToDouble(),
                                Position = reader["designation"].ToString(),
                                Tin = reader["tin_no"].ToString(),
                                SalaryCharge = reader["salary_charge"].ToString()
                            },
                            WorkingDays = reader["working_days"].ToInt(),
                            Year = reader["start_date"].ToDateTime().Year,
                            Month = reader["start_date"].ToDateTime().Month,
                            Range = reader["start_date"].ToDateTime().Day == 16,
                            StartDate = reader["start_date"].ToDateTime(),
                            EndDate = reader["end_date"].ToDateTime(),
                            MinutesLate = reader["minutes_late"].ToInt(),
                            AbsentDays = reader["absent_days"].ToDateTimeList().ToList(),
                            ManualDeduction = reader["manual_deduction"].ToDouble(),
                            NoAbsentDays = reader["no_absent_days"].ToInt(),
                            Premium = reader["premium"].ToDouble(),
                            Remarks = reader["remarks"].ToString(),
                            ProfessionalTax = reader["tax"].ToDouble(),
                            Adjustment = reader["adjustment"].ToDouble(),
                            OtherAdjustments = reader["other_adjustment"].ToDouble(),
                            EWT = reader["ewt"].ToDouble(),
                            GSIS = SetRemittance(reader["gsis_amount"].ToDouble(), reader["gsis_ctr"].ToInt()),
                            HWMPC = SetRemittance(reader["coop_amount"].ToDouble(), reader["coop_ctr"].ToInt()),
                            Pagibig = SetRemittance(reader["pagibig_amount"].ToDouble(), reader["pagibig_ctr"].ToInt()),
                            PHIC = SetRemittance(reader["phic_amount"].ToDouble(), reader["phic_ctr"].ToInt()),
                            PagibigLoan = SetRemittance(reader["ploan_amount"].ToDouble(), reader["ploan_ctr"].ToInt()),
                            SSS = SetRemittance(reader["sss_amount"].ToDouble(), reader["sss_ctr"].ToInt()),
                        });
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }
            return payrolls;
        }

        /// <summary>
        /// Lists active Job Order workers with a positive amount for one remittance type. The type
        /// name is also used as the result column name.
        /// Only periods that start in the date's month are read.
        /// </summary>
        public async Task<List<RemittancePayrollModel>> GetJoRemittanceByDateAsync(DateTime date, string remittance)
        {
            // The remittance name becomes a backquoted identifier, with any backquote inside
            // doubled so the whole name stays one identifier. For example, "SSS" becomes `SSS`,
            // used both as a column alias and in the final filter.
            string column = "`" + remittance?.Replace("`", "``") + "`";
            StringBuilder query = new StringBuilder();
            // Format arguments 0 and 1 are not referenced in the text; the month and year reach
            // the query as parameters. The filter p.column > 0 drops workers with no positive
            // amount of this type. A worker with a positive amount in both halves of the month
            // appears once per half.
            query.AppendFormat(@"
                SELECT pi.userid, pi.fname, pi.mname, pi.lname, pi.phicno,
                pi.disbursement_type, IFNULL(p.{2}, '0.00') AS {2}
                FROM pis.personal_information pi 
                LEFT JOIN (
	                SELECT pay.userid, pay.start_date, pay.end_date, jr.amount as {2} FROM payroll.payroll pay
                    LEFT JOIN payroll.joborder_remittance jr ON jr.payroll_id = pay.id AND jr.remittance_type = @remittance
                    WHERE MONTH(start_date) = @month AND YEAR(start_date) = @year)
                p ON p.userid = pi.userid
                WHERE pi.employee_status = 1 AND pi.job_status = 'Job Order' 
                AND pi.userid != 'hr_admin' 
                AND (pi.region IS NULL OR pi.region = 'region_7') 
                AND p.{2} > 0;
                ", date.Month, date.Year, column);

            // Rows of whatever remittance type was requested are collected here.
            List<RemittancePayrollModel> phicList = new List<RemittancePayrollModel>();

            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using(MySqlCommand command = new MySqlCommand(query.ToString(), connection))
                {
                    // The remittance name is used twice: as a bound value to match
                    // remittance_type, and as the quoted identifier built above.
                    command.Parameters.AddWithValue("@remittance", remittance ?? "");
                    command.Parameters.AddWithValue("@month", date.Month);
                    // Month and year restrict the periods by their start date only, so a period is
                    // counted in the month where it starts.
                    command.Parameters.AddWithValue("@year", date.Year);
                    DbDataReader reader = await command.ExecuteReaderAsync();

                    while (await reader.ReadAsync())
                    {
                        phicList.Add(new RemittancePayrollModel()
                        {
                            Employee = new Employee
                            {
                                Lname = reader["lname"].ToString(),
                                Fname = reader["fname"].ToString(),
                                Mname = reader["mname"].ToString(),
                                PhicNo = reader["phicno"].ToString(),
                                DisbursementType = reader["disbursement_type"].ToString()
                            },
                            Amount = reader[remittance].ToDouble()
                        });
                    }
                }
                await connection.CloseAsync();
            }

            // Only names, the PHIC number, the disbursement type and the amount are filled; the
            // user id is selected but not stored on the model.
            return phicList;
        }
    }
}
