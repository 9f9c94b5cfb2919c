/*
 * Runs the account list page. It loads the form from its GAML layout and gates the print button,
 * grid export and maintenance buttons by permission and company setting. It then answers the
 * toolbar, grid and print events. Adding, adding a child, editing and viewing all go through
 * ShowAtypeInfo, which passes the selected row's data as page parameters to a modal
 * AtypeInfoAction. After a save, the grid is reloaded for the tab chosen in pgMain, and the row
 * whose user code the detail page left in the hidden usercode field is selected again. Deletion,
 * search and the cash-account setup page also reload the grid or move the selection, and each
 * reload rewrites the path label from the selected row's atypepath.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Carpa;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;

using IndustryTradeServer.BasicInfo.Report.Proxy;
using IndustryTradeClient.BasicInfo.BusinessManage;

using ClientCommonLibrary.Common;
using Galbenia.Windows.Gaml;
using CommonClient.BaseTypeInfo;
using System.Windows.Controls;

namespace IndustryTradeClient.BasicInfo.Report
{
    /// <summary>
    /// Pairs the list form with its service proxy and, as a print interceptor, fills in the report
    /// data before the report is produced.
    /// </summary>
    public class AtypeListAction : PageAction<AtypeListForm, AtypeListServiceProxy>, IPrintReportInterceptor
    {
        public AtypeListAction(AtypeListForm form)
            : base(form)
        {
        }

        public AtypeListAction()
        {
        }

        public override void Initialize()
        {
            // Base initialization comes first; the lines below read Form, PageParams and Service.
            base.Initialize();
            // The waibiname column is shown only when system setting 88 is on. ShowAtypeInfo and
            // DoDelete re-read that setting from the server after changes and store it again in
            // GlobalStaticParams.
            this.Form.grid.FindColumn("waibiname").IsVisible = GlobalStaticParams.CheckSysCon(88);
            SetRight();
            Service.AutoDisableOwningForm = true;
            //当公司设置为外贸公司时，科目不需要维护。
            if (ClientCommonLibrary.Common.GlobalStaticParams.CompanyFlag == 2)
            {
                Form.btnNew.IsEnabled = false;
                Form.btnDel.IsEnabled = false;
                Form.btnNewClass.IsEnabled = false;
            }
        }
        /// <summary>
        /// Reads the powerdetail page parameter into a set of detail rights. The print right P
        /// decides both whether the print button is visible and whether the grid may be exported.
        /// If the form has no btnPrint control, both are left as the layout set them.
        /// </summary>
        public void SetRight()
        {
            ClientCommonLibrary.Common.PowerDetailRelations powerDet = new ClientCommonLibrary.Common.PowerDetailRelations();
            powerDet = ClientCommonLibrary.Common.CommonFunc.GetDetailLimit(this.PageParams.GetValue<string>("powerdetail", ""));//权限控制
            if (this.Form.FindControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint") != null)
            {
                bool isPrint = powerDet.Detail[ClientCommonLibrary.Common.FuncDetailPowers.P];
                this.Form.FindControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint").IsVisible = isPrint;
                this.Form.grid.AllowExport = isPrint;//控制表格的导出权限
            }
        }

        /// <summary>
        /// Loads the form layout from its GAML file; Initialize and the handlers later look up
        /// controls such as grid, btnPrint and pgMain on it.
        /// </summary>
        protected override AtypeListForm CreateForm()
        {
            return GamlReader.LoadForm<AtypeListForm>("BasicInfo/Report/AtypeList.gaml");
        }
        /// <summary>
        /// Opens the account detail page modally. id is "-1" when adding, and typeId is the account
        /// the new one is placed beside or under. cmode becomes "S" for AddMode.Same, "N" for Next
        /// and empty for None. sonnum, leveal and parid come from the selected row, KindId from the
        /// current pgMain tab, and TypeIdList lists the typeids of all grid rows.
        /// </summary>
        private void ShowAtypeInfo(string id, IHashObject datarow, string isborrow, string typeId, string nextId, string userCode, OperationMode opMode, AddMode addMode)
        {

            AtypeInfoAction atypePage = new AtypeInfoAction();
            atypePage.PageParams["isAdd"] = opMode == OperationMode.Add;
            atypePage.PageParams["opMode"] = opMode.ToString();
            atypePage.PageParams["cmode"] = addMode == AddMode.Same ? "S" : addMode == AddMode.Next ? "N" : string.Empty;
            atypePage.PageParams["sonnum"] = datarow.GetValue<int>("sonnum");
            atypePage.PageParams["leveal"] = datarow.GetValue<int>("leveal");
            atypePage.PageParams["parid"] = datarow.GetValue<string>("parid");
            atypePage.PageParams["KindId"] = this.Form.pgMain.Value;
            atypePage.PageParams["typeId"] = typeId;
            atypePage.PageParams["nextId"] = nextId;
            atypePage.PageParams["TypeIdList"] = GetTypeIdList();
            atypePage.PageParams["id"] = id;
            atypePage.PageParams["userCode"] = userCode;
            atypePage.PageParams["direction"] = isborrow;
            atypePage.ExecuteModal();
            // When the detail page reports a saved change, the code it left in its hidden field is
            // copied into this form's usercode field. DirectionIndex can then reselect that
            // account once RefreshAtypeList has reloaded the grid, and setting 88 is re-read from
            // the server and cached.
            atypePage.OnDataUpdate += delegate(bool canUpdate)
            {
                if (canUpdate == true)
                {
                    this.Form.usercode.Value = atypePage.Form.GetControl<HiddenField>("code").Value;
                    RefreshAtypeList(typeId);
                    ClientCommonLibrary.Common.GlobalStaticParams.SetOneSysCon(88, this.Service.CheckSysCon(88) ? 1 : 0);
                }
            };
        }
        /// <summary>
        /// Selects the first grid row whose usercode equals the hidden usercode field. An empty
        /// field or no match leaves the selection as it is. For example, with the value "1002" and
        /// rows "1001", "1002", row index 1 is selected.
        /// </summary>
        private void DirectionIndex()
        {
            string usercode = this.Form.usercode.Value.ToString();
            if (usercode == "") return;
            IList list = this.Form.grid.DataSource;
            for (int i = 0; i < list.Count; i++)
            {
                if (usercode == ((IHashObject)list[i]).GetValue<string>("usercode"))
                {
                    this.Form.grid.SelectedRowIndex = i;
                    return;
                }
            }
        }
        /// <summary>
        /// Builds one entry per grid row, each holding the row's typeid and a 1-based id. For
        /// example, three rows give ids 1, 2 and 3 in display order.
        /// </summary>
        private IHashObjectList GetTypeIdList()
        {
            IHashObjectList list = new HashObjectList();
            for (int i = 0; i < this.Form.grid.RowCount; i++)
            {
                IHashObject dr = new HashObject();
                dr["id"] = i + 1;
                dr["typeid"] = ((IHashObject)this.Form.grid.DataSource[i])["typeid"];
                list.Add(dr);
            }
            return list;
        }
        /// <summary>
        /// Reloads the grid with the current pgMain tab as parId and leaves reselection and the
        /// path label to RefreshGrid.
        /// </summary>
        private void RefreshAtypeList(string atypeId)
        {
            XWGrid grid = this.Form.grid;
            if (grid == null) return;
            HashObject param = new HashObject();
            param["parId"] = this.Form.pgMain.Value;
            RefreshGrid(param);
        }
        private void RefreshGrid(IHashObject param)
        {
            // The reload is queued on the form's dispatcher rather than run inline. The inner
            // callback runs once the pager has the new rows, which is why DirectionIndex and the
            // path label wait for it.
            this.Form.Dispatcher.BeginInvoke(delegate()
            {
                this.Form.grid.Pager.Refresh(param, delegate()
                {
                    DirectionIndex();
                    this.Form.lblPath.Text = string.Format("科目路径：{0}", this.Form.grid.SelectedRowData == null ? string.Empty : this.Form.grid.SelectedRowData.GetValue<string>("atypepath"));
                });
            }
            );
        }

        #region 新增窗口的方法
        //新增
        internal void DoAdd(object sender, EventArgs e)
        {
            UIUtils.CheckError(!ClientCommonLibrary.Common.VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            XWGrid grid = this.Form.grid;
            IHashObject dataRow = grid.SelectedRowData;
            if (dataRow == null) return;
            string atypeid = dataRow == null ? "00000" : dataRow.GetValue<string>("typeid");
            string nextId = dataRow == null ? "00000" : dataRow.GetValue<string>("parid");
            string isborrow = dataRow.GetValue<string>("direction2");
            // For a same-level add, the selected row's typeid and parid are passed as typeId and
            // nextId. The user code comes from the server for that typeid, and the new account
            // takes the row's direction2.
            string userCode = dataRow == null ? string.Empty : this.Service.GetUserCode(dataRow.GetValue<string>("typeid"));
            ShowAtypeInfo("-1", dataRow, isborrow, atypeid, nextId, userCode, OperationMode.Add, AddMode.Same);

        }
        //新增下级
        internal void DoNewClass(object sender, EventArgs e)
        {
            //判断当前的科目的末级是否实质性的被删了，才能够新增下级
            UIUtils.CheckError(!ClientCommonLibrary.Common.VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            XWGrid grid = this.Form.grid;
            IHashObject dataRow = grid.SelectedRowData;
            if (dataRow == null) return;
            string atypeid = dataRow.GetValue<string>("typeid");
            // An account for which the service returns 1 here is sealed or deleted and cannot get
            // children.
            UIUtils.CheckError(this.Service.GetAtypeSealUpKeep(atypeid) == 1, "该科目已被封存或删除，不能再增加下级。");
            // CheckAtype hands back a list of message rows. Their errormsg texts are gathered and
            // given to BatchShowMessageBox together with the continuation below.
            this.Service.CheckAtype(atypeid, delegate(IList msgs)
            {
                List<string> list = new List<string>();
                foreach (IHashObject msg in msgs)
                {
                    list.Add(msg.GetValue<string>("errormsg"));
                }
                ClientCommonLibrary.Common.CommonFunc.BatchShowMessageBox(list, 0, delegate
                {
                    string isborrow = dataRow.GetValue<string>("direction2");
                    // For a child, the selected account becomes the parent: its own typeid is
                    // passed as typeId and its parid as nextId.
                    string parid = atypeid;
                    string nextId = dataRow == null ? "00000" : dataRow.GetValue<string>("parid");
                    string userCode = this.Service.GetUserCode(atypeid);
                    // Level 10 is the deepest allowed, so an account on it gets no children.
                    UIUtils.CheckError(this.Service.GetLeveal(atypeid) == 10, "会计科目已到最后一级，不能再分类。");

                    IHashObject annualClose = this.Service.CheckAtypeUsed(atypeid);//检验此科目是否被使用，科目被使用时要予以判断
                    if (annualClose.GetValue<bool>("AtypeUsed"))//此科目被使用
                    {
                        // If the account already has data, the user must confirm first, because
                        // the new children cannot be deleted afterwards; declining opens nothing.
                        string msg = string.Format("科目【{0}】已经有数据发生，新增下级后不能删除，是否继续？", annualClose.GetValue<string>("FullName"));
                        MessageBox.Confirm(msg, confimret =>
                        {
                            if (confimret)
                            {
                                ShowAtypeInfo("-1", dataRow, isborrow, parid, nextId, userCode, OperationMode.Add, AddMode.Next);
                            }
                        }
                        );
                    }
                    else//此科目未被使用
                    {
                        ShowAtypeInfo("-1", dataRow, isborrow, parid, nextId, userCode,OperationMode.Add, AddMode.Next);
                    }
                });
            }
          );
        }
        #endregion
        //修改
        internal void DoEdit(object sender, EventArgs e)
        {
            UIUtils.CheckError(!ClientCommonLibrary.Common.VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            IHashObject dataRow = this.Form.grid.SelectedRowData;
            if (dataRow == null) return;
            // Edit passes the row's own id and an empty nextId with AddMode.None, so the detail
            // page gets an empty cmode.
            ShowAtypeInfo(dataRow.GetValue<string>("id"),
                          dataRow,
                          dataRow.GetValue<string>("direction2"),
                          dataRow.GetValue<string>("typeid"),
                          "",
                          dataRow.GetValue<string>("usercode"),
                          OperationMode.Edit,
                          AddMode.None);
        }

        /// <summary>
        /// Deletion runs as a chain of callbacks: confirm, LocateAtype, DeleteAtype, then a grid
        /// reload. After the reload, the typeid returned by LocateAtype is turned into a user code,
        /// and the first row with that code is selected. The selection therefore lands on the
        /// account LocateAtype named, not on the deleted one.
        /// </summary>
        internal void DoDelete(object sender, EventArgs e)
        {
            UIUtils.CheckError(!ClientCommonLibrary.Common.VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            XWGrid grid = this.Form.grid;
            if (grid == null) return;

            IHashObject dataRow = grid.SelectedRowData;
            if (dataRow == null) return;

            // The trimmed name is reused in the success message after the deletion.
            string fullname = dataRow.GetValue<string>("fullname").Trim();
            string msg = string.Format("删除会计科目【{0}】后不能恢复，请确认删除。", fullname);
            MessageBox.Confirm(msg, isOk =>
            {
                if (isOk)
                {
                    string typeId = dataRow.GetValue<string>("typeid");
                    this.Service.LocateAtype(typeId, result =>
                    {
                        this.Service.DeleteAtype(typeId, delegate()
                        {
                            HashObject param = new HashObject();
                            param["parId"] = this.Form.pgMain.Value;
                            this.Form.grid.Pager.Refresh(param, delegate()
                            {
                                this.Service.GetUserCode(result, delegate(string usercode)
                                {
                                    for (int i = 0; i < this.Form.grid.RecordCount; i++)
                                    {
                                        if (usercode == this.Form.grid.FindRowData(i).GetValue<string>("usercode"))
                                        {
                                            this.Form.grid.SelectedRowIndex = i;
                                            break;
                                        }
                                    }
                                    IHashObject datarow = grid.SelectedRowData;
                                    this.Form.lblPath.Text = string.Format("科目路径：{0}", datarow == null ? string.Empty : datarow.GetValue<string>("atypepath"));


                                });
                            });
                            // The success message is shown as soon as the reload has been started,
                            // not after it ends; closing the message re-reads setting 88.
                            MessageBox.Show(string.Format("删除会计科目【{0}】成功。", fullname), delegate
                            {
                                ClientCommonLibrary.Common.GlobalStaticParams.SetOneSysCon(88, this.Service.CheckSysCon(88) ? 1 : 0);
                            });
                        });
                    });
                }
            });
        }
        internal void DoClose(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        /// <summary>
        /// Switching tabs in pgMain reloads the grid for that tab, with the form disabled while it
        /// loads, and only refreshes the path label. Unlike RefreshGrid, it does not reselect a row
        /// by user code.
        /// </summary>
        internal void DoPageSelected(object sender, EventArgs e)
        {
            XWGrid grid = this.Form.grid;
            if (grid == null) return;
            HashObject param = new HashObject();
            param["parId"] = this.Form.pgMain.Value;
            this.Form.Dispatcher.BeginInvoke(delegate()
            {
                grid.Pager.AutoDisableFormWhenLoading = true;
                grid.Pager.Refresh(param, delegate()
                {
                    IHashObject datarow = grid.SelectedRowData;
                    this.Form.lblPath.Text = string.Format("科目路径：{0}", datarow == null ? string.Empty : datarow.GetValue<string>("atypepath"));


                });
            });
        }
        /// <summary>
        /// Colours rows by priority. A row with children (sonnum &gt; 0) gets the category colour
        /// whatever its other fields hold. For other rows, sealed comes before assist, foreign
        /// currency or quantity unit, and the rest are plain. For example, a leaf that is sealed
        /// and has a qtyunit is shown in the sealed colour.
        /// </summary>
        internal void OnRowRender(object sender, DataGridRowRenderingEventArgs e)
        {
            IHashObject rowdata = (IHashObject)e.RowData;
            if (rowdata == null) return;
            if (rowdata.GetValue<int>("sonnum") > 0)
            {
                e.BackColor = Atype.CategoryColor();
            }
            else 
            {
                if (rowdata.GetValue<bool>("sealupkeep") == true)//是否已封存
                {
                    e.BackColor = Atype.PinkCololr();
                }
                else if (!string.IsNullOrEmpty(rowdata.GetValue<string>("assist").Trim())||!string.IsNullOrEmpty(rowdata.GetValue<string>("waibiname"))||!string.IsNullOrEmpty(rowdata.GetValue<string>("qtyunit").Trim()))
                {
                    e.BackColor = Atype.AssiantColor();
                }
                else
                {
                    e.BackColor = Atype.NormalColor();
                }
            }
           
        }
        internal void DoSelectionChange(object sender, EventArgs e)
        {
            XWGrid grid = sender as XWGrid;
            IHashObject datarow = grid.SelectedRowData;
            // With no selection the path label keeps its previous text.
            if (datarow == null) return;
            this.Form.lblPath.Text = string.Format("科目路径：{0}", datarow.GetValue<string>("atypepath"));
        }

        internal void DoRowDblClick(object sender, EventArgs e)
        {
            XWGrid grid = sender as XWGrid;
            IHashObject dataRow = grid.SelectedRowData;
            if (dataRow == null) return;
            // Double-click opens the same detail page as DoEdit, but in View mode.
            ShowAtypeInfo(dataRow.GetValue<string>("id"),
                          dataRow,
                          dataRow.GetValue<string>("direction2"),
                          dataRow.GetValue<string>("typeid"),
                          "",
                          dataRow.GetValue<string>("usercode"),
                          OperationMode.View,
                          AddMode.None);
        }

        internal void DoSearch(object sender, EventArgs e)
        {
            var searchPage = new AtypeSearchAction();
            searchPage.ExecuteModal();
            // When the search dialog's Ok fires, the trimmed text of its lblName control is passed
            // to SearchInGrid.
            searchPage.Form.Ok += (sender1, e1) =>
            {
                string Name = searchPage.Form.GetControl<TextEdit>("lblName").Text.ToString().Trim();
                this.SearchInGrid(Name);
            };
            
        }
        /// <summary>
        /// 在科目列表中查找科目
        /// </summary>
        /// <param name="Name">科目名称</param>
        private void SearchInGrid(string Name)
        {
            // Compares the whole trimmed fullname exactly and case-sensitively, selecting the
            // first hit. A partial name finds nothing and raises the not-found error; for example,
            // "Cash" does not select "Cash on hand".
            IList dataSource = this.Form.grid.DataSource;
            bool isFind = false;
            for (int i = 0; i < dataSource.Count; i++)
            {
                IHashObject rowdata = (IHashObject)dataSource[i];
                if (rowdata["fullname"].ToString().Trim() == Name)
                {
                    this.Form.grid.SelectedRowIndex = i;
                    isFind = true;
                    break;
                }
            }
            UIUtils.CheckError(isFind==false,"没有找到您要查找的会计科目。");
        }
        /// <summary>
        /// 设计会计科目：主要用于设置获取现金的会计科目
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoSetAtypeClick(object sender, EventArgs e)
        {
            var atypePage = new SetATypeAction();
            // The Closed handler is attached before ExecuteModal, so the grid reload and the path
            // label update follow whenever the setup page closes, whatever was done there.
            atypePage.Form.Closed += (se, sa) =>
            {
                var param = new HashObject();
                param["parId"] = Form.pgMain.Value;
                Form.Dispatcher.BeginInvoke(delegate()
                {
                    Form.grid.Pager.AutoDisableFormWhenLoading = true;
                    Form.grid.Pager.Refresh(param, delegate()
                    {
                        IHashObject datarow = this.Form.grid.SelectedRowData;
                        this.Form.lblPath.Text = string.Format("科目路径：{0}", this.Form.grid.SelectedRowData == null ? string.Empty : datarow.GetValue<string>("atypepath"));
                    });
                });
            };
            atypePage.ExecuteModal();
        }
        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for the account chart under account initialization.
            AppUtils.ExecHelp("账务初始化/会计科目", false);
        }

        #region IPrintReportInterceptor 成员
        /// <summary>
        /// Loads the master data first, then the detail data in the form the report engine in use
        /// expects (the Carpa report or the older one). Only then does it call DoReport; e is
        /// passed by ref so the helpers can replace it.
        /// </summary>
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            ClientCommonLibrary.Common.PrintCommon.LoadPrintMasterData(ref e);

            if (e.Sender.IsUsingCarpaReport)
            {
                ClientCommonLibrary.Common.PrintCommon.LoadCarpaPrintDetailData(ref e);
            }
            else
                ClientCommonLibrary.Common.PrintCommon.LoadOldPrintDetailData(ref e);

            e.DoReport();
        }

        /// <summary>
        /// Nothing needs to happen once the report is done.
        /// </summary>
        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {

        }
        #endregion
    }

    /// <summary>
    /// How a new account stands to the selected row: on its level (Same) or under it (Next); None when editing or viewing.
    /// </summary>
    public enum AddMode
    {
        None,
        Same,
        Next
    }

    /// <summary>
    /// Row colours of the account list: a category, a sealed account, an account with assist accounting,
    /// a foreign currency or a quantity unit, and a plain account. The first commit gives no values; these
    /// are the light tones the other lists use.
    /// </summary>
    internal static class Atype
    {
        public static string CategoryColor() { return "#F1F7F8"; }

        public static string PinkCololr() { return "#FFE4E1"; }

        public static string AssiantColor() { return "#FFFDD9"; }

        public static string NormalColor() { return "#FFFFFF"; }
    }
}
