/*
 * Runs the serial-number rule page. It lists rules as a tree, offers picker options for building a
 * format, saves edits through a procedure wrapper and previews a number. GetVchSN first expands
 * date tokens against the bill date, then substitutes the host and operator names. It then
 * replaces the first bracketed run, such as [000], with maxNo + 1 padded by GetFMT. Initialize
 * loads the two option tables and the tree into the page context. The other WebMethods read one
 * rule by id.
 */
using System;
using System.Text;
using System.Linq;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using System.Linq.Expressions;
using Galbenia.XiWa;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class SerialNumRulesService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["GetDDPList"] = GetDdpList();
            Context["GetDDPList2"] = GetDdpList2();
            Context["treeList"] = LoadTreeData();
        }

        /// <summary> 获取年月日 </summary>
        public DataTable GetDdpList()
        {
            // Each row pairs display text with the token written into the format; the date rows
            // show today's value as a sample, and the bracketed rows are the serial placeholders
            // that GetVchSN expands.
            DataTable dtDdp1 = new DataTable();
            dtDdp1.Columns.Add("text");
            dtDdp1.Columns.Add("name");
            dtDdp1.Rows.Add("年份(" + DateTime.Now.ToString("yyyy") + ")", "yyyy");
            dtDdp1.Rows.Add("月(" + DateTime.Now.ToString("MM") + ")", "mm");
            dtDdp1.Rows.Add("日(" + DateTime.Now.ToString("dd") + ")", "dd");
            dtDdp1.Rows.Add("年月日(" + DateTime.Now.ToString("yyyyMMdd") + ")", "yyyymmdd");
            dtDdp1.Rows.Add("操作员", "操作员");
            dtDdp1.Rows.Add("机器名", "机器名");
            dtDdp1.Rows.Add("流水号[0]", "[0]");
            dtDdp1.Rows.Add("流水号[00]", "[00]");
            dtDdp1.Rows.Add("流水号[000]", "[000]");
            dtDdp1.Rows.Add("流水号[0000]", "[0000]");
            return dtDdp1;

        }

        public DataTable GetDdpList2() {
            // Separator and literal choices, where text and name are the same in each row.
            DataTable dtDdp1 = new DataTable();
            dtDdp1.Columns.Add("text");
            dtDdp1.Columns.Add("name");
            dtDdp1.Rows.Add("年", "年");
            dtDdp1.Rows.Add("月", "月");
            dtDdp1.Rows.Add("日", "日");
            dtDdp1.Rows.Add("-", "-");
            dtDdp1.Rows.Add(".", ".");
            dtDdp1.Rows.Add(":", ":");
            return dtDdp1;
        }

        [NeedSyncProxy]
        [WebMethod]
        public TreeNodeData LoadTreeData() {
            TreeNodeData dataList = new TreeNodeData();
            DataTable dt = GetTreeNodes();
            // Each rule becomes one child of a flat tree, with its fields kept as strings in the
            // node data.
            for (int i = 0; i < dt.Rows.Count; i++) {
                HashObject hash = new HashObject();
                hash["id"] = dt.Rows[i]["id"].ToString();
                hash["code"] = dt.Rows[i]["code"].ToString();
                hash["name"] = dt.Rows[i]["name"].ToString();
                hash["fullname"] = dt.Rows[i]["fullname"].ToString();
                hash["default"] = dt.Rows[i]["default"].ToString();
                string szText = "";
                if (dt.Rows[i]["default"].StringToInt() == 1)//如果是默认流水号
                    szText = FormatDefualtNode(dt.Rows[i]["fullname"].ToString());
                else
                    szText = dt.Rows[i]["fullname"].ToString();
                dataList.AddChild(szText, hash);
            }
            return dataList;
        }

        private string FormatDefualtNode(string fullname) {
            // Width is counted in GB2312 bytes, where a Chinese character takes two, so a default
            // rule is padded to 22 bytes before the marker; a fullname of 10 Chinese characters is
            // 20 bytes and gets 2 spaces. A longer name is cut to 19 characters, followed by "..."
            // and the marker.
            if (Encoding.GetEncoding("gb2312").GetBytes(fullname).Length <= 22) {
                return fullname + new string(' ', 22 - Encoding.GetEncoding("gb2312").GetBytes(fullname).Length) + "默认";
            }
            else {
                return (fullname.Length > 19 ? fullname.Substring(0, 19) : fullname) + "...默认";
            }
        }

        [WebMethod]
        public void ModifySerialNumber(IHashObject param)
        {
            BaseInfoProc.P_XIWA_SerialNumberRules(param);
        }

        private string GetNumberHead(int vchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "Select NumberHead FROM dbo.GetVchtype() WHERE vchtype = @VchType";
                dbHelper.AddParameter("@VchType", vchtype);
                return dbHelper.ExecuteScalerSQL(sql).ToString();
            }
        }

        /// <summary>
        /// 获得该单据单号生成格式
        /// </summary>
        /// <param name="snFormat"></param>
        /// <param name="billDate"></param>
        /// <param name="maxNo"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetVchSN(string snFormat, DateTime billDate, int maxNo) {
            // Carriage returns are removed, but newline characters are kept.
            snFormat = snFormat.Replace("\r", "");

            // Date tokens are expanded only for a non-blank format, and before the name
            // substitutions, so the inserted host and operator names never pass through the date
            // formatter.
            if (snFormat.Trim() != "") {
                DateTimeFormat df = new DateTimeFormat(snFormat, billDate);
                snFormat = df.DoFormat();
            }
            snFormat = snFormat.Replace("机器名", GlobalStaticParams.HostName);
            snFormat = snFormat.Replace("操作员", CurrentUser.GetCurrentUserName());

            // Keeps the expanded text so the part after ']' can be copied back once snFormat has
            // been rebuilt.
            string snFormat0 = snFormat;

            int lIndex = snFormat.IndexOf("[");
            int rIndex = snFormat.IndexOf("]");

            // Uses only the first '[' and the first ']', and only when ']' comes later; text
            // "AB[000]-X" at this point with maxNo 41 becomes "AB042-X". Without such a pair,
            // maxNo is not used.
            if ((lIndex >= 0) && (rIndex > lIndex)) {
                maxNo = maxNo + 1;
                snFormat = snFormat.Substring(0, lIndex) + GetFMT(snFormat.Substring(lIndex + 1, rIndex - lIndex - 1), maxNo + "");
                //追加“]”后面的其他字符，rIndex需要加上"]"的长度
                if ((rIndex + 1) < (snFormat0.Length))
                    snFormat = snFormat + snFormat0.Substring(rIndex + 1, snFormat0.Length - rIndex - 1);
            }
            return snFormat;
        }

        /// <summary>
        /// Fills the zeros of the format from the right with the number's digits, last digit first,
        /// and keeps any characters that follow each filled zero; zeros left over stay as leading
        /// zeros. If the number has more digits than the format has zeros, the leading digits are
        /// dropped: "00" with "123" gives "23". An empty format returns the number unchanged.
        /// </summary>
        private static string GetFMT(string szfmt, string nsn)   // @szfmt为0，00，000，0000等流水号格式
        {
            if (szfmt.Length == 0) {
                return nsn;
            }

            string szTemp = "";

            for (int i = 0; i < nsn.Length; i++) {
                int iLeft = szfmt.LastIndexOf("0");
                if (iLeft < 0) {
                    // no more space
                    break;
                }

                szTemp = nsn.Substring(nsn.Length - i - 1, 1) + szfmt.Substring(iLeft + 1, szfmt.Length - iLeft - 1) + szTemp;
                szfmt = szfmt.Substring(0, iLeft);
            }
            return szfmt + szTemp;
        }

        /// <summary> 获取流水账格式 </summary>
        [WebMethod]
        public IHashObject GetSeriaNumber(int id) {
            using (DbHelper db = AppUtils.CreateDBHelper()) {
                string sql = "Select SNFormat from SerialNumRules where id = @ID";
                db.AddParameter("@ID", id);
                DataTable dt = db.ExecuteSQL(sql);
                // A missing rule yields an object with an empty SNFormat instead of null, so
                // callers can read the field either way.
                if (dt.Rows.Count > 0)
                {
                    return DbHelper.DataTableFirstRowToObject(dt);
                }
                else
                {
                    IHashObject hash = new HashObject();
                    hash["SNFormat"] = "";
                    return hash;
                }
            }
        }

        /// <summary> 获取流水号长度 </summary>
        [NeedSyncProxy]
        [WebMethod]
        public int GetSNLex(int id) {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                string sql = "Select SNLex from SerialNumRules where id = @ID";
                dbHelper.AddParameter("@ID", id);
                return dbHelper.ExecuteIntSQL(sql);
            }
        }

        /// <summary> 获取流水账 Tree结构所需的数据集 </summary>
        public DataTable GetTreeNodes() {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                // The name column is the bare full name, while fullname is the code, a space and
                // the name, which LoadTreeData shows as node text; rows come in code order.
                string sql = "Select ID,[Default],code,fullname as name,(code +' '+FullName) as fullname,[default] From SerialNumRules order by code";
                return dbHelper.ExecuteSQL(sql);
            }
        }

        /// <summary> 判断该流水号是否已被删除 </summary>
        [WebMethod]
        public void CheckSNDeleted(int id) {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                // Returns 1 while the rule exists and 0 once it is gone, and the zero case is
                // passed to CheckError with the refresh message.
                string sql = string.Format(@"IF EXISTS( SELECT 1 FROM SerialNumRules WHERE id = {0})  SELECT 1  ELSE   SELECT 0 ", id);
                CommonFunc.CheckError(dbHelper.ExecuteIntSQL(sql) == 0, "该规则已被删除，请刷新数据后重新操作。");
            }
        }

    }
}
