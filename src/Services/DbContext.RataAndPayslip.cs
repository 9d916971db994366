using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Extensions;
using MySql.Data.MySqlClient;
using Payroll.Models;
using Payroll.Models.EmployeeModels;
using Payroll.Models.RegularComputationModels;

namespace Payroll.Services
{
    public partial class DbContext : IDbContext
    {
        /// <summary>
        /// Returns one RATA record for the user, or null when nothing matches. Without an id it
        /// returns the user's latest amounts, set to the current period with Id 0. With an id it
        /// returns that stored row with its own period and remarks.
        /// </summary>
        public async Task<RataModel> Rata(string userid, int? id = null)
        {
            StringBuilder query = new StringBuilder();
            // The query starts from employee_cellphone_rata, so a user must be listed there to get
            // any row at all. Personal details and RATA rows are left-joined, so a listed user
            // with no RATA history still yields one row.
            query.Append(@"
                SELECT 
                r.id, cr.userid, r.ra, r.ta, r.deduction,
                r.remarks, r.month, r.year,
                pi.fname, pi.mname, pi.lname
                FROM payroll.employee_cellphone_rata cr
                LEFT JOIN pis.personal_information pi ON pi.userid = cr.userid
                LEFT JOIN payroll.rata r ON r.userid = cr.userid
                WHERE cr.userid = @userid ");


            // The id filter sits in the WHERE clause, not in the join. Rows with no matching r.id
            // are therefore dropped, and an id that belongs to no RATA row makes the method return
            // null.
            if (id.HasValue)
            {
                query.AppendFormat("AND r.id = {0} ", id);
            }

            // Sorting by year first and then month picks the latest period. For example, month 3
            // of a later year wins over month 11 of an earlier year, and LIMIT 1 keeps only that
            // row.
            query.Append("ORDER BY r.year DESC, r.month DESC LIMIT 1;");

            // Starts with no Employee; the check after the connection closes uses that to tell
            // whether any row was read.
            RataModel rata= new RataModel();

            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();

                using (var command = new MySqlCommand(query.ToString(), connection))
                {
                    // Only userid is sent as a command parameter; the optional id is already
                    // written into the query text.
                    command.Parameters.AddWithValue("@userid", userid);
                    DbDataReader reader = await command.ExecuteReaderAsync();
                    // LIMIT 1 means this loop body runs at most once.
                    while (await reader.ReadAsync())
                    {
                        // Id comes from the argument, not from the row. Without an id the result
                        // has Id 0 even when a RATA row was found, so saving it is treated as a
                        // new entry.
                        rata.Id = id.GetValueOrDefault();
                        rata.Employee = new Employee()
                        {
                            UserId = reader["userid"].ToString(),
                            Fname = reader["fname"].ToString(),
                            Mname = reader["mname"].ToString(),
                            Lname = reader["lname"].ToString(),
                        };
                        rata.RA = reader["ra"].ToDouble();
                        rata.TA = reader["ta"].ToDouble();
                        rata.Deductions= reader["deduction"].ToDouble();
                        // Without an id, the month and year become the current ones and the
                        // remarks become blank, so only the amounts are carried over from the
                        // latest stored row. With an id, the stored month, year and remarks are
                        // kept.
                        rata.Month = id == null  ? DateTime.Now.Month : reader["month"].ToInt();
                        rata.Year = id == null ? DateTime.Now.Year : reader["year"].ToInt();
                        rata.Remarks = id == null ? "" : reader["remarks"].ToString();
                    }

                    await reader.CloseAsync();
                }

                await connection.CloseAsync();
            }

            // Employee is set only inside the read loop, so a user who is not in
            // employee_cellphone_rata, or an id that matches nothing, gives null instead of an
            // empty model.
            if (rata.Employee == null)
            {
                rata = null;
            }
            
            return rata;
        }
        /// <summary>
        /// Inserts a RATA row only when the user has none yet for the model's month and year, and
        /// returns the helper's success flag and message. model.Employee must not be null, because
        /// it is dereferenced for both the user id and the message.
        /// </summary>
        public async Task<(bool, string)> SaveRataAsync(RataModel model)
        {
            // The user id and remarks are escaped because they are written between single quotes
            // in the SQL text. A null value becomes an empty string.
            string userId = MySqlHelper.EscapeString(model.Employee.UserId ?? "");
            string remarks = MySqlHelper.EscapeString(model.Remarks ?? "");
            // There is no column list, so the values are matched to payroll.rata's columns by
            // position in this order: id, userid, ra, ta, deduction, remarks, month, year.
            // Selecting from the one-row dummy table guarded by NOT EXISTS inserts one row when
            // the user, month and year pair is free, and zero rows when that pair already exists.
            string query = $"INSERT INTO payroll.rata SELECT '0','{userId}', '{model.RA}', '{model.TA}', '{model.Deductions}', '{remarks}', '{model.Month}', '{model.Year}' " +
                $"FROM (SELECT 1) AS dummytable " +
                $"WHERE NOT EXISTS(SELECT * FROM payroll.rata WHERE userid = '{userId}' AND month = '{model.Month}' AND year = '{model.Year}');";

            // The message names the employee through Fullname(); it does not show whether a row
            // was actually inserted.
            return await ExecuteQueryTupleResponseAsync(query, "SAVED RATA for " + model.Employee.Fullname());
        }
        /// <summary>
        /// Overwrites ra, ta, deduction and remarks of the row whose id equals model.Id. The user,
        /// month and year stay unchanged, so model.Id must point at an existing row, such as one
        /// loaded by Rata with an id.
        /// </summary>
        public async Task<(bool, string)> UpdateRataAsync(RataModel model)
        {
            StringBuilder query = new StringBuilder();
            // The amounts and id are written unquoted as numbers. Only remarks is quoted, so it is
            // the only value that gets escaped.
            query.AppendFormat(@"
            UPDATE payroll.rata SET
            ra = {0},
            ta = {1},
            deduction = {2},
            remarks = '{3}'
            WHERE id = {4};",
            model.RA, model.TA, model.Deductions, MySqlHelper.EscapeString(model.Remarks ?? ""), model.Id);

            // The same message text as SaveRataAsync is used, so callers cannot tell an insert
            // from an update by the message.
            return await ExecuteQueryTupleResponseAsync(query.ToString(), "SAVED RATA for " + model.Employee.Fullname());
        }
        /// <summary>
        /// Lists the entries a user has in one monthly table, chosen by option, as base models
        /// holding only the id, user, month and year.
        /// </summary>
        public async Task<IEnumerable<ComputableBaseModel>> ComputablesList(string userid, int option = 0)
        {
            StringBuilder query = new StringBuilder();
            // Options 0 to 6 map, in order, to regular_payroll, hazard_pay, longevity,
            // subsistence, clothing_allowance, rata and communicable_allowance. Any other value
            // matches no case and leaves the query text empty.
            switch (option)
            {
                case 0:
                    query.Append("SELECT * FROM payroll.regular_payroll WHERE userid = @userid;");
                    break;
                case 1:
                    query.Append("SELECT * FROM payroll.hazard_pay WHERE userid = @userid;");
                    break;
                case 2:
                    query.Append("SELECT * FROM payroll.longevity WHERE userid = @userid;");
                    break;
                case 3:
                    query.Append("SELECT * FROM payroll.subsistence WHERE userid = @userid;");
                    break;
                case 4:
                    query.Append("SELECT * FROM payroll.clothing_allowance WHERE userid = @userid;");
                    break;
                case 5:
                    query.Append("SELECT * FROM payroll.rata WHERE userid = @userid;");
                    break;
                case 6:
                    query.Append("SELECT * FROM payroll.communicable_allowance WHERE userid = @userid;");
                    break;
            }
            var payrolls = new List<ComputableBaseModel>();

            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync(); 
                using (var command = new MySqlCommand(query.ToString(), connection))
                {
                    command.Parameters.AddWithValue("@userid", userid);
                    DbDataReader reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // Only id, userid, month and year are read, so each table listed above
                        // must have those four columns. The amounts stay at their defaults in the
                        // returned models.
                        payrolls.Add(new ComputableBaseModel()
                        {
                            Id = reader["id"].ToInt(),
                            Employee = new Employee { UserId = reader["userid"].ToString() },
                            Month = reader["month"].ToInt(),
                            Year = reader["year"].ToInt()
                        });
                    }

                    await reader.CloseAsync();
                }

                await connection.CloseAsync();
            }

            // A user with no rows gets an empty list, not null.
            return payrolls;
        }
        /// <summary>
        /// Deletes the row with this id from the named table in the payroll schema, and returns the
        /// helper's bool result.
        /// </summary>
        public async Task<bool> DeleteComputable(int id, string table)
        {
            // The table name is wrapped in backticks, and any backtick inside it is doubled. For
            // example, a`b becomes `a``b`, which MySQL still reads as one identifier. A null name
            // leaves the backticks empty.
            string query = $"DELETE FROM payroll.`{table?.Replace("`", "``")}` WHERE id = {id}";

            return await ExecuteQueryBoolResponseAsync(query);
        }

        /// <summary>
        /// Builds the full payslip for one regular_payroll row by id. All remittance, bonus and
        /// monthly allowance values come from a single joined query, and all of them share one
        /// Employee.
        /// </summary>
        public async Task<RegularPayslipModel> GetRegularPayslipAsync(string userid, int id)
        {
            StringBuilder query = new StringBuilder();
            // Remittances and bonuses are joined on the payroll id plus a type or name tag.
            // Hazard, longevity, communicable, RATA and subsistence rows are joined on the same
            // user, month and year as the payroll row. IFNULL turns any missing joined row into 0,
            // so a payslip with no hazard row reads hazard_pay as 0.00. Only the current
            // work-experience row, the one with date_to 'Present', supplies the position.
            query.AppendFormat(@"
                SELECT 
                /*PERSONAL INFORMATION*/
                pi.userid, pi.fname, pi.mname, pi.lname, pi.cprata, pi.division_id,
                pi.division, we.position_title, we.salary_grade, pi.salary_charge, 
                /*REGULAR PAYROLL*/
                p.id, p.month, p.year, p.absent_days, p.working_days, p.month_salary, p.pera, p.minutes_late, 
                p.tax,  p.pagibig_premium, p.philhealth, p.gsis_premium, p.manual_deduction, p.no_absent_days,
                /*GSIS*/
                ifnull(gfal.amount, 0.00) AS gsis_gfal, ifnull(gfal.no_paid, 0) AS gfal_paid,
                ifnull(comp.amount, 0.00) AS gsis_comp, ifnull(comp.no_paid, 0) AS comp_paid,
                ifnull(cons.amount, 0.00) AS gsis_consoloan, ifnull(cons.no_paid, 0) AS consoloan_paid,
                ifnull(pol.amount, 0.00) AS policy_loan, ifnull(pol.no_paid, 0) AS pol_paid,
                ifnull(eml.amount, 0.00) AS gsis_eml, ifnull(eml.no_paid, 0) AS eml_paid,
                ifnull(edu.amount, 0.00) AS gsis_edu, ifnull(edu.no_paid, 0) AS edu_paid,
                ifnull(help.amount, 0.00) AS gsis_help, ifnull(help.no_paid, 0) AS help_paid,
                ifnull(mpl.amount, 0.00) AS gsis_mpl, ifnull(mpl.no_paid, 0) AS mpl_paid,
                /*PAGIBIG*/
                ifnull(ploan.amount, 0.00) as pagibig_loan, ifnull(ploan.no_paid, 0) AS ploan_paid,
                ifnull(mp2.amount, 0.00) AS pagibig_mp2, ifnull(mp2.no_paid, 0) AS mp2_paid,
                ifnull(cal.amount, 0.00) AS pagibig_calamity, ifnull(cal.no_paid, 0) AS calamity_paid,
                /*OTHER REMITTANCES*/
                ifnull(coop.amount, 0.00) as hwmpc, ifnull(coop.no_paid, 0) AS hwmpc_paid,
                ifnull(simc.amount, 0.00) AS simc, ifnull(simc.no_paid, 0) AS simc_paid,
                ifnull(dbp.amount, 0.00) AS dbp, ifnull(dbp.no_paid, 0) AS dbp_paid,
                ifnull(cfi.amount, 0.00) AS cfi, ifnull(cfi.no_paid, 0) AS cfi_paid,
                ifnull(adj.amount, 0.00) AS adjustments, ifnull(adj.no_paid, 0) AS adj_paid,
                /*BONUS*/
                ifnull(cna.amount, 0.00) AS cna_amount, ifnull(cna.cash_gift, 0.00) as cna_cash_gift, ifnull(cna.hwmpc_loan, 0.00) as cna_hwmpc, 
                ifnull(cna.cfi, 0.00) as cna_cfi, ifnull(cna.sun_globe_bill, 0.00) as cna_digitel_bill, ifnull(cna.hear_ho, 0.00) as cna_hear_ho,
                ifnull(pei.amount, 0.00) AS pei_amount, ifnull(pei.tax, 0.00) as pei_tax,
                ifnull(sri.amount, 0.00) as sri_amount,
                ifnull(oca.bonus_amount, 0.00) as oca_amount, ifnull(oca.differential, 0.00) as oca_differential, ifnull(oca.tax, 0.00) as oca_tax,
                ifnull(phs.bonus_amount, 0.00) as phs_amount, ifnull(phs.tax, 0.00) as phs_tax,
                ifnull(my.amount, 0.00) as my_amount, ifnull(my.hwmpc, 0.00) as my_hwmpc, ifnull(my.cfi, 0.00) as my_cfi, ifnull(my.others, 0.00) as my_others,
                /*HAZARD PAYROLL*/
                IFNULL(hp.hazard_pay, 0.00) AS hazard_pay, IFNULL(hp.hwmpc_loan, 0.00) AS hwmpc_loan, IFNULL(hp.days_leave, 0) AS days_leave, IFNULL(hp.other_receivable, 0.00) as other_receivable,
                IFNULL(hp.mortuary, 0.00) AS mortuary, IFNULL(hp.days_oo, 0) AS days_oo, IFNULL(hp.globe_bill, 0.00) as globe_bill, IFNULL(hp.sun_bill, 0.00) as sun_bill,
                /*LONGEVITY*/
                IFNULL(l.salary_1, 0.00) AS salary_1, IFNULL(l.salary_2, 0.00) AS salary_2,IFNULL(l.salary_3, 0.00) AS salary_3,
                IFNULL(l.salary_4, 0.00) AS salary_4,IFNULL(l.salary_5, 0.00) AS salary_5, IFNULL(l.disallowance, 0.00) AS disallowance,
                /*COMMUNICABLE ALLOWANCE*/
                IFNULL(c.amount,0.00) AS amount, IFNULL(c.month_billing_amt, 0.00) AS month_billing_amt, c.month_bill,
                /*RATA*/
                IFNULL(r.ra, 0.00) AS ra, IFNULL(r.ta, 0.00) AS ta, IFNULL(r.deduction, 0.00) AS deduction,
                /*SUBSISTENCE*/
                IFNULL(s.subsistence_allowance, 0.00) AS subsistence_allowance, IFNULL(s.laundry_allowance, 0.00) AS laundry_allowance,
                IFNULL(s.no_days, 0) AS no_days, IFNULL(s.hwmpc, 0.00) AS hwmpcs, IFNULL(s.adjustment, 0.00) AS adjustment, s.wfh
                FROM payroll.regular_payroll p 
                LEFT JOIN (SELECT * FROM pis.work_experience WHERE date_to = 'Present') we ON we.userid = p.userid 
                LEFT JOIN (
	                SELECT per.userid, per.fname, per.mname, per.lname, per.division_id, per.salary_charge, 
	                divi.description AS division, IFNULL(rt.rata, 0) as cprata 
	                FROM pis.personal_information per
	                LEFT JOIN dts.division divi ON divi.id = per.division_id
	                LEFT JOIN payroll.employee_cellphone_rata rt ON rt.userid = per.userid 
                ) pi ON pi.userid = p.userid 
                LEFT JOIN payroll.regular_remittance cfi ON p.id = cfi.payroll_id AND cfi.remittance_type = 'CFI'
                LEFT JOIN payroll.regular_remittance gfal ON p.id = gfal.payroll_id AND gfal.remittance_type = 'GSIS_GFAL'
                LEFT JOIN payroll.regular_remittance comp ON p.id = comp.payroll_id AND comp.remittance_type = 'GSIS_COMP'
                LEFT JOIN payroll.regular_remittance cons ON p.id = cons.payroll_id AND cons.remittance_type = 'GSIS_Consoloan'
                LEFT JOIN payroll.regular_remittance pol ON p.id = pol.payroll_id AND pol.remittance_type = 'GSIS_PolicyLoan'
                LEFT JOIN payroll.regular_remittance eml ON p.id = eml.payroll_id AND eml.remittance_type = 'GSIS_EML'
                LEFT JOIN payroll.regular_remittance mpl ON p.id = mpl.payroll_id AND mpl.remittance_type = 'GSIS_MPL'
                LEFT JOIN payroll.regular_remittance edu ON p.id = edu.payroll_id AND edu.remittance_type = 'GSIS_EDU'
                LEFT JOIN payroll.regular_remittance help ON p.id = help.payroll_id AND help.remittance_type = 'GSIS_Help'
                LEFT JOIN payroll.regular_remittance ploan ON p.id = ploan.payroll_id AND ploan.remittance_type = 'PagibigLoan'
                LEFT JOIN payroll.regular_remittance mp2 ON p.id = mp2.payroll_id AND mp2.remittance_type = 'PagibigMP2'
                LEFT JOIN payroll.regular_remittance cal ON p.id = cal.payroll_id AND cal.remittance_type = 'PagibigCalamity'
                LEFT JOIN payroll.regular_remittance simc ON p.id = simc.payroll_id AND simc.remittance_type = 'SIMC'
                LEFT JOIN payroll.regular_remittance coop ON p.id = coop.payroll_id AND coop.remittance_type = 'HWMPC'
                LEFT JOIN payroll.regular_remittance dbp ON p.id = dbp.payroll_id AND dbp.remittance_type = 'DBP'
                LEFT JOIN payroll.regular_remittance adj ON p.id = adj.payroll_id AND adj.remittance_type = 'Adjustment'
                LEFT JOIN payroll.regular_bonus oca ON p.id = oca.payroll_id AND oca.bonus_name = 'OCA'
                LEFT JOIN payroll.regular_bonus phs ON p.id = phs.payroll_id AND phs.bonus_name = 'phic_share'
                LEFT JOIN payroll.sri sri ON p.id = sri.payroll_id
                LEFT JOIN payroll.pei pei ON p.id = pei.payroll_id
                LEFT JOIN payroll.cna cna ON p.id = cna.payroll_id
                LEFT JOIN payroll.mid_year my ON p.id = my.payroll_id
                LEFT JOIN payroll.hazard_pay hp ON p.userid = hp.userid AND hp.month = p.month AND hp.year = p.year
                LEFT JOIN payroll.longevity l ON p.userid = l.userid AND l.month = p.month AND l.year = p.year
                LEFT JOIN payroll.communicable_allowance c ON p.userid = c.userid AND c.month = p.month AND c.year = p.year
                LEFT JOIN payroll.rata r ON p.userid = r.userid AND r.month = p.month AND r.year = p.year
                LEFT JOIN payroll.subsistence s ON p.userid = s.userid AND s.month = p.month AND s.year = p.year
                WHERE p.id = '{0}';
            ", id);

            // If the id matches no payroll row, the loop never runs and this empty model is
            // returned, not null as in Rata.
            RegularPayslipModel payslip = new RegularPayslipModel();
            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();

                // No parameters are added here, because the id is already written into the query
                // text.
                using (var command = new MySqlCommand(query.ToString(), connection))
                {
                    DbDataReader reader = await command.ExecuteReaderAsync();
                    // If a join matches more than one row, for example two 'Present'
                    // work-experience rows, each pass rebuilds the whole payslip and the last row
                    // read is the one returned.
                    while (await reader.ReadAsync())
                    {
                        // Month and year are read once and copied into every sub-model, which
                        // keeps each of them set to the payroll row's period.
                        int month = reader["month"].ToInt();
                        int year = reader["year"].ToInt();


                        // This one Employee object is shared by all the sub-models and the
                        // payslip. Its Salary comes from the payroll row's month_salary, not from
                        // the work-experience record.
                        Employee employee = new Employee()
                        {
                            UserId = reader["userid"].ToString(),
                            Fname = reader["fname"].ToString(),
                            Mname = reader["mname"].ToString(),
                            Lname = reader["lname"].ToString(),
                            Division = new Office()
                            {
                                Id = reader["division_id"].ToInt(),
                                Description = reader["division"].ToString()
                            },
                            Position = reader["position_title"].ToString(),
                            Salary = reader["month_salary"].ToDouble()
                        };

                        // Each remittance is built by SetRemittance from its amount and its paid
                        // count. Thanks to IFNULL, a remittance type that does not appear reaches
                        // SetRemittance as 0.00 and 0.
                        RegularPayrollModel regularPayroll = new RegularPayrollModel()
                        {
                            Id = reader["id"].ToInt(),
                            Month = month,
                            Year = year,
                            Employee = employee,
                            AbsentDays = reader["absent_days"].ToDateTimeList(),
                            ManualDeduction = reader["manual_deduction"].ToDouble(),
                            NoAbsentDays = reader["no_absent_days"].ToInt(),
                            WorkingDays = reader["working_days"].ToInt(),
                            MinutesLate = reader["minutes_late"].ToInt(),
                            PERA = reader["pera"].ToDouble(),
                            ProfessionalTax = reader["tax"].ToDouble(),
                            Phic = reader["philhealth"].ToDouble(),
                            GSIS_Premium = reader["gsis_premium"].ToDouble(),
                            GSIS_GFAL = SetRemittance(reader["gsis_gfal"].ToDouble(), reader["gfal_paid"].ToInt()),
                            GSIS_COMP = SetRemittance(reader["gsis_comp"].ToDouble(), reader["comp_paid"].ToInt()),
                            GSIS_Consoloan = SetRemittance(reader["gsis_consoloan"].ToDouble(), reader["consoloan_paid"].ToInt()),
                            GSIS_PolicyLoan = SetRemittance(reader["policy_loan"].ToDouble(), reader["pol_paid"].ToInt()),
                            GSIS_EML = SetRemittance(reader["gsis_eml"].ToDouble(), reader["eml_paid"].ToInt()),
                            GSIS_MPL = SetRemittance(reader["gsis_mpl"].ToDouble(), reader["mpl_paid"].ToInt()),
                            GSIS_EDU = SetRemittance(reader["gsis_edu"].ToDouble(), reader["edu_paid"].ToInt()),
                            GSIS_Help = SetRemittance(reader["gsis_help"].ToDouble(), reader["help_paid"].ToInt()),
                            PagibigPremium = reader["pagibig_premium"].ToDouble(),
                            PagibigLoan = SetRemittance(reader["pagibig_loan"].ToDouble(), reader["ploan_paid"].ToInt()),
                            PagibigMP2 = SetRemittance(reader["pagibig_mp2"].ToDouble(), reader["mp2_paid"].ToInt()),
                            PagibigCalamity = SetRemittance(reader["pagibig_calamity"].ToDouble(), reader["calamity_paid"].ToInt()),
                            SIMC = SetRemittance(reader["simc"].ToDouble(), reader["simc_paid"].ToInt()),
                            CFI = SetRemittance(reader["cfi"].ToDouble(), reader["cfi_paid"].ToInt()),
                            HWMPC = SetRemittance(reader["hwmpc"].ToDouble(), reader["hwmpc_paid"].ToInt()),
                            DBP = SetRemittance(reader["dbp"].ToDouble(), reader["dbp_paid"].ToInt()),
                            Adjustment = SetRemittance(reader["adjustments"].ToDouble(), reader["adj_paid"].ToInt()),
                            CNAModel = new CNAModel()
                            {
                                Amount = reader["cna_amount"].ToDouble(),
                                CashGift = reader["cna_cash_gift"].ToDouble(),
                                HWMPCLoan = reader["cna_hwmpc"].ToDouble(),
                                CFI = reader["cna_cfi"].ToDouble(),
                                SunGlobeBill = reader["cna_digitel_bill"].ToDouble(),
                                HearHo = reader["cna_hear_ho"].ToDouble(),
                                OtherReceivable = 0.00
                            },
                            SRIModel = new SRIModel()
                            {
                                Amount = reader["sri_amount"].ToDouble()
                            },
                            PEIModel = new BonusModel()
                            {
                                Amount = reader["pei_amount"].ToDouble(),
                                Tax = reader["pei_tax"].ToDouble()
                            },
                            OCAModel = new BonusModel()
                            {
                                Amount = reader["oca_amount"].ToDouble(),
                                Differential= reader["oca_differential"].ToDouble(),
                                Tax = reader["oca_tax"].ToDouble()
                            },
                            PHSModel = new BonusModel()
                            {
                                Amount = reader["phs_amount"].ToDouble(),
                                Tax = reader["phs_tax"].ToDouble()
                            },
                            MidYearBonus = new MidYearModel()
                            {
                                Amount = reader["my_amount"].ToDouble(),
                                HWMPC = reader["my_hwmpc"].ToDouble(),
                                CFI = reader["my_cfi"].ToDouble(),
                                OtherReceivables = reader["my_others"].ToDouble()
                            }
                        };

                        // The subsistence cooperative column is aliased hwmpcs so that it does not
                        // clash with the cooperative remittance alias hwmpc, since the reader
                        // looks columns up by name. wfh is not wrapped in IFNULL, unlike the other
                        // subsistence columns.
                        SubsistenceModel subs = new SubsistenceModel()
                        {
                            Month = month,
                            Year = year,
                            Employee = employee,
                            Subsistence = reader["subsistence_allowance"].ToDouble(),
                            Laundry = reader["laundry_allowance"].ToDouble(),
                            HWMPC = reader["hwmpcs"].ToDouble(),
                            Adjustment = reader["adjustment"].ToDouble(),
                            Wfh = reader["wfh"].ToInt(),
                            NoDaysAbsent = reader["no_days"].ToDouble()
                        };
                        // The five longevity salary columns become a list indexed 1 to 5, so
                        // salary_3 becomes the item with Index 3.
                        LongevityModel longevity = new LongevityModel
                        {
                            Month= month,
                            Year= year,
                            Employee= employee,
                            Disallowance = reader["disallowance"].ToDouble(),
                            Salaries = new List<SalaryModel>
                            {
                                new SalaryModel{ Index = 1, Salary = reader["salary_1"].ToDouble()},
                                new SalaryModel{ Index = 2, Salary = reader["salary_2"].ToDouble()},
                                new SalaryModel{ Index = 3, Salary = reader["salary_3"].ToDouble()},
                                new SalaryModel{ Index = 4, Salary = reader["salary_4"].ToDouble()},
                                new SalaryModel{ Index = 5, Salary = reader["salary_5"].ToDouble()},
                            }
                        };
                        // The day counts and amounts here come from the hazard_pay row for the
                        // same user, month and year as the payroll row. When there is no such row,
                        // they are 0.
                        HazardModel hazard = new HazardModel
                        {
                            Month = month,
                            Year = year,
                            Employee = employee,
                            DaysWithLeave = reader["days_leave"].ToInt(),
                            DaysWithOO = reader["days_oo"].ToInt(),
                            HazardPay = reader["hazard_pay"].ToDouble(),
                            HWMPCLoan = reader["hwmpc_loan"].ToDouble(),
                            Mortuary = reader["mortuary"].ToDouble(),
                            GlobeBill = reader["globe_bill"].ToDouble(),
                            SunBill = reader["sun_bill"].ToDouble(),
                            OtherReceivables = reader["other_receivable"].ToDouble()
                        };
                        // The communicable amount is selected under the plain alias amount, and
                        // month_bill is read as it is stored, without an IFNULL default.
                        CommunicableAllowanceModel commAll = new CommunicableAllowanceModel
                        {
                            Month = month,
                            Year = year,
                            Employee = employee,
                            Amount = reader["amount"].ToDouble(),
                            MonthBillAmount = reader["month_billing_amt"].ToDouble(),
                            MonthBill = reader["month_bill"].ToString()
                        };
                        // Remarks and id are not part of this query, so this RATA model carries
                        // only the period, the employee and the three amounts.
                        RataModel rata = new RataModel
                        {
                            Month = month,
                            Year = year,
                            Employee = employee,
                            RA = reader["ra"].ToDouble(),
                            TA = reader["ta"].ToDouble(),
                            Deductions = reader["deduction"].ToDouble()
                        };
                        // The first half groups longevity, the regular payroll and subsistence.
                        // The second half groups hazard, communicable allowance and RATA.
                        payslip = new RegularPayslipModel()
                        {
                            Employee = employee,
                            FirstHalf = new FirstHalf()
                            {
                                Longevity = longevity,
                                RegularPayroll = regularPayroll,
                                Subsistence = subs
                            },
                            SecondHalf = new SecondHalf()
                            {
                                Hazard = hazard,
                                CommAll = commAll,
                                Rata = rata
                            }
                        };
                    }
                }

                await connection.CloseAsync();
            }
            return payslip;
        }

        /// <summary>
        /// Returns the distinct salary charges of active, permanent employees.
        /// </summary>
        public async Task<IEnumerable<string>> GetRegularSalaryCharge()
        {
            StringBuilder query = new StringBuilder();
            // The filters keep employees with status 1 and job status Permanent whose region is
            // null or region_7, and leave out the hr_admin account.
            query.Append(@"SELECT DISTINCT(salary_charge) FROM pis.personal_information pi 
                WHERE pi.employee_status = 1 
                AND pi.userid != 'hr_admin' 
                AND (pi.region IS NULL OR pi.region = 'region_7') 
                AND pi.job_status = 'Permanent';");

            List<string> salaryCharges = new List<string>();

            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();

                using (var command = new MySqlCommand(query.ToString(), connection))
                {
                    DbDataReader reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // A NULL or empty charge is shown as "No Salary Charge". DISTINCT treats
                        // NULL and the empty string as different values, so if both occur, this
                        // label can appear twice in the list.
                        salaryCharges.Add(string.IsNullOrEmpty(reader["salary_charge"].ToString()) ? "No Salary Charge" : reader["salary_charge"].ToString());
                    }

                    await reader.CloseAsync();
                }

                await connection.CloseAsync();
            }

            return salaryCharges;
        }
    }
}
