/*
 * Shows a modal hint dialog with a "do not show again" check box and reports the user's answer
 * through callbacks. ShowRARPSubjectHint always opens the dialog. ShowPtypeSubjectHint first reads
 * the PZSubjectPtypeHint system value and calls succeed at once unless it is "1". Ok calls
 * succeed, and closing without Ok calls failed. When the box is checked, DoOK_Click writes "0"
 * under confignName, so the name has to be set before the dialog is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using IndustryTradeClient.FAManage.Common;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class RARPSubjectHintAction : PageAction<RARPSubjectHintForm, RARPSubjectHintServiceProxy>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form">窗体</param>
        public RARPSubjectHintAction(RARPSubjectHintForm form)
            : base(form)
        {
            
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public RARPSubjectHintAction()
        { 
        }

        /// <summary>
        /// System-value key written by DoOK_Click; ShowPtypeSubjectHint replaces it before showing
        /// the dialog.
        /// </summary>
        private string confignName = "PZSubjectRPHint";
        /// <summary>
        /// 显示弹出窗口
        /// </summary>
        /// <param name="succeed">点击"确定"的方法</param>
        public static void ShowRARPSubjectHint(OnSucceed succeed, OnFailed failed)
        {
            var action = new RARPSubjectHintAction();   //显示全部
            // Shared by both handlers: Closed calls failed only when Ok was never raised, so
            // cancelling or closing the window counts as failure.
            bool ok = false;
            action.Form.Ok += (sender, e) => { ok = true; if (succeed != null) succeed(); };
            action.Form.Closed += (senderFailed, eFailed) => { if (!ok && failed != null) { failed(); } };
            action.Form.ShowModal();
        }
        /// <summary>
        /// 进销存提示窗口
        /// </summary>
        /// <param name="succeed">点击"确定"的方法</param>
        public static void ShowPtypeSubjectHint(OnSucceed succeed, OnFailed failed)
        {
            var action = new RARPSubjectHintAction();   //显示全部
            // Any value other than "1", including the "0" stored by DoOK_Click, skips the dialog
            // and goes straight to succeed.
            if (action.Service.GetSysValue("PZSubjectPtypeHint") != "1")
            {
                if (succeed != null)
                    succeed();
            }
            else
            {
                // Replaces the dialog's default hint text with the inventory-module warning.
                action.Form.lblHint.Text = "本系统设有专门的进销存模块，建议到该模块处理相关业务，\r\n否则可能会导致进销存系统和账务系统数据不等。是否继续？";
                action.confignName = "PZSubjectPtypeHint";
                bool ok = false;
                action.Form.Ok += (sender, e) => { ok = true; if (succeed != null) succeed(); };
                action.Form.Closed += (senderFailed, eFailed) => { if (!ok && failed != null) { failed(); } };
                action.Form.ShowModal();
            }
        }
        public override void Initialize()
        {
            base.Initialize();
        }
        internal void DoOK_Click(object sender, EventArgs e)
        {
            // Storing "0" is what later makes the hint stay hidden for this key.
            if (Form.chkNotShow.IsChecked) 
                Service.SetSysValue(confignName, "0");   //不再显示此消息，记录状态
        }
        protected override RARPSubjectHintForm CreateForm()
        {
            // The form and its layout come from this GAML resource path.
            return GamlReader.LoadForm<RARPSubjectHintForm>("FAManage/BusinessManage/RARPSubjectHint.gaml");
        }
    }


}
