/*
 * Drives the query-condition dialog of the subject summary report, moving values between
 * PageParams and the form in both directions. Initialize sets up the subject selectors and the
 * currency list, then queues InitForm on the dispatcher; InitForm restores earlier choices from
 * PageParams and uses GetDateRange to load the selected period's bounds into gathercond. The event
 * handlers keep dependent controls consistent, and period index 0, the fiscal-year entry, always
 * forces date-range mode. DobtnOKClick writes the form back under the same keys InitForm reads and
 * closes the dialog with DoOk. The date handlers check typed dates against the bounds held in
 * gathercond.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Galbenia.Windows.Controls;
using IndustryTradeServer.FAManage.Report.Proxy;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using CommonClient.Selector;
using ClientCommonLibrary;

namespace IndustryTradeClient.FAManage.Report
{
    /// <summary>
    /// 科目汇总表查询条件
    /// </summary>
    public class SubjectGatherCondAction : PageAction<SubjectGatherCondForm, SubjectGatherCondServiceProxy>
    {
        /// <summary>
        /// Holds the start and end dates last fetched by GetDateRange; the date checks and date
        /// resets read it, so it must be refreshed whenever the period changes, as
        /// OnddpPeriodChange does.
        /// </summary>
        GatherCond gathercond = new GatherCond();

        public override void Initialize()
        {
            base.Initialize();

            // One list instance is shared by both subject selectors and limits selection to end
            // nodes.
            List<BaseSelectOption> selectOption = new List<BaseSelectOption> { BaseSelectOption.EndNode };
            Form.edtDebitSubject.SelectorPageParams["OnlyShowUsercode"] = true;
            Form.edtDebitSubject.SelectorPageParams["AddType"] = true;
            Form.edtDebitSubject.SelectorPageParams["SelectOption"] = selectOption;
            Form.edtLendSubject.SelectorPageParams["OnlyShowUsercode"] = true;
            Form.edtLendSubject.SelectorPageParams["AddType"] = true;
            Form.edtLendSubject.SelectorPageParams["SelectOption"] = selectOption;

            // Runs synchronously before InitForm is queued, so the currency items already exist
            // when InitForm sets ddpCurrency.SelectedIndex from CurrencyIndex.
            getCurrency();
            
            // Deferred through the dispatcher, so InitForm runs after Initialize returns rather
            // than during it.
            Form.Dispatcher.BeginInvoke(() => { InitForm(); });
        }

        /// <summary>
        /// Builds the currency dropdown with the "全部" item (Value -1) at index 0 and then one item
        /// per entry of ServerContext["CurrencyList"]; a missing foreignid becomes -1 and a missing
        /// name becomes "全部". Index 0 is what DobtnOKClick maps to mode 0.
        /// </summary>
        private void getCurrency()
        {
            int index = 1;
            IList CurrencList = ServerContext["CurrencyList"] as IList;

            Form.ddpCurrency.Items.Add(new ListItem { Value = -1, Text = "全部" });
            foreach (IHashObject rd in CurrencList)
            {
                Form.ddpCurrency.Items.Add(new ListItem { Value = rd.GetValue<int>("foreignid", -1), Text = rd.GetValue<string>("name", "全部") });
                index = index + 1;
            }
            Form.ddpCurrency.SelectedIndex = 0;

            // When the foreign-money system control is off, the dropdown is locked on index 0, so
            // the OK handler always writes mode 0.
            if (!GlobalStaticParams.CheckSysCon((int)BusinessParams.SystemControl.ApplyForeignMoney))
                Form.ddpCurrency.IsEnabled = false;
        }

        /// <summary>
        /// 初始化表单，根据传入参数设置表单
        /// </summary>
        private void InitForm()
        {
            //根据传入参数设置期间
            int DefaultPeriod = PageParams.GetValue<int>("Period");
            // A negative Period means the caller passed no usable period, so the current one is
            // taken from the service.
            if (DefaultPeriod < 0)
                DefaultPeriod = Service.GetPeriod();

            // The loop does not break, so if several items share the value the last one wins. The
            // restored CurrencyIndex is applied only when ddpPeriod ends up with a selection;
            // otherwise the first period is chosen and the currency stays on index 0.
            for (int i = 0; i < Form.ddpPeriod.ItemCount; i++)
            {
                if (AppUtils.ToInt32(Form.ddpPeriod.Items[i].Value) == DefaultPeriod)
                    Form.ddpPeriod.SelectedIndex = i;
            }

            //没找到合适的期间ID,默认使用第一个期间（会计年度期间）
            if (Form.ddpPeriod.SelectedIndex < 0)
                Form.ddpPeriod.SelectedIndex = 0;
            else
                Form.ddpCurrency.SelectedIndex = PageParams.GetValue<int>("CurrencyIndex", 0);
            
            //凭证类别
            Form.rdoVoucherType.IsChecked = PageParams.GetValue<int>("LimitType", 0) == (int)SubjectCondition.VoucherType;
            // The two radios are kept opposite: only a LimitType equal to
            // SubjectCondition.VoucherType selects the voucher-type radio, and any other value,
            // including the default 0, selects the subject limit.
            Form.rdoAtypeLimit.IsChecked = !Form.rdoVoucherType.IsChecked;
            Form.ddpVoucherType.Value = PageParams.GetValue<int>("VoucherType", (int)SubjectGatherCond.VouType.All);
            Form.ddpVoucherType.IsEnabled = Form.rdoVoucherType.IsChecked;
            // With the subject limit active, the voucher-type dropdown is disabled and reset to
            // its first item.
            if (!Form.ddpVoucherType.IsEnabled) Form.ddpVoucherType.SelectedIndex = 0;
            //科目限定条件
            Form.pnlAtypeLimit.IsVisible = Form.rdoAtypeLimit.IsChecked;
            // Subject selections are restored only in subject-limit mode; in voucher-type mode the
            // editors keep their current contents.
            if (Form.rdoAtypeLimit.IsChecked)
            {
                Form.edtDebitSubject.Value = PageParams.GetValue<string>("DebitSubject", string.Empty);
                Form.edtDebitSubject.Text = PageParams.GetValue<string>("DebitSubjectName", string.Empty);
                Form.edtLendSubject.Value = PageParams.GetValue<string>("LendSubject", string.Empty);
                Form.edtLendSubject.Text = PageParams.GetValue<string>("LendSubjectName", string.Empty);
                
            }

            // Logic, DebitCond and LendCond are stored as dropdown indices, so the enum defaults
            // AND and Equal are used directly as positions.
            Form.ddpLogic.SelectedIndex = PageParams.GetValue<int>("Logic", (int)Logic.AND);
            
            Form.ddpDebitCondtion.SelectedIndex = PageParams.GetValue<int>("DebitCond", (int)CompareType.Equal);
            Form.ddpLendCondtion.SelectedIndex = PageParams.GetValue<int>("LendCond", (int)CompareType.Equal);

            // IsRangeType is true when RangeType is missing or equals VoucherNo, which makes
            // voucher-number mode the default.
            bool IsRangeType = PageParams.GetValue<int>("RangeType", (int)RangeType.VoucherNo) == (int)RangeType.VoucherNo;
            Form.rdoVoucherNoRange.IsChecked = IsRangeType;
            Form.rdoDateRange.IsChecked = !Form.rdoVoucherNoRange.IsChecked;
            Form.edtStartNo.IsEnabled = IsRangeType;
            Form.edtEndNo.IsEnabled = IsRangeType;
            Form.edtStartDate.IsEnabled = !IsRangeType;
            Form.edtEndDate.IsEnabled = !IsRangeType;

            // The fiscal-year period overrides the radios and enabled states, but IsRangeType is
            // left unchanged. For example, with RangeType VoucherNo and period index 0, the date
            // radio is shown, the number boxes are still filled from RangeStart and RangeEnd, and
            // the date boxes get the year bounds.
            if (Form.ddpPeriod.SelectedIndex == 0)
            //修改原凭证按期间查询功能，如果是会计年度期间，只能是按日期查询
            {
                Form.rdoVoucherNoRange.IsChecked = false;
                Form.rdoDateRange.IsChecked = true;
                Form.edtStartNo.IsEnabled = false;
                Form.edtEndNo.IsEnabled = false;
                Form.edtStartDate.IsEnabled = true;
                Form.edtEndDate.IsEnabled = true;
            }
            // In voucher-number mode the saved range goes into the number boxes, and the date
            // boxes show the full period bounds.
            if (IsRangeType)
            {
                Form.edtStartNo.Text = PageParams.GetValue<string>("RangeStart", string.Empty);
                Form.edtEndNo.Text = PageParams.GetValue<string>("RangeEnd", string.Empty);
                GetDateRange();
                Form.edtStartDate.Text = this.gathercond.StartDate;
                Form.edtEndDate.Text = this.gathercond.EndDate;
            }
            else
            {
                // In date mode the saved RangeStart and RangeEnd replace the period bounds only
                // when they are non-empty. GetDateRange reads the period selected above, so it
                // must run after that selection.
                GetDateRange();
                if (!string.IsNullOrEmpty(PageParams.GetValue<string>("RangeStart", string.Empty)))
                    Form.edtStartDate.Text = PageParams.GetValue<string>("RangeStart", string.Empty);
                else
                    Form.edtStartDate.Text = this.gathercond.StartDate;
                if (!string.IsNullOrEmpty(PageParams.GetValue<string>("RangeEnd", string.Empty)))
                    Form.edtEndDate.Text = PageParams.GetValue<string>("RangeEnd", string.Empty);
                else
                    Form.edtEndDate.Text = this.gathercond.EndDate;
            }
            
            // SubjectLevel and VoucherState are dropdown and radio indices, with 0 when absent.
            Form.ddpSubLevel.SelectedIndex = PageParams.GetValue<int>("SubjectLevel", 0);
            Form.rdoType.SelectedIndex = PageParams.GetValue<int>("VoucherState", 0);
            // The employee editor is filled in a further dispatcher call, so it is set after the
            // rest of InitForm has run.
            Form.Dispatcher.BeginInvoke(() =>
            {
                Form.edtEmployee.Value = PageParams.GetValue<string>("etypeid", string.Empty);
                Form.edtEmployee.Text = PageParams.GetValue<string>("efullname", String.Empty);
            });
            

            // The date editors' DefaultValue is set to whatever was just shown, either the period
            // bounds or the restored dates.
            Form.edtStartDate.DefaultValue = this.Form.edtStartDate.Text;
            Form.edtEndDate.DefaultValue = this.Form.edtEndDate.Text;
        }

        /// <summary>
        /// 根据期间ID取得其会计期开始和结束日期。默认会计年度日期
        /// </summary>
        private void GetDateRange()
        {
            // 根据经营期取日期起始和结束点
            IHashObject dict;
            // SelectedIndex 0 (the fiscal-year entry) and -1 (no selection) both take the current
            // year's bounds; any other index sends the selected item's Value to the service as a
            // period id.
            if (this.Form.ddpPeriod.SelectedIndex <= 0)
            {
                // 本期间的会计期初始、结束点
                dict = Service.GetCurrentYearDateEnds();
                this.gathercond.StartDate = dict.GetValue<String>("StartDate");
                this.gathercond.EndDate = dict.GetValue<String>("EndDate");
            }
            else
            {
                dict = Service.GetPeriodDateEnds(AppUtils.ToInt32(this.Form.ddpPeriod.Value));
                this.gathercond.StartDate = dict.GetValue<String>("StartDate");
                this.gathercond.EndDate = dict.GetValue<String>("EndDate");
            }
        }

        public SubjectGatherCondAction(SubjectGatherCondForm form)
            : base(form)
        {
        }

        public SubjectGatherCondAction()
        {
        }

        protected override SubjectGatherCondForm CreateForm()
        {
            return GamlReader.LoadForm<SubjectGatherCondForm>("FAManage/Report/SubjectGatherCond.gaml");
        }

        /// <summary>
        /// 确定按钮处理，构造出查询参数传入页面
        /// </summary>
        internal void DobtnOKClick(object sender, EventArgs e)
        {
            // Writes the same keys that InitForm reads, so opening the dialog again with these
            // PageParams restores this state.
            PageParams["Period"] = Form.ddpPeriod.Value;
            // VoucherType is 0 whenever the subject limit is chosen.
            PageParams["VoucherType"] = Form.rdoVoucherType.IsChecked ? Form.ddpVoucherType.Value : 0;
            PageParams["DebitSubject"] = Form.edtDebitSubject.Value;
            PageParams["LendSubject"] = Form.edtLendSubject.Value;
            PageParams["DebitSubjectName"] = Form.edtDebitSubject.Text;
            PageParams["LendSubjectName"] = Form.edtLendSubject.Text;
            PageParams["Logic"] = Form.ddpLogic.SelectedIndex;
            PageParams["DebitCond"] = Form.ddpDebitCondtion.SelectedIndex;
            PageParams["LendCond"] = Form.ddpLendCondtion.SelectedIndex;
            PageParams["etypeid"] = Form.edtEmployee.Value;
            PageParams["efullname"] = Form.edtEmployee.Text;
            PageParams["SubjectLevel"] = Form.ddpSubLevel.SelectedIndex;
            PageParams["Currency"] = Form.ddpCurrency.Value;
            PageParams["CurrencyIndex"] = Form.ddpCurrency.SelectedIndex;
            // mode is 0 for the "全部" currency at index 0 and 1 for any specific currency.
            if (Form.ddpCurrency.SelectedIndex == 0)
                PageParams["mode"] = 0;
            else
                PageParams["mode"] = 1;

            PageParams["LimitType"] = Form.rdoAtypeLimit.IsChecked;

            // RangeStart and RangeEnd hold voucher numbers or date texts depending on RangeType,
            // and InitForm reads them the same way.
            if (Form.rdoVoucherNoRange.IsChecked)
            {
                PageParams["RangeType"] = (int)RangeType.VoucherNo;
                PageParams["RangeStart"] = Form.edtStartNo.Text;
                PageParams["RangeEnd"] = Form.edtEndNo.Text;
            }
            else
            {
                PageParams["RangeType"] = (int)RangeType.Date;
                PageParams["RangeStart"] = Form.edtStartDate.Text;
                PageParams["RangeEnd"] = Form.edtEndDate.Text;
            }


            // VoucherTypeName is empty whenever the subject limit is chosen.
            PageParams["VoucherTypeName"] = Form.rdoVoucherType.IsChecked ? Form.ddpVoucherType.Text : string.Empty;
            PageParams["VoucherState"] = Form.rdoType.SelectedIndex;
            Form.DoOk();
        }

        /// <summary>
        /// 改变关系查询方式处理
        /// </summary>
        internal void OnrdoVoucherNoRangeClick(object sender, EventArgs e)
        {
            // With the fiscal-year period, voucher-number mode is refused by checking the date
            // radio again; the editors then follow rdoVoucherNoRange's state.
            if (Form.ddpPeriod.SelectedIndex == 0 && !Form.rdoDateRange.IsChecked)
                Form.rdoDateRange.IsChecked = true;

            Form.edtStartNo.IsEnabled = Form.rdoVoucherNoRange.IsChecked;
            Form.edtEndNo.IsEnabled = Form.rdoVoucherNoRange.IsChecked;
            Form.edtStartDate.IsEnabled = !Form.rdoVoucherNoRange.IsChecked;
            Form.edtEndDate.IsEnabled = !Form.rdoVoucherNoRange.IsChecked;
        }

        /// <summary>
        /// 改变凭证类别限制对科目限定条件容器的影响
        /// </summary>
        internal void OnrdoVoucherTypeClick(object sender, EventArgs e)
        {
            //科目限定条件
            Form.ddpVoucherType.IsEnabled = Form.rdoVoucherType.IsChecked;
            // This body is the same as OnrdoSubjectLimitClick. Each time the subject panel becomes
            // visible, both compare conditions and the logic are reset to index 0, dropping
            // earlier choices.
            Form.pnlAtypeLimit.IsVisible = Form.rdoAtypeLimit.IsChecked;
            if (Form.pnlAtypeLimit.IsVisible)
            {
                Form.ddpDebitCondtion.SelectedIndex = 0;
                Form.ddpLendCondtion.SelectedIndex = 0;
                Form.ddpLogic.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 改变科目限定条件对凭证类别容器的影响
        /// </summary>
        internal void OnrdoSubjectLimitClick(object sender, EventArgs e)
        {
            // Same body as OnrdoVoucherTypeClick, so either radio leaves the form in the same
            // state for a given checked radio.
            Form.ddpVoucherType.IsEnabled = Form.rdoVoucherType.IsChecked;
            Form.pnlAtypeLimit.IsVisible = Form.rdoAtypeLimit.IsChecked;
            if (Form.pnlAtypeLimit.IsVisible)
            {
                Form.ddpDebitCondtion.SelectedIndex = 0;
                Form.ddpLendCondtion.SelectedIndex = 0;
                Form.ddpLogic.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 期间选择状态改变处理
        /// </summary>
        internal void OnddpPeriodChange(object sender, EventArgs e)
        {
            // gathercond is refreshed first, so the date boxes and later date checks use the newly
            // selected period. The date boxes are always overwritten with the new bounds, which
            // discards any typed dates.
            GetDateRange();
            if (Form.ddpPeriod.SelectedIndex == 0)
            {
                Form.rdoDateRange.IsChecked = true;
                Form.edtStartDate.IsEnabled = true;
                Form.edtEndDate.IsEnabled = true;
                Form.edtStartNo.IsEnabled = false;
                Form.edtEndNo.IsEnabled = false;
            }
            Form.edtStartDate.Text = this.gathercond.StartDate;
            Form.edtEndDate.Text = this.gathercond.EndDate;
            Form.edtStartDate.DefaultValue = this.Form.edtStartDate.Text;
            Form.edtEndDate.DefaultValue = this.Form.edtEndDate.Text;
        }

        /// <summary>
        /// 会计期间开始日期输入检查
        /// </summary>
        internal void OnStartDateChange(object sender, EventArgs e)
        {
            string Mes = string.Empty;

            // The checks run in order and only the first failure is reported; a start date outside
            // the period is reported even if it is also later than the end date.
            if (Convert.ToDateTime(Form.edtStartDate.Text) < Convert.ToDateTime(this.gathercond.StartDate))
                Mes = "开始日期不能小于会计期间的开始日期。";
            else if (Convert.ToDateTime(Form.edtStartDate.Text) > Convert.ToDateTime(this.gathercond.EndDate))
                Mes = "开始日期不能大于会计期间的结束日期。";
            else if (Convert.ToDateTime(Form.edtStartDate.Text) > Convert.ToDateTime(Form.edtEndDate.Text))
                Mes = "开始日期不能大于结束日期。";

            if (Mes != string.Empty)
                Galbenia.Windows.Common.MessageBox.Show(Mes,
                delegate
                {
                    // After the message is dismissed, the start date goes back to the period
                    // start.
                    this.Form.edtStartDate.Text = this.gathercond.StartDate;
                });
        }

        /// <summary>
        /// 会计期间结束日期输入检查
        /// </summary>
        internal void OnEndDateChange(object sender, EventArgs e)
        {
            string Mes = string.Empty;

            // Mirrors OnStartDateChange for the end date; on failure, the end date is reset to the
            // period end and the editor is focused again.
            if (Convert.ToDateTime(Form.edtEndDate.Text) > Convert.ToDateTime(this.gathercond.EndDate))
                Mes = "结束日期不能大于会计期间的结束日期。";
            else if (Convert.ToDateTime(Form.edtEndDate.Text) < Convert.ToDateTime(this.gathercond.StartDate))
                Mes = "结束日期不能小于会计期间的开始日期。";
            else if (Convert.ToDateTime(Form.edtEndDate.Text) < Convert.ToDateTime(Form.edtStartDate.Text))
                Mes = "结束日期不能小于开始日期。";

            if (Mes != string.Empty)
                Galbenia.Windows.Common.MessageBox.Show(Mes,
                delegate
                {
                    this.Form.edtEndDate.Text = this.gathercond.EndDate;
                    this.Form.edtEndDate.Focus();
                });
        }

        #region 科目选择
        internal void doInputNoClick(object sender, EventArgs e)
        {
            SelectorEdit edit = sender as SelectorEdit;

            List<BaseSelectOption> selectOption = new List<BaseSelectOption>();
            selectOption.Add(BaseSelectOption.EndNode);

            // The selector is limited to end nodes, and the first chosen record's FullName is put
            // into both Value and Text of the editor that raised the click.
            SelectorIntf.SelectOPtype(edit, selectOption, delegate(List<BaseInfo> records)
            {
                (sender as ButtonEdit).Value = records[0].FullName;
                (sender as ButtonEdit).Text = records[0].FullName;
            });
        }

        /// <summary>
        /// 选择器编辑状态时间处理
        /// </summary>
        internal void DoSelOpKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only Enter after an edit of the text sets the three selector flags; other keys and
            // unchanged text leave SelectorPageParams as they are.
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                if ((sender as SelectorEdit).IsTextChanged)
                {
                    (sender as SelectorEdit).SelectorPageParams["isFilter"] = true;
                    (sender as SelectorEdit).SelectorPageParams["isEnter"] = true;
                    (sender as SelectorEdit).SelectorPageParams["Enterflag"] = true;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// 科目汇总表查询条件类
    /// </summary>
    public class GatherCond
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public string StartDate = "";

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate = "";

        /// <summary>
        /// 借方科目
        /// </summary>
        public string DebitSubject = "";

        /// <summary>
        /// 贷方科目
        /// </summary>
        public string LendSubject = "";
    }

}
