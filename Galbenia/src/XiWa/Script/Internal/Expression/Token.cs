namespace Galbenia.XiWa.Script.Internal.Expression
{
    /// <summary>
    /// 表达式标记
    /// </summary>
    public class Token
    {
        /// <summary>
        /// 初始化表达式标记
        /// </summary>
        /// <param name="kind">标记类型</param>
        /// <param name="data">标记实际文本</param>
        /// <param name="line">标记在公式中出现的行号</param>
        /// <param name="col">标记在公式中出现的列号</param>
        public Token(TokenKind kind,string data,int line,int col)
        {
            _TokenKind = kind;
            _Line = line;
            _Col = col;
            _Data = data;
        }
        /// <summary>
        /// Line and Col are set only in the constructor, so reported positions stay tied to where
        /// the token was read.
        /// </summary>
        private int _Line;
        private int _Col;
        private string _Data;
        private TokenKind _TokenKind;

        /// <summary>
        /// 该标记所在的列
        /// </summary>
        public int Col
        {
            get { return _Col; }
        }

        /// <summary>
        /// 标记的实际文本
        /// </summary>
        public string Data
        {
            get { return _Data; }
            // Changing the text leaves Line and Col unchanged, so they still report the original
            // position in the formula.
            set { _Data = value; }
        }

        /// <summary>
        /// 该标记所在的行
        /// </summary>
        public int Line
        {
            get { return _Line; }
        }

        /// <summary>
        /// 标记的类型
        /// </summary>
        public TokenKind TokenKind
        {
            get { return _TokenKind; }
            set { _TokenKind = value; }
        }
    }
}
