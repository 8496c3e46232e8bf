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

            // strReplace is a regex pattern, so metacharacters in it take effect.
            string strRegex = System.Text.RegularExpressions.Regex.Replace(input, strReplace, strValue);
            return strRegex;
        }
        public string RegexText(string strReplace, ArrayList alValue, string input)
        {
            string strValue = "";
            // The list items are joined with no separator, and every item must be a string or the
            // cast throws. For example, {"x","y"} gives "xy".
            for (int i = 0; i < alValue.Count; i++) strValue += (string)alValue[i];

            // $ sequences in the joined replacement text are read as group references by
            // Regex.Replace.
            string strRegex = System.Text.RegularExpressions.Regex.Replace(input, strReplace, strValue);
            return strRegex;
        }

        public bool RegexFindTest(string strFind, string input)
        {

            // This uses the same pattern rule as RegexText: strFind is the pattern as it is.
            MatchCollection mc = System.Text.RegularExpressions.Regex.Matches(input, strFind);
            if (mc.Count >= 1) return true; else return false;


        }
        public cRegex()
        {
        }
    }

}
