/*
 * Sets up the reconciliation page for dealings with trading units. It reuses the detail report
 * behaviour of CSComeAndGoDetailBaseAction, then relabels three base-info grid columns and picks
 * the grid's default columns. The layout is loaded from a gaml file.
 */
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using IndustryTradeServer.CAManage.Report.Proxy;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.CAManage.Report
{
    /// <summary>
    /// 单位往来对帐action类
    /// </summary>
    [PageAction]
    public class BtypeComeAndGoCheckAccountAction : CSComeAndGoDetailBaseAction<BtypeComeAndGoCheckAccountForm, BtypeComeAndGoCheckAccountServiceProxy>
    {
        /// <summary>
        /// Initialize
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // This runs after base.Initialize, so the relabelling applies on top of the base
            // setup. Existing caption replacements are cleared first, so only the three mappings
            // below take effect.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            Form.grid.AddReplaceBaseInfoCaption("bvtypeid", "单位", "结算单位");
            Form.grid.AddReplaceBaseInfoCaption("btypeid", "单位", "发货单位");
            // The default column captions are passed as one comma-separated string. The four
            // base-info id fields are passed as a separate comma-separated list.
            CommonFunc.SetGridDefaultColumns(Form.grid, @"日期,单据类型,单据编号,摘要,收款日期,制单人,对方编码,数量,单价,副单位数量,本期增加,本期减少,余额,行摘要", "bvtypeid,btypeid,etypeid,ptypeid", false);
        }

        #region -- 构造函数 --
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form"></param>
        public BtypeComeAndGoCheckAccountAction(BtypeComeAndGoCheckAccountForm form)
            : base(form) { }

        /// <summary>
        /// 构造函数
        /// </summary>
        public BtypeComeAndGoCheckAccountAction() { }
        #endregion

        #region -- 创建界面 CreateForm --
        /// <summary>
        /// CreateForm
        /// </summary>
        protected override BtypeComeAndGoCheckAccountForm CreateForm()
        {
            // Builds the form from the gaml layout at this path.
            return GamlReader.LoadForm<BtypeComeAndGoCheckAccountForm>("CAManage/Report/BtypeComeAndGoCheckAccount.gaml");
        }
        #endregion

    }
}
