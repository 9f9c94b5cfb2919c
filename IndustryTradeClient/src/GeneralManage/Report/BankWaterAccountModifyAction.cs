/*
 * Edits one existing fund journal entry. Initialize fills the form from the page parameters, loads
 * the voucher types and the cashier start date, and picks an accounting period. Change handlers
 * keep the period and voucher controls in step and mark the entry as dirty. Saving, from the OK
 * button or a "yes" when closing, runs CheckData, then CheckDate, then Update. Update asks the
 * server to check the daily serial number, may renumber it after the user confirms, then calls
 * ModifyData and closes the form on success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using Carpa.Collections;
using Carpa.Common;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Selector;
using IndustryTradeServer.GeneralManage.Report.Proxy;

namespace IndustryTradeClient.GeneralManage.Report
{
	public class BankWaterAccountModifyAction : PageAction<BankWaterAccountModifyForm, BankWaterAccountModifyServiceProxy>
	{
		/// <summary>
		/// Dirty flag set by OnDateChange and DoVoucherChange; IsDataChanged returns true at once
		/// when it is set, without comparing any fields.
		/// </summary>
		protected bool isDataChanged = false;
		/// <summary>
		/// Read from the "IsInit" page parameter. When true, the create-voucher checkbox is hidden
		/// and CheckData skips the check that the cashier ledger has been started.
		/// </summary>
		private bool isInit = false;
        /// <summary>
        /// Filled only inside the GetRPStartDate callback, so it keeps its default DateTime value
        /// until that callback has run.
        /// </summary>
        protected DateTime rpStartDate;
        /// <summary>
        /// Same start date as unparsed text, kept only for use in CheckDate's messages.
        /// </summary>
        protected string rpDate;
        /// <summary>
        /// Last accepted date text. OnDateChange restores it when a typed date is rejected, and
        /// CheckData puts it back when the date box is empty.
        /// </summary>
        protected string keepAcntDate;

        #region 构造函数

        /// <summary>
		/// 构造函数
		/// </summary>
		public BankWaterAccountModifyAction(BankWaterAccountModifyForm form) : base(form)
		{
			
		}

		/// <summary>
		/// 默认构造函数
		/// </summary>
		public BankWaterAccountModifyAction()
		{

		}

		#endregion

		#region 虚方法

		/// <summary>
		/// 创建窗体。
		/// </summary>
		protected override BankWaterAccountModifyForm CreateForm()
		{
			// Builds the form from its gaml layout resource.
			return GamlReader.LoadForm<BankWaterAccountModifyForm>("GeneralManage/Report/BankWaterAccountModify.gaml");
		}

		/// <summary>
		/// 初始化。
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			// With no voucher name, otheratypeid is cleared before the clone, so the form and
			// IsDataChanged's baseline both start with an empty value.
			if( PageParams.GetValue<string>("vouchername") == "" )
				PageParams["otheratypeid"] = "";
			// IsDataChanged later reads Form.DataSource back as the baseline for every field
			// comparison.
			Form.DataSource = PageParams.Clone();
            keepAcntDate = PageParams.GetValue<string>("keepacntdate");
			isInit       = PageParams.GetValue<bool>("IsInit");
            // Both selectors get IncludeByParentID through SelectorPageParams["SelectOption"] (see
            // SetXWSelectorSelectOptions).
            SetXWSelectorSelectOptions(Form.etype , new System.Collections.Generic.List<ClientCommonLibrary.Common.BaseSelectOption>(){ BaseSelectOption.IncludeByParentID});
            SetXWSelectorSelectOptions(Form.jtype , new System.Collections.Generic.List<ClientCommonLibrary.Common.BaseSelectOption>() { BaseSelectOption.IncludeByParentID });

            #region 获得出纳账启用日期

            // The result arrives through a callback. The "Date" text is parsed once for
            // comparisons and kept raw for messages.
            Service.GetRPStartDate(result => 
                         {
                             rpStartDate = DateTime.Parse(result.GetValue<string>("Date"));
                             rpDate = result.GetValue<string>("Date");
                         });

            #endregion
            // Adds the handler that blocks the V key in the serial number box.
            Form.serialNo.KeyDown += serialNo_KeyDown;
			// In init mode the user cannot ask for a voucher to be created.
			Form.chkCreateVoucher.IsVisible = !isInit;
            // The voucher code may only be picked by hand while no voucher is to be created.
            // DoCreateVoucherChange applies the same rule when the box is toggled.
            Form.vchcode.IsEnabled = !Form.chkCreateVoucher.IsChecked;
            // Period selection is queued on the dispatcher, so it runs after Initialize returns. A
            // vperiod of 0 means no period was given, and the server's current period is used
            // instead.
            Form.Dispatcher.BeginInvoke(delegate
            {
                if (PageParams.GetValue<int>("vperiod") != 0)
                    SetPeriod(PageParams.GetValue<int>("vperiod"));
                else
                    SetPeriod(Service.GetPeriod());
            }); 

            // The period is locked while a voucher is to be created, because OnDateChange then
            // derives it from the date.
            Form.period.IsEnabled = !Form.chkCreateVoucher.IsChecked;

            // Voucher types are loaded first, so a positive counttype can select one of the loaded
            // items. A zero or missing counttype keeps the 0 that LoadVoucherType sets.
            LoadVoucherType();
            int voucherType = PageParams.GetValue<int>("counttype", 0);
            if (voucherType >0)
                Form.deVoucherType.Value = voucherType;

		}

        /// <summary>
        /// Fills the voucher type drop-down with a blocking service call. Each returned row becomes
        /// an item with vtname as its text and vtid as its value.
        /// </summary>
        private void LoadVoucherType()
        {
            Form.deVoucherType.Items.Clear(); 
            IList vchCounts = Service.LoadVoucherTypeData();
            int index = 0;
            foreach (HashObject ho in vchCounts)
            {
                var vCountItem = new ListItem();
                vCountItem.Text = ho.GetValue<string>("vtname");
                vCountItem.Value = ho.GetValue<int>("vtid");
                Form.deVoucherType.Items.Add(vCountItem);
                index++;
            }
            // After filling, the selection is reset to value 0. Initialize may override this with
            // counttype.
            Form.deVoucherType.Value = 0;
        
        }
        /// <summary>
        /// 设置会计期间
        /// </summary>
        private void SetPeriod(int period)
        {
            // Falls back to the first item when no value matches. For example, with item values 1
            // to 12 and period 3, the loop stops at index 2.
            Form.period.SelectedIndex = 0;
            for (int i = 0; i < Form.period.ItemCount; i++)
            {
                if (AppUtils.ToInt32(Form.period.Items[i].Value) == period)
                {
                    Form.period.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Handler for the create-voucher checkbox. Period and voucher code become editable only
        /// when it is unchecked.
        /// </summary>
        internal void DoCreateVoucherChange(object sender, EventArgs e)
        {
            Form.period.IsEnabled = !Form.chkCreateVoucher.IsChecked;
            Form.vchcode.IsEnabled = !Form.chkCreateVoucher.IsChecked;
        }

        /// <summary>
        /// 禁止在序号里输入字母“V”
        /// </summary>
        internal void serialNo_KeyDown(object sender, KeyEventArgs e)
        {
            // Marking the key as handled stops the character from being typed. Since Ctrl+V is
            // also Key.V, it blocks paste by keyboard as well.
            if (e.Key == Key.V)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// 设置字典表的可选项
        /// </summary>
        /// <param name="seEdit"></param>
        /// <param name="selectOptions"></param>
        protected void SetXWSelectorSelectOptions(XWSelectorEdit seEdit, List<BaseSelectOption> selectOptions)
        {
            // Overwrites any earlier "SelectOption" entry on that selector.
            seEdit.SelectorPageParams["SelectOption"] = selectOptions;
        }
        #endregion

        /// <summary>
        /// 日期改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnDateChange(object sender , EventArgs e)
        {
            //做判断是为实现如果没能设置日期做相应处理
            try
            {
                // A date is accepted only if it parses and is not after the code's upper limit.
                // Text that fails to parse throws into the catch. Either way the box reverts to
                // keepAcntDate.
                if(DateTime.Parse(Form.date.Text) <= DateTime.Parse("2099-12-31") )
                {
                    // A date that passes becomes the new fallback value.
                    DateTime.Parse(Form.date.Text);
                    keepAcntDate = Form.date.Text;
                }
                else
                    Form.date.Text = keepAcntDate;
            }
            catch
            {
                 Form.date.Text = keepAcntDate;
            }
            // When a voucher is to be created and the entry has no voucher number (0), the period
            // follows the date through the server's DateToPeriod.
            if (Form.chkCreateVoucher.IsChecked && PageParams.GetValue<int>("voucherno")==0)
                SetPeriod(Service.DateToPeriod(Form.date.Text));
            // Every date change event marks the entry dirty, even one that was reverted.
            isDataChanged = true;

        }

        /// <summary>
		/// 数据是否被修改
		/// </summary>
		/// <returns>发生数据修改时返回true，否则返回false</returns>
		private bool IsDataChanged()
        {
            if (isDataChanged)
            {
                return isDataChanged;
            }
            // Compares each control with the baseline data source and returns true at the first
            // difference.
            IHashObject rowData = (HashObject)Form.DataSource;
            if (!Form.date.Text.Equals(rowData.GetValue<string>("keepacntdate")))
            {
                return true;
            }
            // The period only counts as changed when the baseline has a nonzero vperiod.
            if (Form.period.Value != null && !Form.period.Value.Equals(rowData.GetValue<string>("vperiod"))&&rowData.GetValue<int>("vperiod")!=0)
            {
                return true;
            }
            // The expected voucher text is the voucher name when the baseline vchcode is nonzero,
            // and empty otherwise.
            if (!Form.vchcode.Text.Equals(rowData.GetValue<int>("vchcode") == 0 ? "" : rowData.GetValue<string>("vouchername")))
            {
                return true;
            }
            if (!Form.otheratypeid.Text.Equals(rowData.GetValue<string>("otheratypeid")))
            {
                return true;
            }
            // Settlement type and settlement number are compared only while their controls are
            // visible.
            if (Form.jtype.IsVisible && !Form.jtype.Value.Equals(rowData.GetValue<string>("settlementtype1")))
            {
                return true;
            }
            if (Form.settlementno.IsVisible && !Form.settlementno.Text.Equals(rowData.GetValue<string>("settlementno")))
            {
                return true;
            }
            if (!Form.etype.Value.Equals(rowData.GetValue<string>("etypeid")))
            {
                return true;
            }
            if (AppUtils.ToDouble(Form.debittotal.Value) != rowData.GetValue<double>("debittotal"))
            {
                return true;
            }
            if (AppUtils.ToDouble(Form.lendtotal.Value) != rowData.GetValue<double>("lendtotal"))
            {
                return true;
            }
            if (!Form.summary.Value.Equals(rowData.GetValue<string>("summary")))
            {
                return true;
            }
            if (!Form.edtComment.Value.Equals(rowData.GetValue<string>("comment")))
            {
                return true;
            }
            return false;
        }

        #region 单据保存相关操作

        /// <summary>
        /// 确定按钮点击。
        /// </summary>
        internal void BtnOKClick(object sender, EventArgs e)
        {

            // CheckData reports its failures through UIUtils.CheckError. Update runs only when
            // CheckDate returns true.
            CheckData();



            if (!CheckDate())
                return;
            Update();
        }

        private bool CheckDate()
        {

            #region 校验
            // Before the cashier setup is finished, entries must be dated before the cashier start
            // date. Afterwards, they must fall between that start date and the year-end date.
            if (!Service.CheckRPIniOver())
            {
                DateTime vchDate = DateTime.Parse(Form.date.Text);

                if (vchDate >= rpStartDate)
                {
                    string msg = string.Format("录单日期必须在出纳启用日期（{0}）之前。",rpDate);
                    // Once the message is dismissed, the date moves to the day before the start
                    // date, and a serial number for that day is fetched for the entry's Type.
                    MessageBox.Show(msg,
                        () =>
                        {
                            int type = PageParams.GetValue<int>("Type");
                            Form.date.Text = rpStartDate.AddDays(-1).ToString("yyyy-MM-dd");
                            Form.serialNo.Text = Service.GetSerialNo(type, Form.date.Text);
                        });
                    return false;
                }
            }
            else
            {
                DateTime vchDate = DateTime.Parse(Form.date.Text);
                if (vchDate < rpStartDate)
                {

                    // This branch allows dates on or after the start date.
                    MessageBox.Show(string.Format("录单日期不能小于出纳启用日期（{0}）。",rpDate));
                    return false;
                }

                // The upper bound comes from the server's year-end date, which is also shown in
                // the message.
                string maxDate = Service.GetYearEndDate();
                DateTime yearEndDate = DateTime.Parse(maxDate);
                if (vchDate > yearEndDate)
                {
                    MessageBox.Show(string.Format("录单日期不能大于会计期间的最大日期（{0}）。", maxDate));
                    return false;
                }
            }
            #endregion

            return true;
        }

        /// <summary>
        /// 数据校验。
        /// </summary>
        protected void CheckData()
        {
            bool isIniOver = Service.CheckRPIniOver();
            // The error fires only outside init mode while the cashier ledger has not been
            // started. The form title names what cannot be entered.
            UIUtils.CheckError(!isInit && !isIniOver, string.Format("出纳账还未启用，不能录入{0}。", Form.Title));
            // Comma-separated list of forbidden summary characters: double quote, single quote,
            // less-than and greater-than.
            string checkStr = "\",',<,>";
            UIUtils.CheckError(CommonFunc.CheckSpecialChar(checkStr, Form.summary.Text.Trim()), "摘要不能包含以下特殊字符：" + Environment.NewLine + checkStr + "。");
            string debitTotal = Form.debittotal.Text.ToString();
            string lendTotal = Form.lendtotal.Text.ToString();
            // Exactly one side must be nonzero. For example, 100 and 0 passes, 0 and 0 fails here,
            // and 100 and 50 fails on the next line.
            UIUtils.CheckError(AppUtils.ToDouble(debitTotal) == 0 && AppUtils.ToDouble(lendTotal) == 0, "借方金额和贷方金额不能同时为零。");
            UIUtils.CheckError(AppUtils.ToDouble(debitTotal) != 0 && AppUtils.ToDouble(lendTotal) != 0, "借方金额和贷方金额不能同时有值。");
            // An empty date box is refilled with the last accepted date.
            if (Form.date.Text.Equals(String.Empty))
                Form.date.Text = keepAcntDate;

        }
        /// <summary>
        /// 更新资金流水账
        /// </summary>
        protected void Update()
        {
           
            // Fetches the entry's stored bill date before saving. The bool argument is true when
            // Type is 0. The result decides whether serial renumbering applies.
            string billDate = Service.GetBillDate(PageParams.GetValue<int>("DailyAcntID"), PageParams.GetValue<int>("Type") == 0);

            HashObject rowData = new HashObject();
            rowData["Type"] = PageParams.GetValue<int>("Type");
            rowData["UpdateType"] = 1;
            // The period text "期初" is sent as period 0. Any other value is sent as an int.
            if (PageParams.GetValue<string>("period") == "期初")
            {
                rowData["Period"] = 0;
            }
            else
            {
                rowData["Period"] = PageParams.GetValue<int>("period");
            }
            rowData["DailyAcntID"] = PageParams.GetValue<int>("DailyAcntID");
            rowData["KeepAcntDate"] = Form.date.Text;
            rowData["SerialNo"] = Form.serialNo.Text;
            rowData["VchCode"] = AppUtils.ToInt32(Form.vchcode.Value.ToString());
            rowData["ATypeID"] = PageParams.GetValue<string>("atypeid");
            rowData["OtherATypeID"] = Form.otheratypeid.Text;
            rowData["ETypeID"] = Form.etype.Value.ToString();
            rowData["Summary"] = Form.summary.Text;
            rowData["DebitTotal"] = AppUtils.ToDouble(Form.debittotal.Text);
            rowData["LendTotal"] = AppUtils.ToDouble(Form.lendtotal.Text);
            rowData["SettlementType"] = Form.jtype.Value.ToString();
            rowData["SettlementNo"] = Form.settlementno.Text;
            rowData["SettlementDate"] = Form.date.Text;
            rowData["Comment"] = Form.edtComment.Text;
            rowData["IsCreateVoucher"] = Form.chkCreateVoucher.IsChecked;
            rowData["pubufts"] = PageParams.GetValue<int>("pubufts");
            // The server returns @vCount and @vMaxValue for the proposed serial number. The serial
            // is read back from the row as an int.
            IHashObject ret = Service.CheckSerialNo(rowData);
            int vCount = ret.GetValue<int>("@vCount");
            int maxValue = ret.GetValue<int>("@vMaxValue");
            int serialNo = rowData.GetValue<int>("SerialNo");
            // Renumbering applies only when the date differs from the stored bill date and either
            // vCount is nonzero or the serial skips ahead. For example, with a max of 7, serial 10
            // prompts a change to 8.
            if (billDate != DateUtils.DateToStr(Form.date.Date) && (vCount != 0 || serialNo > maxValue + 1))
            {
                string message = string.Format("当日序号{0}必须连续，系统将自动将其改为{1}。", serialNo, maxValue + 1);
                // Nothing is saved unless the user confirms. The serial then becomes max + 1
                // before ModifyData.
                MessageBox.ConfirmOk(message, () =>
                {
                    rowData["SerialNo"] = maxValue + 1;
                    Service.ModifyData(rowData, uiResult =>
                    {
                        // Negative codes from -101 to -109 report a subject, handler or settlement
                        // type that another user deleted or reclassified, or a duplicate serial.
                        // The -105 message shows the serial as originally typed.
                        int result = uiResult.GetValue<int>("ret");
                        UIUtils.CheckError(result == -101, string.Format("科目[{0}]已经被其他用户删除。", ServerContext["SubjectName"].ToString()));
                        UIUtils.CheckError(result == -102, string.Format("科目[{0}]已经被其他用户分类。", ServerContext["SubjectName"].ToString()));
                        UIUtils.CheckError(result == -103, string.Format("经办人[{0}]已经被其他用户删除。", Form.etype.Text.Trim()));
                        UIUtils.CheckError(result == -104, string.Format("经办人[{0}]已经被其他用户分类。", Form.etype.Text.Trim()));
                        UIUtils.CheckError(result == -105, string.Format("当日序号{0}重复，不能保存。", serialNo));
                        UIUtils.CheckError(result == -108, string.Format("结算方式[{0}]已经被其他用户删除。", Form.jtype.Text.Trim()));
                        UIUtils.CheckError(result == -109, string.Format("结算方式[{0}]已经被其他用户分类。", Form.jtype.Text.Trim()));

                        // The box shows the renumbered serial before the form closes.
                        Form.serialNo.Text = (maxValue + 1).ToString();
                        Form.Close(true);

                    });
                });

            }
            else
            {
                // No renumbering is needed, so the row is saved as built.
                Service.ModifyData(rowData, uiResult =>
                {
                    int result = uiResult.GetValue<int>("ret");
                    UIUtils.CheckError(result == -101, string.Format("科目[{0}]已经被其他用户删除。", ServerContext["SubjectName"].ToString()));
                    UIUtils.CheckError(result == -102, string.Format("科目[{0}]已经被其他用户分类。", ServerContext["SubjectName"].ToString()));
                    UIUtils.CheckError(result == -103, string.Format("经办人[{0}]已经被其他用户删除。", Form.etype.Text.Trim()));
                    UIUtils.CheckError(result == -104, string.Format("经办人[{0}]已经被其他用户分类。", Form.etype.Text.Trim()));
                    UIUtils.CheckError(result == -105, string.Format("当日序号{0}重复，不能保存。", serialNo));
                    UIUtils.CheckError(result == -108, string.Format("结算方式[{0}]已经被其他用户删除。", Form.jtype.Text.Trim()));
                    UIUtils.CheckError(result == -109, string.Format("结算方式[{0}]已经被其他用户分类。", Form.jtype.Text.Trim()));
                    Form.Close(true);

                });
            }

        }
        #endregion


        #region 界面方法
        /// <summary>
        /// Opens the voucher picker for this entry's subject and the selected period, passing "0"
        /// when no period is chosen.
        /// </summary>
        internal void OnVchCodeClick(object sender, EventArgs e)
        {
            VchCodeSelectAction vchCodeSelect = new VchCodeSelectAction();
            vchCodeSelect.PageParams["SubjectID"] = PageParams.GetValue<string>("atypeid");
            vchCodeSelect.PageParams["Period"] = Form.period.Value == null ? "0" : Form.period.Value.ToString();
            vchCodeSelect.PageParams["HaveSelected"] = 0;
            vchCodeSelect.Form.ShowModal();
            vchCodeSelect.Form.Ok += delegate(object sender1, System.ComponentModel.CancelEventArgs e1)
            {
                HashObject ret = new HashObject();
                ret = vchCodeSelect.Form.retRecords.Value as HashObject;
                // A null result leaves the form unchanged.
                if (ret == null)
                    return;
                //设置对应的会计凭证
                Form.period.Value = ret.GetValue<string>("Period");
                Form.vchcode.Value = ret.GetValue<string>("vchcode");
                //将凭证类别置为选中值
                Form.deVoucherType.Value = ret.GetValue<string>("counttype");

                Form.vchcode.Text = ret.GetValue<string>("voucherno");
                Form.otheratypeid.Text = ret.GetValue<string>("otherATypeId");
                Form.summary.Text = ret.GetValue<string>("summary");
                // Amounts are parsed to double and written back as text, so "100.50" becomes
                // "100.5".
                double debitTotal = AppUtils.ToDouble(ret.GetValue<string>("DebitTotal"));
                double lendTotal = AppUtils.ToDouble(ret.GetValue<string>("LendTotal"));
                Form.debittotal.Text = debitTotal.ToString();
                Form.lendtotal.Text = lendTotal.ToString();
            };


        }

        /// <summary>
        /// 借方和贷方金额为空时置零，并限制最小值。
        /// </summary>
        internal void DoTotalChange(object sender, EventArgs e)
        {
            // Empty amount boxes become "0". Values below -9999999999.99 are raised to that floor.
            // There is no upper limit here.
            if (Form.debittotal.Text.Trim() == "")
                Form.debittotal.Text = "0";
            if (Form.lendtotal.Text.Trim() == "")
                Form.lendtotal.Text = "0";
            if (AppUtils.ToDouble(Form.debittotal.Text) < -9999999999.99)
                Form.debittotal.Text = "-9999999999.99";
            if (AppUtils.ToDouble(Form.lendtotal.Text) < -9999999999.99)
                Form.lendtotal.Text = "-9999999999.99";

        }
        /// <summary>
        /// 查看凭证。
        /// </summary>
        internal void LoadVoucherClick(object sender, EventArgs e)
        {

            // A vchcode of 0 means no voucher is linked. Existence is checked on the server before
            // the voucher is opened.
            int vchCode = AppUtils.ToInt32(Form.vchcode.Value);
            UIUtils.CheckError(vchCode == 0, "流水账没有设置对应的会计凭证。");
            UIUtils.CheckError(!Service.VoucherIsExists(vchCode), "流水账没有对应的凭证信息。");
            CommonFunc.LoadVoucher(vchCode, false, false, true, null);
        }
        #endregion
        #region  事件处理


        /// <summary>
        /// 摘要键盘事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoSummaryKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Works only for Enter while system setting 153 is on, and only for a selector with
            // text in it. The text is used as the filter for the summary list.
            if (e.Key == System.Windows.Input.Key.Enter && GlobalStaticParams.CheckSysCon(153))
            {
                //仅仅显示下拉Grid时进入
                if (!(sender is XWSelectorEdit)) return;

                //文本为空不弹出。
                if (string.IsNullOrEmpty((sender as XWSelectorEdit).Text)) return;

                var summarySelector = new SummaryListAction();
                var ho = new HashObject();
                ho["isFilter"] = true;
                ho["isEnter"] = true;
                ho["BaseMode"] = "JTC";
                ho["filterStr"] = (sender as XWSelectorEdit).Text;

                summarySelector.PageParams = ho;
                summarySelector.Form.ShowModal();
                summarySelector.Form.Ok += delegate(object se, System.ComponentModel.CancelEventArgs ee)
                    {
                        // The picker's first returned item's FullName replaces the typed text.
                        // Focus then moves to the next control.
                        HiddenField records = (HiddenField)summarySelector.Form.FindControl("retRecords");
                        if (records != null)
                        {
                            (sender as XWSelectorEdit).Text = (records.Value as List<BaseInfo>)[0].FullName;
                            (sender as XWSelectorEdit).Text = (records.Value as List<BaseInfo>)[0].FullName;
                        }

                        (sender as XWSelectorEdit).FocusNext();
                    };

                // Cancelling the picker also moves focus to the next control.
                summarySelector.Form.Cancel += (se, ee) => (sender as XWSelectorEdit).FocusNext();
            }
        }

        #endregion

        #region 关闭窗口


        /// <summary>
        /// 关闭窗口时增加判断。
        /// </summary>
        internal void DoFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The close is cancelled first. It is allowed through only when nothing has changed.
            e.Cancel = true;
            if (IsDataChanged())
            {
                string message = "数据已改变，是否保存？";
                string[] btnTexts = new string[] { "  是  ", "  否  ", "  取消  " };
                // Choice 0 validates and saves, and the form closes only when the save succeeds.
                // Choice 1 closes without saving. Any other choice keeps the form open.
                MessageBox.Ask(message, btnTexts, result =>
                    {
                        switch (result)
                        {
                            case 0:
                                CheckData();
                                if (!CheckDate())
                                    return;
                                Update();
                                break;
                            case 1:
                                Form.Close(true);
                                break;
                            default: break;
                        }
                    });
            }
            else
            {
                e.Cancel = false;
            }
        }
        #endregion

        internal void DoVoucherChange(object sender, EventArgs e)
        {
            // Picking any voucher marks the entry dirty, even when the value matches the original.
            if (Form.vchcode.Value != null)
                isDataChanged = true;
        }




    }
}
