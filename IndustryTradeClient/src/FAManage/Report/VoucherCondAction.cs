/*
 * Voucher query-condition dialog. Initialize configures the account selector, fills the debit and
 * credit comparison drop-downs, takes default dates from ServerContext, loads voucher types
 * asynchronously and enables foreign currency from a system setting. DoOk replaces PageParams with
 * the form's saved data and runs DoCheck. DoCheck validates the input and resolves the period
 * fields. DoOk then turns periods or days into beginDate, endDate and DateType before closing
 * through Form.DoOk. The two period fields are shared state: DoCheck writes them and DoOk reads
 * them straight afterwards, so that order must be kept.
 */
using System;
using System.Collections.Generic;
using ClientCommonLibrary.Common;

using Carpa.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using CommonClient.Report;
using IndustryTradeServer.FAManage.Report.Proxy;


namespace IndustryTradeClient.FAManage.Report
{
    public class VoucherCondAction
        : FinancialParentAction<VoucherCondForm, VoucherCondServiceProxy>
    {
        #region Private Variable
        /// <summary>
        /// Only DoCheck writes this, and DoOk reads it right after DoCheck returns. It stays 0
        /// until the first OK.
        /// </summary>
        private int li_SPeriod = 0;		//查询凭证的开始期间
        private int li_EPeriod = 0;		//查询凭证的结束期间

        #endregion
        #region Public Mehtod
        /// <summary>
        /// 初始化界面控件
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            Form.atype.SelectorPageParams["ShowUsercode"] = true;

            Form.atype.SelectorPageParams["AddType"] = true;

            //在科目树上展现新设置的特殊选项
            Form.atype.SelectorPageParams["SelectOption"] =
                new List<BaseSelectOption> { BaseSelectOption.所有的末级科目, BaseSelectOption.末级科目未勾选辅助项 };
            //填充借贷方金额的比较方式下拉框
            SetDropList();
            //得到当前会计期间的开始、结束日期
            Form.beginDayEdit.Value = (String)ServerContext["PeriodToStartDate"];
            Form.endDayEdit.Value = (String)ServerContext["PeriodToEndDate"];

            // Voucher types load after the comparison lists are filled. They arrive through a
            // callback.
            SetVoucherType();
            // DoOk passes this enabled state on as ForeignInUse.
            Form.cmbForeign.IsEnabled = GlobalStaticParams.CheckSysCon(88);
        }

        /// <summary>
        /// 取得凭证类型
        /// </summary>
        private void SetVoucherType()
        {
            // The "all types" item, with value 0, is added synchronously before the service call,
            // so index 0 selected later is always this item.
            Form.ddedtVoucherType.Items.Add(new ListItem() { Value = 0, Text = "所有凭证类型" });
            Service.LoadVoucherType(result =>
            {
                foreach (IHashObject data in result)
                {
                    Form.ddedtVoucherType.Items.Add(new
                        ListItem() { Value = data.GetValue<int>("vtid", 0), Text = data.GetValue<String>("vtname", String.Empty) });
                }
                // The row count includes the "all" item. For example, 4 loaded types give 5
                // drop-down rows.
                Form.ddedtVoucherType.DropDownRows = result.Count + 1;
                Form.ddedtVoucherType.SelectedIndex = 0;
            });
        }

        /// <summary>
        /// 下拉框的数据集的现实优化成控件
        /// </summary>
        private void SetDropList()
        {
            // Each of the six items is added to both the debit and the credit list.
            ListItem itemNull = new ListItem();
            ListItem itemLeft = new ListItem();
            ListItem itemRight = new ListItem();
            ListItem itemMid = new ListItem();
            ListItem itemLeftAndMid = new ListItem();
            ListItem itemRightAndMid = new ListItem();

            // The item values run from 0 to 5. DoCheck treats 0, any value, as no amount filter
            // and sets that total to 0.
            itemNull.Value = 0;
            itemNull.Text = "任意数值";
            Form.debit.Items.Add(itemNull);
            Form.lend.Items.Add(itemNull);

            itemLeft.Value = 1;
            itemLeft.Text = "<";
            Form.debit.Items.Add(itemLeft);
            Form.lend.Items.Add(itemLeft);

            itemRight.Value = 2;
            itemRight.Text = ">";
            Form.debit.Items.Add(itemRight);
            Form.lend.Items.Add(itemRight);

            itemMid.Value = 3;
            itemMid.Text = "=";
            Form.debit.Items.Add(itemMid);
            Form.lend.Items.Add(itemMid);

            itemLeftAndMid.Value = 4;
            itemLeftAndMid.Text = ">=";
            Form.debit.Items.Add(itemLeftAndMid);
            Form.lend.Items.Add(itemLeftAndMid);

            itemRightAndMid.Value = 5;
            itemRightAndMid.Text = "<=";
            Form.debit.Items.Add(itemRightAndMid);
            Form.lend.Items.Add(itemRightAndMid);
        }

        /// <summary>
        /// 日期查询方式选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoDateQuery(object sender, EventArgs e)
        {
            // The choice is made on the radio button's text, and any other text changes nothing.
            String queryType = ((RadioButton)sender).Text;
            if (queryType == "按期间查询")
            {
                DoDateQueryCheck(true);
            }
            else if (queryType == "按日期查询")
            {
                DoDateQueryCheck(false);
            }

        }

        /// <summary>
        /// 日期查询方式设置
        /// </summary>
        /// <param name="isCheck"></param>
        private void DoDateQueryCheck(Boolean isCheck)
        {
            // true shows the period editors and hides the day editors, and false does the reverse.
            Form.BeginPeriod.IsVisible = isCheck;
            Form.EndPeriod.IsVisible = isCheck;
            Form.BeginDay.IsVisible = !isCheck;
            Form.EndDay.IsVisible = !isCheck;
        }

        /// <summary>
        /// 是否展开高级选项显示判断
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoDetailIsVisible(object sender, EventArgs e)
        {
            // Both advanced panels follow the checkbox. DoOk saves the same checkbox as
            // isDetailIsVisible, and DoCheck uses that to decide whether to validate amounts and
            // currency.
            Form.Detail1.IsVisible = (bool)Form.isDetailIsVisible.IsChecked;
            Form.Detail2.IsVisible = (bool)Form.isDetailIsVisible.IsChecked;
        }

        /// <summary>
        /// 执行ok按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoOk(object sender, EventArgs e)
        {
            // PageParams is rebuilt from the form on every OK. The extra flags are added before
            // DoCheck, because DoCheck reads isDetailIsVisible.
            PageParams = Form.SaveData().Clone();
            PageParams["isDetailIsVisible"] = Form.isDetailIsVisible.IsChecked;
            PageParams["isVisibleAllAccount"] = Form.isVisibleAllAccount.IsChecked;
            PageParams["ForeignInUse"] = Form.cmbForeign.IsEnabled;
            // DoCheck must run before the branch below. It fills li_SPeriod and li_EPeriod, and
            // its CheckError calls stop the method before Form.DoOk when input is invalid.
            DoCheck(PageParams);
            // In period mode the service turns the start period into a date with second argument 0
            // and the end period with 1. The raw period numbers and DateType.Period are also
            // stored.
            if (PageParams.GetValue<bool>("period"))
            {
                PageParams["beginDate"] =
                    Service.GetPeriodDate(li_SPeriod, 0);
                PageParams["endDate"] =
                    Service.GetPeriodDate(li_EPeriod, 1);
                PageParams["BeginPeriod"] = li_SPeriod;
                PageParams["EndPeriod"] = li_EPeriod;
                PageParams["DateType"] = DateType.Period;
            }
            else
            {
                // In date mode the beginDay and endDay values are formatted with
                // DateUtils.DateToStr.
                PageParams["beginDate"] =
                    DateUtils.DateToStr(PageParams.GetValue<DateTime>("beginDay"));
                PageParams["endDate"] =
                    DateUtils.DateToStr(PageParams.GetValue<DateTime>("endDay"));
                PageParams["DateType"] = DateType.Date;
            }
            Form.DoOk();
        }


        /// <summary>
        /// 条件设置正确信息的检查
        /// </summary>
        /// <param name="PageParams"></param>
        private void DoCheck(IHashObject PageParams)
        {
            // Resetting here means values left over from an earlier OK cannot survive into this
            // check.
            li_SPeriod = 0;
            li_EPeriod = 0;

            //按期间查询
            if (PageParams.GetValue<string>("beginPeriod", "本月") == "本月")
            {
                li_SPeriod = Service.GetPeriod();
            }
            else
            {
                li_SPeriod = PageParams.GetValue<int>("beginPeriod", 0);
            }

            if (PageParams.GetValue<string>("endPeriod", "本月") == "本月")
            {
                li_EPeriod = Service.GetPeriod();
            }
            else
            {
                li_EPeriod = PageParams.GetValue<int>("endPeriod", 0);
            }

            //按期间查询
            UIUtils.CheckError(Form.btnByPeriod.IsChecked && li_SPeriod > li_EPeriod, "查询凭证的开始期间不能比结束期间大。");

            if (Form.btnByDate.IsChecked)
            {
                //按日期查询
                UIUtils.CheckError(string.IsNullOrEmpty(PageParams.GetValue<String>("beginDay", "")), "开始日期不能为空。");

                UIUtils.CheckError(string.IsNullOrEmpty(PageParams.GetValue<String>("endDay", "")), "结束日期不能为空。");

                // This is a string comparison, so it matches date order only when both values use
                // the same fixed-width format.
                UIUtils.CheckError((PageParams.GetValue<String>("beginDay", "").CompareTo(PageParams.GetValue<String>("endDay", ""))) > 0, "查询凭证的开始日期不能比结束日期大。");
            }

            // An empty start number becomes 0 and an empty end number becomes 999999999. For
            // example, start "10" with an empty end gives the range 10 to 999999999.
            int iBeginNo = 0;
            int iEndNo = 0;
            //开始凭证号
            string iStr = Form.edtStartNo.Text.Trim();
            if (!string.IsNullOrEmpty(iStr))
            {
                // Text that is not an Int32 raises an error before anything is stored.
                UIUtils.CheckError(!Int32.TryParse(iStr, out iBeginNo), "请输入正确的开始凭证编号。");

                PageParams["beginVoucherNumber"] = iBeginNo;
            }
            else PageParams["beginVoucherNumber"] = iBeginNo = 0;
            //结束凭证号
            iStr = Form.edtEndNo.Text.Trim();
            if (!string.IsNullOrEmpty(iStr))
            {
                UIUtils.CheckError(!Int32.TryParse(iStr, out iEndNo), "请输入正确的结束凭证编号。");

                PageParams["endVoucherNumber"] = iEndNo;
            }
            else PageParams["endVoucherNumber"] = iEndNo = 999999999;

            // A start of 20 with an end of 5 raises this error.
            UIUtils.CheckError((iBeginNo > iEndNo), "凭证编号的开始值不能比结束值大。");


            // This reads the flag DoOk copied from the advanced-options checkbox.
            if (!PageParams.GetValue<bool>("isDetailIsVisible"))
            {
                PageParams["ForeignId"] = 0;//如果不选择范围查询（即不检查普通外币，属性外币）的情况下，则为所有的，即外币值为0～－1
            }
            else
            {
                //选择了范围查询后，进行检查
                PageParams["ForeignId"] = Form.cmbForeign.Value.ToString();

                // A non-zero comparison operator needs the amount to convert to a double. If
                // GetValue fails, the exception is caught and turned into a user error. With
                // operator 0 the total is set to 0.
                if (PageParams.GetValue<int>("debit") != 0)
                {
                    try
                    {
                        double dTestValue = PageParams.GetValue<double>("debitTotal");
                    }
                    catch (Exception)
                    {
                        UIUtils.CheckError(true, "请输入正确的凭证分录借方金额。");
                    }
                }
                else
                {
                    PageParams["debitTotal"] = 0;
                }

                // The credit side follows the same rule as the debit side.
                if (PageParams.GetValue<int>("lend") != 0)
                {
                    try
                    {
                        double dTestValue = PageParams.GetValue<double>("lendTotal");
                    }
                    catch (Exception)
                    {
                        UIUtils.CheckError(true, "请输入正确的凭证分录贷方金额。");
                    }
                }
                else PageParams["lendTotal"] = 0;

                //会计科目判断
                if (Form.atype.Text != "") Service.GetOneAtype(Form.atype.Text, true);
            }
        }

        /// <summary>
        /// Checking the box disables the four assistant selectors. Both checking and unchecking
        /// clear their values.
        /// </summary>
        internal void DoIsVisibleAllAccount(object sender, EventArgs e)
        {
            //选中复选框时禁用各辅助项的选择，并清空其值
            bool enabled = (bool)!Form.isVisibleAllAccount.IsChecked;

            Form.btype.IsEnabled = enabled;
            Form.btype.Value = "";

            Form.etype.IsEnabled = enabled;
            Form.etype.Value = "";

            Form.dtype.IsEnabled = enabled;
            Form.dtype.Value = "";

            Form.mtype.IsEnabled = enabled;
            Form.mtype.Value = "";
        }

        /// <summary>
        /// 判断日期格式是否正确
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private Boolean ChkDate(string str)
        {
            // Blank or whitespace text returns false. Otherwise the result is whether
            // DateTime.Parse succeeds.
            if (str.Trim() == string.Empty) return false;

            try
            {
                DateTime dt = DateTime.Parse(str);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 选择操作员
        /// </summary>
        /// <param name="sender"></param>
        private void SelectOperator(object sender)
        {

            // The sender is one of the three operator selectors. The selection callback writes the
            // first record's FullName into both its Value and its Text.
            SelectorEdit edit = sender as SelectorEdit;
            var list = new List<BaseSelectOption>();
            list.Add(BaseSelectOption.所有的末级科目);

            CommonClient.Selector.SelectorIntf.SelectOPtype(edit, list, records =>
            {
                (sender as SelectorEdit).Value = records[0].FullName;
                (sender as SelectorEdit).Text = records[0].FullName;
            });

        }
        /// <summary>
        /// 制单人选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void doInputNoClick(object sender, EventArgs e)
        {

            // Opens the operator selector for the voucher maker field.
            SelectOperator(Form.make_etype);
        }
        /// <summary>
        /// 复核人选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void doCheckNoClick(object sender, EventArgs e)
        {

            // Opens the operator selector for the reviewer field.
            SelectOperator(Form.check_etype);
        }
        /// <summary>
        /// 记账人选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void doAccountNoClick(object sender, EventArgs e)
        {
            // Opens the operator selector for the bookkeeper field.
            SelectOperator(Form.account_etype);
        }


        /// <summary>
        /// 回车事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoSelOpKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only Enter after the text has been edited sets the three filter flags on the
            // selector's page parameters. Other keys leave them unchanged.
            if (e.Key == System.Windows.Input.Key.Enter && (sender as SelectorEdit).IsTextChanged)
            {
                (sender as SelectorEdit).SelectorPageParams["isFilter"] = true;
                (sender as SelectorEdit).SelectorPageParams["isEnter"] = true;
                (sender as SelectorEdit).SelectorPageParams["Enterflag"] = true;
            }
        }
        #endregion

        public VoucherCondAction(VoucherCondForm form)
            : base(form)
        {
        }

        public VoucherCondAction()
        {
        }

        protected override VoucherCondForm CreateForm()
        {
            // The base class calls this to build the form from its GAML layout.
            return GamlReader.LoadForm<VoucherCondForm>("FAManage/Report/VoucherCond.gaml");
        }
    }
}
