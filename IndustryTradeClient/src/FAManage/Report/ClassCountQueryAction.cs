/*
 * Drives a report query form: it loads the form layout, sets up the start and end subject
 * selectors, and fills a currency dropdown from server context. It moves form values to and from
 * saved condition sets keyed condition01 to condition21. Selecting a saved account book entry
 * fills the form through SetValue, and saving writes the same keys back through
 * GetAccountBookConditions. Before a query runs, CheckQueryConditions validates the level and
 * period ranges and subject rights. GetQueryConditions then resolves period index 0 to the
 * service's current period and sets page parameters for the date range, grid type and display
 * flags.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeClient.FAManage.Report;
using IndustryTradeServer.FAManage.Report.Proxy;

using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.Common.Proxy;
namespace IndustryTradeClient.FAManage.Report
{
	public class ClassCountQueryAction : AccountQueryBaseAction<ClassCountQueryForm, ClassCountQueryServiceProxy>
	{
		public ClassCountQueryAction(ClassCountQueryForm form)
			: base(form)
		{
        
		}


        public ClassCountQueryAction()
		{
           
		}

		protected override ClassCountQueryForm CreateForm()
		{
			return GamlReader.LoadForm<ClassCountQueryForm>("FAManage/Report/ClassCountQuery.gaml");
		}

		public override void Initialize()
		{
            
			// ModuleName is assigned before base.Initialize() so that the base initialization
			// already sees it.
			this.ModuleName = "ZFLZ";
			base.Initialize();
			// Both the begin and end selectors get the same parameters, so the two subject pickers
			// offer identical choices and show only the user code.
			this.Form.atypeBegin.SelectorPageParams["AddType"] = true;
			this.Form.atypeBegin.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.MiDetDetail, BaseSelectOption.EntryLevel };
			this.Form.atypeEnd.SelectorPageParams["AddType"] = true;
			this.Form.atypeEnd.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.MiDetDetail, BaseSelectOption.EntryLevel };
			this.Form.atypeBegin.SelectorPageParams["OnlyShowUsercode"] = true;
			this.Form.atypeEnd.SelectorPageParams["OnlyShowUsercode"] = true;
            // Runs after base.Initialize() because it reads ServerContext and the form's currency
            // dropdown.
            getCurrency();
		}

        private void getCurrency()
        {
            // Both branches clear the items, so repeated calls never accumulate duplicate entries.
            // When system option 88 is off, the dropdown stays disabled and effectively fixed on
            // the first entry.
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
            // Each entry is a hash object read by its "foreignid" and "name" keys.
            System.Collections.IList currencys = ServerContext["CheckWaiBiName"] as System.Collections.IList;
            // The "全部" entry with value 0 is always added first, so index 0 and value 0 both
            // select it. GetQueryConditions compares the displayed text against this same string
            // to choose GridType.
            Form.CheckWaiBiName.Items.Add(new ListItem() { Value = 0, Text = "全部" });
            foreach (Carpa.Collections.IHashObject currency in currencys)
            {
                // A missing foreignid falls back to 0 and a missing name to "全部". Such an entry
                // looks like the first entry, and GetQueryConditions would treat it as GridType 0.
                Form.CheckWaiBiName.Items.Add(new ListItem() { Value = currency.GetValue<int>("foreignid", 0), Text = currency.GetValue<string>("name", "全部") });
            }
            Form.CheckWaiBiName.SelectedIndex = 0;
        }

		protected override void BindAccountBookConditions()
		{
			base.BindAccountBookConditions();

            // A null Data means no saved scheme is selected. Save and delete are then disabled,
            // and the form is reset to defaults.
            object data = this.Form.accountBook.SelectedNode.Data;

                this.Form.btnSave.IsEnabled = data != null;
                this.Form.btnDelete.IsEnabled = this.Form.btnSave.IsEnabled;
            if (data == null)
                {
                this.Form.atypeBegin.Value = "";
                this.Form.atypeEnd.Value = "";
                this.Form.chkShowAtype.IsChecked = false;
                this.Form.cmbBeginLevel.SelectedIndex = 0;
                // The end level defaults to the last item, so the default range covers every
                // level.
                this.Form.cmbEndLevel.SelectedIndex = this.Form.cmbEndLevel.ItemCount - 1;
                SetLevelIsEnable();
                this.Form.cmbBeginPeriod.SelectedIndex = 0;
                this.Form.cmbEndPeriod.SelectedIndex = 0;
                this.Form.rblShowGroup.Value = 0;
                this.Form.chkShowControl.IsChecked = false;
                this.Form.chkNoData.IsChecked = false;
                this.Form.chkAccount.IsChecked = false;
                this.Form.CheckWaiBiName.Value = 0;
            }
				
			else
            {
                SetValue((IHashObject)data);
            }
        }

        private void SetValue(IHashObject hs)
        {
            this.Form.atypeBegin.Value = hs.GetValue<string>("condition01", string.Empty);
            this.Form.atypeBegin.Text = hs.GetValue<string>("condition02", string.Empty);
            this.Form.atypeEnd.Value = hs.GetValue<string>("condition03", string.Empty);
            this.Form.atypeEnd.Text = hs.GetValue<string>("condition04", string.Empty);
            // condition05 is written as 1 or 0, and the string comparison against "0" reads it
            // back as a checkbox state.
            this.Form.chkShowAtype.IsChecked = hs.GetValue<string>("condition05") != "0";
            // With all subject levels shown, the stored values "1" and "10" are not restored. The
            // level combos are cleared and later disabled by SetLevelIsEnable.
            this.Form.cmbBeginLevel.Value = this.Form.chkShowAtype.IsChecked ? string.Empty : hs.GetValue<string>("condition06");
            this.Form.cmbEndLevel.Value = this.Form.chkShowAtype.IsChecked ? string.Empty : hs.GetValue<string>("condition07");
            this.Form.rblShowGroup.Value = hs.GetValue<string>("condition08");
            this.Form.chkShowControl.IsChecked = hs.GetValue<string>("condition10") != "0";
            this.Form.cmbBeginPeriod.DefaultSelIndex0 = true;
            this.Form.cmbEndPeriod.DefaultSelIndex0 = true;
            this.Form.cmbBeginPeriod.Value = hs.GetValue<string>("condition11");
            this.Form.cmbEndPeriod.Value = hs.GetValue<string>("condition12");
            this.Form.chkNoData.IsChecked = hs.GetValue<string>("condition13") != "0";
            // The "0" default means a scheme without condition20 loads with the box unchecked.
            this.Form.chkAccount.IsChecked = hs.GetValue<string>("condition20", "0") == "1";
            if (hs.GetValue<string>("condition21") != null)
                this.Form.CheckWaiBiName.Value = hs.GetValue<string>("condition21");
            // If the saved currency value could not be applied, the form falls back to the "全部"
            // entry.
            if (this.Form.CheckWaiBiName.Value == null)
            {
                this.Form.CheckWaiBiName.Value = 0;
                this.Form.CheckWaiBiName.SelectedIndex = 0;
            }
            // System option 88 overrides any saved currency and forces the first entry.
            if (!GlobalStaticParams.CheckSysCon(88))
            {
                this.Form.CheckWaiBiName.SelectedIndex = 0;
                this.Form.CheckWaiBiName.Value = 0;
                this.Form.CheckWaiBiName.IsEnabled = false;
            }
            // Called last, after chkShowAtype has been restored, so the level combos' enabled
            // state matches it.
            SetLevelIsEnable();
        }
		/// <summary>
		/// The keys written here must match those read in SetValue. condition09 is always stored as
		/// "0".
		/// </summary>
		protected override void GetAccountBookConditions(IHashObject condition)
		{
			base.GetAccountBookConditions(condition);
			condition["condition01"] = this.Form.atypeBegin.Value;
			condition["condition02"] = this.Form.atypeBegin.Text;
			condition["condition03"] = this.Form.atypeEnd.Value;
			condition["condition04"] = this.Form.atypeEnd.Text;
			condition["condition05"] = this.Form.chkShowAtype.IsChecked ? 1 : 0;
			condition["condition06"] = this.Form.chkShowAtype.IsChecked ? "1" : this.Form.cmbBeginLevel.Value.ToString();
			condition["condition07"] = this.Form.chkShowAtype.IsChecked ? "10" : this.Form.cmbEndLevel.Value.ToString();
			condition["condition08"] = this.Form.rblShowGroup.Value.ToString();
			condition["condition09"] = "0";
			condition["condition10"] = this.Form.chkShowControl.IsChecked ? 1 : 0;
			// Periods are stored as the raw combo values, not resolved through GetPeriod as in
			// GetQueryConditions.
			condition["condition11"] = this.Form.cmbBeginPeriod.Value.ToString();
			condition["condition12"] = this.Form.cmbEndPeriod.Value.ToString();
			condition["condition13"] = this.Form.chkNoData.IsChecked ? 1 : 0;
			condition["condition20"] = this.Form.chkAccount.IsChecked ? 1 : 0;
            condition["condition21"] = this.Form.CheckWaiBiName.Value.ToString();
        }

		protected override void CheckQueryConditions()
		{
			base.CheckQueryConditions();

			// Example: with the box unchecked, a begin level of 3 and an end level of 2 give 3 > 2
			// and raise the error. With the box checked, the range is fixed at 1..10 and always
			// passes.
			int beginLevel = this.Form.chkShowAtype.IsChecked ? 1 : AppUtils.ToInt32(this.Form.cmbBeginLevel.Value);
			int endLevel = this.Form.chkShowAtype.IsChecked ? 10 : AppUtils.ToInt32(this.Form.cmbEndLevel.Value);
			UIUtils.CheckError(beginLevel > endLevel, "您选择的科目开始级次不能大于结束级次。");
			UIUtils.CheckError(!this.Service.ATypeHasRights(this.Form.atypeBegin.Value.ToString()), "开始科目没有权限，请重新选择。");
			UIUtils.CheckError(!this.Service.ATypeHasRights(this.Form.atypeEnd.Value.ToString()), "结束科目没有权限，请重新选择。");
			int curTerm = this.Service.GetPeriod();
			// Index 0 stands for the current period. Example: the current period is 5, begin is at
			// index 0 and end is value 3, so 5 > 3 and the error is raised.
			int beginTerm = this.Form.cmbBeginPeriod.SelectedIndex == 0 ? curTerm : AppUtils.ToInt32(this.Form.cmbBeginPeriod.Value);
			int endTerm = this.Form.cmbEndPeriod.SelectedIndex == 0 ? curTerm : AppUtils.ToInt32(this.Form.cmbEndPeriod.Value);
			UIUtils.CheckError(beginTerm > endTerm, "您选择的开始会计期间不能大于结束会计期间。");
		}

		/// <summary>
		/// Mirrors GetAccountBookConditions, except condition11 and condition12 hold resolved
		/// period numbers rather than raw combo values.
		/// </summary>
		protected override void GetQueryConditions(IHashObject param)
		{
			base.GetQueryConditions(param);
			param["condition01"] = this.Form.atypeBegin.Value;
			param["condition02"] = this.Form.atypeBegin.Text;
			param["condition03"] = this.Form.atypeEnd.Value;
			param["condition04"] = this.Form.atypeEnd.Text;
			param["condition05"] = this.Form.chkShowAtype.IsChecked ? 1 : 0;
			param["condition06"] = this.Form.chkShowAtype.IsChecked ? "1" : this.Form.cmbBeginLevel.Value.ToString();
			param["condition07"] = this.Form.chkShowAtype.IsChecked ? "10" : this.Form.cmbEndLevel.Value.ToString();
			param["condition08"] = this.Form.rblShowGroup.Value.ToString();
			param["condition09"] = "0";
			param["condition10"] = this.Form.chkShowControl.IsChecked ? 1 : 0;

			int curTerm = this.Service.GetPeriod();
			param["condition11"] = this.Form.cmbBeginPeriod.SelectedIndex == 0 ? curTerm : AppUtils.ToInt32(this.Form.cmbBeginPeriod.Value);
			param["condition12"] = this.Form.cmbEndPeriod.SelectedIndex == 0 ? curTerm : AppUtils.ToInt32(this.Form.cmbEndPeriod.Value);
			param["condition13"] = this.Form.chkNoData.IsChecked ? 1 : 0;
			param["condition20"] = this.Form.chkAccount.IsChecked ? 1 : 0;
            param["condition21"] = this.Form.CheckWaiBiName.Value.ToString();
            // The dates come from the resolved numbers just written, so index 0 yields the current
            // period's start and end dates.
            PageParams["beginDate"] = Service.GetPeriodStartDate(param.GetValue<int>("condition11"));
			PageParams["endDate"] = Service.GetPeriodEndDate(param.GetValue<int>("condition12"));
            // GridType 0 is chosen for the "全部" entry and 1 for any specific currency.
            if (Form.CheckWaiBiName.Text.ToString() == "全部")
            {
                PageParams["GridType"] = 0;
            }
            else
            {
                PageParams["GridType"] = 1;
            }
            // These repeat condition10 and condition13 as page parameters.
            PageParams["NoFs"] = Form.chkShowControl.IsChecked ? 1 : 0;
            PageParams["Nodata"] = Form.chkNoData.IsChecked ? 1 : 0;
		}

		internal void chkShowAtype_Change(object sender, System.EventArgs e)
		{
			this.SetLevelIsEnable();
			// SetLevelIsEnable runs first so that the enabled state follows the new checkbox
			// value. When the box is unchecked, the combos are reset to fixed indices 0 and 8;
			// when it is checked, their selections are kept.
			this.Form.cmbBeginLevel.SelectedIndex = this.Form.chkShowAtype.IsChecked ? this.Form.cmbBeginLevel.SelectedIndex : 0;
			this.Form.cmbEndLevel.SelectedIndex = this.Form.chkShowAtype.IsChecked ? this.Form.cmbEndLevel.SelectedIndex : 8;
		}
		private void SetLevelIsEnable()
		{
			this.Form.cmbBeginLevel.IsEnabled = !this.Form.chkShowAtype.IsChecked;
			this.Form.cmbEndLevel.IsEnabled = !this.Form.chkShowAtype.IsChecked;
		}
	}
}
