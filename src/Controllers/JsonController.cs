/*
 * Renders the default Index view with no model or data.
 */
using Microsoft.AspNetCore.Mvc;

namespace Payroll.Controllers
{
    public class JsonController : Controller
    {
        // GET: Json
        public ActionResult Index()
        {
            return View();
        }
    }
}
