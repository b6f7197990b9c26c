/*
 * Adds a ForEach over any sequence and turns a decimal's whole part into English words. ToWords
 * drops the sign and the fraction and splits the whole number into three-digit groups from the
 * right. It names each non-zero group with HundredsToWords plus that group's scale word, then
 * joins the groups highest first. The Ones, Tens and Scales tables are shared read-only lookups.
 */
using System;
using System.Collections.Generic;

namespace Belvevel.Ops.Extensions
{
    public static class ModelExtensions
    {
        static readonly string[] Ones = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten",
            "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen" };
        static readonly string[] Tens = { "", "", "Twenty", "Thirty", "Forty", "Fifty", "Sixty", "Seventy", "Eighty", "Ninety" };
        static readonly string[] Scales = { "", " Thousand", " Million", " Billion", " Trillion", " Quadrillion", " Quintillion",
            " Sextillion", " Septillion", " Octillion" };

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }

        /// <summary>
        /// The whole part in English words, as a cheque writes it beside the cents:
        /// 1234.56 gives "One Thousand Two Hundred Thirty-Four".
        /// </summary>
        public static string ToWords(this decimal amount)
        {
            var whole = decimal.Truncate(Math.Abs(amount));
            if (whole == 0)
                return Ones[0];
            var parts = new List<string>();
            // Each pass takes the lowest three digits and then divides by 1000. For 1000005 that
            // gives 5 at scale 0, skips the zero group, then 1 at scale 2, so the result is "One
            // Million Five". The ten scale words cover all 29 digits a decimal can hold.
            for (var scale = 0; whole > 0; scale++, whole = decimal.Truncate(whole / 1000))
            {
                var chunk = (int)(whole % 1000);
                if (chunk > 0)
                    parts.Insert(0, HundredsToWords(chunk) + Scales[scale]);
            }
            return (amount < 0 ? "Minus " : "") + string.Join(" ", parts);
        }

        static string HundredsToWords(int n)
        {
            var hundreds = n >= 100 ? Ones[n / 100] + " Hundred" : "";
            n %= 100;
            if (n == 0)
                return hundreds;
            // Numbers under twenty are one word from Ones; 42 gives "Forty-Two" and 40 just
            // "Forty".
            var rest = n < 20 ? Ones[n] : Tens[n / 10] + (n % 10 > 0 ? "-" + Ones[n % 10] : "");
            return hundreds.Length > 0 ? hundreds + " " + rest : rest;
        }
    }
}
