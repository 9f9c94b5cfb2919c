/*
 * Backs the fixed asset reduction page. Check methods query T_GD_fixdetail by vchcode to learn
 * whether an asset has any net value left and how depreciation affects reducing it in the current
 * period. Others check whether a Mode 2 basic entry exists or has ntype 1, and lookups return
 * asset, reduction, department and employee rows. BeLessAddAndUpdate saves in one transaction: it
 * creates a voucher through P_GD_AddFixVoucher when none is given, then inserts a D-type detail
 * row through P_GD_AddFixDetail, rolling back and raising a message on any negative result.
 */
namespace IndustryTradeServer.PAManage.BusinessManage
{
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using ServerCommonLibrary.Common;
    using ServerCommonLibrary.Proc;
    using System;
    using System.Data;

    public class FixAssetDeleteService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 判断固定资产是否无价
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool NoPrice(string id)
        {
            // Stays false when the asset has no non-base-info row, so an unknown id is reported as
            // having a price.
            bool isnoprice = false;
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                //判断是否存在该固定资产
                string sql = CheckExists("select 1 from T_GD_fixdetail where IsBaseInfo = 0 and vchcode = @id");
                // @id is added again before each statement, which is the pattern every method here
                // follows for each query.
                helper.AddParameter("@id", id);
                int exist = helper.ExecuteIntSQL(sql);
                if (exist == 0)
                    return isnoprice;
                //有固定资产时，判断是否无价
                sql = "select oritotal-hisdep-pvalue-lessfix as cprice  from T_GD_fixdetail  where IsBaseInfo = 0 and vchcode = @id";
                helper.AddParameter("@id", id);
                DataRow dr_price = helper.ExecuteSingleRowSQL(sql);
                if (Convert.ToDouble(dr_price["cprice"]) < 0.005)
                    isnoprice = true;
                return isnoprice;
            }
        }

        /// <summary>
        /// 判断是否已经折旧
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public int isNoDec(string id)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                string sql = "Select dofixdep from T_GD_fixdetail where isbaseinfo = 0 and vchcode = @id";
                helper.AddParameter("@id", id);
                DataRow data1 = helper.ExecuteSingleRowSQL(sql);
                // dofixdep is read first but only decides the last step: 0 if it is zero, -2
                // otherwise.
                int dec = AppUtils.ToInt32(data1["dofixdep"]);

                // Remaining months are pmonth minus Amonth, for example 60 - 60 = 0. No remaining
                // months returns 0 at once, whatever the other checks would say.
                sql = "select f.pmonth-f.Amonth as months from T_GD_fixdetail f where f.IsBaseInfo = 0 and f.vchcode = @id group by f.vchcode,f.pmonth,f.Amonth ";
                helper.AddParameter("@id", id);
                DataRow data = helper.ExecuteSingleRowSQL(sql);
                if (AppUtils.ToInt32(data["months"]) <= 0)
                    return 0;

                // If depreciation detail already exists for the asset in the current period, the
                // result is 0.
                sql = CheckExists("Select 1 From T_GD_FixDepDetail where FixCode = @id and Period = @period");
                helper.AddParameter("@id", id);
                helper.AddParameter("@period", GetCurrentPeriod());
                if (helper.ExecuteIntSQL(sql) == 1)
                    return 0;

                // If the asset's detail row has a period equal to or later than the current
                // period, the result is -1. This is checked before dofixdep, so such an asset
                // never gets -2.
                sql = CheckExists("select 1 from T_GD_Fixdetail where IsBaseInfo = 0 " +
                    " and  vchcode = @id and Period >= @period");
                helper.AddParameter("@id", id);
                helper.AddParameter("@period", GetCurrentPeriod());
                if (helper.ExecuteIntSQL(sql) == 1)
                    return -1;

                if (dec == 0)
                    return 0;
                else
                    return -2;
            }
        }

        /// <summary>
        /// 获取当前会计期间
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public int GetCurrentPeriod()
        {
            return CommonFunc.GetPeriod();
        }

        /// <summary>
        /// 获取年账最大会计期间
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public int GetMaxPeriod()
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // Returns the largest period recorded in T_GBL_MonthProc.
                return helper.ExecuteIntSQL("SELECT MAX(period) FROM dbo.T_GBL_MonthProc");
            }
        }

        /// <summary>
        /// 固定资产减少修改时保存之前获取要修改的固定资产发生信息
        /// </summary>
        /// <param name="code">要修改的减少ID</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataRow GetDetail(int code)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // Joins the reduction record to its asset (fixcode = vchcode) and to the basic
                // entry whose orderno is the reduction's AddminusID to get its name as aname. Only
                // a single row is returned.
                string sql = "Select a.*,b.*,c.fullname as aname From T_GD_FixDel a , T_GD_FixDetail b, T_GD_fixbasic c where a.fixcode = b.vchcode and a.vchcode = @code and c.orderno=a.AddminusID Order By a.vchcode";
                helper.AddParameter("@code", code);
                DataRow detail = helper.ExecuteSingleRowSQL(sql);
                return detail;
            }
        }

        /// <summary>
        /// 如果存在此资产减少方式，则返回真
        /// </summary>
        /// <param name="id">资产减少方式Id</param>
        /// <returns>布尔变量</returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckZJFSExist(int id)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // Only t_gd_fixbasic rows with Mode 2 count, so an OrderNo that exists under
                // another mode returns false.
                string sql = CheckExists("select 1 from t_gd_fixbasic where OrderNo = @id and Mode = 2");
                helper.AddParameter("@id", id);
                if (helper.ExecuteIntSQL(sql) == 0)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// 如果此资产减少方式的类型为1，则返回真
        /// </summary>
        /// <param name="id">资产减少方式Id</param>
        /// <returns>布尔变量</returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckZJFSUpdate(int id)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                string sql = "select ntype from t_gd_fixbasic where OrderNo = @id and Mode = 2";
                helper.AddParameter("@id", id);
                DataRow tag = helper.ExecuteSingleRowSQL(sql);
                // Only an ntype of exactly 1 returns true.
                if (AppUtils.ToInt32(tag["ntype"]) != 1)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// 根据会计期间返回开始日期和结束日期
        /// </summary>
        /// <param name="period">会计期间</param>
        /// <returns>开始日期和结束日期</returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject PeriodToBeginAndEndDate(int period)
        {
            IHashObject dateParams = ReceiveAndPayOutProc.P_Gbl_GetPeriodOrDate(3, period);
            return dateParams;
        }

        /// <summary>
        /// 返回固定资产的信息
        /// </summary>
        /// <param name="id">固定资产ID</param>
        /// <returns>固定资产信息</returns>
        [WebMethod, NeedSyncProxy]
        public DataRow GetFix(int id)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                string sql = "SELECT f.usercode, f.[date], f.Fullname, f.DepartmentID, f.EmployeeID, f.vchcode, f.oriTotal, f.Hisdep as deptotal,f.Lessfix FROM T_GD_FixDetail f"
                    + "  where f.vchcode = @id";
                helper.AddParameter("@id", id);
                // Uses ExecuteSQL so that a missing asset yields null instead of a row. Unlike the
                // other asset queries here, this one does not filter on IsBaseInfo.
                DataTable data = helper.ExecuteSQL(sql);
                if (data.Rows.Count > 0)
                {
                    return data.Rows[0];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// 检查到账权限是否勾选了“允许修改由系统自动生成的凭证”
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckVouLimit()
        {
            return CommonFunc.GetLimit(1213);
        }

        /// <summary>
        /// 检测原记账凭证自动生成会计凭证
        /// </summary>
        /// <param name="id">固定减少表Id</param>
        /// <returns>自动生成的凭证ID</returns>
        [WebMethod, NeedSyncProxy]
        public int ChecklvoucherID(int id)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // The value returned is the stored procedure's return value for mode 2 and the
                // given reduction id.
                helper.AddParameter("@nMode", 2);
                helper.AddParameter("@oldVchcode", id);
                return helper.ExecuteReturnValueProcedure("P_CW_ConverVchcode");
            }
        }

        /// <summary>
        /// 获取登录时的业务日期
        /// </summary>
        /// <returns>登录日期</returns>
        [WebMethod, NeedSyncProxy]
        public string GetloginDate()
        {
            return CurrentUser.GetCurrentLogOnDate();
        }

        /// <summary>
        /// 固定资产减少，保存增加并更改
        /// </summary>
        /// <param name="formdata">表格数据</param>
        [WebMethod, NeedSyncProxy]
        public void BeLessAddAndUpdate(IHashObject formdata)
        {
            // Both the voucher creation and the detail insert run inside one transaction on this
            // helper, so a failure in either step rolls back both.
            int result;
            int lVoucherID = formdata.GetValue<int>("lvoucherid");
            int period = GetCurrentPeriod();
            IHashObject hashdata = new HashObject();

            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.BeginTransaction();
                // A lvoucherid of 0 means no voucher exists yet. The return value of
                // P_GD_AddFixVoucher then becomes the voucher id linked to the detail row through
                // @acountcode.
                if (lVoucherID == 0)
                {
                    helper.AddParameter("@cType", "D");
                    helper.AddParameter("@Date", DateTime.Parse(formdata.GetValue<string>("date")).ToString("yyyy-MM-dd"));
                    helper.AddParameter("@Period", period);
                    helper.AddParameter("@inputno", CurrentUser.GetCurrentUserName());
                    helper.AddParameter("@atypeid", "");
                    helper.AddParameter("@total", formdata.GetValue<double>("ftotal"));
                    helper.AddParameter("@szTmp", formdata.GetValue<string>("szname"));
                    helper.AddParameter("@lTmp", formdata.GetValue<double>("fhisdep"));
                    helper.AddParameter("@lClearnin", formdata.GetValue<double>("fclearnin"));
                    helper.AddParameter("@lClearnout", 0);
                    // The department and employee rec numbers are turned into typeid strings by
                    // GetDtypeName and GetEtypeID. These create their own DbHelper, so those
                    // lookups run outside this transaction.
                    helper.AddParameter("@Projectid", GetDtypeName(formdata.GetValue<int>("ldepart"))["typeid"].ToString());
                    helper.AddParameter("@EmployeeID", GetEtypeID(formdata.GetValue<int>("lemployee")));
                    helper.AddParameter("@Addmins", 0);
                    helper.AddParameter("@InputTax", 0);
                    helper.AddInputOutputParameter("@ErrorMessage", "");
                    result = helper.ExecuteOutputParameterProcedureAndReturnValue("P_GD_AddFixVoucher", out hashdata);
                    // The rollback comes before the messages so nothing from this call is kept.
                    // Specific codes are tested first, for example -3 gives the department
                    // message. Any other negative code falls through to the last check, which
                    // includes the procedure's @ErrorMessage output.
                    if (result < 0)
                    {
                        helper.RollbackTransaction();
                        CommonFunc.CheckError(result == -3, "该固定资产所属部门已经被删除或分类，请重新选择。");
                        CommonFunc.CheckError(result == -4, "该固定资产使用人已经被删除或分类，请重新选择。");
                        CommonFunc.CheckError(result == -7, "该固定资产的增减方式已经被删除，请重新选择。");
                        CommonFunc.CheckError(result == -200, "调用记账凭证出错，错误原因：固定资产增减方式没有设置对应科目，请重新运行固定资产增加。");
                        CommonFunc.CheckError(result < 0, "调用记账凭证出错，错误原因：" + hashdata.GetValue<string>("@ErrorMessage") + "，请重新运行固定资产减少。");
                    }
                    lVoucherID = result;
                }
                // When JZPZ is set, a voucher id that is not positive stops the save with a
                // rollback. A positive id supplied by the client skips voucher creation and
                // reaches this check directly.
                if (formdata.GetValue<bool>("JZPZ") && lVoucherID <= 0)
                {
                    helper.RollbackTransaction();
                    CommonFunc.CheckError(true, "你没有过账记账凭证");
                }

                // The reduction is stored as a D-type detail row. Only its code, date, category,
                // reduction mode, comment, period and voucher id carry values; the other asset
                // fields are zero or empty.
                helper.AddParameter("@szType", "D");
                helper.AddParameter("@Vchcode", formdata.GetValue<int>("lpubcode"));
                helper.AddParameter("@Usercode", formdata.GetValue<string>("usercode")); //编号
                helper.AddParameter("@Date", DateTime.Parse(formdata.GetValue<string>("date")).ToString("yyyy-MM-dd")); //日期
                helper.AddParameter("@Fullname", ""); //名称
                helper.AddParameter("@FixTypeID", formdata.GetValue<int>("iid")); //固定类别ID
                helper.AddParameter("@Stand", ""); //型号规格
                helper.AddParameter("@DepartmentID", 0); //部门ID
                helper.AddParameter("@EmployeeID", 0); //人员ID
                helper.AddParameter("@Addminus", formdata.GetValue<int>("laddminusid")); //增减类别
                helper.AddParameter("@StateID", 0); //状况ID
                helper.AddParameter("@OriTotal", 0); //原币金额
                helper.AddParameter("@Hisdep", 0); //本币金额
                helper.AddParameter("@Netvalue", 0); //本币净值
                helper.AddParameter("@Pvalrate", 0); //残值率
                helper.AddParameter("@Pvalue", 0); //残值
                helper.AddParameter("@Deptype", ""); //折旧方法
                helper.AddParameter("@Pmonth", 0); //预计使用
                helper.AddParameter("@Amonth", 0); //已计使用
                helper.AddParameter("@Gunite", ""); //合并
                helper.AddParameter("@Monthrate", 0); //月折旧率
                helper.AddParameter("@Monthdep", 0); //月折旧额
                helper.AddParameter("@Depatypeid", ""); //折旧科目名称
                // The form's comment is saved in the Stockplace column.
                helper.AddParameter("@Stockplace", formdata.GetValue<string>("comment")); //备注
                helper.AddParameter("@period", period);
                helper.AddParameter("@Deleted", 0);
                helper.AddParameter("@WorkUnite", 0); //工作总量
                helper.AddParameter("@acountcode", lVoucherID);
                helper.AddParameter("@DoFixDep", 0);
                helper.AddParameter("@LessFix", 0); //减值准备
                helper.AddParameter("@isStart", 0);
                helper.AddParameter("@InputTaxRate", 0);
                helper.AddParameter("@InputTax", 0);
                result = helper.ExecuteReturnValueProcedure("P_GD_AddFixDetail");
                // Handled the same way as the voucher step: roll back first, then map specific
                // codes from -1 to -8, with a general message for any other negative code.
                if (result < 0)
                {
                    helper.RollbackTransaction();
                    CommonFunc.CheckError(result == -1, "数据库修改失败。");
                    CommonFunc.CheckError(result == -2, "有相同名称或编号存在,请重新输入。");
                    CommonFunc.CheckError(result == -3, "对应折旧科目辅助核算的基本信息已经被删除或者分类，请重新选择辅助核算基本信息。");
                    CommonFunc.CheckError(result == -4, "对应折旧科目已经被删除或者分类，请重新选择。");
                    CommonFunc.CheckError(result == -5, "该固定资产所属部门已经被删除或者分类，请重新选择。");
                    CommonFunc.CheckError(result == -6, "该固定资产使用状况已经被删除，请重新选择。");
                    CommonFunc.CheckError(result == -7, "该固定资产的增减方式已经被删除，请重新选择。");
                    CommonFunc.CheckError(result == -8, "该固定资产类别已经被删除，请重新选择。");
                    CommonFunc.CheckError(result < 0, "操作失败，请重新运行固定资产减少。");
                }

                // The commit is reached only after both procedures have returned non-negative
                // results.
                helper.CommitTransaction();
            }
        }

        /// <summary>
        /// 根据i获取部门名字以及编号
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataRow GetDtypeName(int i)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                string strSQL = "Select Fullname,TypeID From department where [rec]= @i";
                helper.AddParameter("@i", i);
                DataTable data = helper.ExecuteSQL(strSQL);
                // Returns null when no department has that rec.
                return data.Rows.Count == 0 ? null : data.Rows[0];
            }
        }

        /// <summary>
        /// 使用记录获取人员编号
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string GetEtypeID(int i)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                string strSQL = "Select typeid From employee where [rec]= @i";
                helper.AddParameter("@i", i);
                DataTable data = helper.ExecuteSQL(strSQL);
                // Returns an empty string rather than null when no employee has that rec.
                return data.Rows.Count == 0 ? "" : data.Rows[0][0].ToString();
            }
        }

        //检测是否存在 相应的固定资产记录
        private string CheckExists(string SQL)
        {
            // Wraps a query so that it always yields a single 1 or 0 for ExecuteIntSQL. For
            // example, "select 1 from t where x" becomes "IF EXISTS( select 1 from t where x )
            // SELECT 1 ELSE SELECT 0".
            return "IF EXISTS( " + SQL + " ) SELECT 1 ELSE SELECT 0";
        }
    }
}
