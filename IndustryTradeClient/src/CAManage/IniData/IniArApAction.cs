/*
 * Drives the grid of opening receivable or payable balances per trading unit, switching field
 * names, labels, detail pages and permissions on the "cMode" query parameter ("S" uses the payable
 * columns, any other value the receivable ones). Initialize picks the id and child-count column
 * names that the double-click and edit handlers later read. Editing opens a modal edit action
 * seeded from the selected row. On confirmation, Refresh writes the new totals back into that row,
 * and the footer sums are patched by the difference instead of being reloaded. rowIndex carries
 * the edited row across a data refresh so the selection can be restored.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

namespace IndustryTradeClient.CAManage.IniData
{
    public class IniArApAction : CommonClient.Report.GatherReportParentAction<IniArApForm, IndustryTradeServer.CAManage.IniData.Proxy.IniArApServiceProxy>
    {
        public IniArApAction(IniArApForm form)
            : base(form)
        {
        }

        public IniArApAction()
        {
        }

        protected override IniArApForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<IniArApForm>("CAManage/IniData/IniArAp.gaml");
        }

        public override void Initialize()
        {
            // Both flags are set before base.Initialize runs, so they are already in place during
            // the base setup: no list view and no "all types" display for this report.
            isShowListView = false;
            isshowAllType = false;
            base.Initialize();
            
            // Mode "S" reads the bv columns. Any other mode, including a missing one, falls to the
            // bc columns. parIdName is "TypeId" in both branches.
            if (queryParams.GetValue<string>("cMode") == "S")
            {
                parIdName = "TypeId";
                typeidFieldName = "bvtypeid";
                sonnumname = "bvtypeid_bvbsonnum";
            }else
            {
                parIdName = "TypeId";
                typeidFieldName = "bctypeid";
                sonnumname = "bctypeid_bcbsonnum";
            }
        }
        #region 页面操作

        internal void DoLoading(object sender, EventArgs e)
        {
            // The grid configuration number depends on the mode, and an unrecognized mode gives
            // ConfigID 0 (see GetFunctionNo).
            Form.grid.ConfigID = GetFunctionNo(PageParams.GetValue<string>("cMode"));
        }

        /// <summary>
        /// 取功能编号
        /// </summary>
        private int GetFunctionNo(string cmode)
        {
            // Maps the two known mode letters to function numbers; any other mode returns the
            // default 0.
            HashObject numbers = new HashObject();
            numbers["S"] = (int)FuncNoConsts.GY_SINIDATA;
            numbers["C"] = (int)FuncNoConsts.GY_CINIDATA;

            return numbers.GetValue<int>(cmode, 0);
        }

        #endregion

        #region 页面事件
        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            // A positive child count marks a category row. Double-clicking a category drills down
            // to its children, while a leaf row opens the edit dialog. BtnModifyClick also refuses
            // category rows on its own.
            if (Form.grid.SelectedRowData.GetValue<int>(sonnumname) > 0)
            {
                DoRowDblClick(sender, e);//向下钻化
            }
            else
                BtnModifyClick(sender, e);//双接编辑

        }

        /// <summary>
        /// 明细账
        /// </summary>
        internal void BtnDetailClick(object sender, EventArgs e)
        {

            // Nothing happens without a selected row. Mode "C" opens the receivable detail page
            // and "S" the payable one, each behind its own function permission; any other mode
            // does nothing. The page receives the filtered basic parameters, the mode, and the
            // permission-limited detail string.
            if (Form.grid.SelectedRowData == null)
                return;
            IHashObject pageParams = new HashObject();
            List<QueryFields> lfs = new List<QueryFields>();
            if (queryParams.GetValue<string>("cMode") == "C")
            {
                UIUtils.CheckError(!Service.GetFuncLimit((int)FuncNoConsts.CA_INIDATA_Detail), string.Format("你没有{0}的权限，不能查看明细账。", "期初应收明细表"));
                pageParams = GetDetailPageParams();
                pageParams["cMode"] = queryParams.GetValue<string>("cMode");
                pageParams["powerdetail"] = Service.GetDetailLimitString((int)FuncNoConsts.CA_INIDATA_Detail);
                PageManager.ShowPage(string.Format("{0}/CAManage/IniData/IniArDetail.gaml", "IndustryTrade"), pageParams);
            }
            else if (queryParams.GetValue<string>("cMode") == "S")
            {
                UIUtils.CheckError(!Service.GetFuncLimit((int)FuncNoConsts.CA_INIDATA_Detail_2), string.Format("你没有{0}的权限，不能查看明细账。", "期初应付明细表"));
                pageParams = GetDetailPageParams();
                pageParams["cMode"] = queryParams.GetValue<string>("cMode");
                pageParams["powerdetail"] = Service.GetDetailLimitString((int)FuncNoConsts.CA_INIDATA_Detail_2);
                PageManager.ShowPage(string.Format("{0}/CAManage/IniData/IniApDetail.gaml", "IndustryTrade"), pageParams);

            }

        }

        /// <summary>
        /// 取明细账页面传递参数
        /// </summary>
        /// <returns></returns>
        private IHashObject GetDetailPageParams()
        {
            // The detail parameters start from the report's current basic parameters. A label
            // filter for the selected trading unit is then added and turned into QueryParamStr
            // before the whole set is converted back into a hash.
            IHashObject result = basicParams.ToHash().Clone();

            TBasicParams detailBasic = new TBasicParams();
            detailBasic.SetDetailData(result);
            //按往来单位进行过滤
            QueryFields lf = new QueryFields();
            string typeId=string.Empty;
            IHashObject editData = Form.grid.SelectedRowData;
            if (queryParams.GetValue<string>("cMode") == "C")
            {
                typeId  =  editData.GetValue<string>("bctypeid");
                // Receivable mode sets both BTypeId and CTypeId to the unit id, and the payable
                // branch sets BTypeId and STypeId instead. Only the caption differs between modes;
                // both filter with BasicType.ATypeBD.
                lf = SetLabelQuery(detailBasic, BasicType.ATypeBD, typeId,
                   Form.grid.SelectedRowData.GetValue<string>("bctypeid_bcbfullname", ""), SysDef.GetSModeCaption(BasicType.ATypeBD));
                detailBasic.BTypeId = typeId;
                detailBasic.CTypeId = typeId;
            }
            else
            {
                typeId = editData.GetValue<string>("bvtypeid");
                lf = SetLabelQuery(detailBasic, BasicType.ATypeBD, typeId,
                    Form.grid.SelectedRowData.GetValue<string>("bvtypeid_bvbfullname", ""), SysDef.GetSModeCaption(BasicType.ATypeBD_BV));
                detailBasic.BTypeId = typeId;
                detailBasic.STypeId = typeId ;

            }
            // Built after SetLabelQuery so the condition string reflects the query fields as they
            // stand after the unit filter was set.
            detailBasic.QueryParamStr = CommonFunc.GetQueryCond(detailBasic.queryFields);
            IHashObject pageParams = detailBasic.ToHash();

            return pageParams;

        }

        /// <summary>
        /// 双击进入编辑
        /// </summary>
        internal void BtnModifyClick(object sender, EventArgs e)
        {
            // Guards run in this order: formal account set, a selected row, the hidIni edit flag,
            // the unit still existing, and the row not being a category. The selection and flag
            // checks return silently, while the others go through UIUtils.CheckError with a
            // message.
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");

            if (Form.grid.SelectedRowData == null)
                return;
            if (!Convert.ToBoolean(Form.hidIni.Value))   //允许编辑标志
            {
                return;
            }
            IHashObject obj = Form.grid.SelectedRowData;
        
            //修改的往来单位有可能被删除了或改分类了
            UIUtils.CheckError(!Service.CheckBtypeExist(obj.GetValue<string>(typeidFieldName)), "修改失败，您所选的往来单位可能已经被删除或分类。");

            UIUtils.CheckError(obj.GetValue<int>(sonnumname) > 0, "不能选择某类往来单位进行修改。");
            // Remembered so the Ok handler can update this row in place and AfterRefreshGridData
            // can reselect it.
            rowIndex = Form.grid.SelectedRowIndex;
            iniArApEditAction iniArApEdit = new iniArApEditAction();
            iniArApEdit.PageParams["cmode"] = queryParams.GetValue<string>("cMode");
            string fullName = obj.GetValue<string>("fullname");
            // The title shows at most the first 10 characters of the name, so a 14-character name
            // is cut to 10.
            int nameLength = fullName.Length;
            if (nameLength > 10)
                fullName = fullName.Substring(0, 10);
            iniArApEdit.PageParams["title"] = string.Format("往来单位：{0}", fullName);
            iniArApEdit.PageParams["typeid"] =obj.GetValue<string>(typeidFieldName);
            // Receivable mode sends the weiwai totals as 0, while payable mode passes the row's
            // own weiwai columns.
            if (queryParams.GetValue<string>("cMode") != "S")
            {
                iniArApEdit.PageParams["total"] = obj.GetValue<double>("artotal00");
                iniArApEdit.PageParams["pretotal"] = obj.GetValue<double>("preartotal00");
                iniArApEdit.PageParams["weiwaitotal"] = 0;
                iniArApEdit.PageParams["weiwaipretotal"] = 0;
                iniArApEdit.PageParams["totallabel"] = "期初应收账款";
                iniArApEdit.PageParams["pretotallabel"] = "期初预收账款";
            }
            else
            {
                iniArApEdit.PageParams["total"] = obj.GetValue<double>("aptotal00");
                iniArApEdit.PageParams["pretotal"] = obj.GetValue<double>("preaptotal00");
                iniArApEdit.PageParams["weiwaitotal"] = obj.GetValue<double>("weiwaiaptotal00");
                iniArApEdit.PageParams["weiwaipretotal"] = obj.GetValue<double>("weiwaipreaptotal00");
                iniArApEdit.PageParams["totallabel"] = "期初应付账款";
                iniArApEdit.PageParams["pretotallabel"] = "期初预付账款";
            }
            // PrePrice1 and PrePrice2 keep the totals as they were before editing. Refresh later
            // stores the edited ones under _PrePrice1 and _PrePrice2, and the Ok handler compares
            // the two pairs to adjust the footers.
            if (!queryParams.ContainsKey("PrePrice1"))
            {
                queryParams.Add("PrePrice1", iniArApEdit.PageParams.GetValue<double>("total"));
                queryParams.Add("PrePrice2", iniArApEdit.PageParams.GetValue<double>("pretotal"));
            }
            else
            {
                queryParams["PrePrice1"] = iniArApEdit.PageParams.GetValue<double>("total");
                queryParams["PrePrice2"] = iniArApEdit.PageParams.GetValue<double>("pretotal");
            }
            iniArApEdit.PageParams["isvisible"] = false;

            iniArApEdit.PageParams["isweiwai"] = obj.GetValue<int>("isweiwai") == 1;
            iniArApEdit.Form.ShowModal();
            iniArApEdit.Form.Width = 350;
            // On confirmation the edited totals go into the row and the row is redrawn. Each
            // footer is then corrected by the difference: a footer of 1000 with old value 200 and
            // new value 350 becomes 1000 - 200 + 350 = 1150. Old and new values are compared as
            // strings, so a change only counts when their text differs.
            iniArApEdit.Form.Ok += delegate(object sender1, System.ComponentModel.CancelEventArgs e1)
            {
                IHashObject editParams = iniArApEdit.PageParams;
                Refresh(obj, editParams);
                Form.grid.ModifyRowData(rowIndex, obj, true);
                if (queryParams.GetValue<string>("cMode") != "S")
                {
                    double artotal00 = ClientCommonLibrary.Common.AppUtils.ToDouble(this.Form.grid.FindColumn("artotal00").Footer);
                    if (!queryParams["PrePrice1"].ToString().Equals(queryParams["_PrePrice1"].ToString()))
                    {
                        artotal00 = artotal00 - ClientCommonLibrary.Common.AppUtils.ToDouble(queryParams["PrePrice1"]) + ClientCommonLibrary.Common.AppUtils.ToDouble(queryParams["_PrePrice1"]);
                        this.Form.grid.SetColumnSummaryByDataField("artotal00", artotal00);
                    }
                    double preartotal00 = ClientCommonLibrary.Common.AppUtils.ToDouble(this.Form.grid.FindColumn("preartotal00").Footer);
                    if (!queryParams["PrePrice2"].ToString().Equals(queryParams["_PrePrice2"].ToString()))
                    {
                        preartotal00 = preartotal00 - ClientCommonLibrary.Common.AppUtils.ToDouble(queryParams["PrePrice2"]) + ClientCommonLibrary.Common.AppUtils.ToDouble(queryParams["_PrePrice2"]);
                        this.Form.grid.SetColumnSummaryByDataField("preartotal00", preartotal00);
                    }
                    // The net column footer is always recomputed from the two adjusted footers,
                    // for example 1150 - 300 = 850, even when neither footer changed.
                    this.Form.grid.SetColumnSummaryByDataField("exrp1", artotal00 - preartotal00);
                }
                else
                {
                    // Payable mode repeats the same arithmetic on aptotal00, preaptotal00 and the
                    // exrp2 footer.
                    double aptotal00 = ClientCommonLibrary.Common.AppUtils.ToDouble(this.Form.grid.FindColumn("aptotal00").Footer);
                    if (!queryParams["PrePrice1"].ToString().Equals(queryParams["_PrePrice1"].ToString()))
                    {
                        aptotal00 = aptotal00 - ClientCommonLibrary.Common.AppUtils.ToDouble(queryParams["PrePrice1"]) + ClientCommonLibrary.Common.AppUtils.ToDouble(queryParams["_PrePrice1"]);
                        this.Form.grid.SetColumnSummaryByDataField("aptotal00", aptotal00);
                    }
                    double preaptotal00 = ClientCommonLibrary.Common.AppUtils.ToDouble(this.Form.grid.FindColumn("preaptotal00").Footer);
                    if (!queryParams["PrePrice2"].ToString().Equals(queryParams["_PrePrice2"].ToString()))
                    {
                        preaptotal00 = preaptotal00 - ClientCommonLibrary.Common.AppUtils.ToDouble(queryParams["PrePrice2"]) + ClientCommonLibrary.Common.AppUtils.ToDouble(queryParams["_PrePrice2"]);
                        this.Form.grid.SetColumnSummaryByDataField("preaptotal00", preaptotal00);
                    }
                    this.Form.grid.SetColumnSummaryByDataField("exrp2", aptotal00 - preaptotal00);
                }
            };

        }

        /// <summary>
        /// The net amount is total minus pretotal, so 500 - 120 = 380. It goes into exrp1 in
        /// receivable mode and into exrp2, exrp3 and exrp5 in payable mode. The new totals are also
        /// recorded as _PrePrice1 and _PrePrice2 for the footer comparison.
        /// </summary>
        public void Refresh(IHashObject obj, IHashObject param)
        {
            double exrp = Convert.ToDouble(param["total"]) - Convert.ToDouble(param["pretotal"]);
            if (queryParams.GetValue<string>("cMode") != "S")
            {
                obj["artotal00"] = param["total"];
                obj["preartotal00"] = param["pretotal"];
                obj["exrp1"] = exrp;
            }
                else
                {
                    obj["aptotal00"] = param["total"];
                    obj["preaptotal00"] = param["pretotal"];
                    obj["exrp2"] = exrp;
                    obj["exrp3"] = exrp;
                    obj["exrp5"] = exrp;
                }
            // Add runs only on the first edit and later edits overwrite, so each key exists once
            // in queryParams.
            if (!queryParams.ContainsKey("_PrePrice1"))
            {
                queryParams.Add("_PrePrice1", param["total"]);
                queryParams.Add("_PrePrice2", param["pretotal"]);
            }
            else
            {
                queryParams["_PrePrice1"] = param["total"];
                queryParams["_PrePrice2"] = param["pretotal"];
            }
            
        }

        protected override void AfterRefreshGridData()
        {
            base.AfterRefreshGridData();
            // Reselects the edited row only if it still exists after the reload. rowIndex is then
            // reset to 0, so a later refresh with no edit selects the first row.
            if (Form.grid.RecordCount > rowIndex)
                Form.grid.SelectedRowIndex = rowIndex;
            rowIndex = 0;
        }

        internal void HClick(object sender, EventArgs e)
            {
                // Opens the help topic for the payable page in mode "S", otherwise the receivable
                // one.
                if (queryParams.GetValue<string>("cMode") == "S")
                    ClientCommonLibrary.Common.AppUtils.ExecHelp("期初/213期初应付账款", false);
                else
                    ClientCommonLibrary.Common.AppUtils.ExecHelp("期初/212期初应收账款", false);
            }
            #endregion

        
	    internal void OnFormLoaded(object sender, EventArgs e)
        {
            // Gives the two bv-column supplier fields their report captions; each column is
            // skipped when the grid does not contain it.
            Column c = Form.grid.FindColumn("bvtypeid_bvbusercode");
		    if( c!=null)
                c.ReportField= "供应商编号";
            c = Form.grid.FindColumn("bvtypeid_bvbfullname");
		    if( c!=null)
                c.ReportField= "供应商全名";
	    }      
    }
}
