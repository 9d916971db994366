/*
 * Configures and starts the web host: MVC controllers, bound connection strings, scoped data and
 * user services, cookie sign-in, role policies, then the middleware and default route.
 */
using Payroll.Services;
using Payroll.Services.Config;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddControllersWithViews();
builder.Services.Configure<ConnectionStrings>(builder.Configuration.GetSection("ConnectionStrings"));
builder.Services.AddScoped<IDbContext, DbContext>();
builder.Services.AddScoped<IUserService, UserService>();
builder.Services.AddAuthentication("Cookies").AddCookie("Cookies", options =>
{
    options.LoginPath = "/Account/Login";
    options.AccessDeniedPath = "/Account/NotAllowed";
});
builder.Services.AddAuthorization(options =>
{
    // Only this policy's name differs from its role: Administrator requires the role admin.
    options.AddPolicy("Administrator", policy => policy.RequireRole("admin"));
    options.AddPolicy("Permanent", policy => policy.RequireRole("Permanent"));
    options.AddPolicy("Job Order", policy => policy.RequireRole("Job Order"));
});

var app = builder.Build();

app.UseStaticFiles();
app.UseRouting();
// Authentication runs before authorization so the cookie's user is known when policies are
// checked.
app.UseAuthentication();
app.UseAuthorization();
// A request to the site root goes to Account/Redirect.
app.MapControllerRoute("default", "{controller=Account}/{action=Redirect}/{id?}");

app.Run();

public partial class Program { }
