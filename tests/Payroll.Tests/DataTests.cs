/*
 * Runs against the real database through the shared App fixture. Each test makes its own
 * employees, with names from App.Unique, so tests that share tables do not see each other's rows.
 * Most tests follow one cycle: load a draft whose Id is 0, save it, check that a second save for
 * the same period is refused, find the new row through ComputablesList, reload it by id, update
 * it, and reload it again. In that list, options 0 to 6 are used here for regular payroll, hazard,
 * longevity, subsistence, clothing, RATA and communicable allowance. app.Sql seeds rows the data
 * layer does not write, and reads back columns the models do not expose.
 */
using Microsoft.Extensions.DependencyInjection;
using Payroll.Models;
using Payroll.Models.EmployeeModels;
using Payroll.Models.JobOrderComputationModels;
using Payroll.Models.RegularComputationModels;
using Payroll.Services;
using Convert = Extensions.Convert;

namespace Payroll.Tests;

/// <summary>
/// Every data job of the web app through DbContext, as the app creates it, on the test MariaDB.
/// </summary>
[Collection("app")]
public class DataTests(App app)
{
    /// <summary>
    /// xUnit builds a new instance of the class for each test, so each test gets its own context
    /// from app.Db().
    /// </summary>
    private readonly IDbContext db = app.Db();

    /// <summary>
    /// Convert here is Extensions.Convert, through the alias above, not System.Convert. It turns
    /// the single value the query returns into an int.
    /// </summary>
    private async Task<int> Id(string sql, params (string, object?)[] values) => Convert.ToInt(await app.Sql(sql, values));

    /// <summary>Saves the employee's new regular payroll for the month; returns its id.</summary>
    private async Task<int> SavePayroll(string userid, DateTime month)
    {
        // Loading without an id gives a new draft for the employee. The draft gets the requested
        // month and year before it is saved.
        var payroll = await db.RegularPayroll(userid);
        (payroll.Month, payroll.Year) = (month.Month, month.Year);
        await db.SaveRegularPayrollAsync(payroll);
        // Assert.Single fails if the employee already has a regular payroll, so call this only on
        // a new employee.
        return Assert.Single(await db.ComputablesList(userid, 0)).Id;
    }

    [Fact]
    public async Task SignInChecksTheBcryptHashOfTheUser()
    {
        // The BCrypt hash of "secret" is stored as the password, so sign-in works only if the
        // service checks the hash rather than comparing text.
        var username = App.Unique("u");
        var userid = await app.Employee("Permanent", "MSD");
        await app.Sql("INSERT INTO dohdtr.users (userid, username, password, fname, lname) VALUES (@i, @u, @p, 'Ana', 'Cruz')",
            ("@i", userid), ("@u", username), ("@p", BCrypt.Net.BCrypt.HashPassword("secret")));
        // The service is resolved from a new scope, the way a request would get it, not taken from
        // the test's context.
        var users = app.Services.CreateScope().ServiceProvider.GetRequiredService<IUserService>();

        var user = await db.GetUserByUsernameAsync(username);
        // "MSD" is given to app.Employee, and the user's division comes back with the description
        // Management Support Division.
        Assert.Equal((userid, "Permanent", "Management Support Division"), (user.UserId, user.JobStatus, user.Division.Description));
        Assert.Equal(userid, (await users.ValidateUserCredentialsAsync(username, "secret"))!.UserId);
        // A wrong password, an unknown username and an empty password all give null rather than
        // throwing.
        Assert.Null(await users.ValidateUserCredentialsAsync(username, "wrong"));
        Assert.Null(await users.ValidateUserCredentialsAsync(App.Unique("nobody"), "secret"));
        Assert.Null(await users.ValidateUserCredentialsAsync(username, ""));
    }

    [Fact]
    public async Task EmployeesAreListedBySalaryChargeAndNoSalaryChargeMeansNone()
    {
        // A charge unique to this test makes the Single checks below count only the employees made
        // here.
        var charge = App.Unique("SC");
        var regular = await app.Employee("Permanent", charge, 25000);
        // A null charge and an empty charge both come back under the label "No Salary Charge", for
        // regular and Job Order staff alike.
        var noCharge = await app.Employee("Permanent", null);
        var emptyCharge = await app.Employee("Permanent", "");
        var emptyJobOrder = await app.Employee("Job Order", "", disbursement: "CASH");
        var jobOrder = await app.Employee("Job Order", charge, disbursement: "CASH");
        // This ATM employee shares the charge but is left out of the CASH lists, so the CASH query
        // below still finds exactly one.
        await app.Employee("Job Order", charge, disbursement: "ATM");

        var regulars = (await db.GetRegularEmployeesBySalaryCharge(charge))!.ToList();
        Assert.Equal(regular, Assert.Single(regulars).UserId);
        Assert.Equal(25000, regulars[0].Salary);
        Assert.Contains(charge, await db.GetRegularSalaryCharge());
        Assert.Contains(noCharge, (await db.GetRegularEmployeesBySalaryCharge("No Salary Charge"))!.Select(e => e.UserId));
        Assert.Contains(emptyCharge, (await db.GetRegularEmployeesBySalaryCharge("No Salary Charge"))!.Select(e => e.UserId));
        Assert.Contains(emptyJobOrder, (await db.GetJobOrderEmployeesByDisbursement("CASH", "No Salary Charge")).Select(e => e.UserId));
        // Generating the CASH first half for "No Salary Charge" includes the Job Order employee
        // whose charge is empty.
        Assert.Contains(emptyJobOrder, (await ((DbContext)db).GetJoPayrollsBySalaryCharge("CASH", "No Salary Charge", false, App.Month())).Select(p => p.Employee.UserId));

        Assert.Equal(jobOrder, Assert.Single(await db.GetJobOrderEmployeesByDisbursement("CASH", charge)).UserId);
        Assert.Contains(charge, await db.GetJobOrderSalaryCharges("CASH"));
    }

    [Fact]
    public async Task RegularPayrollDraftSaveReloadAndUpdate()
    {
        var userid = await app.Employee("Permanent", "MSD", 27000);
        var draft = await db.RegularPayroll(userid);
        // A new draft has Id 0, the current month, and the salary given to app.Employee.
        Assert.Equal((0, DateTime.Now.Month, 27000d), (draft.Id, draft.Month, draft.Employee.Salary));

        draft.PERA = 2000;
        draft.Phic = 675;
        draft.MinutesLate = 10;
        draft.AbsentDays = new List<DateTime> { new(2024, 3, 4) };
        draft.HWMPC.Item = 500;
        draft.HWMPC.NoPayment = 10;
        draft.HWMPC.NoPaid = 1;
        draft.SIMC.Item = 50;
        draft.Remarks = "it's saved";
        Assert.True((await db.SaveRegularPayrollAsync(draft)).Item1);
        // The draft is unchanged, so the second save is for the same month and is refused with
        // Item1 false.
        Assert.False((await db.SaveRegularPayrollAsync(draft)).Item1);

        var id = Assert.Single(await db.ComputablesList(userid, 0)).Id;
        var saved = await db.RegularPayroll(userid, id);
        Assert.Equal((2000d, 675d, 10, "it's saved"), (saved.PERA, saved.Phic, saved.MinutesLate, saved.Remarks));
        // The absent days and the HWMPC installment fields are saved and read back as they were
        // set.
        Assert.Equal(draft.AbsentDays, saved.AbsentDays);
        Assert.Equal((500d, 10, 1), (saved.HWMPC.Item, saved.HWMPC.NoPayment, saved.HWMPC.NoPaid));

        saved.PERA = 2500;
        saved.HWMPC.Item = 600;
        saved.DBP.Item = 100;
        // SIMC is set to 0 and reads back as 0 after the update, so zeroing an item takes effect
        // rather than being skipped.
        saved.SIMC.Item = 0;
        Assert.True((await db.UpdateRegularPayrollAsync(saved)).Item1);
        var updated = await db.RegularPayroll(userid, id);
        Assert.Equal((2500d, 600d, 100d, 0d), (updated.PERA, updated.HWMPC.Item, updated.DBP.Item, updated.SIMC.Item));

        // The next draft starts from the latest saved payroll: PERA 2500 carries over, and
        // HWMPC.NoPaid goes from 1 to 2 because one more installment falls in the new month.
        var next = await db.RegularPayroll(userid);
        Assert.Equal((0, 2, 2500d), (next.Id, next.HWMPC.NoPaid, next.PERA));
    }

    [Fact]
    public async Task HazardNewEntryComputesPayFromSalaryAndGrade()
    {
        var userid = await app.Employee("Permanent", "MSD", 40000, "First|20-1");
        var hazard = await db.Hazard(userid);
        // For a new entry, a salary of 40000 at grade 20 gives a HazardPay of 9600, which is 24%
        // of the salary.
        Assert.Equal((0, 9600d), (hazard.Id, hazard.HazardPay));

        hazard.GlobeBill = 100;
        hazard.SunBill = 50;
        Assert.True((await db.SaveHazardAsync(hazard)).Item1);
        Assert.False((await db.SaveHazardAsync(hazard)).Item1);
        var id = Assert.Single(await db.ComputablesList(userid, 1)).Id;
        // The two bill fields, 100 and 50, are saved together as digitel_billing = 150, and
        // DigitelBilling() gives the same 150 after a reload.
        Assert.Equal(150d, Convert.ToDouble(await app.Sql("SELECT digitel_billing FROM payroll.hazard_pay WHERE id = @i", ("@i", id))));

        var saved = await db.Hazard(userid, id);
        saved.Mortuary = 30;
        saved.Remarks = "late";
        Assert.True((await db.UpdateHazardAsync(saved)).Item1);
        Assert.Equal((30d, "late", 150d), ((await db.Hazard(userid, id)).Mortuary, (await db.Hazard(userid, id)).Remarks, (await db.Hazard(userid, id)).DigitelBilling()));
    }

    [Fact]
    public async Task LongevityKeepsSixSalaries()
    {
        var userid = await app.Employee("Permanent", "MSD");
        var longevity = await db.Longevity(userid);
        // A new longevity entry always comes with six salary rows to fill.
        Assert.Equal(6, longevity.Salaries.Count);
        for (int i = 0; i < 6; i++) longevity.Salaries[i].Salary = 10000 * (i + 1);
        Assert.True((await db.SaveLongevityAsync(longevity)).Item1);
        Assert.False((await db.SaveLongevityAsync(longevity)).Item1);

        var id = Assert.Single(await db.ComputablesList(userid, 2)).Id;
        var saved = await db.Longevity(userid, id);
        // The salaries 10000 through 60000 add up to 210000, and TotalLPMO is 5% of that: 10500.
        Assert.Equal(10500, saved.TotalLPMO);
        saved.Salaries[5].Salary = 0;
        saved.Disallowance = 50;
        Assert.True((await db.UpdateLongevityAsync(saved)).Item1);
        // Zeroing the last salary removes 5% of 60000, which is 3000, and the disallowance of 50
        // is taken off as well, so NetPay is 7450.
        Assert.Equal(10500 - 3000 - 50, (await db.Longevity(userid, id)).NetPay);
    }

    [Fact]
    public async Task SubsistenceClothingAndCommunicableSaveOncePerMonthAndUpdate()
    {
        var userid = await app.Employee("Permanent", "MSD");
        // The RATA row is needed only for the communicable allowance part below; without it
        // CommunicableAllowance gives null.
        await app.Sql("INSERT INTO payroll.employee_cellphone_rata (userid, cellphone, rata) VALUES (@u, 1, 1)", ("@u", userid));

        var subsistence = await db.Subsistence(userid);
        (subsistence.Subsistence, subsistence.Laundry, subsistence.NoDaysAbsent) = (1500, 150, 2);
        Assert.True((await db.SaveSubsistenceAsync(subsistence)).Item1);
        Assert.False((await db.SaveSubsistenceAsync(subsistence)).Item1);
        var subsistenceId = Assert.Single(await db.ComputablesList(userid, 3)).Id;
        // The absence deduction is worked out on save and stored in the absences column, not taken
        // from the model.
        Assert.Equal(113.64, Convert.ToDouble(await app.Sql("SELECT absences FROM payroll.subsistence WHERE id = @i", ("@i", subsistenceId))));
        subsistence = await db.Subsistence(userid, subsistenceId);
        subsistence.Wfh = 3;
        Assert.True((await db.UpdateSubsistenceAsync(subsistence)).Item1);
        Assert.Equal(3, (await db.Subsistence(userid, subsistenceId)).Wfh);

        var clothing = await db.ClothingAllowance(userid);
        (clothing.Allowance, clothing.CFI) = (6000, 250.5);
        Assert.True((await db.SaveClothingAllowanceAsync(clothing)).Item1);
        Assert.False((await db.SaveClothingAllowanceAsync(clothing)).Item1);
        var clothingId = Assert.Single(await db.ComputablesList(userid, 4)).Id;
        clothing = await db.ClothingAllowance(userid, clothingId);
        clothing.HWMPCLoan = 500;
        Assert.True((await db.UpdateClothingAllowanceAsync(clothing)).Item1);
        // NetAllowance is 6000 less the CFI of 250.5 and the loan of 500, which gives 5249.5.
        Assert.Equal(5249.5, (await db.ClothingAllowance(userid, clothingId)).NetAllowance());

        var communicable = (await db.CommunicableAllowance(userid))!;
        (communicable.Amount, communicable.MonthBillAmount, communicable.MonthBill) = (1500, 899.5, "March");
        Assert.True((await db.SaveCommunicableAllowanceAsync(communicable)).Item1);
        Assert.False((await db.SaveCommunicableAllowanceAsync(communicable)).Item1);
        var communicableId = Assert.Single(await db.ComputablesList(userid, 6)).Id;
        communicable = (await db.CommunicableAllowance(userid, communicableId))!;
        communicable.MonthBillAmount = 500;
        Assert.True((await db.UpdateCommunicableAllowanceAsync(communicable)).Item1);
        var reloaded = (await db.CommunicableAllowance(userid, communicableId))!;
        // The net is 1500 less the month's bill of 500, which gives 1000. The bill month is kept
        // through the update.
        Assert.Equal((1000d, "March"), (reloaded.NetAmount, reloaded.MonthBill));
    }

    [Fact]
    public async Task RataIsOnlyForStaffWithCellphoneRata()
    {
        var outsider = await app.Employee("Permanent", "MSD");
        // Without a row in employee_cellphone_rata, both RATA and communicable allowance give null
        // instead of a draft.
        Assert.Null(await db.Rata(outsider));
        Assert.Null(await db.CommunicableAllowance(outsider));

        var userid = await app.Employee("Permanent", "MSD");
        await app.Sql("INSERT INTO payroll.employee_cellphone_rata (userid, cellphone, rata) VALUES (@u, 1, 1)", ("@u", userid));
        var rata = (await db.Rata(userid))!;
        (rata.RA, rata.TA) = (5000, 5000);
        Assert.True((await db.SaveRataAsync(rata)).Item1);
        Assert.False((await db.SaveRataAsync(rata)).Item1);
        var id = Assert.Single(await db.ComputablesList(userid, 5)).Id;
        rata = (await db.Rata(userid, id))!;
        rata.Deductions = 1000;
        Assert.True((await db.UpdateRataAsync(rata)).Item1);
        // Total is RA plus TA less deductions: 5000 + 5000 − 1000 = 9000.
        Assert.Equal(9000, (await db.Rata(userid, id))!.Total);
    }

    [Fact]
    public async Task AComputationIsDeletedFromItsTable()
    {
        var userid = await app.Employee("Permanent", "MSD");
        var clothing = await db.ClothingAllowance(userid);
        await db.SaveClothingAllowanceAsync(clothing);
        var id = Assert.Single(await db.ComputablesList(userid, 4)).Id;
        Assert.True(await db.DeleteComputable(id, "clothing_allowance"));
        Assert.Empty(await db.ComputablesList(userid, 4));
        // DeleteComputable takes the table name from the caller. An unknown table gives false
        // instead of throwing.
        Assert.False(await db.DeleteComputable(id, "no_such_table"));
    }

    [Fact]
    public async Task PayrollsOfAMonthAreGeneratedFromEachEmployeesLatest()
    {
        var charge = App.Unique("SC");
        // A unique charge, together with the RATA row added next, lets every generator below find
        // this employee.
        var userid = await app.Employee("Permanent", charge, 30000, "First|11-1");
        await app.Sql("INSERT INTO payroll.employee_cellphone_rata (userid, cellphone, rata) VALUES (@u, 1, 1)", ("@u", userid));
        var month = App.Month();
        var latest = await db.RegularPayroll(userid);
        latest.PERA = 2000;
        latest.GSIS_MPL.Item = 1000;
        latest.GSIS_MPL.NoPayment = 3;
        latest.CFI.Item = 100;
        latest.CFI.NoPayment = 3;
        await db.SaveRegularPayrollAsync(latest);
        var rata = (await db.Rata(userid))!;
        rata.RA = 4000;
        await db.SaveRataAsync(rata);

        // Each generator copies the latest saved entry of every matching employee into the given
        // month. RATA and communicable generation take only the month.
        Assert.True(await db.GenerateRegularPayrollBySalaryCharge(charge, month));
        Assert.True(await db.GenerateHazardPayrollBySalaryCharge(charge, month));
        Assert.True(await db.GenerateLongevityPayrollBySalaryCharge(charge, month));
        Assert.True(await db.GenerateSubsistencePayrollBySalaryCharge(charge, month));
        Assert.True(await db.GenerateRataPayrollBySalaryCharge(month));
        Assert.True(await db.GenerateCommunicablePayrollBySalaryCharge(month));
        // A charge that no employee has generates nothing and gives false.
        Assert.False(await db.GenerateRegularPayrollBySalaryCharge(App.Unique("none"), month));

        // Clothing allowance (option 4) has no generator here, so it is not checked.
        foreach (var option in new[] { 0, 1, 2, 3, 5, 6 })
            Assert.Contains(await db.ComputablesList(userid, option), c => c.Month == month.Month && c.Year == month.Year);
        var generated = Assert.Single(await db.GetSavedRegularPayrollBySalaryCharge(charge, month));
        // The generated payroll carries PERA and the loan amount over from the latest payroll, and
        // counts one installment as paid.
        Assert.Equal((2000d, 1000d, 1), (generated.PERA, generated.GSIS_MPL.Item, generated.GSIS_MPL.NoPaid));
        Assert.Equal(1, Assert.Single(await ((DbContext)db).GetPayrollsBySalaryCharge(charge, month)).CFI.NoPaid);
        var ratas = await db.ComputablesList(userid, 5);
        Assert.Equal(4000d, (await db.Rata(userid, ratas.Single(r => r.Year == month.Year).Id))!.RA);
    }

    [Fact]
    public async Task BonusesAreGeneratedOncePerPayrollOfTheMonth()
    {
        var userid = await app.Employee("Permanent", "MSD", 31000);
        var month = App.Month();
        var payrollId = await SavePayroll(userid, month);

        foreach (var type in new[] { "CNA", "SRI", "PEI", "mid_yr", "OCA" })
        {
            // Each bonus attaches to the month's regular payroll only once: the first run touches
            // one row, and a repeat touches none.
            Assert.Equal(1, (await db.GenerateBonus(type, month)).RowsAffected);
            Assert.Equal(0, (await db.GenerateBonus(type, month)).RowsAffected);
        }

        var saved = await db.RegularPayroll(userid, payrollId);
        // For a salary of 31000 the bonuses come out at 25000, 20000 and 5000, the mid-year bonus
        // equals the salary, and OCA starts at 0.
        Assert.Equal(25000, saved.CNAModel.Amount);
        Assert.Equal(20000, saved.SRIModel.Amount);
        Assert.Equal(5000, saved.PEIModel.Amount);
        Assert.Equal(31000, saved.MidYearBonus.Amount);
        Assert.Equal(0, saved.OCAModel.Amount);
    }

    [Fact]
    public async Task EachBonusIsReadAndUpdated()
    {
        var userid = await app.Employee("Permanent", "MSD", 31000);
        var month = App.Month();
        var payrollId = await SavePayroll(userid, month);
        foreach (var type in new[] { "CNA", "SRI", "PEI", "mid_yr", "OCA" }) await db.GenerateBonus(type, month);
        var saved = await db.RegularPayroll(userid, payrollId);

        var cna = await db.GetCNAAsync(saved.CNAModel.Id);
        (cna.CashGift, cna.CFI, cna.Remarks) = (5000, 1200.25, "ok");
        Assert.True((await db.UpdateCNAAsync(cna)).Successful);
        // The cash gift is added and the CFI subtracted: 25000 + 5000 − 1200.25 = 28799.75.
        Assert.Equal(28799.75, (await db.GetCNAAsync(cna.Id)).NetAmount());

        var sri = await db.GetSRIAsync(saved.SRIModel.Id);
        sri.Amount = 18000;
        Assert.True((await db.UpdateSRIAsync(sri)).Successful);
        // With no deductions set, the SRI net is the amount itself.
        Assert.Equal(18000, (await db.GetSRIAsync(sri.Id)).NetAmount());

        var midYear = await db.GetMidYearAsync(saved.MidYearBonus.Id);
        (midYear.HWMPC, midYear.CFI) = (1000, 500);
        Assert.True((await db.UpdateMidYearAsync(midYear)).Successful);
        // 31000 less HWMPC 1000 and CFI 500 gives a net of 29500.
        Assert.Equal(29500, (await db.GetMidYearAsync(midYear.Id)).NetAmount());

        var pei = await db.GetBonusAsync(saved.PEIModel.Id, "pei");
        pei.Tax = 100.125;
        Assert.True((await db.UpdateBonusAsync(pei)).Successful);
        // 5000 less a tax of 100.125 reads back as 4899.87, so the net keeps two decimals.
        Assert.Equal(4899.87, (await db.GetBonusAsync(pei.Id, "pei")).NetAmount());

        var oca = await db.GetBonusAsync(saved.OCAModel.Id, "oca");
        (oca.Amount, oca.Differential) = (3000, 250);
        Assert.True((await db.UpdateBonusAsync(oca)).Successful);
        // For OCA, the differential is added to the amount: 3000 + 250 = 3250.
        Assert.Equal(3250, (await db.GetBonusAsync(oca.Id, "oca")).NetAmount());
    }

    [Fact]
    public async Task JobOrderPayrollHalvesAreSavedReloadedAndUpdated()
    {
        var userid = await app.Employee("Job Order", "MSD", 18000);
        var draft = await db.JobOrderPayroll(userid);
        Assert.Equal((0, 18000d), (draft.Id, draft.Employee.Salary));

        var month = App.Month();
        // The first half runs from the 1st to the 15th of the month. The absent day and the GSIS
        // item go with the draft into both saves.
        draft.StartDate = month;
        draft.EndDate = month.AddDays(14);
        draft.AbsentDays = new List<DateTime> { month.AddDays(2) };
        draft.GSIS.Item = 300;
        Assert.True((await db.SaveJobOrderPayrollAsync(draft)).isSuccess);
        // The same start date again is refused. The draft then moves to the 16th through the
        // month's last day and saves as a second period.
        Assert.False((await db.SaveJobOrderPayrollAsync(draft)).isSuccess);
        draft.StartDate = month.AddDays(15);
        draft.EndDate = month.AddMonths(1).AddDays(-1);
        Assert.True((await db.SaveJobOrderPayrollAsync(draft)).isSuccess);

        var periods = (await db.JoComputablesList(userid)).OrderBy(p => p.StartDate).ToList();
        // Range is false for the first half of a month and true for the second.
        Assert.Equal(new[] { false, true }, periods.Select(p => p.Range));
        var second = await db.JobOrderPayroll(userid, periods[1].Id);
        Assert.True(second.Range);
        Assert.Equal((month.AddDays(15), 300d), (second.StartDate, second.GSIS.Item));
        Assert.Equal(draft.AbsentDays, second.AbsentDays);
        // The filter on Lname equal to the userid keeps only this employee's rows. Each half has
        // its own GSIS remittance of 300.
        var gsis = (await ((DbContext)db).GetJoRemittanceByDateAsync(month, "GSIS")).Where(r => r.Employee.Lname == userid);
        Assert.Equal(new[] { 300d, 300d }, gsis.Select(r => r.Amount));

        second.EWT = 150;
        second.SSS.Item = 400;
        second.GSIS.Item = 0;
        Assert.True((await db.UpdateJobOrderPayrollAsync(second)).isSuccess);
        var updated = await db.JobOrderPayroll(userid, periods[1].Id);
        Assert.Equal((150d, 400d, 0d), (updated.EWT, updated.SSS.Item, updated.GSIS.Item));
    }

    [Fact]
    public async Task JobOrderPayrollIsGeneratedForAHalfMonth()
    {
        var charge = App.Unique("SC");
        var userid = await app.Employee("Job Order", charge, 18000, disbursement: "CASH");
        // February's first and second halves are generated, then June's second half. A charge no
        // one has gives false.
        var month = new DateTime(App.Month().Year, 2, 1);
        var june = month.AddMonths(4);
        Assert.True(await db.GenerateJoPayrollBySalaryCharge("CASH", charge, false, month));
        Assert.True(await db.GenerateJoPayrollBySalaryCharge("CASH", charge, true, month));
        Assert.True(await db.GenerateJoPayrollBySalaryCharge("CASH", charge, true, june));
        Assert.False(await db.GenerateJoPayrollBySalaryCharge("CASH", App.Unique("none"), false, month));

        var periods = (await db.JoComputablesList(userid)).OrderBy(p => p.StartDate).ToList();
        // February's halves start on the 1st and the 16th. June's second half comes out as two
        // periods, starting on the 16th and the 24th, and the later one ends on the 30th.
        Assert.Equal(new[] { month, month.AddDays(15), june.AddDays(15), june.AddDays(23) }, periods.Select(p => p.StartDate));
        Assert.Equal(june.AddDays(29), periods[3].EndDate);
        var first = await db.JobOrderPayroll(userid, periods[0].Id);
        // A generated period takes the salary, and the working-day count that WorkingDays gives
        // for its month.
        Assert.Equal((18000d, db.WorkingDays(month)), (first.Employee.Salary, first.WorkingDays));
    }

    [Fact]
    public async Task ARemittanceLineIsDeleted()
    {
        var regular = await app.Employee("Permanent", "MSD");
        var payroll = await db.RegularPayroll(regular);
        payroll.SIMC.Item = 200;
        await db.SaveRegularPayrollAsync(payroll);
        // Saving a regular payroll with a nonzero SIMC item writes a remittance line, found here
        // through the payroll's userid.
        var id = await Id("SELECT r.id FROM payroll.regular_remittance r JOIN payroll.regular_payroll p ON p.id = r.payroll_id WHERE p.userid = @u", ("@u", regular));
        Assert.True(await db.DeleteRemittance(id, "regular"));
        Assert.Null(await app.Sql("SELECT id FROM payroll.regular_remittance WHERE id = @i", ("@i", id)));

        var jobOrder = await app.Employee("Job Order", "MSD");
        var jo = await db.JobOrderPayroll(jobOrder);
        (jo.StartDate, jo.EndDate, jo.PHIC.Item) = (App.Month(), App.Month(), 450);
        await db.SaveJobOrderPayrollAsync(jo);
        var joId = await Id("SELECT r.id FROM payroll.joborder_remittance r JOIN payroll.payroll p ON p.id = r.payroll_id WHERE p.userid = @u", ("@u", jobOrder));
        // The second argument picks the table: "regular" for regular_remittance and "jo" for
        // joborder_remittance.
        Assert.True(await db.DeleteRemittance(joId, "jo"));
        Assert.Null(await app.Sql("SELECT id FROM payroll.joborder_remittance WHERE id = @i", ("@i", joId)));
    }

    [Fact]
    public async Task SalaryComesFromTrancheGradeAndStep()
    {
        var grade = App.Unique("g");
        await app.Sql("INSERT INTO pis.salary_grade (salary_tranche, salary_grade, salary_step, salary_amount) VALUES ('1', @g, '2', 31500.50)", ("@g", grade));
        Assert.Equal(31500.50, await db.GetSalary("1", grade, "2"));
        // A tranche, grade and step with no matching row give a salary of 0.
        Assert.Equal(0, await db.GetSalary("1", grade, "3"));

        var userid = await app.Employee("Permanent", "MSD", 20000);
        // The salary, tranche, grade and step are stored together. Grade() and Step() parse them
        // back to the numbers 15 and 2.
        await db.UpdateEmployeeSalary(31500.50, userid, "1", "15", "2");
        var employee = (await db.Hazard(userid)).Employee;
        Assert.Equal((31500.50, 15, 2), (employee.Salary, employee.Grade(), employee.Step()));
    }

    [Fact]
    public async Task WorkingDaysAreTheWeekdaysLessHolidays()
    {
        // A random May in a far-off year keeps calendar rows from other runs out of the month, so
        // the first count is weekdays only.
        var month = new DateTime(2400 + Random.Shared.Next(500), 5, 1);
        var weekdays = Enumerable.Range(0, DateTime.DaysInMonth(month.Year, 5)).Select(d => month.AddDays(d))
            .Count(d => d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday);
        Assert.Equal(weekdays, db.WorkingDays(month));
        // Two entries cover the same three days. Only the one with an empty route_no is counted as
        // a holiday, so the working days drop by 2.
        await app.Sql("INSERT INTO lorvarix.calendar (title, start, end, route_no) VALUES ('Holiday', @s, @e, ''), ('Trip', @s, @e, 'R-1')",
            ("@s", month.AddDays(9)), ("@e", month.AddDays(11)));
        Assert.Equal(weekdays - 2, db.WorkingDays(month));
    }

    [Fact]
    public async Task PayslipDatesAreEnabledAndDisabledForEachKindOfStaff()
    {
        var regular = await app.Employee("Permanent", "MSD");
        var month = App.Month();
        await SavePayroll(regular, month);

        // A saved regular payroll month starts disabled, and the employee sees no enabled payslips
        // until it is enabled for Permanent staff.
        Assert.False((await db.GetPayrollDates("Permanent")).Single(d => d.Date == month).Enabled);
        Assert.Empty(await db.GetPayrollEnabledByUserid(regular));
        Assert.True(await db.SetEnabledDate(new EnableViewModel { Date = month, Enabled = true, JobStatus = "Permanent" }));
        Assert.True((await db.GetPayrollDates("Permanent")).Single(d => d.Date == month).Enabled);
        Assert.Equal(month.Month, Assert.Single(await db.GetPayrollEnabledByUserid(regular)).Month);
        // Disabling the month hides the payslip from the employee again.
        Assert.True(await db.DisableDate(new EnableViewModel { Date = month, JobStatus = "Permanent" }));
        Assert.Empty(await db.GetPayrollEnabledByUserid(regular));

        var jobOrder = await app.Employee("Job Order", "MSD");
        var jo = await db.JobOrderPayroll(jobOrder);
        (jo.StartDate, jo.EndDate) = (month.AddDays(15), month.AddMonths(1).AddDays(-1));
        await db.SaveJobOrderPayrollAsync(jo);
        // A Job Order period is listed by its start date and carries its own end date. It is
        // enabled and disabled by that start date.
        var period = (await db.GetPayrollDates("Job Order")).Single(d => d.Date == jo.StartDate);
        Assert.Equal((false, jo.EndDate), (period.Enabled, period.EndDate!.Value));
        await db.SetEnabledDate(new EnableViewModel { Date = jo.StartDate, Enabled = true, JobStatus = "Job Order" });
        Assert.Equal(jo.StartDate, Assert.Single(await db.GetJOPayrollEnabledByUserid(jobOrder)).StartDate);
        await db.DisableDate(new EnableViewModel { Date = jo.StartDate, JobStatus = "Job Order" });
        Assert.Empty(await db.GetJOPayrollEnabledByUserid(jobOrder));
    }

    [Fact]
    public async Task ThePictureOfAUserIsItsAddress()
    {
        var userid = await app.Employee("Permanent", "MSD");
        // The address is built from the userid. An unknown user gets an empty string rather than
        // null.
        Assert.Equal($"/img/{userid}.png", await db.GetImageAddress(userid));
        Assert.Equal("", await db.GetImageAddress(App.Unique("nobody")));
    }
}
