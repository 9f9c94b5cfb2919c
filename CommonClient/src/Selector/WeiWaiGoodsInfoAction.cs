/*
 * Subclasses the base goods picker for outsourcing goods. It loads its form from a GAML layout and
 * adds one column-change handler that keeps entered quantities within range, leaving all other
 * behavior to the base picker.
 */
using System;
using CommonServer.Selector.Proxy;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows;
using Carpa.Collections;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Bills.Common;
using CommonServer.Common;
using CommonClient.Bills;
using ClientCommonLibrary.Bills;
using CommonServer.Selector;

namespace CommonClient.Selector
{
    /// <summary>
    /// Goods picker for outsourcing goods that limits entered quantities.
    /// </summary>
    public class WeiWaiGoodsInfoAction : GoodsInfoAction<WeiWaiGoodsInfoForm, WeiWaiGoodsInfoServiceProxy>
    {
       

        /// <summary>
        /// Adds nothing to the base initialization, so the picker starts as the base goods picker
        /// does.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
           

        }

        /// <summary>
        /// Writes the corrected number back through e.Value; a null value converts to 0 and is kept
        /// unchanged.
        /// </summary>
        internal void DoInputQtyChange(object sender, ColumnChangeEventArgs e)
        {
            HashObject hash = e.RowData as HashObject;

            // Quantities below zero or above 100000000 are reset to 0; for example -5 and
            // 200000000 both become 0, while 100000000 is kept.
            if (Math.Abs(Convert.ToDouble(e.Value)) > 100000000 || Convert.ToDouble(e.Value) < 0)
                e.Value = 0;
        }
        public WeiWaiGoodsInfoAction(WeiWaiGoodsInfoForm form)
            : base(form)
        {
        }

        public WeiWaiGoodsInfoAction()
        { }


        /// <summary>
        /// Builds the form from the GAML layout at this relative path.
        /// </summary>
        protected override WeiWaiGoodsInfoForm CreateForm()
        {
            return GamlReader.LoadForm<WeiWaiGoodsInfoForm>("Selector/WeiWaiGoodsInfo.gaml");
        }
    }
}
