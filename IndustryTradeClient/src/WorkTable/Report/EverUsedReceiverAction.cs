/*
 * Runs a report page of previously used message receivers, whose grid rows carry an id and a
 * receiver name. GetQueryCondition returns an empty Condition, so this class builds no filter for
 * the report query. The delete and send-message handlers both act on the checked rows or, when
 * none are checked, on the current row. Delete removes rows by id through the service after a
 * confirmation and refreshes the pager. Send-message turns the receiver names into a quoted list
 * for a SendMessageAction dialog.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Report;
using IndustryTradeClient.WorkTable.Report;
using IndustryTradeServer.WorkTable.Report.Proxy;
using CommonServer.Common.Proxy;

namespace IndustryTradeClient.WorkTable.Report
{
    /// <summary>
    /// C#业务逻辑代码文件:EverUsedReceiverAction
    /// *****可以在此文件中添加和修改C#逻辑代码。*****
    /// </summary>
    public class EverUsedReceiverAction : BaseReportAction<EverUsedReceiverForm, EverUsedReceiverServiceProxy>
    {
        public EverUsedReceiverAction(EverUsedReceiverForm form)
            : base(form)
        {
        }

        public EverUsedReceiverAction()
        {
        }

        protected override EverUsedReceiverForm CreateForm()
        {
            return GamlReader.LoadForm<EverUsedReceiverForm>("WorkTable/Report/EverUsedReceiver.gaml");
        }

        #region 初始化界面

        /// <summary>
        /// 初始化窗体录入事件。
        /// </summary>
        public override void Initialize()
        {
            //增加权限检查
            base.Initialize();
        }

        /// <summary>
        /// 覆盖基类取得该表的查询条件
        /// </summary>
        protected override Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            return new Condition();
        }

        #endregion

        #region UI事件处理
        /// <summary>
        /// 删除单据处理
        /// </summary>
        internal void DoDeleteClick(object sender, EventArgs e)
        {
            // 首先是确保表格数据有内容
            if (Form.grid.RecordCount == 0)
                return;

            // Nothing is deleted when the current row's id is 0, even if other rows are checked.
            if (Form.grid.SelectedRowData.GetValue<int>("id") == 0)
                return;
            
            ArrayList Codes = new ArrayList();
            
            IHashObject data = new HashObject();
            // 单选
            if (Form.grid.SelectedItems.Count == 0)
            {
                // With no checked rows, only the current row is deleted.
                data = Form.grid.SelectedRowData;
                Codes.Add(data.GetValue<int>("id"));
                MessageBox.Confirm("确认删除选中的接收人？", (bool isOk) =>
                {
                    if (!isOk)
                        return;

                    Service.DeleteItems(Codes, (int result) =>
                    {
                            // Only a result of 0 shows the summary and refreshes the pager. Both
                            // counts in the message are the number of ids sent. Any other result
                            // leaves the grid as it is with no message.
                            if (result == 0)
                                MessageBox.Show(string.Format("共选中{0}个接收人,成功删除{1}个。", Codes.Count, Codes.Count), () =>
                                {
                                    Form.grid.Pager.Refresh();
                                });
                    });
                });
            }
            else
            {
                // 把所有选中的单号取出，放在ArryList中
                for (int i = 0; i < Form.grid.SelectedItems.Count; i++)
                {
                    data = (IHashObject)Form.grid.SelectedItems[i];
                    // A checked row with no id aborts before any confirmation, so none of the
                    // checked rows is deleted.
                    if (data.GetValue<string>("id") == null)
                        return;
                    Codes.Add(data.GetValue<int>("id"));
                }

                MessageBox.Confirm("确认删除所有勾选行的接收人？", (bool isOk) =>
                {
                    if (!isOk)
                        return;

                    Service.DeleteItems(Codes, (int result) =>
                    {
                        if (result == 0)
                        MessageBox.Show(string.Format("共选中{0}个接收人,成功删除{1}个。", Codes.Count, Codes.Count), () =>
                        {
                            Form.grid.Pager.Refresh();
                        });
                    });
                    
            });
            }
        }

        internal void DoCloseClick(object sender, EventArgs e)
        {
            Form.DoCancel();
        }

        internal void DoSendMessageClick(object sender, EventArgs e)
        {

            MenuCheckServiceProxy proxy = new MenuCheckServiceProxy();
            // The operator's right to this function is checked before the grid is examined.
            UIUtils.CheckError(!proxy.CheckFunctionNo(2038), "你没有这个功能的权限,不能打开。");
            CommonClient.OAMessage.SendMessageAction act = new CommonClient.OAMessage.SendMessageAction();
            
            string Receiver = "";
            IHashObject data = new HashObject();

            if (Form.grid.RecordCount == 0)
                return;

            // 单选
            if (Form.grid.SelectedItems.Count == 0)
            {
                data = Form.grid.SelectedRowData;
                if (data.GetValue<int>("id") == 0)
                    return;
                // The current operator's own name is never added, so selecting only oneself leaves
                // Receiver empty and no dialog opens.
                if (data.GetValue<string>("receiver") != GlobalStaticParams.CurrOperatorName)
                    Receiver = string.Format("'{0}'", data.GetValue<string>("receiver"));
            }
            else
            {
                for (int i = 0; i < Form.grid.SelectedItems.Count; i++)
                {
                    data = (IHashObject)Form.grid.SelectedItems[i];
                    // A checked row with id 0 cancels sending for all rows.
                    if (data.GetValue<int>("id") == 0)
                        return;
                    if (data.GetValue<string>("receiver") != GlobalStaticParams.CurrOperatorName)
                    {
                        // Names are single-quoted and joined with commas; for example, checked
                        // rows for receivers A, B and the operator give 'A','B'.
                        if (Receiver == "")
                            Receiver = string.Format("'{0}'", data.GetValue<string>("receiver"));
                        else
                            Receiver = string.Format("{0},'{1}'", Receiver, data.GetValue<string>("receiver"));
                    }
                }
            }

            if (!string.IsNullOrEmpty(Receiver))
            {
                //站内信的接收人传入过去
                act.PageParams["Receiver"] = Receiver;

                // The dialog receives the quoted list through its Receiver page parameter.
                act.ExecuteModal();
            
            }

        }
        /// <summary>
        /// 表格"开始绑定数据"事件
        /// </summary>
        internal void DoBeforeDataBind(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 表格"完成重置表格列"事件
        /// </summary>
        internal void OnConfigResetted(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
