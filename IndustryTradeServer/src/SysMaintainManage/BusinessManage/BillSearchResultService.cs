/*
 * Searches bills by keyword, one page at a time. Initialize reads the KeyWord and count page
 * parameters, splits the keyword on runs of spaces and puts page 0 into the page context.
 * GetResult is also a web method, so the page can ask for later pages. It sends the words to
 * P_SearchBill as one XML document, with one ROW per word whose searchword attribute is a LIKE
 * pattern. It returns the rows together with the procedure's @PageCount and @PageTotal output
 * values.
 */
using System;
using System.Linq;
using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Text;
using System.Text.RegularExpressions;
using ServerCommonLibrary.Common;
using System.Data;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class BillSearchResultService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            string keyWord = PageParams.GetValue<string>("KeyWord");
            Context["KeyWord"] = keyWord;
            Context["data"] = GetResult(PageParams.GetValue<int>("count"), 0, KeyWordToSZ(keyWord));
        }
        [WebMethod]
        public IHashObject GetResult(int Count, int PageIndex, string[] KeyWord)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@Searchchar", ToXML(KeyWord));
                db.AddParameter("@PageSize", Count);
                db.AddParameter("@PageIndex", PageIndex);
                db.AddInputOutputParameter("@PageCount", 0);
                // Both paging outputs are sent in as 0 and are read back from outputVars after the
                // procedure has run.
                db.AddInputOutputParameter("@PageTotal", 0);
                IHashObject result = new HashObject();
                IHashObject outputVars = new HashObject();
                result["data"] = db.ExecuteProcedureAndOutputParameter("P_SearchBill", out outputVars);
                result["pagecount"] = outputVars.GetValue<int>("@PageCount");
                result["pagetotal"] = outputVars.GetValue<int>("@PageTotal");
                return result;
            }
        }

        /// <summary>
        /// XML包装查询的条件
        /// </summary>
        private string ToXML(string[] KeyWord)
        {
            StringBuilder builderXML = new StringBuilder();
            builderXML.Append("<?xml version = '1.0' encoding = 'gb2312'?><ROWDATA>");
            for (int i = 0; i < KeyWord.Length; i++)
            {
                // A null or empty word becomes "%" and matches anything. Otherwise "[" and "%" are
                // bracketed so LIKE matches them literally, and the word is wrapped in "%", e.g.
                // "a%b" becomes "%a[%]b%".
                string keyWord = (KeyWord[i] == null || KeyWord[i].ToString() == "") ? "%" : "%" + Convert.ToString(KeyWord[i]).Replace("[", "[[]").Replace("%", "[%]") + "%";
                // XML escaping runs after the LIKE escaping so the brackets and percent signs
                // survive, and the quote escaping keeps the value inside the single-quoted
                // attribute.
                keyWord = SpacialReplace(keyWord);
                builderXML.Append("<ROW ");
                builderXML.Append(" searchword = '" + keyWord + "' ");
                builderXML.Append("/>");
            }
            builderXML.Append("</ROWDATA>");
            string ss = builderXML.ToString();
            return ss;
        }
        /// <summary>
        /// 正则表达式拆分关键字
        /// </summary>
        /// <param name="KeyWord">查找的关键字</param>
        /// <returns></returns>
        private string[] KeyWordToSZ(string KeyWord)
        {
            // Runs of spaces count as one separator, so "ab  cd" gives ["ab","cd"]. A leading
            // space or an empty KeyWord yields an empty element, which ToXML turns into "%".
            return Regex.Split(KeyWord, @" +");
        }
        /// <summary>
        /// XML特殊字符转换
        /// </summary>
        /// <returns></returns>
        private string SpacialReplace(string value)
        {
            value = value.Replace("&", "&amp;");
            value = value.Replace("<", "&lt;");
            value = value.Replace(">", "&gt;");
            value = value.Replace("'", "&apos;");
            value = value.Replace("\"", "&quot;");
            return value;
        }
    }
}
