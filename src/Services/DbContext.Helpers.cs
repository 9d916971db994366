/*
 * Helper queries for the partial DbContext: employee, salary and Pag-IBIG remittance reads, salary
 * and log writes, remittance deletes, bonus inserts and a working-day count for a month. Each
 * method that touches the database opens its own MySqlConnection from CONNECTION_STRING, directly
 * or through an executor, runs one statement and closes it, so no connection or transaction spans
 * two calls. The executors run a non-query statement and differ only in how they report the
 * outcome: a propagated exception, a bool, a text line, a QueryResult or a (bool, message) tuple.
 * None of them catches a failure to open the connection.
 */
using MySql.Data.MySqlClient;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Payroll.Models.EmployeeModels;
using Extensions;
using Payroll.Models;
using Payroll.Models.RemittanceModels;
using Payroll.Models.RegularComputationModels;

namespace Payroll.Services
{
    public partial class DbContext : IDbContext
    { 
        /// <summary>
        /// Returns active job-order employees who have a Pag-IBIG remittance above zero on a
        /// payroll that starts in the month of date and ends in its year. The final
        /// rp.pagibig_premium &gt; 0 filter drops everyone without such a payroll, so the LEFT JOIN
        /// acts like an inner join. An employee with two matching payrolls yields two entries.
        /// </summary>
        public async Task<IEnumerable<PagibigModel>> GetJoPagibigByDateAsync(DateTime date)
        {
            StringBuilder query = new StringBuilder();
            query.AppendFormat(@"
                SELECT pi.userid, pi.fname, pi.mname, pi.lname, pi.name_extension, pi.disbursement_type,
                pi.pag_ibigno,
                IFNULL(rp.pagibig_premium, 0.00) AS pagibig
                FROM pis.personal_information pi 
                LEFT JOIN (
	                SELECT p.userid, p.start_date, p.end_date, p.id, pagibig.amount as pagibig_premium 
	                FROM payroll.payroll p
	                LEFT JOIN payroll.joborder_remittance pagibig ON pagibig.payroll_id = p.id AND pagibig.remittance_type = 'Pagibig'
	                WHERE MONTH(p.start_date) = {0}
	                AND YEAR(p.end_date) = {1}
                    AND pagibig.amount > 0)
                rp ON rp.userid = pi.userid
                WHERE pi.employee_status = 1 AND pi.job_status = 'Job Order' 
                AND pi.userid != 'hr_admin' 
                AND (pi.region IS NULL OR pi.region = 'region_7') 
                AND rp.pagibig_premium > 0;
                ", date.Month, date.Year);
            List<PagibigModel> pagibigList = new List<PagibigModel>();
            using(MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using(MySqlCommand command = new MySqlCommand(query.ToString(), connection))
                {
                    var reader = await command.ExecuteReaderAsync();
                    while(await reader.ReadAsync())
                    {
                        pagibigList.Add(new PagibigModel
                        {
                            Employee = new Employee
                            {
                                Lname = reader["lname"].ToString(),
                                Fname = reader["fname"].ToString(),
                                Mname = reader["mname"].ToString(),
                                NameExtension = reader["name_extension"].ToString(),
                                DisbursementType = reader["disbursement_type"].ToString(),
                            },
                            PagibigID = reader["pag_ibigno"].ToString(),
                            PagibigAccNo = "",
                            MembershipPro = "",
                            PerCov = date.ToString("yyyy")+date.ToString("MM"),
                            EEShare = Extensions.Convert.ToDouble(reader["pagibig"]),
                            ERShare = 0,
                            Remarks = ""
                        });
                    }
                }
                await connection.CloseAsync();
            }
            return pagibigList;
        }
        /// <summary>
        /// The grade text is stored as "tranch | grade-step". For example, tranch "2", grade "11"
        /// and step "1" give "2 | 11-1". The outcome line from ExecuteQueryStringResponseAsync is
        /// only written to the console, so a failed UPDATE does not throw here.
        /// </summary>
        public async Task UpdateEmployeeSalary(double salary, string userid, string tranch, string grade, string step)
        {
            string salaryGrade = $"{tranch} | {grade}-{step}";
            string query = $"UPDATE pis.work_experience SET monthly_salary = '{salary}', salary_grade = '{MySqlHelper.EscapeString(salaryGrade)}' WHERE userid = '{MySqlHelper.EscapeString(userid ?? "")}' AND date_to = 'Present'";
            Console.WriteLine(await ExecuteQueryStringResponseAsync(query));
        }
        /// <summary>
        /// User and message are escaped, and null becomes an empty string. This runs through the
        /// private executor, which catches nothing, so a failed insert throws to the caller.
        /// </summary>
        public async Task Log(string message, string user)
        {
            string query = $"INSERT INTO payroll.logs (user, activity) VALUES ('{MySqlHelper.EscapeString(user ?? "")}', '{MySqlHelper.EscapeString(message ?? "")}');";
            await ExecuteQueryAsync(query);
        }
        /// <summary>
        /// Only the exact value "jo" targets joborder_remittance. Any other jobStatus, null
        /// included, targets regular_remittance. The result is true whenever the DELETE runs
        /// without an exception, even if no row had that id.
        /// </summary>
        public async Task<bool> DeleteRemittance(int id, string jobStatus)
        {
            string query = $"DELETE FROM payroll.{(jobStatus == "jo" ? "joborder_remittance": "regular_remittance")} WHERE id = {id}";
            Console.WriteLine(query);
            return await ExecuteQueryBoolResponseAsync(query);
        }
        /// <summary>
        /// Has no try block, so any execution error propagates to the caller.
        /// </summary>
        private async Task ExecuteQueryAsync(string query)
        {
            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using(MySqlCommand command = new MySqlCommand(query, connection))
                {
                    await command.ExecuteNonQueryAsync();
                }
                await connection.CloseAsync();
            }
        }
        /// <summary>
        /// True means only that ExecuteNonQueryAsync did not throw; zero affected rows still gives
        /// true.
        /// </summary>
        private async Task<bool> ExecuteQueryBoolResponseAsync(string query)
        {
            bool result = false;
            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using(MySqlCommand command = new MySqlCommand(query, connection))
                {
                    try
                    {
                        await command.ExecuteNonQueryAsync();
                        result = true;
                    } 
                    catch(Exception)
                    {
                        result = false;
                    }
                }
                await connection.CloseAsync();
            }
            return result;
        }
        /// <summary>
        /// Turns an execution exception into a "Query failed" text with the exception message, and
        /// success into a fixed text. No row count is reported.
        /// </summary>
        public async Task<string> ExecuteQueryStringResponseAsync(string query)
        {
            string response = "";
            using(MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using(MySqlCommand command = new MySqlCommand(query, connection))
                {
                    try
                    {
                        await command.ExecuteNonQueryAsync();
                        response = "Query Successfull";
                    }
                    catch (Exception ex)
                    {
                        response = "Query failed \t\r\n" + ex.Message;
                    }
                }
                await connection.CloseAsync();
            }
            return response;
        }
        /// <summary>
        /// RowsAffected stays 0 when execution throws, so QueryResult.Successful is false in that
        /// case. On success the caller's message is kept (null if none was given), and on failure
        /// it is replaced by the error text after the exception and any inner exception are
        /// printed.
        /// </summary>
        public async Task<QueryResult> ExecuteQueryAsync(string query, string? message = null)
        {
            var result = new QueryResult();
            result.Query = query;
            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (MySqlCommand command = new MySqlCommand(query, connection))
                {
                    try
                    {
                        result.RowsAffected = await command.ExecuteNonQueryAsync();
                        result.Message = message;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        if (ex.InnerException != null)
                        {
                            Console.WriteLine(ex.InnerException.Message);
                        }
                        result.Message = "Query failed \t\r\n" + ex.Message;
                    }
                }
                await connection.CloseAsync();
            }
            return result;
        }
        /// <summary>
        /// Success requires at least one affected row. A statement that runs but changes nothing is
        /// reported as false with "DUPLICATE ENTRY", and an exception replaces the message with its
        /// own text.
        /// </summary>
        private async Task<(bool result, string message)> ExecuteQueryTupleResponseAsync(string query, string? message = null)
        {
            bool result = false;
            using(MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using(MySqlCommand command = new MySqlCommand(query, connection))
                {
                    try
                    {
                        var response = await command.ExecuteNonQueryAsync();
                        result = response > 0;
                        message = (result) ? message : "DUPLICATE ENTRY";
                    }
                    catch (Exception ex)
                    {
                        message = ex.Message;
                        result = false;
                    }
                }
                await connection.CloseAsync();
            }
            return (result, message);
        }
        /// <summary>
        /// Each INSERT ... SELECT FROM (SELECT 1) WHERE NOT EXISTS adds at most one row. For "pei"
        /// a second insert for the same payroll_id changes nothing; other types are unique per
        /// payroll_id and bonus_name. A skipped insert comes back with RowsAffected 0 and
        /// Successful false, while Message still holds the "BONUS SAVED" text, so callers must
        /// check Successful.
        /// </summary>
        public async Task<QueryResult> SaveRegularBonus(Models.RegularComputationModels.BonusModel model)
        {
            Query.Clear();
            if (model.Type == "pei")
            {
                Query.Append($"INSERT INTO payroll.pei SELECT '0','{model.PayrollId}', '{model.Amount}', '{model.Tax}', '{MySqlHelper.EscapeString(model.Remarks ?? "")}' ");
                Query.Append($"FROM (SELECT 1) AS dummytable ");
                Query.Append($"WHERE NOT EXISTS(SELECT * FROM payroll.pei WHERE payroll_id = '{model.PayrollId}');");
            }
            else
            {
                Query.Append($"INSERT INTO payroll.regular_bonus SELECT '0','{model.PayrollId}', '{MySqlHelper.EscapeString(model.Type ?? "")}', '{model.Amount}', '{model.Differential}', '{model.Tax}', '{MySqlHelper.EscapeString(model.Remarks ?? "")}' ");
                Query.Append($"FROM (SELECT 1) AS dummytable ");
                Query.Append($"WHERE NOT EXISTS(SELECT * FROM payroll.regular_bonus WHERE payroll_id = '{model.PayrollId}' and bonus_name = '{MySqlHelper.EscapeString(model.Type ?? "")}');");
            }
            return await ExecuteQueryAsync(Query.ToString(), $"{model.Type.ToUpper()} BONUS SAVED");
        }
        /// <summary>
        /// The month test uses C# integer division, which truncates toward zero. Months 1 to 4 give
        /// (Month-2)/3 = 0 (month 1 gives -1/3 = 0), months 5 to 7 give 1, months 8 to 10 give 2,
        /// and months 11 and 12 give 3, so 3 % 3 = 0. Only day 1 of months 1-4, 11 or 12 yields
        /// Item 900.00; every other date yields an empty Remittance.
        /// </summary>
        private static Remittance JoPhicRemittance(DateTime date)
        {
            var phic = new Remittance();
            if ((((date.Month - 2) / 3) % 3 == 0) && date.Day == 1)
            {
                phic.Item = 900.00;
            }
            else
            {
                phic = new Remittance();
            }
            return phic;
        }
        private static Remittance SetRemittance(double amount, int ctr)
        {
            return new Remittance
            {
                Item = amount,
                NoPaid = ctr
            };
        }
        /// <summary>
        /// When newRemittance is set, the paid count goes through IncrementPaid before the check.
        /// If the resulting count exceeds max, for example a count of 25 against max 24, an empty
        /// Remittance is returned instead of one carrying id and amount.
        /// </summary>
        private static Remittance SetRemittance(int id, double amount, int max, int ctr, bool newRemittance)
        {
            var remittance = new Remittance
            {
                Id = id,
                Item = amount,
                NoPayment = max,
                NoPaid = (newRemittance) ? Extensions.Convert.IncrementPaid(ctr) : ctr,
            };
            return (remittance.NoPaid > remittance.NoPayment) ? new Remittance() : remittance;
        }
        /// <summary>
        /// Weekdays in the month of date minus the holiday days recorded for that month. The day
        /// and time of date are ignored.
        /// </summary>
        public int WorkingDays(DateTime date)
        {
            return GetNoWeekdays(date) - NoHoliday(date);
        }
        /// <summary>
        /// Counts Monday-to-Friday days between the first and last day of the month. Example: a
        /// 30-day month starting on Monday (1) and ending on Tuesday (2) has a span of 29 days, so
        /// weeks = 1 + (29*5 - (1-2)*2)/7 = 1 + 147/7 = 22. Neither edge correction applies, giving
        /// 22. A Saturday end or a Sunday start removes one day each, and the final cast truncates.
        /// </summary>
        private int GetNoWeekdays(DateTime date)
        {
            DateTime start = new DateTime(date.Year, date.Month, 1, 0, 0, 0);
            DateTime end = new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month), 0, 0, 0);
            TimeSpan diff = end - start;
            double weeks = 1 + (diff.TotalDays * 5 - (((int)start.DayOfWeek - (int)end.DayOfWeek) * 2)) / 7;
            if (end.DayOfWeek == DayOfWeek.Saturday)
            {
                weeks -= 1;
            }
            if(start.DayOfWeek == DayOfWeek.Sunday) 
            {
                weeks-= 1;
            }
            return (int)weeks;
        }
        /// <summary>
        /// Sums DATEDIFF(end, start) over calendar rows with an empty route_no whose start falls in
        /// the month of date, so an entry is counted entirely in its start month. This runs
        /// synchronously with blocking Open and ExecuteReader calls. SUM returns a single row, so
        /// the loop reads one value.
        /// </summary>
        private int NoHoliday(DateTime date)
        {
            string query = $"SELECT SUM(DATEDIFF(end, start)) as no_days FROM lorvarix.calendar wHERE route_no = '' AND YEAR(start) = {date.Year} AND MONTH(start) = {date.Month};";
            int days = 0;
            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                connection.Open();
                using(MySqlCommand command = new MySqlCommand(query, connection))
                {
                    MySqlDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        days = Extensions.Convert.ToInt(reader["no_days"]);
                    }
                    reader.Close();
                }
                connection.Close();
            }
            return days;
        }
        /// <summary>
        /// Reads the salary on the current work-experience row. It returns 0 when there is none; if
        /// several rows match, the last one read wins.
        /// </summary>
        private async Task<double> GetSalary(string userid)
        {
            double salary = 0;
            string query = "SELECT monthly_salary FROM pis.work_experience WHERE userid = @userid AND date_to = 'Present';";
            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using(MySqlCommand command = new MySqlCommand(query, connection))
                {
                    command.Parameters.AddWithValue("@userid", userid ?? "");
                    var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        salary = Extensions.Convert.ToDouble(reader["monthly_salary"]);
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }
            return salary;
        }
        /// <summary>
        /// Looks up the pay-table amount for a tranche, grade and step, and returns 0 when no row
        /// matches. Null arguments are bound as empty strings.
        /// </summary>
        public async Task<double> GetSalary(string tranch, string grade, string step)
        {
            string query = "SELECT salary_amount as salary FROM pis.salary_grade WHERE salary_tranche = @tranch AND salary_grade = @grade AND salary_step = @step;";
            double salary = 0;
            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using(MySqlCommand command = new MySqlCommand(query, connection))
                {
                    command.Parameters.AddWithValue("@tranch", tranch ?? "");
                    command.Parameters.AddWithValue("@grade", grade ?? "");
                    command.Parameters.AddWithValue("@step", step ?? "");
                    var reader = await command.ExecuteReaderAsync();
                    while (reader.Read())
                    {
                        salary = Extensions.Convert.ToDouble(reader["salary"]);
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }
            return salary;
        }
        /// <summary>
        /// Builds ctr zero-salary entries indexed 1 to ctr. A ctr of zero or less gives an empty
        /// list.
        /// </summary>
        private List<SalaryModel> NewSalaries(int ctr)
        {
            List<SalaryModel> salaries = new List<SalaryModel>();
            for(int index = 1; index <= ctr; index++)
            {
                salaries.Add(new SalaryModel { Index = index, Salary = 0 });
            }
            return salaries;
        }
        /// <summary>
        /// Finds active permanent ATM-paid employees with no employee_cellphone_rata row whose
        /// first, middle and last names, joined without spaces, contain name. A null or empty name
        /// matches all of them. MySQL CONCAT returns NULL if any part is NULL, so an employee with
        /// a NULL middle name never matches.
        /// </summary>
        public async Task<IEnumerable<Employee>> GetEmployeesAsync(string name)
        {
            StringBuilder query = new StringBuilder();
            query.AppendFormat(@"
                SELECT pi.userid, pi.fname, pi.mname, pi.lname, rt.rata
                FROM pis.personal_information pi 
                LEFT JOIN payroll.employee_cellphone_rata rt ON rt.userid = pi.userid 
                WHERE pi.employee_status = 1 AND pi.job_status = 'Permanent' 
                AND pi.userid != 'hr_admin' 
                AND (pi.region IS NULL OR pi.region = 'region_7') 
                AND pi.disbursement_type = 'ATM'
                AND rt.rata IS NULL
                AND CONCAT(pi.fname,pi.mname,pi.lname) LIKE CONCAT('%', @name, '%');
            ");
            List<Employee> employees = new List<Employee>();
            using(MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using(MySqlCommand command = new MySqlCommand(query.ToString(), connection))
                {
                    command.Parameters.AddWithValue("@name", name ?? "");
                    var reader = await command.ExecuteReaderAsync();
                    while(await reader.ReadAsync())
                    {
                        employees.Add(new Employee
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
    }
}
