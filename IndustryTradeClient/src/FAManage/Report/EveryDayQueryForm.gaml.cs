/*
 * Drives a daily query form over one accounting subject, with either a period range or a date
 * range and an optional currency filter. Initialize configures the subject selector, the default
 * day range and the currency list. Saved condition sets in the account book round-trip through
 * SetConditions, which writes keys condition01–08 and condition21, and SetValue, which reads them
 * back into the controls. Before a query runs, GetQueryConditions adds the resolved period and
 * date range, the currency id and a show type. The check methods reject an empty or unauthorised
 * subject and a reversed range. Throughout, a Period value of "1" means period mode and anything
 * else means day mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using IndustryTradeServer.FAManage.Report.Proxy;

namespace IndustryTradeClient.FAManage.Report
{
    public class EveryDayQueryAction : Common.AccountQueryBaseAction<EveryDayQueryForm, EveryDayQueryServiceProxy>
    {
        public override void Initialize()
        {
            this.ModuleName = "E";
            base.Initialize();
            Form.atype.SelectorPageParams["ShowUsercode"] = true;
            Form.atype.SelectorPageParams["AddType"] = true;
            Form.atype.SelectorPageParams["SelectOption"] = new List<ClientCommonLibrary.Common.BaseSelectOption> { ClientCommonLibrary.Common.BaseSelectOption.Account };
            // These server dates become the day edits' DefaultValue, which both DoDateQueryCheck
            // and the reset path restore.
            Form.beginDayEdit.DefaultValue = ServerContext["StartDate"];
            Form.endDayEdit.DefaultValue = ServerContext["EndDate"];

            this.getCurrency();
        }

        /// <summary>
        /// Fills the currency combo with a first entry of value 0 (the "all" text), then one entry
        /// per row of ServerContext["CheckWaiBiName"], using foreignid (default 0) and name. When
        /// check 88 fails, the combo is still filled but disabled. Index 0 is selected at the end.
        /// </summary>
        private void getCurrency()
        {
            if (!ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon(88))
            {
                Form.CheckWaiBiName.Items.Clear();
                Form.CheckWaiBiName.IsEnabled = false;
            }
            else
            {
                Form.CheckWaiBiName.IsEnabled = true;
                Form.CheckWaiBiName.Items.Clear();

            }
            int i = 1;
            IList list = ServerContext["CheckWaiBiName"] as IList;

            Form.CheckWaiBiName.Items.Add(new ListItem { Value = 0, Text = "全部" });
            foreach (IHashObject row in list)
            {
                Form.CheckWaiBiName.Items.Add(new ListItem { Value = row.GetValue("foreignid", 0), Text = row.GetValue("name", "全部") });
                i++;
            }
            Form.CheckWaiBiName.SelectedIndex = 0;
        }

        protected override void BindAccountBookConditions()
        {
            base.BindAccountBookConditions();
            // Null data means no saved condition set is selected, so save and delete are disabled
            // and the controls are reset to defaults.
            object selectNode = Form.accountBook.SelectedNode.Data;
            Form.btnSave.IsEnabled = (selectNode != null);
            Form.btnDelete.IsEnabled = (selectNode != null);

            if (selectNode == null)
            {
                this.Form.Period.Value = 1;
                this.DoDateQueryCheck(true);
                Form.beginPeriodEdit.SelectedIndex = 0;
                Form.endPeriodEdit.SelectedIndex = 0;

                this.Form.beginDayEdit.Value = Form.beginDayEdit.DefaultValue;
                this.Form.endDayEdit.Value = Form.endDayEdit.DefaultValue;
                this.Form.atype.Value = string.Empty;
                this.Form.atype.Text = string.Empty;
                this.Form.btnExpanded.Value = 0;
                this.Form.btnShowAType.Value = 0;
                this.Form.chkAccounte.IsChecked = false;
                this.Form.CheckWaiBiName.Value = 0;
                

            }
            else this.SetValue(selectNode as IHashObject);
        }

        /// <summary>
        /// Restores controls from a saved set, with condition01 defaulting to 1 (period mode).
        /// condition02/03 are read as period strings in period mode and as DateTime values in day
        /// mode, mirroring how SetConditions wrote them.
        /// </summary>
        private void SetValue(IHashObject hs)
        {
            this.Form.Period.Value = hs.GetValue<int>("condition01", 1);
            bool byPeriod = this.Form.Period.Value.ToString() == "1";
            // This must run before the stored range is applied, because it resets the visible
            // range edits to their defaults.
            this.DoDateQueryCheck(byPeriod);

            Form.beginPeriodEdit.DefaultSelIndex0 = true;
            Form.endPeriodEdit.DefaultSelIndex0 = true;

            if (byPeriod)
            {
                Form.beginPeriodEdit.Value = hs.GetValue<string>("condition02");
                Form.endPeriodEdit.Value = hs.GetValue<string>("condition03");
            }
            else
            {
                Form.beginDayEdit.Value = hs.GetValue<DateTime>("condition02");
                Form.endDayEdit.Value = hs.GetValue<DateTime>("condition03");
            }
            this.Form.atype.Value = hs.GetValue<string>("condition04", string.Empty);
            this.Form.atype.Text = hs.GetValue<string>("condition05", string.Empty);
            this.Form.btnExpanded.Value = hs.GetValue<string>("condition06", "0");
            this.Form.btnShowAType.Value = hs.GetValue<string>("condition07", "0");
            this.Form.chkAccounte.IsChecked = hs.GetValue<string>("condition08", "0") == "1";

            // condition21 holds the currency. If Value is still null afterwards, it falls back to
            // the "all" entry (value 0, index 0).
            if (hs.GetValue<string>("condition21") != null)
                this.Form.CheckWaiBiName.Value = hs.GetValue<string>("condition21");
            if (this.Form.CheckWaiBiName.Value == null)
            {
                this.Form.CheckWaiBiName.Value = 0;
                this.Form.CheckWaiBiName.SelectedIndex = 0;
                
            }

            // When check 88 fails, the currency is forced to "all" and locked, whatever the saved
            // set held.
            if (!ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon(88))
            {
                this.Form.CheckWaiBiName.SelectedIndex = 0;
                this.Form.CheckWaiBiName.Value=0;
                this.Form.CheckWaiBiName.IsEnabled = false;
            }
        }

        internal void DoDateQuery(object sender, EventArgs e)
        {
            this.DoDateQueryCheck(this.Form.Period.Value.ToString() == "1");
        }

        /// <summary>
        /// Shows the period pair in period mode and the day pair otherwise. It also resets the
        /// shown pair to index 0 or DefaultValue, so switching mode discards earlier entries.
        /// </summary>
        private void DoDateQueryCheck(bool byPeriod)
        {
            this.Form.beginPeriodEdit.IsVisible = byPeriod;
            this.Form.endPeriodEdit.IsVisible = byPeriod;

            this.Form.beginDayEdit.IsVisible = !byPeriod;
            this.Form.endDayEdit.IsVisible = !byPeriod;

            if (byPeriod)
            {
                Form.beginPeriodEdit.SelectedIndex = 0;
                Form.endPeriodEdit.SelectedIndex = 0;
            }
            else
            {
                Form.beginDayEdit.Value = Form.beginDayEdit.DefaultValue;
                Form.endDayEdit.Value = Form.endDayEdit.DefaultValue;
            }
        }

        /// <summary>
        /// Writes the keys that SetValue reads. For example, in day mode condition01 is the non-"1"
        /// Period value, and condition02/03 are the two dates formatted by DateToStr. Day mode
        /// needs both day edits to hold a DateTime for the casts.
        /// </summary>
        private void SetConditions(IHashObject param)
        {
            param["condition01"] = this.Form.Period.Value.ToString();
            bool byPeriod = this.Form.Period.Value.ToString() == "1";
            param["condition02"] = byPeriod ? this.Form.beginPeriodEdit.Value.ToString()
                : Carpa.Common.DateUtils.DateToStr((DateTime)this.Form.beginDayEdit.Value);
            param["condition03"] = byPeriod ? this.Form.endPeriodEdit.Value.ToString()
                : Carpa.Common.DateUtils.DateToStr((DateTime)this.Form.endDayEdit.Value);

            param["condition04"] = this.Form.atype.Value != null ? this.Form.atype.Value.ToString() : string.Empty;
            param["condition05"] = this.Form.atype.Text;
            param["condition06"] = this.Form.btnExpanded.Value.ToString();
            param["condition07"] = this.Form.btnShowAType.Value.ToString();
            param["condition08"] = this.Form.chkAccounte.IsChecked ? "1" : "0";
            param["condition21"] = this.Form.CheckWaiBiName.Value.ToString();
            param["IsCheckBase"] = 1;


            // DateType goes to the action's PageParams, not to param: 2 in period mode, 0 in day
            // mode.
            if (this.Form.Period.Value.ToString() == "1")
            {
                PageParams["DateType"] = 2;
            }
            else
            {
                PageParams["DateType"] = 0;
            }
        }

        protected override void GetAccountBookConditions(IHashObject condition)
        {
            base.GetAccountBookConditions(condition);
            this.SetConditions(condition);
        }

        /// <summary>
        /// The subject text must be non-empty, and the service must grant rights on the subject's
        /// Value.
        /// </summary>
        protected override void CheckConditions()
        {
            base.CheckConditions();
            UIUtils.CheckError(string.IsNullOrEmpty(Form.atype.Text), "会计科目不能为空，请选择会计科目。");
            UIUtils.CheckError(!Service.ATypeHasRights(Form.atype.Value.ToString()), "会计科目没有权限，请重新选择。");
        }

        /// <summary>
        /// Reads beginPeriodEdit, endPeriodEdit, beginDayEdit and endDayEdit from param as left
        /// after the base call and SetConditions.
        /// </summary>
        protected override void GetQueryConditions(IHashObject param)
        {
            base.GetQueryConditions(param);
            SetConditions(param);

            // 日期条件
            bool byPeriod = Form.Period.Value.ToString() == "1";
            // Both ends start at the service's current period; a period edit left at index 0 keeps
            // that value.
            int beginPeriod = Service.GetPeriod();
            int endPeriod = beginPeriod;

            if (byPeriod)
            {
                // Example: the current period is 5, begin is at index 0 and end holds 7. This
                // gives beginPeriod 5 and endPeriod 7, and param["beginPeriodEdit"] is overwritten
                // with 5.
                bool isBeginDefault = Form.beginPeriodEdit.SelectedIndex == 0;
                bool isEndDefault = Form.endPeriodEdit.SelectedIndex == 0;
                beginPeriod = isBeginDefault ? beginPeriod : param.GetValue<int>("beginPeriodEdit");
                endPeriod = isEndDefault ? endPeriod : param.GetValue<int>("endPeriodEdit");

                if (isBeginDefault) param["beginPeriodEdit"] = beginPeriod;
                if (isEndDefault) param["endPeriodEdit"] = endPeriod;
            }
            param["beginPeriod"] = beginPeriod;
            param["endPeriod"] = endPeriod;
            // In period mode the dates are the start of the begin period and the end of the end
            // period; in day mode they are the day edit strings.
            param["beginDate"] = byPeriod ? Service.GetPeriodStartDate(beginPeriod) : param.GetValue<string>("beginDayEdit");
            param["endDate"] = byPeriod ? Service.GetPeriodEndDate(endPeriod) : param.GetValue<string>("endDayEdit");
            // The currency id is looked up from the combo's display text, not from its Value.
            param["ForeignId"] = base.Service.getCurrencyId(Form.CheckWaiBiName.Text.ToString());

            // ShowType is 0 when the "all" entry is selected and 1 for a specific currency.
            if (Form.CheckWaiBiName.Text.ToString() == "全部")
            {
                param["ShowType"] = 0;
            }
            else
            {
                param["ShowType"] = 1;
            }
        }

        protected override void CheckQueryConditions()
        {
            base.CheckQueryConditions();
            UIUtils.CheckError(string.IsNullOrEmpty(Form.atype.Text), "会计科目不能为空，请选择会计科目。");
            UIUtils.CheckError(!Service.ATypeHasRights(Form.atype.Value.ToString()), "会计科目没有权限，请重新选择。");

            #region 检查日期的合法性
            // Index 0 counts as the current period here too, matching GetQueryConditions, so begin
            // and end are compared on the values the query will use.
            if (Form.Period.Value.ToString() == "1")
            {
                int currPeriod = Service.GetPeriod();
                int begin = Form.beginPeriodEdit.SelectedIndex == 0 ? currPeriod : ClientCommonLibrary.Common.AppUtils.ToInt32(Form.beginPeriodEdit.Value);
                int end = Form.endPeriodEdit.SelectedIndex == 0 ? currPeriod : ClientCommonLibrary.Common.AppUtils.ToInt32(Form.endPeriodEdit.Value);
                UIUtils.CheckError(begin > end, "查询凭证的开始期间不能比结束期间大。");
            }
            else
            {
                // The dates are compared as the strings DateToStr produces, so the order follows
                // string comparison of that format.
                string s1 = Carpa.Common.DateUtils.DateToStr(Form.beginDayEdit.Date);
                string s2 = Carpa.Common.DateUtils.DateToStr(Form.endDayEdit.Date);
                UIUtils.CheckError(s1.CompareTo(s2) > 0, "查询凭证的开始日期不能比结束日期大。");
            }
            #endregion
        }
        public EveryDayQueryAction(EveryDayQueryForm form) : base(form) { }

        public EveryDayQueryAction() : base() { }
        protected override EveryDayQueryForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<EveryDayQueryForm>("FAManage/Report/EveryDayQuery.gaml");
        }
    }
}
