/*
 * Runs the account/item detail report form. Initialize loads the account mode list and
 * zero-display columns, runs the base setup, and then configures the account selector's filter
 * parameters. It preselects the account from page parameter is_AtypeId and resolves the account's
 * full name through the service on a later dispatcher pass. InitGrid uses the second general
 * detail layout, chosen by the mode text. A new selection is saved under is_AtypeId before the
 * base class handles it.
 */
using System;
using System.Collections.Generic;

using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;
using System.Windows.Browser;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    public class AtypeMtypeDetailAction : AssReportParenAction<AtypeMtypeDetailForm, AtypeMtypeDetailServiceProxy>
    {
        public AtypeMtypeDetailAction(AtypeMtypeDetailForm form) : base(form) { }

        public AtypeMtypeDetailAction() { }

        protected override AtypeMtypeDetailForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<AtypeMtypeDetailForm>("FAManage/Report/AssReport/MtypeReport/AtypeMtypeDetail.gaml");
        }

        public override void Initialize()
        {
            // Mode list and zero-display columns are prepared before base.Initialize; InitGrid
            // reads the mode text to pick its layout.
            InitialAccountMode(this.Form.ddeMode);
            AddDisplayZeroClumns();

            base.Initialize();

            Form.unaccount.BackColor = "CFFAD8";
            Form.accounted.BackColor = "#F1F7F8";
            Form.edtAtype.SelectorPageParams["CheckAssis"] = "0000100000";
            Form.edtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.AssitsSelect };
            // GetValue falls back to an empty string, so a missing is_AtypeId leaves the selector
            // blank and the lookup below still has a non-null value to call ToString on.
            Form.edtAtype.Value = PageParams.GetValue<string>("is_AtypeId", string.Empty);

            // Queued on the dispatcher, so the account text appears after Initialize returns; it
            // uses the "AtypeCW" category.
            Form.Dispatcher.BeginInvoke(() =>
            {
                Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", string.Empty);
            });
        }


        protected override void InitGrid(bool isLoadAType = true)
        {
            InitGeneralDetailGrid2(Form.ddeMode.Text);
            base.InitGrid();
        }

        internal override void DoSelectorSelected(object sender, Galbenia.Windows.Controls.SelectorSelectedEventArgs e)
        {
            // Writes the chosen account back to is_AtypeId, the key Initialize reads, before the
            // base class handles the selection.
            PageParams["is_AtypeId"] = (sender as XWSelectorEdit).Value;
            base.DoSelectorSelected(sender, e);
        }

        /// <summary>
        /// 设置报表标题
        /// </summary>
        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);

            // Title is the fixed report name, "--", then the mode text.
            action.CMReportName = string.Format("科目项目明细账--{0}", Form.ddeMode.Text);
        }
        #region 按钮事件

        /// <summary>
        /// 单击关闭按钮
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshGridData();
        }
        #endregion
    }
}
