/*
 * Backs a dialog for entering one account's opening balances, optionally broken down by assistant
 * items: department, employee, vendor, customer, project, quantity and foreign currency.
 * Initialize calls BindData, which reads the account snapshot from ServerContext and sets the
 * flags that the later steps read. It then sets up the controls and fills them from any existing
 * row. OnEditChanged keeps the year-start, debit, credit and closing fields consistent as they are
 * edited, and refreshes the average-rate labels. BtnOkClick validates through CheckWriteData,
 * re-checking the account against the server, then saves through one of two service calls
 * depending on whether the assistant panel is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galbenia.Windows;
using Carpa.Collections;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Carpa.Net;
using System.Windows;
using Galbenia.Windows.Common;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class IniAddAssistantAction : PageAction<IniAddAssistantForm, IniAddAssistantServiceProxy>
    {
        /// <summary>
        /// Balance direction from the IniLabel snapshot: "d" is shown as debit and anything else as
        /// credit. At save time, the closing balance is split only for "d" or "l".
        /// </summary>
        private string direction;//方向
        /// <summary>
        /// Set in SelectorEnable from "ishasforeign". Read by ShowLblRate and the save checks, so
        /// it must be set before BindControlData runs.
        /// </summary>
        private bool isHasForeign;
        private bool isHasAssistant;//需有辅助核算项目
        /// <summary>
        /// Upper bound on the absolute value of any computed or entered balance, used by every
        /// range check in this class.
        /// </summary>
        private const double MAXNUMBER = 9999999999999;//最大值
        private const string ERROR = "此录入数据造成其它数据超出了最大最小数据范围，请重新录入。";
        private const string ASSISTANTERROR = "该科目有核算{0}的辅助指标，因此{1}不能为空值，请重新输入。";
        private const string MAXERROR = "{0}的{1}不在最大最小数据范围内，请重新录入。";
        /// <summary>
        /// True for profit-and-loss accounts. For these, the debit and credit fields mirror each
        /// other, the year-start and closing fields are disabled, and the single amount is saved as
        /// "debitlend".
        /// </summary>
        private bool IsInOutAtype;//是否是损益类科目

        public IniAddAssistantAction(IniAddAssistantForm form)
            : base(form)
        {
        }

        public IniAddAssistantAction() { }

        protected override IniAddAssistantForm CreateForm()
        {
            return GamlReader.LoadForm<IniAddAssistantForm>("FAManage/BusinessManage/IniAddAssistant.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            BindData();
        }

        /// <summary>
        /// The order matters: direction, IsInOutAtype and isHasAssistant must be set before
        /// SelectorEnable reads them. SelectorEnable sets isHasForeign, which BindControlData's
        /// call to ShowLblRate needs.
        /// </summary>
        private void BindData()
        {
            var iniLabel = ServerContext["IniLabel"] as IHashObject;
            Form.lblFullname.Text = iniLabel.GetValue<string>("fullname");
            direction = iniLabel.GetValue<string>("direction");
            Form.lblDirect.Text = direction == "d" ? "借" : "贷";
            Form.lblForeign.Text = "外币币种: " + iniLabel.GetValue<string>("foreignsign") + "|" + iniLabel.GetValue<string>("foreignname");
            IsInOutAtype = Convert.ToBoolean(ServerContext["IsInOutAtype"]);
            isHasAssistant = PageParams.GetValue<bool>("IsHasAssistant");//需有辅助核算项目
            SelectorEnable(iniLabel);
            SetSelectorOptions();
            BindControlData();
        }

        private void SetSelectorOptions()
        {
            // Each of the five assistant selectors is offered the HaveAll option.
            Form.dtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.HaveAll };
            Form.etype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.HaveAll };
            Form.bstype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.HaveAll };
            Form.bctype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.HaveAll };
            Form.mtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.HaveAll };
        }

        private void SelectorEnable(IHashObject rowData)
        {
            // Saving is disabled when the context's "isAccount" flag is true.
            Form.btnOK.IsEnabled = !Convert.ToBoolean(ServerContext["isAccount"]);
            if (isHasAssistant)
            {
                Form.pnAssistant.IsVisible = true;
                Form.lblFullname.Width = 445;
                Form.dtype.IsEnabled = rowData.GetValue<bool>("hasdepartment");
                Form.etype.IsEnabled = rowData.GetValue<bool>("hasemployee");
                Form.bstype.IsEnabled = rowData.GetValue<bool>("hasvender");
                Form.bctype.IsEnabled = rowData.GetValue<bool>("hascustomer");
                Form.mtype.IsEnabled = rowData.GetValue<bool>("hasitem");
                Form.edtLastQty.IsEnabled = rowData.GetValue<bool>("hasqty");
                // The foreign-currency picker is editable only when the account uses foreign
                // currency and the snapshot names no currency yet.
                Form.edtForeign.IsEnabled = rowData.GetValue<bool>("ishasforeign") && string.IsNullOrEmpty(rowData.GetValue<string>("foreignname"));
            }
            else
            {
                Form.pnAssistant.IsVisible = false;
                Form.edtLastQty.IsVisible = false;
                // Without assistants the quantity field is hidden as well as the panel.
                Form.lblFullname.Width = 250;
            }
            isHasForeign = rowData.GetValue<bool>("ishasforeign");
            // The currency caption is shown only when the assistant panel is hidden, since the
            // panel carries its own currency picker.
            Form.lblForeign.IsVisible = isHasForeign && !Form.pnAssistant.IsVisible;
            if (isHasForeign)
            {
                Form.edtYearTotal.Label = "本币";
                Form.edtDebitTotal.Label = "借方   本币";
                Form.edtLendTotal.Label = "贷方   本币";
                Form.edtLastTotal.Label = "本币";
                Form.vSelHeight1.Height = 6;
                Form.vSelHeight2.Height = 6;
                Form.vSelHeight3.Height = 6;
                Form.vSelHeight4.Height = 6;
                Form.vSelHeight5.Height = 6;
                Form.vSelHeight6.Height = 5;
            }
            else
            {
                Form.edtYearTotal.Label = "年初余额";
                Form.edtDebitTotal.Label = "借方";
                Form.edtLendTotal.Label = "贷方";
                Form.edtLastTotal.Label = "期初余额";
                Form.edtYearTotalForeign.IsVisible = false;
                Form.edtDebitTotalForeign.IsVisible = false;
                Form.edtLendTotalForeign.IsVisible = false;
                Form.edtLastTotalForeign.IsVisible = false;
                Form.lblHL1.IsVisible = false;
                Form.lblHL2.IsVisible = false;
                Form.lblHL3.IsVisible = false;
                Form.lblHL4.IsVisible = false;
                // With no foreign columns, the home-currency fields are widened to fill the space,
                // and the spacer heights change to keep the layout aligned.
                Form.edtYearTotal.Width = 250;
                Form.edtDebitTotal.Width = 250;
                Form.edtDebitTotal.LabelAlignLength = 4;
                Form.edtLendTotal.Width = 250;
                Form.edtLendTotal.LabelAlignLength = 4;
                Form.edtLastTotal.Width = 250;
                Form.edtLastQty.Width = 250;
                Form.lblFullname.Width = Form.lblFullname.Width - 60;
                Form.edtForeign.IsVisible = false;
                Form.vSelHeight1.Height = 11;
                Form.vSelHeight2.Height = 11;
                Form.vSelHeight3.Height = 11;
                Form.vSelHeight4.Height = 11;
                Form.vSelHeight5.IsVisible = false;
                Form.vSelHeight6.Height = 19;
            }
            Form.edtYearTotal.IsEnabled = !IsInOutAtype;
            Form.edtYearTotalForeign.IsEnabled = !IsInOutAtype;
            Form.edtLastTotal.IsEnabled = !IsInOutAtype;
            Form.edtLastTotalForeign.IsEnabled = !IsInOutAtype;
            // This keeps whatever state the assistant branch gave the quantity field (enabled only
            // when "hasqty"), and additionally disables it for profit-and-loss accounts.
            Form.edtLastQty.IsEnabled = Form.edtLastQty.IsEnabled && !IsInOutAtype;
        }

        private void BindControlData()
        {
            // A missing "controlData" list means a new entry. In that case only the account's
            // default foreign currency is fetched, asynchronously, and every amount keeps its
            // initial value.
            if (ServerContext["controlData"] as IList == null)
            {
                Service.GetAtypeForeignInfo(PageParams["atypeId"].ToString(), retHash =>
                {
                    if (retHash != null)
                    {
                        // The selected value is set in the callback, while the display text is
                        // posted through the Dispatcher so it is applied after the value.
                        Form.edtForeign.Value = retHash.GetValue<string>("foreignid");
                        Form.Dispatcher.BeginInvoke(() =>
                        {
                            Form.edtForeign.Text = retHash.GetValue<string>("foreignname");
                        });
                    }
                });
            }
            else
            {
                // Only the first row of the list is used.
                var data = (ServerContext["controlData"] as IList)[0] as IHashObject;
                if (isHasAssistant)
                {
                    Form.dtype.Value = data.GetValue<string>("dtypeid");
                    Form.etype.Value = data.GetValue<string>("etypeid");
                    Form.bstype.Value = data.GetValue<string>("btypeid");
                    Form.bctype.Value = data.GetValue<string>("clientid");
                    Form.mtype.Value = data.GetValue<string>("mtypeid");
                    Form.edtForeign.Value = data.GetValue<string>("foreignid");
                    // The selector names are posted through the Dispatcher after the ids are
                    // assigned above.
                    Form.Dispatcher.BeginInvoke(() =>
                    {
                        Form.dtype.Text = data.GetValue<string>("dtypename");
                        Form.etype.Text = data.GetValue<string>("etypename");
                        Form.bstype.Text = data.GetValue<string>("btypename");
                        Form.bctype.Text = data.GetValue<string>("clientname");
                        Form.mtype.Text = data.GetValue<string>("mtypename");
                        Form.edtForeign.Text = data.GetValue<string>("foreignname");
                    });
                }
                Form.edtYearTotal.Value = data.GetValue<double>("yeartotal");
                Form.edtYearTotalForeign.Value = data.GetValue<double>("wyeartotal");
                Form.edtDebitTotal.Value = data.GetValue<double>("debit00");
                Form.edtDebitTotalForeign.Value = data.GetValue<double>("wdebit00");
                Form.edtLendTotal.Value = data.GetValue<double>("lend00");
                Form.edtLendTotalForeign.Value = data.GetValue<double>("wlend00");
                Form.edtLastTotal.Value = data.GetValue<double>("qctotal");
                Form.edtLastTotalForeign.Value = data.GetValue<double>("wqctotal");
                Form.edtLastQty.Value = data.GetValue<double>("qty");
                // For profit-and-loss accounts, both the debit and credit fields show the single
                // "debitlend" amount, replacing the values loaded just above. The same happens for
                // the foreign pair.
                if (IsInOutAtype)
                {
                    Form.edtDebitTotal.Value = data.GetValue<double>("debitlend");
                    Form.edtDebitTotalForeign.Value = data.GetValue<double>("wdebitlend");
                    Form.edtLendTotal.Value = data.GetValue<double>("debitlend");
                    Form.edtLendTotalForeign.Value = data.GetValue<double>("wdebitlend");
                }
                ShowLblRate();
            }
        }

        /// <summary>
        /// Each label is filled only when both the home and foreign amounts are non-zero and the
        /// account uses foreign currency. This also keeps CalExcRate from dividing by zero.
        /// </summary>
        private void ShowLblRate()
        {
            if (Convert.ToDouble(Form.edtYearTotal.Value) != 0 && Convert.ToDouble(Form.edtYearTotalForeign.Value) != 0 && isHasForeign)
                Form.lblHL1.Text = CalExcRate(Form.edtYearTotal.Value, Form.edtYearTotalForeign.Value);
            else
                Form.lblHL1.Text = string.Empty;
            if (Convert.ToDouble(Form.edtDebitTotal.Value) != 0 && Convert.ToDouble(Form.edtDebitTotalForeign.Value) != 0 && isHasForeign)
                Form.lblHL2.Text = CalExcRate(Form.edtDebitTotal.Value, Form.edtDebitTotalForeign.Value);
            else
                Form.lblHL2.Text = string.Empty;
            if (Convert.ToDouble(Form.edtLendTotal.Value) != 0 && Convert.ToDouble(Form.edtLendTotalForeign.Value) != 0 && isHasForeign)
                Form.lblHL3.Text = CalExcRate(Form.edtLendTotal.Value, Form.edtLendTotalForeign.Value);
            else
                Form.lblHL3.Text = string.Empty;
            if (Convert.ToDouble(Form.edtLastTotal.Value) != 0 && Convert.ToDouble(Form.edtLastTotalForeign.Value) != 0 && isHasForeign)
                Form.lblHL4.Text = CalExcRate(Form.edtLastTotal.Value, Form.edtLastTotalForeign.Value);
            else
                Form.lblHL4.Text = string.Empty;
        }

        private string CalExcRate(object total, object foreignTotal)
        {
            // The rate is the home amount divided by the foreign amount. For example, 700 and 100
            // give "7.000000", formatted to six decimals.
            double dTotal = Convert.ToDouble(total) / Convert.ToDouble(foreignTotal);
            return string.Format("平均汇率：{0}", dTotal.ToString("f6"));
        }

        /// <summary>
        /// The sender's Tag selects the field group: 1 for home-currency fields and 2 for
        /// foreign-currency fields. Any other tag only refreshes the rate labels.
        /// </summary>
        internal void OnEditChanged(object sender, EventArgs e)
        {
            int key = AppUtils.ToInt32((sender as NumberEdit).Tag);
            double yearTotal, debitTotal, lendTotal, lastTotal;
            if (key == 1)
            {
                if (IsInOutAtype)
                {
                    // For profit-and-loss accounts, whichever of debit or credit was edited is
                    // copied to the other.
                    if (sender == Form.edtDebitTotal)
                        Form.edtLendTotal.Value = Form.edtDebitTotal.Value;
                    else
                        Form.edtDebitTotal.Value = Form.edtLendTotal.Value;
                }
                else
                {
                    yearTotal = Convert.ToDouble(Form.edtYearTotal.Value);
                    debitTotal = Convert.ToDouble(Form.edtDebitTotal.Value);
                    lendTotal = Convert.ToDouble(Form.edtLendTotal.Value);
                    lastTotal = Convert.ToDouble(Form.edtLastTotal.Value);
                    // Editing the closing balance recomputes the year-start balance. For a debit
                    // account, year = last + credit − debit, so last 120, credit 10 and debit 30
                    // give 100. For a credit account, year = last + debit − credit.
                    if (sender == Form.edtLastTotal)
                    {
                        if (direction == "d")
                            yearTotal = lastTotal + lendTotal - debitTotal;
                        else
                            yearTotal = lastTotal + debitTotal - lendTotal;
                        // The out-of-range check is made before the year-start field is written.
                        UIUtils.CheckError(Math.Abs(yearTotal) > MAXNUMBER, ERROR);
                        Form.edtYearTotal.Value = yearTotal;
                    }
                    else
                    {
                        // Editing any other home field recomputes the closing balance. For a debit
                        // account, last = year + debit − credit, so year 100, debit 30 and credit
                        // 10 give 120. For a credit account, it is year − debit + credit, giving
                        // 80.
                        if (direction == "d")
                            lastTotal = yearTotal + debitTotal - lendTotal;
                        else
                            lastTotal = yearTotal - debitTotal + lendTotal;
                        Form.edtLastTotal.Value = lastTotal;
                        UIUtils.CheckError(Math.Abs(lastTotal) > MAXNUMBER, ERROR);
                    }
                }
            }
            else if (key == 2)
            {
                if (IsInOutAtype)
                {
                    if (sender == Form.edtDebitTotalForeign)
                        Form.edtLendTotalForeign.Value = Form.edtDebitTotalForeign.Value;
                    else
                        Form.edtDebitTotalForeign.Value = Form.edtLendTotalForeign.Value;
                }
                else
                {
                    // This is the same rule as the home-currency branch above, applied to the
                    // foreign-currency fields.
                    yearTotal = Convert.ToDouble(Form.edtYearTotalForeign.Value);
                    debitTotal = Convert.ToDouble(Form.edtDebitTotalForeign.Value);
                    lendTotal = Convert.ToDouble(Form.edtLendTotalForeign.Value);
                    lastTotal = Convert.ToDouble(Form.edtLastTotalForeign.Value);
                    if (sender == Form.edtLastTotalForeign)
                    {
                        if (direction == "d")
                            yearTotal = lastTotal + lendTotal - debitTotal;
                        else
                            yearTotal = lastTotal + debitTotal - lendTotal;
                        UIUtils.CheckError(Math.Abs(yearTotal) > MAXNUMBER, ERROR);
                        Form.edtYearTotalForeign.Value = yearTotal;
                    }
                    else
                    {
                        if (direction == "d")
                            lastTotal = yearTotal + debitTotal - lendTotal;
                        else
                            lastTotal = yearTotal - debitTotal + lendTotal;
                        Form.edtLastTotalForeign.Value = lastTotal;
                        UIUtils.CheckError(Math.Abs(lastTotal) > MAXNUMBER, ERROR);
                    }
                }
            }
            // The rates are recomputed after every edit, because any of the four amount pairs may
            // have changed.
            ShowLblRate();
        }

        internal void BtnOkClick(object sender, EventArgs e)
        {
            // Profit-and-loss accounts send zero debit, credit and closing amounts. The mirrored
            // debit field is sent as "debitlend" instead.
            double debitTotal = IsInOutAtype ? 0 : Convert.ToDouble(Form.edtDebitTotal.Value);
            double lendTotal = IsInOutAtype ? 0 : Convert.ToDouble(Form.edtLendTotal.Value);
            double lastTotal = IsInOutAtype ? 0 : Convert.ToDouble(Form.edtLastTotal.Value);
            double debitTotalForeign = IsInOutAtype ? 0 : Convert.ToDouble(Form.edtDebitTotalForeign.Value);
            double lendTotalForeign = IsInOutAtype ? 0 : Convert.ToDouble(Form.edtLendTotalForeign.Value);
            double lastTotalForeign = IsInOutAtype ? 0 : Convert.ToDouble(Form.edtLastTotalForeign.Value);
            double debitlend = IsInOutAtype ? Convert.ToDouble(Form.edtDebitTotal.Value) : 0;
            double debitlendForeign = IsInOutAtype ? Convert.ToDouble(Form.edtDebitTotalForeign.Value) : 0;

            // The closed-period check and CheckWriteData both run before either save call, so a
            // rejected entry is never sent.
            UIUtils.CheckError(Service.CheckIniover(), "期初已结账，不能修改数据。");
            CheckWriteData(lastTotal);//检查数据有效性
            if (!Form.pnAssistant.IsVisible)//只有科目
            {
                debitlend = IsInOutAtype ? Convert.ToDouble(Form.edtDebitTotal.Value) : 0;
                debitlendForeign = IsInOutAtype ? Convert.ToDouble(Form.edtDebitTotalForeign.Value) : 0;
                // The values are matched to the key array by position, so both arrays must stay
                // the same length and in the same order. Here cMode is "W", DTypeId is empty and
                // foreignid is 0.
                Service.SaveNotHaveAssistantData(new HashObject(new string[]{"cMode","typeid","DTypeId","debit","lend","qctotal",
                    "debitlend","wdebit","wlend","wqctotal","wdebitlend","foreignid"},
                    "W",PageParams.GetValue<string>("atypeId"),"",debitTotal,lendTotal,lastTotal,
                    debitlend,debitTotalForeign,lendTotalForeign,lastTotalForeign,debitlendForeign,0));
            }
            else
            {
                // The closing balance goes to the debit side for direction "d" and to the credit
                // side for "l". Any other direction leaves both at zero.
                double debit00 = direction == "d" ? lastTotal : 0;
                double lend00 = direction == "l" ? lastTotal : 0;
                double debitttl00 = direction == "d" ? lastTotalForeign : 0;
                double lendttl00 = direction == "l" ? lastTotalForeign : 0;
                // This is also positional: debitTotal lands under "debit00", lendTotal under
                // "lend00", and the split closing amounts under "debitttl00" and "lendttl00".
                // BindControlData reads "debit00" back into the debit field. The mode comes from
                // the "state" page parameter.
                Service.SaveAssistantData(new HashObject(new string[]{"cMode","hstypeid","atypeid","dtypeid","btypeid","etypeid","clientid","mtypeid",
                "qty","debit00","lend00","debitttl00","lendttl00","debitlend","wdebit00","wlend00","wdebitttl00","wlendttl00","wdebitlend","foreignid"},
                    PageParams["state"].ToString(),PageParams.GetValue<int>("hstypeid"),PageParams["atypeId"].ToString(),Form.dtype.Value.ToString(),
                    Form.bstype.Value.ToString(),Form.etype.Value.ToString(),Form.bctype.Value.ToString(),Form.mtype.Value.ToString(),
                    Convert.ToDouble(Form.edtLastQty.Value),debitTotal,lendTotal,debit00,
                    lend00,debitlend,debitTotalForeign,lendTotalForeign,debitttl00,lendttl00,debitlendForeign,AppUtils.ToInt32(Form.edtForeign.Value)));
            }
            // DoOk is reached only after the save call has been issued.
            Form.DoOk();
        }

        /// <summary>
        /// Runs the input rules first, then compares the account snapshot taken at open time with
        /// fresh server data, and finally checks the range limits.
        /// </summary>
        private void CheckWriteData(double lastTotal)
        {
            // The product of amount and quantity must not be negative. For example, amount 500
            // with quantity −2 gives −1000 and is rejected, while a quantity of zero always
            // passes.
            UIUtils.CheckError(lastTotal * Convert.ToDouble(Form.edtLastQty.Value) < 0, "系统要求期初金额和期初数量必须是同为正数或者同为负数或者期初数量为零，请重新输入。");
            // An assistant selector must have a value only when the panel is shown and that
            // selector was enabled from the account's flags.
            UIUtils.CheckError(Form.pnAssistant.IsVisible && Form.dtype.IsEnabled && string.IsNullOrEmpty((Form.dtype.Value).ToString()), string.Format(ASSISTANTERROR, "部门", "公司部门"));
            UIUtils.CheckError(Form.pnAssistant.IsVisible && Form.bstype.IsEnabled && string.IsNullOrEmpty((Form.bstype.Value).ToString()), string.Format(ASSISTANTERROR, "供应商", "供应商"));
            UIUtils.CheckError(Form.pnAssistant.IsVisible && Form.etype.IsEnabled && string.IsNullOrEmpty((Form.etype.Value).ToString()), string.Format(ASSISTANTERROR, "个人往来", "公司职员"));
            UIUtils.CheckError(Form.pnAssistant.IsVisible && Form.bctype.IsEnabled && string.IsNullOrEmpty((Form.bctype.Value).ToString()), string.Format(ASSISTANTERROR, "客户", "客户"));
            UIUtils.CheckError(Form.pnAssistant.IsVisible && Form.mtype.IsEnabled && string.IsNullOrEmpty((Form.mtype.Value).ToString()), string.Format(ASSISTANTERROR, "项目", "项目"));
            // With the panel shown and no currency chosen (id ≤ 0), any non-zero foreign amount is
            // rejected.
            if (Form.pnAssistant.IsVisible && AppUtils.ToInt32(Form.edtForeign.Value) <= 0)
            {
                double yearTotal = AppUtils.ToTotal(Form.edtYearTotalForeign.Value);
                double debitTotal = AppUtils.ToTotal(Form.edtDebitTotalForeign.Value);
                double lendTotal = AppUtils.ToTotal(Form.edtLendTotalForeign.Value);
                double lastTotalForeign = AppUtils.ToTotal(Form.edtLastTotalForeign.Value);
                UIUtils.CheckError((yearTotal != 0 || debitTotal != 0 || lendTotal != 0) || lastTotalForeign != 0, "该科目有核算外币的辅助指标，并且录入了外币的期初数据，因此外币不能为空值，请重新输入。");
            }
            var iniLabel = ServerContext["IniLabel"] as IHashObject;
            // The account's assistant settings are re-read from the server here, so they can be
            // compared against the snapshot in IniLabel.
            var atypeData = Service.GetAtypeAssistantInfo(PageParams["atypeId"].ToString());
            int foreignid = atypeData.GetValue<int>("checkwaibiid");
            if (Form.pnAssistant.IsVisible)
            {
                int intid = 0;
                if (!string.IsNullOrEmpty(Form.edtForeign.Text.Trim()))
                    intid = AppUtils.ToInt32(Form.edtForeign.Value);
                // The currency comparison is skipped when no currency is chosen and the "state"
                // parameter is "u". Otherwise a server currency (id > 0) must match the chosen
                // one.
                if (intid > 0 || !PageParams.GetValue<string>("state", "").Equals("u"))
                    UIUtils.CheckError(foreignid > 0 && foreignid != intid, string.Format("科目“{0}”的外币核算信息已变更，不能保存数据。", Form.lblFullname.Text));
            }
            else
            {
                // Without the panel, the foreign-currency flag must still match the server's, and
                // a foreign account must still have a currency id.
                UIUtils.CheckError(isHasForeign != atypeData.GetValue<bool>("ishasforeign"), string.Format("科目“{0}”的辅助核算已被修改，不能保存数据。", Form.lblFullname.Text));
                UIUtils.CheckError(isHasForeign && foreignid <= 0, string.Format("科目“{0}”的辅助核算已被修改，不能保存数据。", Form.lblFullname.Text));
            }
            // This fails if any of the six assistant flags or the foreign flag differs from the
            // snapshot. The message takes the account name as its format argument.
            UIUtils.CheckError((iniLabel.GetValue<bool>("hasdepartment") != atypeData.GetValue<bool>("hasdepartment")
                || iniLabel.GetValue<bool>("hasemployee") != atypeData.GetValue<bool>("hasemployee")
                || iniLabel.GetValue<bool>("hasvender") != atypeData.GetValue<bool>("hasvender")
                || iniLabel.GetValue<bool>("hascustomer") != atypeData.GetValue<bool>("hascustomer")
                || iniLabel.GetValue<bool>("hasitem") != atypeData.GetValue<bool>("hasitem")
                || iniLabel.GetValue<bool>("hasqty") != atypeData.GetValue<bool>("hasqty"))
                || iniLabel.GetValue<bool>("ishasforeign") != atypeData.GetValue<bool>("ishasforeign"), "科目{0}的辅助核算已被修改，不能保存数据。", Form.lblFullname.Text);
            // When the account restricts projects to an item id, the first five characters of the
            // chosen project id must equal it.
            if (!string.IsNullOrEmpty(atypeData.GetValue<string>("itemid")))
                UIUtils.CheckError(Form.pnAssistant.IsVisible && Form.mtype.IsEnabled && (Form.mtype.Value).ToString().Substring(0, 5) != atypeData.GetValue<string>("itemid"), "您选择的项目不是该科目能核算的项目，请重新选择。");
            // The foreign balances are range-checked only for foreign accounts, while the home
            // balances are always checked.
            UIUtils.CheckError(isHasForeign && Math.Abs(Convert.ToDouble(Form.edtYearTotalForeign.Value)) > MAXNUMBER, string.Format(MAXERROR, "年初余额", "外币"));
            UIUtils.CheckError(isHasForeign && Math.Abs(Convert.ToDouble(Form.edtLastTotalForeign.Value)) > MAXNUMBER, string.Format(MAXERROR, "期初余额", "外币"));
            UIUtils.CheckError(Math.Abs(Convert.ToDouble(Form.edtYearTotal.Value)) > MAXNUMBER, string.Format(MAXERROR, "年初余额", "本币"));
            UIUtils.CheckError(Math.Abs(Convert.ToDouble(Form.edtLastTotal.Value)) > MAXNUMBER, string.Format(MAXERROR, "期初余额", "本币"));
        }
    }
}
