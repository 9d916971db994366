/*
 * Paging state for a view: current index, total pages and neighbor-page flags, carried together
 * with an action name, a container string and a string parameter map.
 */
namespace Payroll.Models.ViewModels
{
    public class PageListModel
    {
        public bool HasPreviousPage { get; set; }
        public bool HasNextPage { get; set; }
        public int TotalPages { get; set; }
        public string Action { get; set; }
        public int PageIndex { get; set; }
        public string Container { get; set; }
        public Dictionary<string, string> Parameters { get; set; } 
    }
}
