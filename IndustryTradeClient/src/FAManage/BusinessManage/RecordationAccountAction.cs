/*
 * Page for the reverse-posting (反记账) run, built on the shared recordation base. It sets the title
 * and adds a guard so nothing is written until the system has closed its opening balances. It
 * saves through the service and shows the total and successful counts when the reply comes back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class RecordationAccountAction : RecordationParentAction<RecordationAccountForm, RecordationAccountServiceProxy>
    {
        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            titleName = "反记账";
        }
        #endregion

        /// <summary>
        /// 系统还没有期初结账（系统值 iniover 不是 1）
        /// </summary>
        private bool isInit
        {
            // The value is fetched from the service on every read, so each check sees the current
            // setting.
            get { return Service.GetSysValue("iniover") != "1"; }
        }

        protected override void CheckBeforeWriteData()
        {
 	        // The base checks run first; this override then adds the opening-close rule through
 	        // isInit.
 	        base.CheckBeforeWriteData();
            UIUtils.CheckError(isInit, "系统未期初结账，不能反记账。");
        }

        protected override void SaveRecordation(IHashObject saveParams)
        {
            // The labels are filled in the callback from the returned string counts with a " 张"
            // suffix; for example, TotalCount "12" shows as "12 张".
            this.Service.SaveAccount(saveParams, (result) =>
            {
                this.Form.lblTotalNum.Text = string.Format("{0} 张", (result as HashObject).GetValue<string>("TotalCount"));
                this.Form.lblSuccessNum.Text = string.Format("{0} 张", (result as HashObject).GetValue<string>("SuccessCount"));
            });
        }


        internal void BeginNo_Change(object sender, EventArgs e)
        {
            // A bare "0" in the start-number box is cleared to empty; any other text, including
            // "00", is left unchanged.
            if (this.Form.edtBeginNo.Text == "0")
                this.Form.edtBeginNo.Text = "";
        }

        internal void EndNo_Change(object sender, EventArgs e)
        {
            // The end-number box follows the same "0"-to-empty rule as the start box.
            if (this.Form.edtEndNo.Text == "0")
                this.Form.edtEndNo.Text = "";
        }

        #region 构造函数
        public RecordationAccountAction(RecordationAccountForm form)
            : base(form)
        {
        }

        public RecordationAccountAction()
        {
        }
        #endregion
        #region 内部方法
        /// <summary>
        /// 加载页面对象
        /// </summary>
        /// <returns></returns>
        protected override RecordationAccountForm CreateForm()
        {
            return GamlReader.LoadForm<RecordationAccountForm>("FAManage/BusinessManage/RecordationAccount.gaml");
        }

        #endregion
    }

}
