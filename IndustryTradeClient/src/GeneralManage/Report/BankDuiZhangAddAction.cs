/*
 * Drives a dialog that adds one bank-reconciliation entry for the subject given in PageParams.
 * Initialize loads the login date, the cashier start date and the next serial number from the
 * service, and keeps a snapshot of the starting field values in formData. Change handlers
 * normalise input and set isFormChanged. OK runs ConfirmAdd, which goes through CheckDate, then
 * CheckAdd, then a server check that serial numbers stay continuous, and then DoAdd. DoAdd saves
 * asynchronously and then either clears the form for the next entry or closes it. Closing with
 * unsaved changes asks whether to save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using Carpa.Collections;
using CommonClient;
using Carpa.Net;
using CommonClient.Selector;
using System.Windows.Input;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.GeneralManage.Report
{
    public class BankDuiZhangAddAction : PageAction<BankDuiZhangAddForm, IndustryTradeServer.GeneralManage.Report.Proxy.BankDuiZhangAddServiceProxy>
    {
        /// <summary>
        /// Set by the change handlers and cleared after a successful add in continue mode.
        /// IsDataChanged tests it before anything else.
        /// </summary>
        protected bool isFormChanged = false;
        /// <summary>
        /// Mirrors the cbklxsr checkbox. When true, a successful add resets the form for another
        /// entry instead of closing it.
        /// </summary>
        protected bool cbkChecked = true;
        /// <summary>
        /// Parsed start date used in date comparisons, while rpDate keeps the service's text for
        /// messages.
        /// </summary>
        protected DateTime rpStartDate;
        protected string logDate;
        protected string rpDate;
        /// <summary>
        /// Taken from PageParams and passed to GetBasicInfo and GetSerialNo.
        /// </summary>
        protected int type;
        /// <summary>
        /// When true, CheckDate allows entry even though the service reports the cashier
        /// initialisation as unfinished.
        /// </summary>
        private bool isInit = false;
        /// <summary>
        /// Snapshot of the starting field values, compared by IsDataChanged. ConfirmAdd declares a
        /// local of the same name, so sending a record leaves this snapshot untouched.
        /// </summary>
        protected IHashObject formData = new HashObject();

        public override void Initialize()
        {
            base.Initialize();
            this.type = PageParams.GetValue<int>("Type");

            isInit = PageParams.GetValue<bool>("IsInit", false);

            SetXWSelectorSelectOptions(Form.etype, new List<BaseSelectOption> { BaseSelectOption.Vague });   
            SetXWSelectorSelectOptions(Form.jtype, new List<BaseSelectOption> { BaseSelectOption.Vague });

            IHashObject retObj = (Service as IndustryTradeServer.GeneralManage.Report.Proxy.BankDuiZhangAddServiceProxy).GetBasicInfo(type);
            logDate = retObj.GetValue<string>("LogOnDate");
            string value;
            // One chained assignment writes the login date to the date box and to the snapshot.
            formData["keepacntdate"] = value = Form.date.Text = logDate;
            rpStartDate = DateTime.Parse(retObj.GetValue<string>("RPStartDate"));
            rpDate = retObj.GetValue<string>("RPStartDate");

            formData["serialno"] = value = Form.serialNo.Text = retObj.GetValue<string>("SerialNo");
            formData["summary"] = "";
            formData["settlementno"] = "";

            Form.serialNo.KeyDown += serialNo_KeyDown;
        }

        internal void serialNo_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Every V key press in the serial box is swallowed, whatever the modifiers, so neither
            // a typed V nor Ctrl+V reaches the box.
            if (e.Key == Key.V)
            {
                e.Handled = true;
            }
        }

        internal void OnFormChange(object sender, EventArgs e)
        {
            isFormChanged = true;
        }

        //数据未修改时无须保存
        bool IsDataChanged()
        {
            // Any change flagged by a handler counts as a change. Otherwise the date, settlement
            // number and summary are compared with the snapshot, and any nonzero debit or lend
            // amount also counts as a change.
            if (isFormChanged) return true;
            if (!this.Form.date.Text.Equals(formData["keepacntdate"].ToString())) return true;
            if (!Form.settlementno.Value.Equals(formData["settlementno"])) return true;
            if (!Form.summary.Value.Equals(formData["summary"])) return true;
            if(AppUtils.ToInt32(this.Form.debittotal.Value) !=0) return true;
            if(AppUtils.ToInt32(this.Form.lendtotal.Value) != 0) return true;
            return false; 
        }

        internal void OnSerialNoChange(object sender, EventArgs e)
        {
            isFormChanged = true;
            // A value that converts to zero or less becomes "0", which CheckAdd later rejects.
            if (AppUtils.ToInt32(Form.serialNo.Text) <= 0)
                Form.serialNo.Text = "0";
        }

        internal void OnDateChange(object sender, EventArgs e)
        {
            try
            {
                // A date after 2099-12-31 reverts to the last accepted date, and so does
                // unparsable text, through the catch block.
                if (DateTime.Parse(Form.date.Text) <= DateTime.Parse("2099-12-31"))
                {
                    DateTime.Parse(Form.date.Text);
                    logDate = Form.date.Text;
                }
                else
                    Form.date.Text = logDate;
            }
            catch
            {
                Form.date.Text = logDate;
            }
            // The serial number is fetched again for whatever date remains, whether or not the
            // input was accepted.
            Form.serialNo.Text = Service.GetSerialNo(type, Form.date.Text);
            isFormChanged = true;
        }

        internal void CBKChange(object sender, EventArgs e)
        {
            cbkChecked = Form.cbklxsr.IsChecked;
        }

        internal void BtnOKClick(object sender, EventArgs e)
        {
            ConfirmAdd();
            // Runs after ConfirmAdd returns, including when CheckDate stopped it or a confirmation
            // is still pending.
            formData["keepacntdate"] = Form.date.Text; 
        }

        protected void ConfirmAdd()
        {
            if (!CheckDate()) return;

            // Reaching this check requires CheckDate to pass. Amount and serial errors are raised
            // through UIUtils.CheckError.
            CheckAdd();

            HashObject formData = new HashObject();
            formData["Type"] = 2; // 银行对账
            formData["UpdateType"] = 0; // 增加
            // Defaults to period 0 when PageParams has none.
            formData["Period"] = PageParams.GetValue<int>("Period", 0);
            formData["DailyAcntID"] = 0;
            formData["KeepAcntDate"] = Form.date.Text;
            formData["SerialNo"] = Form.serialNo.Text;
            formData["VchCode"] = 0;
            formData["ATypeID"] = PageParams.GetValue<string>("SubjectID");
            formData["OtherATypeID"] = string.Empty;
            formData["ETypeID"] = Convert.ToString(Form.etype.Value);
            formData["Summary"] = Form.summary.Text;
            formData["DebitTotal"] = AppUtils.ToDouble(Form.debittotal.Text);
            formData["LendTotal"] = AppUtils.ToDouble(Form.lendtotal.Text);
            formData["SettlementType"] = Form.jtype.Value.ToString();
            formData["SettlementNo"] = Form.settlementno.Text;
            formData["SettlementDate"] = Form.date.Text;
            formData["Comment"] = string.Empty;

            // 检查当日序号是否正确            
            IHashObject ret = (Service as IndustryTradeServer.GeneralManage.Report.Proxy.BankDuiZhangAddServiceProxy).CheckSerialNo(formData);
            int vCount = ret.GetValue<int>("@vCount");  // 存在的相同序列号个数
            int maxValue = ret.GetValue<int>("@vMaxValue"); // 当日最大的序列号
            int serialNo = formData.GetValue<int>("SerialNo");
            // The typed serial is kept only when no entry already uses it and it is at most one
            // past the day's maximum. Example: maximum 5, typed 6, count 0 gives 6 <= 6, so the
            // entry is added directly. Typed 8 fails, and the user is told 8 will become 6.
            if (vCount == 0 && maxValue + 1 >= serialNo)
            {
                Form.serialNo.Text = (maxValue + 1).ToString();
                DoAdd(formData, maxValue);
            }
            else
            {
                string message = string.Format("当日序号{0}必须连续，系统将自动将其改为{1}。", serialNo, maxValue + 1);
                MessageBox.ConfirmOk(message,
                    delegate
                    {
                        // In the confirmation path, the record's serial is rewritten to the
                        // maximum plus one before saving.
                        formData["SerialNo"] = maxValue + 1;
                        DoAdd(formData, maxValue);
                    });
            }
        }

        protected void CheckAdd()
        {
            int ino = int.Parse(Form.serialNo.Text);
            // The serial must be positive. Exactly one amount may be nonzero: debit 100 with lend
            // 0 passes, while 0/0 or 50/50 fails.
            UIUtils.CheckError(ino <= 0, "当日序号只能为正数。");

            string debittotal = Form.debittotal.Text.ToString();
            string lendtotal = Form.lendtotal.Text.ToString();
            UIUtils.CheckError(AppUtils.ToDouble(debittotal) == 0 && AppUtils.ToDouble(lendtotal) == 0, "借方金额和贷方金额不能同时为零。");
            UIUtils.CheckError(AppUtils.ToDouble(debittotal) != 0 && AppUtils.ToDouble(lendtotal) != 0, "借方金额和贷方金额不能同时有值。");
        }

        protected bool CheckDate()
        {
            bool isRPIniOver = Service.CheckRPIniOver();
            // Blocks entry while cashier initialisation is unfinished, unless the page was opened
            // with IsInit.
            UIUtils.CheckError(!isInit && !isRPIniOver, string.Format("出纳账还未启用，不能录入{0}。", Form.Title));

            // An empty date falls back to the login date.
            if (Form.date.Text.Equals(string.Empty))
                Form.date.Text = logDate;

            // Before initialisation is over, entries must be dated before the cashier start date.
            if (!isRPIniOver)
            {
                DateTime time = DateTime.Parse(Form.date.Text);
                if (time >= rpStartDate)
                {
                    string message = string.Format("录单日期必须在出纳启用日期（{0}）之前。", rpDate);
                    MessageBox.Show(message, 
                        delegate
                        {
                            // In the message callback, the date moves to the day before the start
                            // date and the serial is fetched for it. The method has already
                            // returned false at this point.
                            type = PageParams.GetValue<int>("Type");
                            Form.date.Text = rpStartDate.AddDays(-1).ToString("yyyy-MM-dd");
                            Form.serialNo.Text = Service.GetSerialNo(type, Form.date.Text);
                        });
                    return false;
                }
            }
            else
            {
                DateTime time = DateTime.Parse(Form.date.Text);
                // After initialisation, the date must lie between the cashier start date and the
                // year-end date from the service, inclusive.
                if (time < rpStartDate)
                {
                    string message = string.Format("录单日期不能小于出纳启用日期（{0}）。", rpDate);
                    MessageBox.Show(message);
                    return false;
                }

                string maxDate = Service.GetYearEndDate();
                DateTime maxTime = DateTime.Parse(maxDate);
                if (time > maxTime)
                {
                    string messageMaxDate = string.Format("录单日期不能大于会计期间的最大日期（{0}）。", maxDate);
                    MessageBox.Show(messageMaxDate);
                    return false;
                }

            }	
            return true;
        }
        protected void DoAdd(HashObject formData, int maxValue)
        {
            (Service as IndustryTradeServer.GeneralManage.Report.Proxy.BankDuiZhangAddServiceProxy).AddBill(formData, delegate(IHashObject result)
            {
                int retValue = result.GetValue<int>("ret");
                // Negative return codes report that the subject, the handler or the settlement
                // type was deleted or reclassified by another user. The subject name comes from
                // ServerContext.
                UIUtils.CheckError(retValue == -101, string.Format("科目[{0}]已经被其他用户删除。", ServerContext["SubjectName"].ToString()));
                UIUtils.CheckError(retValue == -102, string.Format("科目[{0}]已经被其他用户分类。", ServerContext["SubjectName"].ToString()));
                UIUtils.CheckError(retValue == -103, string.Format("经办人[{0}]已经被其他用户删除。", Form.etype.Text.Trim()));
                UIUtils.CheckError(retValue == -104, string.Format("经办人[{0}]已经被其他用户分类。", Form.etype.Text.Trim()));
                UIUtils.CheckError(retValue == -108, string.Format("结算方式[{0}]已被其他用户删除。", Form.jtype.Text.Trim()));
                UIUtils.CheckError(retValue == -109, string.Format("结算方式[{0}]已被其他用户分类。", Form.jtype.Text.Trim()));

                // Continue mode keeps the date and settlement type, advances the serial and clears
                // the other inputs.
                if (cbkChecked)
                {
                    string outDailyAcntID = result.GetValue<string>("@OutDailyAcntID");
                    // The serial advances only when the saved serial is at least the earlier
                    // maximum. Example: maximum 5 and saved 6 give 7.
                    if (maxValue <= result.GetValue<int>("@OutSerialNo"))
                        Form.serialNo.Text = (result.GetValue<int>("@OutSerialNo") + 1).ToString();
                    Form.summary.Text = null;
                    Form.debittotal.Text = "0";
                    Form.lendtotal.Text = "0";
                    Form.settlementno.Text = null;
                    Form.etype.Value = null;
                    isFormChanged = false;
                }
                else
                    Form.Close(true);
            });
        }

        /// 设置选择器选择项
        protected void SetXWSelectorSelectOptions(XWSelectorEdit seEdit, List<BaseSelectOption> selectOptions)
        {
            // Selector pages read the options from the SelectOption entry of their page params.
            seEdit.SelectorPageParams["SelectOption"] = selectOptions;
        }


        #region 金额改变事件
        internal void DoTotalChange(object sender, EventArgs e)
        {
            // Blank amounts become "0", and values below -9999999999.99 are raised to that bound.
            // Only this lower bound is applied here.
            if (Form.debittotal.Text.Trim() == "")
                Form.debittotal.Text = "0";
            if (Form.lendtotal.Text.Trim() == "")
                Form.lendtotal.Text = "0";
            if (Convert.ToDouble(Form.debittotal.Text) < -9999999999.99)
            {
                Form.debittotal.Text = "-9999999999.99";
            }
            if (Convert.ToDouble(Form.lendtotal.Text) < -9999999999.99)
            {
                Form.lendtotal.Text = "-9999999999.99";
            }
            isFormChanged = true;
        }
        #endregion 金额改变事件


        internal void DoSummaryKeyDown(object sender, KeyEventArgs e)
        {
            // Acts only on Enter, and only while GlobalStaticParams.CheckSysCon(153) is true.
            if (e.Key == Key.Enter && GlobalStaticParams.CheckSysCon(153))
            {
                if (!(sender is XWSelectorEdit)) return;
                if (string.IsNullOrEmpty((sender as XWSelectorEdit).Text)) return;
                SummaryListAction summarySelector = new SummaryListAction();

                // 查询数据库字段赋初始值
                IHashObject obj = new HashObject();
                // The summary selector opens filtered on the text already typed.
                obj["isFilter"] = true;
                obj["isEnter"] = true;
                obj["BaseMode"] = "JTC";
                obj["filterStr"] = (sender as XWSelectorEdit).Text;
                summarySelector.PageParams = obj;

                summarySelector.Form.ShowModal();
                #region 摘要内容输入框Ok 事件
                summarySelector.Form.Ok += delegate(object se, CancelEventArgs ee)
                {
                    // On Ok, the first returned record's FullName replaces the text. Focus then
                    // moves on whether or not retRecords was found.
                    HiddenField retControl = summarySelector.Form.FindControl("retRecords") as HiddenField;
                    if (retControl != null)
                    {
                        (sender as XWSelectorEdit).Text = (retControl.Value as List<BaseInfo>)[0].FullName;
                        (sender as XWSelectorEdit).Text = (retControl.Value as List<BaseInfo>)[0].FullName;
                        //获取焦点
                        (sender as XWSelectorEdit).FocusNext();
                       }
                    else
                        (sender as XWSelectorEdit).FocusNext();
                };
                #endregion
                summarySelector.Form.Cancel += delegate(object se, CancelEventArgs ee)
                {
                    (sender as XWSelectorEdit).FocusNext();
                };
            }
        }

        #region 窗体将要关闭时的动作
        internal void DoFormClosing(object sender, CancelEventArgs e)
        {
            // Closing is cancelled up front and allowed only when nothing changed. Otherwise the
            // prompt's answer decides what happens.
            e.Cancel = true;
            if (IsDataChanged())
            {
                string message = "数据已改变，是否保存？";
                string[] buttons = new string[] { "  是  ", "  否  ", "  取消  " };
                MessageBox.Ask(message, buttons,
                    (result) =>
                    {
                        // Yes clears cbkChecked so that a successful add closes the form, and No
                        // closes it at once. Cancel matches no case and leaves the dialog open.
                        switch (result)
                        {
                            case 0://是
                            case 1://否
                                if (result == 0)
                                {
                                    cbkChecked = false;
                                    ConfirmAdd();
                                }
                                else
                                {
                                    Form.Close(true);
                                }
                                break;
                        }
                    });
            }
            else
            {
                e.Cancel = false;
            }
        }
        #endregion

        public BankDuiZhangAddAction(BankDuiZhangAddForm form)
            : base(form)
        {
        }

        public BankDuiZhangAddAction()
        {
        }

        protected override BankDuiZhangAddForm CreateForm()
        {
            // The form layout is loaded from this gaml resource path.
            return GamlReader.LoadForm<BankDuiZhangAddForm>("GeneralManage/Report/BankDuiZhangAdd.gaml");
        }
    }
}
