/*
 * Serves a production-order report with a main grid and a component detail grid, plus web methods
 * the page calls for bill numbers, partner data, the user's department and system options.
 * Initialize fills queryParams and builds the main source for the active paging mode. It then
 * reuses the same queryParams object for the detail grid: cMode is switched to P and qty to 0,
 * GetDetailGrid runs, and cMode is switched back. The main sources and the detail grid all read
 * p_XIWA_ProdureOrderStock; the sources pass true as its last argument and the detail grid passes
 * false.
 */
namespace IndustryTradeServer.StockManage.Report
{
    using Galbenia.Web;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using Galbenia.XiWa;
    using CommonServer.Report;
    using ServerCommonLibrary.Common;
    using ServerCommonLibrary.Proc;
    using System;
    using System.Data;
    using System.Linq;
    using System.Web;

    public class ModelOrderInfoService : DetailReportParentService
    {
        public override void Initialize()
        {
            SetQueryParams();
            Context["queryParams"] = queryParams;
            if (IsDBToPager())
            {
                Context["dataSource"] = GetGridData((HashObject)queryParams); //获取表格数据
            }
            else
            {
                Context["dataSource"] = GetGridDataByServerPager((HashObject)queryParams);
            }
            // The main source keeps a reference to this same queryParams object, so cMode is P
            // only for the detail query and is restored to B below; qty stays 0 afterwards.
            queryParams["cMode"] = "P";
            // A qty of 0 is not negative, so GetDetailGrid leaves every modelneedqty at its
            // default of 0 during page setup.
            queryParams["qty"] = 0;
            Context["dataSource2"] = GetDetailGrid((HashObject)queryParams); //获取表格数据
            queryParams["cMode"] = "B";
        }

        /// <summary>
        /// 获取表体数据
        /// </summary>
        /// <returns></returns>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new ModelOrderInfoDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new ModelOrderInfoDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 获取结算方式
        /// </summary>
        /// <param name="btypeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetSettleBtype(string btypeId)
        {
            return CommonFunc.GetSettleBtype(btypeId);
        }

        [WebMethod, NeedSyncProxy]
        public string GetBtypeOtherCode(string btypeid, string ptypeid)
        {
            return BillFunc.GetBtypeOtherCode(btypeid, ptypeid);
        }

        /// <summary>
        /// 取往来单位信息
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataTable CheckBtype(string xml)
        {
            // The partner XML is checked under the supplier category passed as the first argument.
            return BaseInfoProc.P_Jxc_CheckBaseInfo_Btype("供应商", xml);
        }
        /// <summary>
        /// 获取产品订单子件表格数据
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataTable GetDetailGrid(HashObject Param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                DataTable detaildt = OperationReportProc.p_XIWA_ProdureOrderStock(dbHelper, (HashObject)Param, false);
                // A missing qty is read through GetValue<double>; the modelneedqty column is only
                // computed when the value is negative.
                double modelqty = Param.GetValue<double>("qty");
                DataColumn dc = new DataColumn();
                dc.ColumnName = "modelneedqty";
                dc.DataType = Type.GetType("System.Double"); //字段类型
                // A DataColumn default applies to rows already in the table, so every row holds 0
                // wherever the loop below does not run.
                dc.DefaultValue = 0;
                detaildt.Columns.Add(dc);
                // Only a negative qty triggers the calculation, and its sign is flipped: qty -2
                // with pqty 3 gives -1 * -2 * 3 = 6. A zero or positive qty keeps 0 in every row.
                bool hasmodelqty = modelqty < 0;
                if (hasmodelqty)
                {
                    DataRowCollection rows = detaildt.Rows;
                    for (int i = 0; i < rows.Count; i++)
                    {
                        DataRow row = rows[i];
                        string qty = row["pqty"].ToString();
                        // double.Parse needs a numeric, non-empty pqty in each row, or the call
                        // throws.
                        double currmodelqty = double.Parse(rows[i]["pqty"].ToString());
                        rows[i]["modelneedqty"] = -1 * modelqty * currmodelqty;
                    }
                }
                return detaildt;
            }
        }

        /// <summary>
        /// 编辑时设置查询参数
        /// </summary>
        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // B is the cMode that Initialize restores after its detail query.
            queryParams["cMode"] = "B";
        }

        /// <summary>
        /// 获取单据编号
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string GetBillNumber(int vchtype)
        {
            // The number is generated for the current logon date, with an empty third argument.
            return BillFunc.GetBillNumber(vchtype, CurrentUser.GetCurrentLogOnDate(), "");
        }

        /// <summary>
        /// 更新单据最大编号
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void IncVchNumber(int vchtype, string datetime)
        {
            // The bill counter advances only when both system conditions 13 and 72 are on;
            // otherwise the call does nothing.
            if (GlobalStaticParams.CheckSysCon(13) && GlobalStaticParams.CheckSysCon(72))
                BillFunc.SetBillNumber(vchtype, datetime);
        }

        /// <summary>
        /// 获取当前操作员的所属部门
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string GetCurrentUserDept()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // A department is returned only when it is the employee's department and appears
                // in GetUserDrights for the same user. If there is no such row, the scalar is null
                // and the method returns an empty string.
                string sql = @"Select d.typeId 
                            from DepartMent d inner JOIN Employee e On d.TypeId = IsNull(e.DepartMent, '') 
                            Where e.TypeId = @TypeId and 
                            exists(Select 1 From GetUserDrights(@TypeId) Where DtypeId = d.TypeId)";
                dbHelper.AddParameter("@TypeId", CurrentUser.GetCurrentUserId());

                object obj = dbHelper.ExecuteScalerSQL(sql);
                return obj == null ? "" : obj.ToString();
            }
        }

        /// <summary>
        /// 获取系统选项
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public double GetSysValue()
        {
            return Convert.ToDouble(CommonFunc.GetSysValue("allRate"));
        }

        /// <summary>
        /// 获取自定义项名称
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetUserDefine(string ptypeid)
        {
            return CommonFunc.GetUserDefined(ptypeid);
        }

        /// <summary>
        /// 获取当月业务日期
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string GetLogonDate()
        {
            return CurrentUser.GetCurrentLogOnDate();
        }

        /// <summary>
        /// 检测往来单位是否启用最后检验时间
        /// 如果启用，则检测品管逾期
        /// </summary>
        /// <param name="btypeId">往来单位Id</param>
        [WebMethod, NeedSyncProxy]
        public int IsBtypeNeedQMCheck(string btypeId)
        {
            return BillFunc.IsBtypeNeedQMCheck(btypeId);
        }
    }

    /// <summary>
    /// Main-grid source for database paging; DoQuery passes true to the procedure, where
    /// GetDetailGrid passes false.
    /// </summary>
    [Serializable]
    public class ModelOrderInfoDataSource : BaseReportPagerSource
    {
        public ModelOrderInfoDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // The stored queryParams is the same object Initialize changes later, not a copy.
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            return OperationReportProc.p_XIWA_ProdureOrderStock(dbHelper, (HashObject)this.queryParams, true);
        }
    }

    /// <summary>
    /// Server-paged counterpart of ModelOrderInfoDataSource; it runs the same procedure with the
    /// same arguments in DoExQuery.
    /// </summary>
    [Serializable]
    public class ModelOrderInfoDataSourceOther : BaseReportPagerSourceOther
    {
        public ModelOrderInfoDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            return OperationReportProc.p_XIWA_ProdureOrderStock(dbHelper, (HashObject)this.queryParams, true);
        }
    }
}
