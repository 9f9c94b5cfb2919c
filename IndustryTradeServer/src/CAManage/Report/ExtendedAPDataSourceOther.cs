/*
 * Server-paged report source for the extended payables total query. The constructor keeps the
 * query parameters. DoExQuery runs the procedure with them and returns its first result table.
 * AddSummaryItems registers the three amount columns whose totals the report footer shows. The
 * dbHelper comes from the base pager, which calls DoExQuery.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using CommonServer.Report;
using ServerCommonLibrary.Proc;
using System.Data;

namespace IndustryTradeServer.CAManage.Report
{
    [Serializable]
    public class ExtendedAPDataSourceOther : BaseReportPagerSourceOther
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="value">数据库连接字符串</param>
        /// <param name="queryParams">存储过程<b>p_XIWA_ExtendedAPTotalQuery</b>对应的参数集</param>
        public ExtendedAPDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// 覆盖父类的数据集，完成对存储过程<b>p_XIWA_ExtendedAPTotalQuery</b>的调用
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <returns>返回由执行存储过程返回的结果集</returns>
        protected override DataTable DoExQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // Only dataTables[0] is used. Any further tables the procedure returns are dropped.
            DataTable[] dataTables = OperationReportProc.p_XIWA_ExtendedAPTotalQuery(dbHelper, (HashObject)this.queryParams);
            string cMode = this.queryParams.GetValue<string>("cMode");
            return dataTables[0];
        }

        /// <summary>
        /// 清空各行的职员、部门、自定义项、单号及日期字段
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private DataTable GroupAddItem(DataTable[] dt)
        {
            for (int i = 0; i < dt[0].Rows.Count; i++)
            {
                dt[0].Rows[i]["etypeid"] = "";
                dt[0].Rows[i]["dtypeid"] = "";
                dt[0].Rows[i]["userdefined01"] = "";
                dt[0].Rows[i]["userdefined02"] = "";
                dt[0].Rows[i]["userdefined03"] = "";
                dt[0].Rows[i]["number"] = "";
                dt[0].Rows[i]["gatheringdate"] = "";
                dt[0].Rows[i]["date"] = "";
            }

            return dt[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Items are registered by name only, with no value argument, in the order total,
            // gatheringtotal, artotal.
            items.Add("total");
            items.Add("gatheringtotal");
            items.Add("artotal");
        }
    }
}
