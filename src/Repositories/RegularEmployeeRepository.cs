/*
 * Loads the active permanent employees whose salary charge matches a given value, with their
 * designation, division, section and current monthly salary, from MySQL. The SQL is built in a
 * StringBuilder field and run with one bound parameter on a new connection. Each row becomes an
 * Employee, with the division and section wrapped in Office objects that carry both the
 * description and the id. Rows are limited to employee_status 1 and region NULL or 'region_7', and
 * the 'hr_admin' account is excluded.
 */
using MySql.Data.MySqlClient;
using Payroll.Interfaces;
using Payroll.Models.EmployeeModels;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace Payroll.Repositories
{
    public class RegularEmployeeRepository : IRegularEmployeeRepository
    {
        private readonly string _connectionString;
        /// <summary>
        /// This builder is an instance field reused across calls, so each call must clear it first;
        /// otherwise the new SQL would be appended to the previous statement.
        /// </summary>
        private StringBuilder Query = new StringBuilder();
        public RegularEmployeeRepository(string connectionString)
        {
            _connectionString = connectionString;
        }
        public async Task<IEnumerable<Employee>> GetBySalaryCharge(string salaryCharge)
        {
            Query.Clear();
            // "No Salary Charge" selects rows whose salary_charge is NULL or empty. Any other value,
            // null included (sent as ""), is compared for equality. The parameter is added in both
            // cases, and the IS NULL text simply does not reference it.
            Query.AppendFormat(@"
            SELECT pi.userid, pi.fname, pi.mname, pi.lname, ds.description AS designation, 
            dv.description AS division, pi.division_id,
            sc.description AS section, pi.section_id, 
            pi.employee_status, pi.job_status, wx.monthly_salary,
            pi.disbursement_type
            FROM pis.personal_information pi
            LEFT JOIN dts.designation ds ON ds.id = pi.designation_id
            LEFT JOIN dts.division dv ON dv.id = pi.division_id
            LEFT JOIN dts.section sc ON sc.id = pi.section_id
            LEFT JOIN (SELECT* FROM pis.work_experience WHERE date_to = 'Present') AS wx ON wx.userid = pi.userid
            WHERE pi.employee_status = 1 
            AND pi.userid != 'hr_admin' 
            AND (pi.region IS NULL OR pi.region = 'region_7') 
            AND pi.job_status = 'Permanent'
            AND NULLIF(pi.salary_charge, '') {0};", (salaryCharge == "No Salary Charge") ? "IS NULL" : "= @salaryCharge");
            List<Employee> employees = new List<Employee>();
            // Each call opens and disposes its own connection, so nothing is held between calls
            // and the employees list is fully built before it is returned.
            using(MySqlConnection connection = new MySqlConnection(_connectionString))
            {
                await connection.OpenAsync();
                using(MySqlCommand command = new MySqlCommand(Query.ToString(), connection))
                {
                    command.Parameters.AddWithValue("@salaryCharge", salaryCharge ?? "");
                    var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // monthly_salary comes from the LEFT JOIN on work_experience rows with
                        // date_to = 'Present'. An employee with no such row still appears, but
                        // with a NULL salary. An employee with two such rows appears once per row.
                        employees.Add(new Employee
                        {
                            UserId = reader["userid"].ToString(),
                            Fname = reader["fname"].ToString(),
                            Mname = reader["mname"].ToString(),
                            Lname = reader["lname"].ToString(),
                            Salary = Extensions.Convert.ToDouble(reader["monthly_salary"]),
                            Position = reader["designation"].ToString(),
                            Division = new Office { Description = reader["division"].ToString(), Id = Extensions.Convert.ToInt(reader["division_id"])},
                            Section = new Office { Description = reader["section"].ToString(), Id = Extensions.Convert.ToInt(reader["section_id"])},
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
