/*
 * Wires an online query form's toolbar to its OnlineQueryAction and sets up a grid popup menu
 * named meCRMCancelGridMenu. InitializeAction fills the fields for two hidden fields, four toolbar
 * buttons, a condition label and the grid. It then subscribes one click handler to each button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.WorkTable.Report
{
	public class OnlineQueryForm : Galbenia.Windows.Controls.Form
	{   
        /// <summary>
        /// These fields are internal, so other code in the assembly can read them, but only after
        /// InitializeAction has set them. hf, queryParams, lblCondition and grid get no handler
        /// here.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField hf;
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSendMsg;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnBack;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
	    
        protected override void InitializeAction()
		{
            #region 添加事件
            hf = base.GetControl<Galbenia.Windows.Controls.HiddenField>("hf");
            queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            btnQueryCond = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            btnRefresh = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            btnSendMsg = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSendMsg");
            btnBack = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnBack");
            lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // Every line from here needs Action to be an OnlineQueryAction, or the cast yields
            // null and the subscription throws.
            btnQueryCond.Click += new System.EventHandler((this.Action as OnlineQueryAction).BtnQueryConditonClick);
            btnRefresh.Click += new System.EventHandler((this.Action as OnlineQueryAction).BtnRefreshClick);
            btnSendMsg.Click += new System.EventHandler((this.Action as OnlineQueryAction).DoSendMessageClick);
            btnBack.Click += new System.EventHandler((this.Action as OnlineQueryAction).DoCloseClick);
            // The grid gets no event subscriptions of its own here. Its popup menu is set up last,
            // after all the buttons are wired.
            this.InitPopupMenu<Carpa.Action.ContextMenuAsyncAction>("meCRMCancelGridMenu");
            #endregion
		}
	}
}
