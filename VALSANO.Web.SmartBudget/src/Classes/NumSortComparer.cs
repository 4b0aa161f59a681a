/*
 * Compares two grid cells by the integer their value holds, or by the integer formed from the
 * value's leading digits when the whole value isn't an integer, so rows sort numerically rather
 * than as text.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace VALSANO.Web.SmartBudget.Classes
{
    internal class NumSortComparer : System.Collections.IComparer
    {
        public int Compare(object x, object y)
        {
            Infragistics.Win.UltraWinGrid.UltraGridCell c1 = x as Infragistics.Win.UltraWinGrid.UltraGridCell;
            Infragistics.Win.UltraWinGrid.UltraGridCell c2 = y as Infragistics.Win.UltraWinGrid.UltraGridCell;

            // A null cell value counts as "0", and trimming lets padded values such as " 42 "
            // parse.
            string s1 = c1.Value == null ? "0" : c1.Value.ToString().Trim();
            string s2 = c2.Value == null ? "0" : c2.Value.ToString().Trim();

            int num1 = 0;

            // Use the leading digits of the value when it is not a plain number
            if (!int.TryParse(s1, out num1))
            {
                // For "12abc" this leaves "abc", so the prefix of length 5 - 3 = 2, "12", is
                // parsed; text with no leading digits, or a prefix too large for an int, leaves 0.
                string tmp1 = s1.TrimStart('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
                if (tmp1.Length != s1.Length)
                {
                    int.TryParse(s1.Substring(0, s1.Length - tmp1.Length), out num1);
                }
            }

            int num2 = 0;
            if (!int.TryParse(s2, out num2))
            {
                string tmp1 = s2.TrimStart('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
                if (tmp1.Length != s2.Length)
                {
                    int.TryParse(s2.Substring(0, s2.Length - tmp1.Length), out num2);
                }
            }

            // Values with equal numbers, such as "7a" and "7b", return 0, so their remaining text
            // never breaks the tie.
            if (num1 < num2)
            {

                return -1; // s1 is <s2
            }
            else if (num2 < num1)
            {
                return 1; // s1 is >s2
            }
            else
            {
                return 0; // s1 is ==s2
            }
        }




    }




}
