/*
 * Builds the announcement query form. Condition sets are appended to returnCondition in a fixed
 * order: a column combo, a post-type combo, a title text box, the publisher set from the base
 * class with a new caption, the base begin and end dates, and a page-size combo. Each combo's
 * typeid is the preselected value taken from queryParams, and defaults are written back into
 * queryParams when a value is empty or not positive. The column list is fetched from the
 * announcement type service with a synchronous call.
 */
using System.Collections;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using System.ServiceModel;
using Carpa.Net;
using Carpa.Collections;
using ClientCommonLibrary;



using IndustryTradeServer.WorkTable.BusinessManage.Announcement.Proxy;
using Galbenia.Windows.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using System.Windows;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.WorkTable.Common
{
    public class QueryCondition : CommonClient.Common.ReportQueryCondition
    {
        public QueryCondition()
        {
        }

        public QueryCondition(TBasicParams queryParams)
            : base(queryParams)
        {

        }

        /// <summary>
        /// 公告查询条件
        /// </summary>
        /// <returns></returns>
        public Condition AnnouncementQueryCondition()
        {
            // baseConditionSet is an inherited field reused for every entry. A new instance is
            // created each time, so sets already added are not changed.
            baseConditionSet = new ConditionSet();
            baseConditionSet.paramName = ParamsName.ReportSet1;
            baseConditionSet.baseType = BasicType.ComboBox1;
            baseConditionSet.caption = "栏目";
            baseConditionSet.labelAlignLength = 4;
            AnnouncementTypeServiceProxy annTypeService = new AnnouncementTypeServiceProxy();
            // Each returned row adds its id as the value and its typename as the text, after the
            // leading all-columns entry with value 0.
            IList myList = annTypeService.GetAnnouncementTypeList(false);
            baseConditionSet.dropListData.Add(new DropDataList("0", "所有栏目"));
            // LMode selects the starting column, and 0 matches the all-columns entry.
            baseConditionSet.typeid = queryParams.LMode.ToString();
            foreach (IHashObject hm in myList)
                baseConditionSet.dropListData.Add(new DropDataList(hm["id"].ToString(), hm["typename"].ToString()));
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.paramName = ParamsName.ReportSet0;
            baseConditionSet.baseType = BasicType.ComboBox1;
            baseConditionSet.caption = "帖子类型";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.dropListData.Add(new DropDataList("-1", "所有"));
            baseConditionSet.dropListData.Add(new DropDataList("0", "普通"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "置顶"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "精华"));
            // An empty CMode becomes -1 so the combo starts on the all entry; the default is
            // stored back into queryParams.
            if (string.IsNullOrEmpty(queryParams.CMode)) queryParams.CMode = "-1";
            baseConditionSet.typeid = queryParams.CMode;
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "标题";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.baseType = BasicType.TextBox2;
            baseConditionSet.text = queryParams.Summary;
            baseConditionSet.paramName = ParamsName.ReportSet24;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The publisher condition reuses the base class's operator set and changes only its
            // caption.
            baseConditionSet = base.optypeConditionSet();
            baseConditionSet.caption = "发  布  人";
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(base.beginDateConditionSet());

            returnCondition.conditionSetType.Add(base.endDateConditionSet());

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "页大小";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.paramName = ParamsName.ReportSet33;
            baseConditionSet.baseType = BasicType.ComboBox1;
            baseConditionSet.dropListData.Add(new DropDataList("5", "5"));
            baseConditionSet.dropListData.Add(new DropDataList("10", "10"));
            baseConditionSet.dropListData.Add(new DropDataList("15", "15"));
            baseConditionSet.dropListData.Add(new DropDataList("20", "20"));
            baseConditionSet.dropListData.Add(new DropDataList("50", "50"));
            // A Custom1 of zero or less becomes 10; for example, 0 becomes 10 and 20 stays 20. A
            // positive value not in the list, such as 30, is kept unchanged as the typeid.
            if (!(queryParams.Custom1 > 0)) queryParams.Custom1 = 10;
            baseConditionSet.typeid = queryParams.Custom1.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;
        }
    }
}
