#pragma warning disable 1591
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCoreGeneratedDocument.Views_Edit_JoPayrollFolder_JobOrderPayrollJs), @"mvc.1.0.view", @"/Views/Edit/JoPayrollFolder/JobOrderPayrollJs.cshtml")]

namespace AspNetCoreGeneratedDocument
{
    #line default
    using System;
    using System.Text.Encodings.Web;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Extensions;
    using Payroll;
    using Payroll.Models;
    using Microsoft.AspNetCore.Mvc.TagHelpers;

    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Edit/JoPayrollFolder/JobOrderPayrollJs.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Edit_JoPayrollFolder_JobOrderPayrollJs : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<object>
    {
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("src", new global::Microsoft.AspNetCore.Html.HtmlString("~/plugins/bootstrap-switch/js/bootstrap-switch.js"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);

        #pragma warning disable 1998
        public override async Task ExecuteAsync()
        {
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "6ddb1e0e60c7828e45ceeda061e4b5569300da746b65389a2efc5c4bad09ef5a4834", async() => {
                return;
            }
            );
            __Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.Razor.TagHelpers.UrlResolutionTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n");
            WriteLiteral("<script id=\"scripts\">\r\n" +
"    $(function () {\r\n" +
"        //SHOW ABSENT DAYS\r\n" +
"        let absent_days = [];\r\n" +
"        $.map($.parseJSON($('#jo_absent_date_list').val()), function (value) {\r\n" +
"            let date = new Date(value);\r\n" +
"            absent_days.push(date);\r\n" +
"        });\r\n" +
"        let month = $('#jo_month').val();\r\n" +
"        let year = $('#jo_year').val();\r\n" +
"        /*\r\n" +
"         * ABSENT DAYS DATE PICKER\r\n" +
"         */\r\n" +
"        $('#jo_absent_date').datepicker('destroy');\r\n" +
"        $('#jo_absent_date').datepicker({\r\n" +
"            title: 'Absent Days',\r\n" +
"            multidate: true,\r\n" +
"            defaultViewDate: new Date(year, +month, 1),\r\n" +
"            daysOfWeekDisabled: [0,6]\r\n" +
"        }).on('changeDate', function (e) {\r\n" +
"            ComputeJoDeductions();\r\n" +
"        });\r\n" +
"\r\n" +
"        if (absent_days.length) {\r\n" +
"            $('#jo_absent_date').datepicker('setDates', absent_days);\r\n" +
"            //console.log($('#regular_absent_date').dat");
            WriteLiteral("epicker('getDates'));\r\n" +
"        }\r\n" +
"\r\n" +
"        $('#jo_range').on('change.bootstrapSwitch', function (e) {\r\n" +
"            if (e.target.checked) {\r\n" +
"                $('#jo_range_text').html(\"Second Half\");\r\n" +
"            }\r\n" +
"            else {\r\n" +
"                $('#jo_range_text').html(\"First Half\");\r\n" +
"            }\r\n" +
"            ComputeJoDeductions();\r\n" +
"        });\r\n" +
"\r\n" +
"        /*\r\n" +
"         * AUTOMATICALLY CALCULATES DEDUCTIONS\r\n" +
"         */\r\n" +
"        $('#jo_create_payroll').find('.input-data').keyup(function () {\r\n" +
"            ComputeJoDeductions();\r\n" +
"        });\r\n" +
"\r\n" +
"        $('#jo_create_payroll').find('.input-data').on('change', function () {\r\n" +
"            if ($(this).attr('id') !== 'regular_minutes_late' && $(this).attr('id') !== 'regular_working_days') {\r\n" +
"                let temp = roundOff($(this).val());\r\n" +
"                $(this).val((+temp).toLocaleString('en', { useGrouping: true }));\r\n" +
"            }\r\n" +
"        });\r\n" +
"\r\n" +
"        /*\r\n" +
"        ");
            WriteLiteral(" * ON MONTH / YEAR CHANGE\r\n" +
"         */\r\n" +
"        $('#jo_month,#jo_year').change(function () {\r\n" +
"            if ($(this).is('select')) {\r\n" +
"                month = $(this).val();\r\n" +
"            }\r\n" +
"            else {\r\n" +
"                year = $(this).val();\r\n" +
"            }\r\n" +
"            ComputeJoDeductions();\r\n" +
"            UpdateDatePicker();\r\n" +
"            $.ajax({\r\n" +
"                url: '/Edit/WorkingDays',\r\n" +
"                method: 'GET',\r\n" +
"                async: true,\r\n" +
"                data:{\r\n" +
"                    month: month,\r\n" +
"                    year: year\r\n" +
"                },\r\n" +
"                success: function(output){\r\n" +
"                    $('#jo_working_days').val(output.wd);\r\n" +
"                }\r\n" +
"            })\r\n" +
"        });\r\n" +
"        function UpdateDatePicker() {\r\n" +
"            $('#jo_absent_date').datepicker('destroy');\r\n" +
"            $('#jo_absent_date').datepicker({\r\n" +
"                multidate: true,\r\n" +
"                defaultViewDate: new Date(year, +month, 1),\r\n" +
"               ");
            WriteLiteral(" daysOfWeekDisabled: [0, 6]\r\n" +
"            });\r\n" +
"        }\r\n" +
"    });\r\n" +
"</script>");
        }
        #pragma warning restore 1998
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; }
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; }
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; }
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<object> Html { get; private set; }
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private string __tagHelperStringValueBuffer;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                return __backed__tagHelperScopeManager ?? (__backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope));
            }
        }
        private global::Microsoft.AspNetCore.Mvc.Razor.TagHelpers.UrlResolutionTagHelper __Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper;
    }
}
#pragma warning restore 1591
