/*
 * One select-list option as a value and text pair, with lowercase property names.
 */
namespace Payroll.Models.ViewModels
{
    public class SelectListModel
    {
        public string value {get;set;}
        public string text {get;set;}
    }
}
