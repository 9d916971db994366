/*
 * Creates, reads, updates and deletes bonus rows in the payroll schema, each tied to a payroll
 * entry through payroll_id. GenerateBonus fills one bonus table for every regular_payroll row of a
 * given month and year in a single INSERT ... SELECT, while the single-row methods handle cna,
 * sri, mid_year, pei and regular_bonus rows by their own id. SQL is built as text, and free-text
 * values pass through EscapeSql. Writes go through ExecuteQueryAsync, and reads open their own
 * connection from CONNECTION_STRING. DeleteBonus and the generic bonus methods share the context's
 * Query builder and clear it before appending.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Extensions;
using MySql.Data.MySqlClient;
using static Extensions.Constants;
using Payroll.Models.RegularComputationModels;

namespace Payroll.Services
{
    public partial class DbContext
    {
        /// <summary>
        /// Table names that DeleteBonus accepts, compared case-insensitively, so "SRI" passes as
        /// well as "sri". These are table names, not GenerateBonus type keys: GenerateBonus uses
        /// "mid_yr" where the table is mid_year.
        /// </summary>
        private static readonly HashSet<string> BonusTables = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "cna", "sri", "pei", "mid_year", "regular_bonus"
        };

        /// <summary>
        /// Collects the ids of regular_payroll rows whose month and year match date, ignoring its
        /// day and time. When no payroll exists for that month, the list comes back empty.
        /// </summary>
        private async Task<IEnumerable<int>> GetRegularPayrollIdsByDate(DateTime date)
        {
            string query = $"SELECT rp.id FROM payroll.regular_payroll rp WHERE rp.month = {date.Month} AND rp.year = {date.Year};";

            List<int> ids = new List<int>();
            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (MySqlCommand command = new MySqlCommand(query, connection))
                using (DbDataReader reader = await command.ExecuteReaderAsync())
                    while (await reader.ReadAsync())
                    {
                        ids.Add(reader["id"].ToInt());
                    }
                await connection.CloseAsync();
            }
            return ids;
        }

        /// <summary>
        /// Bulk-creates one bonus row per regular payroll in date's month and year. The match on
        /// type is case-sensitive: "CNA", "SRI" and "PEI" take their amount from Constants.Bonuses,
        /// and "mid_yr" uses the employee's monthly salary. Any other string, lowercase "cna"
        /// included, becomes a regular_bonus row named after it. Each insert carries a NOT EXISTS
        /// guard, so a second run for the same month adds rows only for payrolls that had none.
        /// </summary>
        public async Task<QueryResult> GenerateBonus(string type, DateTime date)
        {
            StringBuilder query = new StringBuilder();

            switch (type)
            {
                case "CNA":
                    // The amount goes in as a quoted string that MySQL converts to the column
                    // type. Cash gift and the deduction columns start at 0, and remarks start
                    // empty.
                    query.AppendFormat(@"
                        INSERT INTO payroll.cna (id, payroll_id, amount, cash_gift, hwmpc_loan, cfi, sun_globe_bill, other_receivables, remarks)
                        SELECT 0, id, '{0}', 0, 0, 0, 0, 0, '' FROM payroll.regular_payroll p
                        WHERE p.month = {1} AND p.year = {2} AND 
                        NOT EXISTS (SELECT * FROM payroll.cna WHERE payroll_id = p.id);", Constants.Bonuses[type], date.Month, date.Year);
                    break;
                case "SRI":
                    query.AppendFormat(@"
                        INSERT INTO payroll.sri (id, payroll_id, amount, remarks)
                        SELECT 0, id, '{0}', '' FROM payroll.regular_payroll p
                        WHERE p.month = {1} AND p.year = {2} AND 
                        NOT EXISTS (SELECT * FROM payroll.sri WHERE payroll_id = p.id);", Constants.Bonuses[type], date.Month, date.Year);

                    break;
                case "PEI":
                    query.AppendFormat(@"
                        INSERT INTO payroll.pei (id, payroll_id, amount, tax, remarks)
                        SELECT 0, id, '{0}', 0, '' FROM payroll.regular_payroll p
                        WHERE p.month = {1} AND p.year = {2} AND 
                        NOT EXISTS (SELECT * FROM payroll.pei WHERE payroll_id = p.id);", Constants.Bonuses[type], date.Month, date.Year);
                    break;
                case "mid_yr":
                    // The amount is the monthly_salary from the user's pis.work_experience row
                    // whose date_to is 'Present'. Because of the LEFT JOIN, a payroll whose user
                    // has no such row still yields a row, with monthly_salary NULL. The derived
                    // table keeps the alias p, so the outer WHERE and NOT EXISTS read the same
                    // columns as in the other cases.
                    query.AppendFormat(@"
                        INSERT INTO payroll.mid_year (id, payroll_id, amount, hwmpc, cfi, others, remarks)
                        SELECT 0, id, p.monthly_salary, 0, 0, 0, '' FROM (select p.id, w.monthly_salary, p.month, p.year
                        from payroll.regular_payroll p 
                        left join pis.work_experience w on w.userid = p.userid and w.date_to = 'Present') p
                        WHERE p.month = {0} AND p.year = {1} AND 
                        NOT EXISTS (SELECT * FROM payroll.mid_year WHERE payroll_id = p.id);", date.Month, date.Year);
                    break;
                default:
                    // Any other type inserts a regular_bonus row named after type, with
                    // bonus_amount taken from format argument {0}, the literal 0. The guard
                    // compares both payroll_id and bonus_name, so differently named bonuses can
                    // coexist on one payroll. For type "oca" in month 6, every month-6 payroll
                    // without an "oca" row gets one, whatever other bonuses it already has.
                    query.AppendFormat(@"
                        INSERT INTO payroll.regular_bonus (id, payroll_id, bonus_name, bonus_amount, tax, remarks)
                        SELECT 0, id, '{3}','{0}', 0, '' FROM payroll.regular_payroll p
                        WHERE p.month = {1} AND p.year = {2} AND 
                        NOT EXISTS (SELECT * FROM payroll.regular_bonus WHERE payroll_id = p.id AND bonus_name = '{3}');", 0, date.Month, date.Year, EscapeSql(type));
                    break;
            }

            // The message echoes type as given, e.g. "mid_yr bonus saved".
            return await ExecuteQueryAsync(query.ToString(), $"{type} bonus saved");

        }

        /// <summary>
        /// Deletes a row by id from the table that type names, which must be in BonusTables. A null
        /// or unlisted name throws ArgumentException before any SQL is built. For type "pei" and id
        /// 5 the statement reads delete from payroll.`pei` where id = 5;. Any backtick in the name
        /// is doubled inside the quoted identifier.
        /// </summary>
        public async Task<QueryResult> DeleteBonus(int id, string type)
        {
            if (type == null || !BonusTables.Contains(type))
                throw new ArgumentException($"Unknown bonus type: {type}", nameof(type));
            Query.Clear();
            Query.Append($"delete from payroll.`{type.Replace("`", "``")}` where id = {id};");
            return await ExecuteQueryAsync(Query.ToString(), $"Bonus deleted");
        }

        /// <summary>
        /// Loads one cna row by its own id, not by payroll_id. When no row matches, the loop never
        /// runs and the model keeps its default values, so a missing row looks the same as an
        /// all-zero one.
        /// </summary>
        public async Task<CNAModel> GetCNAAsync(int id)
        {
            string query = $"SELECT * FROM payroll.cna WHERE id = {id};";
            CNAModel cna = new CNAModel();
            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (MySqlCommand command = new MySqlCommand(query, connection))
                {
                    DbDataReader reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        cna.Id = reader["id"].ToInt();
                        cna.PayrollId = reader["payroll_id"].ToInt();
                        cna.Amount = reader["amount"].ToDouble();
                        cna.CashGift = reader["cash_gift"].ToDouble();
                        cna.HWMPCLoan = reader["hwmpc_loan"].ToDouble();
                        cna.CFI = reader["cfi"].ToDouble();
                        cna.SunGlobeBill = reader["sun_globe_bill"].ToDouble();
                        cna.OtherReceivable = reader["other_receivables"].ToDouble();
                        cna.HearHo = reader["hear_ho"].ToDouble();
                        cna.Remarks = reader["remarks"].ToString();
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }
            return cna;
        }
        /// <summary>
        /// Inserts without a column list, so the values must follow the table's column order: id,
        /// payroll_id, amount, cash_gift, hwmpc_loan, cfi, sun_globe_bill, other_receivables,
        /// hear_ho, remarks. Selecting from the one-row dummy table lets WHERE NOT EXISTS keep one
        /// CNA row per payroll; when one already exists, nothing is inserted.
        /// </summary>
        public async Task<QueryResult> SaveCNAAsync(CNAModel model)
        {
            string query = $"INSERT INTO payroll.cna SELECT '0','{model.PayrollId}', '{model.Amount}', '{model.CashGift}', '{model.HWMPCLoan}', '{model.CFI}', '{model.SunGlobeBill}', " +
                                                         $"'{model.OtherReceivable}', '{model.HearHo}' , '{EscapeSql(model.Remarks)}' " +
                                                         $"FROM (SELECT 1) AS dummytable " +
                                                         $"WHERE NOT EXISTS(SELECT * FROM payroll.cna WHERE payroll_id = '{model.PayrollId}');";
            return await ExecuteQueryAsync(query, "CNA BONUS SAVED");
        }
        /// <summary>
        /// Overwrites the editable columns of the row with model.Id and leaves payroll_id as
        /// stored. Numbers are formatted straight into the SQL text, and only Remarks is escaped.
        /// </summary>
        public async Task<QueryResult> UpdateCNAAsync(CNAModel model)
        {
            StringBuilder query = new StringBuilder();
            query.AppendFormat(@"
            UPDATE payroll.cna SET
            amount = {0},
            cash_gift = {1},
            hwmpc_loan = {2},
            cfi = '{3}',
            sun_globe_bill = {4},
            other_receivables = {5},
            hear_ho = {6},
            remarks = '{7}'
            WHERE id = {8};",
                model.Amount, model.CashGift, model.HWMPCLoan, model.CFI,
                model.SunGlobeBill, model.OtherReceivable, model.HearHo, EscapeSql(model.Remarks), model.Id);
            return await ExecuteQueryAsync(query.ToString(), "CNA BONUS SAVED");
        }

        /// <summary>
        /// Reads only id, payroll_id, amount and remarks from the sri row; the other SRIModel
        /// amounts keep their defaults here.
        /// </summary>
        public async Task<SRIModel> GetSRIAsync(int id)
        {
            string query = $"SELECT * FROM payroll.sri WHERE id = {id};";
            SRIModel sri = new SRIModel();
            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (MySqlCommand command = new MySqlCommand(query, connection))
                {
                    DbDataReader reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        sri.Id = reader["id"].ToInt();
                        sri.PayrollId = reader["payroll_id"].ToInt();
                        sri.Amount = reader["amount"].ToDouble();
                        sri.Remarks = reader["remarks"].ToString();
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }
            return sri;
        }
        /// <summary>
        /// A positional insert matching the sri columns id, payroll_id, amount and remarks. It is
        /// guarded like SaveCNAAsync, so each payroll keeps at most one SRI row.
        /// </summary>
        public async Task<QueryResult> SaveSRIAsync(SRIModel model)
        {
            string query = $"INSERT INTO payroll.sri SELECT '0','{model.PayrollId}', '{model.Amount}', '{EscapeSql(model.Remarks)}' " +
                                                         $"FROM (SELECT 1) AS dummytable " +
                                                         $"WHERE NOT EXISTS(SELECT * FROM payroll.sri WHERE payroll_id = '{model.PayrollId}');";
            return await ExecuteQueryAsync(query, $"SRI BONUS SAVED");
        }
        /// <summary>
        /// Changes only amount and remarks of the sri row with model.Id.
        /// </summary>
        public async Task<QueryResult> UpdateSRIAsync(SRIModel model)
        {
            StringBuilder query = new StringBuilder();
            query.AppendFormat(@"
            UPDATE payroll.sri SET
            amount = {0},
            remarks = '{1}'
            WHERE id = {2};", model.Amount, EscapeSql(model.Remarks), model.Id);
            return await ExecuteQueryAsync(query.ToString(), $"SRI BONUS SAVED");
        }

        /// <summary>
        /// The others column feeds OtherReceivables; the model's adjustment and bill properties are
        /// not read here.
        /// </summary>
        public async Task<MidYearModel> GetMidYearAsync(int id)
        {
            string query = $"SELECT * FROM payroll.mid_year WHERE id = {id};";
            MidYearModel midYear = new MidYearModel();
            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (MySqlCommand command = new MySqlCommand(query, connection))
                {
                    DbDataReader reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        midYear.Id = reader["id"].ToInt();
                        midYear.PayrollId = reader["payroll_id"].ToInt();
                        midYear.Amount = reader["amount"].ToDouble();
                        midYear.HWMPC = reader["hwmpc"].ToDouble();
                        midYear.CFI = reader["cfi"].ToDouble();
                        midYear.OtherReceivables = reader["others"].ToDouble();
                        midYear.Remarks = reader["remarks"].ToString();
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }
            return midYear;
        }
        /// <summary>
        /// Values follow the mid_year column order id, payroll_id, amount, hwmpc, cfi, others,
        /// remarks, with the same one-row-per-payroll guard as the other Save methods.
        /// </summary>
        public async Task<QueryResult> SaveMidYearAsync(MidYearModel model)
        {
            string query = $"INSERT INTO payroll.mid_year SELECT '0','{model.PayrollId}', '{model.Amount}', '{model.HWMPC}'," +
                                                     $"'{model.CFI}', '{model.OtherReceivables}', '{EscapeSql(model.Remarks)}' " +
                                                     $"FROM (SELECT 1) AS dummytable " +
                                                     $"WHERE NOT EXISTS(SELECT * FROM payroll.mid_year WHERE payroll_id = '{model.PayrollId}');";
            return await ExecuteQueryAsync(query, $"MID YEAR BONUS SAVED");
        }
        /// <summary>
        /// Writes OtherReceivables back into the others column, mirroring GetMidYearAsync.
        /// </summary>
        public async Task<QueryResult> UpdateMidYearAsync(MidYearModel model)
        {
            StringBuilder query = new StringBuilder();
            query.AppendFormat(@"
            UPDATE payroll.mid_year SET
            amount = {0},
            hwmpc = {1},
            cfi = {2},
            others = {3},
            remarks = '{4}'
            WHERE id = {5};", model.Amount, model.HWMPC, model.CFI, model.OtherReceivables, EscapeSql(model.Remarks), model.Id);
            return await ExecuteQueryAsync(query.ToString(), $"MID YEAR BONUS SAVED");
        }

        /// <summary>
        /// Only type "pei" reads payroll.pei; every other type, "oca" included, reads
        /// regular_bonus. There the amount column is bonus_amount and Type comes from bonus_name.
        /// The comparison is case-sensitive, so "PEI" goes to regular_bonus.
        /// </summary>
        public async Task<BonusModel> GetBonusAsync(int id, string type)
        {
            Query.Clear();
            if (type == "pei")
                Query.Append($"select * from payroll.pei where id = {id};");
            else
                Query.Append($"select * from payroll.regular_bonus where id = {id};");
            BonusModel bonus = new BonusModel();
            using (MySqlConnection connection = new MySqlConnection(CONNECTION_STRING))
            {
                await connection.OpenAsync();
                using (MySqlCommand command = new MySqlCommand(Query.ToString(), connection))
                {
                    DbDataReader reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        bonus.Id = reader["id"].ToInt();
                        bonus.PayrollId = reader["payroll_id"].ToInt();
                        bonus.Amount = reader[type == "pei" ? "amount" : "bonus_amount"].ToDouble();
                        // The differential column is read only for "oca"; any other type gets 0,
                        // which UpdateBonusAsync later writes back for regular_bonus rows.
                        bonus.Differential = type == "oca" ? reader["differential"].ToDouble() : 0;
                        bonus.Type = type == "pei" ? "pei" : reader["bonus_name"].ToString();
                        bonus.Tax = reader["tax"].ToDouble();
                        bonus.Remarks = reader["remarks"].ToString();
                    }
                    await reader.CloseAsync();
                }
                await connection.CloseAsync();
            }
            return bonus;
        }
        /// <summary>
        /// Picks pei or regular_bonus from model.Type. Only the regular_bonus insert gets the
        /// dummy-table NOT EXISTS guard, which compares payroll_id and bonus_name, so a payroll
        /// holds at most one row per bonus name. The pei insert has no such guard.
        /// </summary>
        public async Task<QueryResult> SaveBonusAsync(BonusModel model)
        {
            Query.Clear();
            Query.Append($"INSERT INTO payroll.{(model.Type == "pei" ? "pei" : "regular_bonus")} " +
                                $"SELECT '0', '{model.PayrollId}', '{(model.Type == "pei" ? "" : EscapeSql(model.Type))}', '{model.Amount}', '{model.Tax}', '{EscapeSql(model.Remarks)}' ");

            if (model.Type != "pei")
                Query.Append($"FROM (SELECT 1) AS dummytable " +
                                    $"WHERE NOT EXISTS(SELECT * FROM payroll.regular_bonus WHERE payroll_id = '{model.PayrollId}' AND bonus_name = '{EscapeSql(model.Type)}');");

            // The message upper-cases the type, e.g. "PEI BONUS SAVED".
            return await ExecuteQueryAsync(Query.ToString(), $"{model.Type.ToUpper()} BONUS SAVED");


        }
        /// <summary>
        /// Chooses the table by model.Type, as SaveBonusAsync does. The regular_bonus branch always
        /// sets differential, so a bonus loaded through GetBonusAsync with a type other than "oca"
        /// has its differential rewritten as 0.
        /// </summary>
        public async Task<QueryResult> UpdateBonusAsync(BonusModel model)
        {
            Query.Clear();
            if (model.Type == "pei")
                Query.AppendFormat(@"
            UPDATE payroll.pei SET
            amount = {0},
            tax = {1},
            remarks = '{2}'
            WHERE id = {3};", model.Amount, model.Tax, EscapeSql(model.Remarks), model.Id);
            else
                Query.AppendFormat(@"
            UPDATE payroll.regular_bonus SET
            bonus_amount = {0},
            differential = {1},
            tax = {2},
            remarks = '{3}'
            WHERE id = {4};", model.Amount, model.Differential, model.Tax, EscapeSql(model.Remarks), model.Id);
            return await ExecuteQueryAsync(Query.ToString(), $"{model.Type.ToUpper()} BONUS SAVED");
        }
    }
}
