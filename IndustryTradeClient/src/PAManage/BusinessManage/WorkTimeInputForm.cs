/*
 * Looks up the work-time grid, one of its number columns and three buttons, then hands their
 * events to WorkTimeInputAction, cast from this.Action.
 */
using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
namespace IndustryTradeClient.PAManage.BusinessManage
{
    /// <summary>
    ///工时录入
    /// </summary>
    public class WorkTimeInputForm : Form
    {
        #region 组件初始化定义

        /// <summary>
        /// HiddenField1
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Galbenia.Windows.Controls.Button btnHelp;
        internal Galbenia.Windows.Controls.Button btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;//Excel样式控件
        internal Galbenia.Windows.Controls.Button cancel;

        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnHelp = this.GetControl<Galbenia.Windows.Controls.Button>("btnHelp");
            this.btnClose = this.GetControl<Galbenia.Windows.Controls.Button>("btnClose");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The number column is found by its own generated name and kept only in a local, so no
            // field exposes it. Its Change event still reaches the action through Lost.
            Galbenia.Windows.Controls.XWNumberColumn __grid_xWNumberColumn1 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn1");
            this.cancel = this.GetControl<Galbenia.Windows.Controls.Button>("cancel");
            // Throws InvalidCastException if this.Action is not a WorkTimeInputAction.
            WorkTimeInputAction xAction = (WorkTimeInputAction)this.Action;
            //事件的定义
            this.btnHelp.Click += xAction.HClick;
            // btnClose and cancel share DoCl, so both buttons end in the same handler.
            this.btnClose.Click += xAction.DoCl;
            __grid_xWNumberColumn1.Change += xAction.Lost;
            this.cancel.Click += xAction.DoCl;
        }
        #endregion
    }
}
