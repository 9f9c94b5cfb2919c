/*
 * Shows a report grid of rows identified by fullname and lets the user message them. The query
 * always uses an empty condition. Sending first checks the user's menu permission, then builds a
 * receiver list from the current or multi-selected rows, leaving out the logged-on operator. Only
 * when someone remains is SendMessageAction opened modally with that list as its Receiver page
 * parameter.
 */
using System;
using System.Windows.Controls;
using Carpa.Collections;
using CommonClient.Report;
using CommonClient.OAMessage;
using Galbenia.Windows.Common;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using IndustryTradeServer.WorkTable.Report.Proxy;

namespace IndustryTradeClient.WorkTable.Report
{
    public class OnlineQueryAction : BaseReportAction<OnlineQueryForm, OnlineQueryServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// An empty Condition means the query dialog adds no filter to this report.
        /// </summary>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return new Condition();
        }

        internal void DoCloseClick(object sender, EventArgs e)
        {
            Form.DoCancel();
        }

        internal void DoSendMessageClick(object sender, EventArgs e)
        {
            var menuCheckService = new CommonServer.Common.Proxy.MenuCheckServiceProxy();
            // The permission check comes before the grid checks, so a user without the right gets
            // the error even on an empty grid.
            UIUtils.CheckError(!menuCheckService.CheckFunctionNo(2038), "你没有这个功能的权限,不能打开。");
            SendMessageAction sendMessageAction = new SendMessageAction();
            string strReceiver = "";
            IHashObject currentRow = new Carpa.Collections.HashObject();
            if (Form.grid.RecordCount == 0) return;
            // With no multi-selection only the current row is used, and it is added by fullname.
            // Multi-selected rows are added by fullname as well.
            if (Form.grid.SelectedItems.Count == 0)
            {
                currentRow = Form.grid.SelectedRowData;
                if (currentRow.GetValue<string>("fullname") != GlobalStaticParams.CurrOperatorName)
                    strReceiver = string.Format("'{0}'", currentRow.GetValue<string>("fullname"));
            }
            else
            {
                // Names are single-quoted and comma-joined; for selected rows A, B and the current
                // operator the result is 'A','B'.
                for (int i = 0; i < Form.grid.SelectedItems.Count; i++)
                {
                    currentRow = (IHashObject)Form.grid.SelectedItems[i];
                    if (currentRow.GetValue<string>("fullname") != GlobalStaticParams.CurrOperatorName)
                    {
                        if (strReceiver == "") strReceiver = string.Format("'{0}'", currentRow.GetValue<string>("fullname"));
                        else strReceiver = string.Format("{0},'{1}'", strReceiver, currentRow.GetValue<string>("fullname"));
                    }
                }
            }
            // If the only chosen row is the current operator, the list stays empty and no dialog
            // opens.
            if (!string.IsNullOrEmpty(strReceiver))
            {
                sendMessageAction.PageParams["Receiver"] = strReceiver;
                sendMessageAction.ExecuteModal();
            }
        }

        public OnlineQueryAction(OnlineQueryForm form)
            : base(form)
        { }

        public OnlineQueryAction()
            : base()
        { }

        protected override OnlineQueryForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<OnlineQueryForm>("WorkTable/Report/OnlineQuery.gaml");
        }
    }
}
