/*
 * Loads the custom caption table for the page and saves edited captions back as one XML document.
 * Initialize puts the result of GetDataSource into Context under "dataSource". The web method
 * SaveData turns each submitted record into a Record element with Caption and CustomName
 * attributes, then passes the whole Root string to a stored procedure as a single parameter.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;

namespace CommonServer.BaseTypeInfo
{
    /// <summary>
    /// 用途自定义服务类
    /// </summary>
    public class CustomEditCaptionService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["dataSource"] = GetDataSource();
        }

        public DataTable GetDataSource()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("P_BAS_LoadCustomCaption");
            }
        }
        
        [WebMethod]
        public void SaveData(IList DataSource)
        {
            // Each record becomes <Record Caption="..." CustomName="..." />. An empty list sends
            // just <Root></Root>.
            StringBuilder ACustomXML = new StringBuilder();
            ACustomXML.Append("<Root>");
            foreach (IHashObject AObj in DataSource)
            {
                ACustomXML.Append("<Record ");
                ACustomXML.Append(ReplaceSpecialChar("Caption=\"{0}\"{1}", AObj.GetValue<string>("caption"), " "));
                ACustomXML.Append(ReplaceSpecialChar("CustomName=\"{0}\"{1}", AObj.GetValue<string>("customname"), " "));
                ACustomXML.Append("/>");
            }
            ACustomXML.Append("</Root>");
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@CustomXML", ACustomXML.ToString());
                dbHelper.ExecuteNonQueryProcedure("P_BAS_SaveCustomCaption");
            }
        }

        private string ReplaceSpecialChar(string AText, object value, string spaceStr)
        {
            // Convert.ToString turns a null value into an empty string, so a missing key gives an
            // empty attribute. & is replaced first so the ampersands added by the later
            // replacements are not escaped a second time.
            string AValue = Convert.ToString(value);
            AValue = AValue.Replace("&", "&amp;");
            AValue = AValue.Replace("<", "&lt;");
            AValue = AValue.Replace("\"", "&quot;");  //双引号的替换
            // {0} receives the escaped value and {1} the trailing separator. For example, the
            // value a"b gives Caption="a&quot;b" followed by a space.
            AText = string.Format(AText, AValue, spaceStr);
            return AText;
        }
    }
}
