/*
 * Drives a sales detail report page. It uses the shared sale-detail base class for querying and
 * display, and adds this report's default visible columns, its query condition set and a help
 * entry. Initialize first runs the base setup, then renames how the employee base-info column is
 * captioned in the grid.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using IndustryTradeServer.SaleManage.Report.Proxy;
using System;

namespace IndustryTradeClient.SaleManage.Report
{
    
    
    /// <summary>
    /// 界面行动控制类。
    /// </summary>
    public partial class DTypeSaleDetailAction : SaleDetailBaseAction<DTypeSaleDetailForm, DTypeSaleDetailServiceProxy>
    {
        
        public override void Initialize()
        {
            base.Initialize();

            // Clearing first leaves the "经办人" replacement as the only caption override, even if
            // the base setup registered others.
            this.Form.grid.ClearReplaceBaseInfoCaption();
            this.Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
           
        }
        
        /// <summary>
        /// Fills the lists of captions and base-info fields shown when no saved layout exists.
        /// Entries are appended, so these lists are assumed to start empty or to already hold the
        /// base defaults.
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("单价");
            defaultShowCaptions.Add("金额");
            defaultShowCaptions.Add("税额");
            defaultShowCaptions.Add("价税合计");
            defaultShowBaseInfoFields.Add("btypeid");
            defaultShowBaseInfoFields.Add("ptypeid");
        }
        
        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/销售明细表" , false);
        }
        
        /// <summary>
        /// Selects the sell-detail condition set from the shared query dialog.
        /// </summary>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.SellDetailCondition();
        }

        public DTypeSaleDetailAction(DTypeSaleDetailForm form)
            : base(form)
        {
        }

        public DTypeSaleDetailAction()
        {
        }

        protected override DTypeSaleDetailForm CreateForm()
        {
            return GamlReader.LoadForm<DTypeSaleDetailForm>("SaleManage/Report/DTypeSaleDetail.gaml");
        }
    }
}
