/*
 * Drives the pay calculator form the way a user would. Each test finds controls by name through
 * FormDriver.Get, fills the employee and pay fields, clicks Calculate, and reads the gross, tax
 * and net boxes as strings. Open gives every test the same employee and a 20% tax, so each
 * expected triple is gross, then a fifth of it, then the rest. The tests cover piece pay with and
 * without overtime, monthly salary, base salary plus commission, rejected input and the reset
 * button.
 */
using System.Drawing;
using System.Windows.Forms;
using PayRoll;
using Xunit;
using static Desktop.Tests.FormDriver;

namespace Desktop.Tests
{
    public class CalculatorTests
    {
        /// <summary>
        /// Sets only the fields every pay type needs. The caller fills the fields for its own pay
        /// type before it calls Calculate.
        /// </summary>
        static Form1 Open(string payType)
        {
            var form = new Form1();
            // The form must be shown first: PerformClick does nothing on a button that cannot be
            // selected, and a control on a hidden form cannot be selected.
            form.Show();
            Get<TextBox>(form, "textBoxFirstName").Text = "Ann";
            Get<TextBox>(form, "textBoxLastName").Text = "Lee";
            Get<TextBox>(form, "textBoxEmpNo").Text = "7";
            Get<ComboBox>(form, "comboBoxPayType").SelectedItem = payType;
            Get<TextBox>(form, "textBoxTax").Text = "20";
            return form;
        }

        /// <summary>
        /// Returns gross, tax payable and net in that order, which is the order of every expected
        /// array below.
        /// </summary>
        static string[] Results(Form1 form) => new[]
        {
            Get<TextBox>(form, "textBoxGrossSalary").Text, Get<TextBox>(form, "textBoxTaxPayable").Text, Get<TextBox>(form, "textBoxNetSalary").Text
        };

        static void Calculate(Form1 form) => Get<Button>(form, "buttonCalculate").PerformClick();

        [Fact]
        public void PiecePayWithAndWithoutOverTime()
        {
            using (var form = Open("Piece Pay"))
            {
                Get<TextBox>(form, "textBoxRatePerHour").Text = "12.5";
                Get<TextBox>(form, "textBoxNormalHours").Text = "40";
                Calculate(form);
                // 12.5 an hour for 40 hours gives a gross of 500, tax of 100 at 20%, and a net of
                // 400.
                Assert.Equal(new[] { "500", "100", "400" }, Results(form));

                Get<ComboBox>(form, "comboBoxOtSelection").SelectedItem = "OverTime";
                Get<TextBox>(form, "textBoxOverTimeRate").Text = "18";
                Get<TextBox>(form, "textBoxOverTimeHours").Text = "5";
                Calculate(form);
                // 18 for each of 5 overtime hours adds 90, so the gross is 590, the tax 118 and
                // the net 472. The overtime amount box shows the 90 by itself.
                Assert.Equal(new[] { "590", "118", "472" }, Results(form));
                Assert.Equal("90", Get<TextBox>(form, "textBoxOverTimeAmount").Text);
            }
        }

        [Fact]
        public void SalaryIsFourWeeksOfPay()
        {
            using (var form = Open("Salary"))
            {
                Get<TextBox>(form, "textBoxRatePerHour").Text = "12.5";
                Get<TextBox>(form, "textBoxNormalHours").Text = "40";
                Calculate(form);
                // The same 500 of weekly pay counted over four weeks gives 2000, then 400 tax and
                // 1600 net, and the period box reads Monthly.
                Assert.Equal(new[] { "2000", "400", "1600" }, Results(form));
                Assert.Equal("Monthly", Get<TextBox>(form, "textBoxPeriod").Text);
            }
        }

        [Fact]
        public void CommissionIsAddedToTheBaseSalary()
        {
            using (var form = Open("Commision + Salary"))
            {
                Get<TextBox>(form, "textBoxBaseSalary").Text = "1500";
                Get<TextBox>(form, "textBoxSaleAmount").Text = "10000";
                Get<TextBox>(form, "textBoxCommissionPercent").Text = "5";
                Calculate(form);
                // 5% of 10000 in sales gives a commission of 500, which is added to the base of
                // 1500 for a gross of 2000.
                Assert.Equal(new[] { "2000", "400", "1600" }, Results(form));
                Assert.Equal("500", Get<TextBox>(form, "textBoxCommissionAmount").Text);
            }
        }

        [Fact]
        public void BadInputTurnsTheBoxRedAndShowsNoResult()
        {
            using (var form = Open("Piece Pay"))
            {
                Get<TextBox>(form, "textBoxRatePerHour").Text = "twelve";
                Get<TextBox>(form, "textBoxNormalHours").Text = "40";
                // The rate "twelve" does not parse, so the click runs inside FormDriver's
                // Answering helper with the replies it is given.
                Answering(() => Calculate(form), "", "", "", "");
                Assert.Equal(Color.Red, Get<TextBox>(form, "textBoxRatePerHour").BackColor);
                // After a failed calculation the result boxes hold zeros. They are not left empty
                // and do not keep an earlier result.
                Assert.Equal(new[] { "0", "0", "0" }, Results(form));
            }
        }

        [Fact]
        public void ResetClearsTheForm()
        {
            using (var form = Open("Piece Pay"))
            {
                Get<TextBox>(form, "textBoxRatePerHour").Text = "12.5";
                Get<TextBox>(form, "textBoxNormalHours").Text = "40";
                Calculate(form);
                // Reset leaves the result boxes empty rather than at zero, clears the employee
                // fields, and disables the piece pay group again even though Piece Pay was chosen.
                Get<Button>(form, "buttonReset").PerformClick();
                Assert.Equal("", Get<TextBox>(form, "textBoxFirstName").Text);
                Assert.Equal(new[] { "", "", "" }, Results(form));
                Assert.False(Get<GroupBox>(form, "groupBoxPiecePay").Enabled);
            }
        }
    }
}
