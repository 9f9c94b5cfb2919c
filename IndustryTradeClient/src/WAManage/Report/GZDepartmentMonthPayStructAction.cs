/*
 * Configures a department monthly pay structure report on top of the gather report base. It names
 * the department id, child count and parent fields the base works with, and supplies the
 * department query condition. It also adds the year to printed headers and drills from a leaf
 * department into the employee monthly pay structure page.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa;
using Carpa.Collections;
using Carpa.Net;
using ClientCommonLibrary;
using ClientCommonLibrary.Common;
using CommonClient.Report;
using CommonClient.Common;
using IndustryTradeServer.WAManage.Report.Proxy;

using System.Windows.Controls.Primitives;

namespace IndustryTradeClient.WAManage.Report
{
    public class GZDepartmentMonthPayStructAction : GatherReportParentAction<GZDepartmentMonthPayStructForm, GZDepartmentMonthPayStructServiceProxy>
    {
        public override void Initialize()
        {
            // These names are set before base.Initialize so they are in place when the base setup
            // runs.
            typeidFieldName = "dtypeid";
            sonnumname = "dtypeid_dsonnum";
            parIdName = "Dtypeid";
            isshowAllType = false;
            isShowListView = false;

            base.Initialize();
        }

        override protected Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.DepartmentMonthPayStructReportQueryCondition();
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            MasterFieldData mfieldData = new MasterFieldData();
            mfieldData.name = "会计年度1";
            mfieldData.dataField = mfieldData.name;
            // The printed year comes from the SelectIndex2 query parameter.
            mfieldData.value = queryParams.GetValue<int>("SelectIndex2").ToString();
            e.MasterFields.Add(mfieldData);
            e.MasterData.Add(mfieldData.name, mfieldData.value);
        }

        override internal void DoBtnDetailClick(object sender, EventArgs e)
        {
            IHashObject pageparam = new HashObject();
            // With no selected row, the click does nothing.
            if (Form.grid.SelectedRowData == null)
                return;
            // A positive dtypeid_dsonnum marks a department that has sub-departments, so only leaf
            // departments can be opened.
            UIUtils.CheckError(Form.grid.SelectedRowData.GetValue<int>("dtypeid_dsonnum") > 0, "不能选中一类部门查看明细账。");
            pageparam["DTypeId"] = Form.grid.SelectedRowData["dtypeid"];
            // The same period selections are passed on, so the employee page opens on the period
            // already chosen.
            pageparam["SelectIndex1"] = queryParams["SelectIndex1"];
            pageparam["SelectIndex2"] = queryParams["SelectIndex2"];
            pageparam["IsDepartment"] = true;

            #region 需要加入固定的查询条件
            TBasicParams param = new TBasicParams();
            param.queryFields = queryParams.GetValue<List<QueryFields>>("queryFields");
            string dept = pageparam["DTypeId"].ToString();
            // The existing query fields gain a department label filter for the selected row, and
            // the text form of the whole condition is passed on as QueryParamStr.
            SetLabelQuery(param, BasicType.员工工资部门, dept, Form.grid.SelectedRowData["dtypeid_dfullname"].ToString(), "部    门");
            pageparam["queryFields"] = param.queryFields;
            pageparam["QueryParamStr"] = CommonFunc.GetQueryCond(param.queryFields);

            #endregion

            // The page path expands to IndustryTrade/WAManage/Report/GZEmployeMonthPayStruct.gaml.
            PageManager.ShowPage(string.Format("{0}/WAManage/Report/GZEmployeMonthPayStruct.gaml", "IndustryTrade"), pageparam);
        }


        #region 构造函数
        public GZDepartmentMonthPayStructAction(GZDepartmentMonthPayStructForm form) : base(form)
        {
        }

        public GZDepartmentMonthPayStructAction() : base()
        {
        }

        #endregion

        override protected GZDepartmentMonthPayStructForm CreateForm()
        {
            return GamlReader.LoadForm<GZDepartmentMonthPayStructForm>("WAManage/Report/GZDepartmentMonthPayStruct.gaml");
        }
    }
}
