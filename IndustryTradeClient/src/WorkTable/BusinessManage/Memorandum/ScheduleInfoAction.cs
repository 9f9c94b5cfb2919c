/*
 * Shows a single schedule entry and lets the user modify or delete it. Initialize takes its query
 * parameters from the form's "queryParams" hidden field, loads the matching rows from the service
 * and binds the first row to the form. Modify opens ScheduleOperateAction modally, and delete runs
 * confirmation, deletion and a success message in sequence. Both paths end with DoOk so the caller
 * can react.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using CommonClient.Report;
using IndustryTradeServer.WorkTable.BusinessManage.Memorandum.Proxy;
using Carpa.Net;
using Galbenia.Windows.Common;
using System.Windows;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.WorkTable.BusinessManage.Memorandum
{
    public class ScheduleInfoAction : BaseReportAction<ScheduleInfoForm, ScheduleInfoServiceProxy>
    {
        public override void Initialize()
        {
            IHashObject queryParams = (IHashObject)Form.FindControl<HiddenField>("queryParams").Value;
            if (queryParams != null)
                basicParams.FromHash(queryParams);

            if (Form.FindControl<HiddenField>("queryParams") != null)
                this.queryParams = Form.FindControl<HiddenField>("queryParams").Value as HashObject;
            // Only the first returned row is displayed, and an empty list leaves the form without
            // a data source.
            IList listData = Service.GetDataSource(this.queryParams);
            if (listData.Count > 0)
            {
                IHashObject data = (IHashObject)listData[0];

                Form.lblSubject.Hint = data.GetValue<string>("subject");
                // The creator label's hint receives the raw "etypeid" value, not a name.
                Form.lblCretor.Hint = data.GetValue<string>("etypeid");
                Form.DataSource = data;
            }
        }

        /// <summary>
        /// 修改
        /// </summary>
        internal void btnModifyClick(object sender, EventArgs e)
        {
            // The parameters are cloned so that adding BtnType does not change this action's own
            // queryParams.
            HashObject pageParams = (HashObject)this.queryParams.Clone();
            // BtnType 1 asks ScheduleOperateAction to open in modify mode.
            pageParams["BtnType"] = 1;
            var action = new ScheduleOperateAction();
            action.PageParams = pageParams;
            action.ExecuteModal();
            action.Form.Ok += delegate(object sender1, System.ComponentModel.CancelEventArgs e1)
            {
                Form.DoOk();
            };
        }
        /// <summary>
        /// 删除
        /// </summary>
        internal void btnDeleteClick(object sender, EventArgs e)
        {
            MessageBox.ConfirmOk("是否删除这条日程?", () =>
            {
                // The record is deleted by its "vchcode", and each nested callback runs only after
                // the previous step completes.
                Service.DeleteScheduleItem(queryParams.GetValue<int>("vchcode"), () =>
                {
                    MessageBox.Show("删除成功。", () =>
                    {
                        this.Form.DoOk();
                    });
                });
            });
        }

        internal void OnLoadedData(object sender, EventArgs e)
        {
            // Keeps only the text before the first space, so "x y" becomes "x".
            Form.lblCre.Text = Form.lblCre.Text.Split(' ')[0];
        }
        //退出
        internal void btnExit(object sender, EventArgs e)
        {
            Form.DoCancel();
        }

        internal void AfterRefresh()
        {
            IList DataSource = (IList)Form.DataSource;

            string state = Form.lblState.Text;
        }

        public ScheduleInfoAction(ScheduleInfoForm form)
            : base(form)
        {
        }

        public ScheduleInfoAction()
        {
        }

        protected override ScheduleInfoForm CreateForm()
        {
            return GamlReader.LoadForm<ScheduleInfoForm>("WorkTable/BusinessManage/Memorandum/ScheduleInfo.gaml");
        }
    }
}
