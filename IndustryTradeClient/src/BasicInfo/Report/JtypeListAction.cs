/*
 * Runs a list screen of J-type records. It loads its form from a gaml layout and handles delete,
 * double-click and help. Add and modify each open a JtypeInfoAction dialog: settings go in through
 * PageParams, and the grid is refreshed through the dialog's callbacks. Modify first asks the
 * service for the record, and button enabling follows the list's view mode.
 */
using System;

using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;

using ClientCommonLibrary.Common;
using CommonClient.Report;
using CommonClient.BaseTypeInfo;
using IndustryTradeServer.BasicInfo.Report.Proxy;

namespace IndustryTradeClient.BasicInfo.Report
{
    public class JtypeListAction : BaseListAction<JtypeListForm, JtypeListServiceProxy>
    {
        #region 按钮事件
        public override void Initialize()
        {
            base.Initialize();


        }

        internal void DoDelete(object sender, EventArgs e)
        {
            // Hands the grid name and the "J" argument to the base Delete.
            base.Delete(Form.grid.Name, "J");
        }

        protected override void ListViewLostChange(ViewMode vMode)
        {
            bool IsEnabledFlag = true;
            // Only group-show mode disables the classify, delete and sub-class buttons; every
            // other mode enables them.
            if (vMode == ViewMode.GroupShow)  //当前为组显示，查询结果后调用
                IsEnabledFlag = false;

            Form.btnClassed.IsEnabled = Form.btnDelete.IsEnabled = Form.btnSubClass.IsEnabled = IsEnabledFlag;
        }

        internal void OnRowDblClick(object sender, EventArgs e)
        {
            IHashObject data = Form.grid.SelectedRowData;
            if (data == null)
                return;
            // Category rows go to category handling and other rows to modify; both receive the
            // grid name.
            if (CheckDataIsCategory(data))
                Category(Form.grid.Name);
            else
                Modify(Form.grid.Name);
        }

        protected override void SetAddPopup(IHashObject dataRow, string typeId, string parId, bool isAddChild, string copyId, bool isCopy)
        {
            JtypeInfoAction jtypeInfoAc = new JtypeInfoAction();
            jtypeInfoAc.PageParams["typeId"] = typeId;
            jtypeInfoAc.PageParams["parId"] = parId;
            jtypeInfoAc.PageParams["copyId"] = copyId;
            jtypeInfoAc.PageParams["cMode"] = OperationMode.Add;
            jtypeInfoAc.PageParams["IsCopy"] = isCopy;
            jtypeInfoAc.PageParams["baseData"] = dataRow;
            jtypeInfoAc.PageParams["isAddChild"] = isAddChild;
            jtypeInfoAc.OnUpdateListAfterAdd += delegate(bool addChild, string newTypeID)
            {
                // The closure changes the captured parId, so when adding a child the refresh uses
                // typeId as the parent of the new row.
                if (isAddChild)  //添加子项，DataGrid中ParentID为下一级选项卡typeId
                    parId = typeId;
                RefreshListAfterAdd(Form.grid, typeId, parId, addChild, newTypeID);
            };
            jtypeInfoAc.ExecuteModal();
        }

        protected override void SetModifyPopup(IHashObject dataRow)
        {
            if (dataRow == null)
                return;
            // An empty typeid becomes "00000"; for example, "" gives "00000" before the service
            // lookup.
            string typeId = string.IsNullOrEmpty(dataRow["typeid"].ToString()) ? "00000" : dataRow["typeid"].ToString();   //由于该项数据库默认值有问题 
            Service.GetJtypeList(typeId, (Obj) =>
            {
                // A null result means the record was not found, so it is reported here before the
                // dialog is built.
                UIUtils.CheckError(Obj == null, "该记录被删除或有误,请刷新数据后重新操作。");
                JtypeInfoAction jtypeInfoAc = new JtypeInfoAction();
                jtypeInfoAc.PageParams["typeId"] = typeId;
                jtypeInfoAc.PageParams["cMode"] = OperationMode.Modify;
                jtypeInfoAc.PageParams["baseData"] = dataRow;
                // Refreshes the grid after the dialog saves a modify.
                jtypeInfoAc.OnUpdateListAfterModify += () => { RefreshListAfterModify(Form.grid); };
                jtypeInfoAc.ExecuteModal();
            });
        }


        #endregion

        public JtypeListAction(JtypeListForm form)
            : base(form)
        {
        }

        public JtypeListAction()
        {
        }

        protected override JtypeListForm CreateForm()
        {
            // Builds the form from the gaml layout at this path.
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<JtypeListForm>("BasicInfo/Report/JtypeList.gaml");
        }


        #region UI Events
        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic passed as this string.
            AppUtils.ExecHelp("账务初始化/结算方式");
        }
        #endregion
    }
}
