using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace DorlaNix.Units
{
    /// <summary>
    /// Helpers that treat the given text as a regular expression pattern, not as literal text.
    /// </summary>
    public class cRegex
    {
        /// <summary>
        /// 正则表达式匹配文本替换
        /// </summary>
        /// <param name="strReplace">替换的字符</param>
        public string RegexText(string strReplace, string strValue, string input)
        {

            // strReplace is a regex pattern, so metacharacters in it take effect. Nothing is
            // appended: a "*" would let it match the empty string at every position.
            string aa = strReplace;
            string bb = "";
            string bb1 = aa + bb;

            string strRegex = System.Text.RegularExpressions.Regex.Replace(input, bb1, strValue);
            return strRegex;
        }
        public string RegexText(string strReplace, ArrayList alValue, string input)
        {
            string aa = "";
            // The list items are joined with no separator, and every item must be a string or the
            // cast throws. For example, {"x","y"} gives "xy".
            for (int i = 0; i < alValue.Count; i++) aa += (string)alValue[i];
            string bb = strReplace;
            string cc = "";
            string cc1 = bb + cc;

            // $ sequences in the joined replacement text are read as group references by
            // Regex.Replace.
            string strRegex = System.Text.RegularExpressions.Regex.Replace(input, cc1, aa);
            return strRegex;
        }

        public bool RegexFindTest(string strFind, string input)
        {

            string strReplace = strFind;
            string cc = "";
            string cc1 = strReplace + cc;
            // This uses the same pattern rule as RegexText: strFind is the pattern as it is.
            MatchCollection mc = System.Text.RegularExpressions.Regex.Matches(input, cc1);
            if (mc.Count >= 1) return true; else return false;


        }
        public cRegex()
        {
        }
    }

}
