/*
 * Builds the chart page's context from a distribution query pager that the page already holds. It
 * reads grid settings and field lists from the page parameters and picks the pager by chart type.
 * It then copies the pager's query result without the rows FilterSumRow drops and puts a chart
 * data source and a ring-chart flag into Context. FilterSumRow overwrites the pager view's
 * RowFilter, so Initialize restores the saved filter right after each copy.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.UI;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

namespace Galbenia.Web.UI
{
    public class DistributingChartService : DbPageService
    {
        /// <summary>
        /// Holds the pager view's RowFilter from FilterSumRow until Initialize writes it back; it
        /// is only meaningful within one Initialize call.
        /// </summary>
        private string rowFilter = "";
        public override void Initialize()
        {
            base.Initialize();

            //加载指定数据源以获取数据
            //获取参数
            string pagerID = this.PageParams.GetValue<string>("pagerID");
            IHashObject gridInfo = this.PageParams.GetValue<HashObject>("gridInfo");
            IList distList = this.PageParams.GetValue<IList>("distList");
            IList hidedFields = this.PageParams.GetValue<IList>("hidedFields");
            IList customerHidedFields = this.PageParams.GetValue<IList>("customerHidedFields", new List<string>());
            IHashObject scale = this.PageParams.GetValue<HashObject>("numberDecimalScale");
            string df = this.PageParams.GetValue<string>("dateField");
            int chartType = this.PageParams.GetValue<int>("chartType");
            this.Context["dists"] = distList.Count;
            IHashObject numberFields = (IHashObject)gridInfo["numberFields"];
            object[] summaryFields = (object[])gridInfo["summaryFields"];
            this.Context["numberCount"] = numberFields.Count;
            
            //加载数据源.该数据源是公共组件中心的数据源.该数量已经进行了数据源的排序.余下的工作是取出指定的列进行排序
            DataTable dt =null;
            // Chart type 0 expects a DistributingQueryPager and any other value a
            // DateDistributingQueryPager; the cast throws if the pager registered under pagerID is
            // of the other kind.
            if (chartType == 0)
            {
                DistributingQueryPager p = (DistributingQueryPager)this.GetPagerDataSource(pagerID);
                // The pager's own summary field list replaces the one sent in gridInfo before the
                // chart data source reads gridInfo.
                gridInfo["summaryFields"] = p.BaseSummaryFields;
                dt = FilterSumRow(p.QueryData.DefaultView);
                p.QueryData.DefaultView.RowFilter = rowFilter;
            }
            else
            {
                DateDistributingQueryPager p = (DateDistributingQueryPager)this.GetPagerDataSource(pagerID);
                gridInfo["summaryFields"] = p.BaseSummaryFields;
                dt = FilterSumRow(p.QueryData.DefaultView);
                p.QueryData.DefaultView.RowFilter = rowFilter;
            }
            //判断是否存在环形图
            this.Context["ExistsCircus"] = ExistsCircus(chartType, numberFields, summaryFields, distList,dt);
            this.Context["chart"] = new MyChartDataSource(dt, gridInfo, scale, distList, chartType,hidedFields,customerHidedFields);
        }

        /// <summary>
        /// Returns 1 unless more than one summary field is also a number field, or there are more
        /// than 100 distribution items. For example, summary fields a and b that are both in
        /// numberFields give i = 2 and return 0.
        /// </summary>
        private int ExistsCircus(int chartType,  IHashObject numberFields, object[] summaryFields, IList DistList,DataTable dt)
        {
            int i=0;
            foreach (object o in summaryFields)
            {
                if (numberFields.ContainsKey(o.ToString()))
                    i++;
            }
            if (i > 1) return 0; //如果超过1个字段的话,则不支持
            if (DistList.Count > 100) return 0;//环绕图大于100个限制
            object[] arr = (object[])DistList;
            return 1; //按面积
        }

        /// <summary>
        /// Copies the view into a new table, keeping only rows with an even SortNo when that column
        /// exists; without it the copy follows the view's current filter. dv.RowFilter is left
        /// changed for the caller to restore.
        /// </summary>
        private DataTable FilterSumRow(DataView dv)
        {
            rowFilter = dv.RowFilter;
            if (dv.Table.Columns.Contains("SortNo"))
            {
                dv.RowFilter = " SortNo%2=0";
            }
            return dv.ToTable();
        }
    }
}
