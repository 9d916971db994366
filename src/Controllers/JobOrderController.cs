/*
 * Serves job-order users pages built from their own data: Index puts the user's image address in
 * ViewBag, and Payslips renders a partial of that user's job-order payroll records. Both look up
 * data by UserId, the signed-in user's name-identifier claim.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Payroll.Models;
using Payroll.Services;
using System;
using System.Net.Mail;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Payroll.Controllers
{
    /// <summary>
    /// The policy covers every action, and NoStore keeps responses out of caches.
    /// </summary>
    [Authorize(Policy = "Job Order")]
    [ResponseCache(Location = ResponseCacheLocation.None, NoStore = true)]
    public class JobOrderController : Controller
    {
        private readonly IDbContext _context;

        public JobOrderController(IDbContext context)
        {
            _context = context;
        }

        public async Task<IActionResult> Index()
        {
            ViewBag.ImageAddress = await _context.GetImageAddress(UserId);
            return View();
        }


        public async Task<IActionResult> Payslips(int? page)
        {
            var payslips = await _context.GetJOPayrollEnabledByUserid(UserId);
            return PartialView(payslips);
        }

        /// <summary>
        /// FindFirstValue gives null when the claim is absent, and that null goes to the lookups.
        /// </summary>
        public string UserId => User.FindFirstValue(ClaimTypes.NameIdentifier);
    }
}
