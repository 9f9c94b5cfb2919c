/*
 * Opens StocksGoodsInfQry.gaml through MenuFunc.LoadDynamicCondReport with a fixed title, an extra
 * hash holding cMode "N", and the caller's load parameters.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.StockManage
{
    /// <summary>
    /// 存货库存查询
    /// </summary>
    public class StocksGoodsInfQryMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject param = new HashObject();
            param["cMode"] = "N";           
            // This is the only LoadDynamicCondReport call here with a non-null fourth argument;
            // the detail report menus pass null.
            MenuFunc.LoadDynamicCondReport("存货库存查询", true, string.Format("{0}/StockManage/Report/StocksGoodsInfQry.gaml", DownPath.IndustryTrade), param, parameters.LoadParams, false, false);
        }

        #endregion
    }
}
