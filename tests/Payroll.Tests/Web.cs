/*
 * Drives the payroll web app over HTTP the way a browser would. User creates an employee and a
 * matching login row whose password is a BCrypt hash of Password. SignIn loads the login page,
 * scrapes its form with Form so hidden fields go back unchanged, fills in the credentials and
 * posts it. Submit does the same for any form found by id, posting to the form's own action
 * through PostJson, which requires a 200 answer and parses its body as JSON. Every client comes
 * from Browser, so redirects come back to the caller and are not followed.
 */
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc.Testing;

namespace Payroll.Tests;

/// <summary>
/// Signs in through the login form and fills in the app's own forms, as a browser would.
/// </summary>
public static class Web
{
    public const string Password = "secret";

    /// <summary>A user who can sign in with Password; returns the username and userid.</summary>
    public static async Task<(string username, string userid)> User(this App app, string jobStatus, string? salaryCharge = null, string disbursement = "ATM")
    {
        // Runs salaryCharge through App.Unique when none is given, so every call gets a fresh
        // charge value.
        var userid = await app.Employee(jobStatus, salaryCharge ?? App.Unique("SC"), disbursement: disbursement);
        var username = App.Unique("user");
        // The login row reuses the employee's userid as lname, so each user row traces back to its
        // employee.
        await app.Sql("INSERT INTO dohdtr.users (userid, username, password, fname, lname) VALUES (@i, @u, @p, 'Test', @i)",
            ("@i", userid), ("@u", username), ("@p", BCrypt.Net.BCrypt.HashPassword(Password)));
        return (username, userid);
    }

    /// <summary>
    /// With AllowAutoRedirect off, a successful login returns the redirect itself, which lets
    /// callers check it; the factory client still keeps the cookies it is sent.
    /// </summary>
    public static HttpClient Browser(this WebApplicationFactory<Program> app) =>
        app.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });

    /// <summary>Posts the login form; returns the client, still signed in, and the answer.</summary>
    public static async Task<(HttpClient client, HttpResponseMessage response)> SignIn(this WebApplicationFactory<Program> app, string username, string password = Password)
    {
        var client = app.Browser();
        // Reads the page's first form first so its hidden fields are posted back with the
        // credentials.
        var form = Form(await client.GetStringAsync("/Account/Login"), "form");
        Set(form, "Username", username);
        Set(form, "Password", password);
        return (client, await client.PostAsync("/Account/Login", new FormUrlEncodedContent(form)));
    }

    /// <summary>Signed in as the seeded hr_admin.</summary>
    public static async Task<HttpClient> Admin(this WebApplicationFactory<Program> app) => (await app.SignIn("hr_admin", "admin123")).client;

    /// <summary>The fields a form sends: its inputs, checked boxes and selected options.</summary>
    public static List<KeyValuePair<string, string>> Form(string html, string selector)
    {
        // The selector "form" takes the first form in the page; any other value must match the
        // form's id attribute exactly. The match is lazy, so a form ends at its first closing tag.
        var form = Regex.Match(html, selector == "form" ? "<form[^>]*>(.*?)</form>" : $"<form[^>]*id=\"{selector}\"[^>]*>(.*?)</form>", RegexOptions.Singleline);
        Assert.True(form.Success, $"no form {selector}");
        var fields = new List<KeyValuePair<string, string>>();
        // Only input and select tags are collected; group 1 holds an input's attributes, groups 2
        // and 3 a select's attributes and its options.
        foreach (Match tag in Regex.Matches(form.Groups[1].Value, "<input([^>]*)>|<select([^>]*)>(.*?)</select>", RegexOptions.Singleline))
        {
            // Reads only double-quoted attributes and HTML-decodes them, so value="a&amp;b" yields
            // "a&b"; a missing attribute gives null.
            string? Attr(string text, string name) => Regex.Match(text, $"\\b{name}=\"([^\"]*)\"") is { Success: true } m ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
            var input = tag.Groups[1].Value;
            var name = Attr(tag.Groups[1].Success ? input : tag.Groups[2].Value, "name");
            // Tags without a name are skipped, because a browser does not send them either.
            if (name == null) continue;
            if (!tag.Groups[1].Success)
            {
                var option = Regex.Match(tag.Groups[3].Value, "<option[^>]*selected[^>]*>");
                // Sends the value of the first option marked selected, or an empty string when no
                // option is marked.
                fields.Add(new(name, option.Success ? Attr(option.Value, "value") ?? "" : ""));
            }
            else if (Attr(input, "type") is not ("checkbox" or "radio") || input.Contains("checked"))
                fields.Add(new(name, Attr(input, "value") ?? ""));
        }
        return fields;
    }

    /// <summary>
    /// First throws when the field is absent, so a missing field stops the test at once.
    /// </summary>
    public static string Get(List<KeyValuePair<string, string>> form, string name) => form.First(f => f.Key == name).Value;

    public static void Set(List<KeyValuePair<string, string>> form, string name, string value)
    {
        // Removing every entry before adding one leaves a single value per name, even if the form
        // had several; the field moves to the end of the list.
        form.RemoveAll(f => f.Key == name);
        form.Add(new(name, value));
    }

    /// <summary>Opens a form, changes some fields, posts it and returns the JSON answer.</summary>
    public static async Task<JsonElement> Submit(this HttpClient client, string url, string formId, params (string name, string value)[] changes)
    {
        var html = await client.GetStringAsync(url);
        var form = Form(html, formId);
        foreach (var (name, value) in changes) Set(form, name, value);
        // Looks up the opening tag again to read its action, because Form returns only the fields.
        var tag = Regex.Match(html, $"<form[^>]*id=\"{formId}\"[^>]*>").Value;
        var action = WebUtility.HtmlDecode(Regex.Match(tag, "action=\"([^\"]*)\"").Groups[1].Value);
        return await client.PostJson(action, form);
    }

    public static async Task<JsonElement> PostJson(this HttpClient client, string url, IEnumerable<KeyValuePair<string, string>> fields)
    {
        var response = await client.PostAsync(url, new FormUrlEncodedContent(fields));
        // Anything but 200, such as a redirect to the login page, fails the test before JSON
        // parsing.
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
    }
}
