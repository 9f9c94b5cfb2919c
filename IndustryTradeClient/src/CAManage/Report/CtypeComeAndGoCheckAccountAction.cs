/*
 * Runs the customer account statement report. It loads its form from a gaml file. After base
 * initialization it replaces the captions shown for the employee and unit columns. It then sets
 * the grid's default columns from a comma-separated caption list.
 */
using CommonClient;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills;
using Grasp.IndustryTrade.Controls;
using ClientCommonLibrary.Bills.Common;
using System.Windows;
using IndustryTradeServer.CAManage.Report.Proxy;
using CommonClient.Report;

namespace IndustryTradeClient.CAManage.Report
{
    /// <summary>
    /// 客户往来对帐单行为
    /// </summary>
    public class CtypeComeAndGoCheckAccountAction : CSComeAndGoDetailBaseAction<CtypeComeAndGoCheckAccountForm, CtypeComeAndGoCheckAccountServiceProxy>
    {
        public CtypeComeAndGoCheckAccountAction(CtypeComeAndGoCheckAccountForm form)
            : base(form)
        { }
        public override void Initialize()
        {
            base.Initialize();
            // Clearing first keeps replacements from earlier initializations from piling up.
            this.Form.grid.ClearReplaceBaseInfoCaption();
            // Each call pairs a field id with an existing caption and the caption to show, e.g.
            // etypeid shows 经办人 in place of 职员.
            this.Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            this.Form.grid.AddReplaceBaseInfoCaption("bctypeid", "单位", "结算单位");
            this.Form.grid.AddReplaceBaseInfoCaption("btypeid", "单位", "收货单位");
            // Both the caption list and the field id list are single comma-separated strings.
            CommonFunc.SetGridDefaultColumns(this.Form.grid,
                "日期,单据类型,单据编号,摘要,收款日期,制单人,对方编码,数量,单价,副单位数量,本期增加,本期减少,余额,行摘要", "bctypeid,btypeid,etypeid,ptypeid", false);
        }
        public CtypeComeAndGoCheckAccountAction()
        { }

        protected override CtypeComeAndGoCheckAccountForm CreateForm()
        {
            return GamlReader.LoadForm<CtypeComeAndGoCheckAccountForm>("CAManage/Report/CtypeComeAndGoCheckAccount.gaml");
        }
    }
}
