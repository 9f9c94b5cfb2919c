/*
 * Drives a page that picks an assembly template for a stock item and works out, for each material
 * row, the demand, usable quantity and shortage for the main-part quantity on the form. Initialize
 * reads the template id and item id from page parameters and fills the template drop-down. GetInfo
 * then loads the template header into three print fields and the detail rows into the grid, and
 * finishes by running DoCalc. Changing the item resets id to zero and reloads the templates, and
 * changing the template reloads the details. Printing adds the three header values as master
 * fields before the shared print helpers load the detail data.
 */
using System;
using System.ComponentModel;
using System.Windows.Browser;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using IndustryTradeServer.StockManage.BusinessManage.Proxy;
using System.Collections;
using Carpa.Collections;
using System.Linq;
using System.Collections.Generic;

namespace IndustryTradeClient.StockManage.BusinessManage
{
	public class MaterialShortCalcAction : PageAction<MaterialShortCalcForm, MaterialShortCalcServiceProxy>, IPrintReportInterceptor
	{
		public MaterialShortCalcAction(MaterialShortCalcForm form) : base(form)
		{
		}

		public MaterialShortCalcAction()
		{
		}

		protected override MaterialShortCalcForm CreateForm()
		{
			return GamlReader.LoadForm<MaterialShortCalcForm>("StockManage/BusinessManage/MaterialShortCalc.gaml");
		}

		#region 初始化

		/// <summary>
		/// Id of the selected template; zero means no template, and GetInfo then blanks the header
		/// and leaves the grid empty.
		/// </summary>
		private int id;
		private string ptypeid;
		private string usercode;	// 模板编号
		private string fullname;	// 模板名称
		private string pfullname;	// 存货全名

		public override void Initialize()
		{
			base.Initialize();

			id = PageParams.GetValue<int>("id");
			ptypeid = PageParams.GetValue<string>("ptypeid");

			LoadAllTemplate();
			GetInfo();
            CommonFunc.SetXWGridRightDisableFields(Form.grid);
		}

		private void LoadAllTemplate()
		{
			Form.cmbTemplate.DataSource = Service.GetAllTemplate(ptypeid);

			// A preset id selects the matching list item; otherwise the first template is selected
			// and its id is taken, so that GetInfo can load it.
			if (id > 0)
			{
				// The template ids are compared after converting to a 32-bit value.
				var selected = Form.cmbTemplate.Items.AsQueryable().Cast<Galbenia.Windows.Controls.ListItem>().SingleOrDefault(o => Convert.ToInt32(o.Value) == id);
				Form.cmbTemplate.SelectedIndex = Form.cmbTemplate.Items.IndexOf(selected);
			}
			else if (Form.cmbTemplate.ItemCount > 0)
			{
				Form.cmbTemplate.SelectedIndex = 0;
				id = (Form.cmbTemplate.SelectedItem as IHashObject).GetValue<int>("id");
			}
		}
		
		private void GetInfo()
		{
			Form.grid.Clear();

			// With no template only the item name from the editor is kept for printing, and the
			// grid stays cleared.
			if (id == 0)
			{
				usercode = string.Empty;
				fullname = string.Empty;
				pfullname = Form.edtPtype.Text;
			}
			else
			{
				var _produreDlyInfo = Service.GetProdureDly(id);
				// With an empty result the grid stays cleared and usercode, fullname and pfullname
				// keep their previous values, because the method returns before assigning them.
				if (_produreDlyInfo.Count <= 0)
				{
					MessageBox.Show("您选择的模板不是组装模板或者已经被其他用户删除，请重新选择。");
					return;
				}

				var po = (HashObject)_produreDlyInfo[0];
				usercode = po.GetValue<string>("nusercode");
				fullname = po.GetValue<string>("nfullname");
				pfullname = po.GetValue<string>("fullname");
				// 明细
				Form.grid.DataSource = Service.DoQuery(id);

				DoCalc();
			}
		}

		#endregion

		#region 事件

		internal void BtnCalc(object sender, EventArgs e)
		{
			DoCalc();
		}

		/// <summary>
		/// Walks the grid rows in order, sharing one stock pool per material id. For example, with
		/// main quantity 10, row A (qtymatch 2, stock 25, safety 5) has 20 available and a demand
		/// of 20, so its shortage is 0 and 20 is allocated. A later row of the same material with
		/// qtymatch 1 then has 20 - 20 = 0 available, a demand of 10 and a shortage of 10.
		/// </summary>
		private void DoCalc()
		{
			double qtymatch = 0;//一级物料单机用量
			double qtytemp = 0;//组装件扣除数量
			double qtylost = 0;//备料量
			double mainqty = 0;
			double qtystock_qtysafe = 0;
			double qtycanuse = 0;

            string ptypeid = "";
            // Running total, per material id, of the quantity already allocated to earlier rows,
            // so that a material appearing in several rows does not count the same stock twice.
            Dictionary<string, double> index = new Dictionary<string, double>();

			// 主件备货量
			mainqty = Form.lblQty.Value.ToQty();

			//明细计算
			for (int i = 0; i < Form.grid.RecordCount; i++)
			{
				var item = Form.grid.GetRowData(i);

				qtymatch = item.GetValue<double>("qtymatch");
				// A per-unit usage of zero is treated as one, so such a row still demands the full
				// main quantity.
				if (qtymatch == 0) qtymatch = 1;

                ptypeid = item.GetValue<string>("ptypeid");

				qtystock_qtysafe = item.GetValue<double>("qtystock") - item.GetValue<double>("qtysafe");
                if (index.ContainsKey(ptypeid))
                {
                    qtystock_qtysafe -= index[ptypeid];
                }

				qtytemp = qtymatch * mainqty;
				// The shortage is computed before the available quantity is clamped at zero, so a
				// negative value raises it: with available -5 and demand 10 the shortage is 15.
				qtylost = qtytemp - qtystock_qtysafe;

                if (qtystock_qtysafe < 0)
                {
                    qtystock_qtysafe = 0;
                }

                // qtycanuse is what this row adds to the running total: the whole demand when
                // stock covers it, otherwise all the stock still available.
                if (qtylost <= 0)
                {
                    qtylost = 0;
                    qtycanuse = qtytemp;
                }
                else
                {
                    qtycanuse = qtystock_qtysafe;
                }

				item["qtydemond"] = qtytemp.StringToQty();
				// The usable column gets the clamped available quantity, taken before this row's
				// allocation is added to the index.
				item["qtycanuse"] = qtystock_qtysafe.StringToQty();
				item["qtyshort"] = qtylost.StringToQty();

				Form.grid.ModifyRowData(i, item, true);

                if (index.ContainsKey(ptypeid))
                {
                    index[ptypeid] += qtycanuse;
                }
                else
                    index.Add(ptypeid, qtycanuse);

			}
		}

		#endregion

		#region 界面事件

		internal void OnEnterPress(object sender, CancelEventArgs e)
		{
			// Cancelling the Enter press stops its default handling on this page.
			e.Cancel = true;
		}

		internal void DoExit(object sender, EventArgs e)
		{
			this.Form.Close();
		}

		internal void AfterBind(object sender, EventArgs e)
		{
			// Recalculates after each rebind, so the shown figures match the current main
			// quantity.
			DoCalc();
		}

		#endregion

		#region 打印

		
		#region 参数设置

		/// <summary>
		/// Adds the template code, template name and item full name after the common parameters,
		/// each as a master field and as master data under the same display name.
		/// </summary>
		void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
		{
			//加载公共参数
			PrintCommon.LoadPrintMasterData(ref e);

			MasterFieldData field;

			field = new MasterFieldData();
			field.name = "模板编号";
			field.dataField = field.name;
			field.value = usercode;
			e.MasterFields.Add(field);
			e.MasterData.Add(field.name, field.value);

			field = new MasterFieldData();
			field.name = "模板名称";
			field.dataField = field.name;
			field.value = fullname;
			e.MasterFields.Add(field);
			e.MasterData.Add(field.name, field.value);

			field = new MasterFieldData();
			field.name = "存货全名";
			field.dataField = field.name;
			field.value = pfullname;
			e.MasterFields.Add(field);
			e.MasterData.Add(field.name, field.value);
		}

		/// <summary>
		/// Fills the master data, then chooses the detail loader by whether the sender uses the
		/// Carpa report, and finally runs the report.
		/// </summary>
		public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
		{
			//加载公共参数
			LoadPrintMasterData(ref e);

			if (e.Sender.IsUsingCarpaReport)
			{
				//加载明细数据
				PrintCommon.LoadCarpaPrintDetailData(ref e);
			}
			else
			{
				//加载明细数据
				PrintCommon.LoadOldPrintDetailData(ref e);
			}

			//设置主表数据和明细数据
			e.DoReport();
		}

		public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
		{
		}

		#endregion

		#endregion


        internal void DoPtypeChange(object sender, EventArgs e)
        {
            // Resetting id makes LoadAllTemplate select the new item's first template instead of
            // looking up the old id.
            id = 0;
            ptypeid = Convert.ToString(Form.edtPtype.Value);
            LoadAllTemplate();
            GetInfo();
        }

        internal void DoDropDownChange(object sender, EventArgs e)
        {
            // With nothing selected the details are cleared, while id and the header fields are
            // left as they are.
            if (Form.cmbTemplate.SelectedIndex < 0)
            {
                Form.grid.Clear();
                return;
            }

            id = (Form.cmbTemplate.SelectedItem as IHashObject).GetValue<int>("id");
            GetInfo();
        }

        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // Shows the item passed in the page parameters, looking up its display name in locally
            // cached base data.
            Form.edtPtype.Value = ptypeid;
            Form.edtPtype.Text = LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", ptypeid);
        }

        internal void DoPtypeSelectorInit(object sender, Galbenia.Windows.Controls.SelectorInitEventArgs e)
        {
            e.Edit.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>(){ BaseSelectOption.M500_1 , BaseSelectOption.M500_2 };
            
        }
	}


}
