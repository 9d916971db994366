/*
 * Builds administrator-only partial views of regular and job-order employee lists through the
 * injected IDbContext. Each group has four actions: a list filtered by salary charge, a script
 * partial, a salary-charge drop-down that keeps the passed value selected, and a computations list
 * for one user id. Views are named by relative "../Lists/..." paths, so they sit in subfolders
 * rather than the folder for this controller.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Payroll.Models;
using Payroll.Services;
using System;
using System.Threading.Tasks;

namespace Payroll.Controllers
{
    [Authorize(Policy = "Administrator")]
    public class ListsController : Controller
    {
        private readonly IDbContext _dbContext;

        public ListsController(IDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        [HttpGet]
        public async Task<IActionResult> Regular(string salaryCharge)
        {
            var records = await _dbContext.GetRegularEmployeesBySalaryCharge(salaryCharge);
            return PartialView("../Lists/RegularListFolder/Regular", records);
        }

        [HttpGet]
        public IActionResult RegularJs()
        {
            return PartialView("../Lists/RegularListFolder/RegularJs");
        }

        [HttpGet]
        public async Task<IActionResult> RegularSalaryCharge(string salaryCharge)
        {
            // SelectList marks the entry equal to salaryCharge as selected, so the drop-down shows
            // the current choice; null selects nothing.
            ViewBag.SalaryCharges = new SelectList(await _dbContext.GetRegularSalaryCharge(), salaryCharge);
            return PartialView("../Lists/RegularListFolder/RegularSalaryCharge");
        }

        [HttpGet]
        public async Task<IActionResult> RegularComputationsList(string userid, int option)
        {
            var records = await _dbContext.ComputablesList(userid, option);
            // The option filters the records and also indexes both color tables, so the box and
            // button colors follow it. An option with no entry in those tables throws before any
            // view renders.
            ViewBag.Option = option;
            ViewBag.BoxBackground = Extensions.Constants.BoxBackgroundColor[option];
            ViewBag.BtnBackground = Extensions.Constants.BtnBackgroundColor[option];
            return PartialView(records);
        }

        [HttpGet]
        public async Task<IActionResult> JobOrder(string type, string salaryCharge)
        {
            // Job-order records are filtered by both type and salary charge, unlike the regular
            // list.
            var records = await _dbContext.GetJobOrderEmployeesByDisbursement(type, salaryCharge);
            return PartialView("../Lists/JobOrderListFolder/JobOrder", records);
        }

        [HttpGet]
        public IActionResult JobOrderJs()
        {
            return PartialView("../Lists/JobOrderListFolder/JobOrderJs");
        }

        [HttpGet]
        public async Task<IActionResult> JobOrderSalaryCharge(string type, string salaryCharge)
        {
            // Only the charges for the given type are offered.
            ViewBag.SalaryCharges = new SelectList(await _dbContext.GetJobOrderSalaryCharges(type), salaryCharge);

            return PartialView("../Lists/JobOrderListFolder/JobOrderSalaryCharge");
        }

        [HttpGet]
        public async Task<IActionResult> JobOrderComputationsList(string userid)
        {
            var records = await _dbContext.JoComputablesList(userid);

            return PartialView(records);
        }
    }
}
