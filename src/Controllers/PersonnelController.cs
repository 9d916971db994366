/*
 * Serves two administrator-only pages that are never cached: one writes the signed-in user's name
 * to the console and renders its view, the other loads job-order salary charges for a given type
 * and hands the first to its view.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Payroll.Models;
using Payroll.Services;

namespace Payroll.Controllers
{
    [Authorize(Policy = "Administrator")]
    [ResponseCache(Location = ResponseCacheLocation.None, NoStore = true)]

    public class PersonnelController : Controller
    {
        private readonly IDbContext _dbContext;

        public PersonnelController(IDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        public IActionResult Regular()
        {
            Console.WriteLine("user " + User.FindFirstValue(ClaimTypes.Name));
            return View();
        }

        public async Task<IActionResult> JobOrder(string type){
            var salaryCharges = await _dbContext.GetJobOrderSalaryCharges(type);

            // First throws when no charges exist for the type, so the view is not rendered in that
            // case.
            ViewBag.SalaryCharge = salaryCharges.First();

            return View();
        }
    }
}
