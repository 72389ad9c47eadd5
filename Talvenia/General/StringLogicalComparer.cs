/*
 * Orders strings so that runs of digits compare by numeric value and letters compare without
 * regard to case, for use as a sort comparison. Compare walks both strings one position at a time.
 * When both positions hold a digit it hands off to CompareNum, which uses ScanNumEnd to find each
 * number's end and its first non-zero digit. CompareNum then moves both indexes by ref to the last
 * digit, so the shared increment in Compare steps past the whole number.
 */
using System;

namespace Talvenia.General
{
    /// <summary>
    /// Performs a Natural Sort on a collection of strings.
    /// </summary>
    /// <example>
    /// This example shows how the standard .NET sort places many numbers followed by single digit number:
    /// 
    ///     Array arrStrings = new string[] { "1.JPG", "3.JPG", "11.JPG", "31.JPG", "21.JPG", "111.JPG" };
    ///     Array.Sort(arrStrings, StringLogicalComparer.Compare);
    ///     ObjectDumper.Write(arrStrings);
    /// 
    /// Results in:
    /// <code>
    /// 11.JPG
    /// 111.JPG
    /// 1.JPG
    /// 21.JPG
    /// 3.JPG
    /// 31.JPG
    /// </code>
    /// 
    /// While StringLogicalComparer results like this:
    /// <code>
    /// 1.JPG
    /// 3.JPG
    /// 11.JPG
    /// 21.JPG
    /// 31.JPG
    /// 111.JPG
    /// </code>
    /// </example>
    public class StringLogicalComparer
    {
        /// <summary>
        /// Null sorts before any string and empty before any non-empty string; once past these
        /// checks, index 0 of both strings can be read.
        /// </summary>
        public static int Compare(string s1, string s2)
        {
            //get rid of special cases
            if ((s1 == null) && (s2 == null)) return 0;
            if (s1 == null) return -1;
            if (s2 == null) return 1;

            if (s1.Equals(string.Empty) && s2.Equals(string.Empty)) return 0;
            if (s1.Equals(string.Empty)) return -1;
            if (s2.Equals(string.Empty)) return 1;

            //special case
            bool sp1 = Char.IsLetterOrDigit(s1, 0);
            // A string starting with a character that is neither letter nor digit, such as "_a",
            // sorts before one starting with a letter or digit, whatever follows.
            bool sp2 = Char.IsLetterOrDigit(s2, 0);
            if (sp1 && !sp2) return 1;
            if (!sp1 && sp2) return -1;


            //set up
            int i1 = 0, i2 = 0; //current index
            int r = 0; // temp result
            while (true)
            {
                // Indexes stay in range here because the checks at the end of each pass return as
                // soon as either string is exhausted.
                bool c1 = Char.IsDigit(s1, i1);
                bool c2 = Char.IsDigit(s2, i2);

                if (!c1 && !c2)
                {
                    bool letter1 = Char.IsLetter(s1, i1);
                    bool letter2 = Char.IsLetter(s2, i2);
                    // Two letters compare case-insensitively, so "a" and "A" tie; two other
                    // characters, such as punctuation, compare by char value; a non-letter sorts
                    // before a letter.
                    if ((letter1 && letter2) || (!letter1 && !letter2))
                    {
                        if (letter1 && letter2)
                        {
                            r = Char.ToLower(s1[i1]).CompareTo(Char.ToLower(s2[i2]));
                        }
                        else
                        {
                            r = s1[i1].CompareTo(s2[i2]);
                        }

                        if (r != 0) return r;
                    }
                    else if (!letter1 && letter2)
                    {
                        return -1;
                    }
                    else if (letter1 && !letter2)
                    {
                        return 1;
                    }
                }
                else if (c1 && c2)
                {
                    // CompareNum leaves i1 and i2 on the last digit of each number, so the
                    // increment below lands just past them.
                    r = CompareNum(s1, ref i1, s2, ref i2);
                    if (r != 0) return r;
                }
                else if (c1)
                {
                    return -1;
                }
                else if (c2)
                {
                    return 1;
                }
                i1++; i2++;

                // When one string runs out while the other continues, the shorter one sorts first:
                // "a" before "ab".
                if ((i1 >= s1.Length) && (i2 >= s2.Length))
                {
                    return 0;
                }
                if (i1 >= s1.Length)
                {
                    return -1;
                }
                if (i2 >= s2.Length)
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// Numbers compare first by their count of significant digits, then digit by digit; "11"
        /// against "3" gives counts 2 and 1, so 11 sorts after 3.
        /// </summary>
        private static int CompareNum(string s1, ref int i1, string s2, ref int i2)
        {
            int nzStart1 = i1, nzStart2 = i2; // nz = non zero
            int end1 = i1, end2 = i2;

            ScanNumEnd(s1, i1, ref end1, ref nzStart1);
            ScanNumEnd(s2, i2, ref end2, ref nzStart2);
            int start1 = i1;
            i1 = end1 - 1;
            int start2 = i2;
            i2 = end2 - 1;

            int nzLength1 = end1 - nzStart1;
            int nzLength2 = end2 - nzStart2;

            if (nzLength1 < nzLength2)
                return -1;
            else if (nzLength1 > nzLength2)
                return 1;

            // Both significant parts have the same length here, so j2 stays in range while j1 runs
            // up to i1, the last digit.
            for (int j1 = nzStart1, j2 = nzStart2; j1 <= i1; j1++, j2++)
            {
                int r = s1[j1].CompareTo(s2[j2]);
                if (r != 0) return r;
            }
            // the nz parts are equal
            int length1 = end1 - start1;
            int length2 = end2 - start2;
            if (length1 == length2) return 0;
            if (length1 > length2) return -1;
            return 1;
        }

        /// <summary>
        /// Sets end to one past the last digit and nzStart to the first non-zero digit; an all-zero
        /// run such as "00" leaves nzStart equal to end, giving zero significant digits.
        /// </summary>
        static void ScanNumEnd(string s, int start, ref int end, ref int nzStart)
        {
            nzStart = start;
            end = start;
            bool countZeros = true;
            while (Char.IsDigit(s, end))
            {
                if (countZeros && s[end].Equals('0'))
                {
                    nzStart++;
                }
                else countZeros = false;
                end++;
                // Stopping at the string's end keeps Char.IsDigit from being called past the last
                // character.
                if (end >= s.Length) break;
            }
        }
    }
}
