/*
 * Evaluates arithmetic formulas held as text by rewriting the string with regular expressions
 * until one number remains. Eval normalises the text and validates it with Check. It then replaces
 * each innermost bracket group with the result of EvalInner until no brackets remain, and
 * evaluates what is left. EvalInner works in a fixed order on the leftmost match each pass:
 * e-notation, runs of signs, named functions, multiplication and division, then addition and
 * subtraction. IsError and IsReturnMax are per-instance state set by each Eval call, which is why
 * GetFormulaValue builds a new instance for every formula.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace ClientCommonLibrary.Common
{
    public class Function
    {
        //常数定义
        private const double PI = 3.1415926535897932;//PI.
        private const double e = 2.7182818284590452;//e
        //正则
        private Regex AddSub;
        private Regex MulDiv;
        private Regex ENumber;
        private Regex FunctionRegex;
        private Regex Power;
        private Regex AndXor;
        private Regex errorNumber;
     
        /// <summary>
        /// A failed formula returns "0" with IsError set to true, so callers must read the flag to
        /// tell a real zero from an error.
        /// </summary>
        public static string GetFormulaValue(string formula, ref bool IsError, bool rMax)
        {
            Function oAlgorithm = new Function();
            string stringTemp = oAlgorithm.Eval(formula, rMax);
            IsError = oAlgorithm.IsError;
            return stringTemp;
        }

        public event EventHandler<EvalEventArgs> Error;

        /// <summary>
        /// Raises Error with the expression and message when a handler is attached, then marks the
        /// evaluation as failed.
        /// </summary>
        void OnError(string Expressions,string Message)
        {
            if (Error != null)
                Error(this, new EvalEventArgs(Expressions) { Message = Message });
            IsError = true;
        }

        /// <summary>
        /// SNum allows a run of '+' then '-' before a number, so a right operand such as "--2" is
        /// accepted and later collapsed by GetPMVaule.
        /// </summary>
        private string SNum = @"(\+*\-*\d+\.?\d*)";
        private Regex Num = new Regex(@"(\-?\d+\.?\d*)");
        private Regex UNNum = new Regex(@"(\d+\.?\d*)");
        private Regex InnerRegex = new Regex(@"\([^\(\)]+\)");//内部括号规则
        private Regex LBrackets = new Regex(@"\{|\[");//左括号规则
        private Regex RBrackets = new Regex(@"\}|\]");//右括号规则
        private Regex sinqRegex = new Regex(@"([\+\ \-]{2,})");//连续±规则
        private Regex errorRegex = new Regex(@"(\d+\.?\d*)(\ +)(\d+\.?\d*)");//空格规则
        private Regex error2Regex = new Regex(@"[^(\+*\-*\d+\.?\d*)]|(\*?)");//不是数的规则
        private Regex error3Regex = new Regex(@"([\**\/*]{2,})");//连续*\/
        

        /// <summary>
        /// Reset at the start of Eval and set whenever a step fails; the loops in Eval and
        /// EvalInner stop as soon as it becomes true.
        /// </summary>
        public bool IsError = false;
        private bool IsReturnMax = false;//false:精度计算  true：未精度计算


        public Function()
        {
            // Each operator pattern is built so that group 1 is the left number, group 2 the
            // operator and group 3 the right number. MulDiv's left operand is unsigned, so in
            // "-6*2" only "6*2" matches and the text becomes "-12". FunctionRegex needs the name
            // directly followed by a number, the shape "sqrt(16)" takes once its bracket is
            // evaluated to "sqrt16".
            AddSub = new Regex(Num + @"([+-])" + SNum);
            MulDiv = new Regex(UNNum + @"([*/])" + SNum);
            ENumber = new Regex(Num + @"([eE])([+-]?\d*)");
            Power = new Regex(Num + @"\^" + Num);
            AndXor = new Regex(Num + @"(and|xor)" + SNum);
            errorNumber = new Regex(UNNum + @"[^+]" + UNNum);
            FunctionRegex = new Regex(@"(abs|sqrt|sin|cos|tan|sign|min|max|count|sum|avg)" + Num); 
   
        }

        /// <summary>
        /// 计算公式的值
        /// </summary>
        /// <param name="formula">公式</param>
        /// <param name="rMax"> false 则格式化值后输出，true原值返回</param>
        /// <returns></returns>
        public string Eval(string formula,bool rMax)
        {
            IsError = false;
            IsReturnMax = rMax;
            // Lower-casing lets function names match in any case; line breaks become spaces, and
            // square and curly brackets become round ones so all bracket kinds nest together.
            formula = formula.ToLower();
          
            formula = formula.Replace("\r", " ");
            formula = formula.Replace("\n", " ");
            formula = LBrackets.Replace(formula, match => "(");
            formula = RBrackets.Replace(formula, match => ")");

            if (Check(formula))
            {
                try
                {
                    // Matches only groups with no brackets inside, so each pass resolves the
                    // innermost level, e.g. "2*(3+(1+1))" becomes "2*(3+2)", then "2*5".
                    do formula = InnerRegex.Replace(formula, match =>
                        {
                            // A bracket written against a number or another bracket has no operator.
                            if (IsJoinedToNumber(formula, match)) { IsError = true; return match.Value; }
                            return EvalInner(match.Value.Substring(1, match.Value.Length - 2));//处理内部括号里的值
                        });
                    while (InnerRegex.IsMatch(formula) && !IsError);
                    // The reduced text is checked again before the final EvalInner; a failure here
                    // returns "0" with IsError set.
                    if (!IsError && Check(formula))
                    {
                        formula = EvalInner(formula);
                    }
                    else
                    {
                        IsError = true;
                        return "0";
                    }
                    // Spaces are removed, sign pairs collapsed and EvalInner run once more; the
                    // leading '+' of a positive result such as "+5" is dropped before parsing.
                    formula = ReplaceParticularValue(formula).Replace("+", "");
                    formula = LimitValue(Convert.ToDouble(formula, CultureInfo.InvariantCulture)).ToString();
                }
                catch
                {
                    // Any parse failure or decimal overflow in the steps above ends here, giving
                    // "0" with IsError set.
                    IsError = true;
                    return "0";
                }
                return formula;
            }
            else
            {
                IsError = true;
                return "0";
            }
        }

        private string ReplaceParticularValue(string Expressions)
        {
            Expressions = GetPMVaule(Expressions.Replace(" ", ""));
            Expressions = EvalInner(Expressions);

            return Expressions;
        }


        /// <summary>
        /// Collapses adjacent signs until no pair remains, e.g. "3--+2": "-+" becomes "-" giving
        /// "3--2", then "--" becomes "+" giving "3+2".
        /// </summary>
        private string GetPMVaule(string vaule)
        {
            while (vaule.Contains("-+") || vaule.Contains("--") || vaule.Contains("++") || vaule.Contains("+-"))
            {
                vaule = vaule.Replace("-+", "-").Replace("--", "+").Replace("++", "+").Replace("+-", "-");
            }
           return vaule;
        }

        /// <summary>
        /// For example "2(3)" is rejected because the group follows the digit 2, and "(1)(2)"
        /// because the first group is followed by "(".
        /// </summary>
        private bool IsJoinedToNumber(string text, Match match)
        {
            int end = match.Index + match.Length;
            return (match.Index > 0 && (char.IsDigit(text[match.Index - 1]) || text[match.Index - 1] == '.' || text[match.Index - 1] == ')'))
                || (end < text.Length && (char.IsDigit(text[end]) || text[end] == '.' || text[end] == '('));
        }


        /// <summary>
        /// 继续内部匹配类型如( 33+11e-4 )
        /// </summary>
        /// <param name="formula"></param>
        /// <returns></returns>
        private string ENumberMatchEval(string formula)
        {
            //8.31-3245.678e-3+8
            while (ENumber.IsMatch(formula) && !IsError)
                formula = ENumber.Replace(formula, match => match.Groups[3].Value != ""
                    ? LimitValue(double.Parse(match.Groups[0].Value, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture) : match.Groups[1].Value, 1);
            return formula;
        }

        /// <summary>
        /// 内部求值,operator只能是 - + * /，
        /// 然后将②+③或者②-③的值代入①
        /// </summary>
        /// <param name="formula">数值</param>
        public string EvalInner(string formula)
        {
            //匹配类型如( 33+11e-4 )
            formula = ENumberMatchEval(formula);

            // By now e-notation such as "11e-4" has become "0.0011"; runs of two or more signs or
            // spaces then collapse to one sign, e.g. "3 - -2" becomes "3+2".
            while (sinqRegex.IsMatch(formula) && !IsError)//符号合并规则
                formula = sinqRegex.Replace(formula, match => GetPMVaule(match.Value.Replace(" ", "")), 1);

            // Each pass evaluates the leftmost function-and-number pair, e.g. "sqrt16" gives "4"
            // and "abs-3" gives "3".
            while (FunctionRegex.IsMatch(formula) && !IsError)//处理单目运算符如sin()
                formula = FunctionRegex.Replace(formula, match => ENumberMatchEval(EvalSingle(match.Value)), 1);

            // Spaces are stripped before matching and the leftmost product or quotient is replaced
            // each pass, so "8/4*2" gives "2*2", then "4".
            while (MulDiv.IsMatch(formula.Replace(" ", "")) && !IsError)//处理乘除法
                formula = MulDiv.Replace(formula.Replace(" ", ""), match =>
                    {
                        string mkeString = "0";
                        if (match.Value.Contains("*"))
                            mkeString = LimitValue(double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) * double.Parse(GetPMVaule(match.Groups[3].Value), CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
                        else
                        {
                            // A zero divisor yields "0" instead of an exception or infinity.
                            if (double.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture) == 0)
                                mkeString = "0";
                            else
                                mkeString = LimitValue(double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) / double.Parse(GetPMVaule(match.Groups[3].Value), CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
                        }
                        return ENumberMatchEval(mkeString);
                    }, 1);

            // Addition and subtraction run last, leftmost first, with a possibly negative left
            // operand, e.g. "-3+5-1" gives "2-1", then "1".
            while (AddSub.IsMatch(formula.Replace(" ", "")) && !IsError)
                formula = AddSub.Replace(formula.Replace(" ", ""), match =>
                    {
                        string value2 = "0";
                        if (match.Groups[2].Value == "+")
                            value2 = LimitValue(double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) + double.Parse(GetPMVaule(match.Groups[3].Value), CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
                        else
                            value2 = LimitValue(double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) - double.Parse(GetPMVaule(match.Groups[3].Value), CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
                        return value2;
                    }, 1);
            return formula;
        }

        /// <summary>
        /// Applies functions until none match; the overload taking a Match computes each one.
        /// </summary>
        public string EvalSingle(string formula)
        {
            while (FunctionRegex.IsMatch(formula) && !IsError)//处理单目运算符如sin()
                formula = FunctionRegex.Replace(formula, match => EvalSingle(match));

            return formula;
        }


        /// <summary>
        /// Limits the specified vaule between 1E8. and -1E8.
        /// </summary>
        /// <param name="vaule">The vaule.</param>
        /// <returns></returns>
        public decimal LimitValue(double vaule)
        {
            // When raw output is requested, the value passes through uncapped. Otherwise values
            // beyond 1e8 in magnitude return 1e8 with their sign, and values nearer zero than
            // 1e-8 become 0, e.g. 0.000000005 gives 0.
            if (IsReturnMax) return (decimal)vaule;
            if (Math.Abs(vaule) > 1e8) return vaule > 0 ? 1e8m : -1e8m;
            if (Math.Abs(vaule) < 1e-8) return 0m;
            // A NaN passes both bound tests, and a NaN or a value outside decimal's range makes
            // this cast throw, which Eval's catch reports as an error.
            return (decimal)vaule;
        }


        /// <summary>
        /// 进行单目求值
        /// </summary>
        private string EvalSingle(Match match)
        {
            // The argument is group 2; abs, sqrt, sin, cos, tan and sign are applied with angles
            // in radians, and any other matched name returns the number unchanged.
            double vaule = double.Parse(match.Groups[2].Value.Trim(Convert.ToChar("("), Convert.ToChar(")")), CultureInfo.InvariantCulture);//去掉括号
            double result = double.NaN;
            if (match.Value.StartsWith("abs"))
                result = Math.Abs(vaule);
            else if (match.Value.StartsWith("sqrt"))
                result = Math.Sqrt(vaule);
            else if (match.Value.StartsWith("sin"))//PI/ 2 的psin值为1
                result = Math.Sin(vaule);
            else if (match.Value.StartsWith("cos"))
                result = Math.Cos(vaule);
            else if (match.Value.StartsWith("tan"))//tan(PI/4)为1
                result = Math.Tan(vaule);
            else if (match.Value.StartsWith("sign"))
                result = Math.Sign(vaule);
            else
                result = vaule;
            return result.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 检测括号规则及数值规则
        /// </summary>
        /// <param name="formula"></param>
        /// <returns></returns>
        public bool Check(string formula)
        {
            return CheckBrackets(formula) && !errorRegex.IsMatch(formula) && UNNum.IsMatch(formula) && !error3Regex.IsMatch(formula.Replace(" ", ""));
        }

        /// <summary>
        /// 检查括号
        /// </summary>
        private bool CheckBrackets(string Expressions)
        {
            // Counts '(' as +1 and ')' as -1; any non-zero total rejects the formula.
            int Count = 0;
            foreach (char C in Expressions)
            {
                if (C == Convert.ToChar("(")) { Count++; }
                if (C == Convert.ToChar(")")) { Count--; }
            }

            if (Count != 0) 
            {                
                return false;
            }
            return true;
        }
    }
}
