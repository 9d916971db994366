/*
 * Describes a table row as a list of ColumnEz cells plus optional styles and a Generate flag that
 * defaults to true. The factories copy the given columns into a new list, and Condition sets the
 * flag and returns the same row so calls can chain.
 */
namespace Payroll.PDFEZ.Models
{
	public class RowEz
	{
		public List<ColumnEz> Columns { get; private set; }
		private string Classes { get; set; }
		public string? Styles { get; set; }
		public bool Generate { get; set; } = true;


		public RowEz()
		{
			this.Columns = new List<ColumnEz>();
		}

		/// <summary>
		/// ToList copies the array, so later changes to the caller's array do not reach the row.
		/// </summary>
		public static RowEz Create(params ColumnEz[] columns)
		{
			return new RowEz
			{
				Columns = columns.ToList()
			};
		}

		public static RowEz Create(IEnumerable<ColumnEz> columns)
		{
			return new RowEz
			{
				Columns = columns.ToList()
			};
		}

		public virtual RowEz Condition(bool condition)
		{
			this.Generate = condition;

			return this;
		}
		public void AddColumn(ColumnEz column)
		{
			this.Columns.Add(column);
		}
		/// <summary>
		/// Appends after any existing columns and keeps their order.
		/// </summary>
		public void AddColumns(IEnumerable<ColumnEz> columns)
		{
			this.Columns.AddRange(columns);
		}
	}
}
