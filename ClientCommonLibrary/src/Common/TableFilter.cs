/*
 * Filters lists of hash-object rows with a small text expression language, evaluated by rewriting
 * the string. Each comparison, such as qty>=5 or name='abc', is replaced by True or False for the
 * current row. The and/or pairs are then folded the same way until one word remains, and that word
 * must read true or false. Select runs Check on every row and keeps the rows that pass, in source
 * order. Check stores the row in a field that the evaluator lambdas read, so one instance
 * evaluates one row at a time.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Carpa.Common;

namespace ClientCommonLibrary.Common
{
    public class TableFilter
    {
        /// <summary>
        ///  method:select
        /// </summary>
        public IHashObjectList Select(IList<IHashObject> dataSource, string filter)
        {
            // A null source returns this empty list.
            IHashObjectList result = new HashObjectList();
            if (dataSource == null)
                return result;
            foreach (IHashObject row in dataSource)
            {
                if (Check(row, filter))
                    result.Add(row);
            }
            return result;
        }

        /// <summary>
        ///  method:select
        /// </summary>
        public IHashObjectList Select(System.Collections.IList dataSource, string filter)
        {
            IHashObjectList result = new HashObjectList();
            if (dataSource == null)
                return result;
            // The foreach casts every element to IHashObject, so a list holding any other type
            // throws InvalidCastException.
            foreach (IHashObject row in dataSource)
            {
                if (Check(row, filter))
                    result.Add(row);
            }
            return result;
        }

        public IHashObjectList Select(IHashObjectList dataSource, string filter)
        {
            IHashObjectList result = new HashObjectList();
            if (dataSource == null)
                return result;
            foreach (IHashObject row in dataSource)
            {
                if (Check(row, filter))
                    result.Add(row);
            }
            return result;
        }

        /// <summary>
        /// [.\S] matches any non-whitespace character, so each operand is one run without spaces,
        /// and name='a b' cannot match as a single value. The and/or words match in any letter case
        /// and need whitespace on both sides.
        /// </summary>
        private Regex LogicRx = new Regex(@"([.\S]+)(\s+and\s+|\s+or\s+)([.\S]+)",RegexOptions.IgnoreCase);
        private Regex EqualRx = new Regex(@"([.\S]+)(\s{0,}=\s{0,})([.\S]+)");
        private Regex LessRx = new Regex(@"([.\S]+)(\s{0,}<\s{0,})([.\S]+)");
        private Regex GreaterRx = new Regex(@"([.\S]+)(\s{0,}>\s{0,})([.\S]+)");
        private Regex LEqualRx = new Regex(@"([.\S]+)(\s{0,}<=\s{0,})([.\S]+)");
        private Regex GEqualRx = new Regex(@"([.\S]+)(\s{0,}>=\s{0,})([.\S]+)");
        private Regex NEqualRx = new Regex(@"([.\S]+)(\s{0,}<>\s{0,})([.\S]+)");
        private const string AndChar = @"([.\S]+)";
        /// <summary>
        /// The row under evaluation. Check sets it, and every evaluator lambda reads it.
        /// </summary>
        private IHashObject item;
        private bool IsTrue;

        public bool Check(IHashObject value, string filter)
        {
            item = value;
            IsTrue = true;
            // An empty or all-whitespace filter keeps every row.
            if (string.IsNullOrEmpty(filter.Trim()))
                return IsTrue;
            IsTrue = EvalInner(filter);
            return IsTrue;
        }

        /// <summary>
        /// The order of rewriting matters: longer operators go first so shorter ones cannot take
        /// their characters. If &gt; were tried before &gt;=, qty&gt;=5 would match as qty &gt;
        /// "=5", and the failed number parse would yield False. All comparisons run before
        /// CheckLogic, which then sees only True/False words.
        /// </summary>
        private bool EvalInner(string filter)
        {
            var oldFilter = filter;
            filter = CheckNEqual(filter);
            filter = CheckGEqual(filter);
            filter = CheckLEqual(filter);
            filter = CheckGreater(filter);
            filter = CheckLess(filter);
            filter = CheckEqual(filter);
            filter = CheckLogic(filter);
            // A filter in which nothing was rewritten, including a bare true, raises the
            // filter-condition error rather than being read as a boolean.
            if (oldFilter == filter)
                throw new AbortException("过滤条件错误。");
            return StrToBoolen(filter);
        }
        private string CheckLogic(string filter)
        {
            MatchEvaluator eva = null;
            // Replace with a count of 1 reduces only the leftmost pair on each pass, so and/or
            // share one precedence and fold left to right. For example, True or False and False
            // becomes True and False, then False.
            while (LogicRx.IsMatch(filter))
            {
                var regEx = LogicRx;
                var input = filter;
                if (eva == null)
                    eva = match =>
                        {
                            // The joining text is checked for "and" after lowering; any other
                            // joining word is treated as or.
                            return match.Groups[2].Value.ToLower().Trim().Contains("and") ?
                                       (StrToBoolen(match.Groups[1].Value) && StrToBoolen(match.Groups[3].Value)).ToString()
                                                                                         :
                                       (StrToBoolen(match.Groups[1].Value) || StrToBoolen(match.Groups[3].Value)).ToString();
                        };
                filter = regEx.Replace(input, eva, 1);
            }
            return filter;
        }

        private bool StrToBoolen(string value)
        {
            // bool.ToString gives True/False, which this accepts after lowering and trimming. Any
            // other token, such as a comparison left unreduced, raises the error.
            if (value.ToLower().Trim() == "true")
                return true;
            if (value.ToLower().Trim() == "false")
                return false;
            throw new AbortException("过滤条件错误。");
        }
        private string CheckEqual(string filter)
        {
            MatchEvaluator eva = null;
            while (EqualRx.IsMatch(filter))
            {
                var regEx = EqualRx;
                var input = filter;
                if (eva == null)
                    eva = match =>
                      {
                          var oldValue = match.Groups[1].Value.Trim();
                          // Equality compares strings after stripping quotes from the right side,
                          // so name='abc' and name=abc are the same test. The comparison is
                          // case-sensitive.
                          var newValue = match.Groups[3].Value.Replace("'", "").Trim();
                          return (item.GetValue<string>(oldValue) == newValue).ToString();
                      };
                filter = regEx.Replace(input, eva, 1);
            }
            return filter;
        }
        private string CheckLess(string filter)
        {
            MatchEvaluator eva = null;
            while (LessRx.IsMatch(filter))
            {
                var regEx = LessRx;
                var input = filter;
                if (eva == null)
                    eva = match =>
                    {
                        var oldValue = match.Groups[1].Value.Trim();
                        try
                        {
                            // Numeric tests parse the right side as float. A non-number there, or
                            // any exception while reading the field, makes the comparison False
                            // instead of failing the filter.
                            var newValue = float.Parse(match.Groups[3].Value.Replace("'", "").Trim());
                            return (item.GetValue<float>(oldValue) < newValue).ToString();
                        }
                        catch (Exception)
                        {
                            return false.ToString();
                        }
                    };
                filter = regEx.Replace(input, eva, 1);
            }
            return filter;
        }
        private string CheckGreater(string filter)
        {
            MatchEvaluator eva = null;
            while (GreaterRx.IsMatch(filter))
            {
                var regEx = GreaterRx;
                var input = filter;
                if (eva == null)
                    eva = match =>
                      {
                          var oldValue = match.Groups[1].Value.Trim();
                          try
                          {
                              var newValue = float.Parse(match.Groups[3].Value.Replace("'", "").Trim());
                              return (item.GetValue<float>(oldValue) > newValue).ToString();
                          }
                          catch (Exception)
                          {
                              return false.ToString();
                          }
                      };
                filter = regEx.Replace(input, eva, 1);
            }
            return filter;

        }
        private string CheckLEqual(string filter)
        {
            MatchEvaluator eva = null;
            while (LEqualRx.IsMatch(filter))
            {
                var regEx = LEqualRx;
                var input = filter;
                if (eva == null)
                    eva = match =>
                      {
                          var oldValue = match.Groups[1].Value.Trim();
                          try
                          {
                              var newValue = float.Parse(match.Groups[3].Value.Replace("'", "").Trim());
                              return (item.GetValue<float>(oldValue) <= newValue).ToString();
                          }
                          catch (Exception)
                          {
                              return false.ToString();
                          }
                      };
                filter = regEx.Replace(input, eva, 1);
            }
            return filter;
        }
        private string CheckGEqual(string filter)
        {
            MatchEvaluator eva = null;
            while (GEqualRx.IsMatch(filter))
            {
                var regEx = GEqualRx;
                var input = filter;
                if (eva == null)
                    eva = match =>
                      {
                          var oldValue = match.Groups[1].Value.Trim();
                          try
                          {
                              var newValue = float.Parse(match.Groups[3].Value.Replace("'", "").Trim());
                              return (item.GetValue<float>(oldValue) >= newValue).ToString();
                          }
                          catch (Exception)
                          {
                              return false.ToString();
                          }
                      };
                filter = regEx.Replace(input, eva, 1);
            }
            return filter;
        }
        private string CheckNEqual(string filter)
        {
            MatchEvaluator eva = null;
            while (NEqualRx.IsMatch(filter))
            {
                var regEx = NEqualRx;
                var input = filter;
                if (eva == null)
                    eva = match =>
                    {
                        var oldValue = match.Groups[1].Value.Trim();
                        // Not-equal is the string counterpart of CheckEqual and strips quotes the
                        // same way.
                        var newValue = match.Groups[3].Value.Replace("'", "").Trim();
                        return (item.GetValue<string>(oldValue) != newValue).ToString();
                    };
                filter = regEx.Replace(input, eva, 1);
            }
            return filter;
        }
    }
}
