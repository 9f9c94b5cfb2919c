/*
 * Selector list for the W base type. Initialize sets the editor path from the literal Common
 * module, the hash key, sub-count and full-name fields and the function number before the base
 * setup runs. The add button opens a WTypeInfoAction in new mode with BaseMode W, and its
 * completion refreshes the grid at the new type id.
 */
using System;
using System.Windows.Controls;
using CommonClient.BaseTypeInfo;
using CommonServer.Selector.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;

namespace CommonClient.Selector
{
    [GamlFile("Selector/WSelector.gaml")]
    public partial class WSelectorForm : Form { }

    public class WSelectorAction : BaseSelectorAction<WSelectorForm, WSelectorServiceProxy>
    {
        public WSelectorAction(WSelectorForm form) : base(form) { }

        public WSelectorAction() { }

        protected override WSelectorForm CreateForm()
        {
            return GamlReader.LoadForm<WSelectorForm>("Selector/WSelector.gaml");
        }

        /// <summary>
        /// Assigned before base.Initialize(), so the base setup sees these values; TypeInfoFunction
        /// doubles as the permission checked in BtnAddClick.
        /// </summary>
        public override void Initialize()
        {
            editorUrl = string.Format("{0}/BaseTypeInfo/WtypeInfo.gaml", "Common");
            hashKey = "W";
            sonNumField = "typeid_wsonnum";
            fullNameField = "typeid_wfullname";
            TypeInfoFunction = 1857;
            base.Initialize();
        }

        protected override string GetBaseHashKey()
        {
            return "W";
        }

        #region 新增、检查失效、生成失效表
        /// <summary>
        /// Stops with a message in a query-only account or without add permission. The typeId falls
        /// back to a fixed default when no row is selected, and parId is read from queryParams
        /// parID.
        /// </summary>
        internal void BtnAddClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            UIUtils.CheckError(!Service.GetLimit(TypeInfoFunction), "你没有增加该基础资料的权限，请先在权限设置中设置。");
            WTypeInfoAction action = new WTypeInfoAction();
            string typeId = grid.SelectedRowData == null ? "00000" : grid.SelectedRowData.GetValue<string>("typeid");
            action.PageParams["typeId"] = typeId;
            action.PageParams["parId"] = queryParams["parID"].ToString();
            action.PageParams["cMode"] = OperationMode.sNew;
            action.PageParams["baseData"] = grid.SelectedRowData;
            action.PageParams["BaseMode"] = "W";
            action.PageParams["isAddChild"] = false;
            action.PageParams["BlankData"] = true;

            // Subscribed before ExecuteModal, so the grid reloads at the new id when the editor
            // reports an add.
            action.OnUpdateListAfterAdd += (addChild, newTypeID) => { DoRefreshGrid(newTypeID, false); };
            action.ExecuteModal();
        }
        #endregion
    }
}
