/*
 * Reads employee, login-user and regular-payroll data from several MySQL schemas (pis, dohdtr,
 * dts, payroll) and maps the rows onto the application's models. Every public method follows the
 * same pattern: it builds an SQL string, opens its own MySqlConnection from CONNECTION_STRING,
 * binds values as parameters, reads the rows into a model, and closes the reader and the
 * connection. The only state the methods share is the configuration captured by the constructor,
 * which picks the local or live database per call. RegularPayroll is the most involved method. It
 * either loads one saved payroll record by id or builds a new period's payroll from an employee's
 * most recent record, carrying amounts forward and resetting period-specific fields.
 */
using BCrypt.Net;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using MySql.Data.MySqlClient;
using Payroll.Models;
using Payroll.Models.EmployeeModels;
using Payroll.Models.RegularComputationModels;
using Payroll.Services.Config;
using System.Data.Common;
using System.Security.Claims;
using System.Text;
using Convert = Extensions.Convert;

namespace Payroll.Services
{
    public partial class DbContext : IDbContext
    {
        /// <summary>
        /// Consulted on every CONNECTION_STRING access to decide which configured database the
        /// queries go to.
        /// </summary>
        protected readonly IWebHostEnvironment _hostEnv;
        /// <summary>
        /// Holds both configured connection strings. It is bound once from the options snapshot
        /// passed to the constructor, so later configuration reloads do not reach this instance.
        /// </summary>
        private readonly ConnectionStrings _connectionStrings;
        private StringBuilder Query = new StringBuilder();
        /// <summary>
        /// Dependency-injection constructor. It unwraps IOptions immediately, so the
        /// ConnectionStrings section must already be bound when the service is created.
        /// </summary>
        public DbContext(IOptions<ConnectionStrings> connectionStrings, IWebHostEnvironment hostEnv)
        {
            _connectionStrings = connectionStrings.Value;
            _hostEnv = hostEnv;
        }
        /// <summary>
        /// Evaluated on each access rather than cached. In the Development environment it returns
        /// LocalConnection; in any other environment (Staging, Production or a custom name) it
        /// returns LiveConnection.
        /// </summary>
        private string CONNECTION_STRING { 
            get {
                return (_hostEnv.IsDevelopment() ? _connectionStrings.LocalConnection : _connectionStrings.LiveConnection);
            } 
        }

        /// <summary>
        /// Returns the picture column of the personal_information row for userid. If no row
        /// matches, the initial empty string is returned. A NULL picture becomes an empty string
        /// through DBNull.ToString.
        /// </summary>
        public async Task<string> GetImageAddress(string userid)
        {
            // The userid is bound as a parameter rather than concatenated, so any string value is
            // matched literally.
            string query = "select picture from pis.personal_information WHERE userid = @userid";
            string imageAddress = "";
            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (var command = new MySqlCommand(query, connection))
                {
                    command.Parameters.AddWithValue("@userid", userid);
                    using DbDataReader reader = await command.ExecuteReaderAsync();
                    // The loop overwrites imageAddress on each row, so if several rows share a
                    // userid, the last one the server returns wins.
                    while (await reader.ReadAsync())
                    {
                        imageAddress = reader["picture"].ToString();
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }
            return imageAddress;
        }

        /// <summary>
        /// Loads the login record for a username, joined with job and office details, into a
        /// CookiesModel. When no user matches, the freshly constructed model is returned unchanged
        /// rather than null, so callers have to test its fields (for example an empty UserId) to
        /// detect "not found".
        /// </summary>
        public async Task<CookiesModel> GetUserByUsernameAsync(string username)
        {
            StringBuilder query = new StringBuilder();
            
            // The outer LEFT JOIN keeps a dohdtr.users row even when it has no
            // personal_information match; the job and office columns then come back NULL. The
            // inner query turns the designation, division and section ids into their dts
            // description texts. The unqualified username in WHERE resolves to d.username, because
            // the subquery exposes no such column.
            query.Append(@"
                SELECT d.fname, d.mname, d.lname, d.username, d.password, d.userid, wat.job_status, 
                wat.position, wat.designation, wat.division, wat.section, wat. division_id, wat.section_id
                FROM dohdtr.users d
                LEFT JOIN
                (SELECT p.userid, p.position, p.designation_id, p.job_status, p.division_id, p.section_id, ds.description as designation, dv.description as division, sc.description as section
                FROM pis.personal_information p 
                LEFT JOIN dts.designation ds ON ds.id = p.designation_id 
                LEFT JOIN dts.division dv ON dv.id = p.division_id 
                LEFT JOIN dts.section sc ON sc.id = p.section_id  ) AS wat 
                ON wat.userid = d.userid 
                WHERE username = @username;
            ");

            // Instance returned as-is when the query yields no row.
            CookiesModel user = new CookiesModel();
            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (var command = new MySqlCommand(query.ToString(), connection))
                {
                    command.Parameters.AddWithValue("@username", username);
                    using DbDataReader reader = await command.ExecuteReaderAsync();
                    // Each row overwrites every field, so a duplicated username leaves the values
                    // of the last row read.
                    while (await reader.ReadAsync())
                    {
                        user.Fname = reader["fname"].ToString();
                        user.Mname = reader["mname"].ToString();
                        user.Lname = reader["lname"].ToString();
                        user.Username = reader["username"].ToString();
                        // Password is copied exactly as stored in dohdtr.users; this method does
                        // no hashing or comparison.
                        user.Password = reader["password"].ToString();
                        user.UserId = reader["userid"].ToString();
                        user.JobStatus = reader["job_status"].ToString();
                        user.Position = reader["position"].ToString();
                        user.Designation = reader["designation"].ToString();

                        // division_id and section_id can be NULL when no personal_information row
                        // matched. What Id becomes in that case is decided by
                        // Extensions.Convert.ToInt, not by this method.
                        user.Division = new Office { 
                            Description = reader["division"].ToString(),
                            Id = Convert.ToInt(reader["division_id"])
                        };

                        user.Section = new Office
                        {
                            Description = reader["section"].ToString(),
                            Id = Convert.ToInt(reader["section_id"])
                        };
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }
            return user;
        }

        /// <summary>
        /// Lists active permanent employees charged to one salary charge. The WHERE clause excludes
        /// inactive staff, the 'hr_admin' user and any region other than NULL or 'region_7'. The
        /// result is an empty list, never null, when nothing matches.
        /// </summary>
        public async Task<IEnumerable<Employee>?> GetRegularEmployeesBySalaryCharge(string salaryCharge)
        {
            StringBuilder query = new StringBuilder();
            // The literal "No Salary Charge" selects employees whose salary_charge is NULL or
            // empty, as GetRegularSalaryCharge labels both. In that case @salaryCharge is bound but
            // not referenced. Any other value is compared with '=', so an empty string matches none.
            query.AppendFormat(@"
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
            AND NULLIF(pi.salary_charge, '') {0};", (salaryCharge == "No Salary Charge" ? "IS NULL" : "= @salaryCharge"));

            // Filled in reader order. The query has no ORDER BY, so callers should not rely on any
            // particular sequence.
            List<Employee> employees = new List<Employee>();
            // The query text is already final here because the salary-charge condition was
            // formatted in above; only @salaryCharge is left to bind.
            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (var command = new MySqlCommand(query.ToString(), connection))
                {
                    // A null salaryCharge is bound as an empty string. As described above, that
                    // matches no employee through the '=' comparison.
                    command.Parameters.AddWithValue("@salaryCharge", salaryCharge ?? "");
                    using DbDataReader reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        employees.Add(new Employee {
                            UserId = reader["userid"].ToString(),
                            Fname = reader["fname"].ToString(),
                            Mname = reader["mname"].ToString(),
                            Lname = reader["lname"].ToString(),
                            Salary = Convert.ToDouble(reader["monthly_salary"]),
                            Position = reader["designation"].ToString(),
                            Division = new Office { Description = reader["division"].ToString(), Id = Convert.ToInt(reader["division_id"]) },
                            Section = new Office { Description = reader["section"].ToString(), Id = Convert.ToInt(reader["section_id"]) }
                        });
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }

            return employees;
        }

        /// <summary>
        /// Builds a RegularPayrollModel in one of two modes. With id null it is a new payroll: the
        /// employee's latest saved record is read, recurring amounts are carried forward, and
        /// period fields are set for the current date. With an id it loads that saved record as
        /// stored, including its bonuses. Example: RegularPayroll("u1") prepares a payroll for the
        /// current month, while RegularPayroll("u1", 42) reloads record 42.
        /// </summary>
        public async Task<RegularPayrollModel> RegularPayroll(string userid, int? id = null)
        {
            // This flag drives every later branch: the WHERE clause, whether bonuses are read, and
            // whether period fields come from the row or from the current date.
            bool new_payroll = id == null;
            // The SELECT and its derived table are fixed; only the WHERE clause appended below
            // differs between the two modes.
            StringBuilder query = new StringBuilder();
            // The derived table joins payroll.regular_remittance once per remittance_type under
            // its own alias. ifnull turns a missing remittance into amount 0.00 and counts 0,
            // while its id stays NULL. The OCA, phic_share and mid-year columns have no ifnull. If
            // a payroll has two remittance rows of the same type, the joins produce one output row
            // per combination. Because the outer query starts from personal_information with a
            // LEFT JOIN, an employee with no payroll history still yields a single row whose rp
            // columns are all NULL.
            query.AppendFormat(@"
                SELECT 
                /*REGULAR PAYROLL*/
                rp.id, pi.userid, rp.month, rp.year, rp.absent_days, rp.working_days, rp.month_salary, rp.manual_deduction, rp.no_absent_days,
                rp.pera, rp.minutes_late, rp.tax, rp.pagibig_premium, rp.philhealth, rp.gsis_premium, rp.remarks,
                /*PERSONAL_INFORMATION*/
                pi.fname, pi.mname, pi.lname,
                /*REMITTANCES*/
                rp.cfi_id, rp.cfi, rp.cfi_max, rp.cfi_ctr,
                rp.gfal_id, rp.gsis_gfal, rp.gsis_gfal_max, rp.gsis_gfal_ctr,  
                rp.comp_id, rp.gsis_comp, rp.gsis_comp_max, rp.gsis_comp_ctr,  
                rp.mpl_id, rp.gsis_mpl, rp.gsis_mpl_max, rp.gsis_mpl_ctr, 
                rp.consoloan_id, rp.gsis_consoloan, rp.gsis_consoloan_max, rp.gsis_consoloan_ctr,  
                rp.poloan_id, rp.gsis_policy_loan, rp.gsis_policy_loan_max, rp.gsis_policy_loan_ctr,  
                rp.eml_id, rp.gsis_eml, rp.gsis_eml_max, rp.gsis_eml_ctr,
                rp.edu_id, rp.gsis_edu, rp.gsis_edu_max, rp.gsis_edu_ctr,  
                rp.ghelp_id, rp.gsis_help, rp.gsis_help_max, rp.gsis_help_ctr, 
                rp.ploan_id, rp.pagibig_loan, rp.pagibig_loan_max, rp.pagibig_loan_ctr, 
                rp.pmp2_id, rp.pagibig_mp2, rp.pagibig_mp2_max, rp.pagibig_mp2_ctr,  
                rp.cal_id, rp.pagibig_calamity, rp.pagibig_calamity_max, rp.pagibig_calamity_ctr,
                rp.simc_id, rp.simc, rp.simc_max, rp.simc_ctr,  
                rp.coop_id, rp.hwmpc, rp.hwmpc_max, rp.hwmpc_ctr,  
                rp.dbp_id, rp.dbp, rp.dbp_max, rp.dbp_ctr,
                rp.disal_id, rp.disallowances, rp.disallowances_max, rp.disallowances_ctr,
                /*BONUS*/
                rp.sri_id, rp.sri_amount,
                rp.pei_id, rp.pei_amount, rp.pei_tax,
                rp.cna_id, rp.cna_amount, rp.cash_gift, rp.cna_hwmpc, rp.cna_cfi,
                rp.cna_digitel_bill, rp.cna_hear_ho, rp.cna_other_receivables,
                rp.oca_id, rp.oca_amount, rp.oca_differential, rp.oca_tax,
                rp.phs_id, rp.phs_amount, rp.phs_tax,
                rp.my_id, rp.my_amount, rp.my_hwmpc, rp.my_cfi, rp.my_others
                FROM pis.personal_information pi
                LEFT JOIN
                (
	                SELECT
	                /*REGULAR PAYROLL*/
	                rp.id, rp.userid, rp.month, rp.year, rp.absent_days, rp.working_days, rp.month_salary, rp.manual_deduction, rp.no_absent_days,
	                rp.pera, rp.minutes_late, rp.tax, rp.pagibig_premium, rp.philhealth, rp.gsis_premium, rp.remarks,
	                /*PERSONAL_INFORMATION*/
	                pi.fname, pi.mname, pi.lname,
	                /*REMITTANCES*/
	                cfi.id as cfi_id, ifnull(cfi.amount, 0.00) as cfi, ifnull(cfi.no_payment, 0) as cfi_max, ifnull(cfi.no_paid, 0) as cfi_ctr,
	                gfal.id as gfal_id, ifnull(gfal.amount, 0.00) as gsis_gfal, ifnull(gfal.no_payment, 0) as gsis_gfal_max, ifnull(gfal.no_paid, 0) as gsis_gfal_ctr,  
	                comp.id as comp_id, ifnull(comp.amount, 0.00) as gsis_comp, ifnull(comp.no_payment, 0) as gsis_comp_max, ifnull(comp.no_paid, 0) as gsis_comp_ctr,  
	                mpl.id as mpl_id, ifnull(mpl.amount, 0.00) as gsis_mpl, ifnull(mpl.no_payment, 0) as gsis_mpl_max, ifnull(mpl.no_paid, 0) as gsis_mpl_ctr, 
	                consoloan.id as consoloan_id, ifnull(consoloan.amount, 0.00) as gsis_consoloan, ifnull(consoloan.no_payment, 0) as gsis_consoloan_max, ifnull(consoloan.no_paid, 0) as gsis_consoloan_ctr,  
	                poloan.id as poloan_id, ifnull(poloan.amount, 0.00 ) as gsis_policy_loan, ifnull(poloan.no_payment, 0) as gsis_policy_loan_max, ifnull(poloan.no_paid, 0) as gsis_policy_loan_ctr,  
	                eml.id as eml_id, ifnull(eml.amount, 0.00) as gsis_eml, ifnull(eml.no_payment, 0) as gsis_eml_max, ifnull(eml.no_paid, 0) as gsis_eml_ctr,
	                edu.id as edu_id, ifnull(edu.amount, 0.00) as gsis_edu, ifnull(edu.no_payment, 0) as gsis_edu_max, ifnull(edu.no_paid, 0) as gsis_edu_ctr,  
	                ghelp.id as ghelp_id, ifnull(ghelp.amount, 0.00) as gsis_help, ifnull(ghelp.no_payment, 0) as gsis_help_max, ifnull(ghelp.no_paid, 0) as gsis_help_ctr, 
	                ploan.id as ploan_id, ifnull(ploan.amount, 0.00) as pagibig_loan, ifnull(ploan.no_payment, 0) as pagibig_loan_max, ifnull(ploan.no_paid, 0) as pagibig_loan_ctr, 
	                pmp2.id as pmp2_id, ifnull(pmp2.amount, 0.00) as pagibig_mp2, ifnull(pmp2.no_payment, 0) as pagibig_mp2_max, ifnull(pmp2.no_paid, 0) as pagibig_mp2_ctr,  
	                cal.id as cal_id, ifnull(cal.amount,0.000) as pagibig_calamity, ifnull(cal.no_payment, 0) as pagibig_calamity_max, ifnull(cal.no_paid, 0) as pagibig_calamity_ctr,
	                simc.id as simc_id, ifnull(simc.amount, 0.00) as simc, ifnull(simc.no_payment, 0) as simc_max, ifnull(simc.no_paid, 0) as simc_ctr,  
	                coop.id as coop_id, ifnull(coop.amount, 0.00) as hwmpc, ifnull(coop.no_payment, 0) as hwmpc_max, ifnull(coop.no_paid, 0) as hwmpc_ctr,  
	                dbp.id as dbp_id, ifnull(dbp.amount, 0.00) as dbp, ifnull(dbp.no_payment, 0) as dbp_max, ifnull(dbp.no_paid, 0) as dbp_ctr,
	                disal.id as disal_id, ifnull(disal.amount,0.00) as disallowances, ifnull(disal.no_payment, 0) as disallowances_max, ifnull(disal.no_paid, 0) as disallowances_ctr,
	                /*BONUSES*/
                    SRI.id as sri_id, ifnull(SRI.amount, 0.00) as sri_amount,
	                PEI.id as pei_id, ifnull(PEI.amount, 0.00) as pei_amount, ifnull(PEI.tax, 0.00) as pei_tax,
	                CNA.id as cna_id, ifnull(CNA.amount, 0.00) as cna_amount, ifnull(CNA.hear_ho, 0.00) as cna_hear_ho,
	                ifnull(CNA.cash_gift, 0.00) as cash_gift, ifnull(CNA.hwmpc_loan, 0.00) as cna_hwmpc, ifnull(CNA.cfi, 0.00) as cna_cfi, 
	                ifnull(CNA.sun_globe_bill, 0.00) as cna_digitel_bill, ifnull(CNA.other_receivables, 0.00) as cna_other_receivables,
                    OCA.id as oca_id, OCA.bonus_amount as oca_amount, OCA.differential as oca_differential, OCA.tax as oca_tax,
                    PHS.id as phs_id, PHS.bonus_amount as phs_amount, PHS.tax as phs_tax,
                    MY.id as my_id, MY.amount as my_amount, MY.hwmpc as my_hwmpc, MY.cfi as my_cfi, MY.others as my_others
	                FROM payroll.regular_payroll rp
	                LEFT JOIN pis.personal_information pi ON pi.userid = rp.userid 	
	                LEFT JOIN payroll.regular_remittance cfi ON rp.id = cfi.payroll_id AND cfi.remittance_type = 'CFI'
	                LEFT JOIN payroll.regular_remittance gfal ON rp.id = gfal.payroll_id AND gfal.remittance_type = 'GSIS_GFAL'
	                LEFT JOIN payroll.regular_remittance comp ON rp.id = comp.payroll_id AND comp.remittance_type = 'GSIS_COMP'
	                LEFT JOIN payroll.regular_remittance mpl ON rp.id = mpl.payroll_id AND mpl.remittance_type = 'GSIS_MPL'
	                LEFT JOIN payroll.regular_remittance consoloan ON rp.id = consoloan.payroll_id AND consoloan.remittance_type = 'GSIS_Consoloan'
	                LEFT JOIN payroll.regular_remittance poloan ON rp.id = poloan.payroll_id AND poloan.remittance_type = 'GSIS_PolicyLoan'
	                LEFT JOIN payroll.regular_remittance eml ON rp.id = eml.payroll_id AND eml.remittance_type = 'GSIS_EML'
	                LEFT JOIN payroll.regular_remittance edu ON rp.id = edu.payroll_id AND edu.remittance_type = 'GSIS_EDU'
	                LEFT JOIN payroll.regular_remittance ghelp ON rp.id = ghelp.payroll_id AND ghelp.remittance_type = 'GSIS_Help'
	                LEFT JOIN payroll.regular_remittance ploan ON rp.id = ploan.payroll_id AND ploan.remittance_type = 'PagibigLoan'
	                LEFT JOIN payroll.regular_remittance pmp2 ON rp.id = pmp2.payroll_id AND pmp2.remittance_type = 'PagibigMP2'
	                LEFT JOIN payroll.regular_remittance cal ON rp.id = cal.payroll_id AND cal.remittance_type = 'PagibigCalamity'
	                LEFT JOIN payroll.regular_remittance simc ON rp.id = simc.payroll_id AND simc.remittance_type = 'SIMC'
	                LEFT JOIN payroll.regular_remittance coop ON rp.id = coop.payroll_id AND coop.remittance_type = 'HWMPC'
	                LEFT JOIN payroll.regular_remittance dbp ON rp.id = dbp.payroll_id AND dbp.remittance_type = 'DBP'
	                LEFT JOIN payroll.regular_remittance disal ON rp.id = disal.payroll_id AND disal.remittance_type = 'Adjustment'
	                LEFT JOIN payroll.sri SRI ON rp.id = SRI.payroll_id
	                LEFT JOIN payroll.pei PEI ON rp.id = PEI.payroll_id
	                LEFT JOIN payroll.cna CNA ON rp.id = CNA.payroll_id
                    LEFT JOIN payroll.regular_bonus OCA ON rp.id = OCA.payroll_id AND OCA.bonus_name = 'OCA'
                    LEFT JOIN payroll.regular_bonus PHS ON rp.id = PHS.payroll_id AND PHS.bonus_name = 'phic_share'
                    LEFT JOIN payroll.mid_year MY on rp.id = MY.payroll_id
	
                ) rp ON rp.userid = pi.userid
                ");
            // A new payroll filters on pi.userid. Sorting by year DESC and then month DESC with
            // LIMIT 1 keeps the latest record: given (2023, 12) and (2024, 1), the 2024/1 row is
            // kept. Otherwise rp.id is matched. Since id is an int, only digits are formatted into
            // the quoted literal, and the ORDER BY and LIMIT merely pick one row if the joins
            // duplicated it.
            if(new_payroll)
                query.Append("WHERE pi.userid = @userid ORDER BY rp.year DESC, rp.month DESC LIMIT 1");
            else
                query.AppendFormat("WHERE rp.id = '{0}' ORDER BY rp.year DESC, rp.month DESC LIMIT 1", id);

            // Returned with its default member values if the query produces no row.
            RegularPayrollModel payroll = new RegularPayrollModel();
            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (var command = new MySqlCommand(query.ToString(), connection))
                {
                    // Bound in both modes but referenced only by the new-payroll WHERE clause. A
                    // null userid is sent as an empty string.
                    command.Parameters.AddWithValue("@userid", userid ?? "");
                    using DbDataReader reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // Salary is the month_salary of the record that was read. For a new
                        // payroll this is last period's figure, which the fallback at the end may
                        // replace.
                        payroll.Employee = new Employee {
                            UserId = reader["userid"].ToString(),
                            Fname = reader["fname"].ToString(),
                            Mname = reader["mname"].ToString(),
                            Lname = reader["lname"].ToString(),
                            Salary = Convert.ToDouble(reader["month_salary"])
                        };

                        // Bonuses are loaded only when reopening a saved record. A new payroll
                        // never inherits the previous period's bonuses, so those members keep
                        // their RegularPayrollModel defaults.
                        if (!new_payroll) {
                            // A bonus id of 0 after conversion is treated as "no bonus row
                            // joined". The same test gates each bonus model below.
                            if (Convert.ToInt(reader["pei_id"]) != 0)
                                payroll.PEIModel = new BonusModel
                                {
                                    Id = Convert.ToInt(reader["pei_id"]),
                                    Amount = Convert.ToDouble(reader["pei_amount"]),
                                    Tax = Convert.ToDouble(reader["pei_tax"])
                                };
                            if (Convert.ToInt(reader["oca_id"]) != 0)
                                payroll.OCAModel = new BonusModel
                                {
                                    Id = Convert.ToInt(reader["oca_id"]),
                                    Amount = Convert.ToDouble(reader["oca_amount"]),
                                    Differential = Convert.ToDouble(reader["oca_differential"]),
                                    Tax = Convert.ToDouble(reader["oca_tax"])
                                };
                            if (Convert.ToInt(reader["phs_id"]) != 0)
                                payroll.PHSModel = new BonusModel
                                {
                                    Id = Convert.ToInt(reader["phs_id"]),
                                    Amount = Convert.ToDouble(reader["phs_amount"]),
                                    Tax = Convert.ToDouble(reader["phs_tax"])
                                };
                            if (Convert.ToInt(reader["sri_id"]) != 0)
                                payroll.SRIModel = new SRIModel
                                {
                                    Id = Convert.ToInt(reader["sri_id"]),
                                    Amount = Convert.ToDouble(reader["sri_amount"])
                                };
                            // CNA deductions (HWMPC loan, CFI, bill, other receivables, hear_ho)
                            // are read from the cna row alongside the amount and cash gift. The
                            // SunGlobeBill property is filled from the column aliased
                            // cna_digitel_bill.
                            if (Convert.ToInt(reader["cna_id"]) != 0)
                                payroll.CNAModel = new CNAModel
                                {
                                    Id = Convert.ToInt(reader["cna_id"]),
                                    Amount = Convert.ToDouble(reader["cna_amount"]),
                                    CashGift = Convert.ToDouble(reader["cash_gift"]),
                                    HWMPCLoan = Convert.ToDouble(reader["cna_hwmpc"]),
                                    CFI = Convert.ToDouble(reader["cna_cfi"]),
                                    SunGlobeBill = Convert.ToDouble(reader["cna_digitel_bill"]),
                                    OtherReceivable = Convert.ToDouble(reader["cna_other_receivables"]),
                                    HearHo = Convert.ToDouble(reader["cna_hear_ho"])
                                };
                            // The mid-year bonus carries its own HWMPC, CFI and other-receivable
                            // deductions, read from the mid_year row.
                            if (Convert.ToInt(reader["my_id"]) != 0)
                            {
                                payroll.MidYearBonus = new MidYearModel
                                {
                                    Id = Convert.ToInt(reader["my_id"]),
                                    Amount = Convert.ToDouble(reader["my_amount"]),
                                    HWMPC = Convert.ToDouble(reader["my_hwmpc"]),
                                    CFI = Convert.ToDouble(reader["my_cfi"]),
                                    OtherReceivables = Convert.ToDouble(reader["my_others"])
                                };

                                Console.WriteLine(payroll.MidYearBonus.Id);
                            }
                        }
                        // These period-specific values start at zero or empty for a new payroll,
                        // because a fresh period has no deductions, absences or lateness recorded
                        // yet.
                        payroll.ManualDeduction = new_payroll ? 0.00 : Convert.ToDouble(reader["manual_deduction"]);
                        payroll.NoAbsentDays = new_payroll ? 0 : Convert.ToInt(reader["no_absent_days"]);
                        // Id stays 0 for a new payroll. It also becomes 0 when 0 is passed
                        // explicitly, and the salary fallback below depends on that.
                        payroll.Id = id ?? 0;
                        // For a new payroll the working-day count comes from WorkingDays evaluated
                        // at the current date; a saved record keeps its stored count.
                        payroll.WorkingDays = new_payroll ? WorkingDays(DateTime.Now) : Convert.ToInt(reader["working_days"]);
                        // Year and Month are taken from the server clock for a new payroll, so the
                        // new record is dated to the month in which this method runs.
                        payroll.Year = new_payroll ? DateTime.Now.Year : Convert.ToInt(reader["year"]);
                        payroll.Month = new_payroll ? DateTime.Now.Month : Convert.ToInt(reader["month"]);
                        payroll.MinutesLate = new_payroll ? 0 : Convert.ToInt(reader["minutes_late"]);
                        // absent_days is stored in one column and expanded into a list of dates by
                        // Extensions.Convert.ToDateTimeList.
                        payroll.AbsentDays = new_payroll ? new List<DateTime>() : Convert.ToDateTimeList(reader["absent_days"]);
                        payroll.Remarks = new_payroll ? "" : reader["remarks"].ToString();
                        // PERA, professional tax and the GSIS premium, and further down the
                        // Pag-IBIG premium and PhilHealth, are copied from the row in both modes,
                        // so a new payroll starts with the previous period's figures.
                        payroll.PERA = Convert.ToDouble(reader["pera"]);
                        payroll.ProfessionalTax = Convert.ToDouble(reader["tax"]);
                        payroll.GSIS_Premium = Convert.ToDouble(reader["gsis_premium"]);
                        // Each remittance passes its joined id, amount, total number of payments
                        // (the _max column, from no_payment) and payments made so far (the _ctr
                        // column, from no_paid) to SetRemittance, together with the new_payroll
                        // flag. How the counter is handled for a new period is decided inside
                        // SetRemittance. Each call must use the column aliases of its own
                        // remittance type, or amounts would be assigned to the wrong deduction.
                        payroll.GSIS_GFAL = SetRemittance(Convert.ToInt(reader["gfal_id"]), Convert.ToDouble(reader["gsis_gfal"]), Convert.ToInt(reader["gsis_gfal_max"]), Convert.ToInt(reader["gsis_gfal_ctr"]), new_payroll);
                        payroll.GSIS_COMP = SetRemittance(Convert.ToInt(reader["comp_id"]), Convert.ToDouble(reader["gsis_comp"]), Convert.ToInt(reader["gsis_comp_max"]), Convert.ToInt(reader["gsis_comp_ctr"]), new_payroll);
                        payroll.CFI = SetRemittance(Convert.ToInt(reader["cfi_id"]), Convert.ToDouble(reader["cfi"]), Convert.ToInt(reader["cfi_max"]), Convert.ToInt(reader["cfi_ctr"]), new_payroll);
                        payroll.GSIS_Consoloan = SetRemittance(Convert.ToInt(reader["consoloan_id"]), Convert.ToDouble(reader["gsis_consoloan"]), Convert.ToInt(reader["gsis_consoloan_max"]), Convert.ToInt(reader["gsis_consoloan_ctr"]), new_payroll);
                        payroll.GSIS_PolicyLoan = SetRemittance(Convert.ToInt(reader["poloan_id"]), Convert.ToDouble(reader["gsis_policy_loan"]), Convert.ToInt(reader["gsis_policy_loan_max"]), Convert.ToInt(reader["gsis_policy_loan_ctr"]), new_payroll);
                        payroll.GSIS_EML = SetRemittance(Convert.ToInt(reader["eml_id"]), Convert.ToDouble(reader["gsis_eml"]), Convert.ToInt(reader["gsis_eml_max"]), Convert.ToInt(reader["gsis_eml_ctr"]), new_payroll);
                        payroll.GSIS_MPL = SetRemittance(Convert.ToInt(reader["mpl_id"]), Convert.ToDouble(reader["gsis_mpl"]), Convert.ToInt(reader["gsis_mpl_max"]), Convert.ToInt(reader["gsis_mpl_ctr"]), new_payroll);
                        payroll.GSIS_EDU = SetRemittance(Convert.ToInt(reader["edu_id"]), Convert.ToDouble(reader["gsis_edu"]), Convert.ToInt(reader["gsis_edu_max"]), Convert.ToInt(reader["gsis_edu_ctr"]), new_payroll);
                        payroll.GSIS_Help = SetRemittance(Convert.ToInt(reader["ghelp_id"]), Convert.ToDouble(reader["gsis_help"]), Convert.ToInt(reader["gsis_help_max"]), Convert.ToInt(reader["gsis_help_ctr"]), new_payroll);
                        // The Pag-IBIG premium is a single payroll column, not a counted
                        // remittance, so it skips SetRemittance.
                        payroll.PagibigPremium = Convert.ToDouble(reader["pagibig_premium"]);
                        payroll.PagibigLoan = SetRemittance(Convert.ToInt(reader["ploan_id"]), Convert.ToDouble(reader["pagibig_loan"]), Convert.ToInt(reader["pagibig_loan_max"]), Convert.ToInt(reader["pagibig_loan_ctr"]), new_payroll);
                        payroll.PagibigMP2 = SetRemittance(Convert.ToInt(reader["pmp2_id"]), Convert.ToDouble(reader["pagibig_mp2"]), Convert.ToInt(reader["pagibig_mp2_max"]), Convert.ToInt(reader["pagibig_mp2_ctr"]), new_payroll);
                        payroll.PagibigCalamity = SetRemittance(Convert.ToInt(reader["cal_id"]), Convert.ToDouble(reader["pagibig_calamity"]), Convert.ToInt(reader["pagibig_calamity_max"]), Convert.ToInt(reader["pagibig_calamity_ctr"]), new_payroll);
                        // PhilHealth is likewise read straight from the record as a plain amount.
                        payroll.Phic = Convert.ToDouble(reader["philhealth"]);
                        payroll.SIMC = SetRemittance(Convert.ToInt(reader["simc_id"]), Convert.ToDouble(reader["simc"]), Convert.ToInt(reader["simc_max"]), Convert.ToInt(reader["simc_ctr"]), new_payroll);
                        payroll.HWMPC = SetRemittance(Convert.ToInt(reader["coop_id"]), Convert.ToDouble(reader["hwmpc"]), Convert.ToInt(reader["hwmpc_max"]), Convert.ToInt(reader["hwmpc_ctr"]), new_payroll);
                        payroll.DBP = SetRemittance(Convert.ToInt(reader["dbp_id"]), Convert.ToDouble(reader["dbp"]), Convert.ToInt(reader["dbp_max"]), Convert.ToInt(reader["dbp_ctr"]), new_payroll);
                        // The Adjustment remittance is joined under remittance_type 'Adjustment'
                        // and aliased as disallowances in the query.
                        payroll.Adjustment = SetRemittance(Convert.ToInt(reader["disal_id"]), Convert.ToDouble(reader["disallowances"]), Convert.ToInt(reader["disallowances_max"]), Convert.ToInt(reader["disallowances_ctr"]), new_payroll);
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }
            // Falls back to GetSalary when the salary read is 0.00 and Id is 0. Example: an
            // employee with no regular_payroll rows makes the new-payroll query return only
            // personal data, leaving month_salary NULL. If that converts to 0.00, the salary is
            // looked up through GetSalary instead. A reopened record with a real id keeps its
            // stored salary even when that salary is 0.
            if(payroll.Employee.Salary == 0.00 && payroll.Id == 0)
                payroll.Employee.Salary = await GetSalary(userid);

            // The caller receives a model that has not been saved yet; this method itself only
            // reads and writes nothing to the database.
            return payroll;
        }
    }
}
