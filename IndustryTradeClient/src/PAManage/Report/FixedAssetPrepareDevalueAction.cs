/*
 * Drives the fixed-asset impairment list, a grid of assets where the selected row can open an
 * impairment card, open an impairment history page, or show help. Devalue runs a chain of guards
 * on the account set, the initial-period state, the selection and the impairment subject. It then
 * passes mode "D" and the asset id to haveChange and opens the asset card modally in the same
 * mode. On both Ok and Cancel it refreshes the grid and restores the previously selected row.
 * CreateForm loads the form from its gaml layout.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommonClient.Report;
using CommonClient;
using IndustryTradeServer.PAManage.BusinessManage.Proxy;
using IndustryTradeServer.PAManage.Report.Proxy;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.PAManage.Report
{
    public class FixedAssetPrepareDevalueAction : IndustryTradeClient.PAManage.BusinessManage.FixedAssetBase<FixedAssetPrepareDevalueForm, FixedAssetPrepareDevalueServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// The two CheckError guards run before the selection test, so they are evaluated even when
        /// no row is selected; an empty selection then ends the handler without a message.
        /// </summary>
        internal void Devalue(object sender, EventArgs e)
        {
            int selectedRow;
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            UIUtils.CheckError(!this.Service.CheckIniOver(), "期初不能做固定资产减值。");
            if (this.Form.grid.SelectedRowData == null) return;
            int AssetID = this.Form.grid.SelectedRowData.GetValue<int>("vchcode");
            // The index is captured now so the refresh callbacks below can reselect the same
            // position after the grid reloads.
            selectedRow = this.Form.grid.SelectedRowIndex;
            // When both service checks on this asset are true, the handler returns without opening
            // the card.
            if (this.Service.CanDec(AssetID) && this.Service.isNoDecForDevalue(AssetID)) return;
            UIUtils.CheckError(string.IsNullOrEmpty(this.Service.GetSubjectA()), "减值前必须先设置减值科目。");

            this.Service.haveChange("D", AssetID);
            IHashObject serverHo = new HashObject();
            serverHo["ReadOnly"] = false;
            serverHo["IpubCode"] = AssetID;
            serverHo["ib_Initial"] = false;
            serverHo["is_Mode"] = "D";
            serverHo["title"] = "固定资产减值准备卡片";
            // The card opens in mode "D" with editing enabled and ib_Initial false, for the asset
            // id read from the vchcode column.
            Galbenia.Windows.Controls.Form fm = PageManager.ShowModal(string.Format("{0}/PAManage/BusinessManage/FixAssetAdd.gaml", "IndustryTrade"), serverHo);
            // Ok and Cancel do the same thing: reload the grid with queryParams, then reselect the
            // saved index inside the refresh callback so it applies to the reloaded rows.
            fm.Ok += (od, ov) =>
            {
                //刷新
                this.Form.grid.Pager.Refresh(queryParams,()=>
                    {
                        this.Form.grid.SelectedRowIndex = selectedRow;
                    } );
            };
            fm.Cancel += (cd, cv) =>
            {
                this.Form.grid.Pager.Refresh(queryParams,()=>
                    {
                        this.Form.grid.SelectedRowIndex = selectedRow;
                    } );
            };

        }

        /// <summary>
        /// Unlike Devalue, this tests the selection before the initial-period guard, so with no row
        /// selected nothing is checked or shown; the history page receives the asset's vchcode as
        /// its only parameter.
        /// </summary>
        internal void DevalueHistroy(object sender, EventArgs e)
        {
            if (this.Form.grid.SelectedRowData == null) return;
            UIUtils.CheckError(!this.Service.CheckIniOver(), "期初结账后才能使用此功能。");
            IHashObject po = new HashObject();
            po["vchcode"] = Convert.ToInt32(this.Form.grid.SelectedRowData.GetValue<int>("vchcode"));
            PageManager.ShowPage(string.Format("{0}/PAManage/Report/FixedAssetPrepareDevalueHistroy.gaml", "IndustryTrade"), po);
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("固定资产/业务处理/固定资产减值准备",false);
        }

        public FixedAssetPrepareDevalueAction(FixedAssetPrepareDevalueForm form)
            : base(form)
        {
        }

        public FixedAssetPrepareDevalueAction()
        {
        }

        protected override FixedAssetPrepareDevalueForm CreateForm()
        {
            return GamlReader.LoadForm<FixedAssetPrepareDevalueForm>("PAManage/Report/FixedAssetPrepareDevalue.gaml");
        }
    }
}
