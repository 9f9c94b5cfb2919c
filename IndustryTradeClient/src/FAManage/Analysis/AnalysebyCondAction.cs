/*
 * Runs a dialog where the user picks an analysis granularity (month, quarter or year), the period
 * to analyse and a comparison baseline (year start, previous period or any chosen period), and
 * writes these choices into PageParams on OK. ChangeAnlyse fills a dropdown from the service and
 * queues, through Dispatcher.BeginInvoke, a default selection followed by a callback. Setup is
 * therefore a chain: the analysed-value list, then the contrast list, then the radio-button state.
 * LoadSetParams runs the same chain while restoring the saved AsItem, AsPeriod, CsPeriod and
 * CMbtCustom08. The default selections come from currentYear and currentPeriod.
 */
namespace IndustryTradeClient.FAManage.Analysis {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using Carpa.Collections;
	using Galbenia.Windows.Controls;
	using Galbenia.Windows.Controls.Extensions;
	using Galbenia.Windows.Gaml;
	using Galbenia.Windows.Common;
	
	using IndustryTradeServer;
	using IndustryTradeServer.FAManage.Analysis.Proxy;
	
	using ClientCommonLibrary.Common;
	using CommonClient.Common;
	
	public class AnalysebyCondAction : PageAction<AnalysebyCondForm, AnalysebyCondServiceProxy> {
		private delegate void OnCompleted();
		private string currentYear;
		/// <summary>
		/// Parsed from ServerContext "Period", or 0 if it is not an integer; the code treats it as
		/// year*100 plus a month number.
		/// </summary>
		private int currentPeriod;
		
		public AnalysebyCondAction(AnalysebyCondForm form) : base(form) {
		}
		
		public AnalysebyCondAction() {
		}
		
		protected override AnalysebyCondForm CreateForm() {
			return GamlReader.LoadForm<AnalysebyCondForm>("FAManage/Analysis/AnalysebyCond.gaml");
		}
		
		public override void Initialize() {
			base.Initialize();
			IniForm();
		}
		
		private void IniForm() {
			//获取当前会计年月
			currentYear = ServerContext["CurrentYear"].ToString();
			currentPeriod = BasicFun.StrToIntDef(ServerContext["Period"].ToString(), 0);
			
			Form.cbbAnalyseItem.Items.Clear();
			ListItem li = new ListItem();
			li.Text = "按月";li.Value = 0;
			Form.cbbAnalyseItem.Items.Add(li);
			
			ListItem li1 = new ListItem();
			li1.Text = "按季";li1.Value = 1;
			Form.cbbAnalyseItem.Items.Add(li1);
			// The year option (value 2) exists only when FMode is 0, so in other modes index 2
			// cannot be chosen.
			if(PageParams.GetValue<int>("FMode") == 0){
				ListItem li2 = new ListItem();
				li2.Text = "按年";li2.Value = 2;
				Form.cbbAnalyseItem.Items.Add(li2);
			}
			
			AnalyseItem_Change();
			
			// When FMode is not 0, the year-start baseline is hidden; later branches test
			// rbYearInit.IsVisible and fall back to the any-period baseline.
			if(PageParams.GetValue<int>("FMode") != 0){
				Form.rbYearInit.IsVisible=false;
				Form.lblHint.IsVisible=true;
			}
			LoadSetParams();
		}
		
		private void LoadSetParams()
		{
			// The saved granularity is restored first, because the value lists are rebuilt for it.
			Form.cbbAnalyseItem.SelectedIndex = PageParams.GetValue<int>("AsItem");
			ChangeAnlyse(Form.cbbAnalyseValue, Form.cbbAnalyseItem.SelectedIndex, 0, ()=>
			{
				Form.Dispatcher.BeginInvoke(()=>{
					if(PageParams.GetValue<int>("AsPeriod") > 0)
					{
						// For year mode, FormOk_Click stored the year as year*100, so dividing by
						// 100 turns Y*100 back into Y and it matches the year items.
						int asPeriod = PageParams.GetValue<int>("AsPeriod", currentPeriod - 1);
						if(Form.cbbAnalyseItem.SelectedIndex == 2)
							asPeriod = asPeriod/100;
						// If several items match, the last match wins.
						for(int i = 0; i < Form.cbbAnalyseValue.ItemCount; i++)
						{
							if(Form.cbbAnalyseValue.Items[i].Value.ToInt32() == asPeriod)
								Form.cbbAnalyseValue.SelectedIndex = i;
						}
					}
					
					// The contrast list is filled only after the analysed value has been restored,
					// so the radio logic below sees that restored selection.
					ChangeAnlyse(Form.cbbContrast, Form.cbbAnalyseItem.SelectedIndex, 1, () =>
					{
						if(Form.cbbAnalyseItem.SelectedIndex == 0||Form.cbbAnalyseItem.SelectedIndex == 1)
						{
							Form.rbEitherPeriod.IsEnabled = true;
							if(Form.cbbAnalyseValue.SelectedIndex == 0)
							{
								if(Form.rbYearInit.IsVisible)
								{
									Form.rbYearInit.IsChecked=true;
									Form.rbLastPeriod.IsEnabled=false;
									Form.cbbContrast.IsVisible=false;
								}
								else
								{
									Form.rbLastPeriod.IsEnabled=false;
									Form.rbEitherPeriod.IsChecked=true;
									rbEitherPeriod_Change(Form.rbEitherPeriod, new EventArgs());
								}
							}
							else
							{
								Form.rbLastPeriod.IsChecked=true;
								Form.rbLastPeriod.IsEnabled=true;
								Form.cbbContrast.IsVisible=true;
								Form.cbbContrast.IsEnabled=false;
							}
						}
						else if(Form.cbbAnalyseItem.SelectedIndex == 2)
						{
							Form.rbYearInit.IsChecked=true;
							Form.rbLastPeriod.IsEnabled=false;
							Form.rbEitherPeriod.IsEnabled=false;
							Form.cbbContrast.IsVisible=false;
						}
						// A negative CMbtCustom08 skips restoring the baseline; 0, 1 and 2 are
						// year start, previous period and any period, matching FormOk_Click.
						if(PageParams.GetValue<int>("CMbtCustom08") < 0)
							return;
						switch (PageParams.GetValue<int>("CMbtCustom08"))
						{
							case 0:
								Form.rbYearInit.IsChecked=true;
								rbYearInit_Change(Form.rbYearInit, new EventArgs());
								break;
							case 1:
								Form.rbLastPeriod.IsChecked=true;
								rbLastPeriod_Change(Form.rbLastPeriod, new EventArgs());
								break;
							case 2:
								Form.rbEitherPeriod.IsChecked=true;
								rbEitherPeriod_Change(Form.rbEitherPeriod, new EventArgs());
								break;
						}
						// A CsPeriod of 0 is what FormOk_Click writes for year mode or a
						// year-start baseline, so no contrast item is restored.
						if(PageParams.GetValue<int>("CsPeriod") > 0)
						{
							int csPeriod = PageParams.GetValue<int>("CsPeriod", currentPeriod - 1);
							if(Form.cbbAnalyseItem.SelectedIndex == 2)
								csPeriod = csPeriod/100;
							// This is deferred again so it runs after the rb*_Change handlers
							// above have set the contrast index.
							Form.Dispatcher.BeginInvoke(()=>{
								for(int i = 0; i < Form.cbbContrast.ItemCount; i++)
								{
									if(Form.cbbContrast.Items[i].Value.ToInt32() == csPeriod)
										Form.cbbContrast.SelectedIndex = i;
								}
							});
						}
					});
				});
			});
		}
		
		internal void cbbAnalyseItem_Change(object sender, EventArgs e) {
			AnalyseItem_Change();
		}
		
		/// <summary>
		/// The contrast list must be populated before the radio state is decided, because that
		/// state reads both lists' selections.
		/// </summary>
		private void AnalyseItem_Change() {
			ChangeAnlyse(Form.cbbAnalyseValue, Form.cbbAnalyseItem.SelectedIndex, 0, ()=>
			{
				ChangeAnlyse(Form.cbbContrast, Form.cbbAnalyseItem.SelectedIndex, 1, () =>
				{
					if(Form.cbbAnalyseItem.SelectedIndex == 0||Form.cbbAnalyseItem.SelectedIndex == 1)
					{
						Form.rbEitherPeriod.IsEnabled = true;
						// The first analysed item has no predecessor in the contrast list, so the
						// previous-period baseline is disabled and year start (or any period when
						// year start is hidden) is chosen.
						if(Form.cbbAnalyseValue.SelectedIndex == 0)
						{
							if(Form.rbYearInit.IsVisible)
							{
								Form.rbYearInit.IsChecked=true;
								Form.rbLastPeriod.IsEnabled=false;
								Form.cbbContrast.IsVisible=false;
							}
							else
							{
								Form.rbLastPeriod.IsEnabled=false;
								Form.rbEitherPeriod.IsChecked=true;
								rbEitherPeriod_Change(Form.rbEitherPeriod, new EventArgs());
							}
						}
						else
						{
							Form.rbLastPeriod.IsChecked=true;
							Form.rbLastPeriod.IsEnabled=true;
							Form.cbbContrast.IsVisible=true;
							Form.cbbContrast.IsEnabled=false;
						}
					}
					else if(Form.cbbAnalyseItem.SelectedIndex == 2)
					{
						Form.rbYearInit.IsChecked=true;
						Form.rbLastPeriod.IsEnabled=false;
						Form.rbEitherPeriod.IsEnabled=false;
						Form.cbbContrast.IsVisible=false;
					}
				});
			});
		}
		//0：期间，1：季，2：年
		private void ChangeAnlyse(DropDownEdit cbb, int item, int subPeriod, OnCompleted onCompleted)
		{
			cbb.Items.Clear();
			switch(item)
			{
				case 0:
					IList list = Service.GetPeriodData();
					foreach(string year in list)
					{
						ListItem li = new ListItem();
						// The display text is the period formatted by FormatPointPeriod, and the
						// value keeps the raw string.
						li.Text = year.ToInt32().FormatPointPeriod();li.Value= year;
						cbb.Items.Add(li);
					}
					// Selection is queued after the items are added; with no match it stays at
					// index 0, and onCompleted runs only after the selection is set.
					Form.Dispatcher.BeginInvoke(()=>{
						cbb.SelectedIndex = 0;
						for(int i = 0;i < cbb.ItemCount;i++)
						{
							if(cbb.Items[i].Value.ToInt32() == currentPeriod)
								cbb.SelectedIndex = i - subPeriod;
						}
						
						if(onCompleted != null)
							onCompleted();
					});
					break;
				case 1:
					IList list1 = Service.GetYearData();
					foreach(string year in list1) {
						// Each year becomes four items with values Y*100+1 through Y*100+4 and
						// texts "Y.1" to "Y.4".
						for(int i = 1; i <= 4; i++) {
							ListItem li = new ListItem();
							li.Text = string.Format("{0}.{1}", year, i.ToString());li.Value= year.ToInt32() * 100 + i;
							cbb.Items.Add(li);
						}
					}
					Form.Dispatcher.BeginInvoke(()=>{
						cbb.SelectedIndex = 0;
						for(int i = 0;i < cbb.ItemCount;i++)
						{
							// The current quarter keeps the year part of currentPeriod and maps
							// its last two digits through PeriodtoSeason; for example, a month of
							// 08 gives Y*100+3.
							if(cbb.Items[i].Value.ToInt32() == (currentPeriod/100*100 + PeriodtoSeason(currentPeriod%100)))
								cbb.SelectedIndex = i- subPeriod;
						}
						if(onCompleted != null)
							onCompleted();
					});
					break;
				case 2:
					IList list2 = Service.GetYearData();
					foreach(string year in list2) {
						ListItem li = new ListItem();
						li.Text = year;li.Value= year;
						cbb.Items.Add(li);
					}
					Form.Dispatcher.BeginInvoke(()=>{
						// Year mode ignores subPeriod, so the contrast list also defaults to the
						// current year, but year mode keeps the contrast box hidden.
						cbb.SelectedIndex = 0;
						for(int i = 0;i < cbb.ItemCount;i++)
						{
							if(cbb.Items[i].Value.ToInt32() == currentYear.ToInt32())
								cbb.SelectedIndex = i;
						}
						
						if(onCompleted != null)
							onCompleted();
					});
					break;
			}
		}
		
		private int PeriodtoSeason(int period)
		{
			// Months 1–3 map to 1, 4–6 to 2, 7–9 to 3 and 10–12 to 4; values of 3 or less and
			// values above 12 both give 1.
			if(period <= 3)
				return 1;
			else if(period <= 6 && period > 3)
				return 2;
			else if(period <= 9 && period > 6)
				return 3;
			else if(period <= 12 && period > 9)
				return 4;
			else
				return 1;
		}
		
		internal void rbYearInit_Change(object sender, EventArgs e) {
			rbPeriod_Change(0);
			Form.cbbContrast.SelectedIndex = -1;
			Form.cbbContrast.IsVisible = false;
		}
		
		internal void rbLastPeriod_Change(object sender, EventArgs e) {
			rbPeriod_Change(1);
			// In year mode, or on the first analysed item, there is no previous period and the
			// contrast is left as it is. Otherwise the contrast is locked to the item one before
			// the analysed index, which relies on both lists being filled by ChangeAnlyse from the
			// same service method.
			if(Form.cbbAnalyseItem.SelectedIndex == 2 || Form.cbbAnalyseValue.SelectedIndex == 0) return;
			Form.cbbContrast.SelectedIndex = Form.cbbAnalyseValue.SelectedIndex - 1;
			Form.cbbContrast.IsEnabled = false;
			Form.cbbContrast.IsVisible = true;
		}
		
		internal void rbEitherPeriod_Change(object sender, EventArgs e) {
			rbPeriod_Change(2);
			// Choosing any period guarantees that some contrast item is selected.
			if(Form.cbbContrast.SelectedIndex < 0) Form.cbbContrast.SelectedIndex = 0;
			Form.cbbContrast.IsEnabled=true;
			Form.cbbContrast.IsVisible=true;
		}
		
		internal void rbPeriod_Change(int ret) {
			// Keeps the three options exclusive: the option named by ret keeps its state, and the
			// other two get its negation.
			switch (ret) {
				case 0 :
					Form.rbLastPeriod.IsChecked = !Form.rbYearInit.IsChecked;
					Form.rbEitherPeriod.IsChecked = !Form.rbYearInit.IsChecked;
					break;
				case 1 :
					Form.rbYearInit.IsChecked = !Form.rbLastPeriod.IsChecked;
					Form.rbEitherPeriod.IsChecked = !Form.rbLastPeriod.IsChecked;
					break;
				case 2 :
					Form.rbYearInit.IsChecked = !Form.rbEitherPeriod.IsChecked;
					Form.rbLastPeriod.IsChecked =  !Form.rbEitherPeriod.IsChecked;
					break;
			}
		}
		
		internal void cbbAnalyseValue_Change(object sender, EventArgs e) {
			AnalyseValue_Change();
		}
		
		private void AnalyseValue_Change() {
			// Year mode has no previous-period logic, so a change of value is ignored.
			if(Form.cbbAnalyseItem.SelectedIndex == 2) return;
			
			if(Form.cbbAnalyseValue.SelectedIndex == 0){
				Form.cbbContrast.IsEnabled=false;
				Form.cbbContrast.SelectedIndex=0;
				Form.rbLastPeriod.IsEnabled=false;
				if(Form.rbYearInit.IsVisible)
				{
					Form.rbYearInit.IsChecked=true;
					Form.cbbContrast.IsVisible=false;
				}
				else
				{
					Form.rbEitherPeriod.IsChecked=true;
					rbEitherPeriod_Change(Form.rbEitherPeriod, new EventArgs());
				}
			} else {
				Form.rbLastPeriod.IsEnabled=true;
				// The contrast stays editable only when the baseline is not the previous period,
				// and its index always follows the analysed index minus one.
				if(!Form.rbLastPeriod.IsChecked)Form.cbbContrast.IsEnabled=true;
				Form.cbbContrast.SelectedIndex = Form.cbbAnalyseValue.SelectedIndex-1;
				if(Form.rbYearInit.IsVisible && Form.rbYearInit.IsChecked){
					Form.cbbContrast.IsEnabled = false;
					Form.cbbContrast.IsVisible = false;
				}
			}
		}
		
		internal void Set_Click(object sender, EventArgs e) {
			// FMode "0" opens the AnalysebyAssSetAction dialog through ExecuteModal, "1" shows the
			// profit setting form modally, and any other value does nothing.
			if(PageParams.GetValue<string>("FMode") == "0"){
				AnalysebyAssSetAction act=new AnalysebyAssSetAction();
				act.ExecuteModal();
			}else if(PageParams.GetValue<string>("FMode") == "1"){
				AnalysebyProfitSetAction act=new AnalysebyProfitSetAction();
				act.Form.ShowModal();
			}
		}
		
		internal void FormOk_Click(object sender, EventArgs e) {
			PageParams["AsItem"]=Form.cbbAnalyseItem.SelectedIndex;
			if(Form.cbbAnalyseItem.SelectedIndex == 2){
				// Year mode stores year*100 so that AsPeriod has the same shape as the period
				// values; LoadSetParams divides it back.
				PageParams["AsPeriod"]=Form.cbbAnalyseValue.Value.ToInt32()*100;
				PageParams["CsPeriod"]=0;
			}else{
				PageParams["AsPeriod"]=Form.cbbAnalyseValue.Value;
				if(Form.rbYearInit.IsChecked)
					PageParams["CsPeriod"]=0;
				else
					PageParams["CsPeriod"]=Form.cbbContrast.Value;
			}
			// This encodes the baseline as 0, 1 or 2, which LoadSetParams reads back through its
			// switch.
			if(Form.rbYearInit.IsChecked) PageParams["CMbtCustom08"]=0;
			else if(Form.rbLastPeriod.IsChecked)	PageParams["CMbtCustom08"]=1;
			else PageParams["CMbtCustom08"]=2;
		}

	}
}
