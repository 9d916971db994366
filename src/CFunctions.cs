using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
namespace Payroll {
    public class CFunctions {
        private int _counter;
        private string _myStateString;

        // ' ==============
        // '  Constructor 
        // ' ==============
        public CFunctions() {
            // ' In the constructor, I am creating a string that contains all valid 2-letter State abbreviations
            // ' in the U.S. I did that for the IsUSState function
            _myStateString = "AK, AL, AR, AZ " + ", CA, CO, CT " + ", DC, DE, FL " + ", GA, HI, IA " + ", ID, IL, IN, KS, KY, LA, MA, MD, ME, " + "MI, MN, MO, MS, MT, NC, ND, NE, NH, NJ, NM, NV, NY, OH, OK, OR, PA, " + "RI, SC, SD, TN, TX, UT, VA, VT, WA, WI, WV, WY";
        }
        // ' ===================================
        // '       IS ALPHA?
        // ' ===================================
        // ' Checks to see if a string is a letter of the Alphabet
        // ' Validating Function
        // ' Argument : Single character
        // ' Returns : Boolean
        // ' ===================================
        public bool IsAlpha(string sChr) {
            bool a = true;
            // The loop counter is a field, so this method shares state across calls on one
            // instance and is not safe to call from two threads at once. An empty string skips the
            // loop and returns true.
            for (_counter = 0; _counter <= (sChr.Length - 1); _counter++) {
                // The pattern's character class also admits '(', ')' and space, so "Mary Ann"
                // passes.
                if (!StringType.StrLike(sChr.Substring(_counter, 1), "[A-Za-z( )]", CompareMethod.Binary)) {
                    a = false;
                    break;
                }
            }
            return a;
        }
        // ' ===================================
        // '       Title Case
        // ' ===================================
        // ' This is a standard procedure that converts the first letter of a word to uppercase 
        // ' and what ever is left to lowercase...
        // ' Function - For after the user leaves a TextBox
        // ' Argument : String (textBox Input)
        // ' Returns : String
        // ' ===================================
        public string TitleCase(string Value) {
            // An empty Value stays empty. "mcDONALD" becomes "Mcdonald", because every letter
            // after the first is lowered.
            return Strings.UCase(Strings.Left(Value, 1)) + Strings.LCase(Strings.Mid(Value, 2));
        }
        // ' ===================================
        // '       Is US State?
        // ' ===================================
        // ' Checks a 2-Character string to see if it contains a valid United States 
        // ' state abbreviation.
        // ' Function - Validation
        // ' Argument : String (2-Element Input... AA)
        // ' Returns : Boolean
        // ' ===================================
        public bool IsUSState(string StateAbbrev) {
            bool a = false;
            // Any length other than 2 returns false without searching.
            if (StateAbbrev.Length == 2) {
                StateAbbrev = Strings.UCase(StateAbbrev);
                // Only a whole code of the list matches, so ", " or "KA" (from "AK, AL") do not.
                if ((Array.IndexOf(_myStateString.Replace(" ", "").Split(','), StateAbbrev) != -1)) {
                    a = true;
                } else {
                    a = false;
                }
            } else {
            }
            return a;
        }
    }
}
