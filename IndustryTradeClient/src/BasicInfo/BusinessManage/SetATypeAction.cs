/*
 * Lets the user assign accounts to categories and save the result. Initialize copies three arrays
 * from the form (categories, candidate accounts and assigned accounts) into lists, then fills both
 * list boxes for the first category. The candidate and assigned lists hold the master data. Each
 * box shows a fresh filtered copy, rebuilt by the two Load methods whenever the category changes
 * or an add or delete handler edits the assigned list. Save checks that the first two categories
 * each have an assignment, asks for confirmation and sends the savable assigned entries to the
 * service.
 */
namespace IndustryTradeClient.BasicInfo.BusinessManage { 
	using System;
	using System.Windows;
	using System.Windows.Browser;
	using System.Windows.Controls;
	using Galbenia.Windows.Controls;
	using Galbenia.Windows.Common;
	using Galbenia.Windows.Gaml;
	using Carpa.Net;
	using Carpa.Collections;
	using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;
	using MessageBox = Galbenia.Windows.Common.MessageBox;
	
	public class SetATypeAction: PageAction<SetATypeForm, SetATypeServiceProxy> {
		/// <summary>
		/// Indexed by the category selector's SelectedIndex, so its order must match that control's
		/// items.
		/// </summary>
		HashObjectList currAtypeType;				//待设置的现金类型
		/// <summary>
		/// Full candidate list; it never shrinks, and the visible box only ever gets a filtered
		/// copy of it.
		/// </summary>
		HashObjectList notSelectAtypeList;			//未选择科目
		HashObjectList useSelectAtypeList;			//已经使用的科目
		HashObject allAtypeIsUse;					//所有科目使用情况
		#region Overrides of PageAction<SetATypeForm,SetATypeServiceProxy> 
		public override void Initialize(){
			base.Initialize();
			currAtypeType = DataSourceToList((object[])Form.currType.Value);
			notSelectAtypeList = DataSourceToList((object[])Form.notSelectAtype.DataSource);
			useSelectAtypeList = DataSourceToList((object[])Form.useSelectAtype.DataSource);
			// Index 0 matches the category shown first; the filters don't read allAtypeIsUse, so
			// building it afterwards is fine.
			Form.notSelectAtype.DataSource = LoadDataToNotSelectAtype(0);
			Form.useSelectAtype.DataSource = LoadDataToUseSelectAtype(0);
			LoadAtypeIsUsed();
		}
		#endregion

		#region 按钮操作
		/// <summary>
		/// 装载现金科目的使用情况
		/// </summary>
		void LoadAtypeIsUsed(){
			allAtypeIsUse = new HashObject();
			foreach (HashObject item in notSelectAtypeList){
				// Maps atypeid to its isuse flag; AddUseSelect and the delete handlers read this
				// map through GetAtypeIsUse.
				allAtypeIsUse[item.GetValue<string>("atypeid", "00000")] = item.GetValue<int>("isuse", 0);
			}
		}

		/// <summary>
		/// 获取科目是否使用
		/// </summary>
		bool GetAtypeIsUse(string atypeid){
			// An account missing from the map defaults to 0, so it counts as not in use.
			return allAtypeIsUse.GetValue<int>(atypeid, 0) == 1;
		}
		/// <summary>
		/// 数据源转列表到编辑器
		/// </summary>
		HashObjectList DataSourceToList(object[] datatSouce) {
			HashObjectList list = new HashObjectList();
			// Each element must be an IHashObject or the cast throws; a null array throws when
			// iterated.
			foreach (var item in datatSouce) {
				list.Add((IHashObject)item);
			}
			return list;
		}
	
		/// <summary>
		/// 获取所选科目的HashObject
		/// </summary>
		HashObject GetAtypeObject(string atypeId){
			foreach (HashObject item in notSelectAtypeList) {
				if (item["atypeid"].ToString() == atypeId) return item;
			}
			// Returns an empty object rather than null when no candidate matches, so callers can
			// read it without a null check.
			return new HashObject();
		}
		#endregion
		
		#region Filter
		/// <summary>
		/// 过滤未选科目
		/// </summary>
		HashObjectList LoadDataToNotSelectAtype(int currIndex) {
			HashObject currAtype = currAtypeType[currIndex] as HashObject;
			HashObjectList items = new HashObjectList();
			foreach (HashObject item in notSelectAtypeList) {
				// Items for which the check returns true are hidden.
				if (CheckNotSelectCondition(item, currAtype)) continue;
				items.Add(item);
			}
			return items;
		}

		/// <summary>
		/// 过虑已使用科目
		/// </summary>
		HashObjectList LoadDataToUseSelectAtype(int currIndex) {
			HashObject currAtype = currAtypeType[currIndex] as HashObject;
			HashObjectList items = new HashObjectList();
			foreach (HashObject item in useSelectAtypeList) {
				// Keeps the same object references as the master list, which lets the delete
				// handlers remove displayed items from useSelectAtypeList directly.
				if (item["propertyid"].ToString() == currAtype["propertyid"].ToString())
					items.Add(item);
			}
			return items;
		}

		/// <summary>
		/// 检查未选科目是否符合显示条件
		/// </summary>
		bool CheckNotSelectCondition(HashObject item, HashObject selectCurrAtype) {
			// True means hide. An item is hidden if its isuse is "1". It is also hidden unless all
			// three hold: it isn't assigned under any category, its parid equals the category's,
			// and its direction matches or the category's direction is empty. Example: parid
			// matches, item direction "D", category direction "", not assigned, isuse 0, so it is
			// shown.
			return !((!CheckAtypeIsUse(item["atypeid"].ToString(), selectCurrAtype["propertyid"].ToString()))
				&& (item["parid"].ToString() == selectCurrAtype["parid"].ToString())
				&& (item["direction"].ToString() == selectCurrAtype["direction"].ToString()
				|| selectCurrAtype["direction"].ToString() == ""))
				|| item["isuse"].ToString() == "1";
		}
	
		/// <summary>
		/// 检查科目是否已经使用
		/// </summary>
		/// <returns>bool值</returns>
		bool CheckAtypeIsUse(string atypeId, string propertyId) {
			foreach (HashObject item in useSelectAtypeList) {
				// Matches on atypeid alone, so an assignment under any category counts; propertyId
				// isn't compared.
				if (item["atypeid"].ToString() == atypeId) {
					return true;
				}
			}
			return false;
		}
		#endregion

		#region 按钮命令
		/// <summary>
		/// 添加选定科目
		/// </summary>
		HashObjectList AddUseSelect(IHashObject[] selectObject, int currIndex) {
			HashObject currAtype = currAtypeType[currIndex] as HashObject;
			foreach (var item in selectObject) {
				// No duplicate check is made here; already assigned accounts are hidden from the
				// candidate box by CheckNotSelectCondition, so they can't be picked.
				if(GetAtypeIsUse(item.GetValue<string>("atypeid","00000"))) continue;
				HashObject hashTemp = new HashObject();
				hashTemp.Add("atypeid", item["atypeid"]);
				hashTemp.Add("rec", item["rec"]);
				hashTemp.Add("mutexgroup", 1);
				// Tags the new entry with the current category so LoadDataToUseSelectAtype and
				// GetSelectCount pick it up.
				hashTemp.Add("propertyid", currAtype["propertyid"].ToString());
				hashTemp.Add("id", "");
				hashTemp.Add("atypename", item["fullname"]);
				hashTemp.Add("usercode", item["usercode"]);
				hashTemp.Add("bfullname", item["bfullname"]);
				useSelectAtypeList.Add(hashTemp);
			}
			return LoadDataToUseSelectAtype(currIndex);
		}

		/// <summary>
		/// 获取要保存的科目列表
		/// </summary>
		HashObjectList GetSaveList(){
			HashObjectList list = new HashObjectList();
			foreach (HashObject item in useSelectAtypeList){
				//Add or Edit Data
				if(GetAtypeObject(item["atypeid"].ToString()).GetValue<string>("isuse", "1") != "1"){
					list.Add(item);
				}
			}
			return list;
		}
		
		//Add Event
		internal void DoAddUseSelectClick(object sender, EventArgs e){
			int SelectedIndex = Form.notSelectAtype.SelectedIndex;
			UIUtils.CheckError((SelectedIndex < 0), "请至少选择一个科目。");
			// Reads from the displayed filtered list, since SelectedIndex refers to it and not to
			// the master list.
			HashObject obj = (HashObject)((HashObjectList)Form.notSelectAtype.DataSource)[SelectedIndex];
			Form.useSelectAtype.DataSource = AddUseSelect(new HashObject[] {obj}, Form.currSelectAtype.SelectedIndex);
			Form.notSelectAtype.DataSource = LoadDataToNotSelectAtype(Form.currSelectAtype.SelectedIndex);
		}

		//Add All
		internal void DoAddAllAtypeClick(object sender, EventArgs e){
			UIUtils.CheckError((Form.notSelectAtype.ItemCount == 0), "请至少选择一个科目。");
			HashObjectList list = (HashObjectList)Form.notSelectAtype.DataSource;
			// Entries flagged in use are skipped inside AddUseSelect.
			Form.useSelectAtype.DataSource = AddUseSelect(list.ToArray(), Form.currSelectAtype.SelectedIndex);
			Form.notSelectAtype.DataSource = LoadDataToNotSelectAtype(Form.currSelectAtype.SelectedIndex);
		}

		//Del One
		internal void DoDelUseSelectClick(object sender, EventArgs e){
			int SelectedIndex = Form.useSelectAtype.SelectedIndex;
			UIUtils.CheckError((SelectedIndex < 0), "请至少选择一个科目。");
			HashObject obj = (HashObject)((HashObjectList)Form.useSelectAtype.DataSource)[SelectedIndex];
			// Accounts flagged in use can't be removed; a message is shown instead.
			if(!GetAtypeIsUse(obj.GetValue<string>("atypeid", "00000"))){
			    useSelectAtypeList.Remove(obj);
			    Form.useSelectAtype.DataSource = LoadDataToUseSelectAtype(Form.currSelectAtype.SelectedIndex);
			    Form.notSelectAtype.DataSource = LoadDataToNotSelectAtype(Form.currSelectAtype.SelectedIndex);
			} else MessageBox.Show("该科目已经使用，不能恢复。");
		}

		//Del All
		internal void DoDelAllSelectClick(object sender, EventArgs e){
			UIUtils.CheckError((Form.useSelectAtype.ItemCount == 0), "请至少选择一个科目。");
			HashObjectList list = (HashObjectList)Form.useSelectAtype.DataSource;
			bool isChanged = false;
			// Enumerates the displayed copy, not useSelectAtypeList, so removing from the master
			// list doesn't alter the collection being iterated.
			foreach (var item in list){
				if(!GetAtypeIsUse(item.GetValue<string>("atypeid", "00000"))){
					useSelectAtypeList.Remove(item);
					isChanged = true;
				}
			}
			// Lists are rebuilt only if something was removed.
			if(isChanged){
				Form.useSelectAtype.DataSource = LoadDataToUseSelectAtype(Form.currSelectAtype.SelectedIndex);
				Form.notSelectAtype.DataSource = LoadDataToNotSelectAtype(Form.currSelectAtype.SelectedIndex);
			}
		}

		int GetSelectCount(int selectIndex){
			HashObject listType = currAtypeType[selectIndex] as HashObject;
			int count = 0;
			foreach (HashObject item in useSelectAtypeList){
				// Counts assignments under the category at selectIndex across the whole master
				// list, not just the visible box.
				if (item["propertyid"].ToString() == listType["propertyid"].ToString())
					count++;
			}
			return count;
		}
		
		//Save
		internal void DoSaveClick(object sender, EventArgs e){
			// The first check looks only at the box for the current category; the next two require
			// categories 0 and 1 each to have at least one assignment.
			UIUtils.CheckError((Form.useSelectAtype.Items.Count < 1), "请至少选择一个科目。");
			UIUtils.CheckError((GetSelectCount(0) == 0), "现金科目不能为空。");
			UIUtils.CheckError((GetSelectCount(1) == 0), "银行存款科目不能为空。");
			MessageBox.Confirm("确定保存所做的修改吗？", delegate(bool isOk){
				if (isOk) {
					// Only the entries GetSaveList keeps are sent; the completion message is shown
					// from the service callback.
					Service.SaveAtype(GetSaveList(),delegate () {
						MessageBox.Show("保存完成。");
					});
				}
			});
		}

		//Curr Type Change
		internal void DoCurrChange(object sender, EventArgs e){
			// Both lists are refreshed on category change.
			Form.useSelectAtype.DataSource = LoadDataToUseSelectAtype(Form.currSelectAtype.SelectedIndex);
			Form.notSelectAtype.DataSource = LoadDataToNotSelectAtype(Form.currSelectAtype.SelectedIndex);
		}
		#endregion
		public SetATypeAction():base(){}
		#region Overrides of PageAction<SetATypeForm>
	
		public SetATypeAction(SetATypeForm form):base(form){}
	
		protected override SetATypeForm CreateForm(){
			// The form layout comes from this gaml path, so its control names must match the Form
			// members used above.
			return GamlReader.LoadForm<SetATypeForm>("BasicInfo/BusinessManage/SetAType.gaml");
		}
		#endregion
	}
}
