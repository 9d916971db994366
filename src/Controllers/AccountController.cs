/*
 * Handles cookie sign-in and sign-out. The POST Login checks credentials through IUserService, and
 * LoginAsync signs in a claims principal whose role is "admin" for hr_admin and otherwise the
 * user's JobStatus. UserRole reads that role back, so Redirect and the GET Login send a signed-in
 * user to the same page the POST chose: Personnel/Regular for admin, Regular/Index for Permanent,
 * JobOrder/Index for anyone else. Logout signs out and returns to Login, with an optional prompt
 * view first.
 */
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Payroll.Models.AccountModel;
using Payroll.Services;
using System.Collections.Generic;
using System.Net;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Payroll.Controllers
{
    public class AccountController : Controller
    {
        private readonly IUserService _userService;
        private readonly IConfiguration _configuration;

        public AccountController(IUserService userService, IConfiguration configuration)
        {
            _userService = userService;
            _configuration = configuration;
        }

        /// <summary>
        /// Routes by the role claim written in LoginAsync; an anonymous user is sent to the Login
        /// form.
        /// </summary>
        public IActionResult Redirect()
        {
            if (!User.Identity.IsAuthenticated) return RedirectToAction(nameof(Login));

            if (UserRole.Equals("admin")) return RedirectToAction("Regular", "Personnel");
            if (UserRole == "Permanent") return RedirectToAction("Index", "Regular");
            return RedirectToAction("Index", "JobOrder");
        }

        public IActionResult Login(string returnUrl)
        {
            // Anonymous visitors get the form with returnUrl kept in the model; signed-in users
            // skip it and are routed as in Redirect.
            if (!User.Identity.IsAuthenticated) return View(new LoginModel { ReturnUrl = returnUrl });

            if (UserRole.Equals("admin")) return RedirectToAction("Regular", "Personnel");
            if (UserRole == "Permanent") return RedirectToAction("Index", "Regular");
            return RedirectToAction("Index", "JobOrder");
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Login([FromForm] LoginModel model)
        {
            // Credentials are checked only after the Required fields of LoginModel pass; otherwise
            // the form is shown again with its validation errors.
            if (ModelState.IsValid)
            {
                var user = await _userService.ValidateUserCredentialsAsync(model.Username, model.Password);

                // A null user means the username or password did not match.
                if (user != null)
                {
                    await LoginAsync(user, model.RememberMe);
                    // Tests the same hr_admin condition LoginAsync uses for the admin role,
                    // reading the user object rather than the claims.
                    if (user.Username == "hr_admin") return RedirectToAction("Regular", "Personnel");
                    if (user.JobStatus == "Permanent") return RedirectToAction("Index", "Regular");
                    return RedirectToAction("Index", "JobOrder");
                }

                ModelState.AddModelError("Username", "Username or Password is Incorrect");
            }

            // Set for both invalid input and wrong credentials, so the view can mark the failed
            // attempt.
            ViewBag.Result = false;

            return View(model);
        }

        public async Task<IActionResult> Logout(string returnUrl)
        {
            ViewBag.ReturnUrl = returnUrl;

            // A missing setting reads as false, so the sign-out then runs at once without the
            // prompt view.
            if (!_configuration.GetValue<bool>("Account:ShowLogoutPrompt"))
                return await Logout();

            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Logout()
        {
            // delete user-agent identity token from browser memory
            if (User.Identity.IsAuthenticated) await HttpContext.SignOutAsync("Cookies");

            return RedirectToAction("Login", "Account");
        }

        public IActionResult NotAllowed()
        {
            // HttpStatusCode.Unauthorized is passed as the view's model.
            return View("Unauthorized", HttpStatusCode.Unauthorized);
        }

        private async Task LoginAsync(Payroll.Models.CookiesModel user, bool rememberMe)
        {
            // AllowRefresh false keeps the cookie from being renewed on later requests;
            // IsPersistent lets it outlive the browser session only when RememberMe was ticked.
            var authProperties = new AuthenticationProperties
            {
                AllowRefresh = false,
                IsPersistent = rememberMe
            };

            // Each claim value must be non-null, since Claim rejects null values; Division and
            // Section must be loaded for their Description.
            var claims = new List<Claim>
            {
                new Claim(ClaimTypes.NameIdentifier, user.UserId),
                new Claim(ClaimTypes.Name, user.Username),
                new Claim(ClaimTypes.GivenName, user.Fname),
                new Claim(ClaimTypes.Surname, user.Lname),
                new Claim(ClaimTypes.Role, user.Username.Equals("hr_admin") ? "admin" : user.JobStatus),
                new Claim("Designation", user.Designation),
                new Claim("Position", user.Position),
                new Claim("Division", user.Division.Description),
                new Claim("Section", user.Section.Description)
            };

            var identity = new ClaimsIdentity(claims, CookieAuthenticationDefaults.AuthenticationScheme);
            var principal = new ClaimsPrincipal(identity);

            await HttpContext.SignInAsync(principal, authProperties);
        }

        /// <summary>
        /// Null when no role claim exists, as for an anonymous user.
        /// </summary>
        public string UserRole => User.FindFirstValue(ClaimTypes.Role);
    }
}
