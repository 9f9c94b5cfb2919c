/*
 * Evaluates an infix arithmetic expression string with two stacks, one for operands and one for
 * operator characters, in the operator-precedence style. TrimExpression first strips whitespace,
 * rewrites a leading minus or a minus right after '(' as the unary operator '!', and wraps the
 * text in '=' sentinels. Evaluate then scans the text character by character: it pushes numbers
 * and variable values, and _ProcessOperator either pushes an incoming operator or reduces the
 * stacks through _CalcOnce until the closing sentinel empties them. Variables come from an
 * optional IVariableHolder, and a variable holding "****" stops evaluation and returns that
 * string. Both stacks are instance state that Evaluate clears at its start.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Galbenia.Expressions;

namespace Galbenia.XiWa.Script.Internal
{
    internal class SimpleExpression
    {
        /// <summary>
        /// Classifies a looked-up variable value; Restrict makes Evaluate return at once.
        /// </summary>
        private enum EVarType
        {

            Numeric,
            
            Restrict,
            
            Character,

            DBNull
        }

        private static IDictionary<Char, Int32> operatorDict;

        /// <summary>
        /// 构造函数，初始化操作符对应的优先级哈希表。
        /// </summary>
        static SimpleExpression()
        {
            // '=' is the sentinel with the lowest rank. ')' ranks 2, so every pending arithmetic
            // operator reduces before a closing parenthesis. '(' ranks highest at 6. _isOperator
            // tests membership in this map, so these ten characters are the only operators.
            operatorDict = new Dictionary<Char, Int32>();
            operatorDict.Add('=', 1);
            operatorDict.Add(')', 2);
            operatorDict.Add('+', 3);
            operatorDict.Add('-', 3);               //双目减，如 (1-2)
            operatorDict.Add('*', 4);
            operatorDict.Add('/', 4);
            operatorDict.Add('%', 5);
            operatorDict.Add('^', 5);
            operatorDict.Add('!', 5);               //单目减，取负  (-(1+2) = -3)
            operatorDict.Add('(', 6);
        }

        /// <summary>
        /// Result of comparing the operator on top of the stack with the incoming one: Below pushes
        /// it, Same pops a matched pair, and Above reduces first.
        /// </summary>
        private enum EOperatorPriority
        {
            Below = 0,
            Same = 1,
            Above = 2
        }


        private Stack<Object> Operand
        {
            get { return _operand; }
            set { _operand = value; }
        }

        private Stack<Char> Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        public SimpleExpression()
        {
            Operand = new Stack<Object>();
            Operator = new Stack<Char>();
        }

        public SimpleExpression(String expression)
            : this()
        {
            ExpressionText = expression;
        }

        /// <summary>
        /// 获取或设置当前表示的表达式
        /// </summary>
        public String ExpressionText
        {
            get { return _expressionText; }
            private set { _expressionText = value; }
        }

        /// <summary>
        /// 计算当前表达式的值
        /// </summary>
        /// <returns>计算结果</returns>
        public Object Evaluate()
        {
            // With no holder, every variable evaluates to 0.
            return Evaluate(null);
        }

        /// <summary>
        /// 计算当前表达式的值
        /// </summary>
        /// <param name="variableHolder">用以保存变量和值对应关系的字典</param>
        /// <returns>计算结果</returns>
        public Object Evaluate(IVariableHolder variableHolder)
        {
            Operand.Clear();
            Operator.Clear();
            // Example: "1+2*3" becomes "=1+2*3=". '*' outranks '+', so both are pushed, and the
            // closing '=' reduces 2*3 to 6 and then 1+6 to 7.
            StringBuilder sbExpression = new StringBuilder(TrimExpression(ExpressionText));
            Int32 index = 0;
            Char ch;
            Object obj;
            while (index < sbExpression.Length)
            {
                ch = sbExpression[index];

                #region 处理操作数
                if (Char.IsDigit(ch))
                {
                    // The reader leaves index on the last character it consumed, and the index++
                    // below steps past it.
                    _ProcessDigits(sbExpression, ref index);
                }
                #endregion

                #region 处理操作符
                else if (_isOperator(ch))
                {
                    _ProcessOperator(sbExpression, ref index);
                }
                #endregion

                #region 处理变量操作数
                else if (ch != ' ')
                {
                    obj = new Object();
                    // Any other character starts a variable name; a Restrict value returns "****"
                    // at once and skips the rest of the expression.
                    if (_ProcessVar(variableHolder, sbExpression, ref index, out obj) == EVarType.Restrict) return obj;
                }
                #endregion

                index++;
            }

            // A leftover operand means two operands stood side by side with no operator, as in
            // "2(3)". An empty expression leaves no operand at all, and the Pop below then throws
            // InvalidOperationException.
            if (Operand.Count > 1)
            {
                throw new Exception("出现连续的操作数，请确认是否忘记录入了计算符号。");
            }

            Object retVal = Operand.Pop();
            return retVal;
        }

        /// <summary>
        /// 处理操作符
        /// </summary>
        /// <param name="sb">当前表达式</param>
        /// <param name="index">循环索引</param>
        private void _ProcessOperator(StringBuilder sb, ref Int32 index)
        {
            Char c = _ReadOperator(sb, ref index);
            _ProcessOperator(c);
            return;
        }

        /// <summary>
        /// 处理操作符
        /// </summary>
        /// <param name="c">操作符</param>
        private void _ProcessOperator(Char c)
        {
            if (Operator.Count == 0)
            {
                Operator.Push(c);
                return;
            }
            else
            {
                // Same pops the top without pushing, which consumes a '(' with its ')' or the
                // opening '=' with the closing one. Above reduces once and compares again, so
                // equal priorities evaluate left to right: "8-3-2" gives 3.
                switch (_PriorityCompare(Operator.Peek(), c))
                {
                    case EOperatorPriority.Below:
                        Operator.Push(c);
                        break;
                    case EOperatorPriority.Same:
                        Operator.Pop();
                        break;
                    case EOperatorPriority.Above:
                        _CalcOnce();
                        _ProcessOperator(c);
                        break;
                }
            }
        }

        /// <summary>
        /// 从表达式当前位置读取一个操作符，会判断相邻操作符是否合乎语法。
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private Char _ReadOperator(StringBuilder sb, ref Int32 index)
        {
            Char ch = sb[index];
            Char ch2 = Char.MinValue;
            // The last character is always the closing sentinel, so nothing follows it to check.
            if (index >= sb.Length - 1)
            {
                return ch;
            }
            else
            {
                ch2 = sb[index + 1];
                // "()" is rejected here, before any stack work.
                if (ch == '(' && ch2 == ')')
                {
                    throw new InvalidExpressionException("“(”和“)”不能连续出现。");
                }
                else if (_IsSeriateOperator(ch, ch2))
                {
                    throw new InvalidExpressionException(String.Format("“{0}”和“{1}”不能连续出现", ch, ch2));
                }
            }

            return ch;
        }

        /// <summary>
        /// 判断两个相邻的字符代表的操作符是不是合法的。
        /// </summary>
        /// <param name="ch1"></param>
        /// <param name="ch2"></param>
        /// <returns>True - 操作符为AA、AB、BA；False - 操作符为BB</returns>
        private Boolean _IsSeriateOperator(Char ch1, Char ch2)
        {
            // Returns true only when both characters are arithmetic operators; any pair that
            // involves '(', ')' or '=' is allowed. So "2*-3" throws, while "2*(-3)" works because
            // that minus follows '(' and becomes '!'.
            if (!(_isOperator(ch1)))
            {
                return false;
            }
            if (!(_isOperator(ch2)))
            {
                return false;
            }

            switch (ch1)
            {
                case '(':
                case ')':
                case '=':
                    break;
                default:
                    switch (ch2)
                    {
                        case '(':
                        case ')':
                        case '=':
                            break;
                        default:
                            return true;
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// 根据当前操作符栈顶符号和操作数栈顶的两个操作数计算一次。
        /// 如果当前运算符是用于取负的，则操作数栈顶的第一个的操作数取负后将被放回栈中。
        /// </summary>
        private void _CalcOnce()
        {
            Object o1 = 0;
            Object o2 = 0;
            Char c = Operator.Pop();
            
            //取负运算符，对前一个操作数取负，放回计算栈，然后返回
            o1 = Operand.Pop();
            if (c == '!')
            {
                double val = 0;
                // A null or non-numeric operand negates to 0.
                if (o1 != null && !double.TryParse(o1.ToString(), out val))
                {
                    val = 0;
                }

                Operand.Push((-1) * val);
                return;
            }

            // A binary operator found only one operand, as in "+3".
            if (Operand.Count == 0)
            {
                throw new InvalidExpressionException(String.Concat("双目运算符号", c, "需要两个操作数，但未提供。"));
            }

            o2 = Operand.Pop();
            _CalBinocularValue(o1, o2, c);
        }

        /// <summary>
        /// 对双操作数进行运算
        /// </summary>
        /// <param name="o1">前操作数</param>
        /// <param name="o2">后操作数</param>
        /// <param name="c">操作符号</param>
        private void _CalBinocularValue(Object o1, Object o2, Char c)
        {
            // o1 was on top, so it is the right operand: d1 is the left value and d2 the right,
            // giving d1 - d2 and d1 / d2 in the written order.
            Double d2 = GetNumberValue(o1);
            Double d1 = GetNumberValue(o2);
            switch (c)
            {
                case '+':
                    Operand.Push(d1 + d2);
                    break;
                case '-':
                    Operand.Push(d1 - d2);
                    break;
                case '*':
                    // Multiplication and division yield null when either side is null, while +, -,
                    // % and ^ treat null as 0 through GetNumberValue.
                    if (o1 == null || o2 == null) Operand.Push(null);
                    else Operand.Push(d1 * d2);
                    break;
                case '/':
                    if (o1 == null || o2 == null) Operand.Push(null);
                    else Operand.Push(d1 / d2);
                    break;
                case '^':
                    // Passes the exponent first and the base second: for "2^3", d1 = 2 and d2 = 3,
                    // so the result is Math.Pow(2, 3) = 8.
                    Operand.Push(_CalcPower(d2, d1));
                    break;
                case '%':
                    Operand.Push(d1 % d2);
                    break;
                default:
                    throw new InvalidExpressionException("未定义的操作符号");
            }
        }

        /// <summary>
        /// 获取数值
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private double GetNumberValue(object o)
        {
            double result = 0;
            // Null, DBNull and non-numeric text all count as 0.
            if (o == null || o == System.DBNull.Value) return 0;
            if (!double.TryParse(o.ToString(), out result)) return 0;
            return result;
        }

        /// <summary>
        /// 进行幂运算。
        /// </summary>
        /// <param name="d1">指数</param>
        /// <param name="d2">底</param>
        /// <returns>乘方值</returns>
        private Double _CalcPower(Double d1, Double d2)
        {
            // A negative base with a non-integer exponent has no real result and is rejected,
            // while an integral exponent such as (-2)^3 = -8 is allowed.
            if (d2 < 0 && (int)d1 != d1)
            {
                throw new InvalidExpressionException("计算中间表达式\"" + d2 + "^" + d1 + "\"时出错，乘方运算的底为负数且幂为真分数，本表达式计算器不支持复数运算");
            }

            return Math.Pow(d2, d1);
        }

        /// <summary>
        /// 处理变量操作数
        /// </summary>
        /// <param name="variableHolder">当前数据编辑环境所保存的变量值</param>
        /// <param name="sbExpression">当前表达式</param>
        /// <param name="index">变量操作数开始的位置</param>
        private EVarType _ProcessVar(IVariableHolder variableHolder, StringBuilder sbExpression, ref Int32 index, out Object obj)
        {
                String stt = _ReadVar(sbExpression, ref index);
                EVarType type = _GetVarValue(variableHolder, stt, out obj);
                // The value is pushed even when it is null; obj carries it back so that a Restrict
                // value can be returned.
                Operand.Push(obj);
            
            return type;
        }

        /// <summary>
        /// 读取变量名。
        /// </summary>
        /// <param name="sbExpression"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private String _ReadVar(StringBuilder sbExpression, ref Int32 index)
        {
            StringBuilder sbName = new StringBuilder();
            Int32 i = index;
            Char c1 = sbExpression[i];
            // Only the first character must be a letter or ideograph; later ones may be anything
            // but an operator, so "a1" is one name.
            if (!_IsWord(c1))
            {
                throw new InvalidExpressionException(String.Format("表达式中包含非预期的变量名组成字符{0}", c1));
            }
            
            sbName.Append(sbExpression[i]);
            
            //变量为表达式最后一个字符
            if (i == sbExpression.Length - 2)
            {
                return sbExpression[i].ToString();
            }

            // Reads up to, but not including, the closing sentinel and stops at the first
            // operator; index ends on the last character of the name.
            while (i < sbExpression.Length - 2)
            {
                Char c = sbExpression[i + 1];
                if (_isOperator(c))
                {
                    break;
                }
                sbName.Append(c);
                i++;
            }

            index = i;
            return sbName.ToString();
        }

        /// <summary>
        /// Accepts ASCII letters and the CJK Unified Ideographs block U+4E00 to U+9FFF.
        /// </summary>
        private Boolean _IsWord(Char c)
        {
            if (c >= 'a' && c <= 'z')
            {
                return true;
            }

            if (c >= 'A' && c <= 'Z')
            {
                return true;
            }

            if (c >= 0X4E00 && c <= 0x9FFF)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 处理数值操作数
        /// </summary>
        /// <param name="sbExpression">当前表达式</param>
        /// <param name="index">数值操作数开始的位置</param>
        private void _ProcessDigits(StringBuilder sbExpression, ref Int32 index)
        {
            String sNum = _ReadNumber(sbExpression, ref index);
            Double lNum = 0;
            // Text that fails to parse pushes nothing and is skipped without error.
            if (Double.TryParse(sNum, out lNum))
            {
                Operand.Push(lNum);
            }


        }

        /// <summary>
        /// 从指定位置读取一个完整的数字
        /// </summary>
        /// <param name="sbExpression"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private String _ReadNumber(StringBuilder sbExpression, ref Int32 index)
        {
            Int32 i = index;
            Boolean isFloat = false;
            StringBuilder sbNum = new StringBuilder();

            //前一位为数字而后位为非数字的返回前一位
            sbNum.Append(sbExpression[i]);

            //读取小数时连续出现多个小数点抛出异常
            //变量型字段以非数字开头抛出异常

            //读取到最后一位时，返回当前的数字
            if (i == sbExpression.Length - 1)
            {
                return sbExpression[i].ToString();
            }

            // Stops at the next operator or before the closing sentinel. A letter inside a number,
            // as in "2a", throws, and so does a second '.'.
            while (i < sbExpression.Length - 2 && !(_isOperator(sbExpression[i + 1])) )
            {
                Char ch = sbExpression[i + 1];

                //对于那种小数点处理
                if (ch == '.' && isFloat)
                {
                    throw new InvalidExpressionException("数字中出现多个小数点");
                }
                if (ch == '.')
                {
                    isFloat = true;
                }
                if (!_CheckValidNumerPart(ch))
                {
                    throw new InvalidExpressionException("不允许以数字开头的变量。");
                }
                sbNum.Append(ch);
                i++;
            }
            index = i;
			return sbNum.ToString();
        }

        private static Boolean _CheckValidNumerPart(Char c)
        {
            if ((!(Char.IsDigit(c))) 
                && c != '.' 
                && c != ' '
               )
            {
                return false;
            }

            return true;    
        }

        private void _CheckValidNumerPart(Char c, Boolean hasPoint)
        {
            if ((!(Char.IsDigit(c))) && (c != '.' && c != ' '))
            {
                throw new InvalidExpressionException("不允许以数字开头的变量。");
            }
            if (c == '.' && hasPoint)
            {
                throw new InvalidExpressionException("数字中出现多个小数点");
            }
        }

        /// <summary>
        /// 判断指定字符是不是操作符。
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private static Boolean _isOperator(Char c)
        {
            Int32 priority;
            return operatorDict.TryGetValue(c, out priority);
        }

        /// <summary>
        /// 比较两操作符的优先级
        /// </summary>
        /// <param name="preOperator">前操作符</param>
        /// <param name="beOperator">后操作符</param>
        /// <returns>Above表示前操作符优先级较高，Below表示后操作符优先级较高，Same表示两者配对</returns>
        private EOperatorPriority _PriorityCompare(Char preOperator, Char beOperator)
        {
            // Rejects stack states that mean unbalanced input: a '(' still open when the closing
            // sentinel arrives, or a ')' that reaches the opening sentinel with no '(' to match
            // it.
            _ValidOprator(preOperator, beOperator);

            if (preOperator == '=' && beOperator == '=')
            {
                return EOperatorPriority.Same;
            }

            if (preOperator == '(' && beOperator == ')')
            {
                return EOperatorPriority.Same;
            }

            if (preOperator == '(')
            {
                return EOperatorPriority.Below;
            }

            // An incoming '(' is always pushed, so a parenthesized group starts on top of whatever
            // is pending.
            if (beOperator == '(')
            {
                return EOperatorPriority.Below;
            }

            if (preOperator == '=')
            {
                return EOperatorPriority.Below;
            }

            // A strictly higher incoming priority pushes; an equal or lower one reduces.
            if (_PRITest(preOperator) < _PRITest(beOperator))
            {
                return EOperatorPriority.Below;
            }

            return EOperatorPriority.Above;
        }

        /// <summary>
        /// 验证操作符的合法性
        /// </summary>
        /// <param name="preOperator"></param>
        /// <param name="beOperator"></param>
        private static void _ValidOprator(Char preOperator, Char beOperator)
        {
            if (preOperator == '(' && beOperator == '=')
            {
                throw new InvalidExpressionException("“(”右边不能跟“=”");
            }

            if (preOperator == ')' && beOperator == '(')
            {
                throw new InvalidExpressionException("“)”右边不能跟“(”");
            }

            if (preOperator == '=' && beOperator == ')')
            {
                throw new InvalidExpressionException("表达式不能以“)”开头");
            }
        }

        /// <summary>
        /// 返回指定操作符对应的优先级
        /// </summary>
        /// <param name="operation"></param>
        /// <returns></returns>
        private static Int32 _PRITest(Char operation)
        {
            Int32 priority;
            if (!(operatorDict.TryGetValue(operation, out priority)))
            {
                // Characters outside the map rank 0.
                priority = 0;
            }
            return priority;
        }

        /// <summary>
        /// 去除表达式两端的=号，并检查表达式中的句法错误
        /// 如果存在-(x)，则作相应转换
        /// </summary>
        /// <param name="exp">源表达式</param>
        /// <returns>规范化后的表达式</returns>
        private static String TrimExpression(String exp)
        {
            StringBuilder sb = new StringBuilder();
            Int32 index;
            String str;

            index = exp.IndexOf('=');
            // Only a '=' at position 0 is tolerated; a '=' anywhere else throws before evaluation
            // starts.
            if (index > 0)
            {
                throw new InvalidExpressionException("运算表达式中不能有“=”号");
            }

            str = exp.Replace(" ", "")
                        .Replace("\t", "")
                        .Replace("\r", "")
                        .Replace("\n", "")
                        .Replace(Environment.NewLine, "");

            sb.Append('=');
            sb.Append(str);
            sb.Append('=');

            // i == 1 is the first character after the opening sentinel. For example, "-(1+2)"
            // becomes "=!(1+2)=" and evaluates to -3.
            for (Int32 i = 0; i < sb.Length - 1; i++)
            {
                if (sb[i] == '-'
                    && (i == 1 || sb[i - 1] == '('))
                    sb[i] = '!';
            }

            return sb.ToString();
        }

        private EVarType _GetVarValue(IVariableHolder variableHolder, string name, out Object obj)
        {
            if (variableHolder == null)
            {
                obj = 0d;
                return EVarType.Numeric;
            }

            // Names that the holder does not know throw.
            if (!variableHolder.Exists(name))
            {
                throw new InvalidExpressionException("无效的字段名");
            }

            // Outcomes: null gives a null operand, empty text gives 0, "****" stops evaluation,
            // numeric text gives its double, and any other text gives null.
            Object value = variableHolder.GetVariable(name);

            if (value == null)
            {
                obj = null;
                return EVarType.Character;
            }

            if (value.ToString() == "")
            {
                obj = 0d;
                return EVarType.Numeric;
            }

            if ("****".Equals(value.ToString()))
            {
                obj = "****";
                return EVarType.Restrict;
            }

            double d = 0d;
            if (double.TryParse(value.ToString(), out d))
            {
                obj = d;
                return EVarType.Numeric;
            }

            obj = null;
            return EVarType.Character;
        }

        /// <summary>
        /// Reused across calls; Evaluate clears both stacks first.
        /// </summary>
        private Stack<Object> _operand;
        private Stack<Char> _operator;
        private string _expressionText;
    }
}
