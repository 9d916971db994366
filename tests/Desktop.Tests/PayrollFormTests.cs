/*
 * Tests the employee payroll form and the classes behind it. The form tests fill every field in
 * lower case through FormDriver.Get, click its buttons, and check the two list boxes. They show
 * that names are title-cased on the way in, that a field which fails validation blocks the add and
 * gets the focus, and that paying asks for the hours of each employee on payroll only. The
 * remaining tests call CFunctions, CPerson, CEmployee and CAddress directly, to pin down
 * validation and the values kept when a setter rejects its input.
 */
using System.Windows.Forms;
using Payroll;
using Xunit;
using static Desktop.Tests.FormDriver;

namespace Desktop.Tests
{
    public class PayrollFormTests
    {
        /// <summary>
        /// Every field gets a valid value in lower case except the first name and wage given, so a
        /// test can spoil one field afterwards to see that field fail.
        /// </summary>
        static void Fill(payrollForm form, string first, string wage, bool onPayroll)
        {
            Get<TextBox>(form, "txtFName").Text = first;
            Get<TextBox>(form, "txtLName").Text = "smith";
            Get<TextBox>(form, "txtAddress").Text = "12 Main St";
            Get<TextBox>(form, "txtApt").Text = "4B";
            Get<TextBox>(form, "txtCity").Text = "boston";
            Get<TextBox>(form, "txtState").Text = "ma";
            Get<TextBox>(form, "txtZip").Text = "02118";
            Get<TextBox>(form, "txtPhone").Text = "6175550100";
            Get<TextBox>(form, "txtTitle").Text = "clerk";
            Get<TextBox>(form, "txtWage").Text = wage;
            Get<CheckBox>(form, "cbOnPayroll").Checked = onPayroll;
        }

        static void Add(payrollForm form, string first, string wage, bool onPayroll)
        {
            Fill(form, first, wage, onPayroll);
            Get<Button>(form, "btnAddEmployee").PerformClick();
        }

        /// <summary>
        /// ListBox has no PerformClick, so this calls the protected Control.OnClick through
        /// reflection to raise the Click event the form uses to load the picked row.
        /// </summary>
        static void Click(Control control) =>
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(control, new object[] { System.EventArgs.Empty });

        [Fact]
        public void AddedEmployeeIsListedAndAPickedRowIsUpdated()
        {
            using (var form = new payrollForm())
            {
                form.Show();
                Add(form, "anna", "20", true);
                Add(form, "bob", "15", false);
                // The lower-case names come back title-cased in the list, and a successful add
                // clears the input fields.
                Assert.Equal(new object[] { "Anna Smith", "Bob Smith" }, new System.Collections.ArrayList(Get<ListBox>(form, "lstEmployeeInfo").Items).ToArray());
                Assert.Equal("", Get<TextBox>(form, "txtFName").Text);

                // Picking a row and raising Click loads that employee back into the fields and
                // switches the form into update mode: Update is enabled and Add is disabled.
                Get<ListBox>(form, "lstEmployeeInfo").SelectedIndex = 1;
                Click(Get<ListBox>(form, "lstEmployeeInfo"));
                Assert.Equal("Bob", Get<TextBox>(form, "txtFName").Text);
                Assert.Equal("15", Get<TextBox>(form, "txtWage").Text);
                Assert.True(Get<Button>(form, "btnUpdateEmployee").Enabled);
                Assert.False(Get<Button>(form, "btnAddEmployee").Enabled);

                Get<TextBox>(form, "txtFName").Text = "robert";
                Get<Button>(form, "btnUpdateEmployee").PerformClick();
                // Update replaces the picked row in place, so the count stays at 2, and the form
                // returns to add mode.
                Assert.Equal("Robert Smith", Get<ListBox>(form, "lstEmployeeInfo").Items[1]);
                Assert.Equal(2, Get<ListBox>(form, "lstEmployeeInfo").Items.Count);
                Assert.True(Get<Button>(form, "btnAddEmployee").Enabled);
            }
        }

        [Fact]
        public void AFailingFieldIsReportedFocusedAndNothingIsAdded()
        {
            using (var form = new payrollForm())
            {
                form.Show();
                Fill(form, "anna", "20", true);
                // A four-digit zip fails validation. One empty reply is given for the message the
                // add is expected to raise.
                Get<TextBox>(form, "txtZip").Text = "0211";
                Answering(() => Get<Button>(form, "btnAddEmployee").PerformClick(), "");
                Assert.Empty(Get<ListBox>(form, "lstEmployeeInfo").Items);
                Assert.True(Get<TextBox>(form, "txtZip").Focused);
                // The failed add keeps the fields as typed, but the first name has already been
                // title-cased.
                Assert.Equal("Anna", Get<TextBox>(form, "txtFName").Text);
            }
        }

        [Fact]
        public void PayingAsksTheHoursOfEachEmployeeOnPayrollAndListsThePay()
        {
            using (var form = new payrollForm())
            {
                form.Show();
                Add(form, "anna", "20", true);
                Add(form, "bob", "15", false);
                Add(form, "carl", "10", true);

                // Only anna and carl are on payroll, so only two replies are supplied: 37.5 hours
                // for anna and "abc" for carl. bob is never asked.
                Answering(() => Get<Button>(form, "btnPayEmployee").PerformClick(), "37.5", "abc");

                Assert.Equal(4, Get<ListBox>(form, "lstPayInfo").Items.Count);
                // Indexes 2 and 3 hold the pay lines, after the two lines ahead of them. 37.5
                // hours at a wage of 20 gives 750.0.
                Assert.Equal("Anna\t\tSmith\t\t750.0", Get<ListBox>(form, "lstPayInfo").Items[2]);
                Assert.Equal("Carl\t\tSmith\t\tinvalid hours provided", Get<ListBox>(form, "lstPayInfo").Items[3]);
            }
        }

        [Fact]
        public void FunctionsCheckLettersStatesAndCase()
        {
            var functions = new CFunctions();
            // IsAlpha accepts spaces but not digits. IsUSState needs a known two-letter code.
            // TitleCase lower-cases everything after the first letter, and an empty string comes
            // back empty.
            Assert.True(functions.IsAlpha("Mary Ann"));
            Assert.False(functions.IsAlpha("R2D2"));
            Assert.True(functions.IsUSState("MA"));
            Assert.False(functions.IsUSState("XX"));
            Assert.False(functions.IsUSState("MAS"));
            Assert.Equal("Mcdonald", functions.TitleCase("mcDONALD"));
            Assert.Equal("", functions.TitleCase(""));
        }

        [Fact]
        public void PersonNamesAreRequired()
        {
            var person = new CPerson { FirstName = "Ann" };
            // Empty names are refused with ArgumentOutOfRangeException, and the refused value is
            // not stored.
            Assert.Throws<System.ArgumentOutOfRangeException>(() => person.FirstName = "");
            Assert.Throws<System.ArgumentOutOfRangeException>(() => person.LastName = "");
            // The last name was never set, so ToString still prints the space after the first
            // name.
            Assert.Equal("Ann ", person.ToString());
        }

        [Fact]
        public void HoursOutsideTheRangeCountAsZeroAndOnlyPayrollEmployeesArePaid()
        {
            // 81 hours is out of range, so the setter stores 0 instead of throwing. 80 is
            // accepted.
            var employee = new CEmployee { Wage = 15, HoursWorked = 81 };
            Assert.Equal(0f, employee.HoursWorked);
            employee.HoursWorked = 80;
            // CalcPay gives 0 while the employee is not on payroll, and wage times hours once it
            // is: 15 × 80 = 1200.
            Assert.Equal(0m, employee.CalcPay());
            employee.OnPayroll = true;
            Assert.Equal(1200m, employee.CalcPay());
        }

        [Fact]
        public void EmptyApartmentOrCityKeepsTheOldValue()
        {
            var address = new CAddress("12 Main St", "4B", "Boston", "MA", "02118");
            // An empty apartment or city is ignored by the setter, so the constructor's values
            // stay and still appear in ToString.
            address.ApartmentNo = "";
            address.City = "";
            Assert.Equal("Address: 12 Main St 4B\r\nBoston, MA 02118\r\n", address.ToString());
        }
    }
}
