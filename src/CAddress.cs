using System;
using System.Linq;
namespace Payroll {
    public class CAddress {

        // Private variables are only accessible by objects of its class, from other classes
        private string _address;
        private string _apt;
        private string _city;
        private string _state;
        private string _zip;
        private bool _error;

        // Helper functions used by this class
        private CFunctions MyFunction;

        // Constructor for the class
        public CAddress() {
            _address = "";
            _apt = "";
            _city = "";
            _state = "";
            _zip = "";
            _error = false;
            // The second set of assignments below writes the same empty values again; the fields
            // already hold them.
            MyFunction = new CFunctions();

            _address = "";
            _apt = "";
            _city = "";
            _state = "";
            _zip = "";
        }

        // ' Class Constructor
        // ' Argument - The 5 values of the Address Block
        // ' As a convenient short cut, in most cases these five values will need to be set
        // ' Just call the constructor to set them...
        public CAddress(string AddressValue, string ApartmentNumberValue, string CityValue, string StateValue, string ZipValue) {
            // Clears the Values that could have been set above...

            _address = "";
            _apt = "";
            _city = "";
            _state = "";
            _zip = "";
            _error = false;

            // CFunctions must be created before the property setters run.
            MyFunction = new CFunctions();

            // The values go through the setters so their rules apply: an empty apartment number or
            // city keeps the empty default, and a null apartment or city throws
            // NullReferenceException.
            Address = AddressValue;
            ApartmentNo = ApartmentNumberValue;
            City = CityValue;
            State = StateValue;
            Zip = ZipValue;

        }

        // ===================== BEGIN PROPERTIES ===============================
        //                 A ways to maintain validation even though
        //                   All data members are private for security
        //                   ( An Object can not 'outside' its class )
        // ======================================================================

        public string Address {
            get {
                return _address;
            }

            set {
                _address = value;
            }
        }

        public string ApartmentNo {
            get {
                return _apt;
            }

            set {
                // An empty value is ignored instead of clearing the field, so once set, an
                // apartment number cannot be blanked through this setter.
                if (value.Length > 0) {
                    _apt = value;
                }
            }
        }

        public string City {
            get {
                return _city;
            }

            set {
                // As with ApartmentNo, an empty city is ignored and the previous value stays.
                if (value.Length > 0) {
                    _city = value;
                }
            }

        }

        public string State {
            get {
                return _state;
            }

            set {
                // No IsUSState check is done here; any text, including null, is stored.
                _state = value;
            }

        }

        public string Zip {
            get {
                return _zip;
            }

            set {
                _zip = value;
            }

        }

        // ' ===================================
        // '           TO STRING
        // ' ===================================
        // ' An overridden function that
        // ' Returns the Full Address Block.
        // ' Some developers do not strive
        // ' to implement this function in
        // ' every class, something I think
        // ' should be done in almost every case...
        // ' perhaps if it is neccessary...
        // ' Single Value containing all elements
        // ' Return - String
        // ' Arg - None: Uses internal Data Members (Can only access within same class)
        // ' ===================================
        /// <summary>
        /// Makes A String Of the Address Block (Overrides default)
        /// </summary>
        public override string ToString() {
            // The apartment follows the street after a space, so "12 Main St" and "4B" print as
            // "12 Main St 4B". Each of the two lines ends in CRLF.
            return "Address: " + this._address + " " + this._apt + "\r\n" + this._city + ", " + this._state + " " + this._zip + "\r\n";
        }
    }
}
