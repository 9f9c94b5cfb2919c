using System.Data;
using Galbenia.XiWa.Script;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Carpa;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;

namespace IndustryTradeServer.StockManage.Report
{
    /// <summary>
    /// 我的查询
    /// </summary>
    public class StockDistributingMyQueryService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["FormCaption"] = "我的查询";
            Context["GroupCaption"] = "组列表";
            Context["ChooseCaption"] = "请选择";

            DataTable group = GetGroups("M", "G", "", "", 0);
            Context["group"] = group;

            DataTable stock = GetGroups("N", "G", "", "", 0);
            for (int i = 0; i < stock.Rows.Count; i++)
            {
                stock.Rows[i]["fullname"] = (i + 1).ToString() + ":"
                     + stock.Rows[i]["fullname"];
            }
            Context["stock"] = stock;

            Context["logDate"] = CurrentUser.GetCurrentLogOnDate();

            Context["GroupConfig"] = GetAllGroupConfig();

        }
        #region 得到该类所有组
        /// <summary>
        /// 得到所有组
        /// </summary>
        /// <param name="cmode">类型</param>
        /// <param name="lmode">组或类型</param>
        /// <returns>组集合</returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetGroups(string cmode, string lmode, string fullname, string typeid, int groupid)
        {
            object[] param = new object[7];
            int i = 0;
            param[i++] = cmode;
            param[i++] = lmode;
            param[i++] = fullname;
            param[i++] = typeid;
            param[i++] = groupid;
            param[i++] = CurrentUser.GetCurrentUserId();
            param[i++] = 1059;
            DataTable data = OperationReportProc.P_Jxc_Group(param);
            return data;
        }
        #endregion
        #region 设置组
        /// <summary>
        /// 设置组  
        /// </summary>
        /// <param name="cmode">类型</param>
        /// <param name="lmode">组或类型</param>
        /// <param name="fullname">组名</param>
        /// <param name="typeid">编码</param>
        /// <param name="groupid">组</param>
        [WebMethod, NeedSyncProxy]
        public int SetGroup(string cmode, string lmode, string fullname, string typeid, int groupid)
        {
            object[] param = new object[7];
            int i = 0;
            param[i++] = cmode;
            param[i++] = lmode;
            param[i++] = fullname;
            param[i++] = typeid;
            param[i++] = groupid;
            param[i++] = CurrentUser.GetCurrentUserId();
            param[i++] = 1059;
            return OperationReportProc.P_Jxc_Group_Save(param);
        }
        #endregion
        #region 获取所有组配置表
        /// <summary>
        /// 获取所有组详细配置表
        /// </summary>
        /// <returns>组集合</returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetAllGroupConfig()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@FunctionNo", 1059);
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteSQL(@"SELECT GroupID, TypeID, BaseType 
                                            FROM dbo.t_jxc_GroupDetail
                                            WHERE FunctionNo = @FunctionNo
                                            AND etypeId = @OperatorID
                                            ORDER BY GroupID, BaseType, TypeID");
            }
        }
        #endregion

        #region 保存所有组配置表(调用存储过程)
        /// <summary>
        /// 保存所有组配置表
        /// </summary>
        /// <param name="saveDataXml">组明细存储XML</param>
        [WebMethod, NeedSyncProxy]
        public void SaveAllGroupConfig(string saveDataXml)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@DetailXML", saveDataXml);
                dbHelper.AddParameter("@FunctionNo", 1059);
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.ExecuteNonQueryProcedure("P_Jxc_SaveGroupCondition");
                
            }
        }
        #endregion

        #region 检验是否存在编码记录
        /// <summary>
        /// 检验是否存在编码记录
        /// </summary>
        /// <param name="typeId">编码</param>
        /// <returns>存在或不存在</returns>
        [WebMethod, NeedSyncProxy]
        public bool ExistPtype(string typeId)
        {
            using(DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@TypeId", typeId);
                return dbHelper.ExecuteIntSQL(@"IF EXISTS(SELECT 1 FROM dbo.ptype WHERE typeId = @TypeId)
                                                SELECT 1 ELSE SELECT 0") == 1;
            }
        }
        #endregion
    }
}
