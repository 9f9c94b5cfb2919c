/*
 * Drives a list screen of position records. The form is loaded from a GAML file, and toolbar
 * buttons are shown or hidden by the user's detail permissions. Grid events are routed to the base
 * class's delete, category and modify flows. The base class calls back into SetAddPopup and
 * SetModifyPopup, which open a PositionInfoAction dialog modally, pass its inputs through
 * PageParams, and refresh the grid when the dialog reports a change.
 */
using System;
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
    public class PositionListAction : BaseListAction<PositionListForm, PositionListServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // The classify button and the sub-class button both follow the Add permission, so a
            // user without Add sees neither of them.
            Form.btnClassed.IsVisible = powerDetail.Detail[FuncDetailPowers.Add];
            Form.btnModify.IsVisible = powerDetail.Detail[FuncDetailPowers.Modify];
            Form.btnDelete.IsVisible = powerDetail.Detail[FuncDetailPowers.Del];

            Form.btnSubClass.IsVisible = powerDetail.Detail[FuncDetailPowers.Add];
        }

        internal void DoDelete(object sender, EventArgs e)
        {
            // Deletion is handed to the base class with the grid's name and the fixed code "PS",
            // and the base class decides what is removed.
            base.Delete(Form.grid.Name, "PS");
        }

        internal void OnRowDblClick(object sender, EventArgs e)
        {
            IHashObject row = Form.grid.SelectedRowData;
            if (row == null)
                return;
            // A category row opens the category view and any other row opens the edit dialog; a
            // double-click with no selected row does nothing.
            if (CheckDataIsCategory(row))
                Category(Form.grid.Name);
            else
                Modify(Form.grid.Name);
        }

        protected override void SetAddPopup(IHashObject dataRow, string typeId, string parId, bool isAddChild, string copyId, bool isCopy)
        {
            #region 显示增加子类的界面
            // The dialog takes all its inputs through PageParams, and BaseMode is forwarded
            // unchanged from this list's own parameters.
            PositionInfoAction dm = new PositionInfoAction();
            dm.PageParams["typeId"] = typeId;
            dm.PageParams["parId"] = parId;
            dm.PageParams["copyId"] = copyId;
            dm.PageParams["cMode"] = OperationMode.ADD;
            dm.PageParams["IsCopy"] = isCopy;
            dm.PageParams["baseData"] = dataRow;
            dm.PageParams["BaseMode"] = base.PageParams["BaseMode"];
            dm.PageParams["isAddChild"] = isAddChild;
                   

            // Runs when the dialog reports an add. When adding a child, the clicked typeId becomes
            // the parent handed to the refresh, so the new item is placed under it; otherwise
            // parId is used as received.
            dm.OnUpdateListAfterAddk += delegate(bool addChild, string newTypeID)
            {
                if (isAddChild)
                    parId = typeId;
                base.RefreshListAfterAdd(Form.grid, typeId, parId, addChild, newTypeID );
            };

            dm.ExecuteModal();
            #endregion
        }

        protected override void SetModifyPopup(IHashObject dataRow)
        {
            if (dataRow == null)
                return;
            // An empty typeid is replaced by the fixed id "00000" before it is passed to the
            // dialog.
            string typeId = (string.IsNullOrEmpty(dataRow["typeid"].ToString())) ? "00000" : dataRow["typeid"].ToString();
            #region 显示修改界面
            PositionInfoAction info1 = new PositionInfoAction();
            info1.PageParams["typeId"] = typeId;
            // Without the Modify permission, Initialize hides the modify button, so the same
            // dialog opens in view mode instead.
            info1.PageParams["cMode"] = (Form.btnModify.IsVisible)? OperationMode.MODIFY:OperationMode.VIEW;
            // HasChild is true only when sonnum converts to a number above zero: "3" gives true
            // and "0" gives false.
            info1.PageParams["HasChild"] = AppUtils.ToInt32(dataRow["sonnum"].ToString()) > 0 ? true : false;
            info1.PageParams["BaseMode"] = base.PageParams["BaseMode"];
            info1.PageParams["baseData"] = dataRow;
            // ktypeid is read with an empty-string default, so a row without that value still
            // opens the dialog.
            info1.PageParams["ktypeid"] = dataRow.GetValue("ktypeid", "");
            info1.OnUpdateListAfterModifyK += delegate()
            { base.RefreshListAfterModify(Form.grid); };

            info1.ExecuteModal();
            #endregion
        }

        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help page for this screen by its fixed topic path.
            AppUtils.ExecHelp("系统初始化/货位", false);
        }

        public PositionListAction(PositionListForm form)
            :base(form)
        {
        }

        public PositionListAction()
        {

        }
        protected override PositionListForm CreateForm()
        {
            // Builds the form from the GAML layout at this relative path.
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<PositionListForm>("BasicInfo/Report/PositionList.gaml");
        }
    }
}
