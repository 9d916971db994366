using System;
namespace Payroll {
    public class CPerson {
        private string _fName;
        private string _lName;

        // ' This is the constructor
        // ' Values are set by the consumer
        public CPerson() {
            _fName = "";
            _lName = "";
        }

        // ' Class Property: FirstName
        public string FirstName {
            get {
                return _fName;
            }
            set {
                // A null value throws NullReferenceException here rather than the range exception;
                // an empty string is rejected and the old name is kept.
                if (value.Length > 0) {
                    _fName = value;
                } else {
                    throw new ArgumentOutOfRangeException("First Name is required");
                }
            }
        }

        // ' Class Property: LastName
        public string LastName {
            get {
                return _lName;
            }
            set {
                if (value.Length > 0) {
                    _lName = value;
                } else {
                    throw new ArgumentOutOfRangeException("Last Name is required");
                }
            }
        }

        // ' Class Method: ToString
        // ' Return : String
        // ' Args : None
        public override string ToString() {
            // A new person prints as a single space, because both names start empty.
            return _fName + " " + _lName;
        }
    }
}
