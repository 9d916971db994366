/*
 * Loads and stores an employee's monthly payroll records in the MySQL payroll schema: the regular
 * payroll with its remittances, plus hazard, longevity, subsistence, clothing and communicable
 * allowance records. Each allowance kind has three methods. A reader takes a userid and an
 * optional record id, joins the employee's personal data, and fills a model from at most one row.
 * A save and an update each build SQL text and pass it, with a message, to
 * ExecuteQueryTupleResponseAsync. Readers bind userid as a parameter, while writes embed values
 * directly and pass strings through EscapeSql. Every save inserts only when no row for the same
 * userid, month and year exists, so saving a period a second time writes nothing.
 */
using MySql.Data.MySqlClient;
using Payroll.Models;
using Payroll.Models.EmployeeModels;
using Payroll.Models.RegularComputationModels;
using System.Reflection;
using System.Text;
using Convert = Extensions.Convert;

namespace Payroll.Services
{
    public partial class DbContext : IDbContext
    {
        /// <summary>
        /// Turns null into an empty string before escaping, so a null Remarks or MonthBill is
        /// stored as ''. The result is meant to sit inside single-quoted SQL literals; numeric
        /// fields are embedded without passing through it.
        /// </summary>
        private static string EscapeSql(string value) => MySqlHelper.EscapeString(value ?? "");

        /// <summary>
        /// Builds one batch and sends it in a single call. The batch holds the guarded payroll
        /// INSERT, followed by one multi-row remittance INSERT when any remittance has a positive
        /// Item.
        /// </summary>
        public async Task<(bool, string)> SaveRegularPayrollAsync(RegularPayrollModel model)
        {
            // No column list is given, so the selected values must match regular_payroll's column
            // order exactly; the row id comes from model.Id. The NOT EXISTS guard makes a second
            // save for the same userid, month and year insert nothing.
            string query = $"INSERT INTO payroll.regular_payroll SELECT '{model.Id}'," +
                $"'{EscapeSql(model.Employee.UserId)}', " +
                $"'{model.Month}', " +
                $"'{model.Year}', " +
                $"'{model.Employee.SalaryCharge}', " +
                $"'{Convert.ToDateTimeLine(model.AbsentDays)}', " +
                $"'{model.ManualDeduction}', " +
                $"'{model.NoAbsentDays}', " +
                $"'{model.WorkingDays}', " +
                $"'{model.Employee.Salary}', " +
                $"'{model.PERA}', " +
                $"'{model.MinutesLate}', " +
                $"'{model.ProfessionalTax}', " +
                $"'{model.PagibigPremium}', " +
                $"'{model.Phic}', " +
                $"'{model.GSIS_Premium}', " +
                $"'{EscapeSql(model.Remarks)}' " +
                $"FROM (SELECT 1) AS dummytable " +
                $"WHERE NOT EXISTS (SELECT * FROM payroll.regular_payroll WHERE userid = '{EscapeSql(model.Employee.UserId)}' AND month = {model.Month} AND year = {model.Year});";

            // Makes the remittance INSERT header appear only once; each later qualifying
            // remittance just appends another comma-terminated tuple.
            bool firstRemittance = true;
            // Picks up, by reflection, every public property whose type is Remittance. Adding such
            // a property to the model adds a remittance kind without touching this method, and
            // renaming one changes the type string stored in the database.
            foreach (PropertyInfo prop in model.GetType().GetProperties())
            {
                // Unwraps Nullable<T> so a Remittance? property matches too; for a non-nullable
                // type GetUnderlyingType gives null and the declared type is used.
                var type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                if (type == typeof(Remittance))
                {
                    var data = (Remittance)prop.GetValue(model);

                    // Remittances with an Item of zero or less are left out of the batch entirely.
                    if (data.Item > 0)
                    {
                        if (firstRemittance) query += $"INSERT INTO payroll.regular_remittance VALUES ";

                        // LAST_INSERT_ID() refers to the row that the INSERT … SELECT above has
                        // just written, so remittance rows have to follow that statement in the
                        // same batch and on the same connection; when it wrote nothing, the NULL
                        // payroll_id fails the remittance insert. The first column is sent as 0 and
                        // the property name is stored as the remittance type.
                        query += $"(0,IF(ROW_COUNT() > 0, LAST_INSERT_ID(), NULL),'{prop.Name}',{data.NoPayment},{data.NoPaid},{data.Item}),";

                        firstRemittance = false;
                    }
                }
            }

            // Drops the last character. With remittances it is the trailing comma of the last
            // tuple; with none it is the payroll INSERT's own semicolon. Either way the next line
            // restores a single semicolon. Example: two remittances end in "(...),(...)," which
            // becomes "(...),(...);".
            query = query.Substring(0, query.Length - 1);

            query += ";";

            // The employee's full name appears upper-cased in the returned message.
            return await ExecuteQueryTupleResponseAsync(query, $"SAVED PAYROLL for {model.Employee.Fullname().ToUpper()}");
        }

        /// <summary>
        /// Updates the payroll row by model.Id, then syncs each remittance, all as one batch of
        /// statements. SalaryCharge, Month, Year and userid are not in the SET list, so they keep
        /// their saved values.
        /// </summary>
        public async Task<(bool, string)> UpdateRegularPayrollAsync(RegularPayrollModel model)
        {
            string query = $"UPDATE payroll.regular_payroll SET " +
                $"absent_days = '{Convert.ToDateTimeLine(model.AbsentDays)}', " +
                $"manual_deduction = '{model.ManualDeduction}', " +
                $"no_absent_days = '{model.NoAbsentDays}', " +
                $"working_days = '{model.WorkingDays}', " +
                $"month_salary = '{model.Employee.Salary}', " +
                $"pera = '{model.PERA}', " +
                $"minutes_late = '{model.MinutesLate}', " +
                $"tax = '{model.ProfessionalTax}', " +
                $"pagibig_premium = '{model.PagibigPremium}', " +
                $"philhealth = '{model.Phic}', " +
                $"gsis_premium = '{model.GSIS_Premium}', " +
                $"remarks = '{EscapeSql(model.Remarks)}' " +
                $"WHERE id = '{model.Id}';";

            // Each remittance with a positive Item becomes its own REPLACE statement, keyed by
            // data.Id. An existing row with that key is overwritten, and a saved remittance whose
            // Item has dropped to zero or below is deleted.
            foreach (PropertyInfo prop in model.GetType().GetProperties())
            {
                var type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                if (type == typeof(Remittance))
                {
                    var data = (Remittance)prop.GetValue(model);

                    if (data.Item > 0)
                    {
                        // Links the remittance to its payroll row through model.Id directly,
                        // unlike the save path, which relies on LAST_INSERT_ID.
                        query += $"REPLACE INTO payroll.regular_remittance VALUES ('{data.Id}','{model.Id}','{prop.Name}',{data.NoPayment},{data.NoPaid},{data.Item});";
                    }
                    else if (data.Id > 0)
                    {
                        // Reached only when the remittance already has a stored id; an unsaved
                        // remittance with no positive Item produces no statement at all.
                        query += $"DELETE FROM payroll.regular_remittance WHERE id = '{data.Id}';";
                    }
                }
            }

            return await ExecuteQueryTupleResponseAsync(query, $"UPDATED Payroll for {model.Employee.Fullname()}");
        }

        /// <summary>
        /// Returns a model either for a new hazard entry (id null) or for an existing record (id
        /// given). With id null, month and year come from the current date, most amounts are zero,
        /// and HazardPay is computed. When the userid has no personal_information row, the loop
        /// never runs and the model keeps its defaults with Employee null.
        /// </summary>
        public async Task<HazardModel> Hazard(string userid, int? id = null)
        {
            StringBuilder query = new();

            query.Append(@"
                SELECT 
                /*HAZARD*/
                hp.id, pi.userid, hp.hazard_pay, hp.hwmpc_loan, hp.month, hp.year, hp.days_leave, hp.mortuary, hp.remarks,
                hp.days_oo, IFNULL(hp.globe_bill, 0.00) as globe_bill, IFNULL(hp.sun_bill, 0.00) as sun_bill, hp.other_receivable,
                /*PIS*/
                pi.fname, pi.mname, pi.lname, we.monthly_salary, we.salary_grade,
                /*PAYROLL*/
                rp.month_salary
                FROM pis.personal_information pi
                LEFT JOIN payroll.hazard_pay hp ON pi.userid = hp.userid
                LEFT JOIN payroll.regular_payroll rp ON rp.userid = pi.userid
                LEFT JOIN (
	                SELECT * FROM pis.work_experience 
                    WHERE date_to = 'Present'
                ) we ON we.userid = pi.userid
                WHERE pi.userid = @userid ");

            if (id.HasValue)
            {
                // id is an int, so it is formatted as a plain number and needs no quoting; userid,
                // by contrast, stays a bound parameter.
                query.AppendFormat("AND hp.id = {0} ", id);
            }

            // Puts the newest record first, by year and then month. LIMIT 1 means the read loop
            // below runs at most once.
            query.Append("ORDER BY hp.year DESC, hp.month DESC LIMIT 1;");


            var hazard = new HazardModel();

            // Each reader opens its own connection, which the using block disposes even if reading
            // throws.
            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();

                using (MySqlCommand command = new(query.ToString(), connection))
                {
                    command.Parameters.AddWithValue("@userid", userid);

                    using var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        Console.WriteLine(reader["month_salary"].ToString());

                        // Id comes from the argument rather than from hp.id, so a new entry
                        // carries 0 into the save path.
                        hazard.Id = id ?? 0;
                        hazard.Employee = new()
                        {
                            UserId = userid,
                            Fname = reader["fname"].ToString(),
                            Mname = reader["mname"].ToString(),
                            Lname = reader["lname"].ToString(),
                            Salary = Convert.ToDouble(reader["monthly_salary"]),
                            SalaryGrade = reader["salary_grade"].ToString()
                        };
                        hazard.Month = id == null ? DateTime.Now.Month : Convert.ToInt(reader["month"]);
                        hazard.Year = id == null ? DateTime.Now.Year : Convert.ToInt(reader["year"]);
                        hazard.DaysWithLeave = id == null ? 0 : Convert.ToInt(reader["days_leave"]);
                        hazard.DaysWithOO = id == null ? 0 : Convert.ToInt(reader["days_oo"]);
                        // For a new entry, Convert.ComputeHazardPay derives the pay from the
                        // current monthly salary and Employee.Grade(); an existing entry keeps its
                        // stored amount.
                        hazard.HazardPay = id == null ? Convert.ComputeHazardPay(hazard.Employee.Salary, hazard.Employee.Grade()) : Convert.ToDouble(reader["hazard_pay"]);
                        // Read without the id check, so a new entry starts with the loan amount of
                        // the latest hazard record for this employee.
                        hazard.HWMPCLoan = Convert.ToDouble(reader["hwmpc_loan"]);
                        hazard.Mortuary = id == null ? 0 : Convert.ToDouble(reader["mortuary"]);
                        hazard.GlobeBill = id == null ? 0 : Convert.ToDouble(reader["globe_bill"]);
                        hazard.SunBill = id == null ? 0 : Convert.ToDouble(reader["sun_bill"]);
                        hazard.OtherReceivables = id == null ? 0 : Convert.ToDouble(reader["other_receivable"]);
                        hazard.Remarks = id == null ? "" : reader["remarks"].ToString();
                    }

                    await reader.CloseAsync();
                }

                await connection.CloseAsync();
            }

            return hazard;
        }

        /// <summary>
        /// The value list is positional and must match hazard_pay's column order: id, userid,
        /// hazard pay, loan, mortuary, Digitel billing, month, year, leave days, OO days, the two
        /// bills, other receivables and remarks. DigitelBilling() is computed from the model at
        /// save time.
        /// </summary>
        public async Task<(bool, string)> SaveHazardAsync(HazardModel model)
        {
            string query = $"INSERT INTO payroll.hazard_pay SELECT '0','{EscapeSql(model.Employee.UserId)}', '{model.HazardPay}', '{model.HWMPCLoan}', " +
                $"'{model.Mortuary}', '{model.DigitelBilling()}', '{model.Month}', '{model.Year}', " +
                $"'{model.DaysWithLeave}', '{model.DaysWithOO}', '{model.GlobeBill}', '{model.SunBill}', '{model.OtherReceivables}', '{EscapeSql(model.Remarks)}' " +
                $"FROM (SELECT 1) AS hazard_dummy " +
                $"WHERE NOT EXISTS (SELECT * FROM payroll.hazard_pay WHERE userid = '{EscapeSql(model.Employee.UserId)}' AND month = '{model.Month}' AND year = '{model.Year}');";

            return await ExecuteQueryTupleResponseAsync(query, $"SAVED HAZARD for {model.Employee.Fullname().ToUpper()}");
        }

        /// <summary>
        /// Rewrites only amounts, day counts and remarks for the row with model.Id; month, year and
        /// userid stay as saved.
        /// </summary>
        public async Task<(bool, string)> UpdateHazardAsync(HazardModel model)
        {
            StringBuilder query = new();

            query.AppendFormat(@"
                UPDATE payroll.hazard_pay SET
                hazard_pay = {0},
                hwmpc_loan = {1},
                mortuary = {2},
                digitel_billing = {3},
                days_leave = {4},
                days_oo = {5},
                globe_bill = {6},
                sun_bill = {7},
                other_receivable = {8},
                remarks = '{9}'
                WHERE id = {10};
                ", model.HazardPay,
                   model.HWMPCLoan,
                   model.Mortuary,
                   model.DigitelBilling(),
                   model.DaysWithLeave,
                   model.DaysWithOO,
                   model.GlobeBill,
                   model.SunBill,
                   model.OtherReceivables,
                   EscapeSql(model.Remarks),
                   model.Id);

            return await ExecuteQueryTupleResponseAsync(query.ToString(), $"UPDATED HAZARD for {model.Employee.Fullname()}");
        }

        /// <summary>
        /// Follows the same pattern as Hazard. With id null only month, year and remarks are reset,
        /// while the six salaries, disallowance and both adjustments are copied from the latest
        /// longevity record, so a new entry starts from those figures.
        /// </summary>
        public async Task<LongevityModel> Longevity(string userid, int? id = null)
        {
            StringBuilder query = new();

            query.Append(@"
                SELECT 
                /*LONGEVITY*/
                l.id, pi.userid, l.userid, l.salary_1, l.salary_2, l.salary_3,
                l.salary_4, l.salary_5, l.salary_6, l.disallowance, l.adjustment,
                l.adjustment_minus, l.month, l.year, l.remarks, 
                /*PIS*/
                pi.fname, pi.mname, pi.lname
                FROM pis.personal_information pi
                LEFT JOIN payroll.longevity l ON pi.userid = l.userid
                WHERE pi.userid = @userid ");

            if (id.HasValue)
            {
                query.AppendFormat("AND l.id = {0} ", id);
            }

            query.Append("ORDER BY l.year DESC, l.month DESC LIMIT 1;");

            var longevity = new LongevityModel();
            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();

                using (MySqlCommand command = new(query.ToString(), connection))
                {
                    command.Parameters.AddWithValue("@userid", userid);

                    using var reader = await command.ExecuteReaderAsync();
                    // An employee with no longevity rows still yields one row through the LEFT
                    // JOIN, with NULL in every longevity column, and those values go to Convert as
                    // they are.
                    while (await reader.ReadAsync())
                    {
                        longevity.Id = id ?? 0;
                        longevity.Employee = new()
                        {
                            UserId = reader["userid"].ToString(),
                            Fname = reader["fname"].ToString(),
                            Mname = reader["mname"].ToString(),
                            Lname = reader["lname"].ToString(),
                        };
                        // Creates six salary entries. Each entry's Index must name one of the
                        // selected salary_N columns, since the loop reads
                        // reader[$"salary_{Index}"].
                        longevity.Salaries = NewSalaries(6);

                        foreach (var salary in longevity.Salaries)
                        {
                            salary.Salary = Convert.ToDouble(reader[$"salary_{salary.Index}"]);
                        }

                        longevity.Month = id == null ? DateTime.Now.Month : Convert.ToInt(reader["month"]);
                        longevity.Year = id == null ? DateTime.Now.Year : Convert.ToInt(reader["year"]);
                        longevity.Disallowance = Convert.ToDouble(reader["disallowance"]);
                        longevity.Adjustment = Convert.ToDouble(reader["adjustment"]);
                        longevity.AdjustmentMinus = Convert.ToDouble(reader["adjustment_minus"]);
                        longevity.Remarks = id == null ? "" : reader["remarks"].ToString();
                    }

                    await reader.CloseAsync();
                }

                await connection.CloseAsync();
            }

            return longevity;
        }

        /// <summary>
        /// Reads Salaries[0] through Salaries[5], so the model needs at least six entries, in the
        /// order of columns salary_1 to salary_6.
        /// </summary>
        public async Task<(bool, string)> SaveLongevityAsync(LongevityModel model)
        {
            string query = $"INSERT INTO payroll.longevity SELECT " +
                $"'0','{EscapeSql(model.Employee.UserId)}'," +
                $"'{model.Salaries[0].Salary}','{model.Salaries[1].Salary}','{model.Salaries[2].Salary}', " +
                $"'{model.Salaries[3].Salary}','{model.Salaries[4].Salary}','{model.Salaries[5].Salary}'," +
                $"'{model.Disallowance}', '{model.Adjustment}', " +
                $"'{model.AdjustmentMinus}', '{model.Month}','{model.Year}', '{EscapeSql(model.Remarks)}' " +
                $"FROM (SELECT 1) AS dummy_longevity " +
                $"WHERE NOT EXISTS(SELECT * FROM payroll.longevity WHERE userid = '{EscapeSql(model.Employee.UserId)}' AND month = '{model.Month}' AND year = '{model.Year}');";

            return await ExecuteQueryTupleResponseAsync(query, $"SAVED LONGEVITY for {model.Employee.Fullname().ToUpper()}");
        }

        /// <summary>
        /// Emits "salary_N = value, " for each entry in Salaries. The trailing comma is followed by
        /// the disallowance assignment, so the SET list stays valid for any number of entries, as
        /// long as each Index names a real column.
        /// </summary>
        public async Task<(bool, string)> UpdateLongevityAsync(LongevityModel model)
        {
            StringBuilder query = new();

            query.Append("UPDATE payroll.longevity SET ");

            foreach (var s in model.Salaries)
            {
                query.AppendFormat($"salary_{s.Index} = {s.Salary}, ");
            }

            query.AppendFormat(@"
                disallowance = {0},
                adjustment = {1},
                adjustment_minus = {2},
                remarks = '{3}'
                WHERE id = {4};
                ", model.Disallowance,
                   model.Adjustment,
                   model.AdjustmentMinus,
                   EscapeSql(model.Remarks),
                   model.Id);

            return await ExecuteQueryTupleResponseAsync(query.ToString(), $"UPDATED LONGEVITY for {model.Employee.Fullname().ToUpper()}");
        }

        /// <summary>
        /// Reads the latest subsistence record for the employee, or the one with the given id. For
        /// a new entry only month, year and remarks are reset, while the allowances, absent days,
        /// wfh, HWMPC and adjustment carry over.
        /// </summary>
        public async Task<SubsistenceModel> Subsistence(string userid, int? id = null)
        {
            StringBuilder query = new();

            query.Append(@"
                SELECT 
                /*LONGEVITY*/
                s.id, pi.userid, s.subsistence_allowance,
                s.laundry_allowance, s.absences, s.hwmpc, s.adjustment,
                s.no_days, s.remarks, s.month, s.year, s.wfh,
                /*PIS*/
                pi.fname, pi.mname, pi.lname
                FROM pis.personal_information pi
                LEFT JOIN payroll.subsistence s ON pi.userid = s.userid
                WHERE pi.userid = @userid ");

            if (id.HasValue)
            {
                query.AppendFormat("AND s.id = {0} ", id);
            }

            query.Append("ORDER BY s.year DESC, s.month DESC LIMIT 1;");

            var subsistence = new SubsistenceModel();
            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();

                using (MySqlCommand command = new(query.ToString(), connection))
                {
                    command.Parameters.AddWithValue("@userid", userid);

                    using var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        subsistence.Id = id ?? 0;
                        subsistence.Employee = new()
                        {
                            UserId = reader["userid"].ToString(),
                            Fname = reader["fname"].ToString(),
                            Mname = reader["mname"].ToString(),
                            Lname = reader["lname"].ToString(),
                        };
                        subsistence.Subsistence = Convert.ToDouble(reader["subsistence_allowance"]);
                        subsistence.Laundry = Convert.ToDouble(reader["laundry_allowance"]);
                        subsistence.NoDaysAbsent = Convert.ToDouble(reader["no_days"]);
                        subsistence.Wfh = Convert.ToInt(reader["wfh"]);
                        subsistence.HWMPC = Convert.ToDouble(reader["hwmpc"]);
                        subsistence.Adjustment = Convert.ToDouble(reader["adjustment"]);
                        subsistence.Month = id == null ? DateTime.Now.Month : Convert.ToInt(reader["month"]);
                        subsistence.Year = id == null ? DateTime.Now.Year : Convert.ToInt(reader["year"]);
                        subsistence.Remarks = id == null ? "" : reader["remarks"].ToString();

                    }

                    await reader.CloseAsync();

                }

                await connection.CloseAsync();
            }

            return subsistence;
        }

        public async Task<(bool, string)> SaveSubsistenceAsync(SubsistenceModel model)
        {
            // LessTotal goes into the fifth position, which the update shows is the absences
            // column. Here remarks comes before month and year, following subsistence's column
            // order.
            string query = $"INSERT INTO payroll.subsistence SELECT '0','{EscapeSql(model.Employee.UserId)}', '{model.Subsistence}', '{model.Laundry}', " +
                $"'{model.LessTotal}', '{model.HWMPC}', '{model.Adjustment}', '{model.NoDaysAbsent}', '{model.Wfh}', '{EscapeSql(model.Remarks)}', " +
                $"'{model.Month}', '{model.Year}' " +
                $"FROM (SELECT 1) AS dummy_subsistence " +
                $"WHERE NOT EXISTS(SELECT * FROM payroll.subsistence WHERE userid = '{EscapeSql(model.Employee.UserId)}' AND month = '{model.Month}' AND year = '{model.Year}');";

            return await ExecuteQueryTupleResponseAsync(query, $"SAVED SUBSISTENCE for {model.Employee.Fullname()}");
        }

        /// <summary>
        /// Stores LessTotal as absences and NoDaysAbsent as no_days; month, year and userid are
        /// left unchanged.
        /// </summary>
        public async Task<(bool, string)> UpdateSubsistenceAsync(SubsistenceModel model)
        {
            StringBuilder query = new();

            query.AppendFormat(@"UPDATE payroll.subsistence SET
                subsistence_allowance = {0},
                laundry_allowance = {1},
                absences = {2},
                hwmpc = {3},
                adjustment = {4},
                no_days = {5},
                wfh = {6},
                remarks = '{7}'
                WHERE id = '{8}';", model.Subsistence,
                                 model.Laundry,
                                 model.LessTotal,
                                 model.HWMPC,
                                 model.Adjustment,
                                 model.NoDaysAbsent,
                                 model.Wfh,
                                 EscapeSql(model.Remarks),
                                 model.Id);

            return await ExecuteQueryTupleResponseAsync(query.ToString(), $"UPDATED SUBSISTENCE for {model.Employee.Fullname()}");
        }

        /// <summary>
        /// Uses the same read pattern. Allowance, HWMPC loan and CFI come from the latest clothing
        /// record even for a new entry, while month, year and remarks reset.
        /// </summary>
        public async Task<ClothingAllowanceModel> ClothingAllowance(string userid, int? id = null)
        {
            StringBuilder query = new();

            query.Append(@"
                SELECT 
                /*CLOTHING ALLOWACE*/
                ca.id, ca.userid, ca.allowance,
                ca.hwmpc_loan, ca.cfi, ca.remarks, 
                ca.month, ca.year,
                /*PIS*/
                pi.fname, pi.mname, pi.lname
                FROM pis.personal_information pi
                LEFT JOIN payroll.clothing_allowance ca ON pi.userid = ca.userid
                WHERE pi.userid = @userid ");

            if (id.HasValue)
            {
                query.AppendFormat("AND ca.id = {0} ", id);
            }

            query.Append("ORDER BY ca.year DESC, ca.month DESC LIMIT 1;");

            var clothingAllowance = new ClothingAllowanceModel();
            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();

                using (MySqlCommand command = new(query.ToString(), connection))
                {
                    command.Parameters.AddWithValue("@userid", userid);

                    using var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        clothingAllowance.Id = id ?? 0;
                        clothingAllowance.Employee = new()
                        {
                            UserId = userid,
                            Fname = reader["fname"].ToString(),
                            Mname = reader["mname"].ToString(),
                            Lname = reader["lname"].ToString(),
                        };
                        clothingAllowance.Month = id == null ? DateTime.Now.Month : Convert.ToInt(reader["month"]);
                        clothingAllowance.Year = id == null ? DateTime.Now.Year : Convert.ToInt(reader["year"]);
                        clothingAllowance.Remarks = id == null ? "" : reader["remarks"].ToString();
                        clothingAllowance.Allowance = Convert.ToDouble(reader["allowance"]);
                        clothingAllowance.HWMPCLoan = Convert.ToDouble(reader["hwmpc_loan"]);
                        clothingAllowance.CFI = Convert.ToDouble(reader["cfi"]);

                    }

                    await reader.CloseAsync();

                }

                await connection.CloseAsync();
            }

            return clothingAllowance;
        }

        public async Task<(bool, string)> SaveClothingAllowanceAsync(ClothingAllowanceModel model)
        {
            // The positional order here is allowance, loan, CFI, month, year and then remarks,
            // which must match clothing_allowance's columns.
            string query = $"INSERT INTO payroll.clothing_allowance SELECT '0','{EscapeSql(model.Employee.UserId)}', '{model.Allowance}', '{model.HWMPCLoan}', " +
                $"'{model.CFI}', '{model.Month}', '{model.Year}', '{EscapeSql(model.Remarks)}' " +
                $"FROM (SELECT 1) AS dummy_clothing_allowance " +
                $"WHERE NOT EXISTS(SELECT * FROM payroll.clothing_allowance WHERE userid = '{EscapeSql(model.Employee.UserId)}' AND month = '{model.Month}' AND year = '{model.Year}');";

            return await ExecuteQueryTupleResponseAsync(query, $"SAVED CLOTHING ALLOWANCE for {model.Employee.Fullname()}");
        }

        public async Task<(bool, string)> UpdateClothingAllowanceAsync(ClothingAllowanceModel model)
        {
            StringBuilder query = new();

            // The placeholder numbers do not follow argument order: {3} is model.Id and {4} is the
            // escaped remarks. Adding a field means renumbering with care.
            query.AppendFormat(@"UPDATE payroll.clothing_allowance SET
                allowance = {0},
                hwmpc_loan = {1},
                cfi = {2},
                remarks = '{4}'
                WHERE id = '{3}';", model.Allowance, model.HWMPCLoan, model.CFI, model.Id, EscapeSql(model.Remarks));

            return await ExecuteQueryTupleResponseAsync(query.ToString(), $"UPDATED CLOTHING ALLOWANCE for {model.Employee.Fullname()}");
        }

        /// <summary>
        /// Starts from employee_cellphone_rata rather than personal_information, so only employees
        /// with a row there get a result. For others the loop never runs and the method returns
        /// null, which callers have to handle.
        /// </summary>
        public async Task<CommunicableAllowanceModel> CommunicableAllowance(string userid, int? id = null)
        {
            StringBuilder query = new();

            query.Append(@"
                SELECT 
                c.id, cr.userid, c.amount, c.month_billing_amt, 
                c.month, c.year, c.month_bill, c.remarks,
                pi.fname, pi.mname, pi.lname
                FROM payroll.employee_cellphone_rata cr
                LEFT JOIN pis.personal_information pi ON pi.userid = cr.userid
                LEFT JOIN payroll.communicable_allowance c ON c.userid = cr.userid
                WHERE cr.userid = @userid ");

            if (id.HasValue)
            {
                query.AppendFormat("AND c.id = {0} ", id);
            }

            query.Append("ORDER BY c.year DESC, c.month DESC LIMIT 1;");

            var comAllowance = new CommunicableAllowanceModel();
            using (var connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();

                using (MySqlCommand command = new(query.ToString(), connection))
                {
                    command.Parameters.AddWithValue("@userid", userid);

                    using var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        comAllowance.Id = id ?? 0;
                        comAllowance.Employee = new()
                        {
                            UserId = reader["userid"].ToString(),
                            Fname = reader["fname"].ToString(),
                            Mname = reader["mname"].ToString(),
                            Lname = reader["lname"].ToString(),
                        };
                        comAllowance.Amount = Convert.ToDouble(reader["amount"]);
                        comAllowance.MonthBillAmount = Convert.ToDouble(reader["month_billing_amt"]);
                        comAllowance.MonthBill = reader["month_bill"].ToString();
                        comAllowance.Month = id == null ? DateTime.Now.Month : Convert.ToInt(reader["month"]);
                        comAllowance.Year = id == null ? DateTime.Now.Year : Convert.ToInt(reader["year"]);
                        comAllowance.Remarks = id == null ? "" : reader["remarks"].ToString();
                    }

                    await reader.CloseAsync();
                }

                await connection.CloseAsync();
            }

            // Employee is assigned only inside the read loop, so a null here means the query
            // matched no row.
            if (comAllowance.Employee == null)
            {
                comAllowance = null;
            }

            return comAllowance;
        }

        public async Task<(bool, string)> SaveCommunicableAllowanceAsync(CommunicableAllowanceModel model)
        {
            // MonthBill is text and goes through EscapeSql like Remarks. The values follow
            // communicable_allowance's column order, with month and year placed before month_bill.
            string query = $"INSERT INTO payroll.communicable_allowance SELECT '0','{EscapeSql(model.Employee.UserId)}', '{model.Amount}', '{model.MonthBillAmount}', " +
                $"'{model.Month}', '{model.Year}', '{EscapeSql(model.MonthBill)}', '{EscapeSql(model.Remarks)}' " +
                 "FROM (SELECT 1) AS dummy_com_allow " +
                $"WHERE NOT EXISTS(SELECT * FROM payroll.communicable_allowance WHERE userid = '{EscapeSql(model.Employee.UserId)}' AND month = '{model.Month}' AND year = '{model.Year}');";

            return await ExecuteQueryTupleResponseAsync(query, $"SAVED COMMUNICABLE ALLOWANCE for {model.Employee.Fullname()}");
        }

        public async Task<(bool, string)> UpdateCommunicableAllowanceAsync(CommunicableAllowanceModel model)
        {
            StringBuilder query = new();

            // Changes only amount, billing amount, billing month and remarks; the record's month,
            // year and userid stay as saved.
            query.AppendFormat(@"
            UPDATE payroll.communicable_allowance SET
            amount = {0},
            month_billing_amt = {1},
            month_bill = '{2}',
            remarks = '{3}'
            WHERE id = {4};
            ", model.Amount,
            model.MonthBillAmount,
            EscapeSql(model.MonthBill),
            EscapeSql(model.Remarks),
            model.Id);

            return await ExecuteQueryTupleResponseAsync(query.ToString(), $"UPDATED COMMUNICABLE ALLOWANCE for {model.Employee.Fullname()}");
        }
    }
}
