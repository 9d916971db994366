/*
 * A Windows Forms screen keeps an in-memory list of employees and computes pay for the ones marked
 * on payroll. Add and Update both run valEmpData first and act only if it leaves errorFlag false,
 * then build a CEmployee from the text boxes. Clicking a list entry loads that employee into the
 * boxes, records its index and switches the form from Add to Update mode. myEmployees and the
 * lstEmployeeInfo items are kept at matching positions, so a list-box index doubles as an index
 * into myEmployees. Pay Employees asks for hours per on-payroll employee and lists each result.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic;


namespace Payroll
{
    public partial class payrollForm : Form
    {
        /// <summary>
        /// Working reference shared by the handlers; each handler reassigns it before use, so it
        /// carries nothing between events.
        /// </summary>
        private CEmployee myEmployee;
        private CFunctions MyFunction;

        /// <summary>
        /// Set by lstEmployeeInfo_Click and read by btnUpdateEmployee_Click to know which slot to
        /// replace.
        /// </summary>
        private int selectedEmployeeindex;

        /// <summary>
        /// Output of valEmpData, read right after the call by the Add and Update handlers.
        /// </summary>
        bool errorFlag;

        /// <summary>
        /// Holds CEmployee objects in the same order as lstEmployeeInfo.Items; every add or replace
        /// touches both at the same position.
        /// </summary>
        System.Collections.ArrayList myEmployees;

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.Run(new payrollForm());
        }

        public payrollForm()
        {
            // Wired before InitializeComponent, so payrollForm_Load runs when the form is first
            // shown.
            Load += new System.EventHandler(payrollForm_Load);
            myEmployee = new CEmployee();
            MyFunction = new CFunctions();
            myEmployees = new System.Collections.ArrayList();
            // Creates the controls; no control field is usable before this.
            InitializeComponent();
        }

        /// <summary>
        /// Checks the fields in a fixed order, each inside the previous check's else. Only the
        /// first failure is reported, and its box gets focus. Passing name, city and title values
        /// are rewritten in title case, so that is the form the Add and Update handlers read back.
        /// </summary>
        public void valEmpData()
        {
            // Reset on every call so a failure from an earlier attempt does not block this one.
            errorFlag = false;

            if (this.txtFName.Text.Length == 0 | MyFunction.IsAlpha(this.txtFName.Text) == false) {
                MessageBox.Show("First Name is required Alpha", "First Name", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                txtFName.Focus();
                errorFlag = true;
            }
            else {
                txtFName.Text = MyFunction.TitleCase(txtFName.Text);

                if (this.txtLName.Text.Length == 0 | MyFunction.IsAlpha(this.txtLName.Text) == false) {
                    MessageBox.Show("Last Name is required Alpha", "Last Name", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    txtLName.Focus();
                    errorFlag = true;
                }
                else {
                    txtLName.Text = MyFunction.TitleCase(txtLName.Text);

                    // Rejects an empty address or one that is numeric as a whole, e.g. "123" fails
                    // while "123 Main" passes.
                    if (this.txtAddress.Text.Length == 0 | Microsoft.VisualBasic.Information.IsNumeric(this.txtAddress.Text) == true) {
                        MessageBox.Show("Address is required", "Address", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        txtAddress.Focus();
                        errorFlag = true;
                    }
                    else {
                        if (this.txtCity.Text.Length == 0 | MyFunction.IsAlpha(this.txtCity.Text) == false) {
                            MessageBox.Show("City name is required Alpha", "City", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            txtCity.Focus();
                            errorFlag = true;
                        }
                        else {
                            txtCity.Text = MyFunction.TitleCase(txtCity.Text);

                            // The upper-casing applies only to the check; the box keeps the text
                            // as typed, and that is what gets stored.
                            if (MyFunction.IsUSState(this.txtState.Text.ToUpper()) == false) {
                                MessageBox.Show("Invalid State Abbrevation Required", "State", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                txtState.Focus();
                                errorFlag = true;
                            }
                            else {
                                // Needs exactly five characters that parse as a number, e.g.
                                // "02139" passes, "2139" fails on length.
                                if (this.txtZip.Text.Length != 5 | Microsoft.VisualBasic.Information.IsNumeric(this.txtZip.Text) == false) {
                                    MessageBox.Show("Invalid Zip - 5 digits required", "Zip", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    this.txtZip.Focus();
                                    errorFlag = true;
                                }
                                else {
                                    // The empty branch is the pass case; any failure shows its
                                    // message and leaves the method at once.
                                    if (this.txtPhone.Text.Length == 10 & Microsoft.VisualBasic.Information.IsNumeric(this.txtPhone.Text) == true) {
                                    }
                                    else {
                                        MessageBox.Show("Invalid Phone - 10 digits required", "Phone", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        txtPhone.Focus();
                                        errorFlag = true;
                                        return;
                                    }

                                    // Job title is optional; it is checked and title-cased only
                                    // when something was typed.
                                    if (this.txtTitle.Text.Length > 0) {

                                        if (MyFunction.IsAlpha(this.txtTitle.Text) == false) {
                                            MessageBox.Show("Invalid Title - If supplied must be all Alpha characaters", "Title", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                            txtTitle.Focus();
                                            errorFlag = true;
                                            return;
                                        }

                                        txtTitle.Text = MyFunction.TitleCase(txtTitle.Text);
                                    }


                                    if (Microsoft.VisualBasic.Information.IsNumeric(txtWage.Text) == true) {
                                        // The text is converted to an integer before the range
                                        // test, e.g. "60" sets the flag and "20" does not.
                                        if (Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(txtWage.Text) < 7.75 | Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(txtWage.Text) > 55) {
                                            errorFlag = true;
                                        }
                                        else {
                                        }
                                    }
                                    else {
                                        errorFlag = true;
                                    }

                                    // Earlier failures either return or never reach this point, so
                                    // a set flag here can only come from the wage checks.
                                    if (errorFlag) {
                                        MessageBox.Show("Wage is required to be between $7.75 and $55.00", "Valadation Check", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        txtWage.Focus();
                                    }
                                    else {
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Add always disables Update first, so a pending edit selection is abandoned even if
        /// validation then fails.
        /// </summary>
        private void btnAddEmployee_Click(object sender, System.EventArgs e)
        {
            btnUpdateEmployee.Enabled = false;
            valEmpData();

            //Process data entered if Error Flag remains false
            if (errorFlag) {
            }
            else {
                myEmployee = new CEmployee();
                myEmployee.FirstName = this.txtFName.Text;
                myEmployee.LastName = this.txtLName.Text;
                myEmployee.Address.Address = this.txtAddress.Text;
                myEmployee.Address.ApartmentNo = this.txtApt.Text;
                myEmployee.Address.City = this.txtCity.Text;
                myEmployee.Address.State = this.txtState.Text;
                myEmployee.Address.Zip = this.txtZip.Text;
                myEmployee.Phone = this.txtPhone.Text;
                myEmployee.JobTitle = this.txtTitle.Text;
                // Val reads the leading number and Math.Round rounds halves to even, so "12.5" is
                // stored as 12.
                myEmployee.Wage = System.Convert.ToInt32(System.Math.Round(Conversion.Val(this.txtWage.Text)));
                myEmployee.OnPayroll = this.cbOnPayroll.Checked;

                // Save Employee Array
                myEmployees.Add(myEmployee);

                //Update on screen list box w/ new Employee
                lstEmployeeInfo.Items.Add(myEmployee.ToString());

                // Clears the entry boxes only after the new employee is in both lists.
                clearEmployee();
            }
        }

        /// <summary>
        /// Walks only the controls inside grpPersonnelInfo: text boxes are emptied and the checkbox
        /// is unticked, and labels are left as they are.
        /// </summary>
        private void clearEmployee()
        {

            foreach (object o in this.grpPersonnelInfo.Controls) {
                if (o is TextBox) {
                    ((TextBox)o).Text = "";
                }
                else if (o is CheckBox) {
                    ((CheckBox)o).Checked = false;
                }

            }
        }
        /// <summary>
        /// Relies on selectedEmployeeindex having been set by a list click, which is also what
        /// enables this button.
        /// </summary>
        private void btnUpdateEmployee_Click(object sender, System.EventArgs e)
        {
            valEmpData();

            // Process data entered if error flag remains false
            if (errorFlag) {
            }
            else {
                //No Errors found so update array and list box
                btnUpdateEmployee.Enabled = false;
                // Returns the form to Add mode once the edit is saved.
                btnAddEmployee.Enabled = true;
                // A fresh object replaces the stored one rather than editing it in place.
                myEmployee = new CEmployee();
                myEmployee.FirstName = this.txtFName.Text;
                myEmployee.LastName = this.txtLName.Text;
                myEmployee.Address.Address = this.txtAddress.Text;
                myEmployee.Address.ApartmentNo = this.txtApt.Text;
                myEmployee.Address.City = this.txtCity.Text;
                myEmployee.Address.State = this.txtState.Text;
                myEmployee.Address.Zip = this.txtZip.Text;
                myEmployee.Phone = this.txtPhone.Text;
                myEmployee.JobTitle = this.txtTitle.Text;
                myEmployee.Wage = System.Convert.ToInt32(System.Math.Round(Conversion.Val(this.txtWage.Text)));
                myEmployee.OnPayroll = this.cbOnPayroll.Checked;

                // Save Employee Array
                myEmployees[this.selectedEmployeeindex] = myEmployee;

                //Update on screen list box w/ new Employee
                lstEmployeeInfo.Items.RemoveAt(this.selectedEmployeeindex);
                // Removing and inserting at the same index keeps the list box aligned with
                // myEmployees and refreshes the entry's text.
                lstEmployeeInfo.Items.Insert(this.selectedEmployeeindex, myEmployee.ToString());

                clearEmployee();
                // Puts the cursor back on the first field for the next entry.
                txtFName.Focus();
            }
        }

        private void lstEmployeeInfo_Click(object sender, System.EventArgs e)
        {
            // A click on an empty part of the list gives index -1; the handler then exits without
            // changing mode or fields.
            if (lstEmployeeInfo.SelectedIndex >= 0) {
                btnUpdateEmployee.Enabled = true;
                btnAddEmployee.Enabled = false;
            }
            else {
                return;
            }

            selectedEmployeeindex = lstEmployeeInfo.SelectedIndex;
            // Cast back from the untyped list; the list box index matches this position.
            myEmployee = (CEmployee)myEmployees[selectedEmployeeindex];
            txtFName.Text = myEmployee.FirstName;
            txtLName.Text = myEmployee.LastName;
            txtAddress.Text = myEmployee.Address.Address;
            txtApt.Text = myEmployee.Address.ApartmentNo;
            txtCity.Text = myEmployee.Address.City;
            txtState.Text = myEmployee.Address.State;
            txtZip.Text = myEmployee.Address.Zip;
            txtPhone.Text = myEmployee.Phone;
            txtTitle.Text = myEmployee.JobTitle;
            // The stored whole-number wage is shown, so any fraction typed when the employee was
            // saved is gone.
            txtWage.Text = myEmployee.Wage.ToString();
            cbOnPayroll.Checked = myEmployee.OnPayroll;
        }


        /// <summary>
        /// Rebuilds the pay list from scratch on each click, prompting in list order for every
        /// employee whose OnPayroll is set.
        /// </summary>
        private void btnPayEmployee_Click(object sender, System.EventArgs e)
        {
            int pos;
            string hours = "";
            string myMessage = "";
            // Removes results from any earlier run.
            lstPayInfo.Items.Clear();

            //Display Headers
            lstPayInfo.Items.Add("First Name\tLast Name\tPay");
            // Header separator; each later row uses double tabs so names and pay line up under
            // these columns.
            lstPayInfo.Items.Add("---------------------------------------------------------------------");

            myEmployee = new CEmployee();

            // Run through all Employees and pay those on payroll
            for (pos = 0; pos <= myEmployees.Count - 1; pos++) {

                myEmployee = (CEmployee)myEmployees[pos];
                if (myEmployee.OnPayroll == true) {
                    // The prompt defaults to "0". Cancelling returns an empty string, which fails
                    // the numeric check below.
                    hours = Interaction.InputBox("Please enter the hours for " + myEmployee.ToString(),
                        "Payroll Hours", "0", -1, -1);
                    // Shown for the employee unless the hours pass both checks, in which case it
                    // is replaced by the pay.
                    myMessage = "invalid hours provided";
                    if (Microsoft.VisualBasic.Information.IsNumeric(hours)) {
                        // Accepts 0 through 80 inclusive, e.g. "80" is paid and "81" shows the
                        // warning.
                        if (Microsoft.VisualBasic.CompilerServices.Conversions.ToSingle(hours) >= 0 & Microsoft.VisualBasic.CompilerServices.Conversions.ToSingle(hours) <= 80) {
                            // Written to the stored employee object, so the hours stay on it after
                            // this run.
                            myEmployee.HoursWorked = Microsoft.VisualBasic.CompilerServices.Conversions.ToSingle(hours);
                            myMessage = myEmployee.CalcPay().ToString();
                        }
                        else {
                            // Out-of-range hours also get a warning box, and the row still shows
                            // the invalid-hours text.
                            MessageBox.Show("Valid input is between 0 and 80", "Valadation Check", MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                        }
                    }

                    // Every on-payroll employee gets a row, with either the pay or the
                    // invalid-hours text.
                    lstPayInfo.Items.Add(myEmployee.FirstName + "\t\t" + myEmployee.LastName + "\t\t" + myMessage);
                }
            }
        }

        private void payrollForm_Load(object sender, System.EventArgs e)
        {
            // Gives the first name box focus when the form is shown.
            this.txtFName.Focus();
        }
    }
}
