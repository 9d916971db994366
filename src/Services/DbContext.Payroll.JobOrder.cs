/*
 * Loads, saves and updates job order payroll rows in payroll.payroll together with their
 * remittance rows in payroll.joborder_remittance. JobOrderPayroll reads one payroll joined with
 * the employee's name, designation and remittances, each found by payroll_id and a remittance_type
 * string. The save and update methods find remittances by reflection over the model's Remittance
 * properties and write each property's name as remittance_type. So the read joins on HWMPC,
 * Pagibig, PagibigLoan, GSIS, PHIC and SSS only find rows whose property names equal those
 * strings. Each write runs as one multi-statement batch through ExecuteQueryTupleResponseAsync.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Extensions;
using Payroll.Models;
using Payroll.Models.EmployeeModels;
using MySql.Data.MySqlClient;
using static Extensions.Constants;
using Payroll.Models.JobOrderComputationModels;
using System.Reflection;

namespace Payroll.Services
{
    public partial class DbContext
    {
        /// <summary>
        /// With id null, prepares a new payroll from the user's latest one. Remittances, tax,
        /// adjustments, premium, EWT and start and end dates carry over, while working days, year
        /// and month come from the current date. Absences, lateness, manual deduction and remarks
        /// reset. With an id, loads that payroll as stored. The outer query starts from
        /// pis.personal_information, so a user without any payroll still returns one row whose
        /// payroll columns are NULL.
        /// </summary>
        public async Task<JobOrderPayrollModel> JobOrderPayroll(string userid, int? id = null)
        {
            bool new_payroll = id == null;
            StringBuilder query = new StringBuilder();
            query.AppendFormat($@"
                SELECT 
                /*JOB ORDER PAYROLL*/
                rp.id, pi.userid, rp.start_date, rp.end_date, rp.salary_charge, rp.absent_days, rp.manual_deduction, rp.no_absent_days, rp.working_days, rp.month_salary,
                rp.adjustment, rp.minutes_late, rp.tax, rp.other_adjustment, rp.premium, rp.ewt, rp.remarks,
                /*PERSONAL_INFORMATION*/
                pi.fname, pi.mname, pi.lname, d.description AS designation,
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
	                rp.id, rp.userid, rp.start_date, rp.end_date, rp.salary_charge, rp.absent_days, rp.manual_deduction, rp.no_absent_days, rp.working_days, rp.month_salary,
	                rp.adjustment, rp.minutes_late, rp.tax, rp.other_adjustment, rp.premium, rp.ewt, rp.remarks,
	                /*PERSONAL_INFORMATION*/
	                pi.fname, pi.mname, pi.lname,
	                /*REMITTANCES*/
	                coop.id as coop_id, ifnull(coop.amount, 0.00) as coop_amount, ifnull(coop.no_payment, 0) as coop_max, ifnull(coop.no_paid, 0) as coop_ctr,  
	                pagibig.id as pagibig_id, ifnull(pagibig.amount, 0.00) as pagibig_amount, ifnull(pagibig.no_payment, 0) as pagibig_max, ifnull(pagibig.no_paid, 0) as pagibig_ctr,  
	                ploan.id as ploan_id, ifnull(ploan.amount, 0.00) as ploan_amount, ifnull(ploan.no_payment, 0) as ploan_max, ifnull(ploan.no_paid, 0) as ploan_ctr, 
	                gsis.id as gsis_id, ifnull(gsis.amount, 0.00) as gsis_amount, ifnull(gsis.no_payment, 0) as gsis_max, ifnull(gsis.no_paid, 0) as gsis_ctr,  
	                phic.id as phic_id, ifnull(phic.amount, 0.00) as phic_amount, ifnull(phic.no_payment, 0) as phic_max, ifnull(phic.no_paid, 0) as phic_ctr,
                    sss.id as sss_id, ifnull(sss.amount, 0.00) as sss_amount, ifnull(sss.no_payment, 0) as sss_max, ifnull(sss.no_paid, 0) as sss_ctr
	                FROM payroll.payroll rp
	                LEFT JOIN pis.personal_information pi ON pi.userid = rp.userid 	
	                LEFT JOIN payroll.joborder_remittance coop ON rp.id = coop.payroll_id AND coop.remittance_type = 'HWMPC'
	                LEFT JOIN payroll.joborder_remittance pagibig ON rp.id = pagibig.payroll_id AND pagibig.remittance_type = 'Pagibig'
	                LEFT JOIN payroll.joborder_remittance ploan ON rp.id = ploan.payroll_id AND ploan.remittance_type = 'PagibigLoan'
	                LEFT JOIN payroll.joborder_remittance gsis ON rp.id = gsis.payroll_id AND gsis.remittance_type = 'GSIS'
	                LEFT JOIN payroll.joborder_remittance phic ON rp.id = phic.payroll_id AND phic.remittance_type = 'PHIC'
                    LEFT JOIN payroll.joborder_remittance sss ON rp.id = sss.payroll_id AND sss.remittance_type = 'SSS'
                ) rp ON rp.userid = pi.userid
                LEFT JOIN dts.designation d ON d.id = pi.designation_id ");
            // DESC with LIMIT 1 keeps only the period with the latest start_date.
            if (new_payroll)
                query.AppendFormat("WHERE pi.userid = @userid ORDER BY rp.start_date DESC LIMIT 1;");
            else
                query.AppendFormat($"WHERE rp.id = '{id}';");
            JobOrderPayrollModel payroll = new JobOrderPayrollModel();
            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (MySqlCommand command = new MySqlCommand(query.ToString(), connection))
                {
                    command.Parameters.AddWithValue("@userid", userid ?? "");
                    DbDataReader reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        payroll.Employee = new Employee
                        {
                            UserId = reader["userid"].ToString(),
                            Fname = reader["fname"].ToString(),
                            Mname = reader["mname"].ToString(),
                            Lname = reader["lname"].ToString(),
                            Salary = reader["month_salary"].ToDouble(),
                            Position = reader["designation"].ToString()
                        };
                        // A new payroll gets Id 0, which SaveJobOrderPayrollAsync writes as the id
                        // value of its insert.
                        payroll.Id = id ?? 0;
                        payroll.WorkingDays = new_payroll ? WorkingDays(DateTime.Now) : reader["working_days"].ToInt();
                        payroll.Year = new_payroll ? DateTime.Now.Year : reader["start_date"].ToDateTime().Year;
                        payroll.Month = new_payroll ? DateTime.Now.Month : reader["start_date"].ToDateTime().Month;
                        // Range marks a loaded period that does not start on the 1st: a payroll
                        // starting on the 16th gives true, one starting on the 1st gives false. A
                        // new payroll is always false.
                        payroll.Range = !new_payroll && (reader["start_date"].ToDateTime().Day != 1);
                        payroll.StartDate = reader["start_date"].ToDateTime();
                        payroll.EndDate = reader["end_date"].ToDateTime();
                        payroll.MinutesLate = new_payroll ? 0 : reader["minutes_late"].ToInt();
                        payroll.AbsentDays = new_payroll ? new List<DateTime>() : reader["absent_days"].ToDateTimeList().ToList();
                        payroll.ManualDeduction = new_payroll ? 0 : reader["manual_deduction"].ToDouble();
                        payroll.NoAbsentDays = new_payroll ? 0 : reader["no_absent_days"].ToInt();
                        payroll.Remarks = new_payroll ? "" : reader["remarks"].ToString();
                        payroll.ProfessionalTax = reader["tax"].ToDouble();
                        payroll.Adjustment = reader["adjustment"].ToDouble();
                        payroll.OtherAdjustments = reader["other_adjustment"].ToDouble();
                        // A stored premium of 0 is read as 1, so 0 becomes 1 while 1.25 stays
                        // 1.25.
                        payroll.Premium = reader["premium"].ToDouble() == 0 ? 1 : reader["premium"].ToDouble();
                        payroll.EWT = reader["ewt"].ToDouble();
                        // Each remittance is built from its row id, amount, no_payment (read as
                        // max) and no_paid (read as counter). The ifnull calls give 0 for the
                        // numbers when that remittance type has no row.
                        payroll.GSIS = SetRemittance(reader["gsis_id"].ToInt(), reader["gsis_amount"].ToDouble(),
                                                    reader["gsis_max"].ToInt(), reader["gsis_ctr"].ToInt(), new_payroll);
                        payroll.HWMPC = SetRemittance(reader["coop_id"].ToInt(), reader["coop_amount"].ToDouble(),
                                                    reader["coop_max"].ToInt(), reader["coop_ctr"].ToInt(), new_payroll);
                        payroll.Pagibig = SetRemittance(reader["pagibig_id"].ToInt(), reader["pagibig_amount"].ToDouble(),
                                                    reader["pagibig_max"].ToInt(), reader["pagibig_ctr"].ToInt(), new_payroll);
                        payroll.PHIC = SetRemittance(reader["phic_id"].ToInt(), reader["phic_amount"].ToDouble(),
                                                    reader["phic_max"].ToInt(), reader["phic_ctr"].ToInt(), new_payroll);
                        payroll.PagibigLoan = SetRemittance(reader["ploan_id"].ToInt(), reader["ploan_amount"].ToDouble(),
                                                    reader["ploan_max"].ToInt(), reader["ploan_ctr"].ToInt(), new_payroll);
                        payroll.SSS = SetRemittance(reader["sss_id"].ToInt(), reader["sss_amount"].ToDouble(),
                                                    reader["sss_max"].ToInt(), reader["sss_ctr"].ToInt(), new_payroll);
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }

            // A salary of 0 on the row read falls back to GetSalary(userid).
            if (payroll.Employee.Salary == 0)
                payroll.Employee.Salary = await GetSalary(userid);

            return payroll;
        }

        /// <summary>
        /// The payroll insert and its remittance rows run as one batch. LAST_INSERT_ID() ties each
        /// remittance to the new payroll; when the payroll insert added no row, the remittance
        /// insert fails on a NULL payroll_id instead.
        /// </summary>
        public async Task<(bool isSuccess, string message)> SaveJobOrderPayrollAsync(JobOrderPayrollModel model)
        {

            // A positional insert, so the values must follow the payroll table's column order,
            // ending with remarks, tax, other_adjustment and ewt. Dates go in as yyyy-MM-dd, and
            // absent days as the text from ToDateTimeLine. The NOT EXISTS guard on userid,
            // start_date and end_date makes a second save of the same period insert nothing.
            string query = $"INSERT INTO payroll.payroll SELECT '{model.Id}','{EscapeSql(model.Employee.UserId)}', '{model.StartDate:yyyy-MM-dd}', '{model.EndDate:yyyy-MM-dd}', '{model.Employee.SalaryCharge}'," +
                                                        $"'{model.AbsentDays.ToDateTimeLine()}','{model.ManualDeduction}','{model.NoAbsentDays}','{model.WorkingDays}','{model.Employee.Salary}','{model.Premium}'," +
                                                        $"'{model.Adjustment}','{model.MinutesLate}', '{EscapeSql(model.Remarks)}', " +
                                                        $"'{model.ProfessionalTax}','{model.OtherAdjustments}','{model.EWT}' FROM (SELECT 1) AS dummytable " +
                                                        $"WHERE NOT EXISTS (SELECT * FROM payroll.payroll WHERE userid = '{EscapeSql(model.Employee.UserId)}' AND start_date = '{model.StartDate:yyyy-MM-dd}' AND end_date = '{model.EndDate:yyyy-MM-dd}'); ";

            // Stays true until the first remittance tuple is appended. It decides whether the
            // INSERT header is still needed and, after the loop, whether a trailing comma has to
            // be trimmed.
            bool newRemittance = true;
            foreach (var property in model.GetType().GetProperties())
            {
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (type == typeof(Remittance))
                {
                    Remittance remittance = (Remittance)property.GetValue(model);
                    // Only remittances with a positive Item are saved; an Item of 0 adds no tuple.
                    if (remittance.Item > 0)
                    {
                        if (newRemittance) query += "INSERT INTO payroll.joborder_remittance VALUES ";
                        // Each tuple is id 0, payroll id, property name as remittance_type,
                        // NoPayment, NoPaid and Item, in the remittance table's column order. This
                        // INSERT has to follow the payroll insert directly in the batch, because
                        // ROW_COUNT() reports the statement just before it.
                        query += $"(0,IF(ROW_COUNT() > 0, LAST_INSERT_ID(), NULL),'{property.Name}',{remittance.NoPayment},{remittance.NoPaid},{remittance.Item}),";
                        newRemittance = false;
                    }
                }
            }
            if (!newRemittance)
            {
                // Replaces the last comma with a semicolon, so "(a),(b)," becomes "(a),(b);". With
                // no qualifying remittance, the batch is the payroll insert alone.
                query = query.Substring(0, query.Length - 1);
                query += ";";
            }

            return await ExecuteQueryTupleResponseAsync(query, $"SAVED PAYROLL for {model.Employee.Fullname().ToUpper()}");

        }
        /// <summary>
        /// Remittances are written by REPLACE with their own Id. An Id of 0 inserts a new row,
        /// while an existing Id overwrites that row, or deletes it when its amount is now zero.
        /// </summary>
        public async Task<(bool isSuccess, string message)> UpdateJobOrderPayrollAsync(JobOrderPayrollModel model)
        {
            // Updates the payroll with model.Id. The columns userid, start_date, end_date and
            // salary_charge are not in the SET list and keep their stored values.
            string query = $"UPDATE payroll.payroll SET " +
                                    $"adjustment = '{model.Adjustment}', " +
                                    $"month_salary = '{model.Employee.Salary}', " +
                                    $"premium = '{model.Premium}', " +
                                    $"working_days = '{model.WorkingDays}', " +
                                    $"absent_days = '{model.AbsentDays.ToDateTimeLine()}', " +
                                    $"manual_deduction = '{model.ManualDeduction}', " +
                                    $"no_absent_days = '{model.NoAbsentDays}', " +
                                    $"minutes_late = '{model.MinutesLate}', " +
                                    $"tax = '{model.ProfessionalTax}', " +
                                    $"other_adjustment = '{model.OtherAdjustments}', " +
                                    $"ewt = '{model.EWT}', " +
                                    $"remarks = '{EscapeSql(model.Remarks)}' " +
                                    $"WHERE id = '{model.Id}';";
            // Walks every Remittance property on the model, so each one is replaced, deleted or
            // left alone.
            foreach (var property in model.GetType().GetProperties())
            {
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (type == typeof(Remittance))
                {
                    Remittance remittance = (Remittance)property.GetValue(model);
                    if (remittance.Item > 0)
                    {
                       // model.Id is written as payroll_id and the property name as
                       // remittance_type, matching the joins in JobOrderPayroll.
                       query += $"REPLACE INTO payroll.joborder_remittance VALUES ('{remittance.Id}','{model.Id}','{property.Name}',{remittance.NoPayment},{remittance.NoPaid},{remittance.Item});";
                    }
                    else if (remittance.Id > 0)
                    {
                       // A remittance with neither a positive Item nor a stored Id was never
                       // saved, so it produces no statement.
                       query += $"DELETE FROM payroll.joborder_remittance WHERE id = '{remittance.Id}';";
                    }
                }
            }
            // The update and every remittance statement go out together as one query string.
            return await ExecuteQueryTupleResponseAsync(query, $"UPDATED Payroll for {model.Employee.Fullname()}");
        }
    }
}
