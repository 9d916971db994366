-- The fewest rows to try every job locally. The rows of dohdtr, pis and dts stand for what the HR
-- systems around this app hold; the app only reads them (and updates the salary).
-- Passwords: hr_admin / admin123, jdelacruz / regular123, msantos / joborder123.
INSERT INTO dohdtr.users (userid, username, password, fname, mname, lname) VALUES
    ('hr_admin', 'hr_admin', '$2a$11$5qlEogPXbrl2LSVgTbFpH.HWN8LfQOTVrwdLI/S2EOKtTh4PGJUSK', 'HR', '', 'Admin'),
    ('0001', 'jdelacruz', '$2a$11$E7BXNIk4SD6GyYUr4bXrtet0gy4hWD4hK4qpfdwQC9Fgvhv5UO9mu', 'Juan', 'Reyes', 'Dela Cruz'),
    ('0002', 'msantos', '$2a$11$RBGjPAnlp0KYj1DLhCfb2..mqO2ux0gyH57aVqCotMqk.PBDvLavu', 'Maria', 'Lopez', 'Santos');

INSERT INTO dts.designation (id, description) VALUES (1, 'Administrative Officer'), (2, 'Nurse');
INSERT INTO dts.division (id, description) VALUES (1, 'Management Support Division');
INSERT INTO dts.section (id, description, acronym) VALUES (1, 'Personnel Section', 'PS');

INSERT INTO pis.personal_information (userid, fname, mname, lname, position, designation_id, division_id, section_id,
    job_status, employee_status, region, salary_charge, disbursement_type, picture) VALUES
    ('0001', 'Juan', 'Reyes', 'Dela Cruz', 'Administrative Officer', 1, 1, 1, 'Permanent', 1, NULL, 'MSD', 'ATM', '/img/0001.png'),
    ('0002', 'Maria', 'Lopez', 'Santos', 'Nurse', 2, 1, 1, 'Job Order', 1, 'region_7', 'MSD', 'ATM', '/img/0002.png');

INSERT INTO pis.work_experience (userid, position_title, monthly_salary, salary_grade, date_to) VALUES
    ('0001', 'Administrative Officer', 27000.00, 'First|11-1', 'Present'),
    ('0002', 'Nurse', 18000.00, NULL, 'Present');

INSERT INTO pis.salary_grade (salary_tranche, salary_grade, salary_step, salary_amount) VALUES
    ('1', '11', '1', 27000.00), ('1', '11', '2', 27250.00), ('1', '15', '1', 36619.00);

INSERT INTO payroll.employee_cellphone_rata (userid, cellphone, rata) VALUES ('0001', 1, 1);
