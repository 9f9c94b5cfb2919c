/*
 * Static data access for payroll: salary items, piece-work templates and records, detain totals,
 * personal tax rate groups, bank export and wage vouchers. Most methods open their own DbHelper
 * from AppUtils.CreateDBHelper inside a using block. Each runs a single SQL statement or stored
 * procedure and hands back a DataTable, a DataRow, a bool from a count, a scalar, a procedure
 * return value or an output-parameter hash, so no state survives between calls. Values reach the
 * database either through AddParameter before the execute call or as extra arguments to it. The
 * voucher helpers at the end instead take a caller-owned DbHelper, leaving its lifetime and the
 * order of their calls to the caller.
 */
using System;
using System.Data;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
namespace IndustryTradeServer.WAManage.BusinessManage
{
    /// <summary>
    /// 工资数据访问类
    /// </summary>
    public class GZDbHelp
    {        
        #region 工资初始化

        /// <summary>
        /// 获得工序数据
        /// </summary>
        /// <param name="typeid">工序id</param>
        /// <returns>工序数据</returns>
        public static DataRow GetWorkProcessById(string typeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "Select * from WorkProcess where typeid=@TypeId";
                // A null typeid is sent as an empty string, so the parameter always carries a
                // string value.
                dbHelper.AddParameter("@TypeId", typeid ?? string.Empty);
                return dbHelper.ExecuteSingleRowSQL(sql);
            }
        }

        #endregion

        #region 工资项目

        /// <summary>
        /// 获取工资核算下的工资项目
        /// </summary>
        /// <returns></returns>
        public static DataTable GetSalaryItemList()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Takes no arguments; the table comes back exactly as P_GZ_GetSalaryItem returns
                // it.
                return dbHelper.ExecuteProcedure("P_GZ_GetSalaryItem");

            }
        }

        /// <summary>
        /// 获取需要打印的工资条数据
        /// </summary>
        /// <param name="period"></param>
        /// <returns></returns>
        public static DataTable GetPaySalaryItemList(int period)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The period is handed to the procedure as a positional argument; GetPaySalaryItem
                // further down calls the same procedure the same way.
                return dbHelper.ExecuteProcedure("P_XIWA_GetPaySalaryItem", period);
            }
        }
        #endregion 工资项目结束

        #region 生成扣零数据
        public static void UpdateGZData(int type)
        {
            // Delegates with the period fixed at 15, so UpdateGZData(1) runs the procedure with
            // DetainSign 1 and nperiod 15.
            UpdateGZData(type, 15);
        }

        /// <summary>
        /// 生成扣零数据
        /// </summary>
        /// <param name="type">扣零类型1-扣零  2-全扣</param>
        public static void UpdateGZData(int type, int period)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The procedure takes its inputs from this hash, with DetainSign carrying the type
                // and nperiod the period; no result is read back.
                IHashObject param = new HashObject();
                param["DetainSign"] = type;
                param["nperiod"] = period;
                dbHelper.ExecuteNonQueryProcedure("P_SC_UpdateGZDetainTotal", param);
            }
        }
        /// <summary>
        /// 检查底层是否有扣零数据
        /// </summary>
        /// <returns></returns>
        public static bool CheckHasDetainData()
        {
            // Any row whose YFTotal is not zero, negative values included, makes the check true.
            string sql = "select count(*) as cunt from t_gz_detaintotal where YFTotal <> 0";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                int cunt = dbHelper.ExecuteIntSQL(sql);
                return cunt > 0;
            }
        }
        public static string GetSubject(string projectName)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject param = new HashObject();
                param["ProjectName"] = projectName;
                // ProjectID is always sent as "00000" beside the caller's project name, and the
                // scalar result is returned as text through ToString.
                param["ProjectID"] = "00000";
                return dbHelper.ExecuteScalerProcedure("P_CW_GetSubject", param).ToString();
            }
        }

        #endregion 生成扣零数据

        #region 检查工资项目

        /// <summary>
        /// 检查当前工资项目是否也已发生业务
        /// </summary>
        /// <returns></returns>
        public static bool CheckSalaryItemData(int id)
        {
            // Only rows for this salary item with a total above zero are counted, so an item whose
            // rows are all zero or negative still reports false.
            string sql = "select count(*) as cunt from t_gz_salarydly where total > 0 and salaryid = " + id;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                int cunt = dbHelper.ExecuteIntSQL(sql);
                return cunt > 0;
            }
        }

        #endregion

        #region 检查当前期间的工资是否发生

        /// <summary>
        /// 检查当前期间的工资是否发生
        /// </summary>
        /// <returns></returns>
        public static bool CheckHasGZData(int period)
        {
            // Salary rows count only when their date equals the StartDate of the month-process row
            // for the given period; rows on other days of that period are not matched.
            string sql = "select count(*) as cunt from t_gz_salarydly d,T_GBL_MonthProc m where m.period = " + period + " and d.date = m.startdate";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                int cunt = dbHelper.ExecuteIntSQL(sql);
                return cunt > 0;
            }
        }

        #endregion

        #region 删除一个工资项目
        /// <summary>
        /// 删除一个工资项目
        /// </summary>
        /// <param name="id">工资项目id</param>
        /// <returns></returns>
        public static int DeleteSalaryItem(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The result is the procedure's return value, passed through unchanged.
                return dbHelper.ExecuteReturnValueProcedure("P_GZ_DelSalaryItem", id);
            }
        }

        #endregion

        #region 管理工资项目以及管理个性项目以及去除个性项目
        /// <summary>
        /// 返回个性项目
        /// 管理个性项目
        /// </summary>
        /// <param name="res">返回值</param>
        /// <param name="param">参数</param>
        /// <returns></returns>
        public static DataTable GZManageSalaryItem(out int res, IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The table and the procedure's return value come back together: the table as the
                // method result and the return value through res.
                return dbHelper.ExecuteProcedureAndReturnValue("P_XIWA_GZManageSalaryItem", out res, param);
            }
        }

        /// <summary>
        /// 工资项目排序
        /// </summary>
        /// <param name="type">排序方式</param>
        /// <param name="id">工资项目id</param>
        /// <returns></returns>
        public static int UpDownSalaryItem(char type, int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Direction code and item id are passed positionally; the procedure's return value
                // is the result.
                return dbHelper.ExecuteReturnValueProcedure("P_XIWA_GZUpDownSalaryItem", type, id);
            }
        }
        #endregion 管理个性项目以及管理去除个性项目结束

        #region 设置工资项目所属的个人税率组
        /// <summary>
        /// 取个人税率数据表
        /// </summary>
        /// <returns></returns>
        public static DataTable GetSalaryItemTaxList()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Both conditions together keep only items with Id greater than 1, ordered by Id.
                string sql = "Select Id,Name,Tax From T_GZ_SalaryItem Where (Id > 1 )and (Id<>1) Order by id";
                return dbHelper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// 检查当前是否有工资数据
        /// </summary>
        /// <returns>是否有数据</returns>
        public static bool CheckHasSalaryPiece()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // True as soon as t_gz_salarypiece holds any row at all, whatever its period or
                // employee.
                string sql = "select count(*) as cunt from t_gz_salarypiece";
                int cunt = dbHelper.ExecuteIntSQL(sql);
                return cunt > 0;
            }
        }

        /// <summary>
        /// 更新工资项目
        /// </summary>
        /// <param name="id">项目id</param>
        /// <param name="tax">税率</param>
        public static void UpdateSalaryItemTax(int id, int tax)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Writes the new tax value onto the salary item with this id; an unknown id
                // updates no row and no count is checked here.
                string sql = @"update t_gz_salaryItem set tax=" + tax + " where id=" + id;
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }
        /// <summary>
        /// 取个人税率数据表
        /// </summary>
        /// <returns></returns>
        public static DataTable GetPersonTaxRateList(int AGroupRec)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The group record number is the only argument passed to the procedure.
                return dbHelper.ExecuteProcedure("P_XIWA_GetPeronTaxRateList", AGroupRec);
            }
        }
        #endregion 设置工资项目所属的个人税率组
        #region 计件工资

        #region 计件模板列表

        /// <summary>
        /// 获取计件模板列表
        /// </summary>
        /// <returns></returns>
        public static DataTable GetPieceWorkTemplateList()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // UseShow turns [Use] into a label: 1 gives the first text, and every other value,
                // NULL included, gives the second.
                string sql = @"Select  ID,Name,UserCode,[Use],BZ,
                               Case [Use] When 1 Then '在用' Else '禁用' end as UseShow
                               FROM T_GZ_WorkOrderNdx ORDER BY ID";
                return dbHelper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// 判断计件模板是否存在
        /// </summary>
        /// <returns></returns>
        public static bool IsTemplateExists(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@id", id);
                // The batch always yields 1 or 0, so comparing with 1 turns it into a plain bool
                // without reading any row data.
                return dbHelper.ExecuteIntSQL(@"IF EXISTS(SELECT 1 FROM dbo.T_GZ_WorkOrderNdx WHERE ID = @id)
                    SELECT 1 ELSE SELECT 0") == 1;
            }
        }

        #endregion 计件模板列表结束

        #region 获取计件模板列表
        /// <summary>
        /// 获取计件模板列表
        /// </summary>
        /// <param name="cMode">A：所有，I：启用</param>
        /// <returns></returns>
        public static DataTable GetPieceWorkTemplateList(char cMode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The mode character is the procedure's only argument.
                return dbHelper.ExecuteProcedure("P_GZ_QueryWorkOrderNdx", cMode);
            }
        }
        #endregion 获取计件模板列表结束

        #region 获取计件模板明细列表
        /// <summary>
        /// 获取计件模板明细列表
        /// </summary>
        /// <param name="id">主表id</param>
        /// <returns></returns>
        public static DataTable GetPieceWorkTemplateDetailListByID(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The mode 'A' is fixed as the second argument, so only the id varies between
                // calls.
                return dbHelper.ExecuteProcedure("P_GZ_QueryWorkOrderDetail", id, 'A');
            }
        }

        /// <summary>
        /// 判断计件模板明细是否存在
        /// </summary>
        /// <returns></returns>
        public static bool IsTemplateDetailExists(int rec)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@rec", rec);
                // Same existence pattern as IsTemplateExists, but keyed on the Rec column of the
                // detail table.
                return dbHelper.ExecuteIntSQL(@"IF EXISTS(SELECT 1 FROM dbo.T_GZ_WorkOrderDetail WHERE Rec = @rec)
                    SELECT 1 ELSE SELECT 0") == 1;
            }
        }


        #endregion 获取计件模板明细列表结束

        #region 获取计件模板明细信息
        /// <summary>
        /// 获取计件模板明细信息
        /// </summary>
        /// <param name="id">id</param>
        /// <returns></returns>
        public static DataRow GetPieceWorkTemplateDetailByID(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                DataTable dt = dbHelper.ExecuteProcedure("P_XIWA_GetWorkOrderDetailByID", id);
                // An empty result is mapped to null, so callers must test for null before reading
                // columns.
                return dt.Rows.Count == 0 ? null : dt.Rows[0];
            }
        }
        #endregion 获取计件模板明细信息结束

        #region 新增、修改计件模板
        /// <summary>
        /// 新增、修改计件模板
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int AUPieceWorkTemplate(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The array is forwarded as the procedure's argument list, so its order must match
                // the procedure's parameters; DeletePieceWorkTemplate reuses this same procedure.
                return dbHelper.ExecuteReturnValueProcedure("P_GZ_UpdateWorkOrderNdx", param);
            }
        }

        #endregion 新增、修改计件模板结束

        #region 删除计件模板
        /// <summary>
        /// 删除计件模板
        /// </summary>
        /// <param name="id"></param>
        public static void DeletePieceWorkTemplate(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Deletion reuses the update procedure, passing the id, empty strings and 0 for
                // the other fields, and 'D' as the last argument.
                dbHelper.ExecuteNonQueryProcedure("P_GZ_UpdateWorkOrderNdx", id, "", "", 0, "", 'D');
            }

        }

        #endregion 删除计件模板结束

        #region 获取计件模板
        /// <summary>
        /// 获取计件模板
        /// </summary>
        /// <param name="id">模板id</param>
        /// <returns></returns>
        public static DataRow GetPieceWorkTemplateById(int id)
        {
            string sql = "Select * From T_GZ_WorkOrderNdx Where ID=" + id;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                DataTable dt = dbHelper.ExecuteSQL(sql);
                // Returns null when no template has this ID; otherwise the first row.
                if (dt.Rows.Count == 0) return null;
                return dt.Rows[0];
            }
        }

        #endregion 获取计件模板结束

        #region 获取计件工种
        /// <summary>
        /// 获取计件模板有录入记录的计件工种
        /// </summary>
        /// <returns></returns>
        public static DataTable GetWorkKindWithWorkOrder()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Only work kinds whose ID appears as ParID in T_GZ_WorkOrder are listed; kinds
                // without such rows are left out.
                string sql = @"SELECT id,name FROM T_GZ_WorkKinds Where ID in(Select ParID from T_GZ_WorkOrder)";
                return dbHelper.ExecuteSQL(sql);
            }
        }
        #endregion 获取计件工种结束

        #region 管理计件模板明细
        /// <summary>
        /// 管理计件模板明细
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int ManagePieceWorkTemplateDetailById(object[] param)
        {
            // The array is passed straight through, so its elements must follow the parameter
            // order noted below.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                //ID,[Rec],[szMode],[szProjectID],[nLossRate],[szOrderID],[szName],[szUnits],[BZ]
                return dbHelper.ExecuteReturnValueProcedure("P_GZ_UpdateWorkOrderDetail", param);
            }
        }
        #endregion 管理计件模板明细结束

        #endregion

        #region 工资流水账
        /// <summary>
        /// 获得工资流水账
        /// </summary>
        /// <param name="startDate">起始日期</param>
        /// <param name="endDate">终止日期</param>
        /// <returns>工资流水账</returns>
        public static DataTable GetSalaryDly(string startDate, string endDate)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                    // Same as calling the three-argument overload with type -400.
                    return dbHelper.ExecuteProcedure("P_GZ_GetSalaryDly", -400, startDate, endDate);

            }
        }

        /// <summary>
        /// 获得工资流水账
        /// </summary>
        /// <param name="type">Type=-1时显示所有工资模板,Type=-200时服务模版,Type=-400报表自定义模板</param>
        /// <param name="startDate">起始日期</param>
        /// <param name="endDate">终止日期</param>
        /// <returns>工资流水账</returns>
        public static DataTable GetSalaryDly(int type, string startDate, string endDate)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The type code is passed through unchanged ahead of the two date strings.
                return dbHelper.ExecuteProcedure("P_GZ_GetSalaryDly", type, startDate, endDate);

            }
        }
        #endregion

        #region 计件明细记录

        /// <summary>
        /// 获取计件工资列表
        /// </summary>
        /// <param name="param">
        ///         param[0]-etypeId,
        ///         param[1]-beginDate,
        ///         param[2]-endDate
        /// </param>
        /// <returns></returns>
        public static DataTable GetSalaryPiece(params object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {

                // The params array becomes the procedure's argument list as it stands, so element
                // order decides which procedure parameter each value fills.
                return dbHelper.ExecuteProcedure("P_GZ_GetSalaryPiece", param);
            }
        }
        /// <summary>
        /// 添加计件工资
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int AddSalaryPiece(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The array is forwarded as the argument list and the procedure's return value is
                // passed back.
                return dbHelper.ExecuteReturnValueProcedure("P_GZ_AddSalaryPiece", param);
            }
        }
        /// <summary>
        /// 删除计件工资
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static void DelSalaryPiece(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Runs the delete procedure with the id and reads no result.
                dbHelper.ExecuteNonQueryProcedure("P_GZ_DelSalaryPiece", id);
            }
        }
        /// <summary>
        /// 获取计件工资
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DataRow GetSalaryPieceByID(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                DataTable dt = dbHelper.ExecuteProcedure("P_XIWA_GetSalaryPieceByID", id);
                // Null when the procedure returns no row, else its first row.
                return dt.Rows.Count == 0 ? null : dt.Rows[0];
            }
        }
        #endregion 计件明细记录结束

        #region 工资核算
        /// <summary>
        /// 自动计算
        /// </summary>
        /// <param name="nPeriod">月份</param>
        /// <returns></returns>
        public static int GetGZData(int nPeriod)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Returns the procedure's return value for the given period.
                return dbHelper.ExecuteReturnValueProcedure("P_GZ_GetGZData", nPeriod);
            }
        }
        #endregion

        #region 工坊工资核算
        /// <summary>
        /// 自动计算
        /// </summary>
        /// <param name="nPeriod">月份</param>
        /// <returns></returns>
        public static int GetGMGZData(int nPeriod)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Differs from GetGZData by calling P_GM_GZ_GetGZData with a fixed 'D' after the
                // period.
                return dbHelper.ExecuteReturnValueProcedure("P_GM_GZ_GetGZData", nPeriod, 'D');
            }
        }

        #endregion

        #region 打印工资条
        /// <summary>
        /// 获取计件工资
        /// </summary>
        /// <param name="eTypeid"></param>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public static double GetPieceWorkTotalByEmployee(string eTypeid, string beginDate, string endDate)
        {
            double total = 0.0;
            string sql = "SELECT dbo.fn_GZ_GetKindsTotal(@ETypeId,@BeginDate,@EndDate)";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Null inputs are sent as empty strings, so each of the three parameters always
                // has a value.
                dbHelper.AddParameter("@ETypeId", eTypeid ?? string.Empty);
                dbHelper.AddParameter("@BeginDate", beginDate ?? string.Empty);
                dbHelper.AddParameter("@EndDate", endDate ?? string.Empty);
                total = Convert.ToDouble(dbHelper.ExecuteScalerSQL(sql));
            }
            return total;
        }

        /// <summary>
        /// 获取打印工资条
        /// </summary>
        /// <param name="param">Mode,TmpSql,nPeriod,BeginDate,EndDate</param>
        /// <returns></returns>
        public static DataTable GetPrintPayBar(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The hash is passed whole to the procedure, so its keys must match the
                // procedure's inputs.
                return dbHelper.ExecuteProcedure("P_XIWA_GetPrintPayBar", param);
            }
        }

        /// <summary>
        /// 工资条明细查询
        /// </summary>
        /// <param name="nPeriod">期间</param>
        /// <returns>工资条明细列表</returns>
        public static DataTable GetPaySalaryItem(int nPeriod)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Calls the same procedure with the same single argument as GetPaySalaryItemList,
                // so both return the same table for a given period.
                return dbHelper.ExecuteProcedure("P_XIWA_GetPaySalaryItem", nPeriod);
            }
        }

        /// <summary>
        /// 返回纳税金额
        /// gzprop=7 计算纳税
        /// </summary>
        /// <returns>double</returns>
        public static double GetGZPersonTax(double money, int period)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Both values are written into the SQL text, money quoted with its default
                // ToString: money 5000 and period 3 give fn_XIWA_GetGZPeronalTax('5000',3 ,''),
                // with an empty third argument.
                return Convert.ToDouble(dbHelper.ExecuteScalerSQL("select tax = dbo.fn_XIWA_GetGZPeronalTax('" + money + "'," + period + " ,'')"));
            }
        }
        /// <summary>
        /// 获取期间扣零总计
        /// </summary>
        /// <param name="nPeriod"></param>
        /// <param name="eRec"></param>
        /// <returns></returns>
        public static double GetPeriodDetainTotalByEmployee(int nPeriod, int eRec)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "Select isnull(DetainTotal,0) From T_GZ_DetainTotal Where Period=" + nPeriod + " and eTypeRec=" + eRec;
                return Convert.ToDouble(dbHelper.ExecuteScalerSQL(sql));
            }
        }
        #endregion 

        #region 查看、打印工资发放记录
        public static DataTable GetPayAllotSetup(char cShowType)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The show-type character is the procedure's only argument.
                return dbHelper.ExecuteProcedure("P_XIWA_GetPayAllotSetup", cShowType);
            }
        }

        /// <summary>
        /// 重新计算工资汇总
        /// </summary>
        /// <param name="begindate">起始日期</param>
        /// <param name="enddate">结束日期</param>
        /// <returns>返回计算的记录数</returns>
        public static int GetCalGzTotal(string begindate, string enddate, out IHashObject outParam)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                outParam = new HashObject();
                // Begin and end dates are followed by two zeros; the procedure's return value is
                // the result, and its output parameters come back in outParam, replacing the empty
                // hash made above.
                return dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_GZ_CalGzTotal", out  outParam, begindate, enddate, 0, 0);
            }
        }

        /// <summary>
        /// 查看工资发放记录
        /// </summary>
        /// <param name="AShowType"></param>
        /// <param name="APeriod"></param>
        /// <returns></returns>
        public static DataTable GetGZPayAllot(string AShowType, int APeriod)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Inputs are bound by name (@Type, @Period) before the call, so the procedure is
                // executed without positional arguments.
                dbHelper.AddParameter("@Type", AShowType);
                dbHelper.AddParameter("@Period", APeriod);
                return dbHelper.ExecuteProcedure("P_XIWA_GetGZPayAllot");
            }
        }
        #endregion

        #region 刷新工资明细汇总表
        /// <summary>
        /// 刷新工资明细汇总表
        /// </summary>
        /// <param name="ABeginDate">起始日期</param>
        /// <param name="AEndDate">结束日期</param>
        /// <param name="APeriod">期间</param>
        /// <returns>返回奖金总合计、工资总合计</returns>
        public static IHashObject RePayAllot(string ABeginDate, string AEndDate, int APeriod)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The result is the hash of output parameter values; the trailing 0 and empty
                // string fill the procedure's last two parameters.
                return dbHelper.ExecuteOutputParameterProcedure("P_GZ_RePayAllot", ABeginDate, AEndDate, APeriod, 0,string.Empty);
            }
        }
        #endregion

        #region 工资结转
        /// <summary>
        /// 工资结转扣零数据
        /// </summary>
        /// <param name="period"></param>
        public static void UpdateKLSFData(int period)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The procedure runs through an EXEC statement in the SQL text with the period
                // appended; the integer that comes back is ignored.
                dbHelper.ExecuteIntSQL(" exec P_SC_GZUpdateKLSFData " + period);
            }
        }

        /// <summary>
        /// Mode 0 run of P_GZ_GetGZVch; GetGZVchPay is the same call with mode 1. The three output
        /// parameters start as 0, 0 and empty text, and the returned hash holds their values after
        /// the procedure runs.
        /// </summary>
        public static IHashObject GetGZVch(string beginDate, string endDate)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // These locals only seed the output parameters; their own values are not read
                // after the call.
                int prm_Vchcode = 0;
                int prm_AppCode = 0;
                string prm_ErrorMsg = "";
                dbHelper.AddParameter("@prm_Mode",0);
                dbHelper.AddParameter("@prm_StartDate", beginDate);
                dbHelper.AddParameter("@prm_EndDate",endDate);

                dbHelper.AddOutputParameter("@prm_Vchcode", prm_Vchcode);
                dbHelper.AddOutputParameter("@prm_AppCode",prm_AppCode);
                dbHelper.AddOutputParameter("@prm_ErrorMsg", prm_ErrorMsg);

                // Inputs and outputs were all bound above, so the procedure is called with its
                // name only.
                IHashObject outparam=dbHelper.ExecuteOutputParameterProcedure("P_GZ_GetGZVch");

                return outparam;
            }
        }


        /// <summary>
        /// 生成工资发放凭证
        /// </summary>
        /// <param name="beginDate">起始日期</param>
        /// <param name="endDate">结束日期</param>
        /// <returns></returns>
        public static IHashObject GetGZVchPay(string beginDate, string endDate)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                int prm_Vchcode = 0;
                int prm_AppCode = 0;
                string prm_ErrorMsg = "";
                // Mode 1 is the only difference from GetGZVch.
                dbHelper.AddParameter("@prm_Mode", 1);
                dbHelper.AddParameter("@prm_StartDate", beginDate);
                dbHelper.AddParameter("@prm_EndDate", endDate);

                dbHelper.AddOutputParameter("@prm_Vchcode", prm_Vchcode);
                dbHelper.AddOutputParameter("@prm_AppCode", prm_AppCode);
                dbHelper.AddOutputParameter("@prm_ErrorMsg", prm_ErrorMsg);

                IHashObject outparam = dbHelper.ExecuteOutputParameterProcedure("P_GZ_GetGZVch");

                return outparam;
            }
        }
        #endregion

        #region 变更个人所得税税率组

        #region 取得所有汇率组表
        /// <summary>
        /// 取得所有汇率组表
        /// </summary>
        /// <returns></returns>
        public static DataTable GetTaxRateGroup()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Every tax rate group, ordered by REC, with its name and TaxStart.
                return dbHelper.ExecuteSQL("Select  REC,FullName,TaxStart from T_GZ_PersonTaxRateGroup order by rec");
            }
        }
        #endregion

        #region 取得所有期间与汇率组对照表
        /// <summary>
        /// 取得所有期间与汇率组对照表
        /// </summary>
        /// <returns></returns>
        public static DataTable GetPeriodTaxRateGroup()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // AccountPeriod minus AccountYear*100 leaves the part below the year, so a stored
                // AccountPeriod of AccountYear*100+7 is shown as 7; the left join keeps period
                // rows whose group has no match, with a NULL GFullName.
                return dbHelper.ExecuteSQL(@"select a.Rec,a.AccountYear,a.AccountPeriod - a.AccountYear * 100 as AccountPeriod,a.TaxRateGroupRec,b.fullname as GFullName
                                     from T_GZ_PeriodTaxRateGroup a left join T_GZ_PersonTaxRateGroup  b on a.TaxRateGroupRec=b.rec ORDER BY a.AccountYear,a.AccountPeriod");

            }
        }
        #endregion

        #region 取得某期间与汇率组表信息
        /// <summary>
        /// 取得某期间与汇率组表信息
        /// </summary>
        /// <returns></returns>
        public static DataRow GetPeriodTaxRateGroup(int rec)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same period arithmetic as the list query, for one record; only the first row is
                // returned.
                return dbHelper.ExecuteFirstRowSQL(@"select a.Rec,a.AccountYear,a.AccountPeriod - a.AccountYear * 100 as AccountPeriod,a.TaxRateGroupRec
                                     from T_GZ_PeriodTaxRateGroup a where rec=" + rec);
            }

        }
        #endregion

        #region 取得汇率组表信息
        /// <summary>
        /// 取得某期间的汇率组表信息
        /// </summary>
        /// <returns></returns>
        public static DataRow GetTaxRateGroupByRec(int rec)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // One group looked up by REC; only the first row is returned.
                return dbHelper.ExecuteFirstRowSQL("Select  REC,FullName,TaxStart from T_GZ_PersonTaxRateGroup where rec=" + rec);
            }
        }
        #endregion

        #region 保存PersonTaxRateGroup
        /// <summary>
        /// 保存PersonTaxRateGroup
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="rec"></param>
        /// <param name="fullname"></param>
        /// <returns></returns>
        public static int SaveTaxGroup(char mode, int rec, string fullname,double ATaxStart)
        {
            // A name already used by another rec makes the first result -1 and skips the change.
            // Otherwise mode 'A' inserts with TaxStart, 'M' only renames, and 'D' deletes;
            // afterwards 0 means no row was affected, 'A' returns the new identity and the others
            // return @Rec. For example mode 'M', rec 4 and an unused name with one row renamed
            // give 4, while rec 99 with no row gives 0.
            string sql = @"if exists (select 1 from T_GZ_PersonTaxRateGroup where fullname = @FullName and rec <> @Rec)
                                    select -1
                               else if @Mode = 'A'
                                    insert into T_GZ_PersonTaxRateGroup(fullname,taxStart) values(@FullName,@TaxStart);
                               else if @Mode = 'M'
                                    update T_GZ_PersonTaxRateGroup set fullname = @FullName where rec=@Rec
                               else if @Mode = 'D'
                                    delete from T_GZ_PersonTaxRateGroup where rec = @Rec
                               if @@RowCount=0
                                    select 0
                               else if @Mode = 'A'
                                    select @@IDENTITY
                               else
                                    select @Rec";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Rec", rec);
                dbHelper.AddParameter("@FullName", fullname);
                dbHelper.AddParameter("@Mode", mode);
                // @TaxStart is read only by the insert branch; an existing group's TaxStart is
                // changed through UpdateTaxRateGroup.
                dbHelper.AddParameter("@TaxStart", ATaxStart);
                return dbHelper.ExecuteIntSQL(sql);
            }
        }

        /// <summary>
        /// 修改汇率组表
        /// </summary>
        /// <param name="ARec">记录号</param>
        /// <param name="ATaxStart">计税起征点</param>
        /// <returns></returns>
        public static int UpdateTaxRateGroup(int ARec, double ATaxStart)
        {
            // TaxStart is written as the quoted text of ATaxStart, and @@RowCount from the update
            // is returned, so an unknown ARec gives 0.
            string sql = @"update T_GZ_PersonTaxRateGroup set TaxStart='" + ATaxStart.ToString() + @"' where rec=" + ARec +
            " select @@RowCount";
            return CommonFunc.GetIntValueFromSQL(sql);

        }
        #endregion

        #region 保存PeriodTaxRateGroup
        /// <summary>
        /// 保存PeriodTaxRateGroup
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="grouprec"></param>
        /// <returns></returns>
        public static int SavePeriodTaxRateGroup(int rec, int grouprec)
        {
            // Returns -1 without updating when grouprec names no tax rate group; otherwise updates
            // the period row and returns 0, even when rec matches no period row. For example an
            // existing grouprec 2 with rec 8 gives 0.
            string sql = "if exists (select 1 from T_GZ_PersonTaxRateGroup where rec=" + grouprec + ") begin update T_GZ_PeriodTaxRateGroup set TaxRateGroupRec = " + grouprec + " where rec=" + rec + " select 0 end else select -1";
            return CommonFunc.GetIntValueFromSQL(sql);
        }
        #endregion
        #endregion
        #region 银行数据

        /// <summary>
        /// 获取银行数据
        /// </summary>
        /// <param name="param">Mode,TarYear,TarPersonIDSet,TarDptIDSet</param>
        /// <returns></returns>
        public static DataTable P_SC_ExportBankData(params object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Arguments are positional here, whereas ExportBankData binds named @cmode, @id
                // and @name for the same procedure and reads no result.
                return dbHelper.ExecuteProcedure("P_SC_ExportBankData", param);
            }
        }
        #endregion 
        #region 导出银行数据
        public static void ExportBankData(string mode, int id,string name)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cmode",mode);
                dbHelper.AddParameter("@id", id);
                dbHelper.AddParameter("@name",name);
                dbHelper.ExecuteNonQueryProcedure("P_SC_ExportBankData");
            }
        }
        #endregion
        #region 获取工序列表
        /// <summary>
        /// 获取工序列表
        /// </summary>
        /// <returns></returns>
        public static DataTable GetGXList()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Only rows with sonnum 0 are listed, and typeid '00000' is left out.
                string sql= "select typeid,fullname from WorkProcess where sonnum=0 and typeid<>'00000'";
                return dbHelper.ExecuteSQL(sql);
            }
        }
        #endregion

        #region 生成工资凭证
        /// <summary>
        /// Adds the inputs for P_GZ_InsertDlyNdx to the caller's helper and returns the procedure's
        /// return value; the helper is not disposed here. Only Date, summary, ETypeId, DTypeId
        /// (sent as ProjectID) and Month come from the hash; InputNo is the current user's name and
        /// the rest are fixed, such as Vchtype 125 and Draft 1.
        /// </summary>
        public static int P_GZ_InsertDlyNdx(DbHelper dbHelper,IHashObject queryParams)
        {                        
            dbHelper.AddParameter("@date", queryParams.GetValue<string>("Date"));
            dbHelper.AddParameter("@Number", "");
            dbHelper.AddParameter("@Vchtype", 125);
            dbHelper.AddParameter("@Summary", queryParams.GetValue<string>("summary"));
            dbHelper.AddParameter("@BTypeID", "");
            dbHelper.AddParameter("@ETypeID", queryParams.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@ProjectID", queryParams.GetValue<string>("DTypeId"));
            dbHelper.AddParameter("@Period", 0);
            dbHelper.AddParameter("@InputNo", CurrentUser.GetCurrentUserName());
            dbHelper.AddParameter("@Draft", 1);
            dbHelper.AddParameter("@Attach", 0);
            dbHelper.AddParameter("@Total", 0);
            dbHelper.AddParameter("@szTemp1","");
            dbHelper.AddParameter("@szTemp2","");
            dbHelper.AddParameter("@PeriodPay", queryParams.GetValue<int>("Month"));
            return dbHelper.ExecuteReturnValueProcedure("P_GZ_InsertDlyNdx");
        }

        /// <summary>
        /// Binds one detail row for P_GZ_InsertbBakDly on the caller's helper. Keys read with a
        /// default (ATypeId, btypeid, ETypeId, DTypeId, total, qty, mtypeid, Debitqty, Lendqty)
        /// fall back to empty text or 0 when absent; vchcode, Date, DTotal, LTotal, comment and
        /// Month are read without one. Vchtype 125, usedtype 1 and the 'F' flags are fixed.
        /// </summary>
        public static int P_GZ_InsertbBakDly(DbHelper dbHelper, IHashObject queryParams)
        {

            dbHelper.AddParameter("@vchcode",queryParams.GetValue<int>("vchcode"));
            dbHelper.AddParameter("@Date", queryParams.GetValue<string>("Date"));
            dbHelper.AddParameter("@period", 0);
            dbHelper.AddParameter("@atypeid", queryParams.GetValue<string>("ATypeId", ""));
            dbHelper.AddParameter("@btypeid", queryParams.GetValue<string>("btypeid", ""));
            dbHelper.AddParameter("@etypeid", queryParams.GetValue<string>("ETypeId", ""));
            dbHelper.AddParameter("@Projectid", queryParams.GetValue<string>("DTypeId", ""));
            dbHelper.AddParameter("@debittotal", queryParams.GetValue<double>("DTotal"));
            dbHelper.AddParameter("@lendtotal", queryParams.GetValue<double>("LTotal"));
            dbHelper.AddParameter("@total", queryParams.GetValue<double>("total",0));
            dbHelper.AddParameter("@Qty", queryParams.GetValue<double>("qty", 0));
            dbHelper.AddParameter("@comment", queryParams.GetValue<string>("comment"));
            dbHelper.AddParameter("@usedtype", 1);
            dbHelper.AddParameter("@vchtype", 125);
            dbHelper.AddParameter("@redword", "F");
            dbHelper.AddParameter("@readonly", "F");
            dbHelper.AddParameter("@memo","");
            dbHelper.AddParameter("@MTypeID",queryParams.GetValue<string>("mtypeid",""));
            dbHelper.AddParameter("@Debitqty", queryParams.GetValue<double>("Debitqty", 0));
            dbHelper.AddParameter("@Lendqty", queryParams.GetValue<double>("Lendqty", 0));
            dbHelper.AddParameter("@PeriodPay",queryParams.GetValue<int>("Month"));
            return dbHelper.ExecuteReturnValueProcedure("P_GZ_InsertbBakDly");
        }

        /// <summary>
        /// Saves one salary row with both lETypeRec and lSalaryID set to -300, using the hash's
        /// Date and DTotal; P_GZ_SaveSalaryDly2 is the same call with -400.
        /// </summary>
        public static int P_GZ_SaveSalaryDly(DbHelper dbHelper, IHashObject queryParams)
        {                                  
            dbHelper.AddParameter("@lETypeRec", -300);
            dbHelper.AddParameter("@lSalaryID", -300);
            dbHelper.AddParameter("@szDate", queryParams.GetValue<string>("Date"));
            dbHelper.AddParameter("@dTotal", queryParams.GetValue<double>("DTotal"));
            return dbHelper.ExecuteReturnValueProcedure("P_GZ_SaveSalaryDly");
        }

        /// <summary>
        /// Identical to P_GZ_SaveSalaryDly except that both record codes are -400.
        /// </summary>
        public static int P_GZ_SaveSalaryDly2(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@lETypeRec", -400);
            dbHelper.AddParameter("@lSalaryID", -400);
            dbHelper.AddParameter("@szDate", queryParams.GetValue<string>("Date"));
            dbHelper.AddParameter("@dTotal", queryParams.GetValue<double>("DTotal"));
            return dbHelper.ExecuteReturnValueProcedure("P_GZ_SaveSalaryDly");
        }

        public static void P_GZ_CreateDly(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@nVchcode", queryParams.GetValue<int>("vchcode"));
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            IHashObject outParam = new HashObject();
            int i=dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_GZ_CreateDly", out outParam);
            CommonFunc.CheckError(i<0,outParam.GetValue<string>("@ErrorMessage"));
        }

        /// <summary>
        /// Calls P_Cw_IntfVoucher with ModeNo 3, Vchtype 125 and zero source counts for the given
        /// voucher code. As in P_GZ_CreateDly, the negative-return check and the output message go
        /// to CommonFunc.CheckError.
        /// </summary>
        public static void P_Cw_IntfVoucher(DbHelper dbHelper, int vchcode)
        {
            dbHelper.AddParameter("@ModeNo", 3);
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", 125);
            dbHelper.AddInputOutputParameter("@ErrorMessage","");
            dbHelper.AddParameter("@srcVoucherCount", 0);
            dbHelper.AddParameter("@srcVoucherNo",0);
            IHashObject outParam = new HashObject();
            int i=dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Cw_IntfVoucher",out outParam);
            CommonFunc.CheckError(i<0,outParam.GetValue<string>("ErrorMessage"));
        }
        #endregion
    }
}
