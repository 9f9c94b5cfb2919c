/*
 * Drives the three-step year-close wizard, whose shared state is step, checkOk and closed.
 * ShowStep sets the tab, the step icons and the buttons from step and checkOk. The check result
 * sets checkOk, and Next dispatches on step to leave the check, run the backup or run the close.
 * Backup and close work through service callbacks, so each later step is shown only from inside
 * the callback of the earlier one. After a successful close, the closed flag makes the closing
 * handler refresh the main form's period.
 */
using System;
using System.ComponentModel;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 年结存向导：第一步年结存前检查，第二步备份数据（可把备份建成新账套），第三步年结存（可同时清除办公数据）。
    /// pgMain 的三页与 index1~index3 的步骤提示对应。
    /// </summary>
    public class YearCloseAction : PageAction<YearCloseForm, YearCloseServiceProxy>
    {
        /// <summary>
        /// 当前步骤：0 检查，1 备份，2 年结存
        /// </summary>
        private int step;

        /// <summary>
        /// 检查已通过
        /// </summary>
        private bool checkOk;

        /// <summary>
        /// 已完成年结存
        /// </summary>
        private bool closed;

        /// <summary>
        /// 备份到行业云（不用文件名，也不能由备份建账套）
        /// </summary>
        private bool useCloud;

        public YearCloseAction(YearCloseForm form) : base(form) { }

        public YearCloseAction() { }

        protected override YearCloseForm CreateForm()
        {
            return GamlReader.LoadForm<YearCloseForm>("SysMaintainManage/BusinessManage/YearClose.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // 服务给出缺省的备份文件名；新账套名缺省为“当前账套名+备份年度”
            Form.inputFilerName.Text = ServerContext["fileName"] as string ?? "";
            // useCloud is read once here; it disables the file-name box, hides the new account
            // name, and lets DoBackup skip both.
            useCloud = Service.UseFZCloud();
            Form.inputFilerName.IsEnabled = !useCloud;
            Form.newName.IsVisible = !useCloud;
            Form.inputName.Text = string.Format("{0}{1}", Service.GetCurrentUserName(), Service.GetYearCloseBackUpYear());
            // 办公数据缺省不清除（下拉框第一项）
            foreach (DropDownEdit ddl in new DropDownEdit[] { Form.ddlApp, Form.ddlTast, Form.ddlInfo, Form.ddlCalendar })
                ddl.SelectedIndex = 0;
            // On a fresh action checkOk is false, so Next starts disabled until a check passes.
            ShowStep(0);
        }

        /// <summary>
        /// 转到第 index 步：选中对应的页，步骤提示只在当前步显示图标
        /// </summary>
        private void ShowStep(int index)
        {
            step = index;
            Form.pgMain.SelectedTabIndex = index;
            Form.image1.IsVisible = index == 0;
            Form.image2.IsVisible = index == 1;
            Form.image3.IsVisible = index == 2;
            Form.btnLast.IsEnabled = index > 0;
            Form.btnCheck.IsEnabled = index == 0;
            // Next is enabled on every later step, but on step 0 only after a passing check; for
            // example, index 0 with checkOk false disables it.
            Form.btnNext.IsEnabled = index > 0 || checkOk;
        }

        /// <summary>
        /// 年结存前检查：返回值按财务返回码提示，非负为通过
        /// </summary>
        internal void BtnCheck(object sender, EventArgs e)
        {
            // The ok value comes from GetReturnMessageBox, so a failed recheck clears checkOk and
            // disables Next again.
            AccountCommon.GetReturnMessageBox(Service.DoCheck(), ok =>
            {
                checkOk = ok;
                // Step 0 is shown again so that Next's state follows the new checkOk.
                ShowStep(0);
                if (ok)
                    MessageBox.Show("检查通过，可以进行下一步。");
            });
        }

        internal void BtnLastClick(object sender, EventArgs e)
        {
            // The guard keeps step from going below 0.
            if (step > 0)
                ShowStep(step - 1);
        }

        internal void BtnNextClick(object sender, EventArgs e)
        {
            if (step == 0)
            {
                // This repeats in code what ShowStep expresses through the button state: it stops
                // with the message when no check has passed.
                UIUtils.CheckError(!checkOk, "请先进行年结存前的检查。");
                ShowStep(1);
            }
            else if (step == 1)
                DoBackup();
            else
                DoYearClose();
        }

        /// <summary>
        /// 备份数据；填了新账套名时再用这个备份建立新账套（保留结存前的数据）
        /// </summary>
        private void DoBackup()
        {
            string fileName = Form.inputFilerName.Text.Trim();
            // A file name is required only for a local backup; on the cloud path an empty name is
            // passed on.
            UIUtils.CheckError(!useCloud && fileName == "", "请输入备份文件名。");
            Service.DoFileBackup(fileName, result =>
            {
                // A negative result stops here, so neither account creation nor step 2 follows;
                // the message depends on whether the cloud is used.
                UIUtils.CheckError(result < 0, useCloud ? "年结存前备份数据失败，请联系行业云进行处理。" : "备份文件已存在，请换一个文件名。");
                string ztName = Form.inputName.Text.Trim();
                // CreatZtName builds the account from the backup file, so it is skipped on the
                // cloud path and when the name box is empty.
                if (useCloud || ztName == "")
                {
                    ShowStep(2);
                    return;
                }
                // Step 2 is shown from inside the creation callback.
                Service.CreatZtName(fileName, ztName, created => ShowStep(2));
            });
        }

        /// <summary>
        /// 年结存：成功后按四个下拉框的选择（序号：0 不清除，1~3 清除的范围）清除办公数据
        /// </summary>
        private void DoYearClose()
        {
            MessageCommonBox.ConfirmOKCancel("年结存后不能再录入或修改以前年度的数据，是否继续？", isOk =>
            {
                if (!isOk)
                    return;
                // This runs only after the user confirms; an errCode below 0 stops with the
                // server's errMsg before closed is set.
                Service.DoYearClose(result =>
                {
                    UIUtils.CheckError(result.GetValue<int>("errCode") < 0, result.GetValue<string>("errMsg"));
                    // closed is set before the office-data cleanup, so closing the form refreshes
                    // the period even if the cleanup has not returned.
                    closed = true;
                    // Each drop-down's selected index is passed as is; index 0, set in Initialize,
                    // keeps that kind of data.
                    Service.P_OA_SystemReBuild(Form.ddlApp.SelectedIndex, Form.ddlTast.SelectedIndex, Form.ddlInfo.SelectedIndex, Form.ddlCalendar.SelectedIndex, () =>
                    {
                        // The form closes only after the message is dismissed.
                        MessageBox.Show("年结存已正确完成。", () => Form.Close());
                    });
                });
            });
        }

        internal void BtnCancelClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("文件/年结存", false);
        }

        /// <summary>
        /// 关闭时：年结存后会计期间已变，刷新主界面的期间
        /// </summary>
        internal void DoClosing(object sender, CancelEventArgs e)
        {
            // The period is refreshed only after a completed close; leaving earlier changes
            // nothing.
            if (closed)
                CommonFunc.RefreshMainFormPeriod();
        }
    }
}
