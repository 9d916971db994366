/*
 * Checks a username and password pair. An empty or null input returns null at once. Otherwise the
 * stored record is fetched through IDbContext, and null is returned when its Username is empty or
 * when BCrypt verification of the password against the stored hash fails. Only a successful match
 * returns the record.
 */
using BCrypt.Net;
using MySql.Data.MySqlClient;
using Payroll.Models;
using System.Threading.Tasks;

namespace Payroll.Services
{
    public class UserService : IUserService
    {
        private readonly IDbContext _context;
        public UserService(IDbContext context)
        {
            _context = context;
        }
        public async Task<CookiesModel?> ValidateUserCredentialsAsync(string username, string password)
        {
            CookiesModel user = null;
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {
                return null;
            }
            user = await _context.GetUserByUsernameAsync(username);
            if (string.IsNullOrEmpty(user.Username))
            {
                return null;
            }
            if (!BCrypt.Net.BCrypt.Verify(password, user.Password))
            {
                user = null;
            }
            return user;
        }
    }
}
