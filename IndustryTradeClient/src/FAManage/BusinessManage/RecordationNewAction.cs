/*
 * Posts vouchers to the books. The form supplies a date range, a voucher number range and a
 * voucher type name. The click handler first turns that type name into a numeric type code. Unless
 * the continuity check box is ticked, it asks the service whether voucher numbers are continuous
 * for each code in the range. If they are not, the user must confirm before going on. DoRecord
 * then asks for a second confirmation, calls the posting service and reports the returned counts
 * or error.
 */
using System;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using IndustryTradeClient.FAManage.Common;
using ClientCommonLibrary.Common;


namespace IndustryTradeClient.FAManage.BusinessManage
{
    /// <summary>
    /// Form and service proxy are reached through the Form and Service members supplied by the base
    /// action.
    /// </summary>
    public class RecordationNewAction : FAManageAction<RecordationNewForm,RecordationNewServiceProxy>
    {
        public RecordationNewAction(RecordationNewForm form)
            : base(form)
        {
        }

        public RecordationNewAction()
        {
        }

        protected override RecordationNewForm CreateForm()
        {
            // The form layout is loaded from its gaml resource path rather than built in code.
            return GamlReader.LoadForm<RecordationNewForm>("FAManage/BusinessManage/RecordationNew.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
        }
        /// <summary>
        /// 记账处理
        /// </summary>
        internal void BtnRecordClick(object sender, EventArgs e)
        {
            string VcrType;
            int iType;
            int nextmonth;
            int iBegin, iEnd, iCount;
            HashObject hasel;
            int lSNumber, lENumber, lVchCount, lVchRow, li_AppCode;
            string StartDate, EndDate;
         
           
            // Posting is refused with an error unless the system value "iniover" equals "1" (the
            // message says opening balances have not been closed).
            UIUtils.CheckError(!Service.GetSysValue("iniover").Equals("1"), "系统未期初结账，不能记账。");
            StartDate = Form.startDate.Text.Trim();
           

            EndDate = Form.endDate.Text.Trim();
          

            lSNumber = AppUtils.ToInt32(Form.StartNumber.Text.Trim());
         
            lENumber = AppUtils.ToInt32(Form.EndNumber.Text.Trim());
         

            //记录凭证类型表中对应凭证名称的虚凭证类型ID号。
            VcrType = Form.cbVoucherType.Text.Trim();
            // The group number selects the voucher type scheme. Group 1 has one type name, group 2
            // has three and group 3 has five. lVchCount receives the matching type code from 1 to
            // 9, or 0 when the name matches nothing in the group. Example: group 2 with "付款凭证"
            // gives 3.
            iType = AppUtils.ToInt32(ServerContext["vtGroupNo"]);
            lVchCount = 0;
            if (iType == 1)
            {
                if (VcrType == "记账凭证")
                    lVchCount = 1;
                else
                    lVchCount = 0;
            }
            else if (iType == 2)
            {
                if (VcrType == "收款凭证")
                    lVchCount = 2;
                else if (VcrType == "付款凭证")
                    lVchCount = 3;
                else if (VcrType == "转账凭证")
                    lVchCount = 4;
                else
                    lVchCount = 0;
            }
            else if (iType == 3)
            {
                if (VcrType == "现金收款凭证")
                    lVchCount = 5;
                else if (VcrType == "现金付款凭证")
                    lVchCount = 6;
                else if (VcrType == "银行收款凭证")
                    lVchCount = 7;
                else if (VcrType == "银行付款凭证")
                    lVchCount = 8;
                else if (VcrType == "转账凭证")
                    lVchCount = 9;
                else
                    lVchCount = 0;
            }
            else
                lVchCount = 0;
            lVchRow = 0;
            nextmonth = 0;

            li_AppCode = 0;
            iBegin = 0;
            iEnd = 0;

            // A ticked box skips the continuity check and goes straight to DoRecord with zeroed
            // row and app code values.
            if (!Form.cbxContinue.IsChecked)
            {
                // Default code range covers every type code of the group: 1..1, 2..4 or 5..9. Any
                // other group leaves 0..0, so the loop still runs once with code 0.
                if (iType == 1)
                {
                    iBegin = 1;
                    iEnd = 1;
                }
                else if (iType == 2)
                {
                    iBegin = 2;
                    iEnd = 4;
                }
                else if (iType == 3)
                {
                    iBegin = 5;
                    iEnd = 9;
                }

                // A recognised type name narrows the range to that one code. Example: group 3 with
                // "银行收款凭证" turns 5..9 into 7..7.
                if (lVchCount != 0)
                {
                    iBegin = lVchCount;
                    iEnd = lVchCount;
                }
                // Each call overwrites row, app code and month. Breaking on the first negative app
                // code leaves iCount at the failing type code, which VoucherNO later turns into a
                // prefix.
                for (iCount = iBegin; iCount <= iEnd; iCount++)
                {
                    hasel = Service.VoucherNoContinue(StartDate, EndDate, lSNumber, lENumber, iCount) as HashObject;
                    lVchRow = hasel.GetValue<int>("Prm_VchRow");
                    li_AppCode = hasel.GetValue<int>("Prm_AppCode");
                    nextmonth = hasel.GetValue<int>("Prm_Month");
                    if (li_AppCode < 0) break;
                }

                // A negative app code means a gap was found. The prompt shows the period from
                // Prm_Month and the voucher number, and posting only proceeds if the user answers
                // yes.
                if (li_AppCode < 0)
                {
                    MessageBox.Confirm(String.Format("从{0}的[{1}]号凭证开始，凭证编号不连续，是否继续？"
                       , CommonFunc.FormatSimplePeriod(nextmonth)
                       , this.VoucherNO(ref iCount, ref lVchRow)
                       ), ret =>
                       {
                           if (!ret)
                               return;
                           DoRecord(StartDate, EndDate, lSNumber, lENumber, lVchCount, lVchRow, li_AppCode);
                       });
                }
                else
                {
                    DoRecord(StartDate, EndDate, lSNumber, lENumber, lVchCount, lVchRow, li_AppCode);
                }
            }
            else
            {
                DoRecord(StartDate, EndDate, lSNumber, lENumber, lVchCount, lVchRow, li_AppCode);
            }

        }


        private void DoRecord(string StartDate, string EndDate, int lSNumber, int lENumber, int lVchCount, int lVchRow, int li_AppCode)
        {
            // A second, irreversible-action confirmation (advising a backup first) guards the
            // actual posting call.
            MessageBox.ConfirmOk("记账过程是不可逆的，我们建议您在记账之前首先进行数据备份。如果您确定要开始记账，请按“确定”键。",
                () =>
                {

                   HashObject hasel = Service.KeepAllAccounts(StartDate, EndDate, lSNumber, lENumber, lVchCount) as HashObject;

                    // Result keys from KeepAllAccounts carry an "@" prefix, unlike the keys read
                    // from VoucherNoContinue.
                    int ls_VchRow = hasel.GetValue<int>("@Prm_AllVchRow");
                    lVchRow = hasel.GetValue<int>("@Prm_VchRow");
                    li_AppCode = hasel.GetValue<int>("@Prm_AppCode");
                    string prm_ErrorMsg = hasel.GetValue<string>("@prm_ErrorMsg");
                    // A negative app code raises an error that includes the server's message, so
                    // the success dialog below is skipped.
                    UIUtils.CheckError(li_AppCode < 0, String.Format("记账失败。\r{0}", prm_ErrorMsg));
                    // Success reports two counts: all vouchers in the period and the vouchers
                    // handled by this run.
                    MessageBox.Show(String.Format("记账成功。本期共有凭证张数：{0} 张，本次操作的凭证张数：{1} 张。", Convert.ToString(ls_VchRow), Convert.ToString(lVchRow)));
                });
        }


        /// <summary>
        /// Builds the display number as a type prefix plus the number, for example code 7 and
        /// number 12 give "银收_12". Codes 4 and 9 share the "转_" prefix. Any code outside 1..9 falls
        /// back to "记_".
        /// </summary>
        private string VoucherNO(ref int anCountType, ref int anNo)
        {
            string result = "";
            if (anCountType == 1)
                result = "记_" + Convert.ToString(anNo);
            else if (anCountType == 2)
                result = "收_" + Convert.ToString(anNo);
            else if (anCountType == 3)
                result = "付_" + Convert.ToString(anNo);
            else if (anCountType == 4)
                result = "转_" + Convert.ToString(anNo);
            else if (anCountType == 5)
                result = "现收_" + Convert.ToString(anNo);
            else if (anCountType == 6)
                result = "现付_" + Convert.ToString(anNo);
            else if (anCountType == 7)
                result = "银收_" + Convert.ToString(anNo);
            else if (anCountType == 8)
                result = "银付_" + Convert.ToString(anNo);
            else if (anCountType == 9)
                result = "转_" + Convert.ToString(anNo);
            else
                result = "记_" + Convert.ToString(anNo);
            return result;
        }

        internal void StartNumber_Change(object sender, EventArgs e)
        {
            // A lone "0" typed into a number box is cleared to empty.
            if (Form.StartNumber.Text == "0")
                Form.StartNumber.Text = "";
        }


        internal void EndNumber_Change(object sender, EventArgs e)
        {
            if (Form.EndNumber.Text == "0")
                Form.EndNumber.Text = "";
        }
    }
}
