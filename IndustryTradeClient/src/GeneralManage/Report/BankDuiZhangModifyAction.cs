/*
 * Edit form for an existing bank DuiZhang entry. Initialize stores the page parameters as the
 * form's data source, which serves as the change baseline, loads the RP start date through a
 * callback and wires the serial-number key filter. Saving, whether from the OK button or from the
 * closing prompt, runs CheckData, then CheckDate, then Update. Update builds a row, renumbers the
 * daily serial number when needed and sends the row with ModifyData. DoFormClosing cancels each
 * close and asks whether to save when the fields differ from the baseline.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Selector;
using Carpa.Common;
using Galbenia.Windows.Controls.Extensions;
using IndustryTradeServer.GeneralManage.Report.Proxy;

namespace IndustryTradeClient.GeneralManage.Report
{
    public class BankDuiZhangModifyAction:PageAction<BankDuiZhangModifyForm, BankDuiZhangModifyServiceProxy>
    {
        protected bool isDataChanged = false;  //根据此字段判断窗体数据是否改变                
        protected bool isRPIniOver = false;
        /// <summary>
        /// True for opening-balance entry; CheckData then allows saving even while the cashier
        /// account is not yet enabled.
        /// </summary>
        private bool isInit = false;

        /// <summary>
        /// These are filled in the GetRPStartDate callback; CheckDate compares against rpStartDate
        /// and uses rpDate as its text in messages. Until that callback has run, rpStartDate keeps
        /// its default value.
        /// </summary>
        protected DateTime rpStartDate;
        protected String rpDate;
        /// <summary>
        /// This is the last accepted entry date, first taken from the page parameters. OnDateChange
        /// puts it back into the date field when the typed text is rejected, and CheckData does so
        /// when the field is empty.
        /// </summary>
        protected String keepAcntDate;

        public BankDuiZhangModifyAction(BankDuiZhangModifyForm form)
            : base(form)
        {
        }

        public BankDuiZhangModifyAction()
        {
        }

        protected override BankDuiZhangModifyForm CreateForm()
        {
            return GamlReader.LoadForm<BankDuiZhangModifyForm>("GeneralManage/Report/BankDuiZhangModify.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();

            // IsDataChanged reads this data source back as the baseline for every field it
            // compares.
            Form.DataSource = this.PageParams.Clone();

            keepAcntDate = PageParams.GetValue<String>("keepacntdate");

            //是否初始化录入，true：是，false：日常录入
            isInit = PageParams.GetValue<bool>("IsInit", false);

            //根据单据类型限定科目类型
            SetXWSelectorSelectOptions(Form.etype, new List<BaseSelectOption>() { BaseSelectOption.Both });
            //根据单据类型限定科目类型
            SetXWSelectorSelectOptions(Form.jtype, new List<BaseSelectOption>() { BaseSelectOption.Both });

            //获得出纳启用日期
            Service.GetRPStartDate(delegate(IHashObject result)
            {
                rpStartDate = DateTime.Parse(result.GetValue<String>("Date"));
                rpDate = result.GetValue<String>("Date");
                isRPIniOver = result.GetValue<bool>("IsRPIniOver");
            });

            Form.serialNo.KeyDown += new EventHandler<System.Windows.Input.KeyEventArgs>(serialNo_KeyDown);
        }

        //序号框内屏蔽 V 键
        internal void serialNo_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.V)
            {
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// 设置科目类选择的查询条件
        /// </summary>
        /// <param name="seEdit">XWSelectorEdit控件</param>
        /// <param name="selectOptions">查询条件列表</param>
        protected void SetXWSelectorSelectOptions(XWSelectorEdit seEdit, List<BaseSelectOption> selectOptions)
        {
            // Any earlier list under the SelectOption key in the selector's page parameters is
            // overwritten; here both selectors get only BaseSelectOption.Both.
            seEdit.SelectorPageParams["SelectOption"] = selectOptions;
        }

        /// <summary>
        /// 日期在最大与最小范围之外时，录单日期恢复
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnDateChange(object sender, EventArgs e)
        {                        
            try
            {
                // Text that parses to a date no later than the fixed upper bound becomes the new
                // fallback. A later date goes to the else branch and unparsable text goes to the
                // catch; both reset the field to the last accepted date. In every case the form is
                // marked changed.
                if (DateTime.Parse(Form.date.Text) <= DateTime.Parse("2099-12-31"))
                {
                    DateTime newKeepAcntDate = DateTime.Parse(Form.date.Text);
                    keepAcntDate = Form.date.Text;
                }
                else
                {
                    Form.date.Text = keepAcntDate;
                }
            }
            catch
            {
                Form.date.Text = keepAcntDate;
            }
            isDataChanged = true;
        }

        internal void OnFormChange(object sender, EventArgs e)
        {
            isDataChanged = true;            
        }

        private bool IsDataChanged()
        {
            // Each control is compared in turn with its baseline key, and the method returns at
            // the first difference. Amounts are compared after conversion to double, while the
            // other fields are compared as exact strings.
            HashObject orgData = (Form.DataSource as HashObject);

            //同一笔收支录入界面录入完单据后，需要判断数据是否改变
            if (!Form.date.Text.Equals(orgData.GetValue<string>("keepacntdate")))
                return true;

            if (!Form.jtype.Value.Equals(orgData.GetValue<string>("settlementtype1")))
                return true;

            if (!Form.settlementno.Value.Equals(orgData.GetValue<string>("settlementno")))
                return true;

            if (!Form.etype.Value.Equals(orgData.GetValue<string>("etypeid")))
                return true;

            if (!(AppUtils.ToDouble(Form.debittotal.Value) == orgData.GetValue<double>("debittotal")))
                return true;

            if (!(AppUtils.ToDouble(Form.lendtotal.Value) == orgData.GetValue<double>("lendtotal")))
                return true;

            if (!Form.summary.Value.Equals(orgData.GetValue<string>("summary")))
                return true;

            return false;
        }

        internal void BtnOKClick(object sender, EventArgs e)
        {
            // Order matters here: CheckData fills an empty date from keepAcntDate before CheckDate
            // parses the field, and Update runs only when CheckDate returns true.
            CheckData();
            if (!CheckDate())
                return;
            Update();
        }

        /// <summary>
        /// （校验）录入日期在出纳期初启用日期之后
        /// （更改）日期保存到PageParams，刷新当日序号                  
        /// </summary>
        private bool CheckDate()
        {
            // Before the cashier account is enabled, an entry must be dated before the start date;
            // otherwise the field is moved to the day before the start date and the serial number
            // is fetched again for that day. After enabling, the date must fall between the start
            // date and the server's year-end date.
            if (!Service.CheckRPIniOver())
            {
                DateTime checkDate = DateTime.Parse(Form.date.Text);
                if (checkDate >= rpStartDate)
                {
                    string msg = string.Format("录单日期必须在出纳启用日期（{0}）之前。", rpDate);

                    MessageBox.Show(msg, delegate()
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
                DateTime checkDate = DateTime.Parse(Form.date.Text);
                if (checkDate < rpStartDate)
                {
                    MessageBox.Show(string.Format("录单日期不能小于出纳启用日期（{0}）。", rpDate));
                    return false;
                }

                string yearEndDate = Service.GetYearEndDate();
                DateTime yearEndCheckDate = DateTime.Parse(yearEndDate);
                if (checkDate > yearEndCheckDate)
                {
                    MessageBox.Show(string.Format("录单日期不能大于会计期间的最大日期（{0}）。", yearEndDate));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 检查期初启用状态和金额值是否为零
        /// </summary>
        protected void CheckData()
        {
            bool isRPIniOver = Service.CheckRPIniOver();
            // The enabled flag is queried from the server on each call. Saving is refused unless
            // this is opening-balance entry or the cashier account is enabled.
            UIUtils.CheckError(!isInit && !isRPIniOver, string.Format("出纳账还未启用，不能录入{0}。", Form.Title));

            string debitTotal = Form.debittotal.Text.ToString();
            string lendTotal = Form.lendtotal.Text.ToString();

            // Exactly one of debit and credit must be non-zero: 0 and 0 is rejected, 50 and 20 is
            // rejected, and 50 and 0 passes.
            UIUtils.CheckError((AppUtils.ToDouble(debitTotal) == 0 && AppUtils.ToDouble(lendTotal) == 0), "借方金额和贷方金额不能同时为零。");
            UIUtils.CheckError((AppUtils.ToDouble(debitTotal) != 0 && AppUtils.ToDouble(lendTotal) != 0), "借方金额和贷方金额不能同时有值。");

            if (Form.date.Text.Equals(string.Empty))
                Form.date.Text = keepAcntDate;
        }

        /// <summary>
        /// 校验（往来业务序号）
        /// 检验收支时间类型收支方式，调用Service方法将数据保存
        /// 当日序号重复需更改，然后保存
        /// 保存后关闭画面
        /// </summary>
        protected void Update()
        {
            IHashObject rowData = new HashObject();
            rowData["Type"] = 2;
            rowData["UpdateType"] = 1;
            // An opening period given as text is sent as 0; any other period is read as an
            // integer.
            if (PageParams.GetValue<string>("period") == "期初")
            {
                rowData["Period"] = 0;
            }
            else
            {
                rowData["Period"] = PageParams.GetValue<int>("period");
            }
            rowData["DailyAcntID"] = PageParams.GetValue<int>("bankcheckbillid");
            rowData["KeepAcntDate"] = Form.date.Text;
            rowData["SerialNo"] = Form.serialNo.Text;
            rowData["VchCode"] = 0;
            rowData["ATypeID"] = PageParams.GetValue<string>("atypeid");
            rowData["OtherATypeID"] = string.Empty;
            rowData["ETypeID"] = Form.etype.Value.ToString();
            rowData["Summary"] = Form.summary.Text;
            rowData["DebitTotal"] = AppUtils.ToDouble(Form.debittotal.Text);
            rowData["LendTotal"] = AppUtils.ToDouble(Form.lendtotal.Text);
            rowData["SettlementType"] = Form.jtype.Value.ToString();
            rowData["SettlementNo"] = Form.settlementno.Text;
            rowData["SettlementDate"] = Form.date.Text;
            rowData["Comment"] = string.Empty;
            rowData["pubufts"] = PageParams.GetValue<int>("pubufts");

            // Both server calls run before any prompt; the @vCount and @vMaxValue they return
            // decide below whether the serial number is changed.
            String sDate = Service.GetBillDate(PageParams.GetValue<int>("bankcheckbillid"));
            IHashObject ret = Service.CheckSerialNo(rowData);
            int vCount = ret.GetValue<int>("@vCount");
            int maxValue = ret.GetValue<int>("@vMaxValue");
            int serialNo = rowData.GetValue<int>("SerialNo");

            // Renumbering applies only when the entry's stored date differs from the date in the
            // form and the day's serial number is either taken (vCount not 0) or leaves a gap
            // (above maxValue + 1). For example, with maxValue 4 and serial 7 on a new day, the
            // user must accept 5 before the save goes ahead.
            if (sDate != DateUtils.DateToStr(this.Form.date.Date) && (vCount != 0 || serialNo > maxValue + 1))
            {
                string msg = string.Format("当日序号{0}必须连续，系统将自动将其改为{1}。", serialNo, (maxValue + 1));

                MessageBox.ConfirmOk(msg, () =>
                {
                    // Only the row sent to the server gets the new number; the serial number box
                    // keeps the value the user typed.
                    rowData["SerialNo"] = maxValue + 1;
                    Service.ModifyData(rowData, delegate(IHashObject saveResult)
                    {
                        // Each listed negative ret is checked in order against its message. For
                        // subjects the name comes from ServerContext; for the handler and the
                        // settlement type it comes from the form's text.
                        int ret1 = saveResult.GetValue<int>("ret");
                        UIUtils.CheckError(ret1 == -101, string.Format("科目[{0}]已经被其他用户删除。", ServerContext["SubjectName"].ToString()));
                        UIUtils.CheckError(ret1 == -102, string.Format("科目[{0}]已经被其他用户分类。", ServerContext["SubjectName"].ToString()));
                        UIUtils.CheckError(ret1 == -103, string.Format("经办人[{0}]已经被其他用户删除。", Form.etype.Text.Trim()));
                        UIUtils.CheckError(ret1 == -104, string.Format("经办人[{0}]已经被其他用户分类。", Form.etype.Text.Trim()));
                        UIUtils.CheckError(ret1 == -105, string.Format("当日序号{0}重复，不能保存。", serialNo));
                        UIUtils.CheckError(ret1 == -108, string.Format("结算方式[{0}]已被其他用户删除。", Form.jtype.Text.Trim()));
                        UIUtils.CheckError(ret1 == -109, string.Format("结算方式[{0}]已被其他用户分类。", Form.jtype.Text.Trim()));

                        //成功保存返回
                        Form.Close(true);
                    });
                });
            }
            else
            {
                // Only the displayed box is set to maxValue + 1; rowData was filled before this
                // line and still carries the typed serial number.
                Form.serialNo.Text = (maxValue + 1).ToString();
                Service.ModifyData(rowData, delegate(IHashObject saveResult)
                {
                    int ret1 = saveResult.GetValue<int>("ret");
                    UIUtils.CheckError(ret1 == -101, string.Format("科目[{0}]已经被其他用户删除。", ServerContext["SubjectName"].ToString()));
                    UIUtils.CheckError(ret1 == -102, string.Format("科目[{0}]已经被其他用户分类。", ServerContext["SubjectName"].ToString()));
                    UIUtils.CheckError(ret1 == -103, string.Format("经办人[{0}]已经被其他用户删除。", Form.etype.Text.Trim()));
                    UIUtils.CheckError(ret1 == -104, string.Format("经办人[{0}]已经被其他用户分类。", Form.etype.Text.Trim()));
                    UIUtils.CheckError(ret1 == -105, string.Format("当日序号{0}重复，不能保存。", serialNo));
                    UIUtils.CheckError(ret1 == -108, string.Format("结算方式[{0}]已被其他用户删除。", Form.jtype.Text.Trim()));
                    UIUtils.CheckError(ret1 == -109, string.Format("结算方式[{0}]已被其他用户分类。", Form.jtype.Text.Trim()));

                    //成功保存返回
                    Form.Close(true);
                });
            }
        }

        /// <summary>
        /// 当借方金额小于-9999999999.99时，赋值借方金额为-9999999999.99
        /// 当贷方金额小于-9999999999.99时，赋值贷方金额为-9999999999.99
        /// </summary>
        internal void DoTotalChange(object sender, EventArgs e)
        {            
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
            isDataChanged = true;
        }

        internal void DoSummaryKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Enter && GlobalStaticParams.CheckSysCon(153)) //如果按下回车，并且启用摘要帮助
            {
                // The summary list opens only for a non-empty selector text, which it uses as the
                // filter. Picking a row copies the FullName of the first returned record into the
                // box, and both OK and Cancel move focus to the next control.
                if (!(sender is XWSelectorEdit))
                    return;
                XWSelectorEdit senderX = sender as XWSelectorEdit;

                if (string.IsNullOrEmpty(senderX.Text) )
                    return;

                SummaryListAction summarySelector = new SummaryListAction();

                summarySelector.PageParams = new HashObject();
                summarySelector.PageParams["isFilter"] = true;
                summarySelector.PageParams["isEnter"] = true;
                summarySelector.PageParams["BaseMode"] = "JTC";
                summarySelector.PageParams["filterStr"] = senderX.Text;

                summarySelector.Form.ShowModal();
                summarySelector.Form.Ok += delegate(object se, System.ComponentModel.CancelEventArgs ee)
                {
                    HiddenField retRecord = (HiddenField)summarySelector.Form.FindControl("retRecords");
                    if (retRecord != null)
                    {
                        senderX.Text = (retRecord.Value as List<BaseInfo>)[0].FullName;
                        senderX.Text = (retRecord.Value as List<BaseInfo>)[0].FullName;
                    }
                    senderX.FocusNext();
                };
                summarySelector.Form.Cancel += delegate(object se, System.ComponentModel.CancelEventArgs ee)
                {
                    senderX.FocusNext();
                };
            }
        }

        internal void DoFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Form.serialNo.Focus();

            //关闭明细录入界面
            e.Cancel = true;

            // The close was cancelled above and is allowed again only when nothing differs from
            // the baseline; otherwise the form closes later through Form.Close(true), either from
            // the save callback or from the No answer.
            if (IsDataChanged())
            {
                String msg = "数据已改变，是否保存？";

                String[] buttons = new String[] { "  是  ", "  否  ", "  取消  " };

                MessageBox.Ask(msg, buttons, delegate(int result)
                {
                    // Yes runs the same checks and save as BtnOKClick, and a failed date check
                    // returns and leaves the form open; Cancel or any other answer does nothing.
                    switch (result)
                    {
                        case 0: //是

                            //检查期初启用状态和金额值是否为零
                            CheckData();

                            if (!CheckDate())
                                return;

                            Update();

                            break;
                        case 1: //否                            
                            Form.Close(true);
                            break;
                        default:
                            break;
                    }
                });
            }
            else
            {
                e.Cancel = false;
            }

            return;
        }
    }
}
