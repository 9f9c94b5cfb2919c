/*
 * Drives a form that turns per-account exchange gain/loss amounts into one accounting voucher.
 * Initialize fills the grid from the service and auto-selects the eligible rows.
 * btnMakeVoucherClick validates the selection and date, reloads the grid, and keeps only rows
 * matching the user's earlier picks. It then writes a voucher header, two lines per selected row
 * through SaveList, and posts the voucher. After a successful post, SaveAdjustmentRecord stores an
 * XML summary of the carried-over rows. The curPeriod field is shared across these steps and is
 * re-read from the service before any voucher is built.
 */
using System;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Carpa.Common;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using CommonClient.Selector;
using System.Collections.Generic;
using ClientCommonLibrary;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    /// <summary>
    /// Form action for the gain/loss carry-over screen; the form and the service proxy types come
    /// from the generic base class.
    /// </summary>
    public class HDSY01Action : IndustryTradeClient.FAManage.Common.FAManageAction<HDSY01Form, IndustryTradeServer.FAManage.BusinessManage.Proxy.HDSY01ServiceProxy>
    {
        /// <summary>
        /// Current accounting period, first taken from ServerContext in Initialize and refreshed by
        /// btnMakeVoucherClick; SaveList writes it into every voucher line.
        /// </summary>
        int curPeriod;

        public HDSY01Action(HDSY01Form form)
            : base(form)
        {
        }

        public HDSY01Action()
        {
        }

        /// <summary>
        /// Builds the form from its GAML layout file instead of constructing controls in code.
        /// </summary>
        protected override HDSY01Form CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<HDSY01Form>("FAManage/BusinessManage/HDSY01.gaml");
        }

        /// <summary>
        /// Order matters: base.Initialize runs first so ServerContext, Form and Service are usable,
        /// and grid data is loaded before the Loaded handler that selects rows is attached.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // The cast assumes ServerContext holds an int under "curPeriod"; any other boxed type
            // fails the unboxing cast.
            curPeriod = (int)this.ServerContext["curPeriod"];
            this.Form.dedtDate.Value = DateTime.Parse(GlobalStaticParams.CurrLogOnDate);
            this.Form.dedtDate.DefaultValue = GlobalStaticParams.CurrLogOnDate;
            // Loads rows without selecting any; selection happens in FormLoaded once the form has
            // loaded.
            this.Form.grid.Refresh(Service.LoadGridData());
            this.Form.Loaded += this.FormLoaded;
            this.Form.grid.AllowSort = true;
            this.Form.grid.AllowRefreshGrid = true;

        }

        /// <summary>
        /// Clears every selection, then re-selects the rows that qualify, so the screen opens with
        /// only eligible rows ticked.
        /// </summary>
        internal void FormLoaded(object sender, EventArgs e)
        {
            btnSelectAllNoClick(null, null);
            btnSelectAllYesClick(null, null);            
        }

        /// <summary>
        /// Selects only rows that have both a gain/loss total and a target account. Rows already
        /// selected stay selected, so callers clear first to get an exact set.
        /// </summary>
        internal void btnSelectAllYesClick(object sender, EventArgs e)
        {
            if (this.Form.grid.DataSource.Count > 0)
            {
                IHashObject row;
                for (int i = 0; i < this.Form.grid.DataSource.Count; i++)
                {
                    row = this.Form.grid.DataSource[i] as HashObject;                    
                    // 0.005 is half a cent, so an amount that would round to 0.00 is skipped; for
                    // example sytotal -0.004 is left unselected, while 0.006 is selected.
                    if (row.GetValue<string>("sytotal") != string.Empty && row.GetValue<string>("hdatypeid") != string.Empty && Math.Abs(row.GetValue<double>("sytotal")) > 0.005)
                    {
                        this.Form.grid.SetRowSelected(i, true);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the selection on every grid row; on an empty grid it does nothing.
        /// </summary>
        internal void btnSelectAllNoClick(object sender, EventArgs e)
        {
            if (this.Form.grid.DataSource.Count > 0)
            {
                for (int i = 0; i < this.Form.grid.DataSource.Count; i++)
                {
                    this.Form.grid.SetRowSelected(i, false);
                    
                }
            }
        }

        /// <summary>
        /// Everything runs inside the confirm callback, so nothing is checked or written unless the
        /// user presses OK.
        /// </summary>
        internal void btnMakeVoucherClick(object sender, EventArgs e)
        {
            IHashObject row,objInsertdlyndxcw = new HashObject() ,objCreateDlytwo = new HashObject();
            int lBakVchcode, lRec;
            ArrayList strSelectCodes = new ArrayList();
            string strSaveCode, strCurCode;
            bool canDo;

            //指符合条件的科目为选中状态
            MessageCommonBox.ConfirmOKCancel("确定要进行汇兑损益吗？", (isOk) =>
            { 
            if (!isOk) return;
                                    
            // The checks below run in sequence: a date is required, initial closing must be done,
            // and no unbooked vouchers may exist.
            UIUtils.CheckError(string.IsNullOrEmpty(this.Form.dedtDate.Text), "日期不能为空。");

            //期初结账检测
            UIUtils.CheckError(Service.GetIsInit(), "系统未期初结账，不能生成凭证。");
            UIUtils.CheckError(Service.CheckVoucherNotBook(), "有未记账凭证不能做汇兑损益。");
            
            // The period is re-read from the service here, so a period change since the form
            // opened is taken into account.
            curPeriod = Service.CurrPeriod();
            canDo = false;
            // Stops at the first selected row; canDo only records whether any row is selected.
            for (int i = 0; i < this.Form.grid.DataSource.Count; i++)
            {
                row = this.Form.grid.DataSource[i] as HashObject;
                if (row.GetValue<bool>("select"))
                {
                    canDo = true;
                    break;
                }
            }
            UIUtils.CheckError(!canDo, "您没有选择任何需要做汇兑损益的科目。");

            //第一次循环，为已选科目均添加to字的节点
            for (int i = 0; i < this.Form.grid.DataSource.Count; i++)
            {
                row = this.Form.grid.DataSource[i] as HashObject;
                if (row.GetValue<bool>("select"))
                {
                    // Each pick is stored as a key joining account code, currency name and the
                    // four auxiliary ids with "->", so the reload below can match rows without
                    // relying on their position.
                    strSelectCodes.Add(row.GetValue<string>("usercode") + "->" + row.GetValue<string>("wbname") + "->" + row.GetValue<string>("btypeid") + "->" + row.GetValue<string>("mtypeid") + "->" + row.GetValue<string>("dtypeid") + "->" + row.GetValue<string>("etypeid"));
                }
            }
            // The reload replaces the user's selection with the automatic one. The loop after it
            // narrows that selection back down to the saved picks, computed against fresh amounts.
            this.Form.grid.Refresh(Service.LoadGridData());
            btnSelectAllNoClick(null, null);
            btnSelectAllYesClick(null, null);
            //第二次循环，将上级未to字的科目不选中
            for (int i = 0; i < this.Form.grid.DataSource.Count; i++)
            {
                row = this.Form.grid.DataSource[i] as HashObject;
                if (row.GetValue<bool>("select"))
                {
                    strCurCode = row.GetValue<string>("usercode") + "->" + row.GetValue<string>("wbname") + "->" + row.GetValue<string>("btypeid") + "->" + row.GetValue<string>("mtypeid") + "->" + row.GetValue<string>("dtypeid") + "->" + row.GetValue<string>("etypeid");
                    canDo = false;
                    // A row stays selected only if some saved key is a prefix of its own key. An
                    // identical key, or a longer key that begins with a saved one, matches.
                    // Otherwise the row is deselected.
                    for (int j = 0; j < strSelectCodes.Count; j++)
                    {
                        strSaveCode = strSelectCodes[j].ToString();
                        // The length test comes first so Substring never reads past the end of
                        // strCurCode.
                        if (strSaveCode.Length <= strCurCode.Length && strCurCode.Substring(0, strSaveCode.Length) == strSaveCode)
                        {
                            canDo = true;
                            break;
                        }
                    }
                    if (!canDo)
                    {
                        this.Form.grid.SetRowSelected(i, false);
                    }
                }
            }

            // The narrowing may have deselected everything, so the "nothing selected" check is
            // repeated on the reloaded grid.
            canDo = false;
            for (int i = 0; i < this.Form.grid.DataSource.Count; i++)
            {
                row = this.Form.grid.DataSource[i] as HashObject;
                if (row.GetValue<bool>("select"))
                {
                    canDo = true;
                    break;
                }
            }
            UIUtils.CheckError(!canDo, "您没有选择任何需要做汇兑损益的科目。");

            for (int i = 0; i < this.Form.grid.DataSource.Count; i++)
            {
                row = this.Form.grid.DataSource[i] as HashObject;
                if (row.GetValue<bool>("select"))
                {
                    if (row.GetValue<string>("sytotal") != string.Empty)
                    {
                        // Any selected amount above 9,999,999,999.99 in absolute value stops the
                        // run before anything is written.
                        UIUtils.CheckError(Math.Abs(row.GetValue<double>("sytotal")) > 9999999999.99, "汇兑损益金额太大，不能做汇兑损益。");
                    }
                }
            }

            canDo = false;
                        
            // At least one selected row must carry a non-empty gain/loss total, or no voucher is
            // made.
            for (int i = 0; i < this.Form.grid.DataSource.Count; i++)
            {
                row = this.Form.grid.DataSource[i] as HashObject;
                if (row.GetValue<bool>("select"))
                {
                    if (row.GetValue<string>("sytotal") != string.Empty)
                    {
                        canDo = true;
                        break;
                    }
                }
            }
            UIUtils.CheckError(!canDo, "在选择需要做汇兑损益的科目中没有汇兑损益发生，不能做汇兑损益凭证。");

            //当前日期是否存在于当前账套中 
            UIUtils.CheckError(!CheckDateInCurYear(DateUtils.DateToStr(Form.dedtDate.Date)), "汇兑损益日期不在当前账套所设置会计期间内。");

            //检查日期是否属于当前期间
            UIUtils.CheckError(!(Service.DateToPeriod(this.Form.dedtDate.Date.Value.ToString("yyyy-MM-dd")) == curPeriod), "汇兑损益日期必须在当前会计期间。");

            
            //开始事务   begin
            objInsertdlyndxcw.Add("Date", Form.dedtDate.Date.Value.ToString("yyyy-MM-dd"));
            // The header values are passed to P_CW_insertdlyndxcw as literals; the voucher type
            // given here must equal the vchtype each SaveList line sends.
            objInsertdlyndxcw.Add("modeno", 5);
            objInsertdlyndxcw.Add("OriginVchcode", 0);
            objInsertdlyndxcw.Add("VchType", 125);
            objInsertdlyndxcw.Add("Summary", "汇兑损益结转");
            objInsertdlyndxcw.Add("counttype", 1);
            objInsertdlyndxcw.Add("VoucherNO", 0);
            objInsertdlyndxcw.Add("redword", "F");
            objInsertdlyndxcw.Add("redold", "F");
            objInsertdlyndxcw.Add("Period", curPeriod);
            objInsertdlyndxcw.Add("checke", "");
            objInsertdlyndxcw.Add("accounte", "");
            objInsertdlyndxcw.Add("inputno", GlobalStaticParams.CurrOperatorName);
            objInsertdlyndxcw.Add("draft", 3);
            objInsertdlyndxcw.Add("attach", 0);
            objInsertdlyndxcw.Add("szTemp1", "");
            objInsertdlyndxcw.Add("szTemp2", "");
            // A negative return is a failure; otherwise the value is the voucher code that every
            // line and the final posting call refer to.
            lBakVchcode = Service.P_CW_insertdlyndxcw(objInsertdlyndxcw);

            UIUtils.CheckError(lBakVchcode < 0, "过账失败，请稍候重试。");
           
            
            //保存凭证
            for (int i = 0; i < this.Form.grid.DataSource.Count; i++)
            {
                row = this.Form.grid.DataSource[i] as HashObject;
                // Rows with a zero total are skipped, even if they are selected, so they get no
                // voucher lines.
                if (row.GetValue<bool>("select") && row.GetValue<double>("sytotal", 0) != 0)
                {
                    // Each row yields a balanced pair: type 1 posts to the row's own account and
                    // type 2 posts the opposite side to the target account. A failed line leaves
                    // the handler before posting.
                    if (!SaveList(row, lBakVchcode, 1, i)) return; //专户放损益
                    if (!SaveList(row, lBakVchcode, 2, i)) return; //损益放专户
                }                
            }

            //汇兑损益轧帐  //请求事务提交或是回滚
            objCreateDlytwo.Add("nVchcode", lBakVchcode);
            // Posting the voucher is the last service step; its returnValue decides whether the
            // run succeeded and whether the adjustment record is saved.
            objCreateDlytwo.Add("nModeNo", 5);
            objCreateDlytwo.Add("nOriginVchcode", 0);
            objCreateDlytwo.Add("errormessage", "");
            IHashObject objReturn  = Service.P_CW_CreateDlytwo(objCreateDlytwo);   
            
            // A negative returnValue shows the service's ErrorMessage, and no adjustment record is
            // saved.
            lRec = objReturn.GetValue<int>("returnValue");
            if (lRec < 0)
                MessageBox.Show(objReturn.GetValue<string>("ErrorMessage"));
            else
            {
                //保存结转记录
                SaveAdjustmentRecord(curPeriod);

                // The voucher is opened only after the user closes the success message, because it
                // runs in that message's callback.
                MessageBox.Show("汇兑损益成功。", ()=> {
                    CommonFunc.LoadVoucher(lBakVchcode, false, false, true);            
                });
            }
            });
        }

        /// <summary>
        /// Builds an XML document with one Record element per selected, non-zero row and sends it
        /// to the service together with the period. It reads rows through CMGetRowData and
        /// RecordCount rather than through DataSource.
        /// </summary>
        private void SaveAdjustmentRecord(int APeriod)
        {
            var recordListBuild = new System.Text.StringBuilder();
            recordListBuild.Append("<Root>");
            for (var i = 0; i < this.Form.grid.RecordCount;i++ )
            {   
                var row = this.Form.grid.CMGetRowData(i);
                // Rows with no data or an empty atypeid are left out of the record.
                if (row == null) continue;
                if (string.IsNullOrEmpty(row.GetValue<string>("atypeid", ""))) continue;
                //方向 -1反向 1正向
                var direct = (row.GetValue<string>("direction", "").ToLower().Equals("d") ? 1 : -1);
                // Uses the same filter as the voucher-line loop, so the record covers the same
                // rows that got voucher lines.
                if (row.GetValue<bool>("select", false) && row.GetValue<double>("sytotal", 0.0) != 0.0)
                {
                    recordListBuild.Append("<Record ");
                    // Each attribute is formatted through ReplaceSpecialChar with a trailing
                    // space, which separates the attributes inside the element.
                    recordListBuild.Append(CommonFunc.ReplaceSpecialChar("AtypeId=\"{0}\"{1}", row.GetValue<string>("atypeid", ""), " "));
                    recordListBuild.Append(CommonFunc.ReplaceSpecialChar("ForeignId=\"{0}\"{1}", row.GetValue<int>("foreignid"), " "));
                    recordListBuild.Append(CommonFunc.ReplaceSpecialChar("ForeignTotal=\"{0}\"{1}", Func.ToTotal(direct * (row.GetValue<double>("wbttl"))), " "));
                    // The rate is rounded with ToBillPrice to 6 places and always printed with six
                    // decimals.
                    recordListBuild.Append(CommonFunc.ReplaceSpecialChar("ForeignRate=\"{0}\"{1}", Func.ToBillPrice(row.GetValue<double>("jzrate"), 6).ToString("0.000000"), " "));
                    recordListBuild.Append(CommonFunc.ReplaceSpecialChar("BeforeTotal=\"{0}\"{1}", Func.ToTotal(direct * (row.GetValue<double>("bbttl"))), " "));
                    recordListBuild.Append(CommonFunc.ReplaceSpecialChar("AfterTotal=\"{0}\"{1}", Func.ToTotal(direct * (row.GetValue<double>("total"))), " "));
                    recordListBuild.Append("/>");
                }
            }
            recordListBuild.Append("</Root>");
            // The period passed in is the one btnMakeVoucherClick read from the service.
            Service.SaveAdjustmentRecord(recordListBuild.ToString(), APeriod);
        }

        /// <summary>
        /// Inserts one voucher line for a row and returns false if the insert returns a negative
        /// value. nType 1 builds the row-account side and any other value builds the target-account
        /// side.
        /// </summary>
        bool SaveList(IHashObject row, int vchcode,int nType,int rowIndex)
        {
            IHashObject obj = new HashObject();
            int returnvalue =0; double total, debitTotal, lendTotal, rate;
            string strTypeId="", strComment, strBTypeId = "", strMTypeId = "", strDtypeid = "", strEtypeid = "";
            rate =1 ;
            // The stored gain/loss is negated first, so for sytotal 12.34 total starts at -12.34.
            total = Func.ToTotal(-row.GetValue<double>("sytotal"));

            // Row-account side: it takes the row's account, currency id, rounded rate and all four
            // auxiliary ids.
            if (nType == 1)
            {   //专户放损益
                strTypeId = row.GetValue<string>("atypeid");
                returnvalue = row.GetValue<int>("foreignid");
                rate = Func.ToBillPrice(row.GetValue<double>("jzrate"), 6);
                strBTypeId = row.GetValue<string>("btypeid");
                strMTypeId = row.GetValue<string>("mtypeid");
                strDtypeid= row.GetValue<string>("dtypeid");
                strEtypeid=row.GetValue<string>("etypeid");

                // With total -12.34 this branch gives debitTotal 12.34 and lendTotal 0, and the
                // sign flip below makes total 12.34.
                if (total > 0)
                {
                    debitTotal = 0;
                    lendTotal = total;
                }
                else
                {
                    debitTotal = -total;
                    lendTotal = 0;
                }           
                // The flip makes the signed total agree with the debit/credit split chosen just
                // above.
                total = -total;
            }
            else
            {   //损益放专户
                // Target-account side: it takes the hd account, currency id and rate. Auxiliary
                // ids are copied only where that account requires them.
                strTypeId = row.GetValue<string>("hdatypeid");
                returnvalue = row.GetValue<int>("hdforeignid");
                rate = row.GetValue<double>("hdforeignrate");

                // The account's check flags decide which auxiliary ids are copied. If the service
                // returns null, all of them stay empty.
                IHashObject objResult = Service.GetAtypeAssistant(strTypeId);
                if (objResult!=null)
                {
                    // Both the customer flag and the btype flag fill the same btypeid field, and
                    // each needs the flag set on the account and on the row.
                    if (objResult.GetValue<int>("checkbtype") == 1 && row.GetValue<int>("checkbtype", 0) == 1)
                        strBTypeId = row.GetValue<string>("btypeid");
                    if (objResult.GetValue<int>("checkclient") == 1 && row.GetValue<int>("checkclient", 0) == 1)
                        strBTypeId = row.GetValue<string>("btypeid");
                    if (objResult.GetValue<int>("checkdep") == 1)
                        strDtypeid=row.GetValue<string>("dtypeid");
                    if (objResult.GetValue<int>("checketype") == 1)
                        strEtypeid=row.GetValue<string>("etypeid");
                    if (objResult.GetValue<int>("checkmtype") == 1)
                        strMTypeId = row.GetValue<string>("mtypeid");
                }

                // This is the mirror of branch 1. With total -12.34 it gives lendTotal 12.34 and
                // total stays -12.34, so the two lines of a row balance.
                if (total > 0)
                {
                    debitTotal = total;
                    lendTotal = 0;
                }
                else
                {
                    debitTotal = 0;
                    lendTotal = -total;
                }                
            }
            // The comment gets the row's full name appended after a fixed prefix.
            strComment = "汇兑损益结转->" + row.GetValue<string>("fullname");
            obj.Add("vchcode", vchcode);
            obj.Add("date",  Form.dedtDate.Date.Value.ToString("yyyy-MM-dd"));
            obj.Add("period",  curPeriod);
            obj.Add("atypeid", strTypeId);
            obj.Add("btypeid", strBTypeId);
            obj.Add("etypeid", strEtypeid);
            // The dtypeid value is stored under the "projectid" key.
            obj.Add("projectid", strDtypeid);
            obj.Add("debittotal", debitTotal);
            obj.Add("lendtotal", lendTotal);
            obj.Add("total", total);
            obj.Add("qty", 0);
            obj.Add("comment", strComment);
            obj.Add("usedtype", 3);
            obj.Add("vchtype", 125);
            obj.Add("redword", "F");
            obj.Add("readonly", "F");
            obj.Add("memo", "");

            obj.Add("MTypeid", strMTypeId);
            obj.Add("Jtypeid", "");
            obj.Add("JBillNo", "");
            obj.Add("JDate", "");
            obj.Add("CustomItem1", "");
            obj.Add("CustomItem2", "");
            obj.Add("CustomItem3", "");
            obj.Add("CustomItem4", "");
            obj.Add("CustomItem5", "");
            obj.Add("CustomItem6", "");
            obj.Add("CustomItem7", "");
            obj.Add("CustomItem8", "");
            obj.Add("CustomItem9", "");
            obj.Add("CustomItem10", "");
            obj.Add("CustomItem11", 0);
            obj.Add("CustomItem12", 0);
            obj.Add("CustomItem13", 0);
            obj.Add("CustomItem14", 0);
            obj.Add("CustomItem15", "");
            obj.Add("CustomItem16", "");
            obj.Add("DebitForeignTotal", 0);
            obj.Add("LendForeignTotal", 0);
            // Foreign debit and credit are always 0; only the rate and the currency id carry
            // foreign-currency data.
            obj.Add("RateForeign", rate);
            obj.Add("foreignid", returnvalue);
            
            // returnvalue is reused here: before this call it held the currency id, and now it
            // holds the insert result.
            returnvalue = Service.P_CW_insertbakdlycw(obj);
           
            UIUtils.CheckError((returnvalue < 0), "过账失败，请稍候重试。");
            // The false result lets btnMakeVoucherClick return before posting if CheckError does
            // not end the flow itself.
            return returnvalue<0 ? false : true ;      
        }
      
        /// <summary>
        /// Opens the help topic for this screen.
        /// </summary>
        internal void btnHelpClick(object sender, EventArgs e)
        {            
            AppUtils.ExecHelp("账务处理/汇兑损益", false);
        }

        internal void btnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }
        

        /// <summary>
        /// Left empty; a date change triggers no work.
        /// </summary>
        internal void dedtDateChange(object sender, EventArgs e)
        {
        }

        //双击 汇兑损益科目 进行选择
        internal void OnRowDoubleClick(object sender, EventArgs e)
        {
            // Only a double-click on the target-account name column opens the account selector.
            if (this.Form.grid.FocusedColumn.DataField != "hdatypename")
                return;
            HashObject rowselected,rowindex;
            // Reads the row at SelectedRowIndex, which may differ from the row holding
            // FocusedColumn.
            rowselected = this.Form.grid.DataSource[this.Form.grid.SelectedRowIndex] as HashObject;

            // Rows without a target-account name are ignored.
            if (rowselected.GetValue<string>("hdatypename") == "")
                return;

            // Selector options: adding types is allowed, every level is offered, and the row's
            // current target account is passed as atypeid.
            HashObject otherParam = new HashObject();
            otherParam["AddType"] = true;
            List<BaseSelectOption> selectOption = new List<BaseSelectOption>();
            selectOption.Add(BaseSelectOption.EACH_ALL);
            otherParam["SelectOption"] = selectOption;
            otherParam["atypeid"] = rowselected.GetValue<string>("hdatypeid");
            // The grid is changed only inside the callback, after the user picks an account.
            SelectorIntf.SelectAtype(null, otherParam, (records) =>
            {
                // Cancelling, or choosing nothing, leaves everything unchanged.
                if (records.Count == 0)
                    return;

                // Only the first chosen record is used. The new account is saved per currency id,
                // and if the save fails the grid is not touched.
                Atype vResult = records[0] as Atype;
                    //保存科目的选择
                    if (!Service.UpdateWaibiAtype(vResult.TypeId, rowselected.GetValue<int>("foreignid")))
                        return;
                   
                    //刷新数据列表
                    for (int i = 0; i < this.Form.grid.DataSource.Count; i++)
                    {
                        // All rows with the same foreignid get the new account, because the saved
                        // setting applies per currency and not per row.
                        rowindex = this.Form.grid.DataSource[i] as HashObject;
                        if (rowselected.GetValue<int>("foreignid") == rowindex.GetValue<int>("foreignid"))
                        {
                            (this.Form.grid.DataSource[i] as HashObject)["hdatypeid"] = vResult.TypeId;
                            (this.Form.grid.DataSource[i] as HashObject)["hdatypename"] = vResult.FullName;
                            (this.Form.grid.DataSource[i] as HashObject)["hdusercode"] = vResult.UserCode;
                        }
                    }
                    // Redraws the grid from its existing DataSource without calling the service
                    // again.
                    this.Form.grid.Refresh(this.Form.grid.DataSource);   
            });
        }

        /// <summary>
        /// 结转科目为空或损益金额不足1分的行不能被选中
        /// </summary>
        internal void DoSelectOnChange(object sender, ColumnChangeEventArgs e)
        {   
            // Runs only when the current row has just become selected. It undoes the selection and
            // shows a message when the target account is empty or the amount is below half a cent.
            if (!this.Form.grid.SelectedRowSelected)
                return;
            IHashObject row =this.Form.grid.SelectedRowData;
            if (string.IsNullOrEmpty(row.GetValue<string>("hdatypeid", string.Empty)))
            {
                MessageBox.Show("结转科目为空不能选择。");
                this.Form.grid.SelectedRowSelected = false;
            }
            else if (Math.Abs(row.GetValue<double>("sytotal")) < 0.005)
            {
                MessageBox.Show("汇兑损益金额不足1分不能选择。");
                this.Form.grid.SelectedRowSelected = false;
            }
        }

        /// <summary>
        /// The date is within range if it falls between StartDate and EndDate, both ends included.
        /// Dates are compared as DateTime values converted by AppUtils.ToDateTime.
        /// </summary>
        private bool CheckDateInCurYear(string date)
        {
            IHashObject hsoResult = Service.AccountDateEnds();
            // A date before StartDate or after EndDate returns false; a date equal to either end
            // passes.
            if (AppUtils.ToDateTime(date) < AppUtils.ToDateTime(hsoResult.GetValue<string>("StartDate")))
                return false;
            else if (AppUtils.ToDateTime(date) > AppUtils.ToDateTime(hsoResult.GetValue<string>("EndDate")))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Reloads the grid and then applies the same clear-then-auto-select sequence as
        /// FormLoaded, so any manual selection is lost.
        /// </summary>
        internal void DobtnRefreshClick(object sender, EventArgs e)
        {
            this.Form.grid.Refresh(Service.LoadGridData());
            btnSelectAllNoClick(null,null);
            btnSelectAllYesClick(null,null);
        }
    }
}
