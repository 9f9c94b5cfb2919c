/*
 * Serves the page where users set entry rules for basic-data types. Initialize puts a caption and
 * a two-line explanation into Context. GetBaseTypeList turns the fixed "label:code" list built by
 * SetList into a Name/Value table for the client. GetBasicConfig and UpdateBasicConfig pass the
 * same six hash fields, in the same order, to BaseInfoProc. UpdateAllBassicConfig updates each
 * entry in turn and then runs every procedure listed in T_Inf_PlugIn_AfterBasicConfigSave.
 */
using System;
using System.Data;
using System.Text;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;
using CommonServer.Report;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Proc;
using System.Collections;


namespace IndustryTradeServer.BasicInfo.BusinessManage
{
    public class BaseConfigService : PageService
    {
        /// <summary>
        /// Holds the base-type entries as "label:code" strings; SetList appends to it and
        /// GetBaseTypeList reads it back.
        /// </summary>
        public ArrayList strBaseType = new ArrayList();
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.Context["BaseConfigCaption"] = "基础资料规则设置";
            StringBuilder sb = new StringBuilder();
            sb.Append("用户可以自定义选中基础资料的录入规则；\n");
            sb.Append("规则修改后只对新增或修改基础资料有效。");

            this.Context["Explain"] = sb.ToString();
        }

        /// <summary>
        ///  关键字设置
        /// </summary>
        private void SetList()
        {
            // Labels are padded with spaces to a common width, and codes are one or two letters;
            // each entry needs exactly one colon for the split in GetBaseTypeList.
            strBaseType.Add("会计科目:A");
            strBaseType.Add("往来单位:B");
            strBaseType.Add("公司职员:E");
            strBaseType.Add("仓    库:K");
            strBaseType.Add("部    门:D");
            strBaseType.Add("地    区:Z");
            strBaseType.Add("存货档案:P");
            strBaseType.Add("结算方式:J");
            strBaseType.Add("项目信息:M");
            strBaseType.Add("品牌信息:Q");
            strBaseType.Add("工 作 组:G");
            strBaseType.Add("工    序:X");
            strBaseType.Add("货    位:PS");
            strBaseType.Add("检验项目:TI");
            // The entry with code W is added only when CommonFunc.IsGM() is true, so the list ends
            // with 14 or 15 entries.
            if (CommonFunc.IsGM())
                strBaseType.Add("车    间:W");
        }

        [WebMethod]
        public DataTable GetBaseTypeList()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Name");
            dt.Columns.Add("Value");

            // SetList must fill strBaseType before the loop below reads it.
            SetList();

            foreach (string str in strBaseType)
            {
                DataRow row = dt.NewRow();
                // Each entry is split at its colon: "货    位:PS" gives Name "货    位", padding kept,
                // and Value "PS".
                row["Name"] = str.Split(':')[0];
                row["Value"] = str.Split(':')[1];
                dt.Rows.Add(row);
            }
            return dt;
        }

        [WebMethod]
        public DataTable GetBasicConfig(HashObject hashObject)
        {
            // The six hash fields go to the procedure by position as cPubLib, cMode, lMode,
            // TypeID, UserCode, FullName; UpdateBasicConfig uses the same order.
            return BaseInfoProc.GetBasicConfig(new object[] { hashObject["cPubLib"], hashObject["cMode"], hashObject["lMode"], hashObject["TypeID"], hashObject["UserCode"], hashObject["FullName"] });
        }

        [WebMethod]
        public bool UpdateAllBassicConfig(System.Collections.Generic.List<HashObject> hList)
        {
            // flag becomes true once any entry update returns true and is never reset, so the
            // result is false only if every update failed or the list was empty.
            bool flag = false;
            foreach (HashObject hashObject in hList)
            {
                bool bl = UpdateBasicConfig(hashObject);
                if (bl == true) flag = bl;
            }
            //执行 存储过程
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Runs only after all entry updates; each procedure named in this table is
                // executed by name with no parameters, in the order the query returns them.
                string strSql = "Select ProcName From T_Inf_PlugIn_AfterBasicConfigSave";
                DataTable dt = dbHelper.ExecuteSQL(strSql);
                foreach (DataRow dr in dt.Rows)
                {
                    dbHelper.ExecuteNonQueryProcedure(dr["procname"].ToString());
                }
            }
            return flag;
        }

        [WebMethod]
        public bool UpdateBasicConfig(HashObject hashObject)
        {
            return BaseInfoProc.UpdateBasicConfig(new object[] { hashObject["cPubLib"], hashObject["cMode"], hashObject["lMode"], hashObject["TypeID"], hashObject["UserCode"], hashObject["FullName"] });
        }
    }
}
