using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Controls;
using System.Text.RegularExpressions;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Controls.Primitives;
using System;
using System.Windows;
using CheckBox1 = Galbenia.Windows.Controls.CheckBox;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using CommonClient.Bills;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
	public class BillSearchResultAction : PageAction<BillSearchResultForm, IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy.BillSearchResultServiceProxy>, ClientCommonLibrary.Common.ISearchResultForm
	{

		public override void Initialize()
		{
			this.Form.de.Count = this.Form.re.datasource.GetValue<int>("pagecount");
			this.Form.de.PageCount = this.Form.re.datasource.GetValue<int>("pagecount");
			this.Form.de.PageTotal = this.Form.re.datasource.GetValue<int>("pagetotal");
			this.Form.de.KeyWord = this.Form.re.KeyWord;
		}
		internal void DoClick(object sender, System.EventArgs e)// re.Click=DoClick
		{
			FunParams log = new FunParams();
			BillInterFace CL = new BillInterFace();

			log.vchcode = this.Form.re.SelectItem.vchcode;
			log.vchtype = this.Form.re.SelectItem.vchtype;
			CL.AllLoadBill(log); 

		}
		internal void DoButtonClick(object sender, System.EventArgs e)// de.ButtonClick=DoButtonClick
		{
			this.Service.ShowWaiting(Galbenia.Windows.Controls.PageManager.MainForm, "查询中...");
			this.Form.re.SelectPage = this.Form.de.SelectIndex;
			this.Service.GetResult(this.Form.re.ItemCountPage, this.Form.re.SelectIndex, KeyWordToSZ(this.Form.re.KeyWord), (res) =>
			         {
				         this.Form.re.datasource = res;
				         this.Form.re.LoadData();
			         });
		}
		private string[] KeyWordToSZ(string KeyWord)
		{
			return Regex.Split(KeyWord, " +");
		}
		internal void DoRefreshClick(object sender, System.EventArgs e)// de.RefreshClick=DoRefreshClick
		{
			this.Service.ShowWaiting(Galbenia.Windows.Controls.PageManager.MainForm, "查询中...");
			this.Service.GetResult(this.Form.re.ItemCountPage, 0, KeyWordToSZ(this.Form.de.KeyWord), (res) =>
			         {
				         this.Form.re.datasource = res;
				         this.Form.re.LoadAll();
				         this.Form.de.Count = res.GetValue<int>("pagecount");
				         this.Form.de.PageCount = res.GetValue<int>("pagecount");
				         this.Form.de.PageTotal = res.GetValue<int>("pagetotal");
				         this.Form.de.KeyWord = this.Form.de.KeyWord;
				         this.Form.de.LoadData();
			         });
		}
		public void re(string KeyWord)
		{
			this.Service.ShowWaiting(Galbenia.Windows.Controls.PageManager.MainForm, "查询中...");
			this.Service.GetResult(this.Form.re.ItemCountPage, 0, KeyWordToSZ(KeyWord), (res) =>
			         {
				         this.Form.re.datasource = res;
				         this.Form.re.KeyWord = KeyWord;
				         this.Form.re.LoadAll();
				         this.Form.de.Count = res.GetValue<int>("pagecount");
				         this.Form.de.PageCount = res.GetValue<int>("pagecount");
				         this.Form.de.PageTotal = res.GetValue<int>("pagetotal");
				         this.Form.de.KeyWord = KeyWord;
				         this.Form.de.LoadData();
				         ClientCommonLibrary.Common.CommonFunc.ReSetSearchButton();
			         }
			         );
		}

		internal void DoLoad(object sender, System.EventArgs e)// TemplatedForm.Load=DoLoad
		{
			ClientCommonLibrary.Common.CommonFunc.ReSetSearchButton();
		}

		public void RefreshSearchResult(IHashObject Param)
		{
			re(Param.GetValue<string>("KeyWord"));
		}

		public BillSearchResultAction(BillSearchResultForm form)
			: base(form)
		{
		}

		public BillSearchResultAction()
		{
		}

		protected override BillSearchResultForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<BillSearchResultForm>("SysMaintainManage/BusinessManage/BillSearchResult.gaml");
		}

	}

}
