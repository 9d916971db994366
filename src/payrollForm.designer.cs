namespace Payroll
{
    partial class payrollForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpPersonnelInfo = new System.Windows.Forms.GroupBox();
            this.txtWage = new System.Windows.Forms.TextBox();
            this.cbOnPayroll = new System.Windows.Forms.CheckBox();
            this.lblWage = new System.Windows.Forms.Label();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.txtPhone = new System.Windows.Forms.TextBox();
            this.txtZip = new System.Windows.Forms.TextBox();
            this.txtState = new System.Windows.Forms.TextBox();
            this.txtCity = new System.Windows.Forms.TextBox();
            this.txtLName = new System.Windows.Forms.TextBox();
            this.txtFName = new System.Windows.Forms.TextBox();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.lblCity = new System.Windows.Forms.Label();
            this.lblState = new System.Windows.Forms.Label();
            this.lblZip = new System.Windows.Forms.Label();
            this.lblFName = new System.Windows.Forms.Label();
            this.lblLName = new System.Windows.Forms.Label();
            this.lblAddress = new System.Windows.Forms.Label();
            this.lblApt = new System.Windows.Forms.Label();
            this.txtApt = new System.Windows.Forms.TextBox();
            this.lblPhone = new System.Windows.Forms.Label();
            this.lblJTitle = new System.Windows.Forms.Label();
            this.lblEmployees = new System.Windows.Forms.Label();
            this.btnPayEmployee = new System.Windows.Forms.Button();
            this.btnAddEmployee = new System.Windows.Forms.Button();
            this.btnUpdateEmployee = new System.Windows.Forms.Button();
            this.lblPayInfo = new System.Windows.Forms.Label();
            this.lstEmployeeInfo = new System.Windows.Forms.ListBox();
            this.lstPayInfo = new System.Windows.Forms.ListBox();
            this.grpPersonnelInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpPersonnelInfo
            // 
            this.grpPersonnelInfo.Controls.Add(this.txtWage);
            this.grpPersonnelInfo.Controls.Add(this.cbOnPayroll);
            this.grpPersonnelInfo.Controls.Add(this.lblWage);
            this.grpPersonnelInfo.Controls.Add(this.txtTitle);
            this.grpPersonnelInfo.Controls.Add(this.txtPhone);
            this.grpPersonnelInfo.Controls.Add(this.txtZip);
            this.grpPersonnelInfo.Controls.Add(this.txtState);
            this.grpPersonnelInfo.Controls.Add(this.txtCity);
            this.grpPersonnelInfo.Controls.Add(this.txtLName);
            this.grpPersonnelInfo.Controls.Add(this.txtAddress);
            this.grpPersonnelInfo.Controls.Add(this.lblCity);
            this.grpPersonnelInfo.Controls.Add(this.lblState);
            this.grpPersonnelInfo.Controls.Add(this.lblZip);
            this.grpPersonnelInfo.Controls.Add(this.lblFName);
            this.grpPersonnelInfo.Controls.Add(this.lblLName);
            this.grpPersonnelInfo.Controls.Add(this.lblAddress);
            this.grpPersonnelInfo.Controls.Add(this.lblApt);
            this.grpPersonnelInfo.Controls.Add(this.txtApt);
            this.grpPersonnelInfo.Controls.Add(this.lblPhone);
            this.grpPersonnelInfo.Controls.Add(this.lblJTitle);
            this.grpPersonnelInfo.Controls.Add(this.txtFName);
            this.grpPersonnelInfo.Location = new System.Drawing.Point(8, 32);
            this.grpPersonnelInfo.Name = "grpPersonnelInfo";
            this.grpPersonnelInfo.Size = new System.Drawing.Size(312, 280);
            this.grpPersonnelInfo.TabIndex = 1;
            this.grpPersonnelInfo.TabStop = false;
            this.grpPersonnelInfo.Text = "Personnel Info";
            // 
            // txtWage
            // 
            this.txtWage.Location = new System.Drawing.Point(16, 248);
            this.txtWage.MaxLength = 5;
            this.txtWage.Name = "txtWage";
            this.txtWage.Size = new System.Drawing.Size(104, 20);
            this.txtWage.TabIndex = 19;
            this.txtWage.Text = "";
            // 
            // cbOnPayroll
            // 
            this.cbOnPayroll.Location = new System.Drawing.Point(176, 248);
            this.cbOnPayroll.Name = "cbOnPayroll";
            this.cbOnPayroll.TabIndex = 20;
            this.cbOnPayroll.Text = "On Payroll";
            // 
            // lblWage
            // 
            this.lblWage.AutoSize = true;
            this.lblWage.Location = new System.Drawing.Point(16, 232);
            this.lblWage.Name = "lblWage";
            this.lblWage.Size = new System.Drawing.Size(34, 16);
            this.lblWage.TabIndex = 18;
            this.lblWage.Text = "Wage";
            // 
            // txtTitle
            // 
            this.txtTitle.Location = new System.Drawing.Point(16, 205);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(272, 20);
            this.txtTitle.TabIndex = 17;
            this.txtTitle.Text = "";
            // 
            // txtPhone
            // 
            this.txtPhone.Location = new System.Drawing.Point(16, 162);
            this.txtPhone.MaxLength = 10;
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.Size = new System.Drawing.Size(160, 20);
            this.txtPhone.TabIndex = 15;
            this.txtPhone.Text = "";
            // 
            // txtZip
            // 
            this.txtZip.Location = new System.Drawing.Point(245, 121);
            this.txtZip.MaxLength = 5;
            this.txtZip.Name = "txtZip";
            this.txtZip.Size = new System.Drawing.Size(48, 20);
            this.txtZip.TabIndex = 13;
            this.txtZip.Text = "";
            // 
            // txtState
            // 
            this.txtState.Location = new System.Drawing.Point(192, 121);
            this.txtState.MaxLength = 2;
            this.txtState.Name = "txtState";
            this.txtState.Size = new System.Drawing.Size(32, 20);
            this.txtState.TabIndex = 11;
            this.txtState.Text = "";
            // 
            // txtCity
            // 
            this.txtCity.Location = new System.Drawing.Point(16, 121);
            this.txtCity.MaxLength = 30;
            this.txtCity.Name = "txtCity";
            this.txtCity.Size = new System.Drawing.Size(160, 20);
            this.txtCity.TabIndex = 9;
            this.txtCity.Text = "";
            // 
            // txtLName
            // 
            this.txtLName.Location = new System.Drawing.Point(142, 40);
            this.txtLName.MaxLength = 30;
            this.txtLName.Name = "txtLName";
            this.txtLName.Size = new System.Drawing.Size(152, 20);
            this.txtLName.TabIndex = 3;
            this.txtLName.Text = "";
            // 
            // txtFName
            // 
            this.txtFName.Location = new System.Drawing.Point(16, 40);
            this.txtFName.MaxLength = 15;
            this.txtFName.Name = "txtFName";
            this.txtFName.Size = new System.Drawing.Size(104, 20);
            this.txtFName.TabIndex = 1;
            this.txtFName.Text = "";
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new System.Drawing.Point(16, 80);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(216, 20);
            this.txtAddress.TabIndex = 5;
            this.txtAddress.Text = "";
            // 
            // lblCity
            // 
            this.lblCity.AutoSize = true;
            this.lblCity.Location = new System.Drawing.Point(16, 104);
            this.lblCity.Name = "lblCity";
            this.lblCity.Size = new System.Drawing.Size(24, 16);
            this.lblCity.TabIndex = 8;
            this.lblCity.Text = "City";
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.Location = new System.Drawing.Point(192, 104);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(31, 16);
            this.lblState.TabIndex = 10;
            this.lblState.Text = "State";
            // 
            // lblZip
            // 
            this.lblZip.AutoSize = true;
            this.lblZip.Location = new System.Drawing.Point(245, 104);
            this.lblZip.Name = "lblZip";
            this.lblZip.Size = new System.Drawing.Size(20, 16);
            this.lblZip.TabIndex = 12;
            this.lblZip.Text = "Zip";
            // 
            // lblFName
            // 
            this.lblFName.AutoSize = true;
            this.lblFName.Location = new System.Drawing.Point(16, 24);
            this.lblFName.Name = "lblFName";
            this.lblFName.Size = new System.Drawing.Size(59, 16);
            this.lblFName.TabIndex = 0;
            this.lblFName.Text = "First Name";
            // 
            // lblLName
            // 
            this.lblLName.AutoSize = true;
            this.lblLName.Location = new System.Drawing.Point(142, 24);
            this.lblLName.Name = "lblLName";
            this.lblLName.Size = new System.Drawing.Size(59, 16);
            this.lblLName.TabIndex = 2;
            this.lblLName.Text = "Last Name";
            // 
            // lblAddress
            // 
            this.lblAddress.AutoSize = true;
            this.lblAddress.Location = new System.Drawing.Point(16, 64);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(46, 16);
            this.lblAddress.TabIndex = 4;
            this.lblAddress.Text = "Address";
            // 
            // lblApt
            // 
            this.lblApt.AutoSize = true;
            this.lblApt.Location = new System.Drawing.Point(246, 64);
            this.lblApt.Name = "lblApt";
            this.lblApt.Size = new System.Drawing.Size(30, 16);
            this.lblApt.TabIndex = 6;
            this.lblApt.Text = "Apt #";
            // 
            // txtApt
            // 
            this.txtApt.Location = new System.Drawing.Point(246, 80);
            this.txtApt.Multiline = true;
            this.txtApt.Name = "txtApt";
            this.txtApt.Size = new System.Drawing.Size(48, 20);
            this.txtApt.TabIndex = 7;
            this.txtApt.Text = "";
            // 
            // lblPhone
            // 
            this.lblPhone.AutoSize = true;
            this.lblPhone.Location = new System.Drawing.Point(16, 146);
            this.lblPhone.Name = "lblPhone";
            this.lblPhone.Size = new System.Drawing.Size(37, 16);
            this.lblPhone.TabIndex = 14;
            this.lblPhone.Text = "Phone";
            // 
            // lblJTitle
            // 
            this.lblJTitle.AutoSize = true;
            this.lblJTitle.Location = new System.Drawing.Point(16, 189);
            this.lblJTitle.Name = "lblJTitle";
            this.lblJTitle.Size = new System.Drawing.Size(47, 16);
            this.lblJTitle.TabIndex = 16;
            this.lblJTitle.Text = "Job Title";
            // 
            // lblEmployees
            // 
            this.lblEmployees.Location = new System.Drawing.Point(336, 40);
            this.lblEmployees.Name = "lblEmployees";
            this.lblEmployees.TabIndex = 5;
            this.lblEmployees.Text = "Employees";
            // 
            // btnPayEmployee
            // 
            this.btnPayEmployee.Location = new System.Drawing.Point(368, 320);
            this.btnPayEmployee.Name = "btnPayEmployee";
            this.btnPayEmployee.Size = new System.Drawing.Size(152, 23);
            this.btnPayEmployee.TabIndex = 4;
            this.btnPayEmployee.Text = "Pay Employees";
            this.btnPayEmployee.Click += new System.EventHandler(this.btnPayEmployee_Click);
            // 
            // btnAddEmployee
            // 
            this.btnAddEmployee.Location = new System.Drawing.Point(8, 320);
            this.btnAddEmployee.Name = "btnAddEmployee";
            this.btnAddEmployee.Size = new System.Drawing.Size(144, 23);
            this.btnAddEmployee.TabIndex = 2;
            this.btnAddEmployee.Text = "Add Employee";
            this.btnAddEmployee.Click += new System.EventHandler(this.btnAddEmployee_Click);
            // 
            // btnUpdateEmployee
            // 
            this.btnUpdateEmployee.Enabled = false;
            this.btnUpdateEmployee.Location = new System.Drawing.Point(168, 320);
            this.btnUpdateEmployee.Name = "btnUpdateEmployee";
            this.btnUpdateEmployee.Size = new System.Drawing.Size(152, 23);
            this.btnUpdateEmployee.TabIndex = 3;
            this.btnUpdateEmployee.Text = "Update Employee";
            this.btnUpdateEmployee.Click += new System.EventHandler(this.btnUpdateEmployee_Click);
            // 
            // lblPayInfo
            // 
            this.lblPayInfo.AutoSize = true;
            this.lblPayInfo.Location = new System.Drawing.Point(8, 352);
            this.lblPayInfo.Name = "lblPayInfo";
            this.lblPayInfo.Size = new System.Drawing.Size(46, 16);
            this.lblPayInfo.TabIndex = 7;
            this.lblPayInfo.Text = "Pay Info";
            // 
            // lstEmployeeInfo
            // 
            this.lstEmployeeInfo.Location = new System.Drawing.Point(336, 64);
            this.lstEmployeeInfo.Name = "lstEmployeeInfo";
            this.lstEmployeeInfo.Size = new System.Drawing.Size(200, 251);
            this.lstEmployeeInfo.TabIndex = 6;
            this.lstEmployeeInfo.Click += new System.EventHandler(this.lstEmployeeInfo_Click);
            // 
            // lstPayInfo
            // 
            this.lstPayInfo.Location = new System.Drawing.Point(8, 376);
            this.lstPayInfo.Name = "lstPayInfo";
            this.lstPayInfo.Size = new System.Drawing.Size(528, 251);
            this.lstPayInfo.TabIndex = 0;
            // 
            // payrollForm
            // 
            this.AcceptButton = this.btnAddEmployee;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(552, 646);
            this.Controls.Add(this.lstPayInfo);
            this.Controls.Add(this.lstEmployeeInfo);
            this.Controls.Add(this.lblPayInfo);
            this.Controls.Add(this.btnUpdateEmployee);
            this.Controls.Add(this.btnAddEmployee);
            this.Controls.Add(this.btnPayEmployee);
            this.Controls.Add(this.lblEmployees);
            this.Controls.Add(this.grpPersonnelInfo);
            this.Name = "payrollForm";
            this.Text = "Employee Payroll";
            this.grpPersonnelInfo.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        internal System.Windows.Forms.Label lblEmployees;
        internal System.Windows.Forms.GroupBox grpPersonnelInfo;
        internal System.Windows.Forms.Label lblFName;
        internal System.Windows.Forms.Label lblLName;
        internal System.Windows.Forms.Label lblAddress;
        internal System.Windows.Forms.Label lblApt;
        internal System.Windows.Forms.Label lblCity;
        internal System.Windows.Forms.Label lblState;
        internal System.Windows.Forms.Label lblZip;
        internal System.Windows.Forms.TextBox txtCity;
        internal System.Windows.Forms.TextBox txtApt;
        internal System.Windows.Forms.TextBox txtLName;
        internal System.Windows.Forms.ListBox lstPayInfo;
        internal System.Windows.Forms.ListBox lstEmployeeInfo;
        internal System.Windows.Forms.TextBox txtState;
        internal System.Windows.Forms.TextBox txtZip;
        internal System.Windows.Forms.Button btnUpdateEmployee;
        internal System.Windows.Forms.TextBox txtFName;
        internal System.Windows.Forms.Button btnAddEmployee;
        internal System.Windows.Forms.Button btnPayEmployee;
        internal System.Windows.Forms.Label lblPayInfo;
        internal System.Windows.Forms.TextBox txtWage;
        internal System.Windows.Forms.CheckBox cbOnPayroll;
        internal System.Windows.Forms.Label lblPhone;
        internal System.Windows.Forms.Label lblWage;
        internal System.Windows.Forms.Label lblJTitle;
        internal System.Windows.Forms.TextBox txtAddress;
        internal System.Windows.Forms.TextBox txtTitle;
        internal System.Windows.Forms.TextBox txtPhone;
    }
}
