/*
 * Loads a tab-separated bill export file into a grid, checks it on the server in batches of 1000
 * rows, and then imports it. DoOpenClick checks that the first line contains billTitle and turns
 * each later line into a row of openedDataSoruce, which is shown under 48 generic columns.
 * DoImportClick swaps in the result columns and starts CheckSaveData, which sends one batch at a
 * time and collects the returned rows. If every batch passes, ImportData sends openedDataSoruce
 * with a procedure name. Otherwise the checked rows are shown, and double-click handlers let the
 * user pick replacement records, which are written into openedDataSoruce. Grid row i and
 * openedDataSoruce row i must refer to the same record.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.IO;

using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary;
using ClientCommonLibrary.Common;
using CommonClient.Selector;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class ImportBillDataAction : PageAction<ImportBillDataForm, ImportBillDataServiceProxy>
    {
        /// <summary>
        /// Runs the base initialization, then builds the placeholder columns and turns off column
        /// reordering.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            this.IniGrid();

            this.Form.grid.AllowReorder = false;
        }

        /// <summary>
        /// 初始化列表字段项
        /// </summary>
        private void IniGrid()
        {
            // The status label stays hidden until a check starts.
            this.Form.labState.IsVisible = false;

            this.Form.grid.Columns.Clear();
            // Runs i = 1..48, so it makes the columns zd1 to zd48. Field 0 of each file line goes
            // to "no" and is shown as the row number, not as a column. Fields past 48 are kept in
            // the row but get no column.
            for (int i = 1; i < 49; i++)
            {
                TextColumn column = new TextColumn();
                column.Caption = string.Format("字段{0}", i);
                column.DataField = string.Format("zd{0}", i);

                this.Form.grid.Columns.Add(column);
            }
        }

        /// <summary>
        /// Matched as a substring of the first file line, so the header may carry other text around
        /// it.
        /// </summary>
        private string billTitle = "财贸双全系列18.5业务单据";
        internal void DoOpenClick(object sender, EventArgs e)
        {
            // Create an instance of the open file dialog box.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            // Set filter options and filter index.
            openFileDialog1.Filter = "Text Files(*.txt)|*.txt";
            openFileDialog1.FilterIndex = 1;

            openFileDialog1.Multiselect = false;

            // Call the ShowDialog method to show the dialog box.
            bool? userClickedOK = openFileDialog1.ShowDialog();

            // ShowDialog returns a nullable bool, and only true means the user confirmed a file.
            if (userClickedOK == true)
            {
                // Open the selected file to read.
                StreamReader reader = openFileDialog1.File.OpenText();

                //检查该文件是否为有效的业务单据导出文件
                string txtLine = reader.ReadLine();
                // A file whose first line is missing or lacks the title is rejected, and the
                // reader is closed before returning.
                if (txtLine == null || txtLine.IndexOf(billTitle) < 0)
                {
                    MessageBox.Show("该文件不是有效的业务单据文件。");
                    reader.Close();

                    return;
                }

                //创建列字段头功能
                IniGrid();

                //按行读读取文件，并平铺显示
                this.openedDataSoruce = new HashObjectList();
                // Every remaining line becomes a row, blank lines included. Split always returns
                // at least one element, so a blank line gives a row with only "no" set to an empty
                // string.
                while (!reader.EndOfStream)
                {
                    // Tab is the only delimiter. Empty fields between two tabs are kept, so field
                    // positions stay fixed.
                    string[] fileds = reader.ReadLine().Split('\t');
                    this.openedDataSoruce.Add(this.CreateRowData(fileds));
                }

                // The grid shows the same list object that the checks and fixes read, so row
                // indexes match until SaveData rebinds the grid.
                this.Form.grid.DataSource = this.openedDataSoruce;

                // The reader is closed only after the whole file is read. The invalid-header
                // branch closes it separately.
                reader.Close();
            }
        }

        /// <summary>
        /// Rows read from the opened file. Every batch check and the final import read from it, and
        /// the fix handlers overwrite its name and code fields. It is null until a valid file has
        /// been opened.
        /// </summary>
        private HashObjectList openedDataSoruce;

        /// <summary>
        /// 创建列表行数据
        /// </summary>
        /// <param name="fileds">所有字段值</param>
        private HashObject CreateRowData(string[] fileds)
        {
            HashObject row = new HashObject();
            // Example: the line "12\tA\tB" gives no = "12", zd1 = "A" and zd2 = "B", so field i
            // lands in zd{i}.
            row["no"] = fileds[0];

            for (int i = 1; i < fileds.Length; i++)
            {
                row[string.Format("zd{0}", i)] = fileds[i];
            }

            return row;
        }

        //执行导入
        internal void DoImportClick(object sender, EventArgs e)
        {
            this.SaveData();
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        private void SaveData()
        {
            // Does nothing if no file has been loaded. After a failed check the grid holds the
            // checked rows, so a second import click checks the corrected source again.
            if (this.Form.grid.DataSource == null || this.Form.grid.DataSource.Count == 0) return;

            //清除列表列数据源
            this.Form.grid.Columns.Clear();
            // The 48 file columns are replaced by 12 lookup columns that can be double-clicked and
            // a read-only result column.
            this.Form.grid.DataSource = null;

            //创建空值显示列
            AddColumnField("会计科目", "atype", new EventHandler(this.AtypeColumn_DoubleClick));
            AddColumnField("往来单位", "btype", new EventHandler(this.BtypeColumn_DoubleClick));
            AddColumnField("结算单位", "settlebtype", new EventHandler(this.Btype2Column_DoubleClick));
            AddColumnField("职员", "etype", new EventHandler(this.EtypeColumn_DoubleClick));
            AddColumnField("仓库", "ktype", new EventHandler(this.KtypeColumn_DoubleClick));
            AddColumnField("存货父类", "parptypeid", new EventHandler(this.ParPtypeColumn_DoubleClick));
            AddColumnField("部门", "dtype", new EventHandler(this.DtypeColumn_DoubleClick));
            AddColumnField("存货", "ptype", new EventHandler(this.PtypeColumn_DoubleClick));
            AddColumnField("出入库类型", "outintype", new EventHandler(this.GPtypeColumn_DoubleClick));
            AddColumnField("自定义项1", "custom1", new EventHandler(this.C1Column_DoubleClick));
            AddColumnField("自定义项2", "custom2", new EventHandler(this.C2Column_DoubleClick));
            AddColumnField("项目", "mtype", new EventHandler(this.MtypeColumn_DoubleClick));
            AddColumnField("检查结果", "result", null);

            //检查数据
            this.Form.labState.Text = "正在进行数据合法性检查.....";
            this.Form.labState.IsVisible = true;
            this.Service.ShowWaiting(null, "");

            // Starts the batch chain at batch 0, with an empty accumulator and success assumed
            // until a batch reports otherwise.
            this.CheckSaveData(new HashObjectList(), 0, true);
        }

        private void CheckSaveData(HashObjectList tempData, int index, bool isSucceed)
        {
            // Integer division gives the last batch index. Example: 2500 rows give sendNumber = 2,
            // so batches 0, 1 and 2 cover rows 0–999, 1000–1999 and 2000–2499.
            int sendNumber = this.openedDataSoruce.Count / 1000;

            int len = 1000;
            // Cuts the last batch to the rows that remain: with 2500 rows, batch 2 gets 2500 −
            // 2000 = 500.
            if (len > this.openedDataSoruce.Count - index * 1000)
                len = this.openedDataSoruce.Count - index * 1000;

            // The next batch is requested only inside this callback, so batches run one after
            // another and tempData collects the results in order.
            this.Service.CheckData(this.openedDataSoruce.GetRange(index * 1000, len), delegate(IHashObject result)
            {
                tempData.AddRange(result.GetValue<HashObjectList>("dataSource"));

                // Once a batch reports failure the flag stays false: the overall result is the AND
                // of all batches.
                if (isSucceed) isSucceed = result.GetValue<bool>("isSucceed");
                index += 1;
                if (index <= sendNumber)
                {
                    this.CheckSaveData(tempData, index, isSucceed);
                }
                else
                {
                    // The grid shows the rows the server returned, with their result text and
                    // color entries, and not openedDataSoruce.
                    this.Form.grid.DataSource = tempData;
                    if (!isSucceed)
                    {
                        // Nothing is imported. The yellow cells are the ones the double-click
                        // handlers can fix.
                        MessageBox.Show("存在非法数据不能导入。\n请双击黄色的单元格修改非法数据（或者检查数据文件）。");
                        this.Form.labState.IsVisible = false;
                    }
                    else
                    {
                        this.Form.labState.Text = "正在将单据数据导入数据库.....";
                        this.Service.ShowWaiting(null, "");

                        // The procedure name comes from HookObject and is passed to the server
                        // together with the rows.
                        string procedure = HookObject.HookGetImportBillDetailProcName(34);
                        // Imports openedDataSoruce, with any fixes already applied, rather than
                        // the checked rows shown in the grid. The callback reports the count the
                        // server returns.
                        this.Service.ImportData(this.openedDataSoruce, procedure, delegate(int importCount)
                                          {
                                              this.Form.labState.Text = string.Format("数据写入完成，有{0}条记录引入。", importCount);
                                              MessageBox.Show(this.Form.labState.Text);
                                          });
                    }
                }
            });
        }

        /// <summary>
        /// 增加数据数据显示列
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="dataField"></param>
        private void AddColumnField(string caption, string dataField, EventHandler fieldDoubleClick)
        {
            TextColumn column = new TextColumn();
            column.Caption = caption;
            column.DataField = dataField;

            // A null handler, as for the result column, leaves the column with no double-click
            // action.
            if (fieldDoubleClick != null)
                column.DoubleClick += fieldDoubleClick;

            this.Form.grid.Columns.Add(column);
        }

        /// <summary>
        /// Wraps a color name as { Name = colorName }, which is the shape DoCellRendering reads
        /// from the "{field}color" entries.
        /// </summary>
        private HashObject GetColor(string colorName)
        {
            HashObject color = new HashObject();
            color["Name"] = colorName;

            return color;
        }

        /// <summary>
        /// 判断是否存在
        /// </summary>
        /// <returns></returns>
        private bool CheckIsExist(string rowField)
        {
            // Returns true when the selected cell needs no fix, so each handler exits early. An
            // empty cell counts as fine.
            string rowValue = this.Form.grid.SelectedRowData.GetValue<string>(rowField, "");
            if (rowValue == "") return true;

            // ":不存在" is four characters long, so the last four characters decide whether the cell
            // was flagged as missing.
            return rowValue.Substring(rowValue.Length - 4, 4) != ":不存在";
        }

        /// <summary>
        /// 修改字段值
        /// </summary>
        /// <param name="rowField"></param>
        /// <param name="nameField"></param>
        /// <param name="userCodeField"></param>
        /// <param name="vaule"></param>
        private void ModifyCellData(string rowField, string nameField, string userCodeField, BaseInfo vaule)
        {
            // The name and code to match come from the source row at the grid's selected index.
            // Every source row with the same name, and the same code when a code field is given,
            // is then changed to the chosen record. Example: fixing "A" with code "01" also fixes
            // every other row holding "A"/"01".
            string baseName = this.openedDataSoruce[this.Form.grid.SelectedRowIndex].GetValue<string>(nameField);
            string baseNoValue = "";
            // An empty userCodeField means rows are matched on name alone, as the out/in type
            // handler does.
            if (userCodeField != "")
                baseNoValue = this.openedDataSoruce[this.Form.grid.SelectedRowIndex].GetValue<string>(userCodeField);

            for (int i = 0; i < this.Form.grid.DataSource.Count; i++)
            {
                // The display row is changed separately from the source row: the grid row gets the
                // "FullName:存在" text and a white color, and the source row gets the new name and
                // code.
                IHashObject newRow = this.Form.grid.DataSource[i] as HashObject;

                if (this.openedDataSoruce[i].GetValue<string>(nameField) == baseName
                    && (userCodeField == "" || this.openedDataSoruce[i].GetValue<string>(userCodeField) == baseNoValue))
                {
                    newRow[rowField] = string.Format("{0}:存在", vaule.FullName);
                    newRow[string.Format("{0}color", rowField)] = GetColor("White");

                    this.openedDataSoruce[i][nameField] = vaule.FullName;
                    if (userCodeField != "")
                        this.openedDataSoruce[i][userCodeField] = vaule.UserCode;

                    // Pushes the edited display row back into the grid so the cell text and color
                    // refresh.
                    this.Form.grid.ModifyRowData(i, newRow, true);
                }
            }
        }

        #region 双击显示列事件处理

        private void AtypeColumn_DoubleClick(object sender, EventArgs e)
        {
            if (this.CheckIsExist("atype")) return;

            SelectorIntf.SelectAtype(null, new List<BaseSelectOption>(), delegate(List<BaseInfo> result)
            {
                // Account cells map to name zd3 and code zd4 in the source row.
                this.ModifyCellData("atype", "zd3", "zd4", result[0]);
            });
        }

        private void BtypeColumn_DoubleClick(object sender, EventArgs e)
        {
            if (this.CheckIsExist("btype")) return;

            string vctype = this.Form.grid.SelectedRowData.GetValue<string>("vchtype", "");
            // The selector depends on the row's vchtype. Values 6, 34 and 150 use SelectBStype,
            // the "140, 141" list uses SelectBtype, and any other value uses SelectBCtype. Every
            // branch writes zd6 and zd5.
            if (AppUtils.CheckExists(vctype, "6,34,150"))
            {
                //商品销售类
                SelectorIntf.SelectBStype(null, new List<BaseSelectOption>() { BaseSelectOption.可为空 }, delegate(List<BaseInfo> result)
                {
                    this.ModifyCellData("btype", "zd6", "zd5", result[0]);
                });
            }
            else if (AppUtils.CheckExists(vctype, "140, 141"))
            {
                //其它出入库
                SelectorIntf.SelectBtype(null, new List<BaseSelectOption>(), delegate(List<BaseInfo> result)
                {
                    this.ModifyCellData("btype", "zd6", "zd5", result[0]);
                });
            }
            else
            {
                //其它
                SelectorIntf.SelectBCtype(null, new List<BaseSelectOption>() { BaseSelectOption.可为空 }, delegate(List<BaseInfo> result)
                {
                    this.ModifyCellData("btype", "zd6", "zd5", result[0]);
                });
            }
        }

        private void Btype2Column_DoubleClick(object sender, EventArgs e)
        {
            if (this.CheckIsExist("settlebtype")) return;

            // Uses the same selector branches as the btype handler, but writes the settlement pair
            // zd21 and zd20.
            string vctype = this.Form.grid.SelectedRowData.GetValue<string>("vchtype", "");
            if (AppUtils.CheckExists(vctype, "6,34,150"))
            {
                //商品销售类
                SelectorIntf.SelectBStype(null, new List<BaseSelectOption>() { BaseSelectOption.可为空 }, delegate(List<BaseInfo> result)
                {
                    this.ModifyCellData("settlebtype", "zd21", "zd20", result[0]);
                });
            }
            else if (AppUtils.CheckExists(vctype, "140, 141"))
            {
                //其它出入库
                SelectorIntf.SelectBtype(null, new List<BaseSelectOption>(), delegate(List<BaseInfo> result)
                {
                    this.ModifyCellData("settlebtype", "zd21", "zd20", result[0]);
                });
            }
            else
            {
                //其它
                SelectorIntf.SelectBCtype(null, new List<BaseSelectOption>() { BaseSelectOption.可为空 }, delegate(List<BaseInfo> result)
                {
                    this.ModifyCellData("settlebtype", "zd21", "zd20", result[0]);
                });
            }
        }

        private void EtypeColumn_DoubleClick(object sender, EventArgs e)
        {
            if (this.CheckIsExist("etype")) return;

            List<BaseSelectOption> options = new List<BaseSelectOption>();
            options.Add(BaseSelectOption.可为空);
            options.Add(BaseSelectOption.停用);

            SelectorIntf.SelectEtype(null, options, delegate(List<BaseInfo> result)
            {
                // Employee cells map to name zd8 and code zd7.
                this.ModifyCellData("etype", "zd8", "zd7", result[0]);
            });
        }

        private void KtypeColumn_DoubleClick(object sender, EventArgs e)
        {
            if (this.CheckIsExist("ktype")) return;

            List<BaseSelectOption> options = new List<BaseSelectOption>();
            options.Add(BaseSelectOption.可为空);
            options.Add(BaseSelectOption.停用);

            SelectorIntf.SelectKtype(null, options, delegate(List<BaseInfo> result)
            {
                this.ModifyKtypeData(result[0]);
            });
        }

        /// <summary>
        /// Warehouse fields sit in different columns depending on the row's zd1 value. "p" uses
        /// zd9/zd10 and "p1" uses zd27/zd26, each pair being (name, code). The value is lowercased
        /// before lookup, so "P" also matches.
        /// </summary>
        private void ModifyKtypeData(BaseInfo vaule)
        {
            IHashObject baseno = new HashObject
            {
                {"p", new string[] { "zd9", "zd10" }},
                {"p1", new string[] { "zd27", "zd26" }}
            };

            //标题
            string baseid = this.openedDataSoruce[this.Form.grid.SelectedRowIndex].GetValue<string>("zd1", "").ToLower();
            // A selected row whose zd1 is not a known layout is left unchanged.
            if (baseno.GetValue<string[]>(baseid, null) == null) return;
            //名称
            string baseName = this.openedDataSoruce[this.Form.grid.SelectedRowIndex][baseno.GetValue<string[]>(baseid)[0]].ToString();
            //编码
            string BaseNoValue = this.openedDataSoruce[this.Form.grid.SelectedRowIndex][baseno.GetValue<string[]>(baseid)[1]].ToString();

            string baseNos = "";
            string baseValues = "";
            for (int i = 0; i < this.Form.grid.DataSource.Count; i++)
            {
                IHashObject newRow = this.Form.grid.DataSource[i] as HashObject;

                baseid = this.openedDataSoruce[i].GetValue<string>("zd1", "").ToLower();
                // Rows with an empty or unmapped zd1 are skipped. Other rows are matched with their
                // own field pair, so a fix can reach rows stored under either layout.
                if (!string.IsNullOrEmpty(baseid) && baseno.GetValue<string[]>(baseid, null) != null)
                {
                    baseNos = baseno.GetValue<string[]>(baseid)[0];
                    baseValues = baseno.GetValue<string[]>(baseid)[1];

                    // Each row is compared through its own layout's pair against the selected
                    // row's name and code, and on a match it is overwritten in those same fields.
                    if (this.openedDataSoruce[i].GetValue<string>(baseNos) == baseName
                        && this.openedDataSoruce[i].GetValue<string>(baseValues) == BaseNoValue)
                    {
                        newRow["ktype"] = string.Format("{0}:存在", vaule.FullName);
                        newRow[string.Format("{0}color", "ktype")] = GetColor("White");

                        this.openedDataSoruce[i][baseNos] = vaule.FullName;
                        this.openedDataSoruce[i][baseValues] = vaule.UserCode;

                        this.Form.grid.ModifyRowData(i, newRow, true);
                    }
                }
            }
        }

        private void ParPtypeColumn_DoubleClick(object sender, EventArgs e)
        {
            if (this.CheckIsExist("parptypeid")) return;

            List<BaseSelectOption> options = new List<BaseSelectOption>();
            options.Add(BaseSelectOption.可为空);
            options.Add(BaseSelectOption.停用);
            options.Add(BaseSelectOption.允许选择父节点);

            SelectorIntf.SelectPtype(null, options, delegate(List<BaseInfo> result)
            {
                // The parent-category selector allows parent nodes and writes zd16 (name) and zd17
                // (code).
                this.ModifyCellData("parptypeid", "zd16", "zd17", result[0]);
            });
        }

        private void PtypeColumn_DoubleClick(object sender, EventArgs e)
        {
            if (this.CheckIsExist("ptype")) return;

            List<BaseSelectOption> options = new List<BaseSelectOption>();
            options.Add(BaseSelectOption.可为空);
            options.Add(BaseSelectOption.停用);

            SelectorIntf.SelectPtype(null, options, delegate(List<BaseInfo> result)
            {
                // Product cells map to name zd4 and code zd3.
                this.ModifyCellData("ptype", "zd4", "zd3", result[0]);
            });
        }

        private void DtypeColumn_DoubleClick(object sender, EventArgs e)
        {
            if (this.CheckIsExist("dtype")) return;

            List<BaseSelectOption> options = new List<BaseSelectOption>();
            options.Add(BaseSelectOption.可为空);
            options.Add(BaseSelectOption.停用);

            SelectorIntf.SelectDtype(null, options, delegate(List<BaseInfo> result)
            {
                // Department cells map to name zd19 and code zd18.
                this.ModifyCellData("dtype", "zd19", "zd18", result[0]);
            });
        }

        private void MtypeColumn_DoubleClick(object sender, EventArgs e)
        {
            if (this.CheckIsExist("mtype")) return;

            List<BaseSelectOption> options = new List<BaseSelectOption>();
            options.Add(BaseSelectOption.可为空);
            options.Add(BaseSelectOption.停用);

            SelectorIntf.SelectMtype(null, options, delegate(List<BaseInfo> result)
            {
                // Project cells map to name zd23 and code zd22.
                this.ModifyCellData("mtype", "zd23", "zd22", result[0]);
            });
        }

        private void GPtypeColumn_DoubleClick(object sender, EventArgs e)
        {
            IHashObject hdj = this.Form.grid.SelectedRowData;

            if (this.CheckIsExist("outintype")) return;

            IHashObject options = new HashObject();
            options["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.可为空, BaseSelectOption.入库, BaseSelectOption.出库, BaseSelectOption.停用 };

            //单据类型
            int vchtype = hdj.GetValue<int>("vchtypecol", 140);

            options["vchtype"] = vchtype;

            // Unlike the other selectors, this one takes a HashObject that carries the option list
            // and the bill type together.
            SelectorIntf.SelectOtype(null, options, delegate(List<BaseInfo> result)
            {
                // An empty code field means out/in type cells are matched and updated on the zd24
                // name alone.
                this.ModifyCellData("outintype", "zd24", "", result[0]);
            });
        }

        private void C1Column_DoubleClick(object sender, EventArgs e)
        {
            if (this.CheckIsExist("custom1")) return;

            SelectorEdit selHuoWei = new SelectorEdit();

            List<BaseSelectOption> options = new List<BaseSelectOption>();
            options.Add(BaseSelectOption.可为空);
            options.Add(BaseSelectOption.停用);

            SelectorIntf.SelectCT1(selHuoWei, options, delegate(List<BaseInfo> result)
            {
                // custom1 cells map to name zd19 and code zd18.
                this.ModifyCellData("custom1", "zd19", "zd18", result[0]);
            });
        }

        private void C2Column_DoubleClick(object sender, EventArgs e)
        {
            if (this.CheckIsExist("custom2")) return;

            SelectorEdit selHuoWei = new SelectorEdit();

            List<BaseSelectOption> options = new List<BaseSelectOption>();
            options.Add(BaseSelectOption.可为空);
            options.Add(BaseSelectOption.停用);

            SelectorIntf.SelectCT2(selHuoWei, options, delegate(List<BaseInfo> result)
            {
                // custom2 cells map to name zd21 and code zd20.
                this.ModifyCellData("custom2", "zd21", "zd20", result[0]);
            });
        }

        private void C3Column_DoubleClick(object sender, EventArgs e)
        {
            if (this.CheckIsExist("custom3")) return;

            SelectorEdit selHuoWei = new SelectorEdit();

            List<BaseSelectOption> options = new List<BaseSelectOption>();
            options.Add(BaseSelectOption.可为空);
            options.Add(BaseSelectOption.停用);

            SelectorIntf.SelectCT3(selHuoWei, options, delegate(List<BaseInfo> result)
            {
                this.ModifyCellData("custom3", "zd23", "zd22", result[0]);
            });
        }

        private void C4Column_DoubleClick(object sender, EventArgs e)
        {
            if (this.CheckIsExist("custom4")) return;

            SelectorEdit selHuoWei = new SelectorEdit();

            List<BaseSelectOption> options = new List<BaseSelectOption>();
            options.Add(BaseSelectOption.可为空);
            options.Add(BaseSelectOption.停用);

            SelectorIntf.SelectCT4(selHuoWei, options, delegate(List<BaseInfo> result)
            {
                this.ModifyCellData("custom4", "zd25", "zd24", result[0]);
            });
        }

        #endregion

        #region 行数据处理

        /// <summary>
        /// 自定义返回行编号
        /// </summary>
        internal void DoGetRowNo(object sender, DataGridGetRowNoEventArgs e)
        {
            // Shows the file's first field as the row label. If it is missing or empty, the grid
            // keeps its own numbering.
            string rowNo = (e.RowData as HashObject).GetValue<string>("no", "");
            if (rowNo != "")
                e.RowNo = rowNo;
        }

        /// <summary>
        /// 为列表中有编码存在的单元格添加背景色
        /// </summary>
        internal void DoCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            // Reads row["{DataField}color"]["Name"], so the "btype" column reads btypecolor. A
            // missing entry counts as White, and only a non-white color changes the background.
            string color = (e.RowData as HashObject).GetValue<HashObject>(string.Format("{0}color", e.Column.DataField), new HashObject()).GetValue<string>("Name", "White");
            if (color != "White")
                e.BackColor = color;
        }
        #endregion

        //关闭
        internal void DoCloseClick(object sender, EventArgs e)
        {
            this.Form.DoCancel();
        }

        //帮助
        internal void HClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("文件/业务单据导入导出", false);
        }

        #region 场景构造方法和创建场景方法
        public ImportBillDataAction(ImportBillDataForm form)
            : base(form)
        {
        }

        public ImportBillDataAction()
        {
        }

        protected override ImportBillDataForm CreateForm()
        {
            // The form layout is loaded from this GAML resource path.
            return GamlReader.LoadForm<ImportBillDataForm>("SysMaintainManage/BusinessManage/ImportBillData.gaml");
        }
        #endregion
    }
}
