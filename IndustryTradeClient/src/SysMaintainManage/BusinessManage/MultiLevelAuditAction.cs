/*
 * Shows bill types grouped by module tabs for multi-level audit setup and opens the per-bill-type
 * settings dialog. Selecting a tab maps its caption to a module number, stores it as Vchtypes in
 * the page parameters, and reloads the grid with them. Double-clicking a row passes that row's
 * bill name and type on to MultiLevelAuditSetAction, and the grid is refreshed when that dialog is
 * confirmed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Grasp.IndustryTrade.Controls;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 单据多级审核设置Action
    /// </summary>
    public class MultiLevelAuditAction : PageAction<MultiLevelAuditForm, MultiLevelAuditServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // These two tabs are visible only when the main version string equals "GM".
            Form.tag5.IsVisible = VersionSystem.PubMainVersion == "GM";
            Form.tag6.IsVisible = VersionSystem.PubMainVersion == "GM";
        }

        internal void OnpcAuditSelected(object sender, EventArgs e)
        {
            PageParams["Vchtypes"] = GetModeTag(Form.pcAudit.SelectedTab.Caption);
            Form.grid.Pager.Refresh(PageParams);
        }

        internal void OnRowDblClick(object sender, EventArgs e)
        {
            IHashObject hash = Form.grid.SelectedRowData;
            // A missing row or missing vchtype column yields 0, so nothing opens; a non-numeric
            // value would make Int32.Parse throw a FormatException.
            int vchtype =Int32.Parse(hash != null && hash.ContainsKey("vchtype")?hash["vchtype"].ToString():"0");
            if (vchtype > 0)
            {
                PageParams["avchname"] = hash["vchname"].ToString();
                PageParams["fvchtype"] = vchtype;
                MultiLevelAuditSetAction action = new MultiLevelAuditSetAction();
                // The dialog receives this page's PageParams, which now carry avchname and
                // fvchtype for the chosen row.
                action.PageParams = PageParams;
                action.Form.ShowModal();
                action.Form.Ok += (sender1, e1) => { Form.grid.Pager.Refresh(); };
            }

        }

        /// <summary>
        /// 获得模块标记
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public static int GetModeTag(string mode)
        {
            // Maps a tab caption to its module number, from 1 for 采购类 to 7 for 仓库管理. The caption
            // must match exactly; otherwise the dictionary lookup throws KeyNotFoundException.
            Dictionary<string, int> dd = new Dictionary<string, int>();
            dd.Add("采购类", 1);
            dd.Add("销售类", 2);
            dd.Add("库存类", 3);
            dd.Add("钱流类", 4);
            dd.Add("生产类", 5);
            dd.Add("委外类", 6);
            dd.Add("仓库管理", 7);

            return dd[mode];
        }

        /// <summary>
        /// 关闭
        /// </summary>
        internal void OnCloseClick(object sender, System.EventArgs e)
        {
            Form.Close();
        }

        internal void HClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("文件/单据多级审核设置", false);
        }

        public MultiLevelAuditAction(MultiLevelAuditForm form)
            : base(form)
        {
        }

        public MultiLevelAuditAction()
        {
        }

        protected override MultiLevelAuditForm CreateForm()
        {
            return GamlReader.LoadForm<MultiLevelAuditForm>("SysMaintainManage/BusinessManage/MultiLevelAudit.gaml");
        }
    }
}
