-- The tables and columns the web app's SQL names, in their plainest form. pis, dts, dohdtr and
-- lorvarix belong to the HR systems around this app; payroll is its own. Positional inserts fix
-- the column order of the payroll tables.
CREATE DATABASE IF NOT EXISTS pis;
CREATE DATABASE IF NOT EXISTS dts;
CREATE DATABASE IF NOT EXISTS dohdtr;
CREATE DATABASE IF NOT EXISTS payroll;
CREATE DATABASE IF NOT EXISTS lorvarix;

CREATE TABLE dohdtr.users (
    id INT AUTO_INCREMENT PRIMARY KEY,
    userid VARCHAR(50) NOT NULL,
    username VARCHAR(50) NOT NULL UNIQUE,
    password VARCHAR(100) NOT NULL,
    fname VARCHAR(100), mname VARCHAR(100), lname VARCHAR(100)
);

CREATE TABLE dts.designation (id INT AUTO_INCREMENT PRIMARY KEY, description VARCHAR(200));
CREATE TABLE dts.division (id INT AUTO_INCREMENT PRIMARY KEY, description VARCHAR(200));
CREATE TABLE dts.section (id INT AUTO_INCREMENT PRIMARY KEY, description VARCHAR(200), acronym VARCHAR(50));

CREATE TABLE pis.personal_information (
    userid VARCHAR(50) PRIMARY KEY,
    fname VARCHAR(100), mname VARCHAR(100), lname VARCHAR(100), name_extension VARCHAR(20),
    position VARCHAR(200),
    designation_id INT, division_id INT, section_id INT,
    job_status VARCHAR(50),
    employee_status INT DEFAULT 1,
    region VARCHAR(50),
    salary_charge VARCHAR(100),
    disbursement_type VARCHAR(50),
    tin_no VARCHAR(50), phicno VARCHAR(50), pag_ibigno VARCHAR(50),
    picture VARCHAR(255)
);

CREATE TABLE pis.work_experience (
    id INT AUTO_INCREMENT PRIMARY KEY,
    userid VARCHAR(50) NOT NULL,
    position_title VARCHAR(200),
    monthly_salary DECIMAL(12,2),
    salary_grade VARCHAR(50),
    date_to VARCHAR(20)
);

CREATE TABLE pis.salary_grade (
    id INT AUTO_INCREMENT PRIMARY KEY,
    salary_tranche VARCHAR(20), salary_grade VARCHAR(20), salary_step VARCHAR(20),
    salary_amount DECIMAL(12,2)
);

CREATE TABLE lorvarix.calendar (
    id INT AUTO_INCREMENT PRIMARY KEY,
    title VARCHAR(200),
    start DATE, end DATE,
    route_no VARCHAR(50) NOT NULL DEFAULT ''
);

CREATE TABLE payroll.regular_payroll (
    id INT AUTO_INCREMENT PRIMARY KEY,
    userid VARCHAR(50) NOT NULL,
    month INT, year INT,
    salary_charge VARCHAR(100),
    absent_days TEXT,
    manual_deduction DECIMAL(12,2),
    no_absent_days INT,
    working_days INT,
    month_salary DECIMAL(12,2),
    pera DECIMAL(12,2),
    minutes_late INT,
    tax DECIMAL(12,2),
    pagibig_premium DECIMAL(12,2),
    philhealth DECIMAL(12,2),
    gsis_premium DECIMAL(12,2),
    remarks TEXT
);

CREATE TABLE payroll.regular_remittance (
    id INT AUTO_INCREMENT PRIMARY KEY,
    payroll_id INT NOT NULL,
    remittance_type VARCHAR(50),
    no_payment INT, no_paid INT,
    amount DECIMAL(12,2)
);

CREATE TABLE payroll.payroll (
    id INT AUTO_INCREMENT PRIMARY KEY,
    userid VARCHAR(50) NOT NULL,
    start_date DATE, end_date DATE,
    salary_charge VARCHAR(100),
    absent_days TEXT,
    manual_deduction DECIMAL(12,2),
    no_absent_days INT,
    working_days INT,
    month_salary DECIMAL(12,2),
    premium DECIMAL(6,2),
    adjustment DECIMAL(12,2),
    minutes_late INT,
    remarks TEXT,
    tax DECIMAL(12,2),
    other_adjustment DECIMAL(12,2),
    ewt DECIMAL(12,2)
);

CREATE TABLE payroll.joborder_remittance (
    id INT AUTO_INCREMENT PRIMARY KEY,
    payroll_id INT NOT NULL,
    remittance_type VARCHAR(50),
    no_payment INT, no_paid INT,
    amount DECIMAL(12,2)
);

CREATE TABLE payroll.hazard_pay (
    id INT AUTO_INCREMENT PRIMARY KEY,
    userid VARCHAR(50) NOT NULL,
    hazard_pay DECIMAL(12,2), hwmpc_loan DECIMAL(12,2), mortuary DECIMAL(12,2), digitel_billing DECIMAL(12,2),
    month INT, year INT,
    days_leave INT, days_oo INT,
    globe_bill DECIMAL(12,2), sun_bill DECIMAL(12,2), other_receivable DECIMAL(12,2),
    remarks TEXT
);

CREATE TABLE payroll.longevity (
    id INT AUTO_INCREMENT PRIMARY KEY,
    userid VARCHAR(50) NOT NULL,
    salary_1 DECIMAL(12,2), salary_2 DECIMAL(12,2), salary_3 DECIMAL(12,2),
    salary_4 DECIMAL(12,2), salary_5 DECIMAL(12,2), salary_6 DECIMAL(12,2),
    disallowance DECIMAL(12,2), adjustment DECIMAL(12,2), adjustment_minus DECIMAL(12,2),
    month INT, year INT,
    remarks TEXT
);

CREATE TABLE payroll.subsistence (
    id INT AUTO_INCREMENT PRIMARY KEY,
    userid VARCHAR(50) NOT NULL,
    subsistence_allowance DECIMAL(12,2), laundry_allowance DECIMAL(12,2), absences DECIMAL(12,2),
    hwmpc DECIMAL(12,2), adjustment DECIMAL(12,2), no_days DECIMAL(6,2), wfh INT,
    remarks TEXT,
    month INT, year INT
);

CREATE TABLE payroll.clothing_allowance (
    id INT AUTO_INCREMENT PRIMARY KEY,
    userid VARCHAR(50) NOT NULL,
    allowance DECIMAL(12,2), hwmpc_loan DECIMAL(12,2), cfi DECIMAL(12,2),
    month INT, year INT,
    remarks TEXT
);

CREATE TABLE payroll.communicable_allowance (
    id INT AUTO_INCREMENT PRIMARY KEY,
    userid VARCHAR(50) NOT NULL,
    amount DECIMAL(12,2), month_billing_amt DECIMAL(12,2),
    month INT, year INT,
    month_bill VARCHAR(20),
    remarks TEXT
);

CREATE TABLE payroll.rata (
    id INT AUTO_INCREMENT PRIMARY KEY,
    userid VARCHAR(50) NOT NULL,
    ra DECIMAL(12,2), ta DECIMAL(12,2), deduction DECIMAL(12,2),
    remarks TEXT,
    month INT, year INT
);

CREATE TABLE payroll.employee_cellphone_rata (
    id INT AUTO_INCREMENT PRIMARY KEY,
    userid VARCHAR(50) NOT NULL UNIQUE,
    cellphone INT, rata INT
);

CREATE TABLE payroll.cna (
    id INT AUTO_INCREMENT PRIMARY KEY,
    payroll_id INT NOT NULL,
    amount DECIMAL(12,2), cash_gift DECIMAL(12,2), hwmpc_loan DECIMAL(12,2), cfi DECIMAL(12,2),
    sun_globe_bill DECIMAL(12,2), other_receivables DECIMAL(12,2), hear_ho DECIMAL(12,2) NOT NULL DEFAULT 0,
    remarks TEXT
);

CREATE TABLE payroll.sri (
    id INT AUTO_INCREMENT PRIMARY KEY,
    payroll_id INT NOT NULL,
    amount DECIMAL(12,2),
    remarks TEXT
);

CREATE TABLE payroll.pei (
    id INT AUTO_INCREMENT PRIMARY KEY,
    payroll_id INT NOT NULL,
    amount DECIMAL(12,2), tax DECIMAL(12,2),
    remarks TEXT
);

CREATE TABLE payroll.mid_year (
    id INT AUTO_INCREMENT PRIMARY KEY,
    payroll_id INT NOT NULL,
    amount DECIMAL(12,2), hwmpc DECIMAL(12,2), cfi DECIMAL(12,2), others DECIMAL(12,2),
    remarks TEXT
);

CREATE TABLE payroll.regular_bonus (
    id INT AUTO_INCREMENT PRIMARY KEY,
    payroll_id INT NOT NULL,
    bonus_name VARCHAR(50),
    bonus_amount DECIMAL(12,2), differential DECIMAL(12,2) NOT NULL DEFAULT 0, tax DECIMAL(12,2),
    remarks TEXT
);

CREATE TABLE payroll.enable_view (
    view_date DATE,
    `range` TINYINT,
    job_status VARCHAR(50)
);

CREATE TABLE payroll.logs (
    id INT AUTO_INCREMENT PRIMARY KEY,
    user VARCHAR(50),
    activity TEXT,
    created_at TIMESTAMP DEFAULT CURRENT_TIMESTAMP
);
