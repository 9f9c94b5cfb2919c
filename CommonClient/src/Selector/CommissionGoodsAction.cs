/*
 * Goods selector action for commission goods. It reuses the base class's selection, quantity and
 * return logic, loads its form from a layout file, and adds its own quantity check that resets
 * out-of-range entries.
 */
#region
using System;
using System.Windows;
using System.Windows.Controls;
using ClientCommonLibrary;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
#endregion

namespace CommonClient.Selector
{
    public class CommissionGoodsAction : GoodsInfoAction<CommissionGoodsForm, CommissionGoodsServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        internal void DoInputQtyChange(object sender, ColumnChangeEventArgs e)
        {
            var row = e.RowData as HashObject;
            // Any entry above 100000000 in magnitude or below zero becomes 0, so negatives are
            // rejected here, unlike the base class's DoInputQtychange.
            if (Math.Abs(Convert.ToDouble(e.Value)) > 100000000 || Convert .ToDouble (e.Value)< 0)
                e.Value = 0;

        }

        public CommissionGoodsAction(CommissionGoodsForm form)
            : base(form)
        {
        }

        public CommissionGoodsAction()
            : base()
        {

        }

        protected override CommissionGoodsForm CreateForm()
        {
            return GamlReader.LoadForm<CommissionGoodsForm>("Selector/CommissionGoods.gaml");
        }
    }
}
