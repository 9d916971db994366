/*
 * Runs a Windows Forms payroll calculator. Picking a pay type enables the matching group of
 * inputs; the user then enters a tax percentage and clicks Calculate to get gross, tax and net
 * figures. Calculate checks the names, employee number, pay type and tax, then picks one of four
 * paths from the two combo boxes' text: piece pay, piece pay with overtime, salary, or commission
 * plus salary. Each path parses its inputs into private double fields, then calls pay, tax and net
 * methods in that order, each reading fields the previous one wrote. Bad input turns red and
 * raises a message box, and the selection handlers and Reset clear the fields and their colours.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;


namespace PayRoll
{
    /// <summary>
    /// The form holds the UI and all of its state: parsed inputs and results live in instance
    /// fields that persist between clicks, so each calculation depends on what the validators last
    /// wrote.
    /// </summary>
    public class Form1 : Form
    {
        // Creation of a global string comboBoxPay so that it can be used throughout the form to compare values.
        private string comboBoxPay;

        // Creation of a tempDefault property so that the textbox can be preset with a default value.
        private double tempDefault;

        // globalVariables to overcome the issue of the divide by choice button to be use by the other option methods
        private double tempGlobalPay;
        /// <summary>
        /// These hold the figures last shown in the display boxes; on the salary path they hold the
        /// multiplied monthly values, not the weekly ones left in PiecePay, TaxPayable and NetPay.
        /// </summary>
        private double tempGlobalTax;
        private double tempGlobalNetSalary;

        //Instantiate all fields so that they can be re-used.
        private static string REGX = @"^[\p{L}''--']{1,40}$";
        /// <summary>
        /// Matches a whole name of 1 to 40 characters drawn from Unicode letters and the
        /// punctuation in the class; the anchors and the {1,40} make an empty box fail, and digits
        /// or spaces fail too, so "Anne2" and "Mary Ann" are both rejected.
        /// </summary>
        private static Regex pattern = new Regex(REGX);
        /// <summary>
        /// Each numeric field is filled by its validator through TryParse's out argument, which
        /// writes 0 when parsing fails, and is read later by the calculate methods.
        /// </summary>
        private double EmpNo;
        private double Tax;
        /// <summary>
        /// Written by whichever tax method ran last and read by the matching net method, so the tax
        /// call must come before the net call.
        /// </summary>
        private double TaxPayable;
        private double NetPay;
        private double SalaryCommissionPay;
        private double PiecePay;
        private double PiecePayAndOverTime;
        private double RatePerHour;
        private double NormalHours;
        private double OverTimeRate;
        private double OverTimeHours;
        private double OverTimeAmount;
        private double SaleAmount;
        private double CommissionPercent;
        private double CommissionAmount;
        private double BaseSalary;
        /// <summary>
        /// Set only when the matching name passes validation; a failed check leaves the previous
        /// value in place.
        /// </summary>
        private string last_Name;
        private string first_Name;

        /// <summary>
        /// Rebuilds the input layout for the chosen pay type: it sets the pay period, enables one
        /// input group, clears the others and empties the display.
        /// </summary>
        private void comboBoxPayType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // If PiecePay has been selected then proceed with the specific code logic
            if (comboBoxPayType.Text == "Piece Pay")
            {
                // textBoxPeriod is read-only in the designer, so these assignments are the only
                // way it gets a value.
                textBoxPeriod.Text = "Weekly";

                // Make the groupBoxPiecePay visible and set its values
                groupBoxPiecePay.Enabled = true;
                // clearGroupBoxPiecePay sets the boxes to WhiteSmoke, so setGroupBoxPiecePayWhite
                // has to run after it or the enabled fields stay grey.
                clearGroupBoxPiecePay();

                // Clear the OverTime, do not enable it
                clearGroupBoxOverTime();
                // Overtime starts off on each pay-type change; only picking "OverTime" in
                // comboBoxOtSelection turns it back on.
                groupBoxOverTime.Enabled = false;

                // Create a set white method to overTime fields
                setGroupBoxPiecePayWhite();

                // Displays whenever a user selects commission and salary
                setTextBoxTaxWhite();

                // you can clear the commission fields but don't put a condition.
                groupBoxCommissionAndSalary.Enabled = false;
                // Clearing the commission inputs here stops values typed under another pay type
                // from staying on screen.
                clearGroupBoxCommissionAndSalary();

                // Place the clear method for display in here as well as piecePay
                clearGroupBoxDisplay();


                // override nested logic do not place comboBoxOtSelection=false
                comboBoxOtSelection.Enabled = true;
            }

            // Else if please proceed with the specific code logic
            else if (comboBoxPayType.Text == "Salary")
            {
                // Salary reuses the rate and hours inputs of the piece pay group; validateSalary
                // multiplies the weekly figures by 4 to make them monthly.
                textBoxPeriod.Text = "Monthly";
                // Make the groupBoxPiecePay visible and set its values
                groupBoxPiecePay.Enabled = true;

                // Clear the groupBoxPiecePay properties by calling the appropriate method
                clearGroupBoxPiecePay();

                // Create a set white method to overTime fields
                setGroupBoxPiecePayWhite();

                // Displays whenever a user selects commission and salary
                setTextBoxTaxWhite();


                // you can clear the commission fields but don't put a condition.
                groupBoxCommissionAndSalary.Enabled = false;
                // clearGroupBoxDisplay below also empties textBoxTax, so any tax rate typed
                // earlier has to be entered again after changing pay type.
                clearGroupBoxCommissionAndSalary();

                // Place the clear method for display in here as well as piecePay
                clearGroupBoxDisplay();


                // OverTime does not apply for Salary
                groupBoxOverTime.Enabled = false;
                // Together with disabling comboBoxOtSelection below, this keeps the overtime
                // inputs out of reach for Salary.
                clearGroupBoxOverTime();


                // override nested logic do not place comboBoxOtSelection=false
                comboBoxOtSelection.Enabled = false;
            }

            // Else please proceed with the specific code logic
            else
            {
                // This branch covers any text other than the first two options, which in practice
                // is "Commision + Salary".
                textBoxPeriod.Text = "Monthly";

                // Enable groupBox1CommissionAndSalary and set all the appropriate fields
                groupBoxCommissionAndSalary.Enabled = true;
                // Enabling the group does not change colours, so this call whitens the three
                // editable commission boxes.
                enableGroupBoxCommissionAndSalary();

                // Displays whenever a user selects commission and salary
                setTextBoxTaxWhite();

                // Disable groupBox2PiecePay
                groupBoxPiecePay.Enabled = false;
                // Clearing the piece pay group also resets comboBoxOtSelection's text, so an
                // earlier overtime choice does not carry over.
                clearGroupBoxPiecePay();


                // Disable groupBoxOverTime and make sure that no fields are active.
                groupBoxOverTime.Enabled = false;
                // Overtime applies only to piece pay, so its inputs are emptied and locked here.
                clearGroupBoxOverTime();


                // Clear all the fields in groupBoxDisplay
                clearGroupBoxDisplay();
            }

            // This is to keep the string comboBoxPay up to date, so if you keep on choosing new items in the the comboBox then
            // it will keep this string up to date.
            comboBoxPay = comboBoxPayType.Text;
        }

        /// <summary>
        /// Turns the overtime group on or off for piece pay; any other text, such as an empty
        /// selection, changes nothing.
        /// </summary>
        private void comboBoxOtSelection_SelectedIndexChanged(object sender, EventArgs e)
        {
            // non nested if else.
            // If OverTime has been selected then proceed with the specific code logic
            if (comboBoxOtSelection.Text == "OverTime")
            {
                // Enable groupBoxOverTime
                groupBoxOverTime.Enabled = true;
                // Only the rate box is whitened; the hours and amount boxes keep the back colour
                // they already had.
                enableGroupBoxOverTime();

                // Disable groupBoxCommissionAndSalary
                groupBoxCommissionAndSalary.Enabled = false;
                // The commission group is cleared again so that its inputs stay inert while
                // overtime is shown.
                clearGroupBoxCommissionAndSalary();
            }

            // Else please proceed with the specific code logic
            else if (comboBoxOtSelection.Text == "No OverTime")
            {
                // Disable groupBoxOvertime
                clearGroupBoxOverTime();
                // clearGroupBoxOverTime empties the overtime amount output as well, and the
                // display is cleared below so no stale overtime total stays visible.
                groupBoxOverTime.Enabled = false;

                // Set all the textboxes to empty in the display except tax
                clearGroupBoxDisplayExceptTax();
            }

            // Otherwise do nothing
            else
            {

            }
        }


        /// <summary>
        /// InitializeComponent does not assign this container, so it stays null and the null check
        /// in Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // Form1 class definition constructor
        public Form1()
        {
            // This must run before any handler touches the control fields; Load, which fills the
            // combo boxes, fires only after the constructor returns.
            InitializeComponent();
        }

        // firstLastNameValidation passed as a string type argument and returns TRUE or FALSE
        private bool validateFirstLastName(string name)
        {
            // Delegates to the shared static Regex, so both name boxes follow the same rule.
            return pattern.IsMatch(name);
        }

        // This method will activate putting all the comboBox items into the correct object.
        private void Form1_Load(object sender, EventArgs e)
        {
            // Setting up the comboBoxPayType items for the drop-down menu
            comboBoxPayType.Items.Add("Piece Pay");
            // The item strings must match the literals that the handlers, option and
            // validateComboPayType compare against, spelling included; "Commision + Salary" is
            // spelled the same way in every place.
            comboBoxPayType.Items.Add("Salary");
            comboBoxPayType.Items.Add("Commision + Salary");

            //Setting up the comboBoxOtSelection items for the drop-down menu
            comboBoxOtSelection.Items.Add("No OverTime");
            // "No OverTime" and "OverTime" are the only two values
            // comboBoxOtSelection_SelectedIndexChanged acts on.
            comboBoxOtSelection.Items.Add("OverTime");

            // Set the tax textbox background
            textBoxTax.BackColor = Color.WhiteSmoke;
        }

        /// <summary>
        /// On failure this shows a message box and turns the box red before returning false; on
        /// success it stores the text and whitens the box.
        /// </summary>
        private bool dataValidation_First_Name()
        {
            // Toast message added to validation to enhance the user experience.
            // Makes use of TRUE or FALSE.
            if (!validateFirstLastName(textBoxFirstName.Text))
            {
                // The message box is modal, so startValidation's remaining checks wait until the
                // user dismisses it.
                MessageBox.Show("Please enter a valid First Name...");
                textBoxFirstName.BackColor = Color.Red;

                return false;
            }
            else
            {
                first_Name = textBoxFirstName.Text;
                textBoxFirstName.BackColor = Color.White;
                return true;
            }
        }

        /// <summary>
        /// Same steps as the first-name check, with the branches swapped.
        /// </summary>
        private bool dataValidation_Last_Name()
        {
            // Toast message added to validation to enhance the user experience.
            // Makes use of TRUE or FALSE.
            if (validateFirstLastName(textBoxLastName.Text))
            {
                // The accepted text is stored as typed, with no trimming.
                last_Name = textBoxLastName.Text;
                textBoxLastName.BackColor = Color.White;
                return true;
            }
            else
            {
                MessageBox.Show("Please enter a valid Last Name...");
                textBoxLastName.BackColor = Color.Red;

                return false;
            }
        }


        // These methods will be called in the buttonCalculate_Click method
        private bool validateFirstName()
        {
            // Returns exactly what dataValidation_First_Name returns, including its message box
            // and colour changes.
            if (dataValidation_First_Name())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private bool validateLastName()
        {
            // Returns exactly what dataValidation_Last_Name returns.
            if (dataValidation_Last_Name())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        // validateEmpNo has a condition statement to return true or false if user inputs are correct
        // it also checks for user errors by alerting the user if there is an invlaid input entered
        private bool validateEmpNo()
        {
            // Parse the users input to its correct data type
            bool validate = double.TryParse(textBoxEmpNo.Text, out EmpNo);
            // TryParse uses the current culture, so the decimal and thousands separators follow
            // the system settings; any double is accepted, including negatives and fractions such
            // as 12.5.
            if (validate == false)
            {
                MessageBox.Show("Please enter a valid employee Number");
                textBoxEmpNo.BackColor = Color.Red;

                return false;
            }
            else
            {
                textBoxEmpNo.BackColor = Color.White;
                return true;
            }
        }

        /// <summary>
        /// Tax is a percentage: 20 means 20 percent, later divided by 100 in the tax methods.
        /// </summary>
        private bool validateTax()
        {
            // Parse the users input to its correct data type
            bool validate = double.TryParse(textBoxTax.Text, out Tax);
            // On failure Tax becomes 0, but the calculation never runs because startValidation
            // requires this check to pass.
            if (validate == false)
            {
                MessageBox.Show("Please enter a number for tax");
                textBoxTax.BackColor = Color.Red;

                return false;
            }
            else
            {
                textBoxTax.BackColor = Color.White;
                return true;
            }
        }

        /// <summary>
        /// Used by the piece pay, overtime and salary paths.
        /// </summary>
        private bool validateRatePerHour()
        {
            // Parse the users input to its correct data type
            bool validate = double.TryParse(textBoxRatePerHour.Text, out RatePerHour);
            if (validate == false)
            {
                MessageBox.Show("Please enter a number for Rate per hour");
                textBoxRatePerHour.BackColor = Color.Red;

                return false;
            }
            else
            {
                textBoxRatePerHour.BackColor = Color.White;
                return true;
            }
        }

        /// <summary>
        /// Also used by the salary path, where the hours count as one week.
        /// </summary>
        private bool validateNormalHours()
        {
            // Parse the users input to its correct data type
            bool validate = double.TryParse(textBoxNormalHours.Text, out NormalHours);
            if (validate == false)
            {
                MessageBox.Show("Please enter a number normal hours");
                textBoxNormalHours.BackColor = Color.Red;

                return false;
            }
            else
            {
                textBoxNormalHours.BackColor = Color.White;
                return true;
            }
        }

        /// <summary>
        /// Checked only on the overtime path.
        /// </summary>
        private bool validateOverTimeRate()
        {
            // Parse the users input to its correct data type
            bool validate = double.TryParse(textBoxOverTimeRate.Text, out OverTimeRate);
            if (validate == false)
            {
                MessageBox.Show("Please enter a number for overTime rate");
                textBoxOverTimeRate.BackColor = Color.Red;
                return false;
            }
            else
            {
                textBoxOverTimeRate.BackColor = Color.White;
                return true;
            }
        }

        /// <summary>
        /// Checked only on the overtime path.
        /// </summary>
        private bool validateOverTimeHours()
        {
            // Parse the users input to its correct data type
            bool validate = double.TryParse(textBoxOverTimeHours.Text, out OverTimeHours);
            if (validate == false)
            {
                MessageBox.Show("Please enter a number for overtime hours");
                textBoxOverTimeHours.BackColor = Color.Red;

                return false;
            }
            else
            {
                textBoxOverTimeHours.BackColor = Color.White;
                return true;
            }
        }

        /// <summary>
        /// Checked only on the commission path.
        /// </summary>
        private bool validateBaseSalary()
        {
            // Parse the users input to its correct data type
            bool validate = double.TryParse(textBoxBaseSalary.Text, out BaseSalary);
            if (validate == false)
            {
                MessageBox.Show("Please enter a number for base salary");
                textBoxBaseSalary.BackColor = Color.Red;

                return false;
            }
            else
            {
                textBoxBaseSalary.BackColor = Color.White;
                return true;
            }
        }

        /// <summary>
        /// Checked only on the commission path.
        /// </summary>
        private bool validateSaleAmount()
        {
            // Parse the users input to its correct data type
            bool validate = double.TryParse(textBoxSaleAmount.Text, out SaleAmount);
            if (validate == false)
            {
                MessageBox.Show("Please enter a number for saleAmount");
                textBoxSaleAmount.BackColor = Color.Red;

                return false;
            }
            else
            {
                textBoxSaleAmount.BackColor = Color.White;
                return true;
            }
        }


        /// <summary>
        /// A percentage like Tax: 5 means 5 percent of the sale amount.
        /// </summary>
        private bool validateCommissionPercent()
        {
            // Parse the users input to its correct data type
            bool validate = double.TryParse(textBoxCommissionPercent.Text, out CommissionPercent);
            if (validate == false)
            {
                MessageBox.Show("Please enter a number for Commission Per cent");
                textBoxCommissionPercent.BackColor = Color.Red;

                return false;
            }
            else
            {
                textBoxCommissionPercent.BackColor = Color.White;
                return true;
            }
        }

        /// <summary>
        /// With RatePerHour 10 and NormalHours 40, PiecePay becomes 400.
        /// </summary>
        private double calculatePiecePay()
        {
            PiecePay = (RatePerHour * NormalHours);
            return PiecePay;
        }

        /// <summary>
        /// Uses the PiecePay field, so calculatePiecePay must run first; with PiecePay 400 and Tax
        /// 20, TaxPayable is 80.
        /// </summary>
        private double calculatePiecePayTax()
        {
            TaxPayable = (PiecePay * Tax) / 100 ;
            return TaxPayable;
        }

        /// <summary>
        /// Needs both fields set by the two calls before it; 400 - 80 gives NetPay 320.
        /// </summary>
        private double calculatePiecePayNetPay()
        {
            NetPay = PiecePay - TaxPayable;
            return NetPay;
        }

        /// <summary>
        /// With rate 10, hours 40, overtime rate 15 and overtime hours 5: 400 + 75 = 475 gross, and
        /// 75 is also written to the overtime amount box as a side effect.
        /// </summary>
        private double calculateOverTimeAndPiecePay()
        {
            PiecePayAndOverTime = (RatePerHour * NormalHours) + (OverTimeRate * OverTimeHours);
            OverTimeAmount = OverTimeRate * OverTimeHours;
            textBoxOverTimeAmount.Text = OverTimeAmount.ToString();
            return PiecePayAndOverTime;
        }

        /// <summary>
        /// Reads the combined total, so the overtime method must run first; 475 at 20 percent gives
        /// 95.
        /// </summary>
        private double calculateOverTimeAndPiecePayTax()
        {
            TaxPayable = (PiecePayAndOverTime * Tax) / 100;
            return TaxPayable;
        }

        /// <summary>
        /// 475 - 95 gives 380.
        /// </summary>
        private double calculateOverTimeAndPiecePayNetPay()
        {
            NetPay = PiecePayAndOverTime - TaxPayable;
            return NetPay;
        }

        /// <summary>
        /// With sale 1000, commission 5 and base 2000: commission 50, gross 2050, and 50 is written
        /// to the commission amount box.
        /// </summary>
        private double calculateSalaryCommissionPay()
        {
            SalaryCommissionPay = ((SaleAmount * CommissionPercent) / 100) + BaseSalary;
            CommissionAmount = (SaleAmount * CommissionPercent) / 100;
            textBoxCommissionAmount.Text = CommissionAmount.ToString();
            return SalaryCommissionPay;
        }

        /// <summary>
        /// 2050 at Tax 10 gives 205.
        /// </summary>
        private double calculateSalaryCommissionPayTax()
        {
            TaxPayable = (SalaryCommissionPay * Tax) / 100;
            return TaxPayable;
        }

        /// <summary>
        /// 2050 - 205 gives 1845.
        /// </summary>
        private double calculateSalaryCommissionPayNetPay()
        {
            NetPay = SalaryCommissionPay - TaxPayable;
            return NetPay;
        }

        private void buttonExit_Click(object sender, EventArgs e)
        {
            // Ends the message loop and closes every open form, not just this one.
            Application.Exit();
        }


        /// <summary>
        /// Runs all five checks before testing the results, so in one click every bad field gets
        /// its own message and red colour; joining the calls with &amp;&amp; would stop at the
        /// first failure.
        /// </summary>
        private string startValidation()
        {

            // Order matters for the user: message boxes appear first name, last name, pay type,
            // employee number, then tax.
            bool validFirstName = validateFirstName();
            bool validLastName = validateLastName();
            bool validPayType = validateComboPayType();
            bool validEmpNo = validateEmpNo();
            bool validTax = validateTax();


            if (validFirstName && validLastName && validPayType && validEmpNo && validTax)
            {
                // option is reached only when all five checks pass, so Tax, EmpNo and the names
                // hold freshly parsed values.
                return option();
            }
            else
            {
                // The chained assignment puts tempDefault's text (0 unless something assigns it)
                // into all three output boxes, so a failed check also replaces earlier results.
                textBoxGrossSalary.Text = textBoxTaxPayable.Text = textBoxNetSalary.Text = tempDefault.ToString();
                // The returned string joins the three texts with no separator; with 0 in each box
                // it is "000".
                return textBoxGrossSalary.Text+ textBoxTaxPayable.Text + textBoxNetSalary.Text;
            }

        }

        // Where the logic actually happens on the event that the Calculate button is clicked
        private string option()
        {

            // Depending on the PayType and OT selection this is the logic to output calculations to the display section
            // First by following the nested logic
            // If piece pay is not = othertimeSelection
            // Else if simply OT selection 
            // Else if PayType is = salary 
            // Else running out of options and choices to choose so set to pay type commission and salary
            if (comboBoxPayType.Text == "Piece Pay" && comboBoxOtSelection.Text != "OverTime")
            {
                // Any overtime selection other than "OverTime", including an empty one, takes the
                // plain piece pay path, so choosing overtime is optional.
                return validatePiecePay();
            }

            else if (comboBoxOtSelection.Text == "OverTime" && comboBoxPayType.Text=="Piece Pay")
            {
                // The pay-type test in this branch keeps "OverTime" from taking effect under other
                // pay types if comboBoxOtSelection still held that text.
                return validatePiecePayAndOverTime();
            }

            else if (comboBoxPayType.Text == "Salary")
            {
                // Salary reaches this test only after both piece pay branches have failed the
                // "Piece Pay" text check.
                return validateSalary();
            }

            else if (comboBoxPayType.Text == "Commision + Salary")
            {
                // The literal must match the item added in Form1_Load, spelling included.
                return validateCommissionSalary();
            }

            else
            {
                // Returns a single space and leaves the display unchanged.
                return " ";
            }
        }

        /// <summary>
        /// Both inputs are parsed before the test so both get their red or white colour; results
        /// are shown only if both parse.
        /// </summary>
        private string validatePiecePay()
        {
            bool validRate = validateRatePerHour();
            bool validHours = validateNormalHours();

            if (validRate && validHours)
            {
                // Clears a red pay-type colour left by an earlier failed check.
                comboBoxPayType.BackColor = Color.White;

                // The three calls must stay in this order because each reads fields written by the
                // one before.
                tempGlobalPay = calculatePiecePay();
                tempGlobalTax = calculatePiecePayTax();
                tempGlobalNetSalary = calculatePiecePayNetPay();

                textBoxGrossSalary.Text = tempGlobalPay.ToString();
                textBoxTaxPayable.Text = tempGlobalTax.ToString();
                textBoxNetSalary.Text = tempGlobalNetSalary.ToString();

                // With the example values this returns "40080320", the three display texts joined
                // together.
                return textBoxGrossSalary.Text + textBoxTaxPayable.Text + textBoxNetSalary.Text;
            }

            // Sets textboxes back to their default state, bit like an error guard to user input
            else
            { 
                // Zeroes the outputs so that no earlier result looks current after bad input.
                textBoxGrossSalary.Text = textBoxTaxPayable.Text = textBoxNetSalary.Text = tempDefault.ToString();
                return textBoxGrossSalary.Text + textBoxTaxPayable.Text + textBoxNetSalary.Text;
            }
        }

        /// <summary>
        /// Uses the same inputs as piece pay but reports a monthly figure.
        /// </summary>
        private string validateSalary()
        {
            bool validRate = validateRatePerHour();
            bool validHours = validateNormalHours();

            if (validRate && validHours)
            {
                comboBoxPayType.BackColor = Color.White;

                // Each weekly figure is multiplied by 4 after it is computed: 400 gross, 80 tax
                // and 320 net become 1600, 320 and 1280, while the fields keep the weekly values.
                tempGlobalPay = calculatePiecePay() * 4;
                tempGlobalTax = calculatePiecePayTax() * 4;
                tempGlobalNetSalary = calculatePiecePayNetPay() * 4;

                textBoxGrossSalary.Text = tempGlobalPay.ToString();
                textBoxTaxPayable.Text = tempGlobalTax.ToString();
                textBoxNetSalary.Text = tempGlobalNetSalary.ToString();
                return textBoxGrossSalary.Text + textBoxTaxPayable.Text + textBoxNetSalary.Text;
            }

            // Sets textboxes back to their default state, bit like an error guard to user input
            else
            {
                textBoxGrossSalary.Text = textBoxTaxPayable.Text = textBoxNetSalary.Text = tempDefault.ToString();
                return textBoxGrossSalary.Text + textBoxTaxPayable.Text + textBoxNetSalary.Text;
            }
        }

        /// <summary>
        /// Parses base salary, sale amount and commission percent, showing a message for each one
        /// that fails before deciding.
        /// </summary>
        private string validateCommissionSalary()
        {
            bool validBaseSalary = validateBaseSalary();
            bool validSaleAmount = validateSaleAmount();
            bool validCommissionPercent = validateCommissionPercent();

            if (validBaseSalary && validSaleAmount && validCommissionPercent)
            {
                comboBoxPayType.BackColor = Color.White;

                // calculateSalaryCommissionPay must run first because the tax and net methods read
                // SalaryCommissionPay and TaxPayable.
                tempGlobalPay = calculateSalaryCommissionPay();
                tempGlobalTax = calculateSalaryCommissionPayTax();
                tempGlobalNetSalary = calculateSalaryCommissionPayNetPay();

                textBoxGrossSalary.Text = tempGlobalPay.ToString();
                textBoxTaxPayable.Text = tempGlobalTax.ToString();
                textBoxNetSalary.Text = tempGlobalNetSalary.ToString();

                return textBoxGrossSalary.Text + textBoxTaxPayable.Text + textBoxNetSalary.Text;
            }

            // Sets textboxes back to their default state, bit like an error guard to user input
            else
            {
                textBoxGrossSalary.Text = textBoxTaxPayable.Text = textBoxNetSalary.Text = tempDefault.ToString();
                return textBoxGrossSalary.Text + textBoxTaxPayable.Text + textBoxNetSalary.Text;
            }
        }

        /// <summary>
        /// All four inputs are parsed up front so each failing one is reported in the same click.
        /// </summary>
        private string validatePiecePayAndOverTime()
        {
            bool validRate = validateRatePerHour();
            bool validHours = validateNormalHours();
            bool validOverTimeRate = validateOverTimeRate();
            bool validOverTimeHours = validateOverTimeHours();

            if (validRate && validHours && validOverTimeRate && validOverTimeHours)
            {
                comboBoxPayType.BackColor = Color.White;

                // This call also fills the overtime amount box, so that box updates only when all
                // four inputs are valid.
                tempGlobalPay = calculateOverTimeAndPiecePay();
                tempGlobalTax = calculateOverTimeAndPiecePayTax();
                tempGlobalNetSalary = calculateOverTimeAndPiecePayNetPay();

                textBoxGrossSalary.Text = tempGlobalPay.ToString();
                textBoxTaxPayable.Text = tempGlobalTax.ToString();
                textBoxNetSalary.Text = tempGlobalNetSalary.ToString();

                return textBoxGrossSalary.Text + textBoxTaxPayable.Text + textBoxNetSalary.Text;

            }
            else
            {
                textBoxGrossSalary.Text = textBoxTaxPayable.Text = textBoxNetSalary.Text = tempDefault.ToString();
                return textBoxGrossSalary.Text + textBoxTaxPayable.Text + textBoxNetSalary.Text;
            }
        }

        //validateComboPayType method that determines if comboBox1PayType is empty.
        //01 Scenario >> All inputs are field correctly
        //02 Scenario >> All inputs are field incorrectly
        public bool validateComboPayType()
        {
            //01>>
            if (!String.IsNullOrEmpty(comboBoxPayType.Text) && comboBoxPayType.Text == "Salary" ||
                comboBoxPayType.Text == "Piece Pay" ||
                comboBoxPayType.Text == "Commision + Salary")
            {
                // The && binds only to the Salary test, so the rule that takes effect is an exact
                // match against one of the three item strings; an empty or typed-in value falls to
                // the else branch.
                comboBoxPayType.BackColor = Color.White;

                return true;
            }

            //02>>
            else
            {
                // The combo box accepts typed text, so this also catches values that are not in
                // the list.
                MessageBox.Show("Error combobox PayType empty or the correct Pay Type has not been selected");
                comboBoxPayType.BackColor = Color.Red;

                return false;
            }
        }

        // This method is called when the button Calculate it clicked on the form.
        private void buttonCalculate_Click(object sender, EventArgs e)
        {
            // The returned summary string is not used here; all visible output comes from the text
            // boxes set along the way.
            startValidation();
        }

        /// <summary>
        /// ResetText empties the pay type text but keeps its items; its red colour is handled by
        /// buttonReset_Click afterwards.
        /// </summary>
        public void clearGroupBoxPrimary()
        {
            // Use the string.Empty for efficiency
            textBoxFirstName.Text = string.Empty;
            textBoxLastName.Text = string.Empty;
            textBoxEmpNo.Text = string.Empty;

            // Makes the TextBox textBoxPeriod empty
            textBoxPeriod.Text = string.Empty;

            // Makes the TextBox textBoxTax empty
            textBoxTax.Text = string.Empty;

            // Clears the comboBoxPayType comboBox
            comboBoxPayType.ResetText();

            // Reset the color to white
            textBoxFirstName.BackColor = Color.White;
            textBoxLastName.BackColor = Color.White;
            textBoxEmpNo.BackColor = Color.White;
        }

        /// <summary>
        /// Resetting comboBoxOtSelection here is what drops an overtime choice whenever the pay
        /// type changes.
        /// </summary>
        public void clearGroupBoxPiecePay()
        {
            textBoxRatePerHour.Text = string.Empty;

            textBoxNormalHours.Text = string.Empty;

            comboBoxOtSelection.ResetText();

            // Set the background colour of
            // these controls to white smoke.
            textBoxRatePerHour.BackColor = Color.WhiteSmoke;
            textBoxNormalHours.BackColor = Color.WhiteSmoke;
            comboBoxOtSelection.BackColor = Color.WhiteSmoke;
        }

        /// <summary>
        /// Needed after clearGroupBoxPiecePay, which leaves these controls WhiteSmoke.
        /// </summary>
        public void setGroupBoxPiecePayWhite()
        {
            // Sets the background colour of
            // these controls to white.
            textBoxRatePerHour.BackColor = Color.White;
            textBoxNormalHours.BackColor = Color.White;
            comboBoxOtSelection.BackColor = Color.White;
        }

        /// <summary>
        /// Unlike clearGroupBoxDisplayExceptTax, this also empties the tax input, so it suits a
        /// pay-type change but not an overtime toggle.
        /// </summary>
        public void clearGroupBoxDisplay()
        {
            textBoxTax.Text = string.Empty;

            textBoxGrossSalary.Text = string.Empty;

            textBoxTaxPayable.Text = string.Empty;

            textBoxNetSalary.Text = string.Empty;
            // Set the background colour of
            // these controls.
            textBoxTax.BackColor = Color.White;
            textBoxGrossSalary.BackColor = Color.WhiteSmoke;
            textBoxTaxPayable.BackColor = Color.WhiteSmoke;
            textBoxNetSalary.BackColor = Color.WhiteSmoke;

            labelTaxBracket.BackColor = Color.WhiteSmoke;
        }

        /// <summary>
        /// Keeps the entered tax rate so that toggling overtime does not erase it.
        /// </summary>
        public void clearGroupBoxDisplayExceptTax()
        {
            textBoxGrossSalary.Text = string.Empty;

            textBoxTaxPayable.Text = string.Empty;

            textBoxNetSalary.Text = string.Empty;
            // Set the background colour of
            // these controls.
            textBoxTax.BackColor = Color.White;
            textBoxGrossSalary.BackColor = Color.WhiteSmoke;
            textBoxTaxPayable.BackColor = Color.WhiteSmoke;
            textBoxNetSalary.BackColor = Color.WhiteSmoke;

            // labelTaxBracket has no text and zero size in the designer, so only its back colour
            // is set here.
            labelTaxBracket.BackColor = Color.WhiteSmoke;
        }

        // Used for valid test input
        public void setTextBoxTaxWhite()
        {
            // Sets the tax background colour to white.
            textBoxTax.BackColor = Color.White;
        }

        /// <summary>
        /// The commission amount output is emptied too, so a result from an earlier run does not
        /// stay visible.
        /// </summary>
        public void clearGroupBoxCommissionAndSalary()
        {
            // Empty the textBoxes
            textBoxBaseSalary.Text = string.Empty;
            textBoxSaleAmount.Text = string.Empty;
            textBoxCommissionPercent.Text = string.Empty;

            // Set the color to whitesmoke.
            textBoxCommissionAmount.Text = string.Empty;
            textBoxBaseSalary.BackColor = Color.WhiteSmoke;
            textBoxSaleAmount.BackColor = Color.WhiteSmoke;
            textBoxCommissionPercent.BackColor = Color.WhiteSmoke;
        }

        /// <summary>
        /// Changes colours only; callers set groupBoxCommissionAndSalary.Enabled themselves.
        /// </summary>
        public void enableGroupBoxCommissionAndSalary()
        {
            // Set the color to white.
            textBoxBaseSalary.BackColor = Color.White;
            textBoxSaleAmount.BackColor = Color.White;
            textBoxCommissionPercent.BackColor = Color.White;
        }

        /// <summary>
        /// Also empties the overtime amount written by calculateOverTimeAndPiecePay.
        /// </summary>
        public void clearGroupBoxOverTime()
        {
            textBoxOverTimeRate.Text = string.Empty;
            textBoxOverTimeHours.Text = string.Empty;
            textBoxOverTimeAmount.Text = string.Empty;

            // Set all the color to whitesmoke.
            textBoxOverTimeRate.BackColor = Color.WhiteSmoke;
            textBoxOverTimeHours.BackColor = Color.WhiteSmoke;
            textBoxOverTimeAmount.BackColor = Color.WhiteSmoke;
        }

        /// <summary>
        /// Whitens the rate box only; the hours box keeps whatever colour it had.
        /// </summary>
        public void enableGroupBoxOverTime()
        {
            // Set the textbox to white.
            textBoxOverTimeRate.BackColor = Color.White;
        }

        // buttonReset_Click method to call all the webUi to its original state.
        private void buttonReset_Click(object sender, EventArgs e)
        {
            // Calls the clear textbox methods
            clearGroupBoxPrimary();

            // This also resets comboBoxOtSelection's text.
            clearGroupBoxPiecePay();

            // Empties the tax input along with the three results.
            clearGroupBoxDisplay();

            clearGroupBoxCommissionAndSalary();

            // After the clears, all three input groups are disabled, which matches their starting
            // state in the designer.
            clearGroupBoxOverTime();

            // Disable groupBoxCommissionAndSalary
            groupBoxCommissionAndSalary.Enabled = false;

            // Disable groupBoxPiecePay
            groupBoxPiecePay.Enabled = false;

            // Disable groupBoxOvertime
            groupBoxOverTime.Enabled = false;

            // clearGroupBoxPrimary does not touch the pay type colour, so a red left by
            // validateComboPayType is cleared here.
            comboBoxPayType.BackColor = Color.White;
        }

        /// <summary>
        /// Standard disposal: it releases the component container when disposing is true, then lets
        /// the base Form dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates every control, places it in its group box and wires the Load,
        /// SelectedIndexChanged and Click handlers; the piece pay, commission and overtime groups
        /// start disabled, so only the primary and display groups work until a pay type is chosen.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxPrimary = new System.Windows.Forms.GroupBox();
            this.textBoxEmpNo = new System.Windows.Forms.TextBox();
            this.labelEmpNo = new System.Windows.Forms.Label();
            this.labelLastName = new System.Windows.Forms.Label();
            this.labelPayType = new System.Windows.Forms.Label();
            this.textBoxPeriod = new System.Windows.Forms.TextBox();
            this.labelFirstName = new System.Windows.Forms.Label();
            this.labelPeriod = new System.Windows.Forms.Label();
            this.textBoxLastName = new System.Windows.Forms.TextBox();
            this.comboBoxPayType = new System.Windows.Forms.ComboBox();
            this.textBoxFirstName = new System.Windows.Forms.TextBox();
            this.labelEnterTax = new System.Windows.Forms.Label();
            this.textBoxTax = new System.Windows.Forms.TextBox();
            this.labelOverTimeAmount = new System.Windows.Forms.Label();
            this.textBoxOverTimeAmount = new System.Windows.Forms.TextBox();
            this.labelOverTimeRate = new System.Windows.Forms.Label();
            this.labelNormalHours = new System.Windows.Forms.Label();
            this.labelTaxPaid = new System.Windows.Forms.Label();
            this.labelOverTimeHours = new System.Windows.Forms.Label();
            this.labelRatePerHour = new System.Windows.Forms.Label();
            this.textBoxTaxPayable = new System.Windows.Forms.TextBox();
            this.textBoxOverTimeHours = new System.Windows.Forms.TextBox();
            this.textBoxRatePerHour = new System.Windows.Forms.TextBox();
            this.textBoxNormalHours = new System.Windows.Forms.TextBox();
            this.textBoxOverTimeRate = new System.Windows.Forms.TextBox();
            this.buttonCalculate = new System.Windows.Forms.Button();
            this.textBoxNetSalary = new System.Windows.Forms.TextBox();
            this.labelNetSalary = new System.Windows.Forms.Label();
            this.labelGrossSalary = new System.Windows.Forms.Label();
            this.textBoxGrossSalary = new System.Windows.Forms.TextBox();
            this.groupBoxPiecePay = new System.Windows.Forms.GroupBox();
            this.labelOverTime = new System.Windows.Forms.Label();
            this.comboBoxOtSelection = new System.Windows.Forms.ComboBox();
            this.groupBoxDisplay = new System.Windows.Forms.GroupBox();
            this.buttonExit = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.labelTaxBracket = new System.Windows.Forms.Label();
            this.groupBoxCommissionAndSalary = new System.Windows.Forms.GroupBox();
            this.labelEnterBaseSalary = new System.Windows.Forms.Label();
            this.textBoxBaseSalary = new System.Windows.Forms.TextBox();
            this.labelEnterSaleAmount = new System.Windows.Forms.Label();
            this.textBoxSaleAmount = new System.Windows.Forms.TextBox();
            this.labelCommissionPercent = new System.Windows.Forms.Label();
            this.textBoxCommissionPercent = new System.Windows.Forms.TextBox();
            this.labelCommission = new System.Windows.Forms.Label();
            this.textBoxCommissionAmount = new System.Windows.Forms.TextBox();
            this.groupBoxOverTime = new System.Windows.Forms.GroupBox();
            this.groupBoxPrimary.SuspendLayout();
            this.groupBoxPiecePay.SuspendLayout();
            this.groupBoxDisplay.SuspendLayout();
            this.groupBoxCommissionAndSalary.SuspendLayout();
            this.groupBoxOverTime.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxPrimary
            // 
            this.groupBoxPrimary.Controls.Add(this.textBoxEmpNo);
            this.groupBoxPrimary.Controls.Add(this.labelEmpNo);
            this.groupBoxPrimary.Controls.Add(this.labelLastName);
            this.groupBoxPrimary.Controls.Add(this.labelPayType);
            this.groupBoxPrimary.Controls.Add(this.textBoxPeriod);
            this.groupBoxPrimary.Controls.Add(this.labelFirstName);
            this.groupBoxPrimary.Controls.Add(this.labelPeriod);
            this.groupBoxPrimary.Controls.Add(this.textBoxLastName);
            this.groupBoxPrimary.Controls.Add(this.comboBoxPayType);
            this.groupBoxPrimary.Controls.Add(this.textBoxFirstName);
            this.groupBoxPrimary.Location = new System.Drawing.Point(1, -7);
            this.groupBoxPrimary.Name = "groupBoxPrimary";
            this.groupBoxPrimary.Size = new System.Drawing.Size(772, 90);
            this.groupBoxPrimary.TabIndex = 0;
            this.groupBoxPrimary.TabStop = false;
            // 
            // textBoxEmpNo
            // 
            this.textBoxEmpNo.Location = new System.Drawing.Point(421, 20);
            this.textBoxEmpNo.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxEmpNo.Name = "textBoxEmpNo";
            this.textBoxEmpNo.Size = new System.Drawing.Size(93, 20);
            this.textBoxEmpNo.TabIndex = 29;
            // 
            // labelEmpNo
            // 
            this.labelEmpNo.AutoSize = true;
            this.labelEmpNo.Location = new System.Drawing.Point(367, 22);
            this.labelEmpNo.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelEmpNo.Name = "labelEmpNo";
            this.labelEmpNo.Size = new System.Drawing.Size(45, 13);
            this.labelEmpNo.TabIndex = 28;
            this.labelEmpNo.Text = "Emp No";
            // 
            // labelLastName
            // 
            this.labelLastName.AutoSize = true;
            this.labelLastName.Location = new System.Drawing.Point(6, 55);
            this.labelLastName.Name = "labelLastName";
            this.labelLastName.Size = new System.Drawing.Size(58, 13);
            this.labelLastName.TabIndex = 15;
            this.labelLastName.Text = "Last Name";
            // 
            // labelPayType
            // 
            this.labelPayType.AutoSize = true;
            this.labelPayType.Location = new System.Drawing.Point(140, 22);
            this.labelPayType.Name = "labelPayType";
            this.labelPayType.Size = new System.Drawing.Size(52, 13);
            this.labelPayType.TabIndex = 11;
            this.labelPayType.Text = "Pay Type";
            // 
            // textBoxPeriod
            // 
            this.textBoxPeriod.Location = new System.Drawing.Point(202, 53);
            this.textBoxPeriod.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxPeriod.Name = "textBoxPeriod";
            this.textBoxPeriod.ReadOnly = true;
            this.textBoxPeriod.Size = new System.Drawing.Size(93, 20);
            this.textBoxPeriod.TabIndex = 25;
            // 
            // labelFirstName
            // 
            this.labelFirstName.AutoSize = true;
            this.labelFirstName.Location = new System.Drawing.Point(6, 19);
            this.labelFirstName.Name = "labelFirstName";
            this.labelFirstName.Size = new System.Drawing.Size(57, 13);
            this.labelFirstName.TabIndex = 10;
            this.labelFirstName.Text = "First Name";
            // 
            // labelPeriod
            // 
            this.labelPeriod.AutoSize = true;
            this.labelPeriod.Location = new System.Drawing.Point(140, 57);
            this.labelPeriod.Name = "labelPeriod";
            this.labelPeriod.Size = new System.Drawing.Size(37, 13);
            this.labelPeriod.TabIndex = 16;
            this.labelPeriod.Text = "Period";
            // 
            // textBoxLastName
            // 
            this.textBoxLastName.Location = new System.Drawing.Point(68, 53);
            this.textBoxLastName.Name = "textBoxLastName";
            this.textBoxLastName.Size = new System.Drawing.Size(52, 20);
            this.textBoxLastName.TabIndex = 2;
            // 
            // comboBoxPayType
            // 
            this.comboBoxPayType.FormattingEnabled = true;
            this.comboBoxPayType.Location = new System.Drawing.Point(202, 20);
            this.comboBoxPayType.Name = "comboBoxPayType";
            this.comboBoxPayType.Size = new System.Drawing.Size(115, 21);
            this.comboBoxPayType.TabIndex = 1;
            this.comboBoxPayType.SelectedIndexChanged += new System.EventHandler(this.comboBoxPayType_SelectedIndexChanged);
            // 
            // textBoxFirstName
            // 
            this.textBoxFirstName.Location = new System.Drawing.Point(68, 20);
            this.textBoxFirstName.Name = "textBoxFirstName";
            this.textBoxFirstName.Size = new System.Drawing.Size(52, 20);
            this.textBoxFirstName.TabIndex = 0;
            // 
            // labelEnterTax
            // 
            this.labelEnterTax.AutoSize = true;
            this.labelEnterTax.Location = new System.Drawing.Point(1, 18);
            this.labelEnterTax.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelEnterTax.Name = "labelEnterTax";
            this.labelEnterTax.Size = new System.Drawing.Size(64, 13);
            this.labelEnterTax.TabIndex = 28;
            this.labelEnterTax.Text = "Enter Tax %";
            // 
            // textBoxTax
            // 
            this.textBoxTax.Location = new System.Drawing.Point(69, 16);
            this.textBoxTax.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxTax.Name = "textBoxTax";
            this.textBoxTax.Size = new System.Drawing.Size(51, 20);
            this.textBoxTax.TabIndex = 27;
            // 
            // labelOverTimeAmount
            // 
            this.labelOverTimeAmount.AutoSize = true;
            this.labelOverTimeAmount.Location = new System.Drawing.Point(5, 69);
            this.labelOverTimeAmount.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelOverTimeAmount.Name = "labelOverTimeAmount";
            this.labelOverTimeAmount.Size = new System.Drawing.Size(104, 13);
            this.labelOverTimeAmount.TabIndex = 24;
            this.labelOverTimeAmount.Text = "OverTimeAmount (€)";
            // 
            // textBoxOverTimeAmount
            // 
            this.textBoxOverTimeAmount.Enabled = false;
            this.textBoxOverTimeAmount.Location = new System.Drawing.Point(115, 68);
            this.textBoxOverTimeAmount.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxOverTimeAmount.Name = "textBoxOverTimeAmount";
            this.textBoxOverTimeAmount.ReadOnly = true;
            this.textBoxOverTimeAmount.Size = new System.Drawing.Size(82, 20);
            this.textBoxOverTimeAmount.TabIndex = 23;
            // 
            // labelOverTimeRate
            // 
            this.labelOverTimeRate.AutoSize = true;
            this.labelOverTimeRate.Location = new System.Drawing.Point(5, 23);
            this.labelOverTimeRate.Name = "labelOverTimeRate";
            this.labelOverTimeRate.Size = new System.Drawing.Size(94, 13);
            this.labelOverTimeRate.TabIndex = 18;
            this.labelOverTimeRate.Text = "OverTime Rate (€)";
            // 
            // labelNormalHours
            // 
            this.labelNormalHours.AutoSize = true;
            this.labelNormalHours.Location = new System.Drawing.Point(-2, 45);
            this.labelNormalHours.Name = "labelNormalHours";
            this.labelNormalHours.Size = new System.Drawing.Size(96, 13);
            this.labelNormalHours.TabIndex = 17;
            this.labelNormalHours.Text = "Normal Hours (Hrs)";
            // 
            // labelTaxPaid
            // 
            this.labelTaxPaid.AutoSize = true;
            this.labelTaxPaid.Location = new System.Drawing.Point(348, 19);
            this.labelTaxPaid.Name = "labelTaxPaid";
            this.labelTaxPaid.Size = new System.Drawing.Size(64, 13);
            this.labelTaxPaid.TabIndex = 14;
            this.labelTaxPaid.Text = "Tax Paid (€)";
            // 
            // labelOverTimeHours
            // 
            this.labelOverTimeHours.AutoSize = true;
            this.labelOverTimeHours.Location = new System.Drawing.Point(4, 47);
            this.labelOverTimeHours.Name = "labelOverTimeHours";
            this.labelOverTimeHours.Size = new System.Drawing.Size(112, 13);
            this.labelOverTimeHours.TabIndex = 13;
            this.labelOverTimeHours.Text = "Over Time Hours (Hrs)";
            // 
            // labelRatePerHour
            // 
            this.labelRatePerHour.AutoSize = true;
            this.labelRatePerHour.Location = new System.Drawing.Point(-2, 24);
            this.labelRatePerHour.Name = "labelRatePerHour";
            this.labelRatePerHour.Size = new System.Drawing.Size(90, 13);
            this.labelRatePerHour.TabIndex = 12;
            this.labelRatePerHour.Text = "Rate Per Hour (€)";
            // 
            // textBoxTaxPayable
            // 
            this.textBoxTaxPayable.Location = new System.Drawing.Point(418, 17);
            this.textBoxTaxPayable.Name = "textBoxTaxPayable";
            this.textBoxTaxPayable.ReadOnly = true;
            this.textBoxTaxPayable.Size = new System.Drawing.Size(51, 20);
            this.textBoxTaxPayable.TabIndex = 8;
            // 
            // textBoxOverTimeHours
            // 
            this.textBoxOverTimeHours.Location = new System.Drawing.Point(124, 43);
            this.textBoxOverTimeHours.Name = "textBoxOverTimeHours";
            this.textBoxOverTimeHours.Size = new System.Drawing.Size(72, 20);
            this.textBoxOverTimeHours.TabIndex = 7;
            // 
            // textBoxRatePerHour
            // 
            this.textBoxRatePerHour.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxRatePerHour.Location = new System.Drawing.Point(100, 20);
            this.textBoxRatePerHour.Name = "textBoxRatePerHour";
            this.textBoxRatePerHour.Size = new System.Drawing.Size(96, 20);
            this.textBoxRatePerHour.TabIndex = 6;
            // 
            // textBoxNormalHours
            // 
            this.textBoxNormalHours.Location = new System.Drawing.Point(106, 45);
            this.textBoxNormalHours.Name = "textBoxNormalHours";
            this.textBoxNormalHours.Size = new System.Drawing.Size(90, 20);
            this.textBoxNormalHours.TabIndex = 5;
            // 
            // textBoxOverTimeRate
            // 
            this.textBoxOverTimeRate.Location = new System.Drawing.Point(101, 20);
            this.textBoxOverTimeRate.Name = "textBoxOverTimeRate";
            this.textBoxOverTimeRate.Size = new System.Drawing.Size(96, 20);
            this.textBoxOverTimeRate.TabIndex = 4;
            // 
            // buttonCalculate
            // 
            this.buttonCalculate.Location = new System.Drawing.Point(130, 12);
            this.buttonCalculate.Name = "buttonCalculate";
            this.buttonCalculate.Size = new System.Drawing.Size(57, 28);
            this.buttonCalculate.TabIndex = 22;
            this.buttonCalculate.Text = "Calculate";
            this.buttonCalculate.UseVisualStyleBackColor = true;
            this.buttonCalculate.Click += new System.EventHandler(this.buttonCalculate_Click);
            // 
            // textBoxNetSalary
            // 
            this.textBoxNetSalary.Location = new System.Drawing.Point(558, 17);
            this.textBoxNetSalary.Name = "textBoxNetSalary";
            this.textBoxNetSalary.ReadOnly = true;
            this.textBoxNetSalary.Size = new System.Drawing.Size(53, 20);
            this.textBoxNetSalary.TabIndex = 21;
            // 
            // labelNetSalary
            // 
            this.labelNetSalary.AutoSize = true;
            this.labelNetSalary.Location = new System.Drawing.Point(478, 21);
            this.labelNetSalary.Name = "labelNetSalary";
            this.labelNetSalary.Size = new System.Drawing.Size(74, 13);
            this.labelNetSalary.TabIndex = 20;
            this.labelNetSalary.Text = "Net Salary  (€)";
            // 
            // labelGrossSalary
            // 
            this.labelGrossSalary.AutoSize = true;
            this.labelGrossSalary.Location = new System.Drawing.Point(193, 20);
            this.labelGrossSalary.Name = "labelGrossSalary";
            this.labelGrossSalary.Size = new System.Drawing.Size(81, 13);
            this.labelGrossSalary.TabIndex = 19;
            this.labelGrossSalary.Text = "Gross Salary (€)";
            // 
            // textBoxGrossSalary
            // 
            this.textBoxGrossSalary.Location = new System.Drawing.Point(280, 17);
            this.textBoxGrossSalary.Name = "textBoxGrossSalary";
            this.textBoxGrossSalary.ReadOnly = true;
            this.textBoxGrossSalary.Size = new System.Drawing.Size(51, 20);
            this.textBoxGrossSalary.TabIndex = 3;
            // 
            // groupBoxPiecePay
            // 
            this.groupBoxPiecePay.Controls.Add(this.labelOverTime);
            this.groupBoxPiecePay.Controls.Add(this.comboBoxOtSelection);
            this.groupBoxPiecePay.Controls.Add(this.textBoxNormalHours);
            this.groupBoxPiecePay.Controls.Add(this.labelNormalHours);
            this.groupBoxPiecePay.Controls.Add(this.textBoxRatePerHour);
            this.groupBoxPiecePay.Controls.Add(this.labelRatePerHour);
            this.groupBoxPiecePay.Enabled = false;
            this.groupBoxPiecePay.Location = new System.Drawing.Point(1, 71);
            this.groupBoxPiecePay.Margin = new System.Windows.Forms.Padding(2);
            this.groupBoxPiecePay.Name = "groupBoxPiecePay";
            this.groupBoxPiecePay.Padding = new System.Windows.Forms.Padding(2);
            this.groupBoxPiecePay.Size = new System.Drawing.Size(398, 126);
            this.groupBoxPiecePay.TabIndex = 23;
            this.groupBoxPiecePay.TabStop = false;
            // 
            // labelOverTime
            // 
            this.labelOverTime.AutoSize = true;
            this.labelOverTime.Location = new System.Drawing.Point(8, 84);
            this.labelOverTime.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelOverTime.Name = "labelOverTime";
            this.labelOverTime.Size = new System.Drawing.Size(69, 13);
            this.labelOverTime.TabIndex = 26;
            this.labelOverTime.Text = "OT Selection";
            // 
            // comboBoxOtSelection
            // 
            this.comboBoxOtSelection.FormattingEnabled = true;
            this.comboBoxOtSelection.Location = new System.Drawing.Point(104, 80);
            this.comboBoxOtSelection.Margin = new System.Windows.Forms.Padding(2);
            this.comboBoxOtSelection.Name = "comboBoxOtSelection";
            this.comboBoxOtSelection.Size = new System.Drawing.Size(92, 21);
            this.comboBoxOtSelection.TabIndex = 25;
            this.comboBoxOtSelection.SelectedIndexChanged += new System.EventHandler(this.comboBoxOtSelection_SelectedIndexChanged);
            // 
            // groupBoxDisplay
            // 
            this.groupBoxDisplay.Controls.Add(this.buttonExit);
            this.groupBoxDisplay.Controls.Add(this.labelEnterTax);
            this.groupBoxDisplay.Controls.Add(this.buttonReset);
            this.groupBoxDisplay.Controls.Add(this.labelTaxBracket);
            this.groupBoxDisplay.Controls.Add(this.textBoxTaxPayable);
            this.groupBoxDisplay.Controls.Add(this.textBoxTax);
            this.groupBoxDisplay.Controls.Add(this.buttonCalculate);
            this.groupBoxDisplay.Controls.Add(this.textBoxNetSalary);
            this.groupBoxDisplay.Controls.Add(this.labelTaxPaid);
            this.groupBoxDisplay.Controls.Add(this.textBoxGrossSalary);
            this.groupBoxDisplay.Controls.Add(this.labelNetSalary);
            this.groupBoxDisplay.Controls.Add(this.labelGrossSalary);
            this.groupBoxDisplay.Location = new System.Drawing.Point(1, 297);
            this.groupBoxDisplay.Margin = new System.Windows.Forms.Padding(2);
            this.groupBoxDisplay.Name = "groupBoxDisplay";
            this.groupBoxDisplay.Padding = new System.Windows.Forms.Padding(2);
            this.groupBoxDisplay.Size = new System.Drawing.Size(772, 55);
            this.groupBoxDisplay.TabIndex = 24;
            this.groupBoxDisplay.TabStop = false;
            // 
            // buttonExit
            // 
            this.buttonExit.Location = new System.Drawing.Point(701, 15);
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Size = new System.Drawing.Size(54, 26);
            this.buttonExit.TabIndex = 29;
            this.buttonExit.Text = "Exit";
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // buttonReset
            // 
            this.buttonReset.Location = new System.Drawing.Point(628, 14);
            this.buttonReset.Margin = new System.Windows.Forms.Padding(2);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(57, 27);
            this.buttonReset.TabIndex = 24;
            this.buttonReset.Text = "Reset";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // labelTaxBracket
            // 
            this.labelTaxBracket.AutoSize = true;
            this.labelTaxBracket.Location = new System.Drawing.Point(284, 33);
            this.labelTaxBracket.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelTaxBracket.Name = "labelTaxBracket";
            this.labelTaxBracket.Size = new System.Drawing.Size(0, 13);
            this.labelTaxBracket.TabIndex = 23;
            // 
            // groupBoxCommissionAndSalary
            // 
            this.groupBoxCommissionAndSalary.Controls.Add(this.labelEnterBaseSalary);
            this.groupBoxCommissionAndSalary.Controls.Add(this.textBoxBaseSalary);
            this.groupBoxCommissionAndSalary.Controls.Add(this.labelEnterSaleAmount);
            this.groupBoxCommissionAndSalary.Controls.Add(this.textBoxSaleAmount);
            this.groupBoxCommissionAndSalary.Controls.Add(this.labelCommissionPercent);
            this.groupBoxCommissionAndSalary.Controls.Add(this.textBoxCommissionPercent);
            this.groupBoxCommissionAndSalary.Controls.Add(this.labelCommission);
            this.groupBoxCommissionAndSalary.Controls.Add(this.textBoxCommissionAmount);
            this.groupBoxCommissionAndSalary.Enabled = false;
            this.groupBoxCommissionAndSalary.Location = new System.Drawing.Point(398, 71);
            this.groupBoxCommissionAndSalary.Margin = new System.Windows.Forms.Padding(2);
            this.groupBoxCommissionAndSalary.Name = "groupBoxCommissionAndSalary";
            this.groupBoxCommissionAndSalary.Padding = new System.Windows.Forms.Padding(2);
            this.groupBoxCommissionAndSalary.Size = new System.Drawing.Size(375, 236);
            this.groupBoxCommissionAndSalary.TabIndex = 25;
            this.groupBoxCommissionAndSalary.TabStop = false;
            // 
            // labelEnterBaseSalary
            // 
            this.labelEnterBaseSalary.AutoSize = true;
            this.labelEnterBaseSalary.Location = new System.Drawing.Point(18, 24);
            this.labelEnterBaseSalary.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelEnterBaseSalary.Name = "labelEnterBaseSalary";
            this.labelEnterBaseSalary.Size = new System.Drawing.Size(106, 13);
            this.labelEnterBaseSalary.TabIndex = 7;
            this.labelEnterBaseSalary.Text = "Enter Base Salary (€)";
            // 
            // textBoxBaseSalary
            // 
            this.textBoxBaseSalary.Location = new System.Drawing.Point(147, 21);
            this.textBoxBaseSalary.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxBaseSalary.Name = "textBoxBaseSalary";
            this.textBoxBaseSalary.Size = new System.Drawing.Size(76, 20);
            this.textBoxBaseSalary.TabIndex = 6;
            // 
            // labelEnterSaleAmount
            // 
            this.labelEnterSaleAmount.AutoSize = true;
            this.labelEnterSaleAmount.Location = new System.Drawing.Point(18, 97);
            this.labelEnterSaleAmount.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelEnterSaleAmount.Name = "labelEnterSaleAmount";
            this.labelEnterSaleAmount.Size = new System.Drawing.Size(110, 13);
            this.labelEnterSaleAmount.TabIndex = 5;
            this.labelEnterSaleAmount.Text = "Enter Sale Amount (€)";
            // 
            // textBoxSaleAmount
            // 
            this.textBoxSaleAmount.Location = new System.Drawing.Point(147, 97);
            this.textBoxSaleAmount.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxSaleAmount.Name = "textBoxSaleAmount";
            this.textBoxSaleAmount.Size = new System.Drawing.Size(76, 20);
            this.textBoxSaleAmount.TabIndex = 4;
            // 
            // labelCommissionPercent
            // 
            this.labelCommissionPercent.AutoSize = true;
            this.labelCommissionPercent.Location = new System.Drawing.Point(18, 119);
            this.labelCommissionPercent.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelCommissionPercent.Name = "labelCommissionPercent";
            this.labelCommissionPercent.Size = new System.Drawing.Size(119, 13);
            this.labelCommissionPercent.TabIndex = 3;
            this.labelCommissionPercent.Text = "Commission Percent (%)";
            // 
            // textBoxCommissionPercent
            // 
            this.textBoxCommissionPercent.Location = new System.Drawing.Point(147, 119);
            this.textBoxCommissionPercent.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxCommissionPercent.Name = "textBoxCommissionPercent";
            this.textBoxCommissionPercent.Size = new System.Drawing.Size(76, 20);
            this.textBoxCommissionPercent.TabIndex = 2;
            // 
            // labelCommission
            // 
            this.labelCommission.AutoSize = true;
            this.labelCommission.Location = new System.Drawing.Point(18, 148);
            this.labelCommission.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelCommission.Name = "labelCommission";
            this.labelCommission.Size = new System.Drawing.Size(116, 13);
            this.labelCommission.TabIndex = 1;
            this.labelCommission.Text = "Commission Amount (€)";
            // 
            // textBoxCommissionAmount
            // 
            this.textBoxCommissionAmount.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxCommissionAmount.Enabled = false;
            this.textBoxCommissionAmount.Location = new System.Drawing.Point(147, 148);
            this.textBoxCommissionAmount.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxCommissionAmount.Name = "textBoxCommissionAmount";
            this.textBoxCommissionAmount.ReadOnly = true;
            this.textBoxCommissionAmount.Size = new System.Drawing.Size(76, 20);
            this.textBoxCommissionAmount.TabIndex = 0;
            // 
            // groupBoxOverTime
            // 
            this.groupBoxOverTime.Controls.Add(this.textBoxOverTimeRate);
            this.groupBoxOverTime.Controls.Add(this.labelOverTimeRate);
            this.groupBoxOverTime.Controls.Add(this.textBoxOverTimeHours);
            this.groupBoxOverTime.Controls.Add(this.textBoxOverTimeAmount);
            this.groupBoxOverTime.Controls.Add(this.labelOverTimeHours);
            this.groupBoxOverTime.Controls.Add(this.labelOverTimeAmount);
            this.groupBoxOverTime.Enabled = false;
            this.groupBoxOverTime.Location = new System.Drawing.Point(1, 190);
            this.groupBoxOverTime.Margin = new System.Windows.Forms.Padding(2);
            this.groupBoxOverTime.Name = "groupBoxOverTime";
            this.groupBoxOverTime.Padding = new System.Windows.Forms.Padding(2);
            this.groupBoxOverTime.Size = new System.Drawing.Size(398, 117);
            this.groupBoxOverTime.TabIndex = 26;
            this.groupBoxOverTime.TabStop = false;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(785, 347);
            this.Controls.Add(this.groupBoxOverTime);
            this.Controls.Add(this.groupBoxCommissionAndSalary);
            this.Controls.Add(this.groupBoxDisplay);
            this.Controls.Add(this.groupBoxPiecePay);
            this.Controls.Add(this.groupBoxPrimary);
            this.Name = "Form1";
            this.Text = "Contoso PayRoll Application";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.groupBoxPrimary.ResumeLayout(false);
            this.groupBoxPrimary.PerformLayout();
            this.groupBoxPiecePay.ResumeLayout(false);
            this.groupBoxPiecePay.PerformLayout();
            this.groupBoxDisplay.ResumeLayout(false);
            this.groupBoxDisplay.PerformLayout();
            this.groupBoxCommissionAndSalary.ResumeLayout(false);
            this.groupBoxCommissionAndSalary.PerformLayout();
            this.groupBoxOverTime.ResumeLayout(false);
            this.groupBoxOverTime.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// These control fields stay null until InitializeComponent runs in the constructor.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBoxPrimary;
        private System.Windows.Forms.Button buttonCalculate;
        private System.Windows.Forms.TextBox textBoxNetSalary;
        private System.Windows.Forms.Label labelNetSalary;
        private System.Windows.Forms.Label labelGrossSalary;
        private System.Windows.Forms.Label labelOverTimeRate;
        private System.Windows.Forms.Label labelNormalHours;
        private System.Windows.Forms.Label labelPeriod;
        private System.Windows.Forms.Label labelLastName;
        private System.Windows.Forms.Label labelTaxPaid;
        private System.Windows.Forms.Label labelOverTimeHours;
        private System.Windows.Forms.Label labelRatePerHour;
        private System.Windows.Forms.Label labelPayType;
        private System.Windows.Forms.Label labelFirstName;
        private System.Windows.Forms.TextBox textBoxTaxPayable;
        private System.Windows.Forms.TextBox textBoxOverTimeHours;
        private System.Windows.Forms.TextBox textBoxRatePerHour;
        private System.Windows.Forms.TextBox textBoxNormalHours;
        private System.Windows.Forms.TextBox textBoxOverTimeRate;
        private System.Windows.Forms.TextBox textBoxGrossSalary;
        private System.Windows.Forms.TextBox textBoxLastName;
        private System.Windows.Forms.ComboBox comboBoxPayType;
        private System.Windows.Forms.TextBox textBoxFirstName;
        private System.Windows.Forms.TextBox textBoxOverTimeAmount;
        private System.Windows.Forms.Label labelOverTimeAmount;
        private System.Windows.Forms.GroupBox groupBoxPiecePay;
        private System.Windows.Forms.GroupBox groupBoxDisplay;
        private System.Windows.Forms.GroupBox groupBoxCommissionAndSalary;
        private System.Windows.Forms.Label labelCommissionPercent;
        private System.Windows.Forms.TextBox textBoxCommissionPercent;
        private System.Windows.Forms.Label labelCommission;
        private System.Windows.Forms.TextBox textBoxCommissionAmount;
        private System.Windows.Forms.Label labelEnterSaleAmount;
        private System.Windows.Forms.TextBox textBoxSaleAmount;
        private System.Windows.Forms.Label labelEnterBaseSalary;
        private System.Windows.Forms.TextBox textBoxBaseSalary;
        private System.Windows.Forms.TextBox textBoxPeriod;
        private System.Windows.Forms.Label labelTaxBracket;
        private System.Windows.Forms.Label labelEmpNo;
        private System.Windows.Forms.TextBox textBoxEmpNo;
        private System.Windows.Forms.ComboBox comboBoxOtSelection;
        private System.Windows.Forms.Label labelOverTime;
        private System.Windows.Forms.GroupBox groupBoxOverTime;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.Label labelEnterTax;
        private System.Windows.Forms.TextBox textBoxTax;
        private System.Windows.Forms.Button buttonExit;
        #endregion
    }
}
