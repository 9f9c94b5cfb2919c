/*
 * Prepares the user-defined formula page: Initialize takes the page parameters and puts the raw
 * formula from the "formu" key into the context, along with a readable form from TransFormula,
 * which swaps field codes for display names.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.StockManage.Report
{
    /// <summary>
    /// 自定义公式。
    /// </summary>
    public class UserDefineFormulaService : PageService
    {

        protected IHashObject queryParams = new HashObject();

        public override void Initialize()
        {
            base.Initialize();
            // SetParams must run first because the context entries below read "formu" from the
            // parameters it fills; subclasses can override it to supply others.
            SetParams();
            Context["queryParams"] = queryParams;
            Context["FString"] = TransFormula(queryParams.GetValue<string>("formu"));
            Context["RetFormula"] = queryParams.GetValue<string>("formu");
        }

        protected virtual void SetParams()
        {
            queryParams = PageParams.Clone();
        }

        [WebMethod]
        public string TransFormula(string txtString)
        {
            // The two longer codes are replaced before "qty" because each contains it. For
            // example, "jexistqty-qty" becomes "采购在订量-账面库存数量", while replacing "qty" first would
            // leave "jexist账面库存数量".
            txtString = txtString.Replace("jexistqty", "采购在订量");
            txtString = txtString.Replace("xexistqty", "销售在订量");
            txtString = txtString.Replace("qty", "账面库存数量");
            return txtString;
        }
    }
}
