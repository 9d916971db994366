#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    internal sealed partial class Views_Edit_JoPayrollFolder_JobOrderPayroll : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<global::Payroll.Models.JobOrderComputationModels.JobOrderPayrollModel>
    {
    }
}
#pragma warning restore 1591
