/*
 * Runs a detail-ledger query form. It sets up the account-range selectors, the period and date
 * pickers and a foreign-currency list. It then moves query settings between the form and saved
 * account-book conditions kept under keys condition01 to condition21. GetAccountBookConditions
 * writes the form into a condition object and SetValue reads one back using the same key layout,
 * so the two must change together. Before a query, CheckQueryConditions checks the ranges and
 * account rights. GetQueryConditions then turns form values into server parameters, resolving the
 * current period, period dates, currency id and account sort ids through the service proxy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IndustryTradeClient.FAManage.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.FAManage.Report.Proxy;

namespace IndustryTradeClient.FAManage.Report
{
    public class DetailCountQueryAction : AccountQueryBaseAction<DetailCountQueryForm, DetailCountQueryServiceProxy>
    {
        /// <summary>
        /// Read once in Initialize from the is_SummFlat page parameter and sent unchanged as
        /// is_SummFlat with every query. When the parameter is absent it defaults to a string of
        /// thirty '1' characters.
        /// </summary>
        private string summFlat; 
        #region 初始化执行过程

        public override void Initialize()
        {
            // ModuleName is assigned before base.Initialize runs, so any base setup that reads it
            // already sees "MXZ".
            ModuleName = "MXZ";
            base.Initialize();
            // The begin and end account selectors get identical selector parameters, so both ends
            // of the range are picked from the same kind of list.
            Form.atypeBegin.SelectorPageParams["AddType"] = true;
            Form.atypeBegin.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.First, BaseSelectOption.End };
            Form.atypeEnd.SelectorPageParams["AddType"] = true;
            Form.atypeEnd.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.First, BaseSelectOption.End };
            summFlat = PageParams.GetValue<string>("is_SummFlat",new string('1',30));
            // These defaults are what DoDateQueryCheck(false) copies back into the date editors
            // whenever date mode is entered.
            Form.beginDayEdit.DefaultValue = ServerContext["StartDate"];
            Form.endDayEdit.DefaultValue = ServerContext["EndDate"];
            Form.atypeBegin.SelectorPageParams["ShowUsercode"] = true;
            Form.atypeEnd.SelectorPageParams["ShowUsercode"] = true;
            getCurrency();
        }

        /// <summary>
        /// Rebuilds the currency dropdown: the "全部" entry with value 0 comes first, then one entry
        /// per CheckWaiBiName item from ServerContext. Each entry uses foreignid (default 0) and
        /// name. When CheckSysCon(88) is false the list is disabled but still filled.
        /// </summary>
        private void getCurrency()
        {
            if (!GlobalStaticParams.CheckSysCon(88))
            {
                Form.CheckWaiBiName.Items.Clear();
                Form.CheckWaiBiName.IsEnabled = false;
            }
            else
            {
                Form.CheckWaiBiName.IsEnabled = true;
                Form.CheckWaiBiName.Items.Clear();
            }
            IList currencys = ServerContext["CheckWaiBiName"] as IList; 
            Form.CheckWaiBiName.Items.Add(new ListItem() { Value = 0, Text = "全部" });
            foreach (IHashObject item in currencys)
            {
                Form.CheckWaiBiName.Items.Add(new ListItem() { Value = item.GetValue<int>("foreignid",0), Text = item.GetValue<string>("name","全部") });
            }
            // Every form starts on the value-0 entry, whose text GetQueryConditions maps to
            // IShowType 0.
            Form.CheckWaiBiName.SelectedIndex = 0;
            
        }
        public DetailCountQueryAction(DetailCountQueryForm form)
            : base(form)
        {
        }

        public DetailCountQueryAction()
        {
        }

        protected override DetailCountQueryForm CreateForm()
        {
            return GamlReader.LoadForm<DetailCountQueryForm>("FAManage/Report/DetailCountQuery.gaml");
        }
        #endregion


        #region 组装明细账的查询参数

        protected override void CheckConditions()
        {
            base.CheckConditions();
            // Only the begin account is required here; an empty end account is allowed and changes
            // how GetQueryConditions converts the range.
            UIUtils.CheckError(Form.atypeBegin.Text == string.Empty, "请你先输入正确的会计科目的编号。");
            
        }
        protected override void BindAccountBookConditions()
        {
            base.BindAccountBookConditions();
            // Save and Delete are enabled only when the selected book node carries data. With no
            // data the form resets to period mode, empty accounts, cleared check boxes and
            // currency 0.
            object selItem = Form.accountBook.SelectedNode.Data;
            Form.btnSave.IsEnabled = selItem != null;
            Form.btnDelete.IsEnabled = Form.btnSave.IsEnabled;
            if (selItem == null)
            {
                Form.atypeBegin.Value = "";
                Form.atypeEnd.Value = "";
                Form.Period.Value = 1;
                DoDateQueryCheck(true);
                Form.isAccounte.IsChecked = false;
                Form.isNoDataShow.IsChecked = false;
                Form.isMerge.IsChecked = false;
                Form.CheckWaiBiName.Value = 0;
            }
            else
                SetValue((IHashObject)selItem);
        }

        /// <summary>
        /// 设置明细账查询参数
        /// </summary>
        /// <param name="hs"></param>
        private void SetValue(IHashObject hs)
        {
            // A check box is ticked only when its stored condition equals "1"; any other value,
            // null included, leaves it unticked.
            Form.isAccounte.IsChecked = hs.GetValue<string>("condition04") == "1";
            Form.isNoDataShow.IsChecked = hs.GetValue<string>("condition09") == "1";
            Form.isMerge.IsChecked = hs.GetValue<string>("condition10") == "1";
            Form.DataSource = hs;
            Form.atypeBegin.Value = hs.GetValue<string>("condition05");
            Form.atypeBegin.Text = hs.GetValue<string>("condition06");
            Form.atypeEnd.Value = hs.GetValue<string>("condition07");
            Form.atypeEnd.Text = hs.GetValue<string>("condition08");
            // condition21 is applied only when present. If the dropdown still has no value
            // afterwards, it falls back to value 0 and the first entry.
            if (hs.GetValue<string>("condition21") != null)
                Form.CheckWaiBiName.Value = hs.GetValue<string>("condition21");
            if (Form.CheckWaiBiName.Value == null)
            {
                Form.CheckWaiBiName.Value = 0;
                Form.CheckWaiBiName.SelectedIndex = 0;
            }
            // When CheckSysCon(88) is false, any saved currency is overridden with 0 and the list
            // is locked.
            if (!GlobalStaticParams.CheckSysCon(88))
            {
                Form.CheckWaiBiName.SelectedIndex = 0;
                Form.CheckWaiBiName.Value = 0;
                Form.CheckWaiBiName.IsEnabled = false;

            }
            Form.beginPeriodEdit.DefaultSelIndex0 = true;
            Form.endPeriodEdit.DefaultSelIndex0 = true;
            // condition01 "1" means condition02 and condition03 hold periods; otherwise they are
            // read as dates. DoDateQueryCheck runs first because it resets the editors, and the
            // saved values are then written over those resets.
            if (hs.GetValue<string>("condition01") == "1")
            {

                DoDateQueryCheck(true);
                Form.beginPeriodEdit.Value = hs.GetValue<string>("condition02");
                Form.endPeriodEdit.Value = hs.GetValue<string>("condition03");

            }
            else
            {
                DoDateQueryCheck(false);
                Form.beginDayEdit.Value = hs.GetValue<DateTime>("condition02");
                Form.endDayEdit.Value = hs.GetValue<DateTime>("condition03");

            }
        }

        /// <summary>
        /// 期间与日期的切换
        /// </summary>
        /// <param name="sender">事件来源</param>
        /// <param name="e">切换参数</param>
        internal void DoDateQuery(object sender, EventArgs e)
        {
            // A Period value of "1" selects period mode; any other value selects date mode.
            DoDateQueryCheck(Form.Period.Value.ToString() == "1");

        }

        /// <summary>
        /// 期间与日期的切换
        /// </summary>
        /// <param name="byPeriod">是否按期间查询</param>
        private void DoDateQueryCheck(bool byPeriod)
        {
            Form.BeginPeriod.IsVisible = byPeriod;
            Form.EndPeriod.IsVisible = byPeriod;
            Form.BeginDay.IsVisible = !byPeriod;
            Form.EndDay.IsVisible = !byPeriod;
            // Switching mode resets the shown pair. Period editors go to index 0, which the query
            // code reads as the current period. Date editors go back to the defaults set in
            // Initialize.
            if (byPeriod)
            {
                Form.beginPeriodEdit.SelectedIndex = 0;
                Form.endPeriodEdit.SelectedIndex = 0;
            }
            else
            {
                Form.beginDayEdit.Value = Form.beginDayEdit.DefaultValue;
                Form.endDayEdit.Value =Form.endDayEdit.DefaultValue;
            }

        }

        protected override void GetAccountBookConditions(IHashObject condition)
        {
            base.GetAccountBookConditions(condition);
            // Dates are saved as DateToStr strings and check boxes as 1 or 0.
            bool byPeriod = Form.Period.Value.ToString() == "1";
            condition["condition01"] = Form.Period.Value.ToString();
            condition["condition02"] = byPeriod ? Form.beginPeriodEdit.Value.ToString() : DateUtils.DateToStr((DateTime)Form.beginDayEdit.Value);
            condition["condition03"] = byPeriod ? Form.endPeriodEdit.Value.ToString() : DateUtils.DateToStr((DateTime)Form.endDayEdit.Value);
            condition["condition04"] = Form.isAccounte.IsChecked ? 1 : 0;
            // Account text is saved only alongside a selected value; with no value both keys get
            // an empty string.
            condition["condition05"] = Form.atypeBegin.Value == null ? string.Empty : Form.atypeBegin.Value;
            condition["condition06"] = Form.atypeBegin.Value == null ? string.Empty : Form.atypeBegin.Text;
            condition["condition07"] = Form.atypeEnd.Value == null ? string.Empty : Form.atypeEnd.Value;
            condition["condition08"] = Form.atypeEnd.Value == null ? string.Empty : Form.atypeEnd.Text;
            condition["condition09"] = Form.isNoDataShow.IsChecked ? 1 : 0;
            condition["condition10"] = Form.isMerge.IsChecked ? 1 : 0;
            condition["condition21"] = Form.CheckWaiBiName.Value.ToString();
        }
        #endregion

        #region 组装明细账的查询参数

        protected override void CheckQueryConditions()
        {
            base.CheckQueryConditions();
            if (Form.Period.Value.ToString() == "1")
            {
                //按期间查询。
                int curperiod = Service.GetPeriod();
                // Index 0 of a period editor stands for the current period from Service.GetPeriod.
                // For example, with current period 5, begin at index 0 and end value 3, 5 > 3
                // raises the error.
                int beginPeriod = Form.beginPeriodEdit.SelectedIndex == 0 ? curperiod : AppUtils.ToInt32(Form.beginPeriodEdit.Value);
                int endPeriod = Form.endPeriodEdit.SelectedIndex == 0 ? curperiod : AppUtils.ToInt32(Form.endPeriodEdit.Value);
                UIUtils.CheckError(beginPeriod > endPeriod, "查询凭证的开始期间不能比结束期间大。");
            }
            else//按日期区间查询，需要检查开始日期有没有比结束日期大的情况
            {
                // Dates are compared as their DateToStr strings, not as DateTime values.
                string beginDayEdit = DateUtils.DateToStr(Form.beginDayEdit.Date);
                string endDayEdit = DateUtils.DateToStr(Form.endDayEdit.Date);
                UIUtils.CheckError(beginDayEdit.CompareTo(endDayEdit) > 0, "查询凭证的开始日期不能比结束日期大。");
            }
            //会计科目是否有权限。
            UIUtils.CheckError(!Service.ATypeHasRights(Convert.ToString(Form.atypeBegin.Value)), "开始科目没有权限，请重新选择。");
            // Both ends are checked with the service; an unset end value reaches ATypeHasRights as
            // the string produced by Convert.ToString.
            UIUtils.CheckError(!Service.ATypeHasRights(Convert.ToString(Form.atypeEnd.Value)), "结束科目没有权限，请重新选择。");
        }

        protected override void GetQueryConditions(IHashObject param)
        {
            base.GetQueryConditions(param);
            //是否按凭证汇总显示。
            param["is_SummFlat"] = summFlat;

            // The condition, editor and account keys read below come from param after the base
            // call; they are copied under the parameter names the server query uses.
            param["isAccounte"] = param["condition04"];
            //是否显示无发生科目
            param["lFs"] = param["condition09"];
            param["isMerge"] = param["condition10"];
            IHashObject sp;
            IList retLst;
            // With no begin account, the service's GetFirstAtype is called with fixed mode, parent
            // and filter values, and the first row's typeid is used. If no rows return, atypeBegin
            // stays empty.
            if (param.GetValue<string>("atypeBegin") == string.Empty)
            {
                //如果开始科目为空的，则赋当前科目表中的第一个非汇总科目。
                sp = new HashObject();
                sp.Add("prm_Mode", 0);
                sp.Add("prm_Parid", "00001");
                sp.Add("prm_FiltStr", "%");
                retLst = Service.GetFirstAtype(sp);
                if (retLst.Count >= 1)
                    param["atypeBegin"] = (retLst[0] as IHashObject).GetValue<string>("typeid");
            }
            bool byPeriod = Form.Period.Value.ToString() == "1";
            #region 处理日期的小组件
            // Both periods start as the current period. In period mode an editor at index 0 keeps
            // that value and writes it back to its param key. For example, current 4, begin at
            // index 0 and end 6 give beginPeriod 4, endPeriod 6 and beginPeriodEdit 4.
            int beginPeriod = Service.GetPeriod();
            int endPeriod = beginPeriod;
            if (byPeriod)
            {
                bool beginPeriodByPeriod = Form.beginPeriodEdit.SelectedIndex == 0;
                bool endPeriodByPeriod = Form.endPeriodEdit.SelectedIndex == 0;

                beginPeriod = (beginPeriodByPeriod ? beginPeriod : param.GetValue<int>("beginPeriodEdit"));
                endPeriod = (endPeriodByPeriod ? endPeriod : param.GetValue<int>("endPeriodEdit"));

                if (beginPeriodByPeriod)
                    param["beginPeriodEdit"] = beginPeriod;
                if (endPeriodByPeriod)
                    param["endPeriodEdit"] = endPeriod;
            }

            param["beginPeriod"] = beginPeriod;
            param["endPeriod"] = endPeriod;
            // Period mode asks the service for the period start and end dates. Date mode passes
            // the editor strings through, while beginPeriod and endPeriod stay at the current
            // period.
            param["beginDate"] = (byPeriod) ? Service.GetPeriodStartDate(beginPeriod) : param.GetValue<string>("beginDayEdit");
            param["endDate"] = (byPeriod) ? Service.GetPeriodEndDate(endPeriod) : param.GetValue<string>("endDayEdit");
            #endregion

            // The currency id is looked up by display text. "全部" gives IShowType 0, and any other
            // currency gives 2.
            param["ForeignId"] = Service.getCurrencyId(Form.CheckWaiBiName.Text.ToString());
            if (Form.CheckWaiBiName.Text.ToString() == "全部")
                param["IShowType"] = 0;
            else
                param["IShowType"] = 2;

            // DateType is 2 for period mode and 0 for date mode.
            if (Form.Period.Value.ToString() == "1")
            {
                param["DateType"] = 2;
            }
            else
            {
                param["DateType"] = 0;
            } 
            //转换科目ID
            if (!string.IsNullOrEmpty(param.GetValue<string>("atypeEnd")))
            {                
                // Only when an end account is given are both codes swapped for the sort ids
                // returned by GetAtypeSortId; otherwise atypeBegin keeps its typeid.
                IHashObject atypeBeginAndEnd = Service.GetAtypeSortId(param.GetValue<string>("atypeBegin"), param.GetValue<string>("atypeEnd"));
                param["atypeBegin"] = atypeBeginAndEnd.GetValue<string>("AtypeBeginId");
                param["atypeEnd"] = atypeBeginAndEnd.GetValue<string>("AtypeEndId");
            }
        }
        #endregion
    }

    /// <summary>
    /// Holds four string fields, each initialised to an empty string rather than null.
    /// </summary>
    public class AtypeRecInfo
    {
        public string TypeId = "";
        public string UserCode = "";
        public string FullName = "";
        public string Direction = "";
    }
}
