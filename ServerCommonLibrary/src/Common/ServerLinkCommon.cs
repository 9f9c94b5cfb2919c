/*
 * Holds fixed endpoint addresses for online verification, plug-in registration, auto-update and
 * related services, and checks the current user's detail rights for a function number. Rights are
 * read as strings of '0'/'1' flags, one per detail position, with one string for each group the
 * user belongs to; these come from a global table and a plug-in table queried together.
 * CheckBillRelation maps a bill type to a function number and hands it to CheckDetailRight, which
 * answers one position. GetDetailLimitString builds the full flag string. The remaining classes
 * are plain holders for return data and product prices.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Runtime.InteropServices.ComTypes;
using System.Management;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using Microsoft.Win32;
using System.Net.Sockets;
using System.Web;
using System.Web.UI;
using System.Web.Hosting;
using System.Net.NetworkInformation;
using System.ServiceProcess;

namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// Each derived address is a compile-time constant built from a base address plus an action
    /// name, so changing a base constant changes every address built on it.
    /// </summary>
    public class ServerLinkCommon
    {
        #region 类成员定义和构造

        //产品的URL
        //产品上线验证链接，原域名
        public const string Server_OnlineVerifier_Url = @"http://dh.vendor.example/MainProduct/";

        public const string Server_OnlineVerifier_Validate_Url = Server_OnlineVerifier_Url + "Validate";
        public const string Server_OnlineVerifier_Reg_Url = Server_OnlineVerifier_Url + "Register";
        public const string Server_OnlineVerifier_Industry_Url = Server_OnlineVerifier_Url + "LoadIndustry";
        public const string Server_OnlineVerifier_Binddog_Url = Server_OnlineVerifier_Url + "BindingDogNo";
        /// <summary>
        /// Built on its own, with a separate port, so it does not follow changes to
        /// Server_OnlineVerifier_Url.
        /// </summary>
        public const string Server_OnlineVerifier_Cert_Url = @"http://dh.vendor.example:8059/";
        public const string Server_PlugIn_Url = @"http://dh.vendor.example/PlugInProduct/";
        public const string Server_PlugIn_Reg_Url = Server_PlugIn_Url + "Register";
        public const string Server_PlugIn_Load_Url = Server_PlugIn_Url + "Load";
        public const string Server_PlugIn_Add_Url = Server_PlugIn_Url + "AddPlugInInfo";
        public const string Server_PlugIn_Update_Url = Server_PlugIn_Url + "UpdatePlugInTime";
        public const string Server_PlugIn_Modify_Url = Server_PlugIn_Url + "UpdateRegInfo";
        public const string Server_PlugIn_LoadChange_Url = Server_PlugIn_Url + "LoadChargeInfo";
        public const string Server_Mqtt_Config_Url = @"http://www.vendor.example/cmq/config.json";
        public const string Server_AutoUpdate_Url = @"http://onlineaccconfig.vendor.example/AccountSysConfigProduct/";
        public const string Server_AutoUpdate_Load_Url = Server_AutoUpdate_Url + "Load";
        public const string Server_AutoUpdate_UpdateFile_Url = @"http://www.vendor.example/files/buding/";
        public const string Server_PlugInCenter_Url = @"http://www.vendor.example/banner/net/";
        public const string Server_AutoRegUser_Url = @"http://api.vendor.example/Vendor/AutoRegister";
        #endregion
    }

    public class CheckFunction
    {
        /// <summary>
        /// Converts the bill type to its function number first, so a bill's rights are the same as
        /// those of the function it maps to.
        /// </summary>
        public bool CheckBillRelation(int vchtype, int relation)
        {
            return CheckDetailRight(GlobalStaticParams.GetBillFunctionNo(vchtype), relation);
        }

        /// <summary>
        /// Returns false when the user's groups have no row for this function, or when every row is
        /// empty or has '0' at the requested position.
        /// </summary>
        public bool CheckDetailRight(int funno, int relation)
        {
            string CurUserID = CurrentUser.GetCurrentUserId();
            // The global rights table and the plug-in rights table (limited to the 'BS' version)
            // are combined with union all, so both sources count and duplicate rows are kept.
            string sqls = string.Format(@"select isnull(a.limitpower,'') as limitpower from t_gbl_userpower a,[group] b where a.[groupid] = b.[id]
                        and limitno = {0} and a.[groupid] in (select GroupId from usertogroup where userid = @UserId)", funno.ToString());
            sqls += string.Format(@"union all select isnull(a.limitpower,'') as limitpower from T_PlugIn_UserPower a,[group] b where a.[groupid] = b.[id]
                        and a.Version = 'BS' and limitno = {0} and a.[groupid] in (select GroupId from usertogroup where userid = @UserId)", funno.ToString());
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@UserId", CurUserID);
                DataTable tmpdt = dbHelper.ExecuteSQL(sqls);
                if (tmpdt.Rows.Count == 0) return false;
                // Every returned row is read. A grant held by any group row is enough.
                foreach (DataRow row in tmpdt.Rows)
                {
                    string limitpower = row["limitpower"].ToString();
                    // relation is 1-based, so it is read at index relation-1; for limitpower
                    // "0110" and relation 2 the character at index 1 is '1' and the method returns
                    // true. A relation past the end of the string makes Substring throw.
                    if ((limitpower == "") || (limitpower.Substring(relation - 1, 1) == "0")) continue;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Produces a 200-character flag string where position n-1 stands for detail n. Details
        /// that belong to this function are '1' only if some group grants them; positions no detail
        /// maps to stay '1'.
        /// </summary>
        public string GetDetailLimitString(int funno)
        {
            string CurUserID = CurrentUser.GetCurrentUserId();
            string manageName = CommonFunc.GetPlugInManageName(funno);
            string sqls = string.Format(@"select isnull(a.limitpower,'') as limitpower from t_gbl_userpower a,[group] b where a.[groupid] = b.[id]
                        and limitno = {0} and a.[groupid] in (select GroupId from usertogroup where userid = @UserId)", funno.ToString());
            sqls += string.Format(@"union all select isnull(a.limitpower,'') as limitpower from T_PlugIn_UserPower a,[group] b where a.[groupid] = b.[id]
                        and a.Version = 'BS' and limitno = {0} and a.[groupid] in (select GroupId from usertogroup where userid = @UserId)", funno.ToString());
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@UserId", CurUserID);
                DataTable permitRightDt = dbHelper.ExecuteSQL(sqls);
                // Collects the detail numbers tied to this function from the global relation table
                // and from the plug-in relation table for the same manage name and the 'BS'
                // version.
                string detailsqls = @"select Detailno from t_gbl_PowerRelation where LimitNo = @LimitNo union all
                                     select Detailno from T_PlugIn_PowerRelation Where Version = @Version and ManageName = @ManageName and LimitNo = @LimitNo";
                dbHelper.AddParameter("@LimitNo", funno);
                dbHelper.AddParameter("@Version", "BS");
                dbHelper.AddParameter("@ManageName", manageName);
                DataTable tmpdt = dbHelper.ExecuteSQL(detailsqls);

                System.Text.StringBuilder stbExp = new System.Text.StringBuilder();
                int i;
                // Starts fully granted, so positions that are not detail numbers of this function
                // never block anything.
                for (i = 0; i < 200; i++)
                {
                    stbExp.Append("1");
                }
                for (i = 0; i < tmpdt.Rows.Count; i++)
                {
                    int detailno = AppUtils.ToInt32(tmpdt.Rows[i]["detailno"]);
                    detailno--;
                    // Replacing within a one-character span at detailno sets exactly that position
                    // to '0'. Detail numbers are expected to be 1 to 200, or the index falls
                    // outside the builder.
                    stbExp.Replace("1", "0", detailno, 1);
                }

                // Any group with '1' at a position turns it back on. For details {2,5} and one
                // group right "01000", position 1 becomes '1' again and position 4 stays '0',
                // which gives "1111011…".
                for (i = 0; i < permitRightDt.Rows.Count; i++)
                {
                    string right = permitRightDt.Rows[i]["limitpower"].ToString();
                    if (right == "") continue;
                    for (int j = 0; j < tmpdt.Rows.Count; j++)
                    {
                        int detailno = AppUtils.ToInt32(tmpdt.Rows[j]["detailno"]);
                        detailno--;
                        // Each non-empty group string has to reach every detail position, or
                        // Substring throws.
                        string exp = right.Substring(detailno,1);
                        if(exp.Equals("1")) stbExp.Replace("0", "1", detailno, 1);
                    }
                }
                return stbExp.ToString();
            }
        }
    }

    /// <summary>
    /// Default reply with code 0, an empty message and a new empty hash for extra values.
    /// </summary>
    public class DefaultRetData
    {
        public int retCode = 0;
        public string errMessage = "";
        public IHashObject rethash = new HashObject();
    }

    /// <summary>
    /// Audit reply that starts with code 0, no input prompt, not audited and empty messages.
    /// </summary>
    public class AuditRetData
    {
        public int retCode = 0;
        public bool showInput = false;
        public bool isAudit = false;
        public string errMessage = "";
        public string auditMessage = "";
    }

    /// <summary>
    /// Price record where every text field starts empty and every number starts at zero.
    /// </summary>
    public class ProductPrice
    {
        public string typeId = "";              //商品类型ID
        public string userCode = "";            //商品编码
        public string fullName = "";            //商品名称
        public double costPrice = 0;            //规划成本
        public double prePrice1 = 0;            //商品价格1
        public double prePrice2 = 0;            //商品价格2
        public double prePrice3 = 0;            //商品价格3
        public double prePrice4 = 0;            //商品价格4
        public double prePrice5 = 0;            //商品价格5
        public double prePrice6 = 0;            //商品价格6
        public double prePrice7 = 0;            //商品价格7
        public double prePrice8 = 0;            //商品价格8
        public double prePrice9 = 0;            //商品价格9
        public double recPrice = 0;             //零售价
        public double disRecPrice = 0;          //折扣零售价
        public double buyPrice = 0;             //采购价
        public double salePrice = 0;            //销售价
        public double buyDisCount = 0;          //采购折扣
        public double saleDisCount = 0;         //销售折扣
        public double newSalePrice = 0;         //新成交价
        public double otherNewPrice = 0;        //另计新成交价
        public double costTotal = 0;            //规划成本价小计
        public int btypePrePrice = 0;           //是否按客户价格分配价格


    }
}
