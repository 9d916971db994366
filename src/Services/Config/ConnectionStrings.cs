namespace Payroll.Services.Config
{
    /// <summary>
    /// The "ConnectionStrings" section of the settings.
    /// </summary>
    public class ConnectionStrings
    {
        public string LiveConnection { get; set; }
        public string LocalConnection { get; set; }
    }
}
