/*
 * Selector for custom3 base entries, built on BaseSelectorAction. Initialize fills the base
 * class's fields before the base setup runs. It then looks up the custom3 value of the product
 * given by ptypeid. When that value is set, the selector is locked to the top level "00000", the
 * Selected option is removed and the add button is hidden. The add button checks permission, then
 * opens CustomerInfoAction in add mode and refreshes the grid to the new entry. OnFormLoading
 * reads the selection options from the page parameters and switches the grid layout for
 * multi-select.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galbenia.Windows.Controls;
using CommonServer.Selector.Proxy;
using CommonClient.Selector;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Selector {
 /// <summary>
 /// Custom3SelectorAction.cs
 /// </summary>
 public class Custom3SelectorAction : BaseSelectorAction<Custom3SelectorForm,Custom3SelectorServiceProxy> {
  
  public Custom3SelectorAction(Custom3SelectorForm form): base(form) {
  }

  public Custom3SelectorAction() {
  }

  protected override Custom3SelectorForm CreateForm() {
   return GamlReader.LoadForm<Custom3SelectorForm>("Selector/Custom3Selector.gaml");
  }
  
 #region IdActions
  
  #region For Editor
  
  #endregion

  #region For Control

  #endregion

  #region For Logic

  /// <summary>
  /// These fields are assigned before base.Initialize() is called, so they are already in place
  /// when the base setup runs.
  /// </summary>
  public override void Initialize() {
            editorUrl = string.Format("{0}/BaseTypeInfo/CustomerInfo.gaml", "Common");
            hashKey = "CT3";
            sonNumField = "c3typeid_c3sonnum";
            fullNameField = "c3typeid_c3fullname";
            TypeInfoFunction = 2205;
            base.Initialize();
            // Reads custom3 from the service's result for the ptypeid in queryParams; a null or
            // empty value leaves the selector unrestricted.
            string custom3 = this.Service.GetPtypeCustom(this.queryParams.GetValue<string>("ptypeid")).GetValue<string>("custom3");
            if (!string.IsNullOrEmpty(custom3))
            {
                queryParams["parID"] = "00000";
                this.IsEnablePreLevel("00000");
                this.selectOption.Remove(BaseSelectOption.Selected);
                this.btnAdd.IsVisible = false;
            }
  }
  
  protected override string GetBaseHashKey() {
    return "CT3";
  }
  
  /// <summary>
  /// Replaces the returned records with one fixed record whose TypeId is "00000", instead of the
  /// individual rows.
  /// </summary>
  protected override void DoSelectAll() {
    //默认新建放问全部的档案，并且无法选择，全部档案默认为第一行
    retRecords = new List<BaseInfo>();
    BaseInfo baseInfo = new BaseInfo();
    baseInfo.TypeId = "00000";
    baseInfo.FullName = "全部自定义项";
    retRecords.Add(baseInfo);
  }

        //新增
        internal void BtnAddClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            Service.GetLimit(TypeInfoFunction,
                 result =>
                 {
                     UIUtils.CheckError(!result, "你没有增加该基础资料的权限，请先在权限设置中设置。");
                     String parId = queryParams["parID"].ToString();
                     // An empty parID falls back to the top level "00000".
                     parId = string.IsNullOrEmpty(parId) ? "00000" : parId;
                     BaseTypeInfo.CustomerInfoAction addForm = new BaseTypeInfo.CustomerInfoAction();
                     addForm.PageParams["cMode"] = OperationMode.Add;
                     // With no selected row the new entry is based on "00000"; otherwise it uses
                     // the row's typeid, which also supplies baseData.
                     string typeID = grid.SelectedRowData == null ? "00000" : grid.SelectedRowData.GetValue<string>("typeid");
                     addForm.PageParams["typeId"] = typeID;
                     addForm.PageParams["parId"] = parId;
                     addForm.PageParams["baseData"] = GetBaseInfo(typeID);
                     addForm.PageParams["BaseMode"] = "CT3";
                     addForm.PageParams["isAddChild"] = false;
                     addForm.PageParams["BlankData"] = true;
                     // After the add form saves, the grid is refreshed and moved to the new type
                     // id.
                     addForm.OnUpdateListAfterAdd += (addChild, newTypeID) => DoRefreshGrid(newTypeID, false);
                     addForm.ExecuteModal();
                 });
        }

  #endregion

 #endregion

        public override void OnFormLoaded(object sender, EventArgs e)
        {
            base.OnFormLoaded(sender, e);
                TextColumn text = (TextColumn)Form.grid.FindColumn("c3typeid_c3usercode");
                // Keeps the user-code column from being hidden; the cast requires that column to
                // be a TextColumn.
                text.AllowHide = false;
        }


        public override void OnFormLoading(object sender, EventArgs e)
        {

            base.OnFormLoading(sender, e);
            // With no SelectOption page parameter an empty list is used, so none of the options
            // apply.
            selectOption = (base.PageParams.ContainsKey("SelectOption")) ? ((List<BaseSelectOption>)base.PageParams["SelectOption"]) : new List<BaseSelectOption>();
            if (selectOption.Contains(BaseSelectOption.MultiSelect))
                this.Form.grid.ConfigID = 2205031; 
        }
    } 
}
