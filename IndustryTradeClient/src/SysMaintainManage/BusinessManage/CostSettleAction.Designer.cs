using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient.Report;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{

	public class CostSettleAction : DetailReportParentAction<CostSettleForm, IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy.CostSettleServiceProxy>
	{

		public override void Initialize()
		{
			base.Initialize();
			ControlEdition();
			InitControls();
			needRedCol.Clear();
			needRedCol.Add("qty");
			needRedCol.Add("total");
            ClientCommonLibrary.Common.CommonFunc.SetXWGridRightDisableFields(this.Form.grid);
            ClientCommonLibrary.Common.CommonFunc.SetXWGridRightDisableFields(this.Form.grid1);
		}

		protected override void InitControls()
		{
			base.InitControls();
			if (this.Form.FindControl<HiddenField>("queryParams") != null)
			{
				this.queryParams = this.Form.FindControl<HiddenField>("queryParams").Value as HashObject;
			}
        }
		internal void ControlEdition()// Control.Load=ControlEdition
		{
			this.Form.ddlselection.Items.Clear();
			System.Collections.IList list = null;
			list = this.Service.GetVchtypes();
			foreach (object f in list)
			{
				HashObject vchTypeItem = f as HashObject;
				ListItem temp = new ListItem();
				if (vchTypeItem.GetValue<int>("vchtype") == 21)
				{
					temp.Value = vchTypeItem.GetValue<int>("vchtype");
					temp.Text = "差异调拨单";
				}
				else
				{
					temp.Value = vchTypeItem.GetValue<int>("vchtype");
					temp.Text = vchTypeItem.GetValue<string>("vchname");
				}
				this.Form.ddlselection.Items.Add(temp);
			}
			if (this.Form.ddlselection.Items.Count > 0)
			{
				this.Form.ddlselection.SelectedIndex = 0;
            }
        }
		internal void CheckBoxOnChange(object sender, System.EventArgs e)// cb.Toggled=CheckBoxOnChange
		{
			if (queryParams.GetValue<string>("cMode") == "V")
			{
				queryParams["cMode"] = "P";
				this.Form.Title = "结转成本附件(按存货)";
				this.Form.show.Text = "结转成本附件(按存货)";
				this.Form.grid.ConfigID = 1;
				this.Form.grid1.Pager.Refresh(queryParams);
				this.Form.grid.IsVisible = false;
				this.Form.grid1.IsVisible = true;
				this.Form.printAction.CMReportName = "结转成本附件(按存货)";
				this.Form.printAction.OldGrid = "grid1";
				this.Form.printAction.CarpaGrid = this.Form.printAction.OldGrid; 
            }
			else
			{
				queryParams["cMode"] = "V";
				this.Form.Title = "结转成本附件";
				this.Form.show.Text = "结转成本附件";
				this.Form.grid.ConfigID = 2;
				this.Form.grid.Pager.Refresh(queryParams);
				this.Form.grid.IsVisible = true;
				this.Form.grid1.IsVisible = false;
				this.Form.printAction.CMReportName = "结转成本附件";
				this.Form.printAction.OldGrid = "grid";
				this.Form.printAction.CarpaGrid = this.Form.printAction.OldGrid; 
			}
		}
		internal void DoDDLOnChange(object sender, System.EventArgs e)// dl.Changed=DoDDLOnChange
		{
			queryParams["Vchtype"] = this.Form.ddlselection.Value;
            queryParams["VchName"] = this.Form.ddlselection.Text;
			if (queryParams.GetValue<string>("cMode") == "V")
			{
				this.Form.grid.Pager.Refresh(queryParams);
			}
            if (queryParams.GetValue<string>("cMode") == "P")
			{
				this.Form.grid1.Pager.Refresh(queryParams);
			}
        }
		internal void DoDDLOnChange1(object sender, System.EventArgs e)// dsl.Changed=DoDDLOnChange1
		{
			queryParams["Period"] = this.Form.ddlselection1.Value;
            queryParams["VchName"] = this.Form.ddlselection.Text;
			if (queryParams.GetValue<string>("cMode") == "V")
			{
				this.Form.grid.Pager.Refresh(queryParams);
			}
			if (queryParams.GetValue<string>("cMode") == "P")
			{
				this.Form.grid1.Pager.Refresh(queryParams);
			}
		}
		internal void DoAfterDataBind(object sender, System.EventArgs e)// grid.AfterDataBind=DoAfterDataBind
		{
			if (queryParams.GetValue<string>("cMode") == "V")
			{
				if (this.Form.grid.XWGridState == XWGridState.allread)
				{
					for (int i = 0; i < this.Form.grid.DataSource.Count; i++)
					{
						HashObject tb = this.Form.grid.DataSource[i] as HashObject;
						tb["exp2"] = "";
						this.Form.grid.ModifyRowData(i, tb, true);
					}
				}
				else if (this.Form.grid.XWGridState == XWGridState.inited)// 如果 grid 是第一次显示结果集
					{
						this.Form.grid.FindColumn("exp2").SummaryText = "";
						for (int i = 0; i < this.Form.grid.RecordCount; i++)
						{
							HashObject tb = (HashObject)this.Form.grid.DataSource[i];
							int sortno = tb.GetValue<int>("sortno");
							if (sortno % 2 == 0)
							{
								tb["exp2"] = "";
							}
							this.Form.grid.ModifyRowData(i, tb, true);
						}
					}
			}
		}
		internal void DoAfterDataBind1(object sender, System.EventArgs e)// grid1.AfterDataBind=DoAfterDataBind1
		{
			if (queryParams.GetValue<string>("cMode") == "P")
			{
				if (this.Form.grid1.XWGridState == XWGridState.allread)
				{
					for (int i = 0; i < this.Form.grid1.DataSource.Count; i++)
					{
						HashObject tb = this.Form.grid1.DataSource[i] as HashObject;
						tb["exp2"] = "";
						this.Form.grid1.ModifyRowData(i, tb, true);
					}
				}
				else if (this.Form.grid1.XWGridState == XWGridState.inited)// 如果 grid 是第一次显示结果集
					{
						this.Form.grid1.FindColumn("exp2").SummaryText = "";
						for (int i = 0; i < this.Form.grid1.RecordCount; i++)
						{
							HashObject tb = (HashObject)this.Form.grid1.DataSource[i];
							int sortno = tb.GetValue<int>("sortno");
							if (sortno % 2 == 0)
							{
								tb["exp2"] = "";
							}
							this.Form.grid1.ModifyRowData(i, tb, true);
						}
					}
			}
		}
		internal void DoLoading(object sender, System.EventArgs e)// Control.Loading=DoLoading
		{
			this.Form.grid.ConfigID = 1;
            this.Form.grid1.ConfigID = 2;
		}
		internal void HClick(object sender, System.EventArgs e)// btnH.Click=HClick
		{
			ClientCommonLibrary.Common.AppUtils.ExecHelp("单据处理/进销存期末结账", false);
		}
        internal void OnLoaded(object sender, System.EventArgs e)// CostSettleForm.Loaded=OnLoaded
		{
            if (queryParams.GetValue<string>("cMode") == "V")
			{
				this.Form.grid.IsVisible = true;
				this.Form.grid1.IsVisible = false;
			}
			else
			{
				this.Form.grid.IsVisible = false;
				this.Form.grid1.IsVisible = true;
			}
		}

		public CostSettleAction(CostSettleForm form)
			: base(form)
		{
		}

		public CostSettleAction()
		{
		}

		protected override CostSettleForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<CostSettleForm>("SysMaintainManage/BusinessManage/CostSettle.gaml");
		}
	}

}
