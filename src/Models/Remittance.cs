/*
 * Plain record pairing an item amount with NoPayment and NoPaid counts, holding no logic.
 */
namespace Payroll.Models
{
    public class Remittance
    {
        public int Id { get; set; }
        public double Item { get; set; }
        public int NoPayment { get; set; } 
        public int NoPaid { get; set; } 
    }
}
