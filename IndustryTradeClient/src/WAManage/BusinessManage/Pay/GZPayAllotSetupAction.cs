/*
 * Edits the pay allotment setting, which has two modes: "0" shows gridHand, and any other value
 * shows gridEtype with per-row account and assistant-accounting data. Initialize reads the stored
 * mode from ServerContext, shows the matching grid and loads rows through ReadData, which also
 * runs after a mode change, a save or a show-type toggle. Rows change only when a gridEtype row is
 * double-clicked, which sets bIsModify. SaveData writes the mode and, in mode "1", the gridEtype
 * rows. OnClosing holds the close and asks whether to save when there are unsaved changes, and the
 * print hooks add the checkbox state to the report header.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using IndustryTradeServer.WAManage.BusinessManage.Pay.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.CommonBox;
using ClientCommonLibrary.Common;
using CommonClient.Selector;

namespace IndustryTradeClient.WAManage.BusinessManage.Pay
{
    public class GZPayAllotSetupAction : PageAction<GZPayAllotSetupForm, GZPayAllotSetupServiceProxy>, IPrintReportInterceptor
    {
        private Boolean	bIsModify;      //界面改变
		/// <summary>
		/// Holds 'A' by default and 'H' while the checkbox is checked; it is passed to
		/// GetPayAllotSetup to pick which rows load.
		/// </summary>
		private	char cShowType;        //是否显示离职人员
		/// <summary>
		/// Holds the last mode read at start or written by SaveData; when it differs from
		/// szAllotType, there is an unsaved mode change.
		/// </summary>
		private	String	szAllotTypeOld;		//原分配方式
		private	String	szAllotType;			//调整方式

        public override void Initialize()
        {
            base.Initialize();
            cShowType = 'A';
            szAllotTypeOld = ServerContext["AllotType"].ToString();
            // Both fields start equal, so no change is pending when the page opens.
            szAllotType = szAllotTypeOld;
            bIsModify = false;
            Form.rblAllotType.Value = szAllotType;

            InitGrid();
            ReadData();
        }

        private void InitGrid()
        {
            // Only "0" counts as manual; any other value shows gridEtype and enables printing.
            if (szAllotType.Equals("0"))
            {
                this.Form.gridHand.IsVisible = true;
                this.Form.gridEtype.IsVisible = false;
                this.Form.btnPrint.IsEnabled = false;
            }
            else
            {
                this.Form.gridHand.IsVisible = false;
                this.Form.gridEtype.IsVisible = true;
                this.Form.btnPrint.IsEnabled = true;
            }
        }

        private void ReadData()
        {
            // One service call feeds both grids; the mode only decides which grid receives the
            // list and whether categories are blanked.
            IList gridList = this.Service.GetPayAllotSetup(this.cShowType);

            if (szAllotType.Equals("0"))
            {
                //手工
                for (int i = 0; i < gridList.Count; i++)
                {
                    //手工将类别赋为空  为了分配时提示选择类别
                    (gridList[i] as HashObject)["atypeid"] = "";
                    (gridList[i] as HashObject)["atypename"] = "";
                }
                this.Form.gridHand.DataSource = gridList;
            }
            else
                this.Form.gridEtype.DataSource = gridList;
        }

		#region 保存数据
		//-【保存】------------------------------------------------
		internal void btnSaveClick(object sender, EventArgs e)
		{
			// SaveData shows its own message and returns false when nothing changed, so this
			// branch runs only after a write.
			if (SaveData())
			{
				this.bIsModify	= false;		//200609-8，保存后改为false
				String szMsg = "费用分配设置保存成功。";

				MessageBox.Show(szMsg,
                    delegate()
                    {
                        // The selected index is taken before ReadData replaces the data source and
                        // is set again afterwards, so the same position stays selected.
                        int nRow = 0;
                        if (this.szAllotType.Equals("0"))
                            nRow = this.Form.gridHand.SelectedRowIndex;
                        else
                            nRow = this.Form.gridEtype.SelectedRowIndex;

                        ReadData();

                        if (this.szAllotType.Equals("0"))
                            this.Form.gridHand.SelectedRowIndex = nRow;
                        else
                            this.Form.gridEtype.SelectedRowIndex = nRow;
                    });
			}
		}
		#endregion

		#region 选择类别
		internal void DoAllotTypeChange(object sender, EventArgs e)
		{
			RadioButtonList	 rbl = sender as RadioButtonList;
			String	szType = rbl.Value.ToString();

			if (szType == "0")
			{
                // Switching to manual with unsaved gridEtype edits offers to save first; whichever
                // answer is given, the mode becomes "0" and the data reloads.
                if (this.bIsModify)
                {
                    String szMsg = "数据已修改，是否保存数据，“确定”保存，“取消”忽略。";

                    MessageBox.Confirm(szMsg,
                        delegate(bool res)
                        {
                            if (res)
                            {
                                if (this.SaveData())
                                    MessageBox.Show("费用分配设置保存成功。");
                            }

                            // The flag is cleared even when saving is declined, because the reload
                            // replaces the edited rows.
                            this.bIsModify = false;
                            this.szAllotType = "0";

                            InitGrid();
                            ReadData();

                            this.Form.gridHand.AllowExport = false;
                            this.Form.btnPrint.IsEnabled = false;
                        });
                }
                else
				{
					this.szAllotType = "0";

                    InitGrid();
                    ReadData();

                    this.Form.gridHand.AllowExport = false;
                    this.Form.btnPrint.IsEnabled = false;
				}
			}
			else
			{
				// Every choice other than "0" is stored as "1"; this path reloads without asking.
				this.szAllotType = "1";

                this.Form.gridEtype.AllowExport = true;
                this.Form.btnPrint.IsEnabled = true;

				InitGrid();
				ReadData();
			}
		}
		#endregion

		#region 保存数据
		//-------------------------------------------------------------------
		private Boolean SaveData()
		{
			// Saving manual mode when it is already the stored mode does nothing, but mode "1"
			// writes the rows on every save.
			if (this.szAllotType == this.szAllotTypeOld && szAllotType == "0")
			{
				MessageBox.Show("没有改变设置。");
				return false;
			}

			// After the mode is written, szAllotTypeOld takes its value, so OnClosing no longer
			// sees a mode change.
			Service.SetSysValue("PayAllotSetup", this.szAllotType);		//199810-17
			this.szAllotTypeOld = this.szAllotType;

            // Manual mode has no grid rows to store.
            if (this.szAllotType == "0")
                return true;

            // Sends gridEtype's current rows, including double-click edits, and returns the
            // service's result.
            IList altList = this.Form.gridEtype.DataSource as IList;
			return Service.SaveData(altList);
		}
		#endregion

		#region 显示隐藏离职
		//--------------------------------------------------------
		internal void DoHideDemissionClick(object sender, EventArgs e)
		{
            CheckBox ckb = sender as CheckBox;

            // Asks before continuing because ReadData replaces the grid data; answer 0 is the
            // first button.
            MessageBox.Ask("该操作将重新刷新数据，如果你已经做了修改，请先保存数据。是否继续？",
                new string[] { "  是  ", "  否  " },
                delegate(int res)
                {
                    if (res == 0)
                    {
                        if (ckb.IsChecked)
                            this.cShowType = 'H';
                        else
                            this.cShowType = 'A'; 
                        this.bIsModify = false;
                        ReadData();
                    }
                    else
                    {
                        // A negative answer flips the checkbox back, so it matches cShowType
                        // again.
                        ckb.IsChecked = !ckb.IsChecked;
                    }
                });
		}
		#endregion

        #region 选择计算类型  GRID DOUBLE CLICK
        internal void gridEtype_RowDoubleClick(object sender, EventArgs e)
        {
            if (this.Form.gridEtype.SelectedRowData == null)
                return;

            IHashObject row  = this.Form.gridEtype.SelectedRowData;
            String szAtypeId = row.GetValue<String>("atypeid");
            IHashObject inParam   = new HashObject();
            inParam["atypeid"] = szAtypeId;

            // The selector is given the row's current atypeid; an empty result leaves the row
            // untouched, and only the first record is used.
            SelectorIntf.SelectAtype(null, inParam, delegate(List<BaseInfo> records)
            {
                if (records.Count == 0)
                    return;

                // Marks the page as changed once an account is picked, whichever branch follows.
                this.bIsModify = true;

                Atype record = records[0] as Atype;
                szAtypeId = record.TypeId;

                row["atypeid"] = szAtypeId;
                row["atypename"] = record.PathName;

                // Accounts that IsCheckSubject accepts open an assistant-item dialog that fills
                // btypeid, etype, projectid, mtypeid, their names, total and a quantity; other
                // accounts get those fields cleared.
                if (Service.IsCheckSubject(record.TypeId))
                {
                    double qty = 0;

                    AssistantRecord asstAcnt = new AssistantRecord();
                    // 'd' is the side preset for the dialog.
                    asstAcnt.Director = 'd';

                    InputAssistantItems.InputAsstAcnt(
                        Form,
                        record.TypeId,
                        true,
                        true,
                        asstAcnt,
                        default(AssistantItem),
                        0,
                        delegate(int rowindex)
                        {
                            // The dialog's result is read from PageParams under "asstAcnt",
                            // replacing the local object.
                            asstAcnt = PageParams.GetValue<AssistantRecord>("asstAcnt");

                            row["btypeid"] = asstAcnt.BTypeID;
                            row["etype"] = asstAcnt.ETypeID;
                            row["projectid"] = asstAcnt.DTypeID;
                            row["mtypeid"] = asstAcnt.MTypeID;
                            row["bname"] = asstAcnt.BFullName;
                            row["ename"] = asstAcnt.EFullName;
                            row["dname"] = asstAcnt.DFullName;
                            row["mname"] = asstAcnt.MFullName;
                            row["total"] = asstAcnt.Total;
                            qty = Func.ToQty(asstAcnt.Qty);
                            // The quantity goes to one side only: Qty 5 with Director 'd' gives
                            // debitqty 5 and lendqty 0, and any other Director gives debitqty 0
                            // and lendqty 5.
                            if (asstAcnt.Director == 'd')
                            {
                                row["debitqty"] = qty;
                                row["lendqty"] = 0;
                            }
                            else
                            {
                                row["debitqty"] = 0;
                                row["lendqty"] = qty;
                            }
                            // Writes the row back at the selected index so the grid shows the new
                            // values.
                            this.Form.gridEtype.ModifyRowData(this.Form.gridEtype.SelectedRowIndex,
                                                              row,
                                                              true);
                        },
                        0,
                        delegate()
                        {
                            // This second callback resets the same assistant fields to blanks and
                            // zeros that the non-checked branch below clears.
                            row["btypeid"] = "";
                            row["etype"] = "";
                            row["projectid"] = "";
                            row["mtypeid"] = "";
                            row["bname"] = "";
                            row["ename"] = "";
                            row["dname"] = "";
                            row["mname"] = "";
                            row["total"] = 0;
                            row["debitqty"] = 0;
                            row["lendqty"] = 0;

                            this.Form.gridEtype.ModifyRowData(this.Form.gridEtype.SelectedRowIndex,
                                                              row,
                                                              true);

                        },
                        null,
                        true,
                        false);
                }
                else
                {
                    row["btypeid"] = "";
                    row["etype"] = "";
                    row["projectid"] = "";
                    row["mtypeid"] = "";
                    row["bname"] = "";
                    row["ename"] = "";
                    row["dname"] = "";
                    row["mname"] = "";
                    row["total"] = 0;
                    row["debitqty"] = 0;
                    row["lendqty"] = 0;   

                    this.Form.gridEtype.ModifyRowData(this.Form.gridEtype.SelectedRowIndex,
                                                      row,
                                                      true);
                }
            });
        }
        #endregion

        internal void btnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

		internal void OnClosing(object sender, CancelEventArgs e)
		{
            // The close is always held at first because the answer arrives later in a callback;
            // each path that should close calls Form.Close(true).
            e.Cancel = true;

			// Asks when the mode differs from the stored one, or in mode "1" when rows were
			// edited.
			if (this.szAllotType != szAllotTypeOld || (this.szAllotType == "1" && this.bIsModify))
			{
				// 给出提示   
				String szMsg = "数据已改动，是否保存？";
                String[] arrBtn = new String[] { "  是  ", "  否  ", " 取消 " };

                MessageBox.Ask(szMsg, arrBtn,
                    delegate(int res)
                    {
                        switch (res)
                        {
                            case 0:
                                // If the save fails or finds nothing to save, the form stays open.
                                if (this.SaveData())
                                {
                                    String szMsg1 = "费用分配设置保存成功。";
                                    MessageBox.Show(szMsg1,
                                        delegate()
                                        {
                                            Form.Close(true);
                                        });
                                }
                                break;
                            case 1:
                                Form.Close(true);
                                break;
                            // Cancel leaves the form open.
                            case 2:
                                break;
                        }
                    });
            }
			else
			{
                Form.Close(true);
			}
		}

        #region 手工分配  grid  右击  列表将显示不能修改
        internal void gridHand_RowDoubleClick(object sender, EventArgs e)
        {
            if (this.Form.gridHand.SelectedRowData == null)
                return;

            // Manual rows can't be edited, so a double-click only shows this notice.
            MessageBox.Show("选择手工分配,列表中数据将不能操作。");
        }
        #endregion

		//20120801 帮助
		internal void btnHelp_Click(object sender, EventArgs e)
		{
            // Opens the help topic under this path.
            AppUtils.ExecHelp("工资管理/工资发放/工资分配设置", false);
		}

        #region 打印 打印汇总表 定制
        /// <summary>
        /// Nothing runs after the report.
        /// </summary>
        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {

        }

        protected virtual void LoadOldPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            PrintCommon.LoadOldPrintDetailData(ref e);
        }

        protected virtual void LoadCarpaPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            PrintCommon.LoadCarpaPrintDetailData(ref e);
        }

        protected virtual void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            PrintCommon.LoadPrintMasterData(ref e);
            
            MasterFieldData field = new MasterFieldData();
            // Adds a header field named after the checkbox's label, with a value of "是" or "否"
            // depending on whether it is checked.
            field.name = this.Form.cbHideDemission.Text; //"显示离职";
            field.dataField = field.name;
            field.value = this.Form.cbHideDemission.IsChecked ? "是" : "否";
            e.MasterFields.Add(field);
            e.MasterData[field.name] = field.value;
        }

        /// <summary>
        /// Runs SetBaseLocalRowData on each gridEtype row for employee and department, and rewrites
        /// a row only when that call returns true.
        /// </summary>
        private void ReSetPrintDataGrid()
        {
            CMXWGrid grid = this.Form.gridEtype as CMXWGrid;

            for (int i = 0; i < grid.RecordCount; i++)
            {
                IHashObject row = grid.GetRowData(i);

                if (CommonFunc.SetBaseLocalRowData(row, "employee", "etypeid", row.GetValue<string>("etypeid", "")))
                    grid.ModifyRowData(i, row, true);

                if (CommonFunc.SetBaseLocalRowData(row, "department", "dtypeid", row.GetValue<string>("dtypeid", "")))
                    grid.ModifyRowData(i, row, true);
            }
        }

        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Rows are refreshed first, then the header, then the details in the format the report
            // engine expects, and only then does DoReport run.
            ReSetPrintDataGrid();

            LoadPrintMasterData(ref e);

            if (e.Sender.IsUsingCarpaReport)
                LoadCarpaPrintDetailData(ref e);
            else
                LoadOldPrintDetailData(ref e);

            e.DoReport();
        }

        #endregion

        public GZPayAllotSetupAction(GZPayAllotSetupForm form) : base(form) { }
        public GZPayAllotSetupAction() : base() { }

		protected override GZPayAllotSetupForm CreateForm()
		{
			return GamlReader.LoadForm<GZPayAllotSetupForm>("WAManage/BusinessManage/Pay/GZPayAllotSetup.gaml");
		}
    }
}
