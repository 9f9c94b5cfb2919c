/*
 * Drives a tree list of items in Form.grid on top of BaseListAction, which supplies deletion,
 * modification, category handling and refresh. The add and modify paths open MtypeInfoAction
 * modally, and that dialog calls back into the base refresh methods so the grid is updated
 * afterwards. Double-clicking a row routes it to category handling or to modification. Selection
 * changes can turn off the modify button for some rows, depending on
 * GlobalStaticParams.CompanyFlag.
 */
using System;
using System.Windows.Controls;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using IndustryTradeServer.BasicInfo.Report.Proxy;
using Carpa.Net;

using CommonClient.Report;
using CommonClient.BaseTypeInfo;

using ClientCommonLibrary;
using ClientCommonLibrary.Common;
using IndustryTradeClient.BasicInfo.Report;
using IndustryTradeServer;
using Grasp.IndustryTrade.Controls;

namespace IndustryTradeClient.BasicInfo.Report
{
    //物料树状列表
    public class MtypeListAction : BaseListAction<MtypeListForm, MtypeListServiceProxy>
    {
        public override void Initialize()
        { 
            base.Initialize(); 
        }
        
        internal void DoDelete(object sender, EventArgs e)
        {
            // Deletion of the selection in Form.grid is handed to the base class, with the grid
            // name and the code "M".
            base.Delete(Form.grid.Name, "M");
        }

        protected override void ListViewLostChange(ViewMode vMode)
        {
            bool enable = true;

            // In Editing mode the classify, delete and sub-class buttons are disabled; in every
            // other mode they are enabled.
            if (vMode == ViewMode.Editing)
                enable = false;

            Form.btnClassed.IsEnabled = Form.btnDelete.IsEnabled = Form.btnSubClass.IsEnabled = enable;
        }

        internal void OnRowDblClick(object sender, EventArgs e)
        {
            IHashObject row = Form.grid.SelectedRowData;
            if (row == null)
                return;

            // A double-click does nothing when no row is selected. Category rows go to Category,
            // and all other rows go to base.Modify.
            if (CheckDataIsCategory(row))
                Category(Form.grid.Name);
            else
                base.Modify(Form.grid.Name);
        }

        protected override void SetAddPopup(IHashObject dataRow, string typeId, string parId, bool isAddChild, string copyId, bool isCopy)
        {
            MtypeInfoAction infoAction = new MtypeInfoAction();
            infoAction.PageParams["typeId"] = typeId;
            infoAction.PageParams["parId"] = parId;
            infoAction.PageParams["copyId"] = copyId; 
            infoAction.PageParams["cMode"] = OperationMode.Add;
            infoAction.PageParams["IsCopy"] = isCopy;
            infoAction.PageParams["baseData"] = dataRow;
            infoAction.PageParams["isAddChild"] = isAddChild;

            infoAction.OnUpdateListAfterAdd += delegate(bool addChild, string newTypeID)
            {
                // This checks the method's own isAddChild, not the callback's addChild. When
                // adding a child, the selected typeId becomes the parent passed to the refresh.
                // Because parId is captured, the change also stays for any later call of this
                // callback.
                if(isAddChild)
                    parId=typeId;
                
                base.RefreshListAfterAdd(Form.grid, typeId, parId, addChild, newTypeID);
            };
            infoAction.ExecuteModal();
        }

        protected override void SetModifyPopup(IHashObject dataRow)
        {
            if (dataRow == null)
                return;

            // A typeid that is empty becomes "00000"; for example, "" is replaced and "0012" is
            // kept.
            string typeId = string.IsNullOrEmpty(dataRow["typeid"].ToString()) ? "00000" : dataRow["typeid"].ToString();

            // The record is fetched first so that a deleted or broken row is reported before the
            // dialog opens. The dialog itself receives the original dataRow, not obj.
            Service.GetMtypeList(typeId, delegate(IHashObject obj)
            {
                //解决在修改打开列表行的Typeid为空时，arObj和obj为空而引发的异常
                UIUtils.CheckError(obj == null, "该记录被删除或有误，请检查。");

                MtypeInfoAction infoAction = new MtypeInfoAction();
                infoAction.PageParams["typeId"] = typeId;
                infoAction.PageParams["cMode"] = OperationMode.Edit;
                infoAction.PageParams["baseData"] = dataRow;
                
                infoAction.OnUpdateListAfterModify += delegate()
                {
                    base.RefreshListAfterModify(Form.grid);
                };
                infoAction.ExecuteModal();
            });
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("账务初始化/项目", false);
        }
        #region 重写
        internal override void OnGridSelectionChanged(object sender, EventArgs e)
        {
            // 先调用基类
            base.OnGridSelectionChanged(sender, e);

            // 必须是外资企业才处理
            if (GlobalStaticParams.CompanyFlag != 2)
                return;

            // The button is enabled first and then disabled only when the typeid starts with 'a'.
            // For example, "a0012" disables it, while "0012" or an empty typeid leaves it enabled.
            Form.btnModify.IsEnabled = true;

            IHashObject row = grid.SelectedRowData;
            if (row == null)
                return;

            string tid = row.GetValue<string>("typeid");
            if (!string.IsNullOrEmpty(tid) && tid[0] == 'a')
                Form.btnModify.IsEnabled = false;
        }
        #endregion

        public MtypeListAction(MtypeListForm form)
            : base(form)
        {
        }

        public MtypeListAction()
        {
        }

        protected override MtypeListForm CreateForm()
        {
            // Loads the form layout from its gaml file when the action creates its own form.
            return GamlReader.LoadForm<MtypeListForm>("BasicInfo/Report/MtypeList.gaml");
        }
    }
}
