/*
 * Carries the login form; ModelState is valid only with both Username and Password, and RememberMe
 * requests a persistent cookie.
 */
using System.ComponentModel.DataAnnotations;

namespace Payroll.Models.AccountModel
{
    public class LoginModel
    {
        [Required]
        public string Username { get; set; }

        [Required]
        [DataType(DataType.Password)]
        public string Password { get; set; }

        public bool RememberMe { get; set; }

        public string ReturnUrl { get; set; }
    }
}
