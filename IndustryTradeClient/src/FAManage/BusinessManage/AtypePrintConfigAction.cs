/*
 * Edits the page-layout settings of an account-ledger print record passed in through page
 * parameters: whether to print the carry-forward (见次页) and brought-forward (承前页) lines, their
 * totals, and how many rows go on each page. Initialize loads the record into the check boxes and
 * the row-count text box, then copies it into a second record as a snapshot. On Ok, WriteData runs
 * the two line/total consistency checks through message-box callbacks, writes the controls back
 * into the record, and checks the row count. It then sets the record and a change flag in the page
 * parameters before the form closes with Ok.
 */
using System;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using System.Windows;
using Galbenia.Windows.Gaml;
using CommonClient.Selector;
using Carpa.Collections;
using IndustryTradeClient.GeneralManage.BusinessManage;

namespace IndustryTradeClient.FAManage.BusinessManage
{[ClientComponent(ACCLevel.Full)]
    public class AtypePrintConfigAction : PageAction<AtypePrintConfigForm, AtypePrintConfigServiceProxy>
    {
        private AtypePrintRecord mAtypePecord;
        // 用于判断设置值是否有更新---1:设置发生改变；0：设置未发生改变
        private AtypePrintRecord mTempRecord;

        public override void Initialize()
        {
            base.Initialize();
            // 获得打印配置
            mAtypePecord = PageParams.GetValue<AtypePrintRecord>("AtypePrintRecord");
            // The record comes from the caller and is changed in place on Ok, so the caller sees
            // the new settings.
            Form.cNext.IsChecked = mAtypePecord.PrintNextPage;
            Form.cNextTotal.IsChecked = mAtypePecord.PrintNextTotal;
            Form.cBefore.IsChecked = mAtypePecord.PrintBeforePage;
            Form.cBeforeTotal.IsChecked = mAtypePecord.PrintBeforeTotal;
            // The row count is shown as text here and parsed back to an int in WriteData.
            Form.eHow.Text = mAtypePecord.HowRowEveryPage.ToString();
            // 初始化临时设置-用默认参数
            mTempRecord = new AtypePrintRecord();
            // The snapshot is copied field by field, so later writes to mAtypePecord leave it
            // unchanged. CheckIsChange compares the two records against each other.
            mTempRecord.PrintNextPage = mAtypePecord.PrintNextPage;
            mTempRecord.PrintNextTotal = mAtypePecord.PrintNextTotal;
            mTempRecord.PrintBeforePage = mAtypePecord.PrintBeforePage;
            mTempRecord.PrintBeforeTotal = mAtypePecord.PrintBeforeTotal;
            mTempRecord.HowRowEveryPage = mAtypePecord.HowRowEveryPage;
        }

        // 验证“见次页”和“见次页合计”是否兼容
        private void CheckNextPrint(MessageBoxShowClosedHandler onClosed)
        {
            // A total line without its page line is not allowed. Instead of rejecting the input,
            // the check ticks the page box once the user closes the message.
            if ((!Form.cNext.IsChecked) && (Form.cNextTotal.IsChecked))
            {
                // The message box is non-blocking, so the rest of validation continues inside the
                // close callback.
                Galbenia.Windows.Common.MessageBox.Show("打印“见次页”合计行也必须打印“见次页”行。", delegate
                {
                    Form.cNext.IsChecked = true;
                    onClosed();
                });
            }
            else
                onClosed();
        }

        // 验证“承前页”和“承前页合计”是否兼容
        private void CheckBeforePrint(MessageBoxShowClosedHandler onClosed)
        {
            // This mirrors CheckNextPrint for the brought-forward pair. WriteData calls it from
            // inside CheckNextPrint's callback, so the two checks run in that order.
            if ((!Form.cBefore.IsChecked) && (Form.cBeforeTotal.IsChecked))
            {
                Galbenia.Windows.Common.MessageBox.Show("打印“承前页”合计行也必须打印“承前页”行。", delegate
                {
                    Form.cBefore.IsChecked = true;
                    onClosed();
                });
            }
            else
                onClosed();
        }

        // 检验设置是否保持不变
        private bool CheckIsChange()
        {
            // Returns true when nothing changed, meaning all five values equal the snapshot.
            // WriteData inverts this result when it sets IsChange.
            if ((mTempRecord.PrintNextPage == mAtypePecord.PrintNextPage)
                && (mTempRecord.PrintNextTotal == mAtypePecord.PrintNextTotal)
                && (mTempRecord.PrintBeforePage == mAtypePecord.PrintBeforePage)
                && (mTempRecord.PrintBeforeTotal == mAtypePecord.PrintBeforeTotal)
                && (mTempRecord.HowRowEveryPage == mAtypePecord.HowRowEveryPage))
                return true;
            return false;
        }

        // 确认输入是否有误
        private void WriteData(MessageBoxShowClosedHandler onClosed)
        {
            // Both carry-over checks run, and may tick boxes, before the values are copied into
            // the record.
            CheckNextPrint(delegate
            {
                CheckBeforePrint(delegate
                {
                    mAtypePecord.PrintNextPage = Form.cNext.IsChecked;
                    mAtypePecord.PrintNextTotal = Form.cNextTotal.IsChecked;
                    mAtypePecord.PrintBeforePage = Form.cBefore.IsChecked;
                    mAtypePecord.PrintBeforeTotal = Form.cBeforeTotal.IsChecked;
                    int howRow = AppUtils.ToInt32(Form.eHow.Text);
                    int oldHowRow = mAtypePecord.HowRowEveryPage; // 保存原值
                    // Rows per page must be 1 to 80.
                    UIUtils.CheckError((howRow < 1) || (howRow > 80), "您配置的每页打印的行数有错误，\t\n请您再配置一次。");
                    mAtypePecord.HowRowEveryPage = howRow;
                    // With only one carry-over line per page, at least 2 rows are needed, e.g. 1
                    // is rejected.
                    UIUtils.CheckError(((mAtypePecord.PrintBeforePage) && (!mAtypePecord.PrintNextPage)) && (mAtypePecord.HowRowEveryPage <= 1)
                        || (((mAtypePecord.PrintNextPage) && (!mAtypePecord.PrintBeforePage))
                        && ((mAtypePecord.HowRowEveryPage <= 1))),
                         "您配置的每页打印的行数有错误，\t\n每页打印的总行数不能小于等于打印承前见次行之和。\t\n请您再配置一次。");
                    // With both carry-over lines, at least 3 rows are needed so one ledger line
                    // remains.
                    UIUtils.CheckError((mAtypePecord.PrintBeforePage) && (mAtypePecord.PrintNextPage)
                        && (mAtypePecord.HowRowEveryPage <= 2), "您配置的每页打印的行数有错误，\t\n每页打印的总行数不能小于等于打印承前见次行之和。\t\n请您再配置一次。");

                    // The same record object is stored back under its key, so a caller reading the
                    // page parameters sees the values just written.
                    Form.PageParams["AtypePrintRecord"] = mAtypePecord;
                    // IsChange is 1 when any setting differs from the snapshot, and 0 otherwise.
                    Form.PageParams["IsChange"] = CheckIsChange() ? 0 : 1; // 1:已更改；0:未更改
                    // In DoOkClick this callback is Form.DoOk, so the form closes with Ok only
                    // after both page parameters are set.
                    onClosed();
                });
            });
        }

        // 确认按钮
        internal void DoOkClick(object sender, EventArgs e)
        {
            // DoOk is passed as a callback rather than called next, because the checks may be
            // waiting on a message box when WriteData returns.
            WriteData(delegate { Form.DoOk(); });
        }

        // 取消按钮
        internal void DoCloseClick(object sender, EventArgs e)
        {
            // Cancel leaves the caller's record as it was, because the controls are copied into
            // the record only inside WriteData.
            Form.DoCancel();
        }

        public AtypePrintConfigAction(AtypePrintConfigForm form)
            : base(form)
        {
        }
         public AtypePrintConfigAction()
             {
         }
        
        protected override AtypePrintConfigForm CreateForm()
        {
            return GamlReader.LoadForm<AtypePrintConfigForm>("FAManage/BusinessManage/AtypePrintConfig.gaml");
        }
    }
}
