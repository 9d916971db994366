/*
 * Checks sign-in, role-based start pages, sign-out, lists, computation rows, payslip date
 * visibility and the saved payroll list through HTTP against the shared App host. Clients come
 * from App.SignIn, App.Admin and App.Browser, and most tests create their own user or employee so
 * their rows and names can be found in the pages. Redirects are checked through the Location
 * header, so the clients are expected not to follow redirects. The UriText extension at the end
 * lets Location be read whether it is absolute or relative.
 */
using System.Net;
using Microsoft.AspNetCore.Hosting;
using Payroll.Models;
using static Payroll.Tests.Web;

namespace Payroll.Tests;

/// <summary>
/// Sign-in, start pages, lists, payslip dates and the payroll list, through HTTP.
/// </summary>
[Collection("app")]
public class ScreenTests(App app)
{
    [Fact]
    public async Task EachRoleLandsOnItsStartPage()
    {
        // The HR admin account lands on the regular-staff personnel page.
        var (admin, answer) = await app.SignIn("hr_admin", "admin123");
        Assert.Equal("/Personnel/Regular", answer.Headers.Location!.OriginalString);
        Assert.Contains("Regular staff", await admin.GetStringAsync("/Personnel/Regular"));

        var (permanent, _) = await app.User("Permanent");
        // Permanent staff are sent to /Regular/Index and job-order staff to /JobOrder/Index. For
        // job-order staff the site root redirects there as well.
        Assert.Equal("/Regular/Index", (await app.SignIn(permanent)).response.Headers.Location!.OriginalString);
        var (jobOrder, _) = await app.User("Job Order");
        var (client, toJobOrder) = await app.SignIn(jobOrder);
        Assert.Equal("/JobOrder/Index", toJobOrder.Headers.Location!.OriginalString);
        Assert.Equal("/JobOrder/Index", (await client.GetAsync("/")).Headers.Location!.OriginalString);
    }

    [Fact]
    public async Task AWrongPasswordOrAnEmptyFieldIsShown()
    {
        var (username, _) = await app.User("Permanent");
        var (_, wrong) = await app.SignIn(username, "nope");
        // A wrong password shows the login page with an error message. An empty password fails the
        // required-field check instead.
        Assert.Contains("Username or Password is Incorrect", await wrong.Content.ReadAsStringAsync());
        var (_, empty) = await app.SignIn(username, "");
        Assert.Contains("The Password field is required.", await empty.Content.ReadAsStringAsync());
        // A client that has not signed in is redirected away from an admin page.
        Assert.Equal(HttpStatusCode.Redirect, (await app.Browser().GetAsync("/Personnel/Regular")).StatusCode);
    }

    [Fact]
    public async Task SignOutAsksFirstOrNotAsSet()
    {
        var (username, _) = await app.User("Permanent");
        var (client, _) = await app.SignIn(username);
        // By default, a GET on Logout shows a prompt. Posting its form signs out and redirects to
        // the login page, after which a staff page redirects again.
        var prompt = await client.GetStringAsync("/Account/Logout");
        var form = Form(prompt, "form");
        Assert.Equal("/Account/Login", (await client.PostAsync("/Account/Logout", new FormUrlEncodedContent(form))).Headers.Location!.OriginalString);
        Assert.Equal(HttpStatusCode.Redirect, (await client.GetAsync("/Regular/Index")).StatusCode);

        // With Account:ShowLogoutPrompt set to false, a plain GET on Logout signs out at once.
        var noPrompt = app.WithWebHostBuilder(b => b.UseSetting("Account:ShowLogoutPrompt", "false"));
        var (direct, _) = await noPrompt.SignIn(username);
        Assert.Equal("/Account/Login", (await direct.GetAsync("/Account/Logout")).Headers.Location!.OriginalString);
        Assert.Equal(HttpStatusCode.Redirect, (await direct.GetAsync("/Regular/Index")).StatusCode);
    }

    [Fact]
    public async Task AStaffMemberSentToAnAdminPageSeesUnauthorized()
    {
        var (username, _) = await app.User("Permanent");
        var (client, _) = await app.SignIn(username);
        var denied = await client.GetAsync("/Personnel/Regular");
        // The staff member is redirected to /Account/NotAllowed, possibly with a query string, and
        // that page says Unauthorized.
        Assert.StartsWith("/Account/NotAllowed", denied.Headers.Location!.PathAndQuery());
        Assert.Contains("Unauthorized", await client.GetStringAsync(denied.Headers.Location!.OriginalString));
    }

    [Fact]
    public async Task RegularStaffOfASalaryChargeAreListedWithTheirComputations()
    {
        var charge = App.Unique("SC");
        var userid = await app.Employee("Permanent", charge, 27000);
        // A hazard row for March 2024 gives the computations list something to show.
        await app.Sql("INSERT INTO payroll.hazard_pay (userid, hazard_pay, month, year) VALUES (@u, 6750, 3, 2024)", ("@u", userid));
        var admin = await app.Admin();

        Assert.Contains($">{charge}</option>", await admin.GetStringAsync("/Lists/RegularSalaryCharge"));
        var list = await admin.GetStringAsync($"/Lists/Regular?salaryCharge={charge}");
        // Staff are listed as "{userid}, Test", and the salary is shown with thousands separators.
        Assert.Contains($"{userid}, Test", list);
        Assert.Contains("27,000.00", list);
        Assert.Contains(".computations", await admin.GetStringAsync("/Lists/RegularJs"));

        // Option 1 lists the hazard computations by month name and year. The rows link to the
        // hazard edit script.
        var hazards = await admin.GetStringAsync($"/Lists/RegularComputationsList?userid={userid}&option=1");
        Assert.Contains("March 2024", hazards);
        Assert.Contains("bg-danger", hazards);
        Assert.Contains("/Edit/HazardJs", hazards);
    }

    [Fact]
    public async Task JobOrderStaffOfADisbursementTypeAreListedWithTheirPayrolls()
    {
        var charge = App.Unique("SC");
        var userid = await app.Employee("Job Order", charge, 18000, disbursement: "CASH");
        // One second-half period for March 2024 for this CASH job-order employee.
        await app.Sql("INSERT INTO payroll.payroll (userid, start_date, end_date) VALUES (@u, '2024-03-16', '2024-03-31')", ("@u", userid));
        var admin = await app.Admin();

        Assert.Contains("Job-order staff (CASH)", await admin.GetStringAsync("/Personnel/JobOrder?type=CASH"));
        Assert.Contains($">{charge}</option>", await admin.GetStringAsync($"/Lists/JobOrderSalaryCharge?type=CASH&salaryCharge={charge}"));
        Assert.Contains($"{userid}, Test", await admin.GetStringAsync($"/Lists/JobOrder?type=CASH&salaryCharge={charge}"));
        Assert.Contains("JobOrderComputationsList", await admin.GetStringAsync("/Lists/JobOrderJs"));
        // Periods are shown as a short date range with an en dash and one year.
        Assert.Contains("Mar 16 – Mar 31, 2024", await admin.GetStringAsync($"/Lists/JobOrderComputationsList?userid={userid}"));
    }

    [Fact]
    public async Task AComputationRowIsDeleted()
    {
        var userid = await app.Employee("Permanent", "MSD");
        await app.Sql("INSERT INTO payroll.longevity (userid, month, year) VALUES (@u, 1, 2024)", ("@u", userid));
        var id = await app.Sql("SELECT id FROM payroll.longevity WHERE userid = @u", ("@u", userid));
        var admin = await app.Admin();
        // The row is deleted by id and table name through an HTTP DELETE that answers success
        // true. The longevity list, option 2, then no longer shows January 2024.
        var answer = await admin.DeleteAsync($"/Edit/DeleteRow?id={id}&table=longevity");
        Assert.Contains("\"success\":true", await answer.Content.ReadAsStringAsync());
        Assert.DoesNotContain("January 2024", await admin.GetStringAsync($"/Lists/RegularComputationsList?userid={userid}&option=2"));
    }

    [Fact]
    public async Task AnEnabledPayslipDateIsShownToTheStaffAndHiddenWhenDisabled()
    {
        var (username, userid) = await app.User("Permanent");
        var month = App.Month();
        await app.Sql("INSERT INTO payroll.regular_payroll (userid, month, year) VALUES (@u, @m, @y)", ("@u", userid), ("@m", month.Month), ("@y", month.Year));
        var admin = await app.Admin();
        var (staff, _) = await app.SignIn(username);
        var shown = month.ToString("MMMM yyyy");

        // The admin payslip date page lists the payroll month as a data-date in yyyy-MM-dd.
        Assert.Contains($"data-date=\"{month:yyyy-MM-dd}\"", await admin.GetStringAsync("/Edit/PayslipDates?jobStatus=Permanent"));
        Assert.DoesNotContain(shown, await staff.GetStringAsync("/Regular/Payslips"));
        // Staff see a payslip month only while it is enabled. set=true shows it and set=false
        // hides it again.
        await admin.GetStringAsync($"/Edit/EditPayslipView?date={month:yyyy-MM-dd}&set=true&jobStatus=Permanent");
        Assert.Contains(shown, await staff.GetStringAsync("/Regular/Payslips"));
        await admin.GetStringAsync($"/Edit/EditPayslipView?date={month:yyyy-MM-dd}&set=false&jobStatus=Permanent");
        Assert.DoesNotContain(shown, await staff.GetStringAsync("/Regular/Payslips"));
    }

    [Fact]
    public async Task JobOrderStaffSeeTheirPageAndEnabledPeriods()
    {
        var (username, userid) = await app.User("Job Order");
        var start = App.Month().AddDays(15);
        // The period runs 12 days from 15 days after App.Month(), and its start date is enabled
        // for Job Order payslips.
        await app.Sql("INSERT INTO payroll.payroll (userid, start_date, end_date) VALUES (@u, @s, @e)", ("@u", userid), ("@s", start), ("@e", start.AddDays(12)));
        var admin = await app.Admin();
        await admin.GetStringAsync($"/Edit/EditPayslipView?date={start:yyyy-MM-dd}&set=true&jobStatus=Job%20Order");
        var (staff, _) = await app.SignIn(username);

        var page = await staff.GetStringAsync("/JobOrder/Index");
        // The staff page heads with "Test {userid}" and the photo path /img/{userid}.png.
        Assert.Contains($"<h1>Test {userid}</h1>", page);
        Assert.Contains($"/img/{userid}.png", page);
        Assert.Contains(start.ToString("MMM d"), await staff.GetStringAsync("/JobOrder/Payslips"));
    }

    [Fact]
    public async Task RegularStaffSeeTheirPage()
    {
        var (username, userid) = await app.User("Permanent");
        var (staff, _) = await app.SignIn(username);
        var page = await staff.GetStringAsync("/Regular/Index");
        Assert.Contains($"<h1>Test {userid}</h1>", page);
        Assert.Contains($"/img/{userid}.png", page);
        Assert.Contains("/Regular/Payslips", page);
    }

    [Fact]
    public async Task TheSavedPayrollOfAChargeAndMonthShowsItsNetPay()
    {
        var charge = App.Unique("SC");
        var userid = await app.Employee("Permanent", charge, 30000);
        var month = App.Month();
        // Net pay is 30000 + 2000 − 1000 − 100 − 750 − 2700 = 27450. The list shows that amount
        // and its half, 13725.
        await app.Sql(@"INSERT INTO payroll.regular_payroll (userid, month, year, working_days, month_salary, pera, minutes_late, tax, pagibig_premium, philhealth, gsis_premium)
            VALUES (@u, @m, @y, 22, 30000, 2000, 0, 1000, 100, 750, 2700)", ("@u", userid), ("@m", month.Month), ("@y", month.Year));
        var admin = await app.Admin();
        // dateStr takes the month text and the "monthly" kind joined by a space.
        var list = await admin.GetStringAsync($"/Payroll/List?salaryCharge={charge}&dateStr={month:yyyy-MM}%20monthly");
        Assert.Contains("27,450.00", list);
        Assert.Contains("13,725.00", list);
    }

    [Fact]
    public async Task TheJsonPageOpens()
    {
        // The Json page opens for a client that has not signed in.
        Assert.Contains("<h1>Json</h1>", await app.Browser().GetStringAsync("/Json/Index"));
    }
}

static class UriText
{
    /// <summary>
    /// Uri.PathAndQuery throws on a relative URI, so a relative Location header falls back to its
    /// original text, which is already the path and query.
    /// </summary>
    public static string PathAndQuery(this Uri uri) => uri.IsAbsoluteUri ? uri.PathAndQuery : uri.OriginalString;
}
