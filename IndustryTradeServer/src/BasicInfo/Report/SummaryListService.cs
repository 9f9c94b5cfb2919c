/*
 * Serves the common-abstract list page. Initialize builds a filter from page parameters and puts
 * two things into Context: a pager source and an initial list. The list gets a leading "all" row.
 * Both paths end in GetData.QueryBaseData, which picks a cMode and calls P_BS_CW_GetAbstract. The
 * filter HashObject is shared, so keys written later, and those written by QueryBaseData, are seen
 * by every holder of it.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using System.Data;
using ServerCommonLibrary.Proc;
using CommonServer.Report;

namespace IndustryTradeServer.BasicInfo.Report
{
    public class SummaryListService : PageService
    {
        public override void Initialize()
        {
            HashObject filter = new HashObject();
            filter["BaseMode"] = PageParams.GetValue<string>("BaseMode");
            filter["ParTypeId"] = 0;
            filter["TypeId"] = 0;
            filter["Abstract"] = PageParams.GetValue<string>("filterStr"); 
            base.Initialize();
            Context["baseInfoCaption"] = "常用摘要";
            // The pager source stores this same filter object, so the cMode "A" written on the
            // next line is also present when the pager runs its query.
            Context["dataSource"] = new SummaryPagerSource(AppUtils.ConnectionString, filter);
            filter["cMode"] = "A";
            Context["ListSource"] = GetList(filter);
            // The limit check GetLimit(1026) applies only when BaseMode is JTC. Every other mode
            // gets IsLimit true.
            if (filter.GetValue<string>("BaseMode","") == "JTC")
                Context["IsLimit"] = CommonFunc.GetLimit(1026);
            else
                Context["IsLimit"] = true;
        }

        [WebMethod]
        public DataTable GetList(HashObject pa)
        {
            GetData QueryData = new GetData();
            DataTable dt = QueryData.QueryBaseData(pa);

            // A synthetic first row is inserted at index 0 with id 0, the "all abstracts" label,
            // parent 0 and two empty fields. It is filled by position, so the result must have at
            // least five columns in that order.
            DataRow dr = dt.NewRow();
            dr[0] = 0;
            dr[1] = "《所有摘要》";
            dr[2] = 0;
            dr[3] = "";
            dr[4] = "";
            dt.Rows.InsertAt(dr, 0);

            return dt;
        }

        [WebMethod]
        public bool Delete(string cmode, int id,int parid)
        {
            // Delete succeeds when the procedure returns zero or more.
            return BaseInfoProc.P_CW_DelAbstractItem(id, parid, cmode) >= 0;
        }
    }

    [Serializable]
    public class SummaryPagerSource : BaseDbReportPagerSource
    {
        public SummaryPagerSource(string dbConnection, HashObject queryParams)
            : base(dbConnection, queryParams)
        {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// The dbHelper passed in is not used. The query runs through BaseInfoProc with the stored
        /// parameters.
        /// </summary>
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            GetData QueryData = new GetData();
            return QueryData.QueryBaseData(this.queryParams);
        }
    }

    public class GetData
    {
        /// <summary>
        /// A cMode supplied by the caller is used as-is in a single call. Without one, a non-empty
        /// Abstract first tries mode Q and falls back to mode B only if Q returns no rows. An empty
        /// Abstract goes straight to mode B. For example, with Abstract "ab" and no Q match, there
        /// are two calls and cMode ends as "B". The chosen cMode is written into the caller's hash,
        /// so a later call with the same object skips this choice.
        /// </summary>
        public  DataTable QueryBaseData(IHashObject queryParams)
        {
            //如果没有传入参数cMode且查询条件Abstract的值不为空，则先给参数cMode赋值'Q'，否则赋值'B'
            DataTable dt;
            if (queryParams.GetValue<string>("cMode", string.Empty) == string.Empty)
            {
                if (queryParams.GetValue<string>("Abstract") != string.Empty)
                {
                    queryParams["cMode"] = "Q";
                    //先检查quick有没有
                    dt = BaseInfoProc.P_BS_CW_GetAbstract(queryParams);
                    if (dt.Rows.Count == 0)
                    {
                        //如果从quick那里查出了数据，那么就不应该再往下查了，不然会把摘要里不faquick的但是匹配查询条件的数据查出来
                        queryParams["cMode"] = "B";
                        dt = BaseInfoProc.P_BS_CW_GetAbstract(queryParams);
                    }

                }
                else
                {
                    queryParams["cMode"] = "B";
                    dt = BaseInfoProc.P_BS_CW_GetAbstract(queryParams);
                }
            }
            else
                dt = BaseInfoProc.P_BS_CW_GetAbstract(queryParams);
            return dt;
        }
    }
}
