using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MySql.Data.MySqlClient;
using Payroll.Services;

namespace Payroll.Tests;

/// <summary>
/// The app as Program.cs joins it, in the Development environment, on the MariaDB that
/// appsettings.Development.json names (db/start.sh 3308); the live connection leads nowhere. Each
/// test makes its own rows: its own users, salary charges and far-off months, so tests never meet.
/// </summary>
public class App : WebApplicationFactory<Program>
{
    protected override void ConfigureWebHost(IWebHostBuilder builder) =>
        builder.UseSetting("ConnectionStrings:LiveConnection", "Server=127.0.0.1;Port=1;User ID=live");

    private static int counter;

    public IDbContext Db() => Services.CreateScope().ServiceProvider.GetRequiredService<IDbContext>();

    public string ConnectionString => Services.GetRequiredService<IConfiguration>()["ConnectionStrings:LocalConnection"]!;

    public static string Unique(string prefix) => $"{prefix}{Environment.ProcessId % 10000}-{Interlocked.Increment(ref counter)}-{Random.Shared.Next(100000)}";

    /// <summary>A month no other test uses.</summary>
    public static DateTime Month() => new(2100 + Random.Shared.Next(800), Random.Shared.Next(1, 13), 1);

    public async Task<object?> Sql(string sql, params (string, object?)[] values)
    {
        await using var connection = new MySqlConnection(ConnectionString);
        await connection.OpenAsync();
        await using var command = new MySqlCommand(sql, connection);
        foreach (var (name, value) in values) command.Parameters.AddWithValue(name, value);
        return await command.ExecuteScalarAsync();
    }

    /// <summary>An active employee with a present salary; returns the userid.</summary>
    public async Task<string> Employee(string jobStatus, string? salaryCharge, double salary = 30000, string grade = "First|11-1",
        string disbursement = "ATM", string region = "region_7")
    {
        var userid = Unique("t");
        await Sql(@"INSERT INTO pis.personal_information (userid, fname, mname, lname, designation_id, division_id, section_id,
            job_status, employee_status, region, salary_charge, disbursement_type, picture)
            VALUES (@u, 'Test', 'Middle', @u, 1, 1, 1, @j, 1, @r, @c, @d, CONCAT('/img/', @u, '.png'));
            INSERT INTO pis.work_experience (userid, monthly_salary, salary_grade, date_to) VALUES (@u, @s, @g, 'Present');",
            ("@u", userid), ("@j", jobStatus), ("@r", region), ("@c", salaryCharge), ("@d", disbursement), ("@s", salary), ("@g", grade));
        return userid;
    }
}

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<App> { }
