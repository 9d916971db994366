/*
 * Shows administrators the saved regular payroll for one salary charge and one date. List splits
 * dateStr into a text token and a type token, converts them to a DateTime, and then queries the
 * saved payroll with that date.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Payroll.Models;
using Payroll.Models.RegularComputationModels;
using Payroll.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Payroll.Controllers
{
    [Authorize(Policy = "Administrator")]
    public class PayrollController : Controller
    {
        private readonly IDbContext _dbContext;

        public PayrollController(IDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        public async Task<IActionResult> List(string salaryCharge, string dateStr)
        {
            // A dateStr of "A B" gives text "A" and type "B". A string with no space makes the
            // second index throw, and any third token is ignored.
            var dateText = dateStr.Split(' ')[0];
            var dateType = dateStr.Split(' ')[1];
            var date = Extensions.Convert.ToDateTime(dateText, dateType);

            var payrolls = await _dbContext.GetSavedRegularPayrollBySalaryCharge(salaryCharge, date);

            return View(payrolls);
        }
    }
}
