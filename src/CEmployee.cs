using System;
using Microsoft.VisualBasic.CompilerServices;
namespace Payroll {
    // ' Inherits CPerson
    public class CEmployee : CPerson {
        // ' This an object of class CAddress being passed to the CEmployee class
        public CAddress Address;
        private decimal _pay;
        private string _phone;
        private string _jobTitle;
        private int _wage;
        private decimal _tempwage;
        private bool _onPayroll;
        private float _hoursWorked;

        // ' This is the constructor
        public CEmployee() {
            // Every employee starts with an empty address, so Address is never null unless a
            // caller replaces it.
            Address = new CAddress();
        }

        // ' Class Property: Phone
        public string Phone {
            get {
                return _phone;
            }
            set {
                _phone = value;
            }
        }
        // ' Has more to do with Validation than anything...
        // ' Employee Titles are Predetermined
        // ' Selected from Combo Box, not Text Entry
        // ' Class Property: JobTitle
        public string JobTitle {
            get {
                return _jobTitle;
            }
            set {
                _jobTitle = value;
            }
        }

        // ' Class Property: Wage
        public int Wage {
            get {
                return _wage;
            }
            set {
                _wage = value;
            }
        }

        // ' Float...
        // ' Decimal Validations
        // ' Class Property: HoursWorked
        public float HoursWorked {
            get {
                return _hoursWorked;
            }
            set {
                // ' You can't steal time from thin-air...
                if ((value >= 0f) & (value <= 80f)) {
                    _hoursWorked = value;
                    return;
                }
                _hoursWorked = 0f;
            }
        }

        // ' Class Property: OnPayroll
        public bool OnPayroll {
            get {
                // The getter simply returns the stored flag.
                if (_onPayroll) {
                    return true;
                } else {
                    return false;
                }
            }
            set {
                _onPayroll = value;
            }
        }

        // ' Class Method: CalcPay
        // ' Return : Decimal
        // ' Args : None
        public decimal CalcPay() {
            decimal a = 0m;
            // ' Today people are working 80 hours?!
            if (_onPayroll) {
                // Wage is a whole number, and hours go through decimal to avoid float rounding in
                // the product: 15 x 37.5 = 562.5. An employee who is not on payroll always gets 0.
                a = _wage * (decimal)_hoursWorked;
            }
            return a;
        }

        // ' Class Method: PayRoll
        // ' Return : String
        // ' Args : None
        public string PayRoll() {
            // Recalculates and caches pay on every call, so the text always reflects current hours
            // and wage.
            _pay = CalcPay();
            // A tab separates the name from the pay so that lines line up in columns.
            return base.ToString() + "\t" + StringType.FromDecimal(_pay);
        }
    }
}
