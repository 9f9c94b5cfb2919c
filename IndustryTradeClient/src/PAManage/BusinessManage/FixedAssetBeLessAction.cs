/*
 * Runs the screen that lists fixed-asset reductions. It loads the form layout, opens a modal
 * detail page to add or edit a record, deletes records after server-side checks, and re-runs the
 * list query for a chosen date range. Each handler reads the grid's selected row and calls the
 * service proxy for checks. It then refreshes the grid pager with the shared queryParams so the
 * list reflects the change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Carpa.Net;
using Carpa.Collections;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using IndustryTradeServer.PAManage.BusinessManage.Proxy;

namespace IndustryTradeClient.PAManage.BusinessManage
{
	/// <summary>
	/// 固定资产减少业务操作
	/// </summary>
	public class FixedAssetBeLessAction : FixedAssetBase<FixedAssetBeLessForm, FixedAssetBeLessServiceProxy>
	{
		public FixedAssetBeLessAction( FixedAssetBeLessForm form ) : base( form )
		{
		}
		public FixedAssetBeLessAction() : base()
		{
		}
		#region 重载CreateForm: 创建界面
		protected override FixedAssetBeLessForm CreateForm()
		{
			// The layout is read from the GAML file at this relative path, and the loaded form
			// becomes this action's Form.
			return GamlReader.LoadForm<FixedAssetBeLessForm>( @"PAManage/BusinessManage/FixedAssetBeLess.gaml" );
		}
		#endregion

		public override void Initialize( )
		{
			base.Initialize();
		}
        #region  AddBeLess: 增加资产
        internal void AddBeLess(object sender, EventArgs e)
        {
            HashObject baseParams = new HashObject();
            baseParams["ReadOnly"]  = false;
            // Adding passes an IpubCode of 0, while UpdateBeLess passes the row's vchcode. That
            // value is all that tells the two calls into ShowDetail apart.
            baseParams["IpubCode"] = 0;
            ShowDetail(baseParams);
        }
        private void ShowDetail(IHashObject baseParams)
        {
            // The row index is captured before the modal page opens, so the same position can be
            // reselected once the list reloads.
            int selectRow = this.Form.grid.SelectedRowIndex;
            Form zichan = PageManager.ShowModal(String.Format("{0}/PAManage/BusinessManage/FixAssetDelete.gaml", "IndustryTrade"), baseParams);

            //加一个窗体关闭事件
            zichan.Ok += delegate(object sd, System.ComponentModel.CancelEventArgs ed)
            {
                // The list reloads only when the detail page raises Ok. Closing it any other way
                // leaves the grid as it was.
                this.Form.grid.Pager.Refresh(this.queryParams, delegate
                {
                    this.Form.grid.SelectedRowIndex = selectRow;
                    // If the pager reports records but the current page binds none, the view steps
                    // back one page. For example, this happens when the last row on the last page
                    // was removed.
                    if (this.Form.grid.Pager.Count > 0 && this.Form.grid.Pager.DataBindingCount <= 0) this.Form.grid.Pager.MovePrevious();
                });
            };
        }
        #endregion
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("固定资产/业务处理/固定资产减少", false);
        }

        #region  UpdateBeLess: 修改固定资产减少资料
        internal void UpdateBeLess(object sender, EventArgs e)
        {
            IHashObject current_ho = this.Form.grid.SelectedRowData;
            if (current_ho == null) return;
            // An edit needs a positive vchcode and a record that still exists on the server.
            UIUtils.CheckError(current_ho.GetValue<int>("vchcode") <= 0, "选择记录出错,请重新选择。");
            UIUtils.CheckError(this.Service.CheckFixDelExists(current_ho.GetValue<int>("vchcode")), "该固定资产减少已经被删除,不能打开修改页面。");
            IHashObject baseParams = new HashObject();
            baseParams["IpubCode"] = current_ho.GetValue<int>("vchcode");   //资产编码
            baseParams["ReadOnly"] = false;
            // When CheckJZ is true, the page opens read-only. ShowDetail runs inside the message
            // callback, so the page opens only after the message is shown.
            if (this.Service.CheckJZ(current_ho.GetValue<int>("vchcode")))
            {
                baseParams["ReadOnly"] = true;
                MessageBox.Show("选择的固定资产减少已审核或出纳签字，资料不能修改。资产资料以只读方式打开。", () =>
                {
                    ShowDetail(baseParams);
                });
            }
            else
                ShowDetail(baseParams);
        }
        #endregion

        #region DeleteBeLess: 删除固定资产减少资料
        internal void DeleteBeLess(object sender, EventArgs e)
        {
            IHashObject current_ho = this.Form.grid.SelectedRowData;
            if (current_ho == null) return;
            int vchcode = current_ho.GetValue<int>("vchcode");
            // Only a vchcode of exactly 0 returns silently here. Unlike UpdateBeLess, a negative
            // code is not rejected at this point.
            if (vchcode == 0) return;
            bool ib_Initial = PageParams.GetValue<bool>("ib_Initial");
            string is_Mode = PageParams.GetValue<string>("is_Mode");
            // The two modes check CheckIniOver in opposite ways. Initial mode refuses to delete
            // once it is true. Normal mode requires it to be true and also rejects audited or
            // cashier-signed records.
            if (ib_Initial)
                UIUtils.CheckError(Service.CheckIniOver(), "不能删除期初固定资产。");
            if (!ib_Initial)
            {
                UIUtils.CheckError(!Service.CheckIniOver(), "期初结账后才能使用此功能。");
                UIUtils.CheckError(this.Service.CheckSH(vchcode), "选择的固定资产已审核，资料不能删除。");
                UIUtils.CheckError(this.Service.CheckCNQZ(vchcode), "选择的固定资产对应的凭证已经出纳签字，资料不能删除。");
            }
            MessageBox.ConfirmOk("数据删除后不能恢复，请确认删除。", () =>
            {
                // The delete request is sent only after the user confirms. A result of -102 or -1
                // selects the matching message, and the grid then reloads.
                Service.DeleteGD(is_Mode, vchcode, "", result =>
                {
                    UIUtils.CheckError(result == -102, "选择的固定资产已计提折旧，资料不能删除。");
                    UIUtils.CheckError(result == -1, "固定资产删除失败，可能需要先删除该固定资产对应的凭证信息。");
                    this.Form.grid.Pager.Refresh(this.queryParams);
                });
            });
        }
        #endregion

        /// <summary>
        /// 期初结账
        /// </summary>
        internal void ClearDate(object sender, EventArgs e)
        {
            CommonClient.Common.ReportQueryCondition rqc = new ReportQueryCondition(basicParams);
            // The query dialog is built from the FixClearDate condition set, which uses the page's
            // basicParams.
            BaseQueryFormAction queryform = new BaseQueryFormAction(rqc.FixClearDate());
            queryform.Form.ShowModal();
            queryform.Form.Ok += delegate(object sd, System.ComponentModel.CancelEventArgs ed)
                {
                    IHashObject filter = queryform.Form.PageParams;
                    // An empty date from the dialog is replaced with 1899-12-30 instead of being
                    // passed on empty.
                    if (filter.GetValue<string>("BeginDate").Equals(""))
                        this.queryParams["BeginDate"] = "1899-12-30";
                    else
                        this.queryParams["BeginDate"] = filter.GetValue<string>("BeginDate");

                    if (filter.GetValue<string>("EndDate").Equals(""))
                        this.queryParams["EndDate"] = "1899-12-30";
                    else
                        this.queryParams["EndDate"] = filter.GetValue<string>("EndDate");

                    //期初折旧的statemode=-1。如果选中日期，那么按照选中日期查，否则默认查询制表期间。
                    if (filter.GetValue<string>("BeginDate") != "" && filter.GetValue<string>("EndDate") != "")
                        this.queryParams["lMode"] = -1;
                    else
                        this.queryParams["lMode"] = Service.GetCurrentPeriod();
                    // SetBasicParams runs before the refresh, so the reload uses the dates and
                    // lMode just written to queryParams.
                    SetBasicParams();
                    this.Form.grid.Pager.Refresh(queryParams);
                    
                };
        }
	}
}
