/*
 * Checks a ten-digit kennitala by its format and its check digit only; it does not look the number
 * up anywhere.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ClassLibrary
{
    public class cVilluPuki
    {

        public cVilluPuki()
        {

        }

        /// <summary>
        /// Skilar algilun kennitölunnar. Ekki sannreynd að kennitalan sé til í þjóðskrá.
        /// </summary>
        /// <param name="strKennitala"></param>
        /// <returns>TRUE ER KENNITALA RÉTT</returns>
        public bool kenniToluTekk(string strKennitala)
        {
            string gildi = strKennitala.Trim();
            int bandstrik;
            // Removes hyphens after the first character; a hyphen at position 0 stops the loop and
            // the value then fails the digit test.
            while ((bandstrik = gildi.IndexOf('-')) > 0) { gildi = gildi.Remove(bandstrik, 1); }
            if (gildi.Length == 10 & gildi.All(char.IsAsciiDigit) & gildi != "0000000000" & gildi != "1111111111" & gildi != "2222222222" & gildi != "3333333333" & gildi != "4444444444" & gildi != "5555555555" & gildi != "6666666666" & gildi != "7777777777" & gildi != "8888888888" & gildi != "9999999999" & gildi != "1231231231")
            {
                // Weights the first eight digits by 3,2,7,6,5,4,3,2; for 12345678 the sum is 138.
                int summa = int.Parse(gildi[0] + "") * 3 + int.Parse(gildi[1] + "") * 2 + int.Parse(gildi[2] + "") * 7 + int.Parse(gildi[3] + "") * 6 + int.Parse(gildi[4] + "") * 5 + int.Parse(gildi[5] + "") * 4 + int.Parse(gildi[6] + "") * 3 + int.Parse(gildi[7] + "") * 2;
                // Rounds the sum up to a multiple of 11: 138 gives 13, and 143 minus 138 leaves
                // check digit 5. A remainder of 1 yields 10, which no digit matches.
                int deiligildi =(summa % 11 > 0)? summa / 11 + 1: summa / 11;
                if (deiligildi * 11 - summa == int.Parse(gildi[8] + "")) return true;
            }
            return false;
        }
    }

}
