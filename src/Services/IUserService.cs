/*
 * Checks a username and password, returning the user's cookie data or null.
 */
using Payroll.Models;

namespace Payroll.Services
{
    public interface IUserService
    {
        Task<CookiesModel?> ValidateUserCredentialsAsync(string username, string password);
    }
}
