/*
 * Splits expression text into tokens one at a time. Next and Peek both run NextExpression, which
 * skips whitespace, then consumes one operator character, a whole number or an identifier or
 * keyword. Position is kept as pos, an index into the text, with line and col for messages.
 * StartRead marks where a token begins so CreateToken can cut its text and report its start. Peek
 * puts the position back afterwards, so it returns what the next Next call will return.
 */
using System;

namespace Galbenia.XiWa.Script.Internal.Expression
{
    /// <summary>
    /// 表达式扫描器
    /// </summary>
    public class ExpressionLexer
    {
        /// <summary>
        /// LA returns this value past the end of the text, so a literal NUL inside the text is also
        /// read as end of input.
        /// </summary>
        private const char EOF = (char)0;
        string data;
        private int line;
        private int col;
        private int pos;

        private int saveLine;
        private int saveCol;
        private int savePos;

        public ExpressionLexer(string data)
        {
            this.data = data;
            line = 1;
            col = 1;
            pos = 0;
        }

        /// <summary>
        /// Text from the last StartRead mark up to the current position, i.e. the token being read.
        /// </summary>
        private string CurrentData
        {
            get
            {
                return data.Substring(savePos, pos - savePos);
            }
        }
        #region 公开方法

        /// <summary>
        /// 获得下一个标记，并把当前读取位置往后挪一个
        /// </summary>
        /// <returns></returns>
        public Token Next()
        {
            return NextExpression();
        }

        /// <summary>
        /// 看后面一个标记是什么类型，但不把当前的读取位置往后挪
        /// </summary>
        /// <returns></returns>
        public Token Peek()
        {
            // Only pos, line and col are put back; the save marks keep what the peeked read set,
            // and every read starts with StartRead anyway.
            int savedCol = col;
            int savedLine = line;
            int savedPos = pos;
            Token result = NextExpression();
            col = savedCol;
            line = savedLine;
            pos = savedPos;
            return result;
        }

        #endregion

        #region 保护方法

        /// <summary>
        /// Looks ahead without consuming; any index at or past the end gives EOF. For example, with
        /// text "ab" and pos 1, LA(0) is 'b' and LA(1) is EOF.
        /// </summary>
        protected char LA(int count)
        {
            if (pos + count >= data.Length)
                return EOF;
            return data[pos + count];
        }

        protected string LAs(int count)
        {
            string result = string.Empty;
            for (int i = 0; i < count; i++)
            {
                result = result + LA(i);
            }
            return result;
        }

        /// <summary>
        /// Advances one character and one column without a bounds check; every caller consumes only
        /// after LA has shown a real character. Line breaks are counted separately by NewLine.
        /// </summary>
        protected char Consume()
        {
            char result = data[pos];
            pos++;
            col = col + 1;
            return result;
        }

        /// <summary>
        /// Consumes count characters and returns the last one; count must be at least 1.
        /// </summary>
        protected char Consume(int count)
        {
            if (count <= 0)
                throw new ArgumentOutOfRangeException("count", "要销毁的字符数量不能为负。");

            char result = ' ';
            while (count > 0)
            {
                result = Consume();
                count--;
            }
            return result;
        }

        /// <summary>
        /// Stamps the token with the current position, which lies after any consumed text rather
        /// than at its start.
        /// </summary>
        protected Token CreateToken(TokenKind kind, string value)
        {
            return new Token(kind, value, line, col);
        }

        /// <summary>
        /// Cuts the token text from the StartRead mark. For strings it turns doubled quotes into
        /// one and strips the outer quotes, e.g. "a""b" becomes a"b.
        /// </summary>
        protected Token CreateToken(TokenKind kind)
        {
            string value = CurrentData;
            if (kind == TokenKind.String)
            {
                value = value.Replace("\"\"", "\"");
                value = value.Substring(1, value.Length - 2);
            }
            return new Token(kind, value, saveLine, saveCol);
        }

        /// <summary>
        /// Skips tabs, spaces and line breaks; \r\n counts as one break, and a lone \r or \n also
        /// starts a new line with col reset to 1.
        /// </summary>
        protected void ReadWhitespace()
        {
            for (; ; )
            {
                switch (LA(0))
                {
                    case '\t':
                    case ' ':
                        Consume();
                        break;
                    case '\n':
                        Consume();
                        NewLine();
                        break;
                    case '\r':
                        Consume();
                        if (LA(0) == '\n')
                            Consume();
                        NewLine();
                        break;
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Reads digits with at most one decimal point, which must be followed by a digit. For
        /// example, 12.5 is one token, while 1.2.3 throws at the second point and 3. throws at its
        /// point.
        /// </summary>
        protected Token ReadNumber()
        {
            StartRead();
            Consume(); //先把起始的数字吃掉
            bool hasPoint = false;
            while (true)
            {
                char ch = LA(0);
                if (char.IsNumber(ch))
                {
                    Consume();
                }
                else if (ch == '.')
                {
                    if (hasPoint)
                    {
                        throw new ExpressionParserException("扫描表达式时发生错误，数字中出现两个小数点。", line, col);
                    }
                    if (!char.IsNumber(LA(1)))
                    {
                        throw new ExpressionParserException("扫描表达式时发生错误，小数点后边必须跟数字。", line, col);
                    }
                    Consume(); //吃掉小数点
                    hasPoint = true;
                }
                else
                {
                    break;
                }
            }
            return CreateToken(TokenKind.Numberic);
        }

        /// <summary>
        /// Relies on NextExpression having called StartRead and checked the first character. and,
        /// or and not are matched in any case, so AND gives the same token kind as &amp;.
        /// </summary>
        protected Token ReadIdentity()
        {
            Consume(); //先把第一个字母或下划线吃掉，因为这个字符已经校验过了
            while (true)
            {
                char ch = LA(0);
                if (char.IsLetterOrDigit(ch) || ch == '_' || char.IsNumber(ch))
                {
                    Consume();
                }
                else
                {
                    break;
                }
            }

            //判断是否是关键字
            if (string.Compare(CurrentData, "and",true) == 0)
            {
                return CreateToken(TokenKind.And);
            }
            else if (string.Compare(CurrentData, "or",true) == 0)
            {
                return CreateToken(TokenKind.Or);
            }
            else if (string.Compare(CurrentData, "not",true) == 0)
            {
                return CreateToken(TokenKind.Not);
            }
            else
                return CreateToken(TokenKind.Identity);
        }

        private void NewLine()
        {
            line++;
            col = 1;
        }

        private void StartRead()
        {
            saveLine = line;
            saveCol = col;
            savePos = pos;
        }

        private void ReverseRead()
        {
            line = saveLine;
            col = saveCol;
            pos = savePos;
        }

        /// <summary>
        /// Each operator character maps to one token kind, with &amp; and | sharing And and Or with
        /// the keywords and ! sharing Not. A whitespace run is skipped and the method calls itself
        /// once to read what follows.
        /// </summary>
        private Token NextExpression()
        {
            StartRead();

            char currentChar = LA(0);
            Token token = null;

            if (char.IsNumber(currentChar))
                token = ReadNumber();
            else
                switch (currentChar)
                {
                    // EOF is not consumed, so every later call keeps returning EOF.
                    case EOF: token = CreateToken(TokenKind.EOF); break;
                    case '+': Consume(); token = CreateToken(TokenKind.Plus); break;
                    case '-': Consume(); token = CreateToken(TokenKind.Sub); break;
                    case '*': Consume(); token = CreateToken(TokenKind.Multi); break;
                    case '/': Consume(); token = CreateToken(TokenKind.Division); break;
                    case '^': Consume(); token = CreateToken(TokenKind.Power); break;
                    case '%': Consume(); token = CreateToken(TokenKind.Mod); break;
                    case '&': Consume(); token = CreateToken(TokenKind.And); break;
                    case '|': Consume(); token = CreateToken(TokenKind.Or); break;
                    case '(': Consume(); token = CreateToken(TokenKind.LParen); break;
                    case ')': Consume(); token = CreateToken(TokenKind.RParen); break;
                    case ',': Consume(); token = CreateToken(TokenKind.Comma); break;
                    case '>': Consume(); token = CreateToken(TokenKind.Greater); break;
                    case '<': Consume(); token = CreateToken(TokenKind.Less); break;
                    case '=': Consume(); token = CreateToken(TokenKind.Equal); break;
                    case '!': Consume(); token = CreateToken(TokenKind.Not); break;
                    case '\t':
                    case '\n':
                    case '\r':
                    case ' ':
                        ReadWhitespace();
                        token = NextExpression();
                        break;
                    default:
                        // Identifiers may start with a letter, an underscore or a CJK ideograph in
                        // U+4E00 to U+9FFF.
                        if (IsLetter(currentChar) || currentChar == '_')
                            token = ReadIdentity();
                        else
                            throw new ExpressionParserException(string.Format("解析模板时发生错误，出现不可预期的字符{0}。", currentChar), line, col);
                        break;
                }

            return token;
        }

        private static bool IsLetter(char ch)
        {
            if (char.IsLetter(ch))
            {
                return true;
            }
            else if (ch >= '\u4E00' && ch <= '\u9FFF')
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
