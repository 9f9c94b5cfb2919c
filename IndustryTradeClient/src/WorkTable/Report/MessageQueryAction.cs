/*
 * Runs the message query report: it lists messages in a grid, lets the user delete the selected
 * ones, reopens the query-condition dialog, and opens a message on double-click. Parameters from
 * the dialog go into queryParams, where the Custom2 flag stays true only when the service also
 * reports IsLimited; the same pair of checks adds a note to the condition label. Opening an unread
 * message addressed to the current operator marks it read on the server and in the grid, and
 * unread rows are drawn in red.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.ComponentModel;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.WorkTable.Report.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Carpa.Net;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonClient.OAMessage;
using CommonClient.Report;

namespace IndustryTradeClient.WorkTable.Report
{
	public class MessageQueryAction : BaseReportAction<MessageQueryForm, MessageQueryServiceProxy>
	{
	    #region Form Events

        public override void Initialize()
        {
            base.Initialize();

            // 显示查询时设定的参数
            ShowQueryParamStr(basicParams.QueryParamStr);
        }

        #endregion

        #region Query

        #region 获得查询条件

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.MsgQureyCondition();
        }

        #endregion

        #endregion

        #region 关闭窗体时的事件

        /// <summary>
        /// Closes the form directly and does not use the base close behaviour.
        /// </summary>
        internal override void BtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        #endregion

        #region 删除事件

        internal void DoDeleteClick(object sender, EventArgs e)
        {
            // An empty grid ends here; with no multi-selection, the single current row is used
            // instead.
            if (Form.grid.RecordCount == 0) return;

            IList list = Form.grid.SelectedItems;

            if (list.Count == 0)
            {
                if (Form.grid.SelectedRowData != null)
                    list.Add(Form.grid.SelectedRowData);
            }

            // A first row whose id is zero counts as no real message, so nothing is deleted.
            if (list.Count == 0 || ((HashObject)list[0]).GetValue<int>("id") == 0)
                return;

            MessageBox.ConfirmOk("确定删除选中的消息?",
                delegate()
                {
                    // The whole list goes in one call; the result is the number deleted, which is
                    // shown to the user, and the pager reloads from that message box's callback.
                    Service.DeleteMessage(list, delegate(int result)
                                                    {
                                                        MessageBox.Show(string.Format("成功删除{0}条消息。",result),
                                                                        delegate(){
                                                                            Form.grid.Pager.Refresh();
                                                                        });
                                                    });
                });   
        }

        #endregion

        #region 通过查询条件返回的参数，重新进行查询

        internal virtual void DoBtnQueryConditonClick(object sender, EventArgs e)
        {
            // A false BeforeQueryConditonClick cancels before the dialog opens.
            if (!BeforeQueryConditonClick())
                return;

            Condition condition = GetQueryCondition(new ReportQueryCondition(basicParams));
            BaseQueryFormAction queryForm = new BaseQueryFormAction(condition);
            queryForm.Form.ShowModal();
            queryForm.Form.Ok += delegate(object sender1, CancelEventArgs e1)
            {
                foreach (string key in queryForm.Form.PageParams.Keys)
                    queryParams[key] = queryForm.Form.PageParams[key];
                // Custom2 stays true only when the dialog asked for it and the service reports
                // IsLimited; every other case stores false, so the key is always present after OK.
                if (queryParams.GetValue<bool>("Custom2") && Service.IsLimited())
                    queryParams["Custom2"] = true;
                else
                    queryParams["Custom2"] = false;
                SetBasicParams();
                // AfterQueryConditonClick runs after SetBasicParams, so it sees the updated basic
                // parameters.
                AfterQueryConditonClick();
            };
        }

        #endregion

        #region 刷新配置文件的时间

        internal void OnConfigResetted(object sender, EventArgs e)
        {

        }
        #endregion

        protected override void ShowQueryParamStr(string queryParamStr)
        {
            // The note that all operators' messages are shown is added only under the same two
            // conditions that keep Custom2 true.
            if (Service.IsLimited()&& queryParams.GetValue<bool>("Custom2"))
                queryParamStr += " 查看所有操作员的消息";
            lblCondition.Text = queryParamStr;
        }


        /// <summary>
        /// Chooses which of the sender and receiver columns show, from Custom2, UserDefined01 and
        /// UserDefined02. With Custom2 set, both show. Otherwise UserDefined01 "1" shows only the
        /// receiver and "0" shows both, while "2" defers to UserDefined02, where "2" shows only the
        /// sender, "1" only the receiver and "0" both. Any other value leaves the columns as they
        /// were.
        /// </summary>
        protected void SetVisible(string queryParamStr)
        {
            if(!queryParams.GetValue<bool>("Custom2"))
            {
                if(queryParams.GetValue<string>("UserDefined01")=="2")
                {
                    if(queryParams.GetValue<string>("UserDefined02")== "2")
                    {
                        Form.grid.FindColumn("receName").IsVisible = false;
                        Form.grid.FindColumn("senderName").IsVisible = true;
                        Form.grid.FindColumn("senderName").Caption = "发送人";
                    }
                    else if(queryParams.GetValue<string>("UserDefined02") == "1")
                    {
                        Form.grid.FindColumn("senderName").IsVisible = false;
                        Form.grid.FindColumn("receName").IsVisible = true;
                        Form.grid.FindColumn("receName").Caption = "接收人";
                    }
                    else if(queryParams.GetValue<string>("UserDefined02") == "0")
                    {
                        Form.grid.FindColumn("senderName").IsVisible = true;
                        Form.grid.FindColumn("receName").IsVisible = true;
                        Form.grid.FindColumn("receName").Caption = "接收人";
                        Form.grid.FindColumn("senderName").Caption = "发送人";
                    }
                }
                else if(queryParams.GetValue<string>("UserDefined01") == "1")
                {
                    Form.grid.FindColumn("senderName").IsVisible = false;
                    Form.grid.FindColumn("receName").IsVisible = true;
                    Form.grid.FindColumn("receName").Caption = "接收人";
                }
                else if(queryParams.GetValue<string>("UserDefined01") == "0")
                {
                    Form.grid.FindColumn("senderName").IsVisible = true;
                    Form.grid.FindColumn("receName").IsVisible = true;
                    Form.grid.FindColumn("receName").Caption = "接收人";
                    Form.grid.FindColumn("senderName").Caption = "发送人";
                }
            }
            else 
            {
                Form.grid.FindColumn("senderName").IsVisible = true;
                Form.grid.FindColumn("receName").IsVisible = true;
                Form.grid.FindColumn("senderName").Caption = "发送人";
                Form.grid.FindColumn("receName").Caption = "接收人";
            }
        }

        #region 从表中查单据

        internal void DoDoubleClick(object sender, EventArgs e)
        {
            IHashObject rowData = Form.grid.SelectedRowData;

            // 将查询出的数据发送给action
            if (rowData != null)
            {
                // Only an unread message whose receiver is the current operator is marked read.
                // The grid row changes in the service callback, but the message opens at once
                // without waiting for it.
                if(rowData.GetValue<string>("isread") == "未读"&&
                  rowData.GetValue<string>("receiver") == GlobalStaticParams.CurrOperatorId) 
                {
                    Service.ReadMessage(rowData.GetValue<int>("id"), delegate
                                                                         {
                                                                             rowData["isread"] = "已读";
                                                                             Form.grid.ModifySelectedRowData(rowData);
                                                                             Form.grid.ApplyGridState();
                                                                         });
                }

                OAMessageFun.OpenMessageModule(rowData);
            }
        }

        #endregion

        internal void DoRowRendering(object sender, DataGridRowRenderingEventArgs e)
        {
            if(e.RowData == null)
                return;
            // Rows with null RowData are skipped, and any unread row gets red text.
            if((e.RowData as HashObject).GetValue<string>("isread") == "未读")
                e.TextColor = "red";
        }

        #region 构造函数

        public MessageQueryAction(MessageQueryForm form) : base(form)
        {
        }

        public MessageQueryAction()
        {
        }

        protected override MessageQueryForm CreateForm()
        {
            return GamlReader.LoadForm<MessageQueryForm>("WorkTable/Report/MessageQuery.gaml");
        }

        #endregion
	}
}
