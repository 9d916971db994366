/*
 * Serves the edit screens of a payroll system as partial views and JSON endpoints, with all data
 * work delegated to the injected IDbContext. Each payroll kind follows the same path: a GET loads
 * a record by user id and optional record id, fills ViewBag select lists, and returns its partial
 * view; the matching POST saves or updates that record and answers with JSON; a companion action
 * returns that screen's script partial. The generation actions turn a posted month and year into
 * the first day of that month and pass it to the data layer. The incentive POSTs return the data
 * layer's result object with some fields rewritten for display.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Payroll.Models;
using Payroll.Models.JobOrderComputationModels;
using Payroll.Models.RegularComputationModels;
using Payroll.Services;
using Extensions;
using System.Text;
using Microsoft.AspNetCore.Authorization;

namespace Payroll.Controllers;

/// <summary>
/// Every action requires an authenticated user, and responses are marked no-store so edit forms are
/// never served from a cache.
/// </summary>
[Authorize]
[ResponseCache(Location = ResponseCacheLocation.None, NoStore = true)]
public class EditController : Controller
{
    /// <summary>
    /// The controller's only state; it is set once by dependency injection and shared by every
    /// action.
    /// </summary>
    readonly IDbContext _dbContext;

    public EditController(IDbContext dbContext)
    {
        _dbContext = dbContext;
    }

    #region REGULAR

    #region REGULAR PAYROLL

    [HttpGet]
    public async Task<IActionResult> RegularPayroll(string userid, int? id)
    {
        // The next line reads model.Month with no null check, so this action relies on a record
        // coming back even when id is null.
        var model = await _dbContext.RegularPayroll(userid, id);

        // Option values come from each entry's Value and option text from its Key, with the
        // record's month preselected.
        ViewBag.Months = new SelectList(Constants.Months, "Value", "Key", model.Month);
        return PartialView("../Edit/PayrollFolder/RegularPayroll", model);
    }

    [HttpPost, ValidateAntiForgeryToken]
    public async Task<IActionResult> RegularPayroll(RegularPayrollModel model)
    {
        // An Id of 0 marks a new record and goes to the save path; any other Id updates the
        // existing row. The same rule is used by every payroll POST below.
        var (success, message) = model.Id == 0 ? await _dbContext.SaveRegularPayrollAsync(model) : await _dbContext.UpdateRegularPayrollAsync(model);
        return Json(new { success, message });
    }

    /// <summary>
    /// Returns only the script partial, so the page can load the form and its script as separate
    /// requests.
    /// </summary>
    public IActionResult RegularPayrollJs()
    {
        return PartialView("../Edit/PayrollFolder/RegularPayrollJs");
    }

    #endregion REGULAR PAYROLL

    #region HAZARD 
    [HttpGet]
    public async Task<IActionResult> Hazard(string userid, int? id)
    {
        var model = await _dbContext.Hazard(userid, id);

        ViewBag.Months = new SelectList(Constants.Months, "Value", "Key", model.Month);
        return PartialView("../Edit/HazardFolder/Hazard", model);
    }

    [HttpPost, ValidateAntiForgeryToken]
    public async Task<IActionResult> Hazard(HazardModel model)
    {
        var (success, message) = model.Id == 0 ? await _dbContext.SaveHazardAsync(model) : await _dbContext.UpdateHazardAsync(model);
        // A successful save or update always reports the fixed text, discarding the data layer's
        // message; on failure the data layer's message is passed through.
        message = success ? "HAZARD Saved" : message;

        return Json(new { success, message });
    }

    public IActionResult HazardJs()
    {
        return PartialView("../Edit/HazardFolder/HazardJs");
    }

    #endregion

    #region Longevity

    [HttpGet]
    public async Task<IActionResult> Longevity(string userid, int? id)
    {
        var model = await _dbContext.Longevity(userid, id);

        ViewBag.Months = new SelectList(Constants.Months, "Value", "Key", model.Month);
        return PartialView("../Edit/LongevityFolder/Longevity", model);
    }

    [HttpPost, ValidateAntiForgeryToken]
    public async Task<ActionResult> Longevity(LongevityModel model)
    {
        // Uses the same save-or-update rule as the other POSTs and passes the data layer's message
        // through unchanged.
        var (success, message) = model.Id == 0 ? await _dbContext.SaveLongevityAsync(model) : await _dbContext.UpdateLongevityAsync(model);

        return Json(new { success, message });
    }

    public IActionResult LongevityJs()
    {
        return PartialView("../Edit/LongevityFolder/LongevityJs");
    }
    #endregion

    #region  Subsistence

    [HttpGet]
    public async Task<IActionResult> Subsistence(string userid, int? id)
    {
        var model = await _dbContext.Subsistence(userid, id);

        ViewBag.Months = new SelectList(Constants.Months, "Value", "Key", model.Month);
        return PartialView("../Edit/SubsistenceFolder/Subsistence", model);
    }

    [HttpPost, ValidateAntiForgeryToken]
    public async Task<IActionResult> Subsistence(SubsistenceModel model)
    {
        // Id 0 saves a new subsistence record; otherwise the existing one is updated.
        var (success, message) = model.Id == 0 ? await _dbContext.SaveSubsistenceAsync(model) : await _dbContext.UpdateSubsistenceAsync(model);

        return Json(new { success, message });
    }

    public IActionResult SubsistenceJs()
    {
        return PartialView("../Edit/SubsistenceFolder/SubsistenceJs");
    }

    #endregion

    #region CLOTHING

    [HttpGet]
    public async Task<IActionResult> ClothingAllowance(string userid, int? id)
    {
        var model = await _dbContext.ClothingAllowance(userid, id);

        ViewBag.Months = new SelectList(Constants.Months, "Value", "Key", model.Month);
        return PartialView("../Edit/ClothingAllowanceFolder/ClothingAllowance", model);
    }

    [HttpPost, ValidateAntiForgeryToken]
    public async Task<IActionResult> ClothingAllowance(ClothingAllowanceModel model)
    {
        // Id 0 saves a new clothing allowance record; otherwise the existing one is updated.
        var (success, message) = model.Id == 0 ? await _dbContext.SaveClothingAllowanceAsync(model) : await _dbContext.UpdateClothingAllowanceAsync(model);

        return Json(new { success, message });
    }

    public IActionResult ClothingAllowanceJs()
    {
        return PartialView("../Edit/ClothingAllowanceFolder/ClothingAllowanceJs");
    }

    #endregion

    #region Rata

    [HttpGet]
    public async Task<IActionResult> Rata(string userid, int? id)
    {
        var model = await _dbContext.Rata(userid, id);

        // Unlike the GETs above, a null record is tolerated here, and the view then receives no
        // Months list.
        if (model != null)
        {
            // The current month is preselected rather than a month stored on the record.
            ViewBag.Months = new SelectList(Constants.Months, "Value", "Key",DateTime.Now.Month);
        }
        return PartialView("../Edit/RataFolder/Rata", model);
    }

    [HttpPost, ValidateAntiForgeryToken]
    public async Task<IActionResult> Rata(RataModel model)
    {
        var (success, message) = model.Id == 0 ? await _dbContext.SaveRataAsync(model) : await _dbContext.UpdateRataAsync(model);

        return Json(new { success, message });
    }

    public IActionResult RataJs()
    {
        return PartialView("../Edit/RataFolder/RataJs");
    }

    #endregion

    #region Communicable Allowance
    [HttpGet]
    public async Task<IActionResult> CommunicableAllowance(string userid, int? id)
    {
        var model = await _dbContext.CommunicableAllowance(userid, id);

        if (model != null)
        {
            ViewBag.Months = new SelectList(Constants.Months, "Value", "Key", model.Month);
            // For this list both option value and text come from Key, so a posted MonthBill
            // carries the Key form while Month carries the Value form.
            ViewBag.MonthBill = new SelectList(Constants.Months, "Key", "Key", model.MonthBill);
        }
        return PartialView("../Edit/CommunicableAllowanceFolder/CommunicableAllowance", model);
    }

    [HttpPost, ValidateAntiForgeryToken]
    public async Task<IActionResult> CommunicableAllowance(CommunicableAllowanceModel model)
    {
        var (success, message) = model.Id == 0 ? await _dbContext.SaveCommunicableAllowanceAsync(model) : await _dbContext.UpdateCommunicableAllowanceAsync(model);

        return Json(new { success, message });
    }

    public IActionResult CommunicableAllowanceJs()
    {
        return PartialView("../Edit/CommunicableAllowanceFolder/CommunicableAllowanceJs");
    }

    #endregion

    [HttpDelete]
    public async Task<ActionResult> DeleteRow(int id, string table)
    {
        // The table name is passed to the data layer as received; only a success flag is returned,
        // with no message.
        var isDeleted = await _dbContext.DeleteComputable(id, table);

        return Json(new { success = isDeleted });
    }

    #endregion

    #region HANDLING
    [HttpGet]
    public IActionResult GeneratePayroll(string salaryCharge)
    {
        // The salary charge is stored in ViewBag so the generation form can post it back with its
        // request.
        ViewBag.SalaryCharge = salaryCharge;
        ViewBag.Months = new SelectList(Constants.Months, "Value", "Key", DateTime.Now.Month);
        return PartialView();
    }

    [HttpPost]
    public async Task<ActionResult> GeneratePayroll(string salaryCharge, string payroll, int month, int year)
    {
        // Always the first day of the given month; a month outside 1 to 12 makes the DateTime
        // constructor throw ArgumentOutOfRangeException.
        DateTime date = new(year, month, 1);
        var (success, message) = await GenerateSwitch(salaryCharge, payroll, date);
        // On failure the message from GenerateSwitch is replaced, so an unknown payroll kind and a
        // failed generation look the same to the client.
        if (success)
            return Json(new { success, message });

        return Json(new { success, message = "No payroll generated" });
    }

    private async Task<(bool, string)> GenerateSwitch(string salaryCharge, string payroll, DateTime date)
    {
        // Kind names are matched exactly and case-sensitively against the strings below.
        switch (payroll)
        {
            case "regular":
                var generatedRegular = await _dbContext.GenerateRegularPayrollBySalaryCharge(salaryCharge, date);
                // The date is formatted as the full month name followed by the four-digit year, so
                // month 3 shows the name of the third month.
                return (generatedRegular, @$"Payroll generated for {date:MMMM yyyy}, on the salary charge {salaryCharge}");
            case "hazard":
                var generatedHazard = await _dbContext.GenerateHazardPayrollBySalaryCharge(salaryCharge, date);
                return (generatedHazard, @$"Hazard Payroll generated for {date:MMMM yyyy}, on the salary charge {salaryCharge}");
            case "longevity":
                var generatedLongevity = await _dbContext.GenerateLongevityPayrollBySalaryCharge(salaryCharge, date);
                return (generatedLongevity, @$"Longevity Payroll generated for {date:MMMM yyyy}, on the salary charge {salaryCharge}");
            case "subsistence":
                var generatedSubsistence = await _dbContext.GenerateSubsistencePayrollBySalaryCharge(salaryCharge, date);
                return (generatedSubsistence, @$"Subsistence Payroll generated for {date:MMMM yyyy}, on the salary charge {salaryCharge}");
            // The rata and com_allow branches ignore salaryCharge and generate for the date alone.
            case "rata":
                var generatedRata = await _dbContext.GenerateRataPayrollBySalaryCharge(date);
                return (generatedRata, $"RATA Payroll generated for {date:MMMM yyyy}");
            case "com_allow":
                var generatedCommunication = await _dbContext.GenerateCommunicablePayrollBySalaryCharge(date);
                return (generatedCommunication, $"Communication Allowance Payroll generated for {date:MMMM yyyy}");

            default:
                // An unrecognised kind returns false with an empty message, which the caller then
                // replaces.
                return new(false, "");
        }
    }

    #endregion

    [HttpGet]
    public IActionResult GenerateBonus()

    {
        ViewBag.Months = new SelectList(Constants.Months, "Value", "Key", DateTime.Now.Month);
        return PartialView();
    }

    [HttpPost]
    public async Task<ActionResult> GenerateBonus(string[] types, int month, int year)
    {
        DateTime date = new(year, month, 1);
        // Each entry pairs a type's success flag with its name; only the flags are read later.
        List<(bool, string)> results = new();
        StringBuilder failed = new();

        foreach (var type in types)
        {
            var generated = await _dbContext.GenerateBonus(type, date);

            // A type can succeed yet affect zero rows; that adds a line to failed but still counts
            // as success.
            results.Add(new(generated.Successful, type));
            if (!generated.Successful)
            {
                failed.AppendLine($"{type} bonus Generation failed.<br>");
            }
            if (generated.RowsAffected <= 0)
            {
                failed.AppendLine($"No Bonus generated for {type}.");
            }
        }

        // All returns true for an empty types array, so posting no types reports success. When
        // every type succeeds, any zero-row notes in failed are discarded.
        if (results.All(x => x.Item1))
        {
            return Json(new { success = true, message = "ALL BONUS SAVED SUCCESSFULLY" });
        }
        return Json(new { success = false, message = failed.ToString() });
    }

    #region  INCENTIVES

    #region CNA 

    [HttpGet]
    public async Task<ActionResult> Cna(int id)
    {
        // Incentive records are loaded by record id alone, with no user id.
        var model = await _dbContext.GetCNAAsync(id);
        return PartialView(model);
    }

    [HttpPost]
    public async Task<ActionResult> Cna(CNAModel model)
    {
        var result = await _dbContext.UpdateCNAAsync(model);
        // RowsAffected is always overwritten with 2, whatever the update actually returned.
        result.RowsAffected = 2;
        // The net amount goes back formatted with thousands separators and two decimals, so
        // 12345.6 becomes "12,345.60".
        result.Message = model.NetAmount().ToString("#,##0.00");
        return Ok(result);
    }

    #endregion

    #region SRI 

    [HttpGet]
    public async Task<ActionResult> Sri(int id)
    {
        var model = await _dbContext.GetSRIAsync(id);
        return PartialView(model);
    }

    [HttpPost]
    public async Task<ActionResult> Sri(SRIModel model)
    {
        var result = await _dbContext.UpdateSRIAsync(model);
        result.RowsAffected = 2;
        // Same reply shape as Cna: fixed RowsAffected and the formatted net amount in Message.
        result.Message = model.NetAmount().ToString("#,##0.00");
        return Ok(result);
    }

    #endregion

    #region Mid Year

    [HttpGet]
    public async Task<ActionResult> MidYear(int id)
    {
        var model = await _dbContext.GetMidYearAsync(id);
        return PartialView(model);
    }

    [HttpPost]
    public async Task<ActionResult> MidYear(MidYearModel model)
    {
        var result = await _dbContext.UpdateMidYearAsync(model);
        result.RowsAffected = 2;
        // The net amount is computed from the posted model, not re-read from the database.
        result.Message = model.NetAmount().ToString("#,##0.00");
        return Ok(result);
    }

    #endregion

    #region Bonus

    [HttpGet]
    public async Task<ActionResult> Bonus(int id, string type)
    {
        // Bonus records need the bonus type as well as the id to be located.
        var model = await _dbContext.GetBonusAsync(id, type);
        return PartialView(model);
    }

    [HttpPost]
    public async Task<ActionResult> Bonus(BonusModel model)
    {
        var result = await _dbContext.UpdateBonusAsync(model);
        result.RowsAffected = 2;
        // Same reply shape as the other incentive POSTs.
        result.Message = model.NetAmount().ToString("#,##0.00");
        return Ok(result);
    }

    #endregion

    #endregion

    #region FOR JOB ORDER

    #region  Remittance

    [HttpPost]
    public async Task<ActionResult> DeleteRemittance(int id, string jobStatus)
    {
        System.Console.WriteLine(id);
        var isDeleted = await _dbContext.DeleteRemittance(id, jobStatus);
        // The failure message is a fixed "Error" with no detail from the data layer.
        return Json(new { success = isDeleted, message = isDeleted ? "Remittance deleted" : "Error" });
    }
    #endregion


    [HttpGet]
    public async Task<IActionResult> JobOrderPayroll(string userid, int? id)
    {
        var model = await _dbContext.JobOrderPayroll(userid, id);

        ViewBag.Months = new SelectList(Constants.Months, "Value", "Key", model.Month);
        // Unlike the month list, option values come from Key and text from Value, with the
        // record's premium preselected.
        ViewBag.Premium = new SelectList(Constants.Premium, "Key", "Value", model.Premium);

        return PartialView("../Edit/JoPayrollFolder/JobOrderPayroll", model);
    }

    [HttpPost, ValidateAntiForgeryToken]
    public async Task<IActionResult> JobOrderPayroll(JobOrderPayrollModel model)
    {
        // A new record in June or December with Range set is split into two records, 16 to 23 and
        // 24 to month end. This branch answers with a two-element JSON array instead of a single
        // object, so the client must handle both shapes.
        if ((model.Month == 6 || model.Month == 12) && model.Range && model.Id == 0)
        {
            // The posted model itself becomes the first record, so it keeps any deduction values
            // that were posted with it.
            model.StartDate = new DateTime(model.Year, model.Month, 16);
            model.EndDate = new DateTime(model.Year, model.Month, 23);

            var response1 = await _dbContext.SaveJobOrderPayrollAsync(model);

            // The second record copies employee, period, working days and premium, but gets fresh
            // deduction objects, so posted deduction values are not carried into it.
            var secondHalf = new JobOrderPayrollModel()
            {
                Id = 0,
                Employee = model.Employee,
                Month = model.Month,
                Year = model.Year,
                Range = model.Range,
                WorkingDays = model.WorkingDays,
                Premium = model.Premium,
                StartDate = new DateTime(model.Year, model.Month, 24),
                EndDate = new DateTime(model.Year, model.Month, model.Month == 6 ? 30 : 31),
                GSIS = new(),
                HWMPC = new(),
                Pagibig = new(),
                PagibigLoan = new(),
                PHIC = new(),
                SSS = new(),

            };

            // The second save runs even if the first one failed, and nothing is rolled back, so
            // one half can be saved without the other.
            var response2 = await _dbContext.SaveJobOrderPayrollAsync(secondHalf);

            var responseArray = new[] {
                new { success = response1.Item1, message = response1.Item2 },
                new { success = response2.Item1, message = response2.Item2 }
            };

            return Json(responseArray);
        }

        // Every other case follows the usual rule: Id 0 saves, any other Id updates.
        var (success, message) = model.Id == 0 ? await _dbContext.SaveJobOrderPayrollAsync(model) : await _dbContext.UpdateJobOrderPayrollAsync(model);

        return Json(new { success, message });
    }

    public IActionResult JobOrderPayrollJs()
    {
        return PartialView("../Edit/JoPayrollFolder/JobOrderPayrollJs");
    }

    [HttpGet]
    public IActionResult GenerateJoPayroll(string type, string salaryCharge)
    {
        // Type and salary charge are carried in ViewBag so the form can post them back.
        ViewBag.Type = type;
        ViewBag.SalaryCharge = salaryCharge;
        ViewBag.Months = new SelectList(Constants.Months, "Value", "Key", DateTime.Now.Month);
        return PartialView();
    }

    [HttpPost]
    public async Task<ActionResult> GenerateJoPayroll(string type, string salaryCharge, bool range, int month, int year)
    {
        System.Console.WriteLine(range);
        DateTime date = new(year, month, 1);

        // range picks which half of the month is generated; date is always the first of the month.
        var success = await _dbContext.GenerateJoPayrollBySalaryCharge(type, salaryCharge, range, date);
        // A true range labels the second half; false labels the first half.
        var half = range ? "Second Half" : "First Half";
        var message = $"Payroll for {type} with salary charge of {salaryCharge} for the {half} of {date:MMMM yyyy} saved";
        if (success)
            return Json(new { success, message });
        return Json(new { success, message = "No payroll generated" });
    }


    [HttpGet]
    public IActionResult UpdateSalary(string userid)
    {
        ViewBag.Employee = userid;
        return PartialView();
    }

    [HttpPost]
    public async Task<IActionResult> UpdateSalary(string userid, string salaryTranche, string salaryGrade, string salaryStep)
    {
        // A salary of 0 is taken to mean no matching tranche, grade and step, and then nothing is
        // updated.
        var salary = await _dbContext.GetSalary(salaryTranche, salaryGrade, salaryStep);
        if (salary != 0)
        {
            // The update's result is not checked; success is reported whenever a non-zero salary
            // was found.
            await _dbContext.UpdateEmployeeSalary(salary, userid, salaryTranche, salaryGrade, salaryStep);
            return Json(new { success = true, message = "Salary updated", salary });
        }

        return Json(new { success = false, message = "Update failed", salary });
    }

    #endregion

    #region UTILITIES 

    public ActionResult WorkingDays(int month, int year)
    {
        DateTime dateTime = new(year, month, 1);
        // The working-day count is computed synchronously and returned under the key wd.
        return Json(new { wd = _dbContext.WorkingDays(dateTime) });
    }

    public async Task<IActionResult> PayslipDates(string jobStatus)
    {
        // Loads the payroll dates for the given job status and renders them in the matching
        // partial view.
        var model = await _dbContext.GetPayrollDates(jobStatus);
        return PartialView(model);
    }
    #endregion

        #region NAVIGATION
  
    public async Task<ActionResult> EditPayslipView(DateTime date, bool set, string jobStatus)
    {
        bool result = false;
        // set chooses between enabling and disabling the date; both calls carry the same date and
        // job status and differ only in Enabled and in the data layer method used.
        if (set)
        {
            result = await _dbContext.SetEnabledDate(new EnableViewModel { Date = date, Enabled = true, JobStatus = jobStatus});
        }
        else
        {
            result = await _dbContext.DisableDate(new EnableViewModel { Date = date, Enabled = false, JobStatus = jobStatus});
        }
        return Json(new { success = result });
    }
    #endregion
}
