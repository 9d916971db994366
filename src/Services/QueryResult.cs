/*
 * Holds an executed statement, its affected-row count and a message; success means at least one
 * row changed.
 */
namespace Payroll.Services
{
    public class QueryResult
    {
        public string Query { get; set; }
        public int RowsAffected { get; set; }
        public bool Successful => RowsAffected > 0;
        public string Message { get; set; }
        public bool Result => Successful;
    }
}
