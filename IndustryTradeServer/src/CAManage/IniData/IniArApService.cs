/*
 * Serves the opening receivables and payables report: cMode "S" selects payables and any other
 * value selects receivables. That choice drives both the page context (titles, labels, flags) and
 * the query parameters passed to the stored procedure. Grid requests build one of two data
 * sources, both running IniDataProc.P_XiWa_GetBTypeIni and appending difference columns; only the
 * paged one keeps a summary table. Web methods expose permission checks, a unit existence check,
 * an import call and one unit's opening figures.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.CAManage.IniData
{
    public class IniArApService : GatherReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Only the exact string "S" means payables; a missing or different cMode yields the
            // receivables title and flags.
            string cMode = queryParams.GetValue<string>("cMode");
            bool IsAP = cMode == "S";
            this.Context["IsAP"] = IsAP;
            this.Context["Title"] = IsAP ? "期初应付账款" : "期初应收账款";
            Context["CMSQ"] = CommonFunc.IsCMSQ();
            // CMAP needs both the CMSQ setting and payables mode; GMAP likewise needs IsGM and
            // payables, but the block below can still override it.
            Context["CMAP"] = CommonFunc.IsCMSQ() && IsAP;
            Context["GMAP"] = CommonFunc.IsGM() && IsAP;

            // The static field is written on every Initialize, so all instances of this service
            // see the value from the latest call.
            iscmsq = CommonFunc.IsCMSQ();
            if (iscmsq)
            {
                Context["YF"] = "期初应付金额";
                Context["YuF"] = "期初预付金额";
            }
            else
            {
                Context["YF"] = "期初应付货款";
                Context["YuF"] = "期初预付货款";
            }          

            // In payables mode exactly one of CMSQ or GMAP is forced true: CMSQ when iscmsq holds,
            // otherwise GMAP, even if IsGM returned false. For example, cMode "S" with both
            // settings off ends with CMSQ false and GMAP true.
            if (IsAP) 
            {
                if (iscmsq)
                {
                    Context["CMSQ"] = true;
                }
                else
                    Context["GMAP"] = true;
            }

            // IsIni is true only when the stored iniover value is exactly "0".
            Context["IsIni"] = CommonFunc.GetSysValue("iniover")=="0"?true:false;
        }

        protected override void SetQueryParams()
        {
 	        base.SetQueryParams();
            // The mode is worked out again from cMode rather than read back from Context; lMode
            // becomes 0 for payables and 1 for receivables, and TypeId is always the fixed value.
            bool IsAP = queryParams.GetValue<string>("cMode") == "S";
            queryParams["TypeId"] = "00000";
            queryParams["lMode"] = IsAP ? 0 : 1;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new IniArApSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new IniArApSourceOther(AppUtils.ConnectionString, queryParams);
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool GetFuncLimit(int funtcionNo)
        {
            return CommonFunc.GetLimit(funtcionNo);
        }
        /// <summary>
        /// 判断往来单位是否存在，不会检测交易单位，因为交易单位没有期初数据
        /// </summary>
        /// <param name="btypeid">往来单位编码</param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckBtypeExist(string btypeid)
        {
            return IniDataProc.CheckBtypeExist(btypeid);
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetDetailLimitString(int funtcionNo)
        {
            return CommonFunc.GetDetailLimitString(funtcionNo);
        }

        [WebMethod]
        public int ImportTotal(string cMode)
        {
            // cMode is passed straight to the procedure and its integer result is returned.
            return IniDataProc.P_XIWA_ImportTotal00(cMode);
        }

        [NeedSyncProxy]
        [WebMethod]
        public DataRow GetBtypeIniDataByTypeID(string btypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@BtypeID", btypeid);
                // exrp1 and exrp2 are the opening minus the pre-opening amounts for receivables
                // and payables. exrp3 picks the receivable difference for clients and the payable
                // one otherwise, and exrp5 adds the outsourced payable difference in the
                // non-client case. Only the first row matching the TypeID is returned.
                return dbHelper.ExecuteFirstRowSQL(@"SELECT TypeID as BCTypeID,UserCode as BCBUserCode, FullName as BCBFullName,
                                                TypeID as BVTypeID,UserCode as BVBUserCode, FullName as BVBFullName,
                                                ARTotal00,PreARTotal00, ARTotal00 - PreARTotal00 as exrp1,
		                                        APTotal00,PreAPTotal00,APTotal00 - PreAPTotal00 as exrp2,
		                                        (CASE WHEN isClient = 1 THEN ARTotal00 - PreARTotal00 ELSE APTotal00 - PreAPTotal00 END) as exrp3,
		                                        WeiWaiAPTotal00,WeiWaiPreAPTotal00,WeiWaiAPTotal00 - WeiWaiPreAPTotal00 as exrp4,
		                                        (CASE WHEN isClient = 1 THEN ARTotal00 - PreARTotal00 ELSE APTotal00 - PreAPTotal00 + WeiWaiAPTotal00 - WeiWaiPreAPTotal00 END) as exrp5
                                        FROM Btype
                                        WHERE TypeID = @BtypeID");
            }
        }

        /// <summary>
        /// Shared by every instance of the service; see Initialize.
        /// </summary>
        private static bool iscmsq = false;
    }

    /// <summary>
    /// 应收应付统计的数据源
    /// </summary>
    [Serializable]
    public class IniArApSource : BaseReportPagerSource
    {
        public IniArApSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dtResult = IniDataProc.P_XiWa_GetBTypeIni(dbHelper, queryParams);
            // A second result table, when present, is kept as the summary source.
            if (dtResult.Length > 1)
                doSumTable = dtResult[1];
            
            //设定列名
            dtResult[0].Columns.Add("exrp1");
            dtResult[0].Columns.Add("exrp2");
            dtResult[0].Columns.Add("exrp3");
            dtResult[0].Columns.Add("exrp4");
            dtResult[0].Columns.Add("exrp5");

            //年初数显示到界面  刷入差异
            for (int i = 0; i < dtResult[0].Rows.Count; i++)
            {
                IHashObject item = DbHelper.DataRowToObject(dtResult[0].Rows[i]);
                // Each row is read through an IHashObject for typed access; for example, artotal00
                // 500 and preartotal00 200 give exrp1 = 300. exrp3 repeats the payable difference
                // used for exrp2.
                dtResult[0].Rows[i]["exrp1"] = item.GetValue<double>("artotal00") - item.GetValue<double>("preartotal00");
                dtResult[0].Rows[i]["exrp2"] = item.GetValue<double>("aptotal00") - item.GetValue<double>("preaptotal00");
                dtResult[0].Rows[i]["exrp3"] = item.GetValue<double>("aptotal00") - item.GetValue<double>("preaptotal00");
            }
            return CommonFunc.SetDataTableNumberColumn(dtResult[0], "exrp1,exrp2,exrp3,exrp4,exrp5");
        }
    }

    [Serializable]
    public class IniArApSourceOther : BaseReportPagerSourceOther
    {
        public IniArApSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] dtResult = IniDataProc.P_XiWa_GetBTypeIni(dbHelper, queryParams);

            //设定列名
            dtResult[0].Columns.Add("exrp1");
            dtResult[0].Columns.Add("exrp2");
            dtResult[0].Columns.Add("exrp3");
            dtResult[0].Columns.Add("exrp4");
            dtResult[0].Columns.Add("exrp5");

            //年初数显示到界面  刷入差异
            for (int i = 0; i < dtResult[0].Rows.Count; i++)
            {
                IHashObject item = DbHelper.DataRowToObject(dtResult[0].Rows[i]);
                // Same difference computation as in IniArApSource; this source keeps no summary
                // table.
                dtResult[0].Rows[i]["exrp1"] = item.GetValue<double>("artotal00") - item.GetValue<double>("preartotal00");
                dtResult[0].Rows[i]["exrp2"] = item.GetValue<double>("aptotal00") - item.GetValue<double>("preaptotal00");
                dtResult[0].Rows[i]["exrp3"] = item.GetValue<double>("aptotal00") - item.GetValue<double>("preaptotal00");
            }
            return CommonFunc.SetDataTableNumberColumn(dtResult[0], "exrp1,exrp2,exrp3,exrp4,exrp5");
        }

        /// <summary>
        /// Totals are requested for the receivable and payable amounts and their differences; exrp3
        /// to exrp5 are not summed.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            items.Add("artotal00");
            items.Add("preartotal00");
            items.Add("exrp1");
            items.Add("aptotal00");
            items.Add("preaptotal00");
            items.Add("exrp2");
        }
    }
}
