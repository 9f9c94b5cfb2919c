/*
 * Sets up the system account as a chain of asynchronous calls: check for the account, create it if
 * it is missing, upgrade it, then close the form. The progress bar counts two steps, one once the
 * account exists and one after the upgrade. The running flag keeps the form open until the chain
 * ends.
 */
using System;
using Galbenia.Windows.Controls;
using CommonServer.SystemAccount.Proxy;

namespace CommonClient.SystemAccount
{
    /// <summary>
    /// 系统账套的建立与升级：窗体显示后，没有系统账套时先建立，再升级系统账套，完成后关闭窗体；
    /// 进行中不能关闭。
    /// </summary>
    public class UpdateSystemAccountAction : PageAction<UpdateSystemAccountForm, UpdateSystemAccountServiceProxy>
    {
        /// <summary>
        /// One step is having the account, whether found or created; the other is the upgrade.
        /// </summary>
        private const int STEPS = 2;
        /// <summary>
        /// True from DoLoaded until the upgrade callback; DoClosing reads it.
        /// </summary>
        private bool running;
        private CommonSysAccountServiceProxy sysAccService = new CommonSysAccountServiceProxy();

        public UpdateSystemAccountAction(UpdateSystemAccountForm form)
            : base(form)
        {
        }

        public UpdateSystemAccountAction()
        {
        }

        internal void DoLoaded(object sender, EventArgs e)
        {
            running = true;
            Form.progressBar.Minimum = 0;
            Form.progressBar.Maximum = STEPS;
            Form.progressBar.Value = 0;
            Form.lblPercent.Text = "0%";
            sysAccService.HasSystemAccount(delegate(bool hasSystemAccount)
            {
                if (hasSystemAccount)
                {
                    // An existing account counts as the first step done, so both paths start the
                    // upgrade with the bar at 1.
                    ProgressBarStep();
                    UpdateSysAccount();
                    return;
                }
                Form.lblHint.Text = "正在建立系统账套...";
                sysAccService.CreateSystemAccount(delegate
                {
                    ProgressBarStep();
                    UpdateSysAccount();
                });
            });
        }

        private void UpdateSysAccount()
        {
            Form.lblHint.Text = "正在升级系统账套...";
            sysAccService.UpdateSysAccount(delegate
            {
                ProgressBarStep();
                // Cleared before Form.Close so that DoClosing no longer cancels this close.
                running = false;
                Form.Close();
            });
        }

        private void ProgressBarStep()
        {
            // Each call adds one; it runs twice in every path, ending at Maximum (2).
            Form.progressBar.Value = Form.progressBar.Value + 1;
            Form.lblPercent.Text = ((int)(Form.progressBar.Value / Form.progressBar.Maximum * 100)).ToString() + "%";
        }

        /// <summary>
        /// 建立或升级进行中时不关闭窗体
        /// </summary>
        internal void DoClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (running)
                e.Cancel = true;
        }
    }
}
