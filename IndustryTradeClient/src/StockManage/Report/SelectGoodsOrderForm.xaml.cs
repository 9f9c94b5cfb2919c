/*
 * Connects a goods-order selection form's grid and three buttons to its SelectGoodsOrderAction.
 * The buttons are found under generated names and wired to SelectAllClick, DoOnOkClick and
 * CancelClick in that order. A double-clicked grid row reaches DoOnRowDoubleClick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.StockManage.Report
{
	public class SelectGoodsOrderForm : Galbenia.Windows.Controls.Form
	{   
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        protected override void InitializeAction()
		{
            #region 添加事件
            grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // Only grid is kept as a field; the three buttons live in locals and are reachable
            // afterwards only through their subscriptions.
            Galbenia.Windows.Controls.Button _SelectAllButton = base.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            Galbenia.Windows.Controls.Button _objButton = base.GetControl<Galbenia.Windows.Controls.Button>("__button2");
            Galbenia.Windows.Controls.Button _objButton2 = base.GetControl<Galbenia.Windows.Controls.Button>("__button3");
            grid.RowDoubleClick += new System.EventHandler((this.Action as SelectGoodsOrderAction).DoOnRowDoubleClick);
            _SelectAllButton.Click += new System.EventHandler((this.Action as SelectGoodsOrderAction).SelectAllClick);
            _objButton.Click += new System.EventHandler((this.Action as SelectGoodsOrderAction).DoOnOkClick);
            _objButton2.Click += new System.EventHandler((this.Action as SelectGoodsOrderAction).CancelClick);
            #endregion
		}
	}
}
