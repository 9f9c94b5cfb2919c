/*
 * Evaluates arithmetic formulas given as text by rewriting the string with regular expressions
 * until only a number remains. Eval normalises the input, validates it with Check, and then
 * replaces each innermost parenthesised group with its EvalInner result until no parentheses are
 * left. After that it evaluates the flat remainder, collapses sign runs, and clamps the result
 * through LimitValue. EvalInner works in fixed precedence: exponent notation, sign runs,
 * single-argument functions, then * and / from left to right, then + and - from left to right,
 * each one match at a time. Every failure path sets the instance's IsError flag and returns "0".
 */
using System;
using System.Text.RegularExpressions;

namespace ServerCommonLibrary.Common
{
    public class Function
    {
        #region VARIABLE MEMBERS
        /// <summary>
        /// Matches runs of two or more plus, minus or space characters, for example " - -" in "3 -
        /// -2", which EvalInner collapses into one sign.
        /// </summary>
        private Regex sinqRegex = new Regex(@"([\+\ \-]{2,})");

        //Declare some regex's to match parts to the calculation...
        private static string SNum = @"(\+*\-*\d+\.?\d*)";
        private static Regex Num = new Regex(@"(\-?\d+\.?\d*)");
        private static Regex UNNum = new Regex(@"(\d+\.?\d*)"); //无符号数字
        /// <summary>
        /// The left operand may carry a leading minus, so a result such as "-1" can start the next
        /// step: "2-3-4" becomes "-1-4" and then "-5".
        /// </summary>
        private static Regex AddSub = new Regex(Num + @"([+-])" + SNum); //  + 或 - 运算
        /// <summary>
        /// The left operand is unsigned, so in "-2*3" only "2*3" matches and the minus stays in
        /// front, giving "-6". The right operand may have a sign prefix, so "2*-3" matches as a
        /// whole.
        /// </summary>
        private static Regex MulDiv = new Regex(UNNum + @"([*/])" + SNum); //  * 或 / 运算  
        /// <summary>
        /// Matches only a group with no parentheses inside, so nested input is evaluated from the
        /// inside out, one level per pass.
        /// </summary>
        private static Regex InnerRegex = new Regex(@"\([^\(\)]+\)"); //  (...)之间的运算,不支持嵌套
        private static Regex LBrackets = new Regex(@"\{|\["); //左括号 匹配{[
        private static Regex RBrackets = new Regex(@"\}|\]"); //右括号 匹配}]
        private static Regex ENumber = new Regex(Num + @"([eE])([+-]?\d*)");//科学计数法指数
        /// <summary>
        /// A function name must be followed directly by a number. This works because the inner
        /// group has already been replaced: "abs(-3)" becomes "abs-3", which this matches with
        /// group 2 equal to "-3".
        /// </summary>
        private static Regex FunctionRegex = new Regex(@"(abs|sqrt|sin|cos|tan|sign|min|max|count|sum|avg)" + Num);//函数

        private static Regex Power = new Regex(Num + @"\^" + Num);   //  ^ 运算
        private static Regex AndXor = new Regex(Num + @"(and|xor)" + SNum); // and 或 xor 运算  
        private static Regex errorNumber = new Regex(UNNum + @"[^+]" + UNNum); // 非运算符号分隔的数字

        /// <summary>
        /// Rejects numbers separated only by spaces, such as "12 34", which would otherwise be
        /// joined once spaces are stripped.
        /// </summary>
        private Regex errorRegex = new Regex(@"(\d+\.?\d*)(\ +)(\d+\.?\d*)");

        private Regex error2Regex = new Regex(@"[^(\+*\-*\d+\.?\d*)]|(\*?)");
        private Regex error3Regex = new Regex(@"([\**\/*]{2,})"); //出现两个或多个*/的组合
        /// <summary>
        /// Rejects a number directly touching a parenthesis with no operator between them, as in
        /// "2(3)" or "(3)4".
        /// </summary>
        private Regex error4Regex = new Regex(@"(\+*\-*\d+\.?\d*\s*\()|(\)\s*(\d+\.?\d*))"); //没有运算符，直接用数字和括号相连

        private bool IsError = false;
        private bool IsReturnMax = false;
        /// <summary>
        /// PI
        /// </summary>
        private const double PI = Math.PI;
        /// <summary>
        /// e
        /// </summary>
        private const double e = Math.E;
        #endregion

        #region SINGLETON OBJECT CREATION
        #endregion


        #region CONSTRUCTION AND INIALISATION
        #endregion


        #region PROPERTY MEMBERS
        #endregion

        #region DELEGATE MEMBERS

        public event EventHandler<EvalEventArgs> Error;
        #endregion

        #region BASE CLASS OVERLOAD MEMBERS
        #endregion

        #region INTERFACE IMPLEMENTATION
        #endregion

        #region EVENT MEMBERS AND DELEGATES
        #endregion

        #region CUSTOMER OPERATOR METHODS
        ///<summary>
        /// Function calculation public
        ///</summary>
        ///<param name="formula">The accounting-type</param>
        ///<param name="IsError">The calculations output error</param>
        /// <returns>The calculation result</returns>
        public static string GetFormulaValue(string formula, ref bool IsError, bool rMax)
        {
            // Each call gets a fresh instance, so IsError and IsReturnMax from one evaluation
            // never carry into another. Because failures return "0", callers must read IsError to
            // tell a real zero from an error.
            Function Fun = new Function();
            string v = Fun.Eval(formula, rMax);
            IsError = Fun.IsError;
            return v;

        }
        /// <summary>
        /// 错误提醒
        /// </summary>
        private void OnError(string Expressions, string Message)
        {
            // Notifies any subscribers with the offending expression and message, then sets
            // IsError, which stops every evaluation loop still running.
            if (Error != null)
                Error(this, new EvalEventArgs(Expressions) { Message = Message });
            IsError = true;
        }

        /// <summary>
        /// 计算从方法 
        /// </summary>
        /// <param name="formula">公式表达式</param>
        /// <returns>返回公式执行计算结果</returns>
        public string Eval(string formula, bool rMax)
        {
            IsError = false;
            IsReturnMax = rMax;
            // Lowercasing lets "ABS" or "E" match the lowercase function names and the exponent
            // pattern.
            formula = formula.ToLower(); //转换成小写
            formula = formula.Replace("\r", " "); //回车符替换
            formula = formula.Replace("\n", " ");//换行符替换
            #region ---预处理----- 
            //格式转换，变为(12+23*45)的形式
            formula = LBrackets.Replace(formula, delegate (Match match)
           {
               return "(";
           });
            formula = RBrackets.Replace(formula, delegate (Match match)
            {
                return ")";
            });
            #endregion

            // Validation runs on the bracket-normalised text, so mixed bracket styles are checked
            // as parentheses.
            if (Check(formula)) //检查输入的算术表达式的正确性
            {
                try
                {
                    // Each pass replaces every innermost group in one go. For example "((1+2)*3)"
                    // becomes "(3*3)" and then "9". The loop stops once no group remains or an
                    // error has been flagged.
                    do
                    {  //替换小括号
                        formula = InnerRegex.Replace(formula,
                            delegate (Match match)
                            {
                                return EvalInner(match.Value.Substring(1, match.Value.Length - 2));
                            });
                    } while (InnerRegex.IsMatch(formula) && !IsError);

                    //递归计算结果
                    if (!IsError && Check(formula))
                        formula = EvalInner(formula);
                    else
                    {
                        // Reached if the flattened text fails Check again or an error was raised
                        // during group evaluation; the same "0" result is used as for invalid
                        // input.
                        IsError = true;
                        return "0";
                    }
                    //替换+- 
                    formula = ReplaceParticularValue(formula);
                    //返回数值限制
                    formula = LimitValue(Convert.ToDouble(formula)).ToString();

                }
                catch
                {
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
        /// <summary>
        /// 处理待计算公式中+- 
        /// </summary>
        /// <param name="Expressions"></param>
        /// <returns></returns>
        private string ReplaceParticularValue(string Expressions)
        {
            // Spaces are removed before sign collapsing, so "3 - -2" becomes "3--2", then "3+2",
            // and a last EvalInner pass gives "5".
            Expressions = GetPMVaule(Expressions.Replace(" ", ""));
            Expressions = EvalInner(Expressions);
            return Expressions;
        }

        /// <summary>
        /// 获取添加运算符之后的值 +- 去除空格
        /// </summary>
        /// <param name="vaule"></param>
        /// <returns></returns>
        private string GetPMVaule(string vaule)
        {
            // Repeats until no pair of signs is left, because one pass can create a new pair.
            // Trace for "2+-+4": "-+" gives "2+-4", then "+-" gives "2-4".
            while (vaule.Contains("-+") || vaule.Contains("--") || vaule.Contains("++") || vaule.Contains("+-"))
                vaule = vaule.Replace("-+", "-").Replace("--", "+")
                  .Replace("++", "+").Replace("+-", "-");
            return vaule;
        }

        /// <summary>
        /// E的科学计数法
        /// </summary>
        /// <param name="formula"></param>
        /// <returns></returns>
        private string ENumberMatchEval(string formula)
        {
            while (ENumber.IsMatch(formula) && !IsError)
            {
                // Only the first match is rewritten on each pass. With an exponent, the whole
                // match is parsed as a double and clamped, so "1.5e3" becomes "1500". Without
                // digits after the e, only the mantissa is kept, so "2e" becomes "2".
                formula = ENumber.Replace(formula, delegate (Match match)
                 {
                     //检索e科学计数法
                     if (match.Groups[3].Value != "")
                         return LimitValue(double.Parse(match.Groups[0].Value)).ToString();
                     else
                         return match.Groups[1].Value;
                 }, 1);
            }
            return formula;
        }

        /// <summary>
        ///  递归计算所有运算 四则运算的计算
        /// </summary>
        /// <param name="formula"> 计算公式</param>
        /// <returns> 计算公式的最终计算结果 </returns>
        public string EvalInner(string formula)
        {
            // Exponent notation is expanded first, so that the 'e' and its signed exponent are not
            // split apart by the operator patterns below.
            formula = ENumberMatchEval(formula);
            //正负号计算之前添加括号， 如果不加：2*-6得不到正确的结果
            while (sinqRegex.IsMatch(formula) && !IsError)
            {
                // Collapses one sign run at a time, for example " + " in "3 + 2" becomes "+", and
                // "5--3" becomes "5+3".
                formula = sinqRegex.Replace(formula, delegate (Match match)
               {
                   return GetPMVaule(match.Value.Replace(" ", ""));
               }, 1);
            }

            //函数计算： abs,sign, tan, sin, cos,min, max, count, sum, avg
            while (FunctionRegex.IsMatch(formula) && !IsError)
            {

                // A function result is formatted as a double and can come back in exponent form,
                // such as "1E-05", so it is passed back through ENumberMatchEval before further
                // matching.
                formula = FunctionRegex.Replace(formula, delegate (Match match)
                {
                    return ENumberMatchEval(EvalSingle(match.Value));
                }, 1);
            }
            //mul div
            while (MulDiv.IsMatch(formula.Replace(" ", "")) && !IsError) //在匹配过程中修改了formula
            {
                // Spaces are stripped on every pass and only the first product or quotient is
                // rewritten, which gives left-to-right order: "8/2*2" becomes "4*2" and then "8".
                formula = MulDiv.Replace(formula.Replace(" ", ""), delegate (Match match)
                {
                    string result = "0";
                    if (match.Value.Contains("*"))
                        result = LimitValue(double.Parse(match.Groups[1].Value) * double.Parse(GetPMVaule(match.Groups[3].Value))).ToString();
                    else
                    {
                        // Division by a zero right operand yields "0" instead of infinity, so
                        // "5/0" evaluates to 0.
                        if (double.Parse(match.Groups[3].Value) == 0)
                            result = "0";
                        else
                            result = LimitValue(double.Parse(match.Groups[1].Value) / double.Parse(GetPMVaule(match.Groups[3].Value))).ToString();

                    }
                    return ENumberMatchEval(result);
                }, 1);
            }

            //add sub 
            while (AddSub.IsMatch(formula.Replace(" ", "")) && !IsError)
            {
                // Runs only after all products are gone, which gives * and / precedence: "2*3+4"
                // becomes "6+4" and then "10".
                formula = AddSub.Replace(formula.Replace(" ", ""), delegate (Match match)
                {
                    string result = "0";
                    if (match.Groups[2].Value == "+")
                        result = LimitValue(
                            double.Parse(match.Groups[1].Value) + double.Parse(GetPMVaule(match.Groups[3].Value))).ToString();
                    else
                        result = LimitValue(
                             double.Parse(match.Groups[1].Value) - double.Parse(GetPMVaule(match.Groups[3].Value))).ToString();
                    return result;
                }, 1);
            }

            return formula;
        }

        /// <summary>
        /// 单个函数执行方法
        /// </summary>
        /// <param name="formula"></param>
        /// <returns></returns>
        public string EvalSingle(string formula)
        {
            while (FunctionRegex.IsMatch(formula) && !IsError)
            {
                formula = FunctionRegex.Replace(formula, delegate (Match match)
                {
                    return EvalSingle(match);
                });
            }
            return formula;
        }





        /// <summary>
        /// 设置精度
        /// </summary>
        /// <param name="vaule">值</param>
        /// <returns>返回处理结果</returns>
        public decimal LimitValue(double vaule)
        {
            // When rMax is set, results are returned without clamping. Otherwise magnitudes above
            // 100000000 are capped, so 2e9 becomes 100000000, and magnitudes below 0.00000001
            // become 0. A NaN passes both tests and throws OverflowException on the decimal cast;
            // with rMax, infinities throw too.
            if (IsReturnMax)
                return (decimal)vaule;
            //如果超出限定的最大值啊
            if (Math.Abs((double)vaule) > 100000000)
                return new decimal(vaule > 0 ? 100000000 : -100000000);
            else if (Math.Abs((double)vaule) < 0.00000001)
                return new decimal(0);
            return (decimal)vaule;
        }

        /// <summary>
        /// 计算一个数值函数
        /// </summary>
        /// <param name="match"></param>
        /// <returns></returns>
        private string EvalSingle(Match match)
        {
            // Group 1 is the function name and group 2 the numeric argument, with any parentheses
            // trimmed off before parsing.
            double f = double.Parse(match.Groups[2].Value.Trim(char.Parse("("), char.Parse(")")));
            double result = double.NaN;
            if (match.Value.StartsWith("abs")) result = Math.Abs(f);
            else if (match.Value.StartsWith("sqrt")) result = Math.Sqrt(f);
            else if (match.Value.StartsWith("sin")) result = Math.Sin(f);
            else if (match.Value.StartsWith("cos")) result = Math.Cos(f);
            else if (match.Value.StartsWith("tan")) result = Math.Tan(f);
            else if (match.Value.StartsWith("sign")) result = Math.Sign(f);
            else result = f;
            return result.ToString();
        }
        #endregion

        #region PUBLIC MEMBERS
        /// <summary>
        /// 检查表达式的合法性
        /// </summary>
        public bool Check(string formula)
        {
            // Every condition must hold: bracket counts must balance, no digits separated only by
            // spaces, at least one digit present, no run of '*' or '/', and no number directly
            // touching a parenthesis.
            return CheckBrackets(formula)
             && !errorRegex.IsMatch(formula)
              && UNNum.IsMatch(formula)
              && !error3Regex.IsMatch(formula.Replace(" ", ""))
              && !error4Regex.IsMatch(formula); //检查括号正确性
        }

        #endregion

        #region PROPERTIES
        #endregion

        #region PRIVATE METHODS
        private bool CheckBrackets(string Expressions)
        {
            // Only the final count is compared, not the order of brackets, so ")(" passes this
            // check with a count of 0.
            int i = 0;
            foreach (char c in Expressions)
            {
                if (c == char.Parse("("))
                {
                    i++;
                }
                if (c == char.Parse(")"))
                {
                    i--;
                }
            }
            if (i != 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        #endregion
    }
}
