/*
 * Employee pay detail report. On initialization the service publishes formatted period labels and
 * the GZDetainZero setting through Context. It also supplies GZEmployeePayDetailPageDataSource as
 * the grid source, which runs P_XIWA_GetEmployePayDetail for one employee and a period range.
 * Salary item definitions are exposed directly for the client's columns.
 */
using System;
using System.Data;
using CommonServer.Report;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using IndustryTradeServer.WAManage.BusinessManage;

namespace IndustryTradeServer.WAManage.Report
{
    public class GZEmployePayDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            this.UseDoublePage = false;
            base.Initialize();
            string year = CommonFunc.GetSysValue("CurrentYear");
            // PeriodBegin and PeriodEnd are integer periods from the page parameters, turned into
            // display text by FormatSimplePeriod.
            Context["szDateBegin"] = MonthCommon.FormatSimplePeriod(PageParams.GetValue<int>("PeriodBegin"));
            Context["szDateEnd"] = MonthCommon.FormatSimplePeriod(PageParams.GetValue<int>("PeriodEnd"));
            Context["DetainType"] = CommonFunc.GetSysValue("GZDetainZero");
        }

        [WebMethod]
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GZEmployeePayDetailPageDataSource(AppUtils.ConnectionString, queryParams);
           
        }

        /// <summary>
        /// 取表头
        /// </summary>
        /// <returns></returns>
        private IHashObject GetGZTotal()
        {
            // Builds column expressions from the salary item list by row index. Type "I" items
            // join YF and type "D" items join YK, each as "+SalaryItem{i}". If there is no item of
            // one type, Substring(1) on the empty string throws.
            DataTable dt = GZDbHelp.GetSalaryItemList();   //表格

            IHashObject param = new HashObject();
            string sumYF = "";
            string sumYK = "";

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];   //行
                string type = row["type"].ToString();//取列
                if (type == "I")
                    sumYF = sumYF + "+SalaryItem" + i.ToString(); 
                if (type == "D")
                    sumYK += "+SalaryItem" + i.ToString(); 
            }

            sumYF = sumYF.Substring(1); 
            sumYK = sumYK.Substring(1); 

            param["YF"] = sumYF;
            param["YK"] = sumYK;

            //实发
            sumYK = sumYK.Replace("+", "-");
            // Turning each "+" in YK into "-" and joining with "-" subtracts every deduction. With
            // the example above, SF becomes "SalaryItem0+SalaryItem2-SalaryItem1".
            param["SF"] = sumYF + "-" + sumYK;  

            param["HS"] = param.GetValue<string>("SF") + "SalaryItem1";  

            return param;
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetSalaryItemList()
        {
            return GZDbHelp.GetSalaryItemList();
        }

    }

    [Serializable()]
    public class GZEmployeePayDetailPageDataSource : BaseReportPagerSource
    {
        public GZEmployeePayDetailPageDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
            
        {
           
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            dbHelper.AddParameter("@ETypeID", queryParams.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@PeriodBegin", queryParams.GetValue<int>("PeriodBegin"));
            dbHelper.AddParameter("@PeriodEnd", queryParams.GetValue<int>("PeriodEnd"));
            DataTable[] dts = dbHelper.ExecuteProcedureEx("P_XIWA_GetEmployePayDetail");
            // When the procedure returns a second result set, it becomes doSumTable as the totals.
            // The first set is always the report body.
            if(dts.Length > 1) doSumTable = dts[1];
            return dts[0];//取得表体数据
        }

        /// <summary>
        /// Adds four float total columns to the given table and returns that same table instance.
        /// </summary>
        private DataTable GetGZTotal(DataTable dt)
        {
            dt.Columns.Add("YFTotal", typeof(float));
            dt.Columns.Add("YKTotal", typeof(float));
            dt.Columns.Add("SFTotal", typeof(float));
            dt.Columns.Add("HSTotal", typeof(float));
            return dt;
        }
    }
}
