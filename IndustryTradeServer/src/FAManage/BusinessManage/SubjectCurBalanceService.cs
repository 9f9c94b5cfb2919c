/*
 * Serves the subject period-balance page. During initialization it reads one account subject from
 * atypecw, joined to its foreign-currency name, using the atypeID page parameter, and writes
 * caption strings for subject, auxiliary items, quantity unit, currency and period into the page
 * context. The balance rows themselves are fetched later by LoadBalanceData through a procedure
 * wrapper in the data layer.
 */
using System;
using System.Linq;
using System.Data;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.DAL.BusinessManage;
using Galbenia.Web.Script;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    /// <summary>
    /// 科目 期间余额
    /// </summary>
    public class SubjectCurBalanceService : IndustryTradeServer.FAManage.Common.FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.SetSubjectInfo();
        }
        /// <summary>
        /// 设置 科目 及 辅助项
        /// </summary>
        private void SetSubjectInfo()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string atypeID = this.PageParams.GetValue<string>("atypeID");
                // Single quotes are doubled because the id is placed straight into the SQL text
                // below; a null id stays null and string.Format turns it into an empty string,
                // giving typeid = ''.
                if (atypeID != null)
                    atypeID = atypeID.Replace("'", "''");
                DataTable rs = dbHelper.ExecuteSQL(string.Format("Select Direction,UserCode, FullName, CheckQty, CheckDep, CheckClient,  CheckBType, CheckEType, CheckMType, CheckJType, QtyUnit, CheckWaiBi,  t2.Name As WaiBiName  from atypecw"
                   + " Left outer join T_CW_WaiBi t2 on t2.ForeignId = CheckWaibiID "
                   + " where  typeid = '{0}'", atypeID));
                this.Context["atype"] =string.Format("科  目：{0}({1})",rs.Rows[0]["fullname"],rs.Rows[0]["usercode"]);
                // Builds the auxiliary-item label by appending one bracketed tag per enabled check
                // flag in a fixed order; a subject checking department and quantity gives
                // [部门][数量].
                string Ass = "";
                if (Convert.ToBoolean(rs.Rows[0]["checkdep"]))
                    Ass = string.Format("{0}[部门]", Ass);
                if (Convert.ToBoolean(rs.Rows[0]["checkclient"]))
                    Ass = string.Format("{0}[客户]", Ass);
                if (Convert.ToBoolean(rs.Rows[0]["checkbtype"]))
                    Ass = string.Format("{0}[供应商]", Ass);
                if (Convert.ToBoolean(rs.Rows[0]["checketype"]))
                    Ass = string.Format("{0}[职员]", Ass);
                if (Convert.ToBoolean(rs.Rows[0]["checkmtype"]))
                    Ass = string.Format("{0}[项目]", Ass);
                if (Convert.ToBoolean(rs.Rows[0]["checkjtype"]))
                    Ass = string.Format("{0}[结算方式]", Ass);
                if (Convert.ToBoolean(rs.Rows[0]["checkwaibi"]))
                    Ass = string.Format("{0}[外币]", Ass);
                if (Convert.ToBoolean(rs.Rows[0]["checkqty"]))
                    Ass =string.Format("{0}[数量]",Ass);
                this.Context["assint"] = string.Format("辅助项：{0}",Ass);
                //设置单位币种
                this.Context["unit"] =string.Format("数量单位：{0}",rs.Rows[0]["qtyunit"]);
                this.Context["currency"] =string.Format("币  种：{0}", rs.Rows[0]["waibiname"]);
                //设置期间
                int period = this.PageParams.GetValue<int>("Period", 0);
                this.Context["period"] = "期  间："+MonthCommon.FormatSimplePeriod(period);
            }      
        }
        /// <summary>
        /// 加载 期间余额
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public DataTable LoadBalanceData(string atypeid, int curPeroid, IHashObject param)
        {

            // Subject id, current period and extra parameters go unchanged to the data-layer
            // wrapper, and its table is returned as is.
            return BusinessManageDAL.P_CW_GetAtypeCurBalance(atypeid, curPeroid, param);
        }
    }
    
}
