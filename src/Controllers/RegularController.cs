/*
 * Serves uncached pages to users meeting the Permanent policy, each lookup keyed on the signed-in
 * user's NameIdentifier claim: the index passes that user's image address through ViewBag, and the
 * payslip fragment renders their payroll-enabled records as a partial view.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Payroll.Models;
using Payroll.Services;

namespace Payroll.Controllers
{
    [Authorize(Policy = "Permanent")]
    [ResponseCache(Location = ResponseCacheLocation.None, NoStore = true)]
    public class RegularController : Controller
    {
        private readonly IDbContext _context;

        public RegularController(IDbContext context)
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
            var data = await _context.GetPayrollEnabledByUserid(UserId);

            return PartialView(data);
        }

        /// <summary>
        /// Null when the principal has no NameIdentifier claim, and that null goes to the lookups
        /// unchanged.
        /// </summary>
        public string? UserId
        {
            get
            {
               return User.FindFirstValue(ClaimTypes.NameIdentifier);
            }
        }
    }
}
