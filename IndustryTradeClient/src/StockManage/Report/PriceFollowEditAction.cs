/*
 * Edits one price-tracking record that pairs a trading unit (btype) with an item (ptype), holding
 * cost and sale prices plus discounts for the base unit and two auxiliary units. In modify mode
 * the record in ServerContext fills the editors on load and locks both selectors. Changing either
 * selector zeroes all twelve price editors, and an item change also shows or hides the
 * auxiliary-unit tabs through the service. Saving runs SaveCheck, then SaveData, then closes the
 * form; a new record whose pair already exists first asks whether to overwrite. Which editors are
 * enabled depends on btype.Tag, which the modify path fills from isclient.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report {
    public class PriceFollowEditAction : PageAction<PriceFollowEditForm, PriceFollowEditServiceProxy> {
        public PriceFollowEditAction(PriceFollowEditForm form) : base(form) {
        }

        public PriceFollowEditAction() {
        }

        protected override PriceFollowEditForm CreateForm() {
            return GamlReader.LoadForm<PriceFollowEditForm>("StockManage/Report/PriceFollowEdit.gaml");
        }

        public override void Initialize() {
            base.Initialize();
            // Restricts the item selector, through its SelectOption page parameter, to the
            // EqSaleOrder option.
            Form.ptype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.EqSaleOrder };
        }

        internal void btnOKClick(object sender, EventArgs e) {
            // The overwrite prompt appears only in new mode, with both selectors set and the
            // service reporting an existing record for the pair. Modify mode and incomplete
            // selections go straight to validation and save.
            if(PageParams.GetValue<string>("edittype") == "new" && Form.btype.Value != null && Form.ptype.Value != null && this.Service.CheckHasPriceInfo(Form.btype.Value.ToString(), Form.ptype.Value.ToString())){
					string msg =  "往来单位对应存货已经有价格跟踪记录，是否覆盖？";
					// Runs once the user answers. Yes checks the modify right, validates and
					// saves; No saves nothing; either way the form then closes through DoOk.
					AfterMessageProcess amp = result => {
						if (result)
						{
							this.Service.CheckHasModifyRight(); 
							SaveCheck();
							SaveData();
						}
						Form.DoOk();
					};
					MessageCommonBox.ConfirmYesNo(msg, amp);
				
			}
			else
			{
				// SaveData runs only if SaveCheck returns normally, and DoOk only after SaveData.
				SaveCheck();
				SaveData();
				Form.DoOk();
			}
			
        }
		
		/// <summary>
		/// Each CheckError call receives a condition that is true when the input is invalid,
		/// together with the message for that case. The checks run in order: both selectors filled,
		/// both still valid on the server, then the six discounts.
		/// </summary>
		private void SaveCheck() {
            UIUtils.CheckError(Form.btype.Text == "", "往来单位不能为空。");
            UIUtils.CheckError(Form.ptype.Text == "", "存货不能为空。");
            //检查往来单位有没有被删除
            UIUtils.CheckError(this.Service.CheckBaseType("btype", Form.btype.Value.ToString()), "该往来单位已被删除或分类，请重新选择。");
            //检查存货有没有被删除
            UIUtils.CheckError(this.Service.CheckBaseType("ptype", Form.ptype.Value.ToString()), "该存货已被删除或分类，请重新选择。");

            // Discounts are parsed with Func.StringToPrice and must be below 10; for example 9.5
            // passes and 10 fails.
            UIUtils.CheckError(Func.StringToPrice(Form.edtCostDiscount.Value.ToString()) >= 10, "基本单位的最近采购价折扣必须小于10。");
            UIUtils.CheckError(Func.StringToPrice(Form.edtSaleDiscount.Value.ToString()) >= 10, "基本单位的最近售价折扣必须小于10。");
            UIUtils.CheckError(Func.StringToPrice(Form.edtCostDiscount1.Value.ToString()) >= 10, "辅助单位1的最近采购价折扣必须小于10。");
            UIUtils.CheckError(Func.StringToPrice(Form.edtSaleDiscount1.Value.ToString()) >= 10, "辅助单位1的最近售价折扣必须小于10。");
            UIUtils.CheckError(Func.StringToPrice(Form.edtCostDiscount2.Value.ToString()) >= 10, "辅助单位2的最近采购价折扣必须小于10。");
            UIUtils.CheckError(Func.StringToPrice(Form.edtSaleDiscount2.Value.ToString()) >= 10, "辅助单位2的最近售价折扣必须小于10。");
        }
		
		/// <summary>
		/// Packs both selected ids and all twelve editor values into one HashObject and sends it in
		/// a single Save call. The keys use suffix 1 and 2 for the auxiliary units, and
		/// DoFormLoaded reads the same key names back in modify mode.
		/// </summary>
		private void SaveData() {
			HashObject pdata=new HashObject();
            pdata["btypeid"] = Form.btype.Value.ToString();
            pdata["ptypeid"] = Form.ptype.Value.ToString();
            pdata["costprice"] = Form.edtCostPrice.Value;
            pdata["saleprice"] = Form.edtSalePrice.Value;
            pdata["costdiscount"] = Form.edtCostDiscount.Value;
            pdata["salediscount"] = Form.edtSaleDiscount.Value;
            pdata["costprice1"] = Form.edtCostPrice1.Value;
            pdata["saleprice1"] = Form.edtSalePrice1.Value;
            pdata["costdiscount1"] = Form.edtCostDiscount1.Value;
            pdata["salediscount1"] = Form.edtSaleDiscount1.Value;
            pdata["costprice2"] = Form.edtCostPrice2.Value;
            pdata["saleprice2"] = Form.edtSalePrice2.Value;
            pdata["costdiscount2"] = Form.edtCostDiscount2.Value;
            pdata["salediscount2"] = Form.edtSaleDiscount2.Value;
			this.Service.Save(pdata);
			
		}

        #region 界面相关操作
        /// <summary>
        /// Recomputes the auxiliary-unit tabs for the newly chosen item, then zeroes every price
        /// editor.
        /// </summary>
        internal virtual void OnPtypeChange(object sender, EventArgs e) {
            SetTabPage(); CleanPriceData();
        }

        /// <summary>
        /// Re-evaluates which editors are enabled for the new trading unit before zeroing the
        /// prices.
        /// </summary>
        internal virtual void OnBtypeChange(object sender, EventArgs e) {
            SetEditEnabled();
            CleanPriceData();

        }

        #region 根据选择的往来单位设置可编辑框

        /// <summary>
        /// btype.Tag acts as a flag. "1" disables the cost price and discount editors, "0" disables
        /// the sale ones, and any other non-null value enables both. Empty text or a null Tag
        /// disables all twelve. The same rule is applied to the base unit and both auxiliary units.
        /// </summary>
        private void SetEditEnabled() {
            //基本单位相关字段是否可编辑
            Form.edtCostPrice.IsEnabled = !String.IsNullOrEmpty(Form.btype.Text) && Form.btype.Tag != null && ( Form.btype.Tag.ToString() != "1");
            Form.edtSalePrice.IsEnabled = !String.IsNullOrEmpty(Form.btype.Text) && Form.btype.Tag != null && ( Form.btype.Tag.ToString() != "0");
            Form.edtCostDiscount.IsEnabled = !String.IsNullOrEmpty(Form.btype.Text) && Form.btype.Tag != null && ( Form.btype.Tag.ToString() != "1");
            Form.edtSaleDiscount.IsEnabled = !String.IsNullOrEmpty(Form.btype.Text) && Form.btype.Tag != null && ( Form.btype.Tag.ToString() != "0");

            //辅助单位1相关字段是否可编辑
            Form.edtCostPrice1.IsEnabled = !String.IsNullOrEmpty(Form.btype.Text) && Form.btype.Tag != null && ( Form.btype.Tag.ToString() != "1");
            Form.edtSalePrice1.IsEnabled = !String.IsNullOrEmpty(Form.btype.Text) && Form.btype.Tag != null && ( Form.btype.Tag.ToString() != "0");
            Form.edtCostDiscount1.IsEnabled = !String.IsNullOrEmpty(Form.btype.Text) && Form.btype.Tag != null && ( Form.btype.Tag.ToString() != "1");
            Form.edtSaleDiscount1.IsEnabled = !String.IsNullOrEmpty(Form.btype.Text) && Form.btype.Tag != null && ( Form.btype.Tag.ToString() != "0");

            //辅助单位2相关字段是否可编辑
            Form.edtCostPrice2.IsEnabled = !String.IsNullOrEmpty(Form.btype.Text) && Form.btype.Tag != null && ( Form.btype.Tag.ToString() != "1");
            Form.edtSalePrice2.IsEnabled = !String.IsNullOrEmpty(Form.btype.Text) && Form.btype.Tag != null && ( Form.btype.Tag.ToString() != "0");
            Form.edtCostDiscount2.IsEnabled = !String.IsNullOrEmpty(Form.btype.Text) && Form.btype.Tag != null && ( Form.btype.Tag.ToString() != "1");
            Form.edtSaleDiscount2.IsEnabled = !String.IsNullOrEmpty(Form.btype.Text) && Form.btype.Tag != null && ( Form.btype.Tag.ToString() != "0"); 
        }
        #endregion

        #region 往来单位或商品更改时，清除单位数据

        /// <summary>
        /// Zeroes all twelve editors across the base and auxiliary units, including those on tabs
        /// that are currently hidden.
        /// </summary>
        private void CleanPriceData() {
            //基本单位
           Form.edtCostPrice.Value = 0;
           Form.edtSalePrice.Value = 0;
           Form.edtCostDiscount.Value = 0;
           Form.edtSaleDiscount.Value = 0;
            //辅助单位1
           Form.edtCostPrice1.Value = 0;
           Form.edtSalePrice1.Value = 0;
           Form.edtCostDiscount1.Value = 0;
           Form.edtSaleDiscount1.Value = 0;
            //辅助单位2
           Form.edtCostPrice2.Value = 0;
           Form.edtSalePrice2.Value = 0;
           Form.edtCostDiscount2.Value = 0;
           Form.edtSaleDiscount2.Value = 0;


        }
        #endregion

        /// <summary>
        /// CheckHasFZUnit is called with 2 for the first auxiliary tab and 3 for the second, each
        /// for the selected item, so an item must be selected.
        /// </summary>
        private void SetTabPage() {
            Form.tabpagefz1.IsVisible = this.Service.CheckHasFZUnit(2, Form.ptype.Value.ToString());
            Form.tabpagefz2.IsVisible = this.Service.CheckHasFZUnit(3, Form.ptype.Value.ToString());
        }

        internal void DoFormLoaded(object sender, EventArgs e) {
            // BeginInvoke queues the work on the dispatcher instead of running it inside the
            // Loaded handler, so it executes after the current dispatcher operation.
            this.Form.Dispatcher.BeginInvoke(delegate {
                if (PageParams.GetValue<string>("edittype") == "modify") {
                    // Modify mode expects the record in ServerContext under PriceFollowData,
                    // holding the same keys SaveData writes plus the two full names and isclient.
                    var priceFollowData = (HashObject)ServerContext["PriceFollowData"];
                    Form.ptype.Value = priceFollowData.GetValue<string>("ptypeid");
                    Form.btype.Value = priceFollowData.GetValue<string>("btypeid");
                    Form.ptype.Text = priceFollowData.GetValue<string>("pfullname");
                    Form.btype.Text = priceFollowData.GetValue<string>("bfullname");
                    // isclient goes into Tag because SetEditEnabled reads Tag to decide which
                    // editors to enable.
                    Form.btype.Tag = priceFollowData.GetValue<string>("isclient");
                    Form.btype.IsEnabled = false;
                    Form.ptype.IsEnabled = false;
                    // The stored prices and discounts are loaded after the customer and item,
                    // whose change handlers clear the editors.
                    Form.edtCostPrice.Value = priceFollowData.GetValue<double>("costprice");
                    Form.edtSalePrice.Value = priceFollowData.GetValue<double>("saleprice");
                    Form.edtCostDiscount.Value = priceFollowData.GetValue<double>("costdiscount");
                    Form.edtSaleDiscount.Value = priceFollowData.GetValue<double>("salediscount");
                    Form.edtCostPrice1.Value = priceFollowData.GetValue<double>("costprice1");
                    Form.edtSalePrice1.Value = priceFollowData.GetValue<double>("saleprice1");
                    Form.edtCostDiscount1.Value = priceFollowData.GetValue<double>("costdiscount1");
                    Form.edtSaleDiscount1.Value = priceFollowData.GetValue<double>("salediscount1");
                    Form.edtCostPrice2.Value = priceFollowData.GetValue<double>("costprice2");
                    Form.edtSalePrice2.Value = priceFollowData.GetValue<double>("saleprice2");
                    Form.edtCostDiscount2.Value = priceFollowData.GetValue<double>("costdiscount2");
                    Form.edtSaleDiscount2.Value = priceFollowData.GetValue<double>("salediscount2");
                    
                    //辅单位显隐
                    SetTabPage();
                } 
				 //设置编辑框状态
                SetEditEnabled();
            });
        }
        #endregion
    }
}
