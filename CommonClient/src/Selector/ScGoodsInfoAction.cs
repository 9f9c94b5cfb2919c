/*
 * Goods-info selector built on GoodsInfoAction that loads its layout from
 * Selector/ScGoodsInfo.gaml. The only behaviour it adds is checking quantities typed into the grid
 * and resetting out-of-range values to zero.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    public class ScGoodsInfoAction : GoodsInfoAction<ScGoodsInfoForm, ScGoodsInfoServiceProxy>
    {

        public override void Initialize()
        {
            base.Initialize();
        }

        internal void DoInputQtyChange(object sender, ColumnChangeEventArgs e)
        {
            HashObject rd = e.RowData as HashObject;
            // Quantities below zero or above 100000000 in magnitude are reset to 0, e.g. -5 or
            // 200000000 become 0.
            if (Math.Abs(Convert.ToDouble(e.Value)) > 100000000 || Convert.ToDouble(e.Value) < 0)
                e.Value = 0;
        }



        public ScGoodsInfoAction(ScGoodsInfoForm form)
            : base(form)
        {
        }

        public ScGoodsInfoAction()
        {
        }

        protected override ScGoodsInfoForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<ScGoodsInfoForm>("Selector/ScGoodsInfo.gaml");
        }
    }
}
