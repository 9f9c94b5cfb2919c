/*
 * Serves the warning workbench. Initialize puts the detail-right string of function 2097 and the
 * auto-show flag from system setting 139 into Context. The web methods read warning settings and
 * the visible tree nodes, and they answer permission questions. Function numbers of 20000 and
 * above go through the plug-in permission lookup, and lower numbers use the built-in one. Payable
 * and receivable cost-view checks also put their per-bill results into Context. Each operator has
 * one stored first-focused warning type, and the default is 3.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WorkTable.BusinessManage
{
    /// <summary>
    /// 预警信息Service
    /// </summary>
    public class WarningInfoService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            Context["detailLimit"] = CommonFunc.GetDetailLimitString(2097); //详细权限
            // Stats is 1 or 0, reflecting setting 139. SetAutoShowPage writes the same setting.
            Context["Stats"] = GlobalStaticParams.CheckSysCon(139) ? 1 : 0; // 是否自动显示
        }

        #region 【预警信息】

        /// <summary>
        /// 查询预警信息设置状态
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataTable GetWarningStatus()
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // Returns every warning type together with its started flag. There is no filter or
                // ordering.
                string sql = "select type,isstart from EarlyWarning";

                return helper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        ///判断用户是否有权限打开功能
        /// </summary>
        /// <param name="functionNo"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject HasLimit(Int32 functionNo)
        {
            IHashObject result = new HashObject();
            // Numbers from 20000 up are treated as plug-in functions. For example, 20005 first
            // resolves its manage name, and both the right and the detail string are then looked
            // up under that name. 2097 uses the built-in lookups.
            if (functionNo >= 20000)
            {
                string manageName = CommonFunc.GetPlugInManageName(functionNo);
                // 是否有权限
                result["hasLimit"] = CommonFunc.GetPlugInLimit(manageName, functionNo);
                // 详细权限
                result["detailLimit"] = CommonFunc.GetPlugInDetailLimitString(manageName, functionNo);
            }
            else
            {
                // 是否有权限
                result["hasLimit"] = CommonFunc.GetLimit(functionNo);
                // 详细权限
                result["detailLimit"] = CommonFunc.GetDetailLimitString(functionNo);
            }

            return result;
        }

        /// <summary>
        ///判断用户是否有权限打开功能
        /// </summary>
        /// <param name="functionNo"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckLimit(Int32 functionNo)
        {
            // The same 20000 split as HasLimit, but only the yes/no right is returned, without the
            // detail string.
            if (functionNo >= 20000)
            {
                string manageName = CommonFunc.GetPlugInManageName(functionNo);
                // 是否有权限
                return CommonFunc.GetPlugInLimit(manageName, functionNo);
            }
            else
            {
                // 是否有权限
                return CommonFunc.GetLimit(functionNo);
            }
        }

        /// <summary>
        /// 检查用户对指定的预警类型的详细权限
        /// </summary>
        /// <param name="FuncNo"></param>
        /// <param name="DeNo"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckWarningTypeRights(int FuncNo, int DeNo)
        {
            // Checks one detail right, DeNo, of function FuncNo.
            return CommonFunc.GetDetailLimit(FuncNo, DeNo);
        }


        /// <summary>
        /// 获取树列表数据
        /// </summary>
        [WebMethod]
        public DataTable GetTreeViewTable()
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // Only nodes with Visible = 1 are returned, ordered by RowNo, so the tree order is
                // set by the data.
                string sqlTxt = @"select * from T_Inf_EarlyWaring_TreeView where Visible = 1 order by RowNo";
                return helper.ExecuteSQL(sqlTxt);
            }
        }


        /// <summary>
        /// 设置自动提醒
        /// </summary>
        /// <param name="stats"></param>
        [WebMethod]
        public void SetAutoShowPage(int stats)
        {
            // The value is stored as given. Initialize reports it as 1 only when CheckSysCon(139)
            // holds.
            CommonFunc.SetSysCon(139, stats);
        }


        /// <summary>
        /// 是否有查看应付对象成本的权限
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public bool CheckAPLimit()
        {
            // The result is true when any of the four purchase-side bill types allows viewing
            // cost. For example, if only 37 grants it, the result is true, and if none does, it is
            // false.
            IHashObject haveLimit = new HashObject();

            // Each key is the bill type number that is turned into a function number for the cost
            // check.
            haveLimit["34"] = CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo(34));//查看购货单成本
            haveLimit["6"] = CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo(6));//查看进货单成本
            haveLimit["37"] = CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo(37));//查看购货退货单成本
            haveLimit["204"] = CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo(204));//查看采购入库单成本

            // The per-bill results are also written to Context, replacing any earlier ViewCost
            // value.
            Context["ViewCost"] = haveLimit;

            if (!haveLimit.GetValue<bool>("34") && !haveLimit.GetValue<bool>("6")
                && !haveLimit.GetValue<bool>("37") && !haveLimit.GetValue<bool>("204"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取指定树类型的预警天数
        /// </summary>
        /// <param name="TreeType"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public int GetEarlyDays(int TreeType)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@type", TreeType);
                // Reads earlydays from the first matching row. When the type has no row, 0 is
                // returned.
                DataTable dtTable = helper.ExecuteSQL(@"select earlydays from EarlyWarning where type = @type");
                if (dtTable.Rows.Count > 0)
                    return int.Parse(dtTable.Rows[0][0].ToString());

                return 0;
            }
        }

        /// <summary>
        /// 是否有查看应收对象成本的权限
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public bool CheckARLimit()
        {
            // Bill types 11, 26 and 204 each grant access on their own. Type 45 counts only when
            // IsCMSQ is true. For example, if only 45 grants cost view and IsCMSQ is false, the
            // result is false, and with IsCMSQ true it is true.
            IHashObject haveLimit = new HashObject();

            haveLimit["11"] = CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo(11));//查看出库单成本
            haveLimit["26"] = CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo(26));//查看销售退货单成本
            haveLimit["45"] = CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo(45));//查看分期销售单成本
            haveLimit["204"] = CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo(204));//查看销售出库单成本

            Context["ViewCost"] = haveLimit;

            if (!haveLimit.GetValue<bool>("11") && !haveLimit.GetValue<bool>("26") && !haveLimit.GetValue<bool>("204"))
            {
                if (CommonFunc.IsCMSQ() && haveLimit.GetValue<bool>("45"))
                    return true;
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 设置首次进入预警功能时定义焦点停留在哪一项预警上
        /// </summary>
        /// <param name="operatorID"></param>
        /// <param name="treeType"></param>
        [WebMethod]
        public void SetFirstDisplayWarning(string operatorID, int treeType)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@CurrOperatorID", operatorID);
                helper.AddParameter("@TreeType", treeType);
                // The delete runs before the insert in one batch, so each operator keeps at most
                // one stored choice, and calling this again replaces it.
                helper.ExecuteNonQuerySQL(@"DELETE FROM dbo.T_Jxc_EarlyWarning_FirstDisplay WHERE EtypeID = @CurrOperatorID
                                              INSERT INTO dbo.T_Jxc_EarlyWarning_FirstDisplay ( EtypeID, TreeType ) 
                                              VALUES  ( @CurrOperatorID, @TreeType )");
            }
        }

        /// <summary>
        /// 获取首次进入预警功能时定义焦点停留在哪一项预警上
        /// </summary>
        /// <param name="operatorID"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public int GetFirstDisplayWarning(string operatorID)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@CurrOperatorID", operatorID);
                // When the operator has no stored choice, the batch returns 3, so there is always
                // a single integer result.
                string sqlTxt = @"IF EXISTS(SELECT 1 FROM dbo.T_Jxc_EarlyWarning_FirstDisplay WHERE EtypeID = @CurrOperatorID)
                                                    SELECT TOP 1 TreeType FROM dbo.T_Jxc_EarlyWarning_FirstDisplay WHERE EtypeID = @CurrOperatorID
                                                ELSE SELECT 3";
                return helper.ExecuteIntSQL(sqlTxt);
            }
        }
        #endregion
    }
}
