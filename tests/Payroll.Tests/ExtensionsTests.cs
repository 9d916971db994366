/*
 * Unit checks for the Extensions.Convert helpers and HazardModel: absent-day lists stored as text
 * and read back, monthly, yearly and daily date text, hazard pay by grade, the hazard net amount,
 * and database values that read as zero or false.
 */
using Payroll.Models.RegularComputationModels;
using Convert = Extensions.Convert;

namespace Payroll.Tests;

public class ExtensionsTests
{
    [Fact]
    public void AbsentDaysSurviveTheRoundTripThroughTheirStoredText()
    {
        var days = new List<DateTime> { new(2024, 3, 4), new(2024, 3, 15) };
        var line = Convert.ToDateTimeLine(days);
        Assert.Equal(days, Convert.ToDateTimeList(line));
        // DBNull and the text written for a null list both read back as an empty list, not null.
        Assert.Empty(Convert.ToDateTimeList(DBNull.Value));
        Assert.Empty(Convert.ToDateTimeList(Convert.ToDateTimeLine(null)));
    }

    [Fact]
    public void ToDateTimeReadsEachTypeOfDateText()
    {
        // Monthly and yearly text fall on the first day of the period, and DBNull gives
        // default(DateTime).
        Assert.Equal(new DateTime(2023, 1, 1), Convert.ToDateTime("2023-01", "monthly"));
        Assert.Equal(new DateTime(2023, 1, 1), Convert.ToDateTime("2023", "yearly"));
        Assert.Equal(new DateTime(2023, 5, 16), Convert.ToDateTime("2023-05-16", "daily"));
        Assert.Equal(default, Convert.ToDateTime(DBNull.Value));
    }

    [Fact]
    public void HazardPayFallsFromAQuarterOfTheSalaryAboveGrade19()
    {
        // Grades up to 19 get a quarter of 20000. After that the expected rate falls one point per
        // grade: 24% at grade 20 and 14% at grade 30.
        Assert.Equal(5000, Convert.ComputeHazardPay(20000, 11));
        Assert.Equal(5000, Convert.ComputeHazardPay(20000, 19));
        Assert.Equal(4800, Convert.ComputeHazardPay(20000, 20));
        Assert.Equal(2800, Convert.ComputeHazardPay(20000, 30));
    }

    [Fact]
    public void HazardNetTakesOffLoanMortuaryBillsAndReceivables()
    {
        var hazard = new HazardModel { HazardPay = 5000, HWMPCLoan = 1000, Mortuary = 50, GlobeBill = 300.255, SunBill = 200, OtherReceivables = 100 };
        // 300.255 + 200 = 500.255, which rounds to 500.26. The net is 5000 − 1000 − 50 − 500.26 −
        // 100 = 3349.74.
        Assert.Equal(500.26, hazard.DigitelBilling());
        Assert.Equal(3349.74, hazard.NetAmount());
    }

    [Fact]
    public void NullAndEmptyDatabaseValuesReadAsZero()
    {
        Assert.Equal(0, Convert.ToInt(DBNull.Value));
        Assert.Equal(0, Convert.ToInt(null));
        Assert.Equal(0, Convert.ToDouble(""));
        Assert.Equal(12, Convert.ToInt("12"));
        Assert.Equal(1500.75, Convert.ToDouble(1500.75m));
        Assert.False(Convert.ToBool(DBNull.Value));
    }
}
