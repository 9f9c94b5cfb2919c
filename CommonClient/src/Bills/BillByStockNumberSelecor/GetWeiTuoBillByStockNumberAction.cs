/*
 * Sets up a bill selector that finds bills by stock number and loads its form from a gaml layout.
 * Its query condition comes from WeiTuoStockNumberCondition, bounded by maxDate. When the form
 * loads, the grid's configuration id is derived from the vchtype page parameter, and a row
 * double-click does the same as the select button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;

namespace CommonClient.Bills.BillByStockNumberSelecor
{
    public class GetWeiTuoBillByStockNumberAction : BaseBillByStockNumberAction<GetWeiTuoBillByStockNumberForm, CommonServer.Bills.BillByStockNumberSelecor.Proxy.GetWeiTuoBillByStockNumberServiceProxy>
    {
        public GetWeiTuoBillByStockNumberAction(GetWeiTuoBillByStockNumberForm form) : base(form)
        {
        }

        public GetWeiTuoBillByStockNumberAction()
        {
        } 

        protected override GetWeiTuoBillByStockNumberForm CreateForm()
        {
            return GamlReader.LoadForm<GetWeiTuoBillByStockNumberForm>("Bills/BillByStockNumberSelecor/GetWeiTuoBillByStockNumber.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            return queryCondition.WeiTuoStockNumberCondition(this.maxDate);
        }

        protected override string GetQueryParamStr(string paramStr)
        {
            // When LMode is 0, the "单据类型：全部" text is cut from the parameter string; a null or
            // empty string is returned unchanged.
            if (this.basicParams.LMode == 0 && !string.IsNullOrEmpty(paramStr))
                paramStr = paramStr.Replace("单据类型：全部", ""); //零售下去掉全部单据类型
            return paramStr;
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            var vchtype = this.PageParams.GetValue<int>("vchtype", 11);
            // The grid config id is vchtype times 10 plus 21: the default vchtype 11 gives 131,
            // and a vchtype of 45 gives 471.
            this.Form.ndxGrid.ConfigID = vchtype * 10 + 21;
        }

        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            // The select handler is called with a null sender and null event arguments.
            DoBtnSeleceClassClick(null, null);
        }
    }
}
