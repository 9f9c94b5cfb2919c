/*
 * Price picker for one item within a workshop or processing unit: it shows the item and the unit
 * in two labels, and on a double-click or the select button copies the chosen row into a
 * SelectPriceInfo list. That list is placed in the hidden field before the form closes with OK.
 */
using System;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonServer.Selector.Proxy;
using Carpa.Net;
using System.Collections.Generic;

namespace CommonClient.Selector
{

    public class SelectPriceSCAction : BaseSelectorAction<SelectPriceSCForm, SelectPriceSCServiceProxy>
    {
        /// <summary>
        /// Holds the chosen price rows; it is never cleared here, so each DoChoice on the same
        /// instance appends one more entry.
        /// </summary>
        protected List<SelectPriceInfo> retRecordsSC = new List<SelectPriceInfo>();

        public SelectPriceSCAction()
        {
        }

        public SelectPriceSCAction(SelectPriceSCForm form)
            : base(form)
        {
        }
        public override void Initialize()
        {
            base.Initialize();
            // PageParams replaces the query parameters after the base setup, so both labels read
            // from the page parameters.
            queryParams = (Carpa.Collections.HashObject)PageParams;
            Form.lblCondition.Text =string.Format("存    货：{0}", queryParams.GetValue<string>("pfullname"))  ;
            // Mode "S" labels a workshop and "W" a processing unit; any other mode leaves the
            // second label unchanged.
            switch (queryParams.GetValue<string>("cMode"))
            {
                case "S":
                    Form.lblCondition1.Text = string.Format("车    间：{0}", queryParams.GetValue<string>("bfullname"));
                    break;
                case "W":
                    Form.lblCondition1.Text = string.Format("加 工 单 位：{0}", queryParams.GetValue<string>("bwbfullname"));
                    break;
                default:
                    break;
            }
        }
        internal void BtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// Every value, including quantity, price and total, is copied as a string, and the result
        /// goes to retRecordsSC rather than the base record list.
        /// </summary>
        protected override void AddOneBaseInfo(Carpa.Collections.IHashObject row)
        {
            SelectPriceInfo ret = new SelectPriceInfo();
            ret.jobnumber = row.GetValue<string>("jobnumber");
            ret.outfactorydate = row.GetValue<string>("outfactorydate");
            ret.qty = row.GetValue<string>("qty");
            ret.price = row.GetValue<string>("price");
            ret.total = row.GetValue<string>("total");
            ret.goodsorder = row.GetValue<string>("goodsorder");
            retRecordsSC.Add(ret);
        }
        internal override void DoRowDblClick(object sender, EventArgs e)
        {
            DoChoice();
        }
        /// <summary>
        /// With no selected row nothing happens and the form stays open.
        /// </summary>
        internal void DoChoice()
        {
            var ds = grid.SelectedRowData;
            if (ds == null)
                return;

            AddOneBaseInfo(grid.SelectedRowData);
            // The whole accumulated list is passed on, not only the row just added.
            hdField.Value = retRecordsSC;
            Form.DoOk();
        }
        internal void BtnCancelClick(object sender, EventArgs e)
        {
            Form.Close();
        }
        internal void DobtnSelectClick(object sender, EventArgs e)
        {
            DoChoice();
        }
        protected override SelectPriceSCForm CreateForm()
        {
            return GamlReader.LoadForm<SelectPriceSCForm>("Selector/SelectPriceSC.gaml");
        }
    }
}
