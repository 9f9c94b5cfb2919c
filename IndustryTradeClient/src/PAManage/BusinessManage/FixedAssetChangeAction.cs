/*
 * Handles the fixed asset change page by working on the row selected in the form's grid. For that
 * row's vchcode it opens either the asset card in a modal for a change or the change-history
 * report page. Every grid reload goes through Form.grid.Pager.Refresh with the queryParams
 * dictionary shared from the base class, which the checkbox handler and the modal close handlers
 * both modify.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.PAManage.BusinessManage;
using IndustryTradeServer.PAManage.BusinessManage.Proxy;

namespace IndustryTradeClient.PAManage.BusinessManage
{
    public class FixedAssetChangeAction : FixedAssetBase<FixedAssetChangeForm, FixedAssetChangeServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        internal void Change(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData == null)
            {
                return;
            }
            // The code and the row index are captured before the modal opens, so the close
            // handlers below can reselect the same row after the grid reloads.
            int ipubcode = Form.grid.SelectedRowData.GetValue<int>("vchcode");
            int selectedRow = Form.grid.SelectedRowIndex;
            // Both service checks run before pageParams is built and the card page is opened.
            UIUtils.CheckError(!Service.CheckIniOver(),"期初不能做固定资产变更。");
            Service.CheckNextPeriod(ipubcode);
            IHashObject pageParams = new HashObject();
            pageParams["ReadOnly"] = false;
            pageParams["IpubCode"] = ipubcode;
            pageParams["ib_Initial"] = false;
            pageParams["is_Mode"] = "X";
            pageParams["title"] = "固定资产变更卡片";
            var form = PageManager.ShowModal(string.Format("{0}/PAManage/BusinessManage/FixAssetAdd.gaml", "IndustryTrade"), pageParams);
            // Ok and Cancel are handled the same way. Each sets szdepid to "0" in the shared
            // queryParams, reloads the grid and then reselects the saved index, so if row 4 was
            // selected before the change, row 4 is selected again after the reload.
            form.Ok += (sd, ed) =>
                           {
                               queryParams["szdepid"] = "0";
                               Form.grid.Pager.Refresh(queryParams, () => Form.grid.SelectedRowIndex = selectedRow);
                           };
            form.Cancel += (sd, ed) =>
                               {
                                   queryParams["szdepid"] = "0";
                                   Form.grid.Pager.Refresh(queryParams, () => Form.grid.SelectedRowIndex = selectedRow);
                               };
        }

        internal void ChangeHistroy(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData == null)
            {
                return;
            }
            UIUtils.CheckError(!Service.CheckIniOver(),"期初结账后才能使用此功能。");
            IHashObject pageParams = new HashObject();
            // The history page receives only the selected row's vchcode.
            pageParams["vchcode"] = Form.grid.SelectedRowData.GetValue<int>("vchcode");
            PageManager.ShowPage(string.Format("{0}/PAManage/Report/FixedAssetChangeHistroy.gaml", "IndustryTrade"), pageParams);
        }

        internal void ChkClick(object sender, EventArgs e)
        {
            // The checkbox stays disabled until the refresh callback re-enables it, so repeated
            // clicks cannot start overlapping reloads. IsChanged is sent as 1 when the box is
            // checked and 0 otherwise.
            Form.chkSelect.IsEnabled = false;
            queryParams["IsChanged"] = Form.chkSelect.IsChecked ? 1 : 0;
            Form.grid.Pager.Refresh(queryParams, () => Form.chkSelect.IsEnabled = true);
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("固定资产/业务处理/固定资产变更", false);
        }

        public FixedAssetChangeAction(FixedAssetChangeForm form) : base(form)
        {
        }

        public FixedAssetChangeAction()
        {
        }

        protected override FixedAssetChangeForm CreateForm()
        {
            // Builds the page from the GAML definition at this path.
            return GamlReader.LoadForm<FixedAssetChangeForm>("PAManage/BusinessManage/FixedAssetChange.gaml");
        }
    }
}
