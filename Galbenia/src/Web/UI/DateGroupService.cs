/*
 * Groups a column's dates into periods. DateGroupService reads the pager, column and handle from
 * the page parameters and takes the earliest and latest non-empty values in that pager's current
 * view. It chooses a granularity from the span in days and writes the range, granularity and
 * handle into Context. GroupDateDataPagerSource receives a range and granularity through its
 * constructor or SetQueryParams, and GetItemList turns them into named periods with start and end
 * dates. The period builders move queryParams.minDate forward as they go, and some also widen
 * maxDate, so the stored range changes with each call.
 */
namespace Galbenia.Web.UI
{
    using System;
    using Galbenia.Web.Ajax;
    using System.Collections;
    using Galbenia.Web.Script;
    using System.Data;

    public class DateGroupService:DbPageService
    {

        public override void Initialize()
        {
            base.Initialize();

            string pagerID = PageParams.GetValue<string>("pagerID");
            string datafield = PageParams.GetValue<string>("dataField");
            string handle = PageParams.GetValue<string>("handle");

            // The cast requires the pager's data source to be a DbPagerDataSourceBase;
            // DefaultView.ToTable copies the rows as that view presents them, so any filter or
            // sort on the view applies.
            var ds = (DbPagerDataSourceBase)GetPagerDataSource(pagerID);

            //拿到日期范围
            var dataTable = ds.QueryData.DefaultView.ToTable();

            ArrayList list = new ArrayList();
            foreach (DataRow row in dataTable.Rows)
            {
                // Null and empty cells are skipped, since DBNull's text is empty, so they never
                // decide the range.
                if (string.IsNullOrEmpty(row[datafield].ToString()))
                    continue;

                list.Add(row[datafield]);
            }
            // Sort uses the values' own comparison, so for a DateTime column the first and last
            // entries are the earliest and latest dates.
            list.Sort();
            if (list.Count == 0) throw new Exception("当前列时间列表为空，不能进行分组、分布或合并！");
            DateTime start = Convert.ToDateTime(list[0]);
            DateTime end = Convert.ToDateTime(list[list.Count - 1]);

            TimeSpan ts = end.Subtract(start);
            // The cast truncates: a span of 8 days and 10 hours is 8.4 days, counted as 8, which
            // GetQueryType maps to 1.
            int diffDays = (int)ts.TotalDays;
            
            int queryType = GetQueryType(diffDays);

            Context["mindate"] = start.ToString("yyyy-MM-dd");
            Context["maxdate"] = end.ToString("yyyy-MM-dd");
            Context["querytype"] = queryType;
            Context["handle"] = handle;
        }

        /// <summary>
        /// Maps the span to the granularity numbers GetItemList understands: 0 up to 7 days, 1 for
        /// 8 to 30, 2 for 31 to 90, 3 for 91 to 365, and 4 beyond; for example 30 gives 1 and 31
        /// gives 2.
        /// </summary>
        private int GetQueryType(int diffDays)
        {
            //1周到一月；2一月到三个月；3三月到一年；4一年以上
            if (diffDays <= 30 && diffDays > 7) return 1;
            else if (diffDays <= 90 && diffDays > 30) return 2;
            else if (diffDays <= 365 && diffDays > 90) return 3;
            else if (diffDays > 365) return 4;
            return 0;
        }
       

    }

    [Serializable]
    public class GroupDateQueryParams
    {
        public DateTime minDate;
        public DateTime maxDate;
        public int queryType;
    }

    [Serializable]
    public class GroupDateDataPagerSource:PagerDataSource<GroupDateQueryParams>,IPagerDataSourceGetQueryParams
    {
         

        public GroupDateDataPagerSource(DateTime minDate,DateTime maxDate,int queryType)
	    {
            this.queryParams.minDate = minDate;
            this.queryParams.maxDate = maxDate;
            this.queryParams.queryType = queryType;
	    }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            base.AddSummaryItems(items);
        }

        public override int GetItemCount()
        {
            return 1;
        }

        /// <summary>
        /// Granularity 0 to 4 selects days, weeks, months, quarters or years; any other value
        /// yields null.
        /// </summary>
        public override object GetItemList(int first, int count)
        {
            if (queryParams.queryType == 0)
                return GetDays();
            else if (queryParams.queryType == 1)
                return GetWeeks();
            else if (queryParams.queryType == 2)
                return GetMonths();
            else if (queryParams.queryType == 3)
                return GetQuarters();
            else if (queryParams.queryType == 4)
                return GetYears();
            return null;
        }
        #region "更新要查询的起始日期和截正日期
        /// <summary>
        /// One item per calendar day from minDate to maxDate inclusive, named by its position, with
        /// start and end both that day; since minDate ends past maxDate, a second call returns an
        /// empty list.
        /// </summary>
        private IHashObjectList GetDays()
        {
            IHashObjectList list = new HashObjectList();
            int num = 0;
            
            while (queryParams.minDate <= queryParams.maxDate)
            {
                num++;
                IHashObject item = new HashObject();
                item.Add("name", "第" + num.ToString() + "天");
                item.Add("startdate", queryParams.minDate);
                item.Add("enddate", queryParams.minDate);
                queryParams.minDate = queryParams.minDate.AddDays(1);
                
                list.Add(item);
            }

            return list;
        }

        private IHashObjectList GetWeeks()
        {
            IHashObjectList list = new HashObjectList();
            int num = 0;
            // Moves back to the Monday of that week. A Sunday (DayOfWeek 0) moves back six days,
            // so that day falls in the first week.
            queryParams.minDate = queryParams.minDate.AddDays(-1 * (((int)queryParams.minDate.DayOfWeek + 6) % 7));

            // The test includes maxDate, so when the last Monday equals maxDate that week is added.
            while (queryParams.minDate <= queryParams.maxDate)
            {
                // A range from a Wednesday to the following Tuesday yields two Monday-to-Sunday
                // weeks, the second ending after maxDate.
                num++;
               
                IHashObject item = new HashObject();
                item.Add("name", "第" + num.ToString() + "周");
                item.Add("startdate", queryParams.minDate);
                queryParams.minDate = queryParams.minDate.AddDays(6);
                item.Add("enddate", queryParams.minDate);
                queryParams.minDate = queryParams.minDate.AddDays(1);
                list.Add(item);
            }
            return list;
        }

        private IHashObjectList GetMonths()
        {
            IHashObjectList list = new HashObjectList();
            int num = 0;
            // minDate is snapped to the first of its month, and maxDate is pushed one month later
            // so that the strict < test still reaches maxDate's month.
            queryParams.minDate = Convert.ToDateTime(queryParams.minDate.Year.ToString()+"-"+queryParams.minDate.Month.ToString("00")+"-01");
            queryParams.maxDate = queryParams.maxDate.AddMonths(1);
            string name;
            IHashObject item;
            while (queryParams.minDate < queryParams.maxDate)
            {
                num++;
                name = queryParams.minDate.ToString("yyyy年MM月");
                item = new HashObject();
                item.Add("name", name);
                item.Add("startdate", queryParams.minDate);
                // Adding a month and stepping back a day gives the month's last day, whatever its
                // length, such as the 30th for a 30-day month.
                queryParams.minDate = queryParams.minDate.AddMonths(1).AddDays(-1);
                item.Add("enddate", queryParams.minDate);
                queryParams.minDate = queryParams.minDate.AddDays(1);
                list.Add(item);
            }
            return list;
        }

        private IHashObjectList GetQuarters()
        {
            IHashObjectList list = new HashObjectList();
            // Zero-based quarter of the month: month 5 gives (5 - 1) / 3 = 1, so minDate snaps to
            // the first of month 4; maxDate becomes the first day of the quarter after its own.
            int num = (queryParams.minDate.Month-1)/3;
            int maxQuarter = (queryParams.maxDate.Month-1) / 3;
            queryParams.minDate = Convert.ToDateTime(queryParams.minDate.Year.ToString() + "-"+((num * 3) +1).ToString("00")+"-01");
            queryParams.maxDate = Convert.ToDateTime(queryParams.maxDate.Year.ToString() + "-"+((maxQuarter * 3) +1).ToString("00")+"-01").AddMonths(3);
            string name;
            
            IHashObject item;
            while (queryParams.minDate < queryParams.maxDate)
            {
                num++;
                // num is incremented before naming, so the first quarter is named num + 1; after
                // quarter 4 the value 5 becomes 5 / 4 = 1, starting the next year's numbering.
                if (num > 4)
                    num /= 4;
                name = queryParams.minDate.ToString("yyyy年")+"第" + num.ToString() + "季度";
                item = new HashObject();
                item.Add("name", name);
                item.Add("startdate", queryParams.minDate);
                queryParams.minDate = queryParams.minDate.AddMonths(3).AddDays(-1);
                item.Add("enddate", queryParams.minDate);
                queryParams.minDate = queryParams.minDate.AddDays(1);

                list.Add(item);
            }
            return list;
        }

        private IHashObjectList GetYears()
        {
            IHashObjectList list = new HashObjectList();
            // The range widens to whole years, from the first of January of minDate's year up to
            // the first of January after maxDate's year, giving one item per year that ends on the
            // thirty-first of December.
            queryParams.minDate = Convert.ToDateTime(queryParams.minDate.Year.ToString()+"-01-01");
            queryParams.maxDate = Convert.ToDateTime(queryParams.maxDate.Year.ToString() + "-01-01").AddYears(1);
            string name;
            IHashObject item;
            while (queryParams.minDate < queryParams.maxDate)
            {
                name = queryParams.minDate.ToString("yyyy年");
                item = new HashObject();
                item.Add("name", name);
                item.Add("startdate", queryParams.minDate);
                queryParams.minDate = queryParams.minDate.AddYears(1).AddDays(-1);
                item.Add("enddate", queryParams.minDate);
                queryParams.minDate = queryParams.minDate.AddDays(1);
                list.Add(item);
            }
            return list;
        }
        #endregion
        object IPagerDataSourceGetQueryParams.GetQueryParams()
        {
            return null;
        }

        public override void SetQueryParams(IHashObject queryParams)
        {
            // The (int) cast unboxes, so queryType must arrive as a boxed int, and a long or
            // string throws InvalidCastException; the dates go through Convert.ToDateTime and may
            // be strings.
            this.queryParams.queryType = (int)queryParams["queryType"];
            this.queryParams.minDate = Convert.ToDateTime(queryParams["minDate"]);
            this.queryParams.maxDate = Convert.ToDateTime(queryParams["maxDate"]);
        }
    }
}
