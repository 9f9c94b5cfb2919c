/*
 * Employee selector built on the shared base-type selector: it sets the hash key, tree columns and
 * editor page used for employees, adds new employees from inside the selector and refreshes the
 * grid on the new row, and turns selected grid rows into Employee records with phone and
 * department name. Selecting everything is represented by one record with type id "00000".
 */
using System;
using System.Collections.Generic;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.BaseTypeInfo;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{

    public class ESelectorAction : BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>
    {

        public ESelectorAction()
        {
        }

        public ESelectorAction(ESelectorForm form) : base(form)
        {
        }
        /// <summary>
        /// The employee settings are assigned first and base.Initialize is called last, after they
        /// hold their values.
        /// </summary>
        public override void Initialize()
        {
            editorUrl = "Common/BaseTypeInfo/EmployeeInfo.gaml"; //设置EDITOR的url
            hashKey = "E";
            sonNumField = "typeid_esonnum";
            fullNameField = "typeid_efullname";
            TypeInfoFunction = 1018;
            base.Initialize();
        }
        protected override string GetBaseHashKey()
        {
            return "E";
        }

        /// <summary>
        /// Refuses in a query-only account set, then asks the server for permission on function
        /// 1018; the editor opens only inside the callback, once the permission answer arrives.
        /// </summary>
        internal void DoAddClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            //检验是否有增加该基础资料的权限
            Service.GetLimit(TypeInfoFunction, delegate(bool result)
            {
                UIUtils.CheckError(result == false, "你没有增加该基础资料的权限，请先在权限设置中设置。"); 
                EmployeeInfoAction frm = new EmployeeInfoAction();
                frm.PageParams["cMode"] = OperationMode.Create;
                // With no row selected the new employee is placed under "00000", the same id
                // DoSelectAll uses for all employees.
                string typeId = grid.SelectedRowData == null ? "00000" : grid.SelectedRowData.GetValue<string>("typeid");
                frm.PageParams["typeId"] = typeId;
                frm.PageParams["parId"] = queryParams["parID"].ToString();
                frm.PageParams["baseData"] = GetBaseInfo(typeId);
                frm.PageParams["BaseMode"] = "E";
                frm.PageParams["isAddChild"] = false;
                frm.PageParams["IsSelector"] = true;
                frm.PageParams["BlankData"] = true;
                // After the editor saves, the grid reloads and moves to the new type id.
                frm.OnUpdateListAfterAddk += delegate(bool addChild, string newTypeID)
                {
                    DoRefreshGrid(newTypeID, false);
                };
                frm.ExecuteModal();
            });
        }
        /// <summary>
        /// The check-box column shows only when the grid has rows and multi-select is on; an empty
        /// grid hides it whatever the setting.
        /// </summary>
        internal void DoBeforeDataBind(object sender, EventArgs e)
        {
            chkColumn.IsVisible = Form.grid.DataSource.Count > 0 && useMutiSelect;
            chkColumn.DesignVisible = Form.grid.DataSource.Count > 0 && useMutiSelect;
        }

        internal void DoLoading(object sender, EventArgs e)
        {            
            List<BaseSelectOption> options = PageParams.GetValue<List<BaseSelectOption>>("SelectOption");
            string modeType = PageParams.GetValue<string>("modeType");
            OnFormLoading(sender,e);
            // Selectors offering the choose-all option load grid layout 6001, all others layout
            // 6002.
            if (options.Contains(BaseSelectOption.AllChose ))
                Form.grid.ConfigID = 6001;
            else
                Form.grid.ConfigID = 6002;
        }

        /// <summary>
        /// Keeps the base fields from the row and adds phone and department name, each falling back
        /// to an empty string when the row lacks it.
        /// </summary>
        protected override void AddOneBaseInfo(IHashObject row)
        {
            Employee obj = new Employee();
            obj.SetInitialValue(row);
            obj.Tel = row.GetValue<string>("tel", "");
            obj.Dfullname = row.GetValue<string>("dfullname", ""); 
            retRecords.Add(obj);
        }

        /// <summary>
        /// Replaces any earlier result with one record, so choosing all returns exactly one entry.
        /// </summary>
        protected override void DoSelectAll()
        {
            retRecords = new List<BaseInfo>();
            BaseInfo obj = new BaseInfo();
            obj.TypeId = "00000";
            obj.FullName = "全部职员";
            retRecords.Add(obj);
        }
        protected override ESelectorForm CreateForm()
        {
            return GamlReader.LoadForm<ESelectorForm>("Selector/ESelector.gaml");
        }
    }
}
