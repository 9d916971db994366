/*
 * Declares the asynchronous data calls for payroll records, employee and salary-charge lookups,
 * bonuses, enabled payroll dates and user lookup by username, grouped by payroll kind. Most
 * payroll kinds have a fetch, a save and an update, plus generation calls that take a date and
 * usually a salary charge. One working-day count is synchronous.
 */
using Payroll.Models;
using Payroll.Models.EmployeeModels;
using Payroll.Models.JobOrderComputationModels;
using Payroll.Models.RegularComputationModels;

namespace Payroll.Services
{
    /// <summary>
    /// The data calls the controllers and UserService make; DbContext implements them.
    /// </summary>
    public interface IDbContext
    {
        /// <summary>
        /// These per-user fetchers take an optional id, so callers may pass only a userid and leave
        /// id null.
        /// </summary>
        Task<ClothingAllowanceModel> ClothingAllowance(string userid, int? id = null);
        Task<CommunicableAllowanceModel> CommunicableAllowance(string userid, int? id = null);
        /// <summary>
        /// option defaults to 0 when callers leave it out.
        /// </summary>
        Task<IEnumerable<ComputableBaseModel>> ComputablesList(string userid, int option = 0);
        /// <summary>
        /// The table is named by a string passed alongside the row id; the bool reports the
        /// outcome.
        /// </summary>
        Task<bool> DeleteComputable(int id, string table);
        Task<bool> DeleteRemittance(int id, string jobStatus);
        Task<bool> DisableDate(EnableViewModel model);
        /// <summary>
        /// Bonus generation and the bonus, CNA, mid-year and SRI updates report through
        /// QueryResult, not a bool or tuple.
        /// </summary>
        Task<QueryResult> GenerateBonus(string type, DateTime date);
        /// <summary>
        /// Communicable and RATA generation take only a date; the other generators also take a
        /// salary charge.
        /// </summary>
        Task<bool> GenerateCommunicablePayrollBySalaryCharge(DateTime date);
        Task<bool> GenerateHazardPayrollBySalaryCharge(string salaryCharge, DateTime date);
        /// <summary>
        /// Job order generation also takes a type and a range flag.
        /// </summary>
        Task<bool> GenerateJoPayrollBySalaryCharge(string type, string salaryCharge, bool range, DateTime date);
        Task<bool> GenerateLongevityPayrollBySalaryCharge(string salaryCharge, DateTime date);
        Task<bool> GenerateRataPayrollBySalaryCharge(DateTime date);
        Task<bool> GenerateRegularPayrollBySalaryCharge(string salaryCharge, DateTime date);
        Task<bool> GenerateSubsistencePayrollBySalaryCharge(string salaryCharge, DateTime date);
        Task<BonusModel> GetBonusAsync(int id, string type);
        Task<CNAModel> GetCNAAsync(int id);
        Task<string> GetImageAddress(string userid);
        Task<IEnumerable<JobOrderPayrollModel>> GetJOPayrollEnabledByUserid(string userid);
        Task<IEnumerable<Employee>> GetJobOrderEmployeesByDisbursement(string type, string salaryCharge);
        Task<IEnumerable<string>> GetJobOrderSalaryCharges(string type);
        Task<MidYearModel> GetMidYearAsync(int id);
        Task<IEnumerable<EnableViewModel>> GetPayrollDates(string jobStatus);
        Task<IEnumerable<RegularPayrollModel>> GetPayrollEnabledByUserid(string userid);
        /// <summary>
        /// The only lookup here whose result may be null, so callers must check for null as well as
        /// for an empty list.
        /// </summary>
        Task<IEnumerable<Employee>?> GetRegularEmployeesBySalaryCharge(string salaryCharge);
        Task<IEnumerable<string>> GetRegularSalaryCharge();
        Task<SRIModel> GetSRIAsync(int id);
        /// <summary>
        /// tranch, grade and step arrive as strings.
        /// </summary>
        Task<double> GetSalary(string tranch, string grade, string step);
        /// <summary>
        /// GetSavedRegularPayrollBySalaryCharge is declared here, but GetPayrollsBySalaryCharge and
        /// its hazard, longevity and subsistence siblings are not, so code holding only an
        /// IDbContext cannot call them.
        /// </summary>
        Task<IEnumerable<RegularPayrollModel>> GetSavedRegularPayrollBySalaryCharge(string salaryCharge, DateTime date);
        Task<CookiesModel> GetUserByUsernameAsync(string username);
        Task<HazardModel> Hazard(string userid, int? id = null);
        Task<IEnumerable<JOComputationBaseModel>> JoComputablesList(string userid);
        Task<JobOrderPayrollModel> JobOrderPayroll(string userid, int? id = null);
        Task<LongevityModel> Longevity(string userid, int? id = null);
        Task<RataModel> Rata(string userid, int? id = null);
        Task<RegularPayrollModel> RegularPayroll(string userid, int? id = null);
        /// <summary>
        /// Saves and updates return a success flag with a message; only the job order variants name
        /// those tuple fields isSuccess and message.
        /// </summary>
        Task<(bool, string)> SaveClothingAllowanceAsync(ClothingAllowanceModel model);
        Task<(bool, string)> SaveCommunicableAllowanceAsync(CommunicableAllowanceModel model);
        Task<(bool, string)> SaveHazardAsync(HazardModel model);
        Task<(bool isSuccess, string message)> SaveJobOrderPayrollAsync(JobOrderPayrollModel model);
        Task<(bool, string)> SaveLongevityAsync(LongevityModel model);
        Task<(bool, string)> SaveRataAsync(RataModel model);
        Task<(bool, string)> SaveRegularPayrollAsync(RegularPayrollModel model);
        Task<(bool, string)> SaveSubsistenceAsync(SubsistenceModel model);
        Task<bool> SetEnabledDate(EnableViewModel model);
        Task<SubsistenceModel> Subsistence(string userid, int? id = null);
        Task<QueryResult> UpdateBonusAsync(BonusModel model);
        Task<QueryResult> UpdateCNAAsync(CNAModel model);
        Task<(bool, string)> UpdateClothingAllowanceAsync(ClothingAllowanceModel model);
        Task<(bool, string)> UpdateCommunicableAllowanceAsync(CommunicableAllowanceModel model);
        /// <summary>
        /// Completes without a result value, unlike the other update calls.
        /// </summary>
        Task UpdateEmployeeSalary(double salary, string userid, string tranch, string grade, string step);
        Task<(bool, string)> UpdateHazardAsync(HazardModel model);
        Task<(bool isSuccess, string message)> UpdateJobOrderPayrollAsync(JobOrderPayrollModel model);
        Task<(bool, string)> UpdateLongevityAsync(LongevityModel model);
        Task<QueryResult> UpdateMidYearAsync(MidYearModel model);
        Task<(bool, string)> UpdateRataAsync(RataModel model);
        Task<(bool, string)> UpdateRegularPayrollAsync(RegularPayrollModel model);
        Task<QueryResult> UpdateSRIAsync(SRIModel model);
        Task<(bool, string)> UpdateSubsistenceAsync(SubsistenceModel model);
        /// <summary>
        /// The only synchronous member; GetPayrollsBySalaryCharge calls it once per request and
        /// copies its result into every regular payroll model.
        /// </summary>
        int WorkingDays(DateTime date);
    }
}
