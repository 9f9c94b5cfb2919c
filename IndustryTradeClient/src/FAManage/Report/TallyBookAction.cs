/*
 * Builds the client side of a voucher-by-voucher ledger report: it loads the form layout, labels
 * the query period, picks grid columns by system option 88, and reloads rows through
 * Service.LoadTallyBook with PageParams. Before each bind, DoBeforeDataBind walks the rows in runs
 * of equal vchcode. Startcheck tests each run against the filter keys in PageParams and queues
 * rejected row indexes in noShowRow. DoAddData formats each kept run and adds to a running
 * debit/credit total. DoDelete then removes the queued rows, and one or two total rows are
 * appended. The query and summary dialogs write their choices back into PageParams before the grid
 * reloads.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Common.Proxy;
using IndustryTradeServer.FAManage.Report.Proxy;

namespace IndustryTradeClient.FAManage.Report
{
    public class TallyBookAction : FAManageAction<TallyBookForm, TallyBookServiceProxy>
    {
        /// <summary>
        /// Names of columns whose negative values OnCellRenderingAccount paints red; Initialize
        /// empties it and only listed columns are coloured.
        /// </summary>
        List<string> RedWordCol = new List<string>();
        public TallyBookAction(TallyBookForm form)
            : base(form)
        {

        }

        public TallyBookAction()
        {

        }

        protected override TallyBookForm CreateForm()
        {
            return GamlReader.LoadForm<TallyBookForm>(@"FAManage/Report/TallyBook.gaml");
        }

        public override void Initialize()
        {

            base.Initialize();

            // Seeds the summary flag string with thirty '1' characters; DoBtnQuery passes it to
            // the condition dialog and DoBtnSummart passes it to the summary dialog.
            PageParams["is_SummFlat"] = new string('1', 30);

            // Legend colours match the two row colours chosen in OnRowRendering.
            Form.unaccount.BackColor = "CFFAD8";

            Form.accounted.BackColor = "#F1F7F8";
            DateType = PageParams.GetValue<int>("DateType");
            // DateType 2 means a period range held as strings, where the dot is inserted after the
            // fourth character, so "YYYYMM" shows as "YYYY.MM"; any other value uses the
            // beginDate/endDate DateTime pair.
            if (DateType == 2)
            {
                Form.lblCondition.Text = string.Format("期间：{0}--{1}", PageParams.GetValue<string>("BeginPeriod").Insert(4, "."), PageParams.GetValue<string>("EndPeriod").Insert(4, "."));
            }
            else
            {
                Form.lblCondition.Text = string.Format("期间：{0}--{1}", PageParams.GetValue<DateTime>("beginDate").ToString("yyyy.MM.dd"), PageParams.GetValue<DateTime>("endDate").ToString("yyyy.MM.dd"));
            }
            RedWordCol.Clear();
            // The initial sort flag comes from the server context; later handlers take it from the
            // chkSortVoucherType checkbox instead.
            if (AppUtils.ToBoolean(ServerContext["SortVoucherType"]))
                PageParams["SortVoucherType"] = 1;
            else
                PageParams["SortVoucherType"] = 0;
            // The grid's own refresh menu reloads with the current PageParams, the same as
            // DoBtnRefreshClick.
            Form.grid.RefreshMenuClick += new EventHandler(DoBtnRefreshClick);


            SetForeignColumShow();

        }

        /// <summary>
        /// 根据系统参数作显示设置
        /// </summary>
        public void SetForeignColumShow()
        {


            // Option 88 on shows the currency-name, separate debit/credit and rate columns and
            // hides the direction, end quantity and end total columns; off does the reverse.
            // endoutmoney is hidden in both branches.
            if (GlobalStaticParams.CheckSysCon(88))
            {
                Form.grid.FindColumn("checkwaibiname").IsVisible = true;
                Form.grid.FindColumn("endoutmoney").IsVisible = false;
                Form.grid.FindColumn("endtotal").IsVisible = false;

                Form.grid.FindColumn("wdebittotal").IsVisible = true;
                Form.grid.FindColumn("debittotal").IsVisible = true;
                Form.grid.FindColumn("wlendtotal").IsVisible = true;
                Form.grid.FindColumn("lendtotal").IsVisible = true;
                Form.grid.FindColumn("direction").IsVisible = false;
                Form.grid.FindColumn("endqty").IsVisible = false;
                Form.grid.FindColumn("wrate").IsVisible = true;

            }
            else
            {
                Form.grid.FindColumn("checkwaibiname").IsVisible = false;
                Form.grid.FindColumn("endoutmoney").IsVisible = false;
                Form.grid.FindColumn("endtotal").IsVisible = true;

                Form.grid.FindColumn("wdebittotal").IsVisible = false;
                Form.grid.FindColumn("debittotal").IsVisible = false;
                Form.grid.FindColumn("wlendtotal").IsVisible = false;
                Form.grid.FindColumn("lendtotal").IsVisible = false;
                Form.grid.FindColumn("direction").IsVisible = true;
                Form.grid.FindColumn("endqty").IsVisible = true;
                Form.grid.FindColumn("wrate").IsVisible = false;


            }

        }

        #region 打印支持

        /// <summary>
        /// Adds the begin and end dates, and the year the service derives from them, as master
        /// fields for printing; the base fields are loaded first.
        /// </summary>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            AddMasterField("开始日期", DateUtils.DateToStr(PageParams.GetValue<DateTime>("beginDate")), ref e);
            AddMasterField("结束日期", DateUtils.DateToStr(PageParams.GetValue<DateTime>("endDate")), ref e);
            AddMasterField("查询条件所在年份", Service.GetDatesYear(DateUtils.DateToStr(PageParams.GetValue<DateTime>("beginDate")), DateUtils.DateToStr(PageParams.GetValue<DateTime>("endDate"))), ref e);

        }

        #endregion

        #region 事件处理

        /// <summary>
        /// Opens the voucher condition dialog seeded with the current summary flag string.
        /// </summary>
        internal void DoBtnQuery(object sender, EventArgs e)
        {
            IHashObject paramHash = new HashObject();
            VoucherCondAction voucher = new VoucherCondAction();
            voucher.Form.PageParams["is_SummFlat"] = PageParams["is_SummFlat"];
            voucher.Form.ShowModal();
            // On OK, every key in the dialog's PageParams overwrites the same key here, so filters
            // not set by the dialog keep their old values. The caption, period label and sort flag
            // are then refreshed before the reload.
            voucher.Form.Ok += (senderin, ein) =>
            {
                foreach (string key in voucher.Form.PageParams.Keys)
                {
                    this.PageParams[key] = voucher.Form.PageParams[key];
                }
                Form.grid.SetBandColumCation("caption", string.Format("{0}年", GlobalStaticParams.CurrentYear));
                DateType = PageParams.GetValue<int>("DateType");
                if (DateType == 2)
                {
                    Form.lblCondition.Text = string.Format("期间：{0}--{1}", PageParams.GetValue<string>("BeginPeriod").Insert(4, "."), PageParams.GetValue<string>("EndPeriod").Insert(4, "."));
                }
                else
                {
                    Form.lblCondition.Text = string.Format("期间：{0}--{1}", PageParams.GetValue<DateTime>("beginDate").ToString("yyyy.MM.dd"), PageParams.GetValue<DateTime>("endDate").ToString("yyyy.MM.dd"));
                }
                if (Form.chkSortVoucherType.IsChecked)
                    PageParams["SortVoucherType"] = 1;
                else
                    PageParams["SortVoucherType"] = 0;
                Form.grid.Refresh(Service.LoadTallyBook(PageParams));
            };
        }

        /// <summary>
        /// Opens the help topic for this report.
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("账务报表/账簿查询", false);
        }

        /// <summary>
        /// Goes through the view-voucher button so its enabled-state guard in DobtnViewVoucherClick
        /// also covers double clicks.
        /// </summary>
        internal void DoRowDblClick(object sender, EventArgs e)
        {
            Form.btnViewVoucher.DoClick();
        }

        /// <summary>
        /// 前台数据处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoBeforeDataBind(object sender, EventArgs e)
        {
            //如果没有数据，则加入一行
            if (Form.grid.DataSource.Count == 0)
            {
                // With no rows, a placeholder total row (or a debit/credit pair when option 88 is
                // off) is added so the grid still shows zero totals.
                if (GlobalStaticParams.CheckSysCon(88))//开启外币处理，只显示一行
                {
                    HashObject hs = new HashObject();
                    hs["comment2"] = "合计";
                    hs["endtotal"] = 0;
                    Form.grid.DataSource.Add(hs);

                }
                else //合计行
                {
                    HashObject hs = new HashObject();
                    hs["comment2"] = "合计";
                    hs["direction"] = "借";
                    hs["endtotal"] = 0;
                    Form.grid.DataSource.Add(hs);

                    HashObject hs2 = new HashObject();
                    hs2["comment2"] = "";
                    hs2["direction"] = "贷";
                    hs2["endtotal"] = 0;
                    Form.grid.DataSource.Add(hs2);
                }
            }
            else
            {
                // Indexes from the previous bind must be dropped, or DoDelete would remove rows by
                // stale positions.
                noShowRow.Clear();

                //记录借贷方的合计
                IHashObject hs = new HashObject();
                hs["dQty"] = 0;
                hs["dTotal"] = 0;
                hs["dWaibi"] = 0;
                hs["lQty"] = 0;
                hs["lTotal"] = 0;
                hs["lWaibi"] = 0;
                hs["RealdebitTotal"] = 0;
                hs["ReallendTotal"] = 0;


                // Rows are grouped by consecutive equal vchcode. A vchcode that reappears after
                // another one starts a new run. For example, codes 5,5,8,8,8 form runs 0–1 and
                // 2–4.
                int vch = (Form.grid.DataSource[0] as HashObject).GetValue<int>("vchcode");
                int li_ERow = 0;
                int li_SRow = 0;
                for (int I = 0; I < Form.grid.DataSource.Count; I++)
                {
                    HashObject hsData = Form.grid.DataSource[I] as HashObject;
                    // A change of code closes the run that ended on the previous row; the row
                    // where the change happens becomes the start of the next run.
                    if (vch != hsData.GetValue<int>("vchcode"))
                    {
                        li_ERow = I - 1;
                        // Startcheck queues rejected runs in noShowRow; only accepted runs are
                        // formatted and counted in the totals.
                        bool bl = Startcheck(li_SRow, li_ERow);
                        if (bl)
                            hs = DoAddData(li_SRow, li_ERow, hs).Clone();
                        li_SRow = I;
                        vch = hsData.GetValue<int>("vchcode");
                    }
                }
                //最后一组数据
                bool bl1 = Startcheck(li_SRow, Form.grid.DataSource.Count - 1);
                if (bl1)
                    hs = DoAddData(li_SRow, Form.grid.DataSource.Count - 1, hs).Clone();

                // Hidden rows are removed only after all runs are processed, because Startcheck
                // and DoAddData address rows by index and an earlier removal would shift them.
                DoDelete();


                // Option 88 gets one total row with separate debit and credit sums. Otherwise a
                // debit row (dTotal) and a credit row (lTotal) are added after the data.
                if (GlobalStaticParams.CheckSysCon(88))
                {

                    HashObject c = new HashObject();
                    c["comment2"] = "合计";
                    c["debittotal"] = hs.GetValue<double>("RealdebitTotal");
                    c["lendtotal"] = hs.GetValue<double>("ReallendTotal");
                    Form.grid.DataSource.Add(c);
                }
                else
                {

                    //增加合计行

                    HashObject c = new HashObject();
                    c["comment2"] = "合计";
                    c["direction"] = "借";
                    c["endtotal"] = hs.GetValue<double>("dTotal");
                    Form.grid.DataSource.Add(c);

                    HashObject c2 = new HashObject();
                    c2["comment2"] = "";
                    c2["direction"] = "贷";
                    c2["endtotal"] = hs.GetValue<double>("lTotal");
                    Form.grid.DataSource.Add(c2);

                }

            }
        }

        /// <summary>
        /// 检查,判断是否需要显示这一列
        /// </summary>
        /// <param name="li_SRow"></param>
        /// <param name="li_ERow"></param>
        /// <returns></returns>
        private bool Startcheck(int li_SRow, int li_ERow)
        {
            // bl must stay true for the run to be kept, and any row can clear it. bl1 to bl5 start
            // false and only need one row in the run to set them; they are enforced only when
            // detail checking is on.
            bool bl = true;//凭证审核检查
            bool bl1 = false; //关键字查询摘要起效 
            bool bl2 = false; //起始核算项目
            bool bl3 = false; //科目查询
            bool bl4 = false;
            bool bl5 = false;

            for (int I = li_SRow; I <= li_ERow; I++)
            {
                HashObject hs = Form.grid.DataSource[I] as HashObject;

                // isAuditing 1 keeps only runs where every row has an auditor in checke; 2 keeps
                // only runs where no row has one; 0 skips the test. The first failing row ends the
                // scan.
                if (PageParams.GetValue<int>("isAuditing") != 0)
                {
                    if (PageParams.GetValue<int>("isAuditing") == 1)
                    {
                        if (hs.GetValue<string>("checke") == "")
                        {
                            bl = false;
                            break;
                        }
                    }
                    if (PageParams.GetValue<int>("isAuditing") == 2)
                    {
                        if (hs.GetValue<string>("checke") != "")
                        {
                            bl = false;
                            break;
                        }
                    }
                }
                // isTally applies the same 1/2 rule to the accounte field.
                if (PageParams.GetValue<int>("isTally") != 0)
                {
                    if (PageParams.GetValue<int>("isTally") == 1)
                    {
                        if (hs.GetValue<string>("accounte") == "")
                        {
                            bl = false;
                            break;
                        }
                    }
                    if (PageParams.GetValue<int>("isTally") == 2)
                    {
                        if (hs.GetValue<string>("accounte") != "")
                        {
                            bl = false;
                            break;
                        }
                    }
                }

                // With detail checking off, the row gets only the audit and tally tests above; bl1
                // to bl5 then stay unchecked and are ignored at the end.
                if (!PageParams.GetValue<bool>("isDetailIsVisible")) //不进行明细检查
                    continue;


                // A voucherShow filter rejects the run if any row's summary does not match. Unlike
                // the other rejections, the scan continues.
                if (!string.IsNullOrEmpty(PageParams.GetValue<string>("voucherShow")))
                {
                    if (!AppUtils.CheckExists2(hs.GetValue<string>("summary", string.Empty), PageParams.GetValue<string>("voucherShow", string.Empty)))
                    {
                        bl = false;
                    }
                }

                // An empty voucherSummary counts as a match, so bl1 is set by the first row
                // checked.
                if (string.IsNullOrEmpty(PageParams.GetValue<string>("voucherSummary")) ||
                    AppUtils.CheckExists2(hs.GetValue<string>("comment1", string.Empty), PageParams.GetValue<string>("voucherSummary", string.Empty)))
                {
                    bl1 = true;
                }
                //判断是否是红冲单据
                if (PageParams.GetValue<int>("isRedShow") != 0)
                {
                    // isRedShow 1 drops runs that contain a row marked redold "T"; 2 keeps only
                    // runs whose rows are all marked "T".
                    if (PageParams.GetValue<int>("isRedShow") == 1)
                    {
                        if (hs.GetValue<string>("redold") == "T")
                        {
                            bl = false;
                            break;
                        }
                    }
                    if (PageParams.GetValue<int>("isRedShow") == 2)
                    {
                        if (hs.GetValue<string>("redold") != "T")
                        {
                            bl = false;
                            break;
                        }
                    }
                }
                //判断是否是自动转账凭证
                if (PageParams.GetValue<int>("voucherSource") != 0)
                {
                    // voucherSource 1 keeps only runs where every row has modeno 5; 2 drops runs
                    // that have any row with modeno 0 or 5.
                    if (PageParams.GetValue<int>("voucherSource") == 1)
                    {
                        if (hs.GetValue<int>("modeno") != 5)
                        {
                            bl = false;
                            break;
                        }
                    }
                    if (PageParams.GetValue<int>("voucherSource") == 2)
                    {
                        if (hs.GetValue<int>("modeno") == 0 || hs.GetValue<int>("modeno") == 5)
                        {
                            bl = false;
                            break;
                        }
                    }
                }

                //判断是使用一个核算项目综合查询,还是根据条件查询
                if (PageParams.GetValue<bool>("isVisibleAllAccount"))
                {
                    // In all-account mode, a row satisfies bl2 when a check flag is 1 but its
                    // matching id is empty. checkjtype also counts an empty jdate or jbillno.
                    if (hs.GetValue<int>("checkdep") == 1 && string.IsNullOrEmpty(hs.GetValue<string>("projectid")) ||
                        hs.GetValue<int>("checketype") == 1 && string.IsNullOrEmpty(hs.GetValue<string>("etypeid")) ||
                        hs.GetValue<int>("checkclient") == 1 && string.IsNullOrEmpty(hs.GetValue<string>("btypeid")) ||
                        hs.GetValue<int>("checkbtype") == 1 && string.IsNullOrEmpty(hs.GetValue<string>("btypeid")) ||
                        hs.GetValue<int>("checkmtype") == 1 && string.IsNullOrEmpty(hs.GetValue<string>("mtypeid")) ||
                        hs.GetValue<int>("checkjtype") == 1 && string.IsNullOrEmpty(hs.GetValue<string>("jtypeid")) ||
                        hs.GetValue<int>("checkjtype") == 1 && string.IsNullOrEmpty(hs.GetValue<string>("jdate")) ||
                        hs.GetValue<int>("checkjtype") == 1 && string.IsNullOrEmpty(hs.GetValue<string>("jbillno")))
                    {
                        bl2 = true;
                    }
                }
                else
                {
                    // Otherwise every non-empty filter must equal the row's value; empty filters
                    // match anything. The dtypeid filter is compared with the row's projectid
                    // field.
                    if ((string.IsNullOrEmpty(PageParams.GetValue<string>("btypeid")) ||
                        hs.GetValue<string>("btypeid", string.Empty) == PageParams.GetValue<string>("btypeid", string.Empty)) &&
                        (string.IsNullOrEmpty(PageParams.GetValue<string>("etypeid")) ||
                        hs.GetValue<string>("etypeid", string.Empty) == PageParams.GetValue<string>("etypeid", string.Empty)) &&
                        (string.IsNullOrEmpty(PageParams.GetValue<string>("dtypeid")) ||
                        hs.GetValue<string>("projectid", string.Empty) == PageParams.GetValue<string>("dtypeid", string.Empty)) &&
                        (string.IsNullOrEmpty(PageParams.GetValue<string>("mtypeid")) ||
                        hs.GetValue<string>("mtypeid", string.Empty) == PageParams.GetValue<string>("mtypeid", string.Empty)))
                    {

                        bl2 = true;
                    }
                }

                //综合查询,判断是过制单人,审核人,复核人
                if ((!string.IsNullOrEmpty(PageParams.GetValue<string>("make_etype")) &&
                    PageParams.GetValue<string>("make_etype", string.Empty) != hs.GetValue<string>("inputno", string.Empty)) ||
                    (!string.IsNullOrEmpty(PageParams.GetValue<string>("check_etype")) &&
                    PageParams.GetValue<string>("check_etype", string.Empty) != hs.GetValue<string>("checke", string.Empty)) ||
                    (!string.IsNullOrEmpty(PageParams.GetValue<string>("account_etype")) &&
                    PageParams.GetValue<string>("account_etype", string.Empty) != hs.GetValue<string>("accounte", string.Empty)))
                {
                    bl = false;
                    break;
                }

                //根据科目查询
                string stypeidName = PageParams.GetValue<string>("atypeid", string.Empty);
                string stypeidName1 = hs.GetValue<string>("atypeid", string.Empty);
                // Account matching is by prefix: a filter of "1001" matches a row account
                // "100101". An empty filter matches every row.
                if (string.IsNullOrEmpty(stypeidName) || stypeidName1.StartsWith(stypeidName))
                {
                    bl3 = true;
                }
                //金额显示
                if (PageParams.GetValue<int>("debit") != 0)
                {
                    // debit codes 1–5 mean the row's debittotal is <, >, ==, >= or <= the
                    // debitTotal threshold. Rows with zero debittotal never satisfy the test, and
                    // code 0 means no filter.
                    if (hs.GetValue<double>("debittotal", 0) != 0)
                    {
                        if (PageParams.GetValue<int>("debit") == 1 && hs.GetValue<double>("debittotal", 0) < PageParams.GetValue<double>("debitTotal", 0))
                        {
                            bl4 = true;
                        }
                        if (PageParams.GetValue<int>("debit") == 2 && hs.GetValue<double>("debittotal", 0) > PageParams.GetValue<double>("debitTotal", 0))
                        {
                            bl4 = true;
                        }
                        if (PageParams.GetValue<int>("debit") == 3 && hs.GetValue<double>("debittotal", 0) == PageParams.GetValue<double>("debitTotal", 0))
                        {
                            bl4 = true;
                        }
                        if (PageParams.GetValue<int>("debit") == 4 && hs.GetValue<double>("debittotal", 0) >= PageParams.GetValue<double>("debitTotal", 0))
                        {
                            bl4 = true;
                        }
                        if (PageParams.GetValue<int>("debit") == 5 && hs.GetValue<double>("debittotal", 0) <= PageParams.GetValue<double>("debitTotal", 0))
                        {
                            bl4 = true;
                        }
                    }
                }
                else
                {
                    bl4 = true;
                }
                //金额显示
                if (PageParams.GetValue<int>("lend") != 0)
                {
                    // lend uses the same 1–5 codes against lendTotal. bl4 and bl5 are both
                    // required, but different rows of the run may satisfy each.
                    if (hs.GetValue<double>("lendtotal") != 0)
                    {
                        if (PageParams.GetValue<int>("lend") == 1 && hs.GetValue<double>("lendtotal") < PageParams.GetValue<double>("lendTotal"))
                        {
                            bl5 = true;
                        }
                        if (PageParams.GetValue<int>("lend") == 2 && hs.GetValue<double>("lendtotal") > PageParams.GetValue<double>("lendTotal"))
                        {
                            bl5 = true;
                        }
                        if (PageParams.GetValue<int>("lend") == 3 && hs.GetValue<double>("lendtotal") == PageParams.GetValue<double>("lendTotal"))
                        {
                            bl5 = true;
                        }
                        if (PageParams.GetValue<int>("lend") == 4 && hs.GetValue<double>("lendtotal") >= PageParams.GetValue<double>("lendTotal"))
                        {
                            bl5 = true;
                        }
                        if (PageParams.GetValue<int>("lend") == 5 && hs.GetValue<double>("lendtotal") <= PageParams.GetValue<double>("lendTotal"))
                        {
                            bl5 = true;
                        }
                    }
                }
                else
                {
                    bl5 = true;
                }
            }
            // A run is hidden when no row satisfied a detail test. Every rejected run has its
            // whole index range queued, so noShowRow grows in ascending order as runs are
            // processed front to back.
            if (PageParams.GetValue<bool>("isDetailIsVisible"))
            {
                if (!bl1)
                {
                    DoAddnoShowRow(li_SRow, li_ERow);
                    return false;
                }
                if (!bl2)
                {
                    DoAddnoShowRow(li_SRow, li_ERow);
                    return false;
                }
                if (!bl3)
                {
                    DoAddnoShowRow(li_SRow, li_ERow);
                    return false;
                }
                if (!bl4 || !bl5)
                {
                    DoAddnoShowRow(li_SRow, li_ERow);
                    return false;
                }
            }
            if (!bl)
            {
                DoAddnoShowRow(li_SRow, li_ERow);
                return false;
            }
            else return true;
        }
        /// <summary>
        /// 汇总相同记账凭证
        /// </summary>
        /// <param name="li_SRow"></param>
        /// <param name="li_ERow"></param>
        /// <param name="hs"></param>
        /// <returns></returns>
        private IHashObject DoAddData(int li_SRow, int li_ERow, IHashObject hs)
        {
            // Writes display fields into each row of one run and adds the run's amounts to hs,
            // which the caller keeps as the running total.
            string s = "";
            bool bl = true;
            for (int I = li_SRow; I <= li_ERow; I++)
            {
                HashObject hs2 = Form.grid.DataSource[I] as HashObject;
                // counttype maps to the voucher word prefix for the number column; codes 4 and 9
                // share a prefix, and unknown codes get none.
                switch (hs2.GetValue<int>("counttype"))
                {
                    case 1:
                        s = "记_";
                        break;
                    case 2:
                        s = "收_";
                        break;
                    case 3:
                        s = "付_";
                        break;
                    case 4:
                        s = "转_";
                        break;
                    case 5:
                        s = "现收_";
                        break;
                    case 6:
                        s = "现付_";
                        break;
                    case 7:
                        s = "银收_";
                        break;
                    case 8:
                        s = "银付_";
                        break;
                    case 9:
                        s = "转_";
                        break;
                    default:
                        s = "";
                        break;
                }
                // Only the first row of a run shows month, day and the prefixed number, for
                // example counttype 2 with number 15 gives "收_15". Later rows have their date
                // blanked so the voucher reads as one block.
                if (bl)
                {
                    (Form.grid.DataSource[I] as HashObject)["mounth"] = hs2.GetValue<DateTime>("date").Month;
                    (Form.grid.DataSource[I] as HashObject)["day"] = hs2.GetValue<DateTime>("date").Day;
                    (Form.grid.DataSource[I] as HashObject)["countnum"] = s + hs2.GetValue<int>("number");
                    bl = false;
                }
                else
                {
                    (Form.grid.DataSource[I] as HashObject)["date"] = "";
                }
                //记录借贷方的合计字段
                if (Math.Abs(hs2.GetValue<double>("debittotal")) > 0.0001)
                {
                    hs["dQty"] = hs.GetValue<double>("dQty") + hs2.GetValue<double>("debitqty");
                    hs["dTotal"] = hs.GetValue<double>("dTotal") + hs2.GetValue<double>("debittotal");
                    hs["lTotal"] = hs.GetValue<double>("lTotal") + hs2.GetValue<double>("lendtotal");
                    hs["dWaibi"] = hs.GetValue<double>("dWaibi") + hs2.GetValue<double>("wdebittotal");
                    // The Real* keys mirror the two running sums and feed the single total row
                    // shown when option 88 is on.
                    hs["RealdebitTotal"] = hs["dTotal"];
                    hs["ReallendTotal"] = hs["lTotal"];
                    (Form.grid.DataSource[I] as HashObject)["direction"] = "借";
                    (Form.grid.DataSource[I] as HashObject)["endqty"] = hs2.GetValue<decimal>("debitqty");
                    (Form.grid.DataSource[I] as HashObject)["endoutmoney"] = hs2.GetValue<decimal>("wdebittotal");
                    (Form.grid.DataSource[I] as HashObject)["endtotal"] = hs2.GetValue<decimal>("debittotal");
                }
                else
                {
                    hs["lQty"] = hs.GetValue<int>("lQty") + hs2.GetValue<double>("lendqty");
                    hs["dTotal"] = hs.GetValue<double>("dTotal") + hs2.GetValue<double>("debittotal");
                    hs["lTotal"] = hs.GetValue<double>("lTotal") + hs2.GetValue<double>("lendtotal");
                    hs["lWaibi"] = hs.GetValue<double>("lWaibi") + hs2.GetValue<double>("wlendtotal");
                    hs["RealdebitTotal"] = hs["dTotal"];
                    hs["ReallendTotal"] = hs["lTotal"];
                    (Form.grid.DataSource[I] as HashObject)["direction"] = "贷";
                    (Form.grid.DataSource[I] as HashObject)["endqty"] = hs2.GetValue<double>("lendqty");
                    (Form.grid.DataSource[I] as HashObject)["endoutmoney"] = hs2.GetValue<double>("wlendtotal");
                    (Form.grid.DataSource[I] as HashObject)["endtotal"] = hs2.GetValue<double>("lendtotal");
                }
            }
            return hs;
        }

        /// <summary>
        /// Queues every index of the run from li_SRow to li_ERow inclusive for DoDelete.
        /// </summary>
        private void DoAddnoShowRow(int li_SRow, int li_ERow)
        {
            for (int I = li_SRow; I <= li_ERow; I++)
            {
                noShowRow.Add(I);
            }

        }
        /// <summary>
        /// Row indexes to remove, filled by DoAddnoShowRow in ascending order.
        /// </summary>
        System.Collections.IList noShowRow = new ArrayList();
        public void DoDelete()
        {
            // Each earlier removal shifts later rows down by one, so the I-th index is reduced by
            // I. For example, queued indexes 2,3,7 remove positions 2, 2 and 5. This relies on the
            // list being ascending and free of duplicates.
            for (int I = 0; I < noShowRow.Count; I++)
            {
                Form.grid.DataSource.RemoveAt(AppUtils.ToInt32(noShowRow[I]) - I);
            }

        }

        #region  标题汇总
        /// <summary>
        /// Set from PageParams in Initialize and after a query; 2 selects the period-string label.
        /// </summary>
        int DateType = 0;
        /// <summary>
        /// 前台取数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoBtnSummart(object sender, EventArgs e)
        {
            // Opens the summary dialog with the current flag string. On OK, only is_SummFlat and
            // the sort flag are updated before the reload.
            SummaryAction summary = new SummaryAction();
            summary.PageParams["is_SummFlat"] = PageParams.GetValue<string>("is_SummFlat");
            summary.Form.ShowModal();
            summary.Form.Ok += (sender1, e1) =>
            {
                PageParams["is_SummFlat"] = summary.PageParams.GetValue<string>("is_SummFlat");

                if (Form.chkSortVoucherType.IsChecked)
                    PageParams["SortVoucherType"] = 1;
                else
                    PageParams["SortVoucherType"] = 0;
                Form.grid.Refresh(Service.LoadTallyBook(PageParams));
            };
        }
        #endregion

        #endregion

        internal void DobtnViewVoucherClick(object sender, EventArgs e)
        {
            // Needs a selected row with a non-zero vchcode, so total rows open nothing.
            if (Form.grid.RecordCount == 0) return;
            int vchCode = Form.grid.SelectedRowData.GetValue<int>("vchcode", 0);
            if (vchCode == 0) return;
            // The button stays disabled while the voucher form is open, which blocks a second
            // open. The close callback turns it back on.
            if (!Form.btnViewVoucher.IsEnabled) return;
            Form.btnViewVoucher.IsEnabled = false;
            CommonFunc.LoadVoucher(vchCode, false, false, true, (voucherForm, closedArgs) =>
            {
                Form.btnViewVoucher.IsEnabled = true;
            });
        }

        internal void OnRowRendering(object sender, DataGridRowRenderingEventArgs e)
        {
            HashObject data = e.RowData as HashObject;
            // Voucher rows with no bookkeeper in accounte get the unaccounted colour. All other
            // rows, including total rows that have no vchcode, get the accounted colour.
            e.BackColor = data.GetValue<int>("vchcode", 0) != 0 && string.IsNullOrEmpty(data.GetValue<string>("accounte", "")) ? "CFFAD8" : "#F1F7F8";
        }

        internal void OnCellRenderingAccount(object sender, DataGridCellRenderingEventArgs e)
        {
            string colName = e.Column.DataField;

            if (!RedWordCol.Contains(colName)) return;
            HashObject hash = e.RowData as HashObject;
            if (hash == null) return;
            // The column name is also the row key, so the test reads the value shown in that cell.
            if (hash.GetValue<double>(colName) < 0) e.TextColor = "red";

        }

        internal void DoGetDisplayTextAccout(object sender, ColumnGetDisplayTextEventArgs e)
        {
            // Only number columns are reformatted. Negative values are shown without their sign,
            // since colouring is done in OnCellRenderingAccount.
            if (!(e.Column is XWNumberColumn)) return;
            XWNumberColumn col = e.Column as XWNumberColumn;
            // Thousand separators are used only for columns whose TypeName is "accounttotal".
            bool bThousandSymbol = col.TypeName == "accounttotal";
            double totalValue = e.Value == null ? 0.0 : Convert.ToDouble(e.Value);
            // Zero shows as empty when the column asks for it; otherwise it shows as "0." followed
            // by DecimalDigits zeros, for example "0.00" for two digits.
            if (totalValue < 0.0) e.Text = NumberUtils.Format(Math.Abs(totalValue), col.DecimalDigits, col.DecimalDigits, bThousandSymbol, col.DisplayEmptyForZero);
            else if (totalValue > 0.0) e.Text = NumberUtils.Format(totalValue, col.DecimalDigits, col.DecimalDigits, bThousandSymbol, col.DisplayEmptyForZero);
            else e.Text = col.DisplayEmptyForZero ? string.Empty : string.Format("0.{0}", new string('0', col.DecimalDigits));
        }

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// Stores the checkbox state in PageParams, saves it through the service, and reloads with
        /// the new order.
        /// </summary>
        internal void DoSetSortVoucherTypeClick(object sender, EventArgs e)
        {
            if (Form.chkSortVoucherType.IsChecked)
                PageParams["SortVoucherType"] = 1;
            else
                PageParams["SortVoucherType"] = 0;

            Service.SetSortVoucherType(Form.chkSortVoucherType.IsChecked);

            Form.grid.Refresh(Service.LoadTallyBook(PageParams));
        }

        internal void DoBtnRefreshClick(object sender, EventArgs e)
        {
            Form.grid.Refresh(Service.LoadTallyBook(PageParams));
        }

        /// <summary>
        /// Option 88 replaces the base report name with the currency variant after the base title
        /// is set.
        /// </summary>
        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);

            if (GlobalStaticParams.CheckSysCon(88))
            {
                action.CMReportName = "序时账簿--外币";
            }
        }
    }
}
