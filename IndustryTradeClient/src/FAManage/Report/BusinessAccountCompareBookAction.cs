/*
 * Shows a grid that compares business-side figures with accounting-side figures, by period and
 * account, for each of four groups: opening balance, debit or income, credit or issue, and closing
 * balance. PageParams is the shared state. UserDefined01 picks the account kind, where "1" means
 * inventory and anything else means receivables/payables, and UserDefined02 and UserDefined03 are
 * the begin and end periods. Each reload first rebuilds the columns with IniGrid, because some
 * group captions depend on UserDefined01. GetBusinessAccountCompareBookData then sends the params
 * and the chkIsShow state to the service, and SetLabelCondition refreshes the title and period
 * labels.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.Proxy;

namespace IndustryTradeClient.FAManage.Report
{
    /// <summary>
    /// <para>Description(D):“业务-账务”对照表 -- 代码文件</para>
    /// </summary>
    public class BusinessAccountCompareBookAction : FAManageAction<BusinessAccountCompareBookForm, BusinessAccountCompareBookServiceProxy>
    {
        /// <summary>
        /// The checkbox is ticked before the first load because GetBusinessAccountCompareBookData
        /// passes its IsChecked value to the service. Columns are built before the data request so
        /// that they match the current UserDefined01.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.Form.chkIsShow.IsChecked = true;
            this.IniGrid();
            this.GetBusinessAccountCompareBookData();
        }

        #region 依赖构造

        /// <summary>
        /// 默认构造
        /// </summary>
        /// <param name="form">(参数说明)</param>
        public BusinessAccountCompareBookAction(BusinessAccountCompareBookForm form)
            : base(form)
        {

        }
        /// <summary>
        /// 空构造，用于Com方式调用
        /// </summary>
        public BusinessAccountCompareBookAction()
        {
        }
        #endregion

        protected override BusinessAccountCompareBookForm CreateForm()
        {
            return GamlReader.LoadForm<BusinessAccountCompareBookForm>("FAManage/Report/BusinessAccountCompareBook.gaml");
        }

        #region 事件处理
        /// <summary>
        /// Opens the query condition dialog, seeded with the three current UserDefined values. When
        /// the dialog's Ok fires, its edited params replace the form's params, and the grid is
        /// rebuilt and reloaded.
        /// </summary>
        internal void btnQueryClick(object sender, System.EventArgs e)
        {
            //查询项目
            var param = new TBasicParams();
            param.UserDefined01 = PageParams.GetValue<string>("UserDefined01");
            param.UserDefined02 = PageParams.GetValue<string>("UserDefined02");
            param.UserDefined03 = PageParams.GetValue<string>("UserDefined03");
            // ReportQueryCondition builds the business/account comparison condition set from these
            // values, and BaseQueryFormAction hosts it as a dialog.
            var query = new BaseQueryFormAction(new CommonClient.Common.ReportQueryCondition(param).BusinessAccountCompareCondition());

            // The dialog works on a clone, so edits that are cancelled never reach this form's
            // PageParams.
            query.Form.PageParams = Form.PageParams.Clone();
            query.Form.ShowModal();
            query.Form.Ok += (s1, e1) =>
            {
                // The params are cloned back so that later edits in the dialog object cannot
                // change this form's state. IniGrid must run before the reload, because changing
                // UserDefined01 switches the middle group captions.
                Form.PageParams = query.Form.PageParams.Clone();
                this.IniGrid();
                this.GetBusinessAccountCompareBookData();
            };
        }

        /// <summary>
        /// Only the data is reloaded here. The columns do not depend on the checkbox, so IniGrid is
        /// not needed.
        /// </summary>
        internal void chkIsShowClick(object sender, System.EventArgs e)
        {
            GetBusinessAccountCompareBookData();
        }
        /// <summary>
        /// 帮助
        /// </summary>
        internal void btnHelpClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("账务报表/业务账务对照表", false);
        }
        /// <summary>
        /// 加载打印报表主数据
        /// </summary>
        /// <param name="e">(参数说明)</param>
        protected override void LoadPrintMasterData(
            ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            //开始期间 和 结束期间
            AddMasterField("开始期间", CommonFunc.GetSimplePeriodCaption(PageParams.GetValue<string>("UserDefined02"))
                , ref e);
            AddMasterField("结束期间", CommonFunc.GetSimplePeriodCaption(PageParams.GetValue<string>("UserDefined03"))
                , ref e);
        }

        /// <summary>
        /// After a grid reset, the column set is rebuilt and the existing DataSource is redrawn
        /// without querying the service again.
        /// </summary>
        internal void gridAfterReset(object sender, System.EventArgs e)
        {
            this.IniGrid();
            this.Form.grid.Refresh(this.Form.grid.DataSource);
        }
        #endregion


        #region 私有方法
        /// <summary>
        /// 初始化Grid列
        /// </summary>
        private void IniGrid()
        {
            //使报表表格不能改变顺序
            this.Form.grid.AllowReorder = false;
            // Both columns and bands are removed so that repeated calls from Initialize, the query
            // dialog and gridAfterReset do not stack duplicate headers.
            this.Form.grid.Columns.Clear();
            this.Form.grid.RemoveBands();
            #region 会计期间
            
            this.Form.grid.Columns.Add(new TextColumn()
            {
                Caption = "会计期间",
                DataField = "periodname",
                Width = new DataGridLength(100d)
            });
            #endregion

            #region 会计科目代码
            this.Form.grid.Columns.Add(new TextColumn()
            {
                Caption = "会计科目代码",
                DataField = "ausercode",
                Width = new DataGridLength(100d)
            });
            #endregion

            #region 会计科目名称
            this.Form.grid.Columns.Add(new TextColumn()
            {
                Caption = "会计科目名称",
                DataField = "afullname",
                Width = new DataGridLength(120)
            });
            #endregion

            #region 期初余额
            // Each group is a parent Column with three XWNumberColumn children, "业务", "账务" and
            // "差额", bound to fields ending in 1, 2 and 3. Each child uses two decimals and
            // thousand separators, and a zero value is shown as blank.
            var qcglq = new Column()
            {
                Caption = "期初余额",
            };
            // ReportField gives the print data source a fixed field name, independent of the
            // on-screen caption.
            qcglq.Children.Add(new XWNumberColumn()
            {
                Caption = "业务",//修改列标题名称
                DataField = "qctotal1",
                Width = new DataGridLength(100),
                HeaderAlign = HorizontalAlignment.Center,
                DisplayEmptyForZero = true,
                ReportField = "期初余额业务",
                DisplayThousandSeperator = true,
                DecimalPrecision = 2,
                DecimalDigits = 2,
            });
            qcglq.Children.Add(new XWNumberColumn()
            {
                Caption = "账务",//修改列标题名称
                DataField = "qctotal2",
                Width = new DataGridLength(100),
                HeaderAlign = HorizontalAlignment.Center,
                ReportField = "期初余额账务",
                DisplayEmptyForZero = true,
                DisplayThousandSeperator = true,
                DecimalPrecision = 2,
                DecimalDigits = 2,
            });
            qcglq.Children.Add(new XWNumberColumn()
            {
                Caption = "差额",//修改列标题名称
                DataField = "qctotal3",
                ReportField = "期初余额差额",
                Width = new DataGridLength(100),
                HeaderAlign = HorizontalAlignment.Center,
                DisplayEmptyForZero = true,
                DisplayThousandSeperator = true,
                DecimalPrecision = 2,
                DecimalDigits = 2,
            });
            this.Form.grid.Columns.Add(qcglq);
            #endregion

            #region 借方发生额
           // When UserDefined01 is "1" the caption reads income; otherwise it reads debit amount.
           // The children stay bound to dtotal1..3 either way.
           qcglq = new Column()
            {
                Caption = PageParams.GetValue<string>("UserDefined01") == "1" ? "本期收入" : "本期借方发生额"
            };
            // The print field names keep the "本期收入" form whatever caption the group shows.
            qcglq.Children.Add(new XWNumberColumn()
            {
                Caption = "业务",//修改列标题名称
                DataField = "dtotal1",
                Width = new DataGridLength(100),
                HeaderAlign = HorizontalAlignment.Center,
                DisplayEmptyForZero = true,
                ReportField = "本期收入业务",
                DisplayThousandSeperator = true,
                DecimalPrecision = 2,
                DecimalDigits = 2
            });
            qcglq.Children.Add(new XWNumberColumn()
            {
                Caption = "账务",//修改列标题名称
                DataField = "dtotal2",
                Width = new DataGridLength(100),
                HeaderAlign = HorizontalAlignment.Center,
                DisplayEmptyForZero = true,
                ReportField = "本期收入账务",
                DisplayThousandSeperator = true,
                DecimalPrecision = 2,
                DecimalDigits = 2
            });
            qcglq.Children.Add(new XWNumberColumn()
            {
                Caption = "差额",//修改列标题名称
                DataField = "dtotal3",
                Width = new DataGridLength(100),
                HeaderAlign = HorizontalAlignment.Center,
                DisplayEmptyForZero = true,
                ReportField = "本期收入差额",
                DisplayThousandSeperator = true,
                DecimalPrecision = 2,
                DecimalDigits = 2
            });
            this.Form.grid.Columns.Add(qcglq);
            #endregion

            #region 贷方发生额
             // Mirrors the debit group: "1" gives the issue caption, anything else gives the
             // credit caption, and the children are bound to ltotal1..3 with "本期发出" print names.
             qcglq = new Column()
            {
                Caption = PageParams.GetValue<string>("UserDefined01") == "1" ? "本期发出" : "本期贷方发生额"
            };
            qcglq.Children.Add(new XWNumberColumn()
            {
                Caption = "业务",//修改列标题名称
                DataField = "ltotal1",
                Width = new DataGridLength(100),
                HeaderAlign = HorizontalAlignment.Center,
                DisplayEmptyForZero = true,
                ReportField = "本期发出业务",
                DisplayThousandSeperator = true,
                DecimalPrecision = 2,
                DecimalDigits = 2
            });
            qcglq.Children.Add(new XWNumberColumn()
            {
                Caption = "账务",//修改列标题名称
                DataField = "ltotal2",
                Width = new DataGridLength(100),
                HeaderAlign = HorizontalAlignment.Center,
                DisplayEmptyForZero = true,
                ReportField = "本期发出账务",
                DisplayThousandSeperator = true,
                DecimalPrecision = 2,
                DecimalDigits = 2
            });
            qcglq.Children.Add(new XWNumberColumn()
            {
                Caption = "差额",//修改列标题名称
                DataField = "ltotal3",
                Width = new DataGridLength(100),
                HeaderAlign = HorizontalAlignment.Center,
                DisplayEmptyForZero = true,
                ReportField = "本期发出差额",
                DisplayThousandSeperator = true,
                DecimalPrecision = 2,
                DecimalDigits = 2
            });
            this.Form.grid.Columns.Add(qcglq);
            #endregion

            #region 期末余额
            // The closing balance group follows the same three-child pattern, bound to
            // qmtotal1..3.
            qcglq = new Column()
            {
                Caption = "期末余额",
            };
            qcglq.Children.Add(new XWNumberColumn()
            {
                Caption = "业务",//修改列标题名称
                DataField = "qmtotal1",
                Width = new DataGridLength(100),
                HeaderAlign = HorizontalAlignment.Center,
                DisplayEmptyForZero = true,
                ReportField = "期末余额业务",
                DisplayThousandSeperator = true,
                DecimalPrecision = 2,
                DecimalDigits = 2
            });
            qcglq.Children.Add(new XWNumberColumn()
            {
                Caption = "账务",//修改列标题名称
                DataField = "qmtotal2",
                Width = new DataGridLength(100),
                HeaderAlign = HorizontalAlignment.Center,
                DisplayEmptyForZero = true,
                ReportField = "期末余额账务",
                DisplayThousandSeperator = true,
                DecimalPrecision = 2,
                DecimalDigits = 2
            });
            qcglq.Children.Add(new XWNumberColumn()
            {
                Caption = "差额",//修改列标题名称
                DataField = "qmtotal3",
                Width = new DataGridLength(100),
                HeaderAlign = HorizontalAlignment.Center,
                DisplayEmptyForZero = true,
                ReportField = "期末余额差额",
                DisplayThousandSeperator = true,
                DecimalPrecision = 2,
                DecimalDigits = 2
            });
            this.Form.grid.Columns.Add(qcglq);
            #endregion
           
        }

        /// <summary>
        /// 获取“业务-账务”对照表
        /// </summary>
        private void GetBusinessAccountCompareBookData()
        {
            // The three UserDefined strings are converted to ints by AppUtils.ToInt32 before they
            // reach the service. The callback replaces the grid's DataSource with the returned
            // result.
            this.Service.GetBusinessAccountCompareBookData(
                AppUtils.ToInt32(PageParams.GetValue<string>("UserDefined01")),
                AppUtils.ToInt32(PageParams.GetValue<string>("UserDefined02")),
                AppUtils.ToInt32(PageParams.GetValue<string>("UserDefined03")),
                Form.chkIsShow.IsChecked,
                result => { this.Form.grid.DataSource = result; });
            // The labels are set from PageParams, not from the returned data, so they reflect the
            // query that was just sent.
            SetLabelCondition();
        }

        /// <summary>
        /// 设置条件Label
        /// </summary>
        private void SetLabelCondition()
        {
            // The window title and the on-form title share one string. For example, UserDefined01
            // "1" gives "“业务-账务”对照表(存货科目)", and any other value gives "(往来科目)".
            this.Form.Title = this.Form.lbTitle.Text = "“业务-账务”对照表(" + (PageParams.GetValue<string>("UserDefined01")=="1" ? "存货" : "往来") + "科目)";

            // GetSimplePeriodCaption turns the raw period values into display text, the same
            // conversion used in the print header.
            this.Form.lblBeginPeriod.Text = CommonFunc.GetSimplePeriodCaption(PageParams.GetValue<string>("UserDefined02"));
            this.Form.lblEndPeriod.Text = CommonFunc.GetSimplePeriodCaption(PageParams.GetValue<string>("UserDefined03"));
        }

        #region 事件处理
        internal void DoBtnCloseClick(object sender, System.EventArgs e)
        {
            this.Form.Close();
        }

        #endregion
        #endregion

    }
}
