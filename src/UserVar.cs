/*
 * Stores named integer variables as two parallel lists kept in step, key i with value i, and
 * evaluates the script's text expressions against them. Math computes integer arithmetic over
 * numbers and variable names, and an '=' inside it assigns. Logic evaluates conditions built from
 * comparisons, '!', '&&', '||' and brackets, using Math for each compared side. An unknown name
 * reads as -1 through the indexer but as 0 through Math.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public struct userVar
{
    [SerializeField]
    private List<string> _key;
    [SerializeField]
    private List<int> _value;

    public List<string> Key
    {
        get
        {
            if (_key == null) _key = new List<string>();
            return _key;
        }
    }
    public List<int> Value
    {
        get
        {
            if (_value == null) _value = new List<int>();
            return _value;
        }
    }

    public int this[string key]
    {
        get
        {
            if (Key.Contains(key))
                return _value[Key.IndexOf(key)];
            else return -1;
        }
        set
        {
            // Assigning to an unknown key adds it, where EqualTo would only warn.
            if (Key.Contains(key))
                Value[Key.IndexOf(key)] = value;
            else Add(key, value);
        }
    }

    public void EqualTo(string str)
    {
        // Splits at the first separator character into a name and an expression. For example,
        // "hp=hp+5" with hp at 10 stores 15. If the name is undefined, nothing is stored and no
        // warning is given.
        char[] separator = { '=', '+', '-', '*', '/' };
        if (str.Contains('='))
        {
            string[] strList = str.Split(separator, 2, StringSplitOptions.RemoveEmptyEntries);
            strList[0] = strList[0].Trim();
            strList[1] = strList[1].Trim();
            EqualTo(strList[0], strList[1]);
        }
    }

    public void EqualTo(string key, int value)
    {
        if (Contains(key))
        {
            var i = Key.IndexOf(key);
            if (i >= 0)
                Value[i] = value;
        }
        else Debug.LogWarning("不存在<" + key + ">的定义。");
    }

    void EqualTo(string key, string expression)
    {
        key = key.Trim();
        expression = expression.Trim();
        if (Contains(key))
            EqualTo(key, Math(expression));
    }

    public int Count { get { return Key.Count; } }

    /// <summary>
    /// Evaluates conditions such as "(a&gt;1)&amp;&amp;b==2"; bracketed parts are resolved first,
    /// then "!", "||", "&amp;&amp;", then a comparison.
    /// </summary>
    public bool Logic(string str)
    {
        if (!IsLogic(str))
            return false;

        // For example, "(a>1)&&b==2" drops its leading bracket. The ')' step then finds no '('
        // before it, so before is empty, and the result is Logic("a>1") && Logic("b==2").
        if (str.StartsWith("("))
        {
            return Logic(str.Substring(1).Trim());
        }

        if (str.Contains(")"))
        {
            // The innermost bracket is split off: before is the text in front of it, strList[0] its
            // content, strList[1] the text after it.
            int close = str.IndexOf(')');
            int open = str.LastIndexOf('(', close);
            // open is -1 when the matching '(' was already stripped. Then before is empty and the
            // content starts at index 0.
            string before = str.Remove(Mathf.Max(open, 0)).TrimEnd();
            string[] strList = { str.Substring(open + 1, close - open - 1), str.Substring(close + 1) };
            strList[0] = strList[0].Trim();
            strList[1] = strList[1].Trim();

            // A bracket holding arithmetic is computed and its number is put back in its place.
            if (!IsLogic(strList[0]))
                return Logic(before + Math(strList[0]) + strList[1]);
            // A condition in brackets after other text is put back as a comparison of its result,
            // taking in a '!' right in front of it.
            else if (before.Length > 0)
            {
                bool negate = before.EndsWith("!");
                // For example, with b at 3, "a>0&&!(b>1)" negates true to false, so it becomes
                // "a>0&&0!=0".
                return Logic(before.TrimEnd('!') + (Logic(strList[0]) != negate ? "0==0" : "0!=0") + strList[1]);
            }
            else
            {
                // With nothing after the bracket, the '||' path returns the bracket's own result,
                // because an empty string evaluates to false.
                if (strList[1].StartsWith("&&"))
                    return Logic(strList[0]) && Logic(strList[1].TrimStart('&').Trim());
                else
                    return Logic(strList[0]) || Logic(strList[1].TrimStart('|').Trim());
            }
        }
        if (str.StartsWith("!"))
        {
            return !Logic(str.TrimStart('!').Trim());
        }
        char[] orOperator = { '|' };
        char[] andOperator = { '&' };
        char[] comparison = { '>', '<', '!', '=' };
        // "||" is split first, so "&&" binds tighter.
        if (str.Contains("||"))
        {
            // With a count of 2, the second part keeps the other '|', which TrimStart removes. The
            // right side is evaluated first, and evaluation stops early on true.
            string[] strList = str.Split(orOperator, 2, StringSplitOptions.RemoveEmptyEntries);
            strList[1] = strList[1].TrimStart('|').Trim();
            strList[0] = strList[0].Trim();

            return Logic(strList[1]) || Logic(strList[0]);
        }
        if (str.Contains("&&"))
        {
            string[] strList = str.Split(andOperator, 2, StringSplitOptions.RemoveEmptyEntries);
            strList[1] = strList[1].TrimStart('&').Trim();
            strList[0] = strList[0].Trim();

            return Logic(strList[1]) && Logic(strList[0]);
        }
        // The split happens at the first comparison character, and TrimStart removes the rest of a
        // two-character operator. For example, "hp>=10" with hp at 12 compares 12 with 10 and is
        // true.
        string[] sides = str.Split(comparison, 2, StringSplitOptions.RemoveEmptyEntries);
        sides[0] = sides[0].Trim();
        sides[1] = sides[1].TrimStart(comparison).Trim();
        int left = Math(sides[0]);
        int right = Math(sides[1]);
        // Two-character operators are tested first, so ">=" is not read as ">". A single "=" here
        // compares rather than assigns.
        if (str.Contains(">="))
            return left >= right;
        if (str.Contains("<="))
            return left <= right;
        if (str.Contains("!="))
            return left != right;
        if (str.Contains(">"))
            return left > right;
        if (str.Contains("<"))
            return left < right;
        if (str.Contains("="))
            return left == right;

        return false;
    }

    public int Math(string str)
    {
        int num = 0;
        if (int.TryParse(str, out num))
            return num;

        if (TryGetValue(str, out num))
            return num;

        if (str.Contains("="))
        {
            char[] separator = { '=' };
            string[] strs = str.Split(separator, 2, StringSplitOptions.RemoveEmptyEntries);
            strs[0] = strs[0].Trim();
            strs[1] = strs[1].Trim();
            EqualTo(strs[0], strs[1]);
            return Math(strs[0]);
        }

        // A leading bracket is dropped; the ')' closing it is resolved below.
        if (str.StartsWith("("))
        {
            return Math(str.Substring(1).Trim());
        }

        //数学公式: the innermost bracket is computed and its number put back in its place
        if (str.Contains(")"))
        {
            int close = str.IndexOf(')');
            int open = str.LastIndexOf('(', close);
            int bracketValue = Math(str.Substring(open + 1, close - open - 1).Trim());
            string resolved = str.Remove(Mathf.Max(open, 0)) + bracketValue.ToString() + str.Substring(close + 1);
            resolved = resolved.Trim();

            return Math(resolved);
        }
        // '+' is split first, then the last '-', then the last '*' or '/'. This makes '*' and '/'
        // bind tighter and keeps '-' left-associative. For example, "2+3*4" is 14, "10-2-3" is 5,
        // and "8/2*2" is 8.
        if (str.Contains("+"))
        {
            char[] separator = { '+' };
            string[] strList = str.Split(separator, 2, StringSplitOptions.RemoveEmptyEntries);

            return Math(strList[0].Trim()) + Math(strList[1].Trim());
        }
        if (str.Contains("-"))
        {
            var index = str.LastIndexOf('-');
            return Math(str.Remove(index).Trim()) - Math(str.Substring(index + 1).Trim());
        }
        if (str.Contains("*") || str.Contains("/"))
        {
            char[] separator = { '*', '/' };
            var index = str.LastIndexOfAny(separator);
            var left = str.Remove(index);
            var right = str.Substring(index + 1);
            int leftValue = Math(left.Trim());
            int rightValue = Math(right.Trim());
            if (str[index] == '*') return leftValue * rightValue;
            if (str[index] == '/')
            {
                // Division by zero gives 0; other division is integer division, truncating toward
                // zero.
                if (rightValue == 0) return 0;
                return leftValue / rightValue;
            }
        }

        // Text that is neither a number, a defined name nor an expression gives 0.
        return 0;
    }

    public static bool IsLogic(string str)
    {
        // A lone '=' is not listed, so "a=1" counts as an assignment rather than a condition,
        // while "==" and "!=" count as conditions.
        string[] operators = { ">", "<", "!", "==", "&", "|" };
        return System.Array.Exists(operators, x => str.Contains(x));
    }

    public bool TryGetValue(string key, out int value)
    {
        if (key != null)
        {
            if (Contains(key))
            {
                var i = Key.IndexOf(key);
                value = Value[i];
                return true;
            }
            value = 0;
            return false;
        }
        value = 0;
        return false;
    }

    /// <summary>
    /// "hp=10" defines hp as 10, using int.Parse, so the value must be an integer. A bare name is
    /// defined as 0. Existing keys are left unchanged.
    /// </summary>
    public void Add(string str)
    {
        if (!Key.Contains(str))
        {
            if (str.Contains('='))
            {
                string[] list = str.Split('=');
                list[0] = list[0].Trim();
                list[1] = list[1].Trim();
                Add(list[0], int.Parse(list[1]));
            }
            else Add(str, 0);
        }
    }

    public void Add(string str, int value)
    {
        if (!Contains(str))
        {
            Key.Add(str);
            Value.Add(value);
        }
    }

    public bool Contains(string str)
    {
        if (Key != null)
        {
            return Key.Contains(str);
        }
        return false;
    }

    public void Update(string key, int value)
    {
        if (Contains(key)) EqualTo(key, value);
        else Add(key, value);
    }

    /// <summary>
    /// Removes any of the listed characters from both ends, then whitespace. Characters inside the
    /// text stay, so "[a&gt;1]" becomes "a&gt;1".
    /// </summary>
    public static string Trim(string str) { char[] cs = { '如', '果', '表', '达', '式', '&', '|', '或', '并', '且', '-', '[', '【', '】', ']' }; return str.TrimStart(cs).TrimEnd(cs).Trim(); }
}
