/*
 * Sets Checked to 1 on a new TBasicParams and builds a ReportQueryCondition from it. It then opens
 * GoodsStockFactDetail.gaml through MenuFunc.LoadMenuMul, passing the condition, an extra hash
 * holding Comment 0, and the caller's load parameters.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.StockManage
{
    /// <summary>
    /// 存货实际盘点明细表
    /// </summary>
    public class GoodsStockFactDetailMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams tpb = new TBasicParams();
            // Checked is set before tpb reaches the ReportQueryCondition constructor, which is the
            // only place tpb is used.
            tpb.Checked = 1;
            IHashObject param = new HashObject();
            // This hash holds only Comment. Unlike the Ini detail menus, it carries no powerdetail
            // key, and LoadParams is passed as a separate argument.
            param["Comment"] = 0;
            ReportQueryCondition qc = new ReportQueryCondition(tpb);
            MenuFunc.LoadMenuMul(qc.GoodsStockFactDetailCondition(),
                                        string.Format("{0}/StockManage/Report/GoodsStockFactDetail.gaml", DownPath.IndustryTrade),
                                        param, parameters.LoadParams, false);                   
        }
        #endregion
    }
}
