/*
 * Drives a list screen of WType records. The form is loaded from a GAML file, and grid events are
 * routed to the base class's delete, category and modify flows. The base class calls back into
 * SetAddPopup and SetModifyPopup, which open a WTypeInfoAction dialog modally with its inputs in
 * PageParams. Each dialog raises an event that makes this list refresh its grid. Initialize
 * changes no button visibility, and the modify dialog always opens in edit mode.
 */
using System;
using Grasp.IndustryTrade.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.Report;
using CommonClient.BaseTypeInfo;
using IndustryTradeServer.BasicInfo.Report.Proxy;
using CommonClient;

namespace IndustryTradeClient.BasicInfo.Report
{
    public class WTypeListAction : BaseListAction<WTypeListForm ,WTypeListServiceProxy>
    {
        public override void Initialize()
        {
            // Only the base setup runs here; no buttons are hidden according to the user's detail
            // permissions.
            base.Initialize();
        }

        internal void DoDelete(object sender, EventArgs e)
        {
            // The base delete receives the grid name and the fixed code "W".
            base.Delete(Form.grid.Name, "W");
        }

        internal void OnRowDblClick(object sender, EventArgs e)
        {
            IHashObject row = Form.grid.SelectedRowData;
            if (row == null)
                return;
            // A category row opens the category view and any other row opens the edit dialog;
            // nothing happens if no row is selected.
            if (CheckDataIsCategory(row))
                Category(Form.grid.Name);
            else
                Modify(Form.grid.Name);
        }

        protected override void SetAddPopup(IHashObject dataRow, string typeId, string parId, bool isAddChild, string copyId, bool isCopy)
        {
            #region 显示增加子类的界面
            WTypeInfoAction dm = new WTypeInfoAction();
            dm.PageParams["typeId"] = typeId;
            dm.PageParams["cMode"] = OperationMode.ADD;
            dm.PageParams["parId"] = parId;
            dm.PageParams["copyId"] = copyId;
            dm.PageParams["IsCopy"] = isCopy;
            dm.PageParams["baseData"] = dataRow;
            dm.PageParams["BaseMode"] = base.PageParams["BaseMode"];
            dm.PageParams["isAddChild"] = isAddChild;
            // When adding a child, the clicked typeId becomes the parent passed to the refresh, so
            // the new node lands under it; otherwise parId is passed as received.
            dm.OnUpdateListAfterAdd += delegate(bool addChild, string newTypeID)
            {
                if (isAddChild)
                    parId = typeId;
                base.RefreshListAfterAdd(Form.grid, typeId, parId, addChild, newTypeID);
            };

            dm.ExecuteModal();
            #endregion
        }

        protected override void SetModifyPopup(IHashObject dataRow)
        {
            if (dataRow == null)
                return;
            // An empty typeid is replaced by the fixed id "00000" before it reaches the dialog.
            string typeId = (string.IsNullOrEmpty(dataRow["typeid"].ToString())) ? "00000" : dataRow["typeid"].ToString();
            #region 显示修改界面
            WTypeInfoAction info1 = new WTypeInfoAction();
            info1.PageParams["typeId"] = typeId;
            // Edit mode is fixed here and does not depend on any permission check.
            info1.PageParams["cMode"] = OperationMode.MODIFY;
            // HasChild is true when sonnum converts to a number above zero: "2" gives true and "0"
            // gives false.
            info1.PageParams["HasChild"] = AppUtils.ToInt32(dataRow["sonnum"].ToString()) > 0 ? true : false;
            info1.PageParams["BaseMode"] = base.PageParams["BaseMode"];
            info1.PageParams["baseData"] = dataRow;
            info1.OnUpdateListAfterModify += delegate()
            { base.RefreshListAfterModify(Form.grid); };

            info1.ExecuteModal();
            #endregion
        }

        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help page for this screen by its fixed topic path.
            AppUtils.ExecHelp("系统初始化/车间", false);
        }

        public WTypeListAction(WTypeListForm form)
            :base(form)
        {
        }

        public WTypeListAction()
        {

        }

        protected override WTypeListForm CreateForm()
        {
            // Builds the form from the GAML layout at this relative path.
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<WTypeListForm>("BasicInfo/Report/WTypeList.gaml");
        }
    }
}
