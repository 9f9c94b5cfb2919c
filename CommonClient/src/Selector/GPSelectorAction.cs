/*
 * Configures the inherited selector for the GP base-info list and adds a way to create a new entry
 * from it. Initialize sets the editor layout path, the hash key, the grid field names and the
 * function id, then calls base.Initialize. The add button checks the account mode and asks the
 * service for permission. It then opens GPTypeInfoAction modally and refreshes the grid with the
 * new id once that action reports an add.
 */
namespace CommonClient.Selector
{
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using ClientCommonLibrary.Common;
    using CommonClient.BaseTypeInfo;
    using System;
    using System.Collections.Generic;
    using CommonServer.Selector.Proxy;
    using Galbenia.Windows.Common;
    
    
    public class GPSelectorAction : BaseSelectorAction<GPSelectorForm, GPSelectorServiceProxy>
    {
        
        public GPSelectorAction(GPSelectorForm form) : 
                base(form)
        {
        }
        
        public GPSelectorAction()
        {
        }
        
        protected override GPSelectorForm CreateForm()
        {
            return GamlReader.LoadForm<GPSelectorForm>("Selector/GPSelector.gaml");
        }
        
        public override void Initialize()
        {
            // Formats to "Common/BaseTypeInfo/GPTypeInfo.gaml".
            editorUrl = string.Format("{0}/BaseTypeInfo/GPTypeInfo.gaml", "Common");
            hashKey = "GP";
            sonNumField = "itypeid_isonnum";
            fullNameField = "itypeid_ifullname";
            // These settings are assigned before base.Initialize, so they are already in place
            // when it runs.
            TypeInfoFunction = 1616;
            base.Initialize();
        }
        
        /// <summary>
        /// Returns the same "GP" value that Initialize puts in hashKey.
        /// </summary>
        protected override string GetBaseHashKey()
        {
            return "GP";
        }
        
        internal void DoBtnAddClick(object sender, System.EventArgs e)
        {
            // The account-mode check runs first; the permission answer arrives later, in the
            // callback passed to GetLimit.
            UIUtils.CheckError((ClientCommonLibrary.Common.VersionSystem.AccountFormally == false), "当前账套为查询账套，不能使用此功能。");
            this.Service.GetLimit(this.TypeInfoFunction, delegate(bool result)
            {
                UIUtils.CheckError((result == false), "你没有增加该基础资料的权限，请先在权限设置中设置。");
                // Page parameters for the editor: typeId is the selected row's itypeid, or "" when
                // nothing is selected; parId comes from queryParams "parID"; the mode is Add;
                // BaseMode is "GP"; isAddChild is false.
                CommonClient.BaseTypeInfo.GPTypeInfoAction action = new CommonClient.BaseTypeInfo.GPTypeInfoAction();
                ((System.Collections.Generic.IDictionary<string, object>)((Galbenia.Windows.Controls.PageAction)(action)).PageParams)["typeId"] = ((this.grid.SelectedRowData == null) ? "" : ((Carpa.Collections.HashObject)(this.grid.SelectedRowData))["itypeid"]);
                ((System.Collections.Generic.IDictionary<string, object>)((Galbenia.Windows.Controls.PageAction)(action)).PageParams)["parId"] = this.queryParams["parID"].ToString();
                ((System.Collections.Generic.IDictionary<string, object>)((Galbenia.Windows.Controls.PageAction)(action)).PageParams)["cMode"] = OperationMode.Add;
                ((System.Collections.Generic.IDictionary<string, object>)((Galbenia.Windows.Controls.PageAction)(action)).PageParams)["BaseMode"] = this.hashKey;
                ((System.Collections.Generic.IDictionary<string, object>)((Galbenia.Windows.Controls.PageAction)(action)).PageParams)["isAddChild"] = false;
                // Subscribed before ExecuteModal, so the grid refresh is in place before the
                // editor opens.
                action.OnUpdateListAfterAdd += delegate(bool addChild, string newTypeID)
                {
                    this.DoRefreshGrid(newTypeID, false);
                };
                action.ExecuteModal();
            });
        }
        
        protected override void ShowBtnAdd()
        {
            // Shown only when selectOption contains BUTTON_ADD and CompanyFlag is not 2; with
            // BUTTON_ADD present and the flag at 2, the button stays hidden.
            this.btnAdd.IsVisible = (selectOption.Contains(ClientCommonLibrary.Common.BaseSelectOption.BUTTON_ADD) && (ClientCommonLibrary.Common.GlobalStaticParams.CompanyFlag != 2));
        }
    }
}
