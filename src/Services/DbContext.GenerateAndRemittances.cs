/*
 * Reads payroll and remittance data from MySQL and drives month-by-month payroll generation. Each
 * reader method opens its own connection, runs one SELECT, maps every row to a model, and closes
 * the reader before the connection; the only state they share is the CONNECTION_STRING constant.
 * Each Generate method pairs one fetch with a per-row save, awaiting the saves one after another,
 * and reports whether the fetch returned anything. The RATA and communicable fetches copy each
 * listed employee's most recent stored record forward into the requested month, while the
 * saved-regular and remittance reads return only rows already stored for that month and year.
 */
using BCrypt.Net;
using Extensions;
using MySql.Data.MySqlClient;
using Payroll.Models.EmployeeModels;
using Payroll.Models.RegularComputationModels;
using Payroll.Models.RemittanceModels;
using System.Text;
using Convert = Extensions.Convert;
using System.Data.Common;
using Payroll.Models;

namespace Payroll.Services
{
    public partial class DbContext : IDbContext
    {
        /// <summary>
        /// Builds one RataModel for every row of payroll.employee_cellphone_rata, taking the
        /// amounts from that employee's latest payroll.rata record. Only the month and year of date
        /// are used; they become the new record's period, so GenerateRataPayrollBySalaryCharge can
        /// save the copies.
        /// </summary>
        public async Task<IEnumerable<RataModel>> GetNewRatasAsync(DateTime date)
        {
            StringBuilder query = new StringBuilder();
            // The pi subquery is a RIGHT JOIN, so every employee_cellphone_rata user yields a row,
            // with null names when pis.personal_information has no match. The innermost subquery
            // turns each rata row's year and month into day 1 of that month and keeps the MAX per
            // user. For example, rows for month 3 and month 11 of the same year give two
            // first-of-month dates, and MAX picks month 11. Joining back on that date keeps only
            // that month's rows, so two rata rows in the same latest month would give the employee
            // two output rows. A user with no rata row at all still appears, with null ra, ta and
            // deduction.
            query.AppendFormat($@"SELECT 
                /*RATA PAYROLL*/
                r.id, r.ra, r.ta, r.deduction, r.month, r.year,
                /*PERSONAL_INFORMATION*/
                pi.userid, pi.fname, pi.mname, pi.lname
                FROM (SELECT cp.userid, p.fname, p.mname, p.lname FROM pis.personal_information p
                RIGHT JOIN payroll.employee_cellphone_rata cp ON cp.userid = p.userid) pi
                LEFT JOIN
                (
	                SELECT
	                /*RATA PAYROLL*/
	                r.id, r.userid, r.ra, r.ta, r.deduction, r.month, r.year
	                FROM 
	                (
		                SELECT *
		                FROM payroll.rata r
		                INNER JOIN
		                (SELECT r.userid as userid_iii, MAX(DATE(CONCAT(r.year,'-',r.month,'-1'))) as date_iii FROM payroll.rata r GROUP BY r.userid) latest
		                ON latest.userid_iii = r.userid AND latest.date_iii = DATE(CONCAT(r.year, '-', r.month, '-1'))
	                ) r
                ) r ON r.userid = pi.userid");

            // Filled row by row while the reader advances and returned whole, so callers get every
            // employee or, if the query fails, an exception.
            List<RataModel> ratas = new List<RataModel>();
            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (var command = new MySqlCommand(query.ToString(), connection))
                {
                    // The reader is closed explicitly at the end of the loop, before the command
                    // and connection are disposed.
                    var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // Month and Year come from the date argument, not from the stored row.
                        // This is what moves the latest record into the requested period. The ra,
                        // ta and deduction values are copied unchanged.
                        ratas.Add(new RataModel
                        {
                            Employee = new Employee
                            {
                                UserId = reader["userid"].ToString(),
                                Fname = reader["fname"].ToString(),
                                Mname = reader["mname"].ToString(),
                                Lname = reader["lname"].ToString(),
                            },
                            RA = Convert.ToDouble(reader["ra"]),
                            TA = Convert.ToDouble(reader["ta"]),
                            Deductions = Convert.ToDouble(reader["deduction"]),
                            Month = date.Month,
                            Year = date.Year
                        });
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }
            return ratas;
        }

        /// <summary>
        /// Follows the same pattern as GetNewRatasAsync, but for payroll.communicable_allowance. It
        /// returns one model per employee_cellphone_rata user, carrying that user's latest
        /// allowance amounts and stamped with the requested month and year.
        /// </summary>
        public async Task<IEnumerable<CommunicableAllowanceModel>> GetCommunicablesAsync(DateTime date)
        {
            StringBuilder query = new StringBuilder();
            // The latest row per user is found by comparing first-of-month dates built from year
            // and month, as in the RATA query. The LEFT JOIN keeps users who have no allowance
            // row, leaving their c columns null. Ties within that latest month produce repeated
            // rows for the user.
            query.AppendFormat($@"
                SELECT 
                /*COM ALLOWANCE PAYROLL*/
                c.id, c.amount, c.month_billing_amt, c.month_bill, c.month, c.year,
                /*PERSONAL_INFORMATION*/
                pi.userid, pi.fname, pi.mname, pi.lname
                FROM (SELECT cp.userid, p.fname, p.mname, p.lname FROM pis.personal_information p
                RIGHT JOIN payroll.employee_cellphone_rata cp ON cp.userid = p.userid) pi
                LEFT JOIN
                (
	                SELECT
	                /*COM ALLOWANCE PAYROLL*/
	                c.id, c.userid, c.amount, c.month_billing_amt, c.month_bill, c.month, c.year
	                FROM 
	                (
		                SELECT * FROM payroll.communicable_allowance c
		                INNER JOIN
		                (SELECT c.userid as userid_iii, MAX(DATE(CONCAT(c.year,'-',c.month,'-1'))) as date_iii FROM payroll.communicable_allowance c GROUP BY c.userid) latest
		                ON latest.userid_iii = c.userid AND latest.date_iii = DATE(CONCAT(c.year, '-', c.month, '-1'))
	                ) c
                ) c ON c.userid = pi.userid");

            List<CommunicableAllowanceModel> comAllowances = new List<CommunicableAllowanceModel>();
            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (var command = new MySqlCommand(query.ToString(), connection))
                {
                    var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // month_bill is read as text, and the two amounts as doubles. The period
                        // again comes from the date argument, so the saved copy belongs to the
                        // requested month.
                        comAllowances.Add(new CommunicableAllowanceModel
                        {
                            Employee = new Employee
                            {
                                UserId = reader["userid"].ToString(),
                                Fname = reader["fname"].ToString(),
                                Mname = reader["mname"].ToString(),
                                Lname = reader["lname"].ToString(),
                            },
                            Amount = Convert.ToDouble(reader["amount"]),
                            MonthBillAmount = Convert.ToDouble(reader["month_billing_amt"]),
                            MonthBill = reader["month_bill"].ToString(),
                            Month = date.Month,
                            Year = date.Year
                        });
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }
            return comAllowances;
        }

        /// <summary>
        /// Fetches the regular payroll models for one salary charge and month through
        /// GetPayrollsBySalaryCharge, then saves each one.
        /// </summary>
        public async Task<bool> GenerateRegularPayrollBySalaryCharge(string salaryCharge, DateTime date)
        {
            // Each save is awaited before the next starts, so saves run in fetch order on one
            // logical flow. A failure in any save stops the loop and propagates, which leaves
            // earlier saves in place.
            var payrolls = await GetPayrollsBySalaryCharge(salaryCharge, date);
            foreach (var model in payrolls) await SaveRegularPayrollAsync(model);
            // Returns false only when the fetch produced no models; it returns true whenever at
            // least one model was passed to a save.
            return payrolls.Count() > 0;
        }

        /// <summary>
        /// Uses the same fetch-then-save-each pattern for hazard pay. The result is true when
        /// GetHazardsBySalaryCharge returned at least one model.
        /// </summary>
        public async Task<bool> GenerateHazardPayrollBySalaryCharge(string salaryCharge, DateTime date)
        {
            var hazards = await GetHazardsBySalaryCharge(salaryCharge, date);
            foreach (var model in hazards) await SaveHazardAsync(model);
            return hazards.Count() > 0;
        }

        /// <summary>
        /// Uses the same pattern for longevity pay: each model from GetLongevitiesBySalaryCharge
        /// goes to SaveLongevityAsync in turn.
        /// </summary>
        public async Task<bool> GenerateLongevityPayrollBySalaryCharge(string salaryCharge, DateTime date)
        {
            var longevities = await GetLongevitiesBySalaryCharge(salaryCharge, date);
            foreach (var model in longevities) await SaveLongevityAsync(model);
            return longevities.Count() > 0;
        }

        /// <summary>
        /// Uses the same pattern for subsistence pay: each model from GetSubsistencesBySalaryCharge
        /// goes to SaveSubsistenceAsync in turn.
        /// </summary>
        public async Task<bool> GenerateSubsistencePayrollBySalaryCharge(string salaryCharge, DateTime date)
        {
            var subsistences = await GetSubsistencesBySalaryCharge(salaryCharge, date);
            foreach (var model in subsistences) await SaveSubsistenceAsync(model);
            return subsistences.Count() > 0;
        }

        /// <summary>
        /// Takes no salary charge. The RATA fetch covers every user in employee_cellphone_rata, and
        /// each carried-forward record is saved for the month of date.
        /// </summary>
        public async Task<bool> GenerateRataPayrollBySalaryCharge(DateTime date)
        {
            var ratas = await GetNewRatasAsync(date);
            foreach (var model in ratas) await SaveRataAsync(model);
            return ratas.Count() > 0;
        }

        /// <summary>
        /// Takes no salary charge either. It saves one carried-forward communicable allowance per
        /// employee_cellphone_rata user for the month of date.
        /// </summary>
        public async Task<bool> GenerateCommunicablePayrollBySalaryCharge( DateTime date)
        {
            var allowances = await GetCommunicablesAsync(date);
            foreach (var model in allowances) await SaveCommunicableAllowanceAsync(model);
            return allowances.Count() > 0;
        }

        /// <summary>
        /// Loads the regular payroll rows already saved for the month and year of date, one model
        /// per row, optionally narrowed to one salary charge. Each row comes with its employee
        /// details and every remittance line that belongs to it.
        /// </summary>
        public async Task<IEnumerable<RegularPayrollModel>> GetSavedRegularPayrollBySalaryCharge(string salaryCharge, DateTime date)
        {
            StringBuilder query = new StringBuilder();
            // Each remittance type gets its own LEFT JOIN to payroll.regular_remittance, keyed by
            // payroll_id and a fixed remittance_type, so a payroll row stays one row per type.
            // ifnull turns a missing type into amount 0.00 and counters of 0. The work_experience
            // join keeps only entries with date_to = 'Present'; an employee with two such entries
            // would appear twice. The WHERE clause has to stay last, because the salary-charge
            // condition below is appended straight after it.
            query.AppendFormat($@"
                SELECT p.id, pi.userid, p.philhealth, pi.fname, pi.mname, pi.lname, pi.division, we.position_title, we.salary_grade,
                pi.salary_charge, p.month, p.year, p.absent_days, p.working_days, p.month_salary, p.pera, p.minutes_late, p.tax, 
                p.gsis_premium, p.remarks, p.manual_deduction,
                ifnull(cfir.amount, 0.00) as cfi, ifnull(cfir.no_payment, 0) as cfi_max, ifnull(cfir.no_paid, 0) as cfi_ctr, 
                ifnull(gfal.amount, 0.00) as gsis_gfal, ifnull(gfal.no_payment, 0) as gsis_gfal_max, ifnull(gfal.no_paid, 0) as gsis_gfal_ctr,  
                ifnull(comp.amount, 0.00) as gsis_comp, ifnull(comp.no_payment, 0) as gsis_comp_max, ifnull(comp.no_paid, 0) as gsis_comp_ctr,  
                ifnull(mpl.amount, 0.00) as gsis_mpl, ifnull(mpl.no_payment, 0) as gsis_mpl_max, ifnull(mpl.no_paid, 0) as gsis_mpl_ctr,  
                ifnull(gcr.amount, 0.00) as gsis_consoloan, ifnull(gcr.no_payment, 0) as gsis_consoloan_max, ifnull(gcr.no_paid, 0) as gsis_consoloan_ctr,   
                ifnull(gpr.amount, 0.00) as gsis_policy_loan, ifnull(gpr.no_payment, 0) as gsis_policy_loan_max, ifnull(gpr.no_paid, 0) as gsis_policy_loan_ctr,   
                ifnull(ger.amount, 0.00) as gsis_eml, ifnull(ger.no_payment, 0) as gsis_eml_max, ifnull(ger.no_paid, 0) as gsis_eml_ctr,   
                ifnull(gdr.amount, 0.00) as gsis_edu, ifnull(gdr.no_payment, 0) as gsis_edu_max, ifnull(gdr.no_paid, 0) as gsis_edu_ctr,   
                ifnull(ghr.amount, 0.00) as gsis_help, ifnull(ghr.no_payment, 0) as gsis_help_max, ifnull(ghr.no_paid, 0) as gsis_help_ctr, 
                p.pagibig_premium, 
                ifnull(plr.amount, 0.00) as pagibig_loan, ifnull(plr.no_payment, 0) as pagibig_loan_max, ifnull(plr.no_paid, 0) as pagibig_loan_ctr,  
                ifnull(pmr.amount, 0.00) as pagibig_mp2, ifnull(pmr.no_payment, 0) as pagibig_mp2_max, ifnull(pmr.no_paid, 0) as pagibig_mp2_ctr,   
                ifnull(pcr.amount, 0.00) as pagibig_calamity, ifnull(pcr.no_payment, 0) as pagibig_calamity_max, ifnull(pcr.no_paid, 0) as pagibig_calamity_ctr,  
                ifnull(sr.amount, 0.00) as simc, ifnull(sr.no_payment, 0) as simc_max, ifnull(sr.no_paid, 0) as simc_ctr,   
                ifnull(cr.amount, 0.00) as hwmpc, ifnull(cr.no_payment, 0) as hwmpc_max, ifnull(cr.no_paid, 0) as hwmpc_ctr,   
                ifnull(dr.amount, 0.00) as dbp, ifnull(dr.no_payment, 0) as dbp_max, ifnull(dr.no_paid, 0) as dbp_ctr, 
                ifnull(adj.amount, 0.00) as adjustments, ifnull(adj.no_payment, 0) as adjustments_max, ifnull(adj.no_paid, 0) as adjustments_ctr 
                FROM payroll.regular_payroll p 
                LEFT JOIN (SELECT * FROM pis.work_experience WHERE date_to = 'Present') we ON we.userid = p.userid 
                LEFT JOIN (
	                SELECT per.userid, per.fname, per.mname, per.lname, per.division_id, per.salary_charge, 
	                divi.description AS division
	                FROM pis.personal_information per
	                LEFT JOIN dts.division divi ON divi.id = per.division_id
                ) pi ON pi.userid = p.userid 
                LEFT JOIN payroll.regular_remittance cfir ON cfir.payroll_id = p.id AND cfir.remittance_type = 'CFI'
                LEFT JOIN payroll.regular_remittance gfal ON gfal.payroll_id = p.id AND gfal.remittance_type = 'GSIS_GFAL'
                LEFT JOIN payroll.regular_remittance mpl ON mpl.payroll_id = p.id AND mpl.remittance_type = 'GSIS_MPL'
                LEFT JOIN payroll.regular_remittance comp ON comp.payroll_id = p.id AND comp.remittance_type = 'GSIS_COMP'
                LEFT JOIN payroll.regular_remittance gcr ON gcr.payroll_id = p.id AND gcr.remittance_type = 'GSIS_Consoloan'
                LEFT JOIN payroll.regular_remittance gpr ON gpr.payroll_id = p.id AND gpr.remittance_type = 'GSIS_PolicyLoan'
                LEFT JOIN payroll.regular_remittance ger ON ger.payroll_id = p.id AND ger.remittance_type = 'GSIS_EML'
                LEFT JOIN payroll.regular_remittance gdr ON gdr.payroll_id = p.id AND gdr.remittance_type = 'GSIS_EDU'
                LEFT JOIN payroll.regular_remittance ghr ON ghr.payroll_id = p.id AND ghr.remittance_type = 'GSIS_Help'
                LEFT JOIN payroll.regular_remittance plr ON plr.payroll_id = p.id AND plr.remittance_type = 'PagibigLoan'
                LEFT JOIN payroll.regular_remittance pmr ON pmr.payroll_id = p.id AND pmr.remittance_type = 'PagibigMP2'
                LEFT JOIN payroll.regular_remittance pcr ON pcr.payroll_id = p.id AND pcr.remittance_type = 'PagibigCalamity'
                LEFT JOIN payroll.regular_remittance sr ON sr.payroll_id = p.id AND  sr.remittance_type = 'SIMC'
                LEFT JOIN payroll.regular_remittance cr ON cr.payroll_id = p.id AND cr.remittance_type = 'HWMPC'
                LEFT JOIN payroll.regular_remittance dr ON dr.payroll_id = p.id AND dr.remittance_type = 'DBP'
                LEFT JOIN payroll.regular_remittance adj ON adj.payroll_id = p.id AND adj.remittance_type = 'Adjustment'
                WHERE p.month = {date.Month} AND p.year = {date.Year}
            ");

            // A null or empty salaryCharge, or the literal "ALL", skips the filter and returns
            // every salary charge for the month.
            if (!string.IsNullOrEmpty(salaryCharge) && salaryCharge != "ALL")
            {
                // The condition applies to pi.salary_charge from the LEFT JOIN, so when filtering,
                // payroll rows with no personal_information match have a null charge and drop out.
                query.Append(" AND pi.salary_charge = @salaryCharge");
            }

            List<RegularPayrollModel> payrolls = new List<RegularPayrollModel>();

            // Computed once and given to every model, so all rows for the month share the same
            // working-day count.
            int workingDays = WorkingDays(date);
            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (var command = new MySqlCommand(query.ToString(), connection))
                {
                    // The parameter is added even when the filter was skipped. The query then
                    // never references it, and the results do not change.
                    command.Parameters.AddWithValue("@salaryCharge", salaryCharge);
                    var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // DBNull.ToString() yields an empty string, so a missing or empty
                        // salary_charge shows as "NO SALARY CHARGE". The salary comes from the
                        // month_salary column stored on the payroll row.
                        Employee employee = new Employee
                        {
                            UserId = reader["userid"].ToString(),
                            Fname = reader["fname"].ToString(),
                            Mname = reader["mname"].ToString(),
                            Lname = reader["lname"].ToString(),
                            Salary = Convert.ToDouble(reader["month_salary"]),
                            SalaryCharge = string.IsNullOrEmpty(reader["salary_charge"].ToString()) ? "NO SALARY CHARGE" : reader["salary_charge"].ToString(),
                            Position = reader["position_title"].ToString()
                        };
                        // Each remittance is rebuilt through SetRemittance from the joined amount,
                        // then the no_payment count (the _max column), then the no_paid count (the
                        // _ctr column), always with 0 first and false last. Types with no row
                        // arrive here as 0.00, 0 and 0 because of the ifnull defaults.
                        payrolls.Add(new RegularPayrollModel()
                        {
                            Id = Convert.ToInt(reader["id"]),
                            Employee = employee,
                            WorkingDays = workingDays,
                            Year = date.Year,
                            Month = date.Month,
                            MinutesLate = Convert.ToInt(reader["minutes_late"]),
                            AbsentDays = Convert.ToDateTimeList(reader["absent_days"]),
                            ManualDeduction = Convert.ToDouble(reader["manual_deduction"]),
                            Remarks = reader["remarks"].ToString(),
                            PERA = Convert.ToDouble(reader["pera"]),
                            ProfessionalTax = Convert.ToDouble(reader["tax"]),
                            GSIS_Premium = Convert.ToDouble(reader["gsis_premium"]),
                            GSIS_GFAL = SetRemittance(0, Convert.ToDouble(reader["gsis_gfal"]), Convert.ToInt(reader["gsis_gfal_max"]), Convert.ToInt(reader["gsis_gfal_ctr"]), false),
                            GSIS_COMP = SetRemittance(0, Convert.ToDouble(reader["gsis_comp"]), Convert.ToInt(reader["gsis_comp_max"]), Convert.ToInt(reader["gsis_comp_ctr"]), false),
                            CFI = SetRemittance(0, Convert.ToDouble(reader["cfi"]), Convert.ToInt(reader["cfi_max"]), Convert.ToInt(reader["cfi_ctr"]), false),
                            GSIS_Consoloan = SetRemittance(0, Convert.ToDouble(reader["gsis_consoloan"]), Convert.ToInt(reader["gsis_consoloan_max"]), Convert.ToInt(reader["gsis_consoloan_ctr"]), false),
                            GSIS_PolicyLoan = SetRemittance(0, Convert.ToDouble(reader["gsis_policy_loan"]), Convert.ToInt(reader["gsis_policy_loan_max"]), Convert.ToInt(reader["gsis_policy_loan_ctr"]), false),
                            GSIS_EML = SetRemittance(0, Convert.ToDouble(reader["gsis_eml"]), Convert.ToInt(reader["gsis_eml_max"]), Convert.ToInt(reader["gsis_eml_ctr"]), false),
                            GSIS_MPL = SetRemittance(0, Convert.ToDouble(reader["gsis_mpl"]), Convert.ToInt(reader["gsis_mpl_max"]), Convert.ToInt(reader["gsis_mpl_ctr"]), false),
                            GSIS_EDU = SetRemittance(0, Convert.ToDouble(reader["gsis_edu"]), Convert.ToInt(reader["gsis_edu_max"]), Convert.ToInt(reader["gsis_edu_ctr"]), false),
                            GSIS_Help = SetRemittance(0, Convert.ToDouble(reader["gsis_help"]), Convert.ToInt(reader["gsis_help_max"]), Convert.ToInt(reader["gsis_help_ctr"]), false),
                            PagibigPremium = Convert.ToDouble(reader["pagibig_premium"]),
                            PagibigLoan = SetRemittance(0, Convert.ToDouble(reader["pagibig_loan"]), Convert.ToInt(reader["pagibig_loan_max"]), Convert.ToInt(reader["pagibig_loan_ctr"]), false),
                            PagibigMP2 = SetRemittance(0, Convert.ToDouble(reader["pagibig_mp2"]), Convert.ToInt(reader["pagibig_mp2_max"]), Convert.ToInt(reader["pagibig_mp2_ctr"]), false),
                            PagibigCalamity = SetRemittance(0, Convert.ToDouble(reader["pagibig_calamity"]), Convert.ToInt(reader["pagibig_calamity_max"]), Convert.ToInt(reader["pagibig_calamity_ctr"]), false),
                            Phic = Convert.ToDouble(reader["philhealth"]),
                            SIMC = SetRemittance(0, Convert.ToDouble(reader["simc"]), Convert.ToInt(reader["simc_max"]), Convert.ToInt(reader["simc_ctr"]), false),
                            HWMPC = SetRemittance(0, Convert.ToDouble(reader["hwmpc"]), Convert.ToInt(reader["hwmpc_max"]), Convert.ToInt(reader["hwmpc_ctr"]), false),
                            DBP = SetRemittance(0, Convert.ToDouble(reader["dbp"]), Convert.ToInt(reader["dbp_max"]), Convert.ToInt(reader["dbp_ctr"]), false),
                            Adjustment = SetRemittance(0, Convert.ToDouble(reader["adjustments"]), Convert.ToInt(reader["adjustments_max"]), Convert.ToInt(reader["adjustments_ctr"]), false),
                        });
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }
            return payrolls;
        }

        /// <summary>
        /// Lists employees whose regular payroll for the month of date carries a regular_remittance
        /// line of the given type with a positive amount. Each result includes the line's amount
        /// and payment counters.
        /// </summary>
        public async Task<IEnumerable<RemittancePayrollModel>> GetRemittancesAsync(string remittance, DateTime date)
        {
            StringBuilder query = new StringBuilder();
            // The rem.amount > 0 test in WHERE discards rows where the LEFT JOIN found no
            // remittance, because their amount is null. So only payroll rows with a matching,
            // positive remittance line come back. The remittance type is passed as a parameter,
            // while month and year are written into the text from date.
            query.AppendFormat($@"SELECT rp.userid, pi.phicno, pi.lname, pi.fname, pi.mname, rp.month, rp.year, ifnull(rem.amount, 0.00) AS amount, 
                pi.disbursement_type, rem.no_payment, rem.no_paid
                FROM payroll.regular_payroll rp
                LEFT JOIN pis.personal_information pi ON pi.userid = rp.userid
                LEFT JOIN payroll.regular_remittance rem ON rem.payroll_id = rp.id AND rem.remittance_type = @remittance
                WHERE rp.month = {date.Month} AND rp.year = {date.Year} AND rem.amount > 0;");

            List<RemittancePayrollModel> remittances = new List<RemittancePayrollModel>();
            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (var command = new MySqlCommand(query.ToString(), connection))
                {
                    // remittance must match a stored remittance_type exactly, for example
                    // 'GSIS_MPL' or 'PagibigLoan' as used in the saved-payroll query; any other
                    // value returns an empty list.
                    command.Parameters.AddWithValue("@remittance", remittance);
                    var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // NoPayment and NoPaid carry the remittance line's total number of
                        // payments and payments made so far. Employee details come from
                        // personal_information and stay empty when no match exists.
                        remittances.Add(new RemittancePayrollModel()
                        {
                            Employee = new Employee
                            {
                                UserId = reader["userid"].ToString(),
                                Fname = reader["fname"].ToString(),
                                Mname = reader["mname"].ToString(),
                                Lname = reader["lname"].ToString(),
                                DisbursementType = reader["disbursement_type"].ToString(),
                                PhicNo = reader["phicno"].ToString(),
                            },
                            Amount = Convert.ToDouble(reader["amount"]),
                            NoPayment = Convert.ToInt(reader["no_payment"]),
                            NoPaid = Convert.ToInt(reader["no_paid"])
                        });
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }
            return remittances;
        }

        /// <summary>
        /// Reads PhilHealth contributions stored directly on the regular_payroll rows, not on
        /// remittance lines. It keeps only the rows for the month and year of date with philhealth
        /// above zero.
        /// </summary>
        public async Task<IEnumerable<RemittancePayrollModel>> GetPhicRemittancesAsync(DateTime date)
        {
            StringBuilder query = new StringBuilder();
            // The LEFT JOIN keeps payroll rows whose employee has no personal_information record;
            // those rows come back with empty name, PhilHealth-number and disbursement fields.
            query.AppendFormat($@"
                SELECT rp.userid, pi.phicno, pi.lname, pi.fname, pi.mname, rp.month, rp.year, rp.philhealth, pi.disbursement_type
                FROM payroll.regular_payroll rp
                LEFT JOIN pis.personal_information pi ON pi.userid = rp.userid
                WHERE rp.month = {date.Month} AND rp.year = {date.Year} AND rp.philhealth > 0
                ");

            List<RemittancePayrollModel> remittances = new List<RemittancePayrollModel>();
            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (var command = new MySqlCommand(query.ToString(), connection))
                {
                    var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // Amount is the payroll row's philhealth value. NoPayment and NoPaid are
                        // left at their defaults, since this contribution has no payment counters.
                        remittances.Add(new RemittancePayrollModel()
                        {
                            Employee = new Employee
                            {
                                UserId = reader["userid"].ToString(),
                                Fname = reader["fname"].ToString(),
                                Mname = reader["mname"].ToString(),
                                Lname = reader["lname"].ToString(),
                                DisbursementType = reader["disbursement_type"].ToString(),
                                PhicNo = reader["phicno"].ToString(),
                            },
                            Amount = Convert.ToDouble(reader["philhealth"]),
                        });
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }
            return remittances;
        }

        /// <summary>
        /// Uses the same shape as GetPhicRemittancesAsync, but reads the tax column of
        /// regular_payroll. It returns one model per payroll row in the month of date whose tax is
        /// above zero.
        /// </summary>
        public async Task<IEnumerable<RemittancePayrollModel>> GetTaxRemittancesAsync(DateTime date)
        {
            StringBuilder query = new StringBuilder();
            // The query still selects phicno and disbursement_type, so tax results carry the same
            // employee fields as the PhilHealth list.
            query.AppendFormat($@"
                SELECT rp.userid, pi.phicno, pi.lname, pi.fname, pi.mname, rp.month, rp.year, rp.tax, pi.disbursement_type
                FROM payroll.regular_payroll rp
                LEFT JOIN pis.personal_information pi ON pi.userid = rp.userid
                WHERE rp.month = {date.Month} AND rp.year = {date.Year} AND rp.tax > 0
                ");

            List<RemittancePayrollModel> remittances = new List<RemittancePayrollModel>();
            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (var command = new MySqlCommand(query.ToString(), connection))
                {
                    var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // Amount is the payroll row's tax value. No payment counters are set,
                        // matching the PhilHealth reader.
                        remittances.Add(new RemittancePayrollModel()
                        {
                            Employee = new Employee
                            {
                                UserId = reader["userid"].ToString(),
                                Fname = reader["fname"].ToString(),
                                Mname = reader["mname"].ToString(),
                                Lname = reader["lname"].ToString(),
                                DisbursementType = reader["disbursement_type"].ToString(),
                                PhicNo = reader["phicno"].ToString(),
                            },
                            Amount = Convert.ToDouble(reader["tax"]),
                        });
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }
            return remittances;
        }
    }
}
