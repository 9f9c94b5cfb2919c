/*
 * Reverses the accounting close through the service and reports the outcome. btnOk_Click disables
 * both buttons, then WriteData calls Service.UnCheckOut once and turns its integer status into
 * messages. The buttons are re-enabled either directly or from a message-box callback, and the
 * form closes only when the status is 0.
 */
using System;
using System.ServiceModel;

using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using IndustryTradeClient.FAManage.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    /// <summary>
    /// 功能:反结账
    /// </summary>
    public class UnCheckOutAction : FAManageAction<UnCheckOutForm, UnCheckOutServiceProxy>
    {
        #region 初始化操作
        /// <summary>
        /// Action初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        #endregion

        #region 窗体事件
        /// <summary>
        /// 确定按钮
        /// </summary>
        internal void btnOk_Click(object sender, EventArgs e)
        {
            // Both buttons are disabled before the service call so neither can be clicked while it
            // runs; WriteData turns them back on.
            Form.btnOk.IsEnabled = false;
            Form.btnCancel.IsEnabled = false;
            // The form closes only when WriteData returns true, which happens only for status 0.
            if (WriteData())
                Form.Close();
        }
        #endregion

        #region 功能函数
        /// <summary>
        /// 反结账调用服务
        /// </summary>
        private bool WriteData()
        {
            bool RefreshMainForm = false;
            int statusCode = Service.UnCheckOut();
            // -500 has its own message and skips AccountCommon.GetReturnMessageBox; the buttons
            // are re-enabled at once so the user can try again later.
            if (statusCode == -500)
            {
                MessageBox.Show("已经有被记账的凭证存在，不能进行反结账。" + Environment.NewLine +
                                    "如果需要，请先进行反记账的操作。");
                Form.btnOk.IsEnabled = true;
                Form.btnCancel.IsEnabled = true;
            }
            else
            {
                //错误提示
                AccountCommon.GetReturnMessageBox(statusCode, (mbResult) =>
                {
                    Form.btnOk.IsEnabled = true;
                    Form.btnCancel.IsEnabled = true;
                });
            }
            // On status 0 a completion message is shown and the main form's period is refreshed.
            // RefreshMainForm becomes true, so btnOk_Click closes the form.
            if (statusCode == 0)
            {
                MessageBox.Show("会计反结账已经完成。");
                CommonFunc.RefreshMainFormPeriod();
                Form.btnOk.IsEnabled = true;
                Form.btnCancel.IsEnabled = true;
                RefreshMainForm = true;
            }
            return RefreshMainForm;
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数重载
        /// </summary>
        public UnCheckOutAction(UnCheckOutForm form)
            : base(form)
        {
        }

        /// <summary>
        /// 构造函数重载
        /// </summary>
        public UnCheckOutAction()
        {
        }
        #endregion
      
        #region 重载

        /// <summary>
        /// 创建窗体
        /// </summary>
        protected override UnCheckOutForm CreateForm()
        {
            return GamlReader.LoadForm<UnCheckOutForm>("FAManage/BusinessManage/UnCheckOut.gaml");
        }
        #endregion
    }
}
