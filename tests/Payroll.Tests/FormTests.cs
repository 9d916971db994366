/*
 * Drives the edit and generate endpoints the way a signed-in admin's browser would, then checks
 * the stored rows with direct SQL. Each test makes its own employee through App.Employee, often
 * under a fresh salary charge from App.Unique, so rows from other tests in the shared "app"
 * collection don't match its queries. Pages are fetched, a form is picked out of the HTML by its
 * id, fields are set or added, and the form is posted. The answer is JSON whose success, message
 * or other properties are asserted. SaveAndUpdate holds the create, reject-duplicate, reopen and
 * update cycle that most single-form computations share.
 */
using System.Globalization;
using static Payroll.Tests.Web;

namespace Payroll.Tests;

/// <summary>
/// The edit and generate forms through HTTP: each form is opened, filled in and posted back as
/// the page's script does, and the database is read after.
/// </summary>
[Collection("app")]
public class FormTests(App app)
{
    /// <summary>
    /// Reads one value through app.Sql and renders it with the invariant culture, so decimal
    /// columns compare as text such as "2000.50". Table, column and where are spliced into the SQL;
    /// only the values travel as parameters.
    /// </summary>
    private async Task<string> Column(string table, string column, string where, params (string, object?)[] values) =>
        Convert.ToString(await app.Sql($"SELECT {column} FROM payroll.{table} WHERE {where}", values), CultureInfo.InvariantCulture)!;

    /// <summary>
    /// Saves a new row through the form, opens it again, then updates it; returns the row's id.
    /// </summary>
    private async Task<string> SaveAndUpdate(HttpClient admin, string action, string formId, string userid, string table,
        (string field, string value) save, string column, string saved, (string field, string value) update, string updated)
    {
        // The first save must succeed. Posting the same fields again for the same user must be
        // refused, so a second row is never created for the same period.
        var answer = await admin.Submit($"/Edit/{action}?userid={userid}", formId, save);
        Assert.True(answer.GetProperty("success").GetBoolean(), answer.ToString());
        Assert.False((await admin.Submit($"/Edit/{action}?userid={userid}", formId, save)).GetProperty("success").GetBoolean());
        // The user has only the one row, so selecting by userid gives the id that the rest of the
        // cycle edits.
        var id = await Column(table, "id", "userid = @u", ("@u", userid));
        Assert.Equal(saved, await Column(table, column, "id = @i", ("@i", id)));

        // Reopening with the id must show the saved value in the same field, which proves the form
        // is filled from the stored row.
        Assert.Equal(save.value, Get(Form(await admin.GetStringAsync($"/Edit/{action}?userid={userid}&id={id}"), formId), save.field));
        // The update posts to the URL carrying the id, so it changes that row instead of adding
        // one. Fields not named keep the values the reopened form shows.
        Assert.True((await admin.Submit($"/Edit/{action}?userid={userid}&id={id}", formId, update)).GetProperty("success").GetBoolean());
        Assert.Equal(updated, await Column(table, column, "id = @i", ("@i", id)));
        return id;
    }

    [Fact]
    public async Task RegularPayrollIsSavedWithItsRemittancesAndUpdated()
    {
        var charge = App.Unique("SC");
        var userid = await app.Employee("Permanent", charge, 27000);
        var admin = await app.Admin();
        var url = $"/Edit/RegularPayroll?userid={userid}&salaryCharge={charge}";
        // The page's form already holds the computed fields; only PERA and the HWMPC remittance
        // are set here. AbsentDays is added twice because the list is posted as repeated keys.
        var form = Form(await admin.GetStringAsync(url), "regular_payroll_form");
        Set(form, "PERA", "2000.5");
        Set(form, "HWMPC.Item", "500");
        Set(form, "HWMPC.NoPayment", "10");
        form.Add(new("AbsentDays", "2024-03-04"));
        form.Add(new("AbsentDays", "2024-03-05"));
        Assert.True((await admin.PostJson("/Edit/RegularPayroll", form)).GetProperty("success").GetBoolean());

        var id = await Column("regular_payroll", "id", "userid = @u", ("@u", userid));
        // The salary charge, PERA (stored to two places), the absent days joined by a comma, and
        // the month salary from the employee's 27000 are all checked on the one new row.
        Assert.Equal((charge, "2000.50", "2024-03-04,2024-03-05", "27000.00"), (await Column("regular_payroll", "salary_charge", "id = @i", ("@i", id)),
            await Column("regular_payroll", "pera", "id = @i", ("@i", id)), await Column("regular_payroll", "absent_days", "id = @i", ("@i", id)),
            await Column("regular_payroll", "month_salary", "id = @i", ("@i", id))));
        // The HWMPC item is not a payroll column. It is stored in regular_remittance, keyed by
        // payroll_id and remittance_type.
        Assert.Equal("500.00", await Column("regular_remittance", "amount", "payroll_id = @i AND remittance_type = 'HWMPC'", ("@i", id)));

        // On the reopened page the absent days appear as HTML-escaped JSON date strings, which is
        // what the page's script reads back.
        Assert.Contains("&quot;2024-03-05T00:00:00&quot;", await admin.GetStringAsync($"{url}&id={id}"));
        // Updating both PERA and the remittance amount shows that an edit rewrites the existing
        // remittance row instead of adding another one for HWMPC.
        var answer = await admin.Submit($"{url}&id={id}", "regular_payroll_form", ("PERA", "2500"), ("HWMPC.Item", "600"));
        Assert.True(answer.GetProperty("success").GetBoolean());
        Assert.Equal("2500.00", await Column("regular_payroll", "pera", "id = @i", ("@i", id)));
        Assert.Equal("600.00", await Column("regular_remittance", "amount", "payroll_id = @i AND remittance_type = 'HWMPC'", ("@i", id)));
    }

    [Fact]
    public async Task HazardOpensWithItsComputedPayThenSavesAndUpdates()
    {
        var userid = await app.Employee("Permanent", "MSD", 40000, "First|21-1");
        var admin = await app.Admin();
        // A new hazard form opens with the pay already computed. 9200 is 23% of the 40000 salary.
        Assert.Equal("9200", Get(Form(await admin.GetStringAsync($"/Edit/Hazard?userid={userid}"), "hazard_form"), "HazardPay"));
        // GlobeBill 120.5 is stored as digitel_billing 120.50. Adding SunBill 80 on update makes
        // 200.50, so the billing column holds the sum and the saved Globe amount survives the
        // update.
        await SaveAndUpdate(admin, "Hazard", "hazard_form", userid, "hazard_pay", ("GlobeBill", "120.5"), "digitel_billing", "120.50", ("SunBill", "80"), "200.50");
    }

    [Fact]
    public async Task LongevityTakesSixSalaries()
    {
        var userid = await app.Employee("Permanent", "MSD");
        var admin = await app.Admin();
        var form = Form(await admin.GetStringAsync($"/Edit/Longevity?userid={userid}"), "longevity_form");
        // The form holds exactly six salary inputs, named Salaries[0] to Salaries[5].
        Assert.Equal(6, form.Count(f => f.Key.EndsWith("].Salary")));
        // Salaries[5] maps to salary_6 and Salaries[0] to salary_1. After the update salary_6
        // still holds 30000, so the earlier value is kept.
        var id = await SaveAndUpdate(admin, "Longevity", "longevity_form", userid, "longevity", ("Salaries[5].Salary", "30000"), "salary_6", "30000.00",
            ("Salaries[0].Salary", "25000"), "30000.00");
        Assert.Equal("25000.00", await Column("longevity", "salary_1", "id = @i", ("@i", id)));
    }

    [Fact]
    public async Task SubsistenceClothingRataAndCommunicableAreSavedAndUpdated()
    {
        var userid = await app.Employee("Permanent", "MSD");
        // Gives the employee a cellphone and RATA entry. Without it the Rata form refuses, as the
        // outsider check at the end shows.
        await app.Sql("INSERT INTO payroll.employee_cellphone_rata (userid, cellphone, rata) VALUES (@u, 1, 1)", ("@u", userid));
        var admin = await app.Admin();
        // Changing NoDaysAbsent to 1 leaves subsistence_allowance at 1500.00 in the stored row.
        await SaveAndUpdate(admin, "Subsistence", "subsistence_form", userid, "subsistence", ("Subsistence", "1500"), "subsistence_allowance", "1500.00", ("NoDaysAbsent", "1"), "1500.00");
        await SaveAndUpdate(admin, "ClothingAllowance", "clothing_allowance_form", userid, "clothing_allowance", ("Allowance", "6000"), "allowance", "6000.00", ("Allowance", "6500"), "6500.00");
        await SaveAndUpdate(admin, "Rata", "rata_form", userid, "rata", ("RA", "5000"), "ra", "5000.00", ("RA", "5100"), "5100.00");
        // The month bill is stored as the month name text itself, not a number.
        await SaveAndUpdate(admin, "CommunicableAllowance", "communicable_allowance_form", userid, "communicable_allowance", ("MonthBill", "March"), "month_bill", "March", ("MonthBill", "April"), "April");

        var outsider = await app.Employee("Permanent", "MSD");
        // An employee with no cellphone and RATA entry gets a "has no RATA" page instead of the
        // form.
        Assert.Contains("has no RATA", await admin.GetStringAsync($"/Edit/Rata?userid={outsider}"));
    }

    [Fact]
    public async Task PayrollsAreGeneratedForEachTypeAndAnUnknownOneSaysSo()
    {
        var charge = App.Unique("SC");
        var userid = await app.Employee("Permanent", charge);
        // The same cellphone and RATA entry as above, set up before the rata and com_allow types
        // are generated.
        await app.Sql("INSERT INTO payroll.employee_cellphone_rata (userid, cellphone, rata) VALUES (@u, 1, 1)", ("@u", userid));
        var admin = await app.Admin();
        var month = App.Month();
        var form = Form(await admin.GetStringAsync($"/Edit/GeneratePayroll?salaryCharge={charge}"), "generate_payroll_form");
        Set(form, "month", month.Month.ToString());
        Set(form, "year", month.Year.ToString());
        // The same posted form is reused, changing only the payroll type. Each type must leave
        // exactly one row for this employee, month and year in its own table.
        foreach (var (type, table) in new[] { ("regular", "regular_payroll"), ("hazard", "hazard_pay"), ("longevity", "longevity"), ("subsistence", "subsistence"), ("rata", "rata"), ("com_allow", "communicable_allowance") })
        {
            Set(form, "payroll", type);
            var answer = await admin.PostJson("/Edit/GeneratePayroll", form);
            Assert.True(answer.GetProperty("success").GetBoolean(), type);
            Assert.Equal("1", await Column(table, "COUNT(*)", "userid = @u AND month = @m AND year = @y", ("@u", userid), ("@m", month.Month), ("@y", month.Year)));
        }
        // A type with no generator answers a "No payroll generated" message instead of failing the
        // request.
        Set(form, "payroll", "bonus");
        Assert.Equal("No payroll generated", (await admin.PostJson("/Edit/GeneratePayroll", form)).GetProperty("message").GetString());
    }

    [Fact]
    public async Task BonusesAreGeneratedAndEachEditAnswersTheNewNetAmount()
    {
        var userid = await app.Employee("Permanent", "MSD", 31000);
        var month = App.Month();
        // Bonuses are generated against an existing regular payroll row for the month, so one is
        // inserted first and its id kept.
        await app.Sql("INSERT INTO payroll.regular_payroll (userid, month, year) VALUES (@u, @m, @y)", ("@u", userid), ("@m", month.Month), ("@y", month.Year));
        var payrollId = await Column("regular_payroll", "id", "userid = @u", ("@u", userid));
        var admin = await app.Admin();
        var form = Form(await admin.GetStringAsync("/Edit/GenerateBonus"), "generate_bonus_form");
        Set(form, "month", month.Month.ToString());
        Set(form, "year", month.Year.ToString());
        // The bonus types are posted as repeated "types" keys.
        foreach (var type in new[] { "CNA", "SRI", "PEI", "mid_yr", "OCA" }) form.Add(new("types", type));
        Assert.Equal("ALL BONUS SAVED SUCCESSFULLY", (await admin.PostJson("/Edit/GenerateBonus", form)).GetProperty("message").GetString());
        // Adding phic_share and posting again fails as a whole, and the message names CNA, which
        // was already generated for the month.
        form.Add(new("types", "phic_share"));
        var again = await admin.PostJson("/Edit/GenerateBonus", form);
        Assert.False(again.GetProperty("success").GetBoolean());
        Assert.Contains("No Bonus generated for CNA.", again.GetProperty("message").GetString());

        var payroll = await admin.GetStringAsync($"/Edit/RegularPayroll?userid={userid}&id={payrollId}");
        // The regular payroll page links to each bonus's edit form as /Edit/{name}?id=n. The regex
        // takes that id from the page's HTML.
        string Id(string table) => System.Text.RegularExpressions.Regex.Match(payroll, $"/Edit/{table}\\?id=(\\d+)").Groups[1].Value;
        // Each bonus edit answers with the new net amount, formatted with thousands separators, in
        // the message property.
        Assert.Equal("30,000.00", (await admin.Submit($"/Edit/Cna?id={Id("Cna")}", "cna_form", ("CashGift", "5000"))).GetProperty("message").GetString());
        Assert.Equal("18,000.00", (await admin.Submit($"/Edit/Sri?id={Id("Sri")}", "sri_form", ("Amount", "18000"))).GetProperty("message").GetString());
        Assert.Equal("30,000.00", (await admin.Submit($"/Edit/MidYear?id={Id("MidYear")}", "midyear_form", ("HWMPC", "1000"))).GetProperty("message").GetString());
        Assert.Equal("4,899.88", (await admin.Submit($"/Edit/Bonus?id={Id("Bonus")}&type=pei", "bonus_form", ("Tax", "100.125"))).GetProperty("message").GetString());
        // A tax of 100.125 is stored in pei as 100.13.
        Assert.Equal("100.13", await Column("pei", "tax", "payroll_id = @i", ("@i", payrollId)));
    }

    [Fact]
    public async Task JobOrderPayrollHalvesAndTheJuneSecondHalfInTwoPeriods()
    {
        var charge = App.Unique("SC");
        var userid = await app.Employee("Job Order", charge, 18000);
        var admin = await app.Admin();
        var url = $"/Edit/JobOrderPayroll?userid={userid}&salaryCharge={charge}";
        var year = App.Month().Year.ToString();

        // The first half-month period, 1st to 15th, with a GSIS remittance item. Job-order rows
        // live in the payroll table.
        var first = await admin.Submit(url, "jo_create_payroll", ("Month", "3"), ("Year", year), ("StartDate", $"{year}-03-01"), ("EndDate", $"{year}-03-15"), ("GSIS.Item", "300"));
        Assert.True(first.GetProperty("success").GetBoolean(), first.ToString());
        var id = await Column("payroll", "id", "userid = @u", ("@u", userid));
        var opened = Form(await admin.GetStringAsync($"{url}&id={id}"), "jo_create_payroll");
        // Reopening shows the stored dates in yyyy-MM-dd, the GSIS item, and the employee's 18000
        // salary.
        Assert.Equal(($"{year}-03-01", $"{year}-03-15", "300", "18000"), (Get(opened, "StartDate"), Get(opened, "EndDate"), Get(opened, "GSIS.Item"), Get(opened, "Employee.Salary")));
        Assert.True((await admin.Submit($"{url}&id={id}", "jo_create_payroll", ("EWT", "150"))).GetProperty("success").GetBoolean());
        Assert.Equal("150.00", await Column("payroll", "ewt", "id = @i", ("@i", id)));

        // Range "true" with dates for the 16th to 31st saves a second-half period.
        var second = await admin.Submit(url, "jo_create_payroll", ("Month", "3"), ("Year", year), ("Range", "true"), ("StartDate", $"{year}-03-16"), ("EndDate", $"{year}-03-31"));
        Assert.True(second.GetProperty("success").GetBoolean());
        // The reopened second-half form contains "checked", matching the Range flag it was saved
        // with.
        Assert.Contains("checked", await admin.GetStringAsync($"{url}&id={await Column("payroll", "id", "userid = @u AND start_date = @s", ("@u", userid), ("@s", $"{year}-03-16"))}"));

        // For June with Range set and no dates, the answer is an array of two results. Two rows
        // are saved, the 16th–23rd and the 24th–30th, which the GROUP_CONCAT checks in start-date
        // order.
        var june = await admin.Submit(url, "jo_create_payroll", ("Month", "6"), ("Year", year), ("Range", "true"));
        Assert.Equal(2, june.GetArrayLength());
        Assert.Equal($"{year}-06-16 {year}-06-23,{year}-06-24 {year}-06-30",
            await Column("payroll", "GROUP_CONCAT(CONCAT(start_date, ' ', end_date) ORDER BY start_date)", "userid = @u AND MONTH(start_date) = 6", ("@u", userid)));
    }

    [Fact]
    public async Task AJobOrderPayrollIsGeneratedForAHalfMonth()
    {
        var charge = App.Unique("SC");
        var userid = await app.Employee("Job Order", charge, 18000, disbursement: "CASH");
        var admin = await app.Admin();
        var month = new DateTime(App.Month().Year, 3, 1);
        // Generating for CASH disbursement with range "true" makes the second half of March.
        var answer = await admin.Submit($"/Edit/GenerateJoPayroll?type=CASH&salaryCharge={charge}", "generate_jo_payroll_form",
            ("month", month.Month.ToString()), ("year", month.Year.ToString()), ("range", "true"));
        Assert.True(answer.GetProperty("success").GetBoolean());
        Assert.Contains("Second Half", answer.GetProperty("message").GetString());
        // The new row starts 15 days after the 1st, which is 16 March.
        Assert.Equal(month.AddDays(15).ToString("yyyy-MM-dd"), await Column("payroll", "DATE_FORMAT(start_date, '%Y-%m-%d')", "userid = @u", ("@u", userid)));
    }

    [Fact]
    public async Task ARemittanceLineIsDeleted()
    {
        var userid = await app.Employee("Permanent", "MSD");
        // The remittance is inserted under payroll_id -1 so that MAX(id) for that payroll_id picks
        // out this row.
        await app.Sql("INSERT INTO payroll.regular_remittance (payroll_id, remittance_type, no_payment, no_paid, amount) VALUES (-1, 'HWMPC', 1, 1, 1)");
        var id = await app.Sql("SELECT MAX(id) FROM payroll.regular_remittance WHERE payroll_id = -1");
        var admin = await app.Admin();
        // jobStatus "regular" selects the regular_remittance table for the delete.
        var answer = await admin.PostJson("/Edit/DeleteRemittance", new Dictionary<string, string> { ["id"] = id!.ToString()!, ["jobStatus"] = "regular" });
        Assert.Equal("Remittance deleted", answer.GetProperty("message").GetString());
        // After the delete the SELECT finds no row, so app.Sql returns null.
        Assert.Null(await app.Sql("SELECT id FROM payroll.regular_remittance WHERE id = @i", ("@i", id)));
    }

    [Fact]
    public async Task SalaryIsUpdatedFromAKnownGradeOnly()
    {
        var userid = await app.Employee("Permanent", "MSD", 20000);
        var grade = App.Unique("g");
        // A salary grade unique to this test, with one step at 28000 under tranche 2.
        await app.Sql("INSERT INTO pis.salary_grade (salary_tranche, salary_grade, salary_step, salary_amount) VALUES ('2', @g, '1', 28000)", ("@g", grade));
        var admin = await app.Admin();
        var known = await admin.Submit($"/Edit/UpdateSalary?userid={userid}", "update_salary_form", ("salaryTranche", "2"), ("salaryGrade", grade), ("salaryStep", "1"));
        // A known tranche, grade and step answer success with the amount, and the employee's
        // monthly_salary in pis.work_experience is set to it.
        Assert.Equal((true, 28000d), (known.GetProperty("success").GetBoolean(), known.GetProperty("salary").GetDouble()));
        Assert.Equal("28000.00", Convert.ToString(await app.Sql("SELECT monthly_salary FROM pis.work_experience WHERE userid = @u", ("@u", userid)), CultureInfo.InvariantCulture));

        // Step 9 has no row for this grade, so the update fails with "Update failed".
        var unknown = await admin.Submit($"/Edit/UpdateSalary?userid={userid}", "update_salary_form", ("salaryTranche", "2"), ("salaryGrade", grade), ("salaryStep", "9"));
        Assert.Equal("Update failed", unknown.GetProperty("message").GetString());
    }

    [Fact]
    public async Task WorkingDaysOfAMonthAndTheJobOrderScriptThatReadsThem()
    {
        var admin = await app.Admin();
        // Working days are answered as JSON with a single wd property: 23 for May 2999.
        Assert.Equal("{\"wd\":23}", await admin.GetStringAsync("/Edit/WorkingDays?month=5&year=2999"));
        var script = await admin.GetStringAsync("/Edit/JobOrderPayrollJs");
        // The job-order script reads output.wd from that answer and loads the bootstrap-switch
        // plugin.
        Assert.Contains("output.wd", script);
        Assert.Contains("/plugins/bootstrap-switch/js/bootstrap-switch.js", script);
    }
}
