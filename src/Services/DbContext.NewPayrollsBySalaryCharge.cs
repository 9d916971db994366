/*
 * Builds draft payroll entries for a requested month for every active permanent employee on one
 * salary charge, with one method each for regular, hazard, longevity and subsistence pay. Each
 * method runs one parameterised MySQL query that starts from personal_information and LEFT JOINs
 * that employee's most recent saved row of the same kind, picked by the highest year and month per
 * userid. Every result row becomes a new model with Id 0 and the requested month and year, so
 * saved amounts carry forward as starting values. Each call opens its own connection, reads all
 * rows into a list and closes it before returning.
 */
using Payroll.Models.EmployeeModels;
using Payroll.Models.RegularComputationModels;
using Extensions;
using MySql.Data.MySqlClient;
using System.Data.Common;
using System.Text;
using Convert = Extensions.Convert;

namespace Payroll.Services
{
    public partial class DbContext : IDbContext
    {
        /// <summary>
        /// Returns one model per matching employee, or an empty list when no employee passes the
        /// filters. The date argument only sets the target month and year and the working-day
        /// count; it never restricts which saved rows are read.
        /// </summary>
        public async Task<IEnumerable<RegularPayrollModel>> GetPayrollsBySalaryCharge(string salaryCharge, DateTime date)
        {
            // The innermost subquery turns each saved row's year and month into the first day of
            // that month and keeps, per userid, only rows equal to the maximum: a saved month 11
            // beats month 3 of the same year, and month 1 of a later year beats both. Two saved
            // rows for that same latest month would both pass, giving the employee two result
            // rows. The same holds for two remittances of one type on a payroll, or two
            // work_experience rows marked present.
            var queryBuilder = new StringBuilder();

            // Each active permanent employee on the given salary charge yields one row even with
            // no saved payroll, because personal_information drives the outer LEFT JOIN; such rows
            // carry nulls in every payroll column and must convert to zero or empty.
            queryBuilder.Append(@"
                SELECT 
                /*REGULAR PAYROLL*/
                rp.id, pi.userid, rp.month, rp.year, 1, rp.absent_days, rp.working_days, rp.month_salary,we.monthly_salary,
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
                rp.disal_id, rp.disallowances, rp.disallowances_max, rp.disallowances_ctr
                FROM pis.personal_information pi
                LEFT JOIN
                (
	                SELECT
	                /*REGULAR PAYROLL*/
	                rpi.id, rpi.userid as userid_i, rpi.month as month, rpi.year as year, rpi.absent_days, rpi.working_days, rpi.month_salary,
	                rpi.pera, rpi.minutes_late, rpi.tax, rpi.pagibig_premium, rpi.philhealth, rpi.gsis_premium, rpi.remarks,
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
	                disal.id as disal_id, ifnull(disal.amount,0.000) as disallowances, ifnull(disal.no_payment, 0) as disallowances_max, ifnull(disal.no_paid, 0) as disallowances_ctr
	                FROM 
                    (
		                SELECT *
		                FROM payroll.regular_payroll rpii
		                INNER JOIN
		                (SELECT rpiii.userid as userid_iii, MAX(DATE(CONCAT(rpiii.year,'-',rpiii.month,'-1'))) as date_iii FROM payroll.regular_payroll rpiii GROUP BY rpiii.userid) latest
		                ON latest.userid_iii = rpii.userid AND latest.date_iii = DATE(CONCAT(rpii.year,'-',rpii.month,'-1'))
                    ) rpi
	                LEFT JOIN pis.personal_information pi ON pi.userid = rpi.userid 	
	                LEFT JOIN payroll.regular_remittance cfi ON rpi.id = cfi.payroll_id AND cfi.remittance_type = 'CFI'
	                LEFT JOIN payroll.regular_remittance gfal ON rpi.id = gfal.payroll_id AND gfal.remittance_type = 'GSIS_GFAL'
	                LEFT JOIN payroll.regular_remittance comp ON rpi.id = comp.payroll_id AND comp.remittance_type = 'GSIS_COMP'
	                LEFT JOIN payroll.regular_remittance mpl ON rpi.id = mpl.payroll_id AND mpl.remittance_type = 'GSIS_MPL'
	                LEFT JOIN payroll.regular_remittance consoloan ON rpi.id = consoloan.payroll_id AND consoloan.remittance_type = 'GSIS_Consoloan'
	                LEFT JOIN payroll.regular_remittance poloan ON rpi.id = poloan.payroll_id AND poloan.remittance_type = 'GSIS_PolicyLoan'
	                LEFT JOIN payroll.regular_remittance eml ON rpi.id = eml.payroll_id AND eml.remittance_type = 'GSIS_EML'
	                LEFT JOIN payroll.regular_remittance edu ON rpi.id = edu.payroll_id AND edu.remittance_type = 'GSIS_EDU'
	                LEFT JOIN payroll.regular_remittance ghelp ON rpi.id = ghelp.payroll_id AND ghelp.remittance_type = 'GSIS_Help'
	                LEFT JOIN payroll.regular_remittance ploan ON rpi.id = ploan.payroll_id AND ploan.remittance_type = 'PagibigLoan'
	                LEFT JOIN payroll.regular_remittance pmp2 ON rpi.id = pmp2.payroll_id AND pmp2.remittance_type = 'PagibigMP2'
	                LEFT JOIN payroll.regular_remittance cal ON rpi.id = cal.payroll_id AND cal.remittance_type = 'PagibigCalamity'
	                LEFT JOIN payroll.regular_remittance simc ON rpi.id = simc.payroll_id AND simc.remittance_type = 'SIMC'
	                LEFT JOIN payroll.regular_remittance coop ON rpi.id = coop.payroll_id AND coop.remittance_type = 'HWMPC'
	                LEFT JOIN payroll.regular_remittance dbp ON rpi.id = dbp.payroll_id AND dbp.remittance_type = 'DBP'
	                LEFT JOIN payroll.regular_remittance disal ON rpi.id = disal.payroll_id AND disal.remittance_type = 'Adjustment'
                ) rp ON rp.userid_i = pi.userid
                LEFT JOIN (SELECT * FROM pis.work_experience we WHERE we.date_to = 'present') we ON pi.userid = we.userid
                WHERE pi.employee_status = 1 
                AND pi.userid != 'hr_admin' 
                AND (pi.region IS NULL OR pi.region = 'region_7') 
                AND pi.job_status = 'Permanent'
                AND pi.salary_charge = @salaryCharge;");

            // Inside the subquery each remittance type is a separate LEFT JOIN on payroll_id and
            // remittance_type. For a saved payroll that lacks a remittance of some type, ifnull
            // makes its amount and both counters 0 while its id stays null. The WHERE clause keeps
            // only personal_information rows with employee_status 1, job_status Permanent, a
            // region that is null or region_7, a userid other than hr_admin, and the salary charge
            // passed in.
            var query = queryBuilder.ToString();

            // Filled in reader order; the query has no ORDER BY, so employees come back in
            // whatever order MySQL returns them.
            var payrolls = new List<RegularPayrollModel>();

            // Working days are computed once from the requested date and applied to every
            // employee, not taken from the saved row.
            var workingDays = WorkingDays(date);

            // A fresh connection per call, disposed by the using block even if opening, the query
            // or a conversion throws; only CONNECTION_STRING is shared with the other methods
            // here.
            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (var command = new MySqlCommand(query, connection))
                {
                    // The salary charge travels as a bound parameter and is matched exactly
                    // against pi.salary_charge, so an unmatched charge yields an empty list.
                    command.Parameters.AddWithValue("@salaryCharge", salaryCharge);
                    // Every row is consumed in the loop below before the method returns, so
                    // callers get a buffered list, not an open reader.
                    DbDataReader reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // Year and month here belong to the latest saved payroll row, not the
                        // request, and serve only to decide isNew. Example: a request for month 6
                        // against a saved month 5 of the same year gives isNew true; a saved month
                        // 6 of that year gives false, so its remarks are kept.
                        var year = Convert.ToInt(reader["year"]);
                        var month = Convert.ToInt(reader["month"]);
                        // A saved row from any other month than the requested one counts as new,
                        // so its remarks are dropped and its remittances go to SetRemittance as
                        // new rather than as a re-edit of that month's entry.
                        var isNew = (year != date.Year || month != date.Month);
                        // A saved month_salary of zero, which includes an employee with no saved
                        // payroll, falls back to the current monthly_salary from work experience.
                        var monthSalary = Convert.ToDouble(reader["month_salary"]);
                        // Salary example: a saved month_salary of 30000 is used as is, while a
                        // saved 0 with a current monthly_salary of 25000 gives 25000. The model
                        // below copies minutes late, absent days, PERA, tax, gsis_premium,
                        // pagibig_premium and philhealth straight from the saved row. For each
                        // remittance type it passes SetRemittance the id, the amount, no_payment
                        // as the total count, no_paid as the count already made, and isNew.
                        var employee = new Employee
                        {
                            UserId = reader["userid"].ToString(),
                            Fname = reader["fname"].ToString(),
                            Mname = reader["mname"].ToString(),
                            Lname = reader["lname"].ToString(),
                            Salary = monthSalary == 0 ? Convert.ToDouble(reader["monthly_salary"]) : monthSalary
                        };
                        // Id is 0 and Year and Month come from the requested date, so every record
                        // is built as a fresh entry for that month while amounts carry forward
                        // from the latest saved one.
                        payrolls.Add(new RegularPayrollModel
                        {
                            Id = 0,
                            Employee = employee,
                            WorkingDays = workingDays,
                            Year = date.Year,
                            Month = date.Month,
                            MinutesLate = Convert.ToInt(reader["minutes_late"]),
                            AbsentDays = Convert.ToDateTimeList(reader["absent_days"]),
                            Remarks = isNew ? "" : reader["remarks"].ToString(),
                            PERA = Convert.ToDouble(reader["pera"]),
                            ProfessionalTax = Convert.ToDouble(reader["tax"]),
                            GSIS_Premium = Convert.ToDouble(reader["gsis_premium"]),
                            GSIS_GFAL = SetRemittance(Convert.ToInt(reader["gfal_id"]), Convert.ToDouble(reader["gsis_gfal"]), Convert.ToInt(reader["gsis_gfal_max"]), Convert.ToInt(reader["gsis_gfal_ctr"]), isNew),
                            GSIS_COMP = SetRemittance(Convert.ToInt(reader["comp_id"]), Convert.ToDouble(reader["gsis_comp"]), Convert.ToInt(reader["gsis_comp_max"]), Convert.ToInt(reader["gsis_comp_ctr"]), isNew),
                            CFI = SetRemittance(Convert.ToInt(reader["cfi_id"]), Convert.ToDouble(reader["cfi"]), Convert.ToInt(reader["cfi_max"]), Convert.ToInt(reader["cfi_ctr"]), isNew),
                            GSIS_Consoloan = SetRemittance(Convert.ToInt(reader["consoloan_id"]), Convert.ToDouble(reader["gsis_consoloan"]), Convert.ToInt(reader["gsis_consoloan_max"]), Convert.ToInt(reader["gsis_consoloan_ctr"]), isNew),
                            GSIS_PolicyLoan = SetRemittance(Convert.ToInt(reader["poloan_id"]), Convert.ToDouble(reader["gsis_policy_loan"]), Convert.ToInt(reader["gsis_policy_loan_max"]), Convert.ToInt(reader["gsis_policy_loan_ctr"]), isNew),
                            GSIS_EML = SetRemittance(Convert.ToInt(reader["eml_id"]), Convert.ToDouble(reader["gsis_eml"]), Convert.ToInt(reader["gsis_eml_max"]), Convert.ToInt(reader["gsis_eml_ctr"]), isNew),
                            GSIS_MPL = SetRemittance(Convert.ToInt(reader["mpl_id"]), Convert.ToDouble(reader["gsis_mpl"]), Convert.ToInt(reader["gsis_mpl_max"]), Convert.ToInt(reader["gsis_mpl_ctr"]), isNew),
                            GSIS_EDU = SetRemittance(Convert.ToInt(reader["edu_id"]), Convert.ToDouble(reader["gsis_edu"]), Convert.ToInt(reader["gsis_edu_max"]), Convert.ToInt(reader["gsis_edu_ctr"]), isNew),
                            GSIS_Help = SetRemittance(Convert.ToInt(reader["ghelp_id"]), Convert.ToDouble(reader["gsis_help"]), Convert.ToInt(reader["gsis_help_max"]), Convert.ToInt(reader["gsis_help_ctr"]), isNew),
                            PagibigPremium = Convert.ToDouble(reader["pagibig_premium"]),
                            PagibigLoan = SetRemittance(Convert.ToInt(reader["ploan_id"]), Convert.ToDouble(reader["pagibig_loan"]), Convert.ToInt(reader["pagibig_loan_max"]), Convert.ToInt(reader["pagibig_loan_ctr"]), isNew),
                            PagibigMP2 = SetRemittance(Convert.ToInt(reader["pmp2_id"]), Convert.ToDouble(reader["pagibig_mp2"]), Convert.ToInt(reader["pagibig_mp2_max"]), Convert.ToInt(reader["pagibig_mp2_ctr"]), isNew),
                            PagibigCalamity = SetRemittance(Convert.ToInt(reader["cal_id"]), Convert.ToDouble(reader["pagibig_calamity"]), Convert.ToInt(reader["pagibig_calamity_max"]), Convert.ToInt(reader["pagibig_calamity_ctr"]), isNew),
                            Phic = Convert.ToDouble(reader["philhealth"]),
                            SIMC = SetRemittance(Convert.ToInt(reader["simc_id"]), Convert.ToDouble(reader["simc"]), Convert.ToInt(reader["simc_max"]), Convert.ToInt(reader["simc_ctr"]), isNew),
                            HWMPC = SetRemittance(Convert.ToInt(reader["coop_id"]), Convert.ToDouble(reader["hwmpc"]), Convert.ToInt(reader["hwmpc_max"]), Convert.ToInt(reader["hwmpc_ctr"]), isNew),
                            DBP = SetRemittance(Convert.ToInt(reader["dbp_id"]), Convert.ToDouble(reader["dbp"]), Convert.ToInt(reader["dbp_max"]), Convert.ToInt(reader["dbp_ctr"]), isNew),
                            Adjustment = SetRemittance(Convert.ToInt(reader["disal_id"]), Convert.ToDouble(reader["disallowances"]), Convert.ToInt(reader["disallowances_max"]), Convert.ToInt(reader["disallowances_ctr"]), isNew)
                        });
                    }
                    // The reader is closed before the connection so the command finishes before
                    // the connection is released.
                    await reader.CloseAsync();
                }
                // Closed explicitly before the using block disposes the connection; the list is
                // already complete here.
                await connection.CloseAsync();
            }

            // Empty when no employee matched, but never null, since the list is created before the
            // query runs.
            return payrolls;
        }

        /// <summary>
        /// Hazard counterpart of the regular payroll read: one HazardModel per matching employee,
        /// seeded with the latest saved values, with no working-day count and no salary fallback.
        /// </summary>
        public async Task<IEnumerable<HazardModel>> GetHazardsBySalaryCharge(string salaryCharge, DateTime date)
        {
            // The INNER JOIN against the grouped maximum keeps only each userid's newest
            // hazard_pay rows, so month 2 of a later year wins over month 12 of an earlier one.
            var queryBuilder = new StringBuilder();

            // Same shape as the regular payroll query: every active permanent employee on the
            // salary charge appears once, joined to their latest saved hazard_pay row by year and
            // month, with nulls where none exists.
            queryBuilder.Append(@"
                SELECT 
                /*HAZARD PAYROLL*/
                h.id, h.hazard_pay, h.hwmpc_loan, h.mortuary, h.digitel_billing, h.month,
                h.year, h.days_leave, h.days_oo, h.globe_bill, h.sun_bill,
                /*PERSONAL_INFORMATION*/
                pi.userid, pi.fname, pi.mname, pi.lname
                FROM pis.personal_information pi
                LEFT JOIN
                (
	                SELECT
	                /*HAZARD PAYROLL*/
	                hi.id, hi.userid, hi.hazard_pay, hi.hwmpc_loan, hi.mortuary, hi.digitel_billing, hi.month,
	                hi.year, hi.days_leave, hi.days_oo, hi.globe_bill, hi.sun_bill
	                FROM 
	                (
		                SELECT *
		                FROM payroll.hazard_pay hii
		                INNER JOIN
		                (SELECT hiii.userid as userid_iii, MAX(DATE(CONCAT(hiii.year,'-',hiii.month,'-1'))) as date_iii FROM payroll.hazard_pay hiii GROUP BY hiii.userid) latest
		                ON latest.userid_iii = hii.userid AND latest.date_iii = DATE(CONCAT(hii.year, '-', hii.month, '-1'))
	                ) hi
                ) h ON h.userid = pi.userid
                WHERE pi.employee_status = 1 
                AND pi.userid != 'hr_admin' 
                AND (pi.region IS NULL OR pi.region = 'region_7') 
                AND pi.job_status = 'Permanent'
                AND pi.salary_charge = @salaryCharge;");

            // The WHERE clause filters personal_information exactly as the regular query does, so
            // both reads cover the same employees for a given salary charge.
            var query = queryBuilder.ToString();

            // Created per call and returned even when no row is read.
            var hazards = new List<HazardModel>();

            // Own connection per call, disposed by the using block on any exception.
            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (var command = new MySqlCommand(query, connection))
                {
                    // Bound parameter, matched exactly against salary_charge.
                    command.Parameters.AddWithValue("@salaryCharge", salaryCharge);
                    DbDataReader reader = await command.ExecuteReaderAsync();
                    // Each matching employee yields one model whether or not a saved hazard row
                    // was found.
                    while (await reader.ReadAsync())
                    {
                        // Leave days, official-order days and every amount carry forward from the
                        // latest saved entry; the month and year are the requested ones and Id 0
                        // marks a fresh record.
                        hazards.Add(new HazardModel
                        {
                            Id = 0,
                            Employee = new Employee
                            {
                                UserId = reader["userid"].ToString(),
                                Fname = reader["fname"].ToString(),
                                Mname = reader["mname"].ToString(),
                                Lname = reader["lname"].ToString()
                            },
                            Month = date.Month,
                            Year = date.Year,
                            DaysWithLeave = Convert.ToInt(reader["days_leave"]),
                            DaysWithOO = Convert.ToInt(reader["days_oo"]),
                            HazardPay = Convert.ToDouble(reader["hazard_pay"]),
                            HWMPCLoan = Convert.ToDouble(reader["hwmpc_loan"]),
                            Mortuary = Convert.ToDouble(reader["mortuary"]),
                            GlobeBill = Convert.ToDouble(reader["globe_bill"]),
                            SunBill = Convert.ToDouble(reader["sun_bill"])
                        }); ;
                    }
                    // Reader closed before the connection, in the same order as the regular
                    // payroll read.
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }

            // Returned in reader order with no sorting applied.
            return hazards;
        }

        /// <summary>
        /// Longevity counterpart: each matching employee gets a LongevityModel for the requested
        /// month whose six salaries, disallowance and adjustment come from the latest saved
        /// longevity row.
        /// </summary>
        public async Task<IEnumerable<LongevityModel>> GetLongevitiesBySalaryCharge(string salaryCharge, DateTime date)
        {
            // The alias l is reused at each nesting level, and every reference resolves to its
            // nearest scope, so each longevity row is still compared with its own userid's latest
            // year and month.
            var queryBuilder = new StringBuilder();

            // Joins each active permanent employee on the salary charge to their latest saved
            // longevity row; the six salary columns must stay named salary_1 to salary_6 because
            // the reader looks them up by index.
            queryBuilder.Append(@"
                SELECT 
                /*LONGEVITY PAYROLL*/
                l.id, l.salary_1,l.salary_2,l.salary_3,l.salary_4,l.salary_5,l.salary_6,
                l.disallowance, l.adjustment, l.month, l.year, l.remarks,
                /*PERSONAL_INFORMATION*/
                pi.userid, pi.fname, pi.mname, pi.lname
                FROM pis.personal_information pi
                LEFT JOIN
                (
	                SELECT
	                /*LONGEVITY PAYROLL*/
	                l.id, l.userid, l.salary_1,l.salary_2,l.salary_3,l.salary_4,l.salary_5,l.salary_6,
	                l.disallowance, l.adjustment, l.month, l.year, l.remarks
	                FROM 
	                (
		                SELECT *
		                FROM payroll.longevity l
		                INNER JOIN
		                (SELECT l.userid as userid_iii, MAX(DATE(CONCAT(l.year,'-',l.month,'-1'))) as date_iii FROM payroll.longevity l GROUP BY l.userid) latest
		                ON latest.userid_iii = l.userid AND latest.date_iii = DATE(CONCAT(l.year, '-', l.month, '-1'))
	                ) l
                ) l ON l.userid = pi.userid
                WHERE pi.employee_status = 1 
                AND pi.userid != 'hr_admin' 
                AND (pi.region IS NULL OR pi.region = 'region_7') 
                AND pi.job_status = 'Permanent'
                AND pi.salary_charge = @salaryCharge;");

            // Same employee filters as the regular, hazard and subsistence queries.
            var query = queryBuilder.ToString();

            // Created per call; stays empty when no employee matches.
            var longevities = new List<LongevityModel>();

            // Own connection per call, disposed by the using block on any exception.
            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (var command = new MySqlCommand(query, connection))
                {
                    // Bound parameter, matched exactly against salary_charge.
                    command.Parameters.AddWithValue("@salaryCharge", salaryCharge);
                    DbDataReader reader = await command.ExecuteReaderAsync();
                    // One LongevityModel is added per result row, including employees with no
                    // saved longevity row.
                    while (await reader.ReadAsync())
                    {
                        // Built step by step, not with an initializer, because the salary slots
                        // must be created first and then filled in a loop.
                        var longevity = new LongevityModel();
                        longevity.Id = 0;
                        longevity.Employee = new Payroll.Models.EmployeeModels.Employee
                        {
                            UserId = reader["userid"].ToString(),
                            Fname = reader["fname"].ToString(),
                            Mname = reader["mname"].ToString(),
                            Lname = reader["lname"].ToString()
                        };
                        // The six salary slots are filled by their Index, so NewSalaries must
                        // number them 1 to 6 to match the salary_N column names.
                        longevity.Salaries = NewSalaries(6);
                        foreach (var sal in longevity.Salaries)
                        {
                            // Example: the slot with Index 4 reads column salary_4. A slot whose
                            // Index has no matching column makes the reader indexer throw, and the
                            // using blocks then dispose the command and connection.
                            sal.Salary = Convert.ToDouble(reader[$"salary_{sal.Index}"]);
                        }
                        // Month and year come from the request, not from the saved row.
                        longevity.Month = date.Month;
                        longevity.Year = date.Year;
                        // Disallowance and adjustment carry forward unchanged from the latest
                        // saved row.
                        longevity.Disallowance = Convert.ToDouble(reader["disallowance"]);
                        longevity.Adjustment = Convert.ToDouble(reader["adjustment"]);
                        // Remarks are always cleared for the new month, unlike the regular
                        // payroll, which keeps them when the saved row is already from that month.
                        longevity.Remarks = "";

                        // Added only after every field is set, so a conversion failure never
                        // leaves a half-filled model in the list.
                        longevities.Add(longevity);
                    }
                    // Reader closed before the connection, as in the other reads.
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }

            // Returned in reader order; empty when no employee matched.
            return longevities;
        }

        /// <summary>
        /// Subsistence counterpart: each matching employee gets a SubsistenceModel for the
        /// requested month, seeded with the latest saved subsistence and laundry allowances,
        /// absent-day count and hwmpc amount.
        /// </summary>
        public async Task<IEnumerable<SubsistenceModel>> GetSubsistencesBySalaryCharge(string salaryCharge, DateTime date)
        {
            // Same latest-row pattern over payroll.subsistence, with the alias s reused at each
            // level as in the longevity query.
            var queryBuilder = new StringBuilder();

            // Joins each active permanent employee on the salary charge to their latest saved
            // subsistence row; absences and remarks are selected but not read below.
            queryBuilder.Append(@"
                SELECT 
                /*LONGEVITY PAYROLL*/
                s.id, s.subsistence_allowance, s.laundry_allowance, s.absences,
                s.hwmpc, s.no_days, s.month, s.year, s.remarks,
                /*PERSONAL_INFORMATION*/
                pi.userid, pi.fname, pi.mname, pi.lname
                FROM pis.personal_information pi
                LEFT JOIN
                (
	                SELECT
	                /*LONGEVITY PAYROLL*/
	                s.id, s.userid, s.subsistence_allowance, s.laundry_allowance, s.absences,
	                s.hwmpc, s.no_days, s.month, s.year, s.remarks
	                FROM 
	                (
		                SELECT *
		                FROM payroll.subsistence s
		                INNER JOIN
		                (SELECT s.userid as userid_iii, MAX(DATE(CONCAT(s.year,'-',s.month,'-1'))) as date_iii FROM payroll.subsistence s GROUP BY s.userid) latest
		                ON latest.userid_iii = s.userid AND latest.date_iii = DATE(CONCAT(s.year, '-', s.month, '-1'))
	                ) s
                ) s ON s.userid = pi.userid
                WHERE pi.employee_status = 1 
                AND pi.userid != 'hr_admin' 
                AND (pi.region IS NULL OR pi.region = 'region_7') 
                AND pi.job_status = 'Permanent'
                AND pi.salary_charge = @salaryCharge;");

            // Same employee filters as the other three queries.
            var query = queryBuilder.ToString();

            // Created per call; stays empty when no employee matches.
            var subsistences = new List<SubsistenceModel>();

            // Own connection per call, disposed by the using block on any exception.
            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (var command = new MySqlCommand(query, connection))
                {
                    // Bound parameter, matched exactly against salary_charge.
                    command.Parameters.AddWithValue("@salaryCharge", salaryCharge);
                    DbDataReader reader = await command.ExecuteReaderAsync();
                    // The Employee built here carries only the userid and names, with no salary,
                    // as in the hazard and longevity reads.
                    while (await reader.ReadAsync())
                    {
                        // Allowances, absent day count and the cooperative deduction carry forward
                        // from the latest saved entry into a fresh record for the requested month.
                        subsistences.Add(new SubsistenceModel
                        {
                            Id = 0,
                            Employee = new Payroll.Models.EmployeeModels.Employee
                            {
                                UserId = reader["userid"].ToString(),
                                Fname = reader["fname"].ToString(),
                                Mname = reader["mname"].ToString(),
                                Lname = reader["lname"].ToString()
                            },
                            Subsistence = Convert.ToDouble(reader["subsistence_allowance"]),
                            Laundry = Convert.ToDouble(reader["laundry_allowance"]),
                            NoDaysAbsent = Convert.ToInt(reader["no_days"]),
                            HWMPC = Convert.ToDouble(reader["hwmpc"]),
                            Month = date.Month,
                            Year = date.Year
                        });
                    }
                    // Reader closed before the connection, as in the other reads.
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }

            // Returned in reader order; empty when no employee matched.
            return subsistences;
        }
    }
}
