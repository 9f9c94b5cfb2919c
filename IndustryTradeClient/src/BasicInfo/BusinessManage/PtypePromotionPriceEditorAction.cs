/*
 * Edits quantity-tiered promotional prices. The upper grid (ptypeGrid) lists stock items, and the
 * lower grid (levelGrid) shows the quantity bands of the selected item. Each item row carries a
 * guid, and ptypeLevelData keeps that row's band list under the guid. LoadLevelDataByDict copies a
 * cached list into levelGrid when the selection changes, and AddLevelDataToDictionary copies
 * levelGrid back into the cache when the band grid loses focus or a band is deleted. Cell handlers
 * validate each band edit and chain each band's lower bound to the previous band's upper bound,
 * with "＋∞" marking the open last band. Saving validates the header and rows, checks the server
 * for conflicts, then sends every band as one XML string with the header fields. The flags
 * isEdited and levelLegal decide whether close requests prompt and whether a selection change is
 * allowed.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ClientCommonLibrary.Common;
using CommonClient.Selector;
using CommonClient.Message;

using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Grasp.IndustryTrade.Controls.CMControls;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    /// <summary>
    /// Form and Service come from the PageAction base. Form is the editor whose grids and editors
    /// are read directly, and Service is the server proxy used for number checks, duplicate
    /// lookups, unit and price lookups, and the save call.
    /// </summary>
    public class PtypePromotionPriceEditorAction : PageAction<PtypePromotionPriceEditorForm, IndustryTradeServer.BasicInfo.BusinessManage.Proxy.PtypePromotionPriceEditorServiceProxy>
    {
        /// <summary>
        /// This is the template for a fresh item's only band: quantity 0 up to ＋∞, with zero price
        /// and zero discount. Callers always use Clone() of it, both when resetting band 0 after a
        /// delete and when seeding a newly picked item, so the template itself never enters a grid
        /// or the cache.
        /// </summary>
        private readonly IHashObject DefaultLevelData = new HashObject()
        {
            { "rowno", 1 },
            { "lowerqty", "0" },
            { "higherqty", "＋∞" },
            { "saleprice", 0 },
            { "discount", 0 }
        };
        /// <summary>
        /// This is the index of the ptypeGrid row whose bands levelGrid currently shows.
        /// Write-backs to the cache (DoLevelLostFocus, DoLevelDeleteOneRow) target this index, not
        /// the live selection. It is updated only after a selection change passes the levelLegal
        /// check, and then again after a sort.
        /// </summary>
        private int oldRowIndex = 0;
        /// <summary>
        /// Each value is that row's band list. Every band has rowno (1-based), lowerqty, higherqty
        /// (a number or the Positive_Infinity marker), saleprice and discount.
        /// </summary>
        private Dictionary<string, IHashObjectList> ptypeLevelData = new Dictionary<string, IHashObjectList>();   // 为每个存货建立阶梯式价格数据缓存，以guid为key值
        /// <summary>
        /// This counts the saves that succeeded while the form was open. ExitForm uses it to end
        /// with DoOk instead of a plain close when anything was saved.
        /// </summary>
        private int addCount = 0;
        /// <summary>
        /// The band handlers set this to false on entry and back to true only when the new value is
        /// accepted. DoSelectionChanged reads it to decide whether the item selection may move.
        /// </summary>
        private bool levelLegal = true; // 添加缓存中 的数量级次数据的合法性
        /// <summary>
        /// This marker is stored in higherqty of the last band. PackagePtypeXml sends it to the
        /// server as 0, and InitLevelDataDictionary turns a stored 0 back into this marker.
        /// </summary>
        private const string Positive_Infinity = "＋∞";
        /// <summary>
        /// DoDateGotFocus captures the date editor's text here. DoDateLostFocus puts it back if the
        /// new text does not parse as a date.
        /// </summary>
        private string editedDateOldValue = string.Empty;
        // bug #13138 批量录入时，存货各项信息也被复制了，标识是否关闭按钮
        private bool isCloseBtnClick = false;
        /// <summary>
        /// This is true once anything changes. It starts true in copy mode, because copied data
        /// counts as unsaved. DoClose and DoClosing ask whether to save only while it is set, and
        /// ClearData resets it.
        /// </summary>
        private bool isEdited;
        /// <summary>
        /// This holds the copy source's item rows, cloned once at start-up. Save-and-continue in
        /// copy mode refreshes ptypeGrid from this list, so every new document starts from the same
        /// items.
        /// </summary>
        private IHashObjectList sourcePtypeData;
        // 获得一个不重名的guid
        private string NewGuid
        {
            get
            {
                // A fresh Guid is checked against the cache keys. On a clash the getter calls
                // itself again until it produces an unused key.
                string guidkey = Guid.NewGuid().ToString();
                if (this.ptypeLevelData.ContainsKey(guidkey))
                {
                    return this.NewGuid;
                }
                else
                {
                    return guidkey;
                }
            }
        }

        public PtypePromotionPriceEditorAction(PtypePromotionPriceEditorForm form)
            : base(form)
        {
        }

        public PtypePromotionPriceEditorAction()
            : base()
        {
        }

        /// <summary>
        /// Builds the form from its GAML layout file on first use of the action.
        /// </summary>
        protected override PtypePromotionPriceEditorForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<PtypePromotionPriceEditorForm>("BasicInfo/BusinessManage/PtypePromotionPriceEditor.gaml");
        }

        /// <summary>
        /// Controls are configured before data is loaded, so the extra item columns already exist
        /// when rows arrive.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.InitFormCtrl();
            this.InitFormData();
        }

        #region 载入窗体阶段
        private void InitFormCtrl()
        {
            // HasRight comes from the server context. Without it, neither grid offers the
            // right-click delete menu, so rows can only be cleared by emptying the item code.
            Boolean hasRight = Convert.ToBoolean(this.ServerContext["HasRight"]);
            if (hasRight == true)
            {
                // 捆绑右键菜单
                this.Form.ptypeGrid.PopopMenuLoading += new EventHandler<XWGridPopopMenuEventArgs>(DoPtypePopopMenuLoading);
                this.Form.levelGrid.PopopMenuLoading += new EventHandler<XWGridPopopMenuEventArgs>(DoLevelPopopMenuLoading);
            }
            // CanPrint is a page parameter that defaults to false. It switches export and report
            // distribution on or off for both grids together.
            Boolean isCanPrint = PageParams.GetValue<bool>("CanPrint", false);
            this.Form.ptypeGrid.AllowExport = isCanPrint;
            this.Form.ptypeGrid.AllowDistributingReport = isCanPrint;
            this.Form.levelGrid.AllowExport = isCanPrint;
            this.Form.levelGrid.AllowDistributingReport = isCanPrint;

            // 添加table列
            this.AddPtypeColumns(this.Form.ptypeGrid);
        }

        /// <summary>
        /// The work is queued on the form's dispatcher. It covers three cases: a new document
        /// (Vchcode 0) gets today's logon date in all three date editors and the current operator
        /// as maker; a new document copied from another (SourceVchcode &gt; 0) also takes the
        /// source's items and header fields; an existing document shows its saved customer.
        /// </summary>
        private void InitFormData()
        {
            //打开窗体
            Form.Dispatcher.BeginInvoke(() =>
            {
                if (this.PageParams.GetValue<Int32>("Vchcode", 0) == 0)
                {
                    this.Form.edtBillDate.Value = GlobalStaticParams.CurrLogOnDate;
                    this.Form.edtBeginDate.Value = GlobalStaticParams.CurrLogOnDate;
                    this.Form.edtEndDate.Value = GlobalStaticParams.CurrLogOnDate;
                    this.Form.edtMaker.Text = GlobalStaticParams.CurrOperatorName;
                    // In copy mode the source item rows are cloned into sourcePtypeData, and the
                    // source header's dates, summary and tax flag are copied. Bands are loaded
                    // later in DoFormLoaded.
                    if (this.PageParams.GetValue<Int32>("SourceVchcode") > 0)
                    {
                        this.sourcePtypeData = CloneList(this.ServerContext["PtypeDataSource"] as IList);
                        this.LoadCopyHeadData();
                    }
                }
                else
                {
                    // When editing an existing document, this code sets only the customer
                    // selector's id and display text from TitleData.
                    IHashObject titleData = this.ServerContext["TitleData"] as HashObject;
                    this.Form.edtBType.Value = titleData.GetValue<string>("btypeid");
                    this.Form.edtBType.Text = titleData.GetValue<string>("bfullname");
                }
                // Only copy mode starts dirty. Closing a copied but untouched form therefore still
                // asks whether to save.
                this.isEdited = (this.PageParams.GetValue<Int32>("SourceVchcode") > 0)? true : false;
            });
        }

        /// <summary>
        /// This runs both at start-up and after save-and-continue in copy mode. If SourceTitleData
        /// is absent, the current header values stay unchanged.
        /// </summary>
        private void LoadCopyHeadData()
        {
            IHashObject sourceHeadData = this.ServerContext["SourceTitleData"] as HashObject;
            if (sourceHeadData != null)
            {
                this.Form.edtBeginDate.Value = sourceHeadData["begindate"];
                this.Form.edtEndDate.Value = sourceHeadData["enddate"];
                this.Form.edtSummary.Value = sourceHeadData["summary"];
                this.Form.chkTaxPrice.IsChecked = sourceHeadData.GetValue<bool>("istaxprice", false);
            }
        }

        /// <summary>
        /// Builds a new list holding Clone(true) of each row. Every element of sourceList is cast
        /// to IHashObject, so any other element type throws InvalidCastException.
        /// </summary>
        private IHashObjectList CloneList(IList sourceList)
        {
            IHashObjectList cloneList = new HashObjectList();
            foreach (IHashObject rowData in sourceList)
            {
                cloneList.Add(rowData.Clone(true));
            }
            return cloneList;
        }

        /// <summary>
        /// Adds a single "delete one row" entry. It is disabled while ptypeGrid is read-only.
        /// </summary>
        internal void DoPtypePopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            //插入菜单组
            MenuItem newMenu;
            newMenu = new MenuItem();
            newMenu.Text = "删除一行";
            newMenu.Tag = 1;
            newMenu.BeginGroup = true;
            newMenu.Click += DoPtypeDeleteOneRow;
            newMenu.IsEnabled = !this.Form.ptypeGrid.IsReadOnly;
            e.PopupMenu.Items.Add(newMenu);
        }

        /// <summary>
        /// Blank rows, and rows without an item id, are ignored. Deleting asks for confirmation
        /// only when the row's bands hold data: more than one band, or a single band with a nonzero
        /// price or discount. For example, a row with only the default 0–＋∞ band at price 0 is
        /// deleted without asking.
        /// </summary>
        internal void DoPtypeDeleteOneRow(object sender, EventArgs e)
        {
            if (this.Form.ptypeGrid.IsEmptyRow(this.Form.ptypeGrid.SelectedRowIndex)) return;
            IHashObject rowData = this.Form.ptypeGrid.SelectedRowData;
            if (rowData == null) return;
            if (String.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;
            // GetRowGuid may assign a new guid here. A row that never had bands then has no cache
            // entry, and it is deleted directly in the final branch.
            string guid = this.GetRowGuid(this.Form.ptypeGrid.SelectedRowIndex);
            IHashObjectList dataList;
            if (this.ptypeLevelData.TryGetValue(guid, out dataList))
            {
                if ((dataList.Count == 1 && (!BasicFun.IsZero(dataList[0].GetValue<double>("saleprice")) || !BasicFun.IsZero(dataList[0].GetValue<double>("discount")))) || dataList.Count > 1)
                {
                    string AMessage = string.Format("是否删除第{0}行存货【{1}】及其数量价格信息数据？", this.Form.ptypeGrid.SelectedRowIndex + 1, rowData.GetValue<string>("pfullname"));
                    String[] AButtons = new String[] { "     是     ", "     否     " };
                    // Answer 0 is the first button. The cache entry is removed before the row, so
                    // no band list is left under a guid that has no row.
                    MessageBox.Ask(AMessage, AButtons, delegate(int yes)
                    {
                        if (yes == 0)
                        {
                            this.ptypeLevelData.Remove(guid);
                            DeletePtypeGridSelectedRow();
                        }
                    });
                }
                else
                {
                    this.ptypeLevelData.Remove(guid);
                    DeletePtypeGridSelectedRow();
                }
            }
            else
            {
                DeletePtypeGridSelectedRow();
            }
        }

        /// <summary>
        /// SelectionChanged is detached while rows move and reattached at the end, so
        /// DoSelectionChanged does not react to the intermediate selections. At 15 rows or fewer, a
        /// blank row is appended to replace the deleted one, so the row count stays the same. Above
        /// 15, the grid shrinks and MaxRowCount drops by one.
        /// </summary>
        private void DeletePtypeGridSelectedRow()
        {
            this.Form.ptypeGrid.SelectionChanged -= DoSelectionChanged;
            int oldSelectedRowIndex = this.Form.ptypeGrid.SelectedRowIndex;
            if (this.Form.ptypeGrid.RowCount > 15)
            {
                this.Form.ptypeGrid.DeleteSelectedRow();
                this.Form.ptypeGrid.MaxRowCount--;
            }
            else
            {
                this.Form.ptypeGrid.DeleteSelectedRow();
                this.Form.ptypeGrid.AppendRowData(null, true);
            }
            // The old index is kept if it still exists; otherwise the selection moves to the last
            // row. For example, with 20 rows and row 19 selected, the grid drops to 19 rows and
            // row 18 is selected.
            this.Form.ptypeGrid.SelectedRowIndex = this.Form.ptypeGrid.RowCount > oldSelectedRowIndex ? oldSelectedRowIndex : this.Form.ptypeGrid.RowCount - 1;
            // The band grid is reloaded for whichever row now holds the selection, which may be an
            // empty row. In that case levelGrid is cleared.
            this.LoadLevelDataByDict(this.Form.ptypeGrid.SelectedRowIndex);
            this.Form.ptypeGrid.SelectionChanged += DoSelectionChanged;
            this.isEdited = true;
        }

        /// <summary>
        /// Offers the same single delete entry on the band grid. Its enabled state follows
        /// ptypeGrid's read-only flag.
        /// </summary>
        internal void DoLevelPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            //插入菜单组
            MenuItem newMenu;
            newMenu = new MenuItem();
            newMenu.Text = "删除一行";
            newMenu.Tag = 1;
            newMenu.BeginGroup = true;
            newMenu.Click += DoLevelDeleteOneRow;
            newMenu.IsEnabled = !this.Form.ptypeGrid.IsReadOnly;
            e.PopupMenu.Items.Add(newMenu);
        }

        /// <summary>
        /// A band can only be removed together with every band after it, so the remaining bands
        /// stay contiguous. A blank band, or one without a lower bound, is ignored. The result is
        /// written back to the cache for the displayed item row.
        /// </summary>
        internal void DoLevelDeleteOneRow(object sender, EventArgs e)
        {
            if (this.Form.levelGrid.IsEmptyRow(this.Form.levelGrid.SelectedRowIndex)) return;
            IHashObject rowData = this.Form.levelGrid.SelectedRowData;
            if (rowData == null) return;
            if (string.IsNullOrEmpty(rowData.GetValue<string>("lowerqty"))) return;

            MessageBox.Ask("删除该行后，将会删除该行后的所有记录，是否继续？", new String[] { "     是     ", "     否     " }, delegate(int yes)
            {
                if (yes == 0)
                {
                    int oldSelectedRowIndex = this.Form.levelGrid.SelectedRowIndex;
                    // 选中的行之后的行全部删除
                    while (this.Form.levelGrid.RowCount >= (oldSelectedRowIndex + 1) && this.Form.levelGrid.RowCount > 1)
                    {
                        this.Form.levelGrid.DeleteRow(oldSelectedRowIndex);
                    }
                    // 将要删除的那行前一行(如果是0的话)设置为默认值，如果不是0的话，则将其“上整数”设置为“＋∞”
                    if (oldSelectedRowIndex > 0)
                    {
                        IHashObject dataRow = this.Form.levelGrid.GetRowData(oldSelectedRowIndex - 1);
                        // The surviving previous band becomes the last one, so its upper bound
                        // opens to ＋∞. With 0–10, 10–50, 50–∞, deleting the second band leaves a
                        // single 0–＋∞ band.
                        dataRow["higherqty"] = Positive_Infinity;
                        this.Form.levelGrid.ModifyRowData(oldSelectedRowIndex - 1, dataRow, true);
                    }
                    else
                    {
                        // When band 0 itself was deleted, the one remaining row is overwritten
                        // with a clone of the default band.
                        this.Form.levelGrid.ModifyRowData(oldSelectedRowIndex, this.DefaultLevelData.Clone(), true);
                    }
                    // The write-back targets oldRowIndex, the item row whose bands are on screen,
                    // not the current ptypeGrid selection.
                    this.AddLevelDataToDictionary(this.oldRowIndex);
                    this.isEdited = true;
                }
            });
        }

        /// <summary>
        /// This applies only when saved bands exist, in edit or copy mode. It builds the cache from
        /// LevelDataSource against the rows already bound to ptypeGrid, then selects the first row
        /// and shows its bands. The customer id "00000" is given the display text "全部客户".
        /// </summary>
        internal void DoFormLoaded(object sender, EventArgs e)
        {
            if (this.PageParams.GetValue<Int32>("SourceVchcode", 0) > 0 || this.PageParams.GetValue<Int32>("Vchcode", 0) > 0)
            {
                this.InitLevelDataDictionary(this.ServerContext["LevelDataSource"] as IList);
                this.Form.ptypeGrid.SelectedRowIndex = 0;
                this.oldRowIndex = 0;
                this.LoadLevelDataByDict(this.oldRowIndex);
                if (string.Equals(this.Form.edtBType.Value.ToString(), "00000")) this.Form.edtBType.Text = "全部客户";
            }
        }

        /// <summary>
        /// Works through every non-empty item row, making sure the row has a guid and a cache list.
        /// It then appends to that list each source band with the same ptypeid and nunit. An empty
        /// source returns before any guids are assigned.
        /// </summary>
        private void InitLevelDataDictionary(IList dataSource)
        {
            if (dataSource.Count == 0) return;
            for (Int32 i = 0; i <= this.Form.ptypeGrid.RowCount - 1; i++)
            {
                if (this.Form.ptypeGrid.IsEmptyRow(i)) continue;
                IHashObject recordData = this.Form.ptypeGrid.GetRowData(i);
                if (recordData == null) continue;
                string guid = this.GetRowGuid(i);
                if(!this.ptypeLevelData.ContainsKey(guid)) this.ptypeLevelData.Add(guid, new HashObjectList());
                IHashObjectList rowSourceList;
                if (this.ptypeLevelData.TryGetValue(guid, out rowSourceList))
                {
                    string ptypeId = recordData.GetValue<string>("ptypeid");
                    int ptypeUnit = recordData.GetValue<Int32>("nunit");
                    foreach (IHashObject levelData in dataSource)
                    {
                        // Matching uses both item id and unit, so one item listed under two units
                        // keeps two separate band lists.
                        if (levelData.GetValue<string>("ptypeid").Equals(ptypeId) && levelData.GetValue<Int32>("nunit") == ptypeUnit)
                        {
                            // The clone is rewritten, not the source row. LevelDataSource
                            // therefore keeps its numeric 0 and can be reloaded after
                            // save-and-continue.
                            IHashObject levelCopy = levelData.Clone();
                            // A stored upper bound of 0 means the band is open and is shown as ＋∞.
                            // Any other value becomes text in "G" format, so 100.5 shows as
                            // "100.5".
                            if (levelData.GetValue<Double>("higherqty") == 0)
                                levelCopy["higherqty"] = Positive_Infinity;
                            else
                                levelCopy["higherqty"] = levelData.GetValue<Double>("higherqty").ToString("G");
                            rowSourceList.Add(levelCopy);
                        }
                    }
                }
            }
        }

        // 由于阶梯式价格数据的guid是由存货数据集中存货数据上生成的，所以该函数应该存货数据集异常情况判断。
        private string GetRowGuid(int rowIndex)
        {
            // Blank or missing rows yield an empty string, which callers treat as "no bands". A
            // row without a guid gets a new one written into its data through ModifyRowData. So
            // any code that reads a guid, including checks, saves and loads, may change the grid
            // row.
            if (this.Form.ptypeGrid.IsEmptyRow(rowIndex)) return string.Empty;
            IHashObject recordData = this.Form.ptypeGrid.GetRowData(rowIndex);
            if (recordData == null) return string.Empty;
            if (!string.IsNullOrEmpty(recordData.GetValue<string>("guid", string.Empty)))
            {
                return recordData.GetValue<string>("guid");
            }
            else
            {
                string ret = this.NewGuid;
                recordData["guid"] = ret;
                this.Form.ptypeGrid.ModifyRowData(rowIndex, recordData, true);
                return ret;
            }
        }
        #endregion

        #region 保存数据阶段1

        /// <summary>
        /// Queued behind work already waiting on the levelGrid dispatcher. If CheckBeforeSave
        /// fails, nothing is sent.
        /// </summary>
        internal void DoSave(object sender, EventArgs e)
        {
            this.Form.levelGrid.Dispatcher.BeginInvoke(() =>
            {
                if (!CheckBeforeSave()) return;
                this.SaveData();
            });
        }

        /// <summary>
        /// Collects every problem into one MessageComm, shows it once, and passes only when no
        /// message was added.
        /// </summary>
        private bool CheckBeforeSave()
        {
            MessageComm checkMsgData = new MessageComm();
            bool allHasValue = true;
            // The three number checks form a chain: forbidden characters first, then empty, then a
            // server lookup for the same number on another document (the current Vchcode is passed
            // as the one to exclude). Only the first failing check reports. The length check below
            // runs independently.
            if (AppUtils.CheckExists2(this.Form.edtNumber.Text, "',~,`,!,@,#,$,%,^,&,*,\"")) checkMsgData.AddMsg("编号不能包含以下特殊符号： '', ~, `, !, @, #, $, %, ^, &, *, \"。");
            else if (string.IsNullOrEmpty(this.Form.edtNumber.Text.Trim())) checkMsgData.AddMsg("编号不能为空。");
            else if (this.Service.ExistsNumber(this.Form.edtNumber.Text.Trim(), this.PageParams.GetValue<Int32>("Vchcode", 0))) checkMsgData.AddMsg("编号已经存在，请重新输入。");
            if (this.Form.edtNumber.Text.Trim().Length > 50) checkMsgData.AddMsg("编号的长度不能超过50。");
            if (string.IsNullOrEmpty(this.Form.edtFullName.Text.Trim())) checkMsgData.AddMsg("名称不能为空。");
            if (this.Form.edtFullName.Text.Trim().Length > 100) checkMsgData.AddMsg("名称的长度不能超过100。");
            if (!this.Form.edtBillDate.Date.HasValue || string.IsNullOrEmpty(this.Form.edtBillDate.Date.Value.ToString("yyyy-MM-dd"))) checkMsgData.AddMsg("单据日期不能为空。");
            // allHasValue is cleared by a missing or reversed date range. CheckPtypeData reads
            // Date.Value of both editors, so it runs only when both dates exist.
            if (!this.Form.edtBeginDate.Date.HasValue || string.IsNullOrEmpty(this.Form.edtBeginDate.Date.Value.ToString("yyyy-MM-dd")))
            {
                checkMsgData.AddMsg("开始日期不能为空。");
                allHasValue = false;
            }
            if (!this.Form.edtEndDate.Date.HasValue || string.IsNullOrEmpty(this.Form.edtEndDate.Date.Value.ToString("yyyy-MM-dd")))
            {
                checkMsgData.AddMsg("结束日期不能为空。");
                allHasValue = false;
            }
            
            // Equal begin and end dates are accepted. Only a begin date strictly later than the
            // end date is rejected, and it also skips the item checks.
            if ((this.Form.edtBeginDate.Date.HasValue && this.Form.edtEndDate.Date.HasValue) &&
                this.Form.edtBeginDate.Date.Value > this.Form.edtEndDate.Date.Value)
            {
                checkMsgData.AddMsg("开始日期不能大于结束日期。");
                allHasValue = false;
            }
            if (this.Form.edtSummary.Text.Trim().Length > 500) checkMsgData.AddMsg("备注的长度不能超过500。");

            if (allHasValue) this.CheckPtypeData(checkMsgData);
            if (checkMsgData.HasMsg()) checkMsgData.ShowErrorMsg();
            return !checkMsgData.HasMsg();
        }

        /// <summary>
        /// Checks each non-empty item row in four ways: the same item and unit repeated in the
        /// grid, the same item and unit already set on another document returned by the server for
        /// this customer and date range, a missing or empty band list, and any band whose price and
        /// discount are both zero. If no row holds data, "至少录入一行存货" is reported.
        /// </summary>
        private void CheckPtypeData(MessageComm batchMsg)
        {
            List<string> ptypeNoUnitList = new List<string>();
            // The key combines item id and unit. For example, item A01 in unit 2 becomes
            // "P[A01]U[2]", so the same item under two units is not a repeat.
            string ptypeUnitFormat = "P[{0}]U[{1}]";
            string ptypekey = string.Empty;
            IHashObject recordData;
            string ptypeId = string.Empty;
            int ptypeUnit = 0;
            string unitName = string.Empty;
            string guid = string.Empty;
            IHashObjectList levelDatas;
            IHashObject condition = new HashObject();
            // An empty customer is sent as "00000". SaveData uses the same value, so the lookup
            // and the save agree on the customer.
            condition["BtypeID"] = (string.IsNullOrEmpty(this.Form.edtBType.Value.ToString().Trim())) ? "00000" : this.Form.edtBType.Value.ToString();
            condition["Vchcode"] = this.PageParams.GetValue<Int32>("Vchcode");
            condition["BeginDate"] = this.Form.edtBeginDate.Date.Value.ToString("yyyy-MM-dd");
            condition["EndDate"] = this.Form.edtEndDate.Date.Value.ToString("yyyy-MM-dd");
            // Each returned row carries ptypeid, nunit, number and fullname. The loop below
            // matches rows against it by item and unit.
            IList existsPtypeData = this.Service.GetExistsPtypeUnitData(condition);//取得数据库中重复的单据
            int rows = 0;
            for (Int32 i = 0; i <= this.Form.ptypeGrid.RowCount - 1; i++)
            {
                if (this.Form.ptypeGrid.IsEmptyRow(i)) continue;
                recordData = this.Form.ptypeGrid.GetRowData(i);
                if (recordData == null) continue;
#region 增加对新增一行的判断，只要录入过数据就说明当前页面不是空白页面not isEmptyPage。
                rows++;
#endregion
                ptypeId = recordData.GetValue<string>("ptypeid", "");
                ptypeUnit = recordData.GetValue<Int32>("nunit", 0);
                ptypekey = string.Format(ptypeUnitFormat, ptypeId, ptypeUnit);
                unitName = recordData.GetValue<string>("unitname", "");
                // 判断是否存在重复的存货重复的数量
                if (ptypeNoUnitList.IndexOf(ptypekey) >= 0)
                {
                    if (string.IsNullOrEmpty(unitName)) batchMsg.AddMsg(string.Format("第{0}行存货全名[{1}]在表格中重复设置。", i + 1, recordData.GetValue<string>("pfullname", "")));
                    else batchMsg.AddMsg(string.Format("第{0}行存货全名[{1}]计量单位[{2}]在表格中重复设置。", i + 1, recordData.GetValue<string>("pfullname", ""), unitName));
                }
                else ptypeNoUnitList.Add(ptypekey);
                // 依次判断是否和已存在数据重复。
                foreach (HashObject existsPtype in existsPtypeData)
                {
                    if (!existsPtype.GetValue<string>("ptypeid").Equals(ptypeId) || !(existsPtype.GetValue<Int32>("nunit") == ptypeUnit)) continue;
                    if(string.IsNullOrEmpty(unitName))
                        batchMsg.AddMsg(string.Format("第{0}行存货全名[{1}]在编号[{2}]名称[{3}]的存货数量价格信息中已经设置。", i + 1, recordData.GetValue<string>("pfullname", ""), existsPtype.GetValue<string>("number", ""), existsPtype.GetValue<string>("fullname", "")));
                    else
                        batchMsg.AddMsg(string.Format("第{0}行存货全名[{1}]计量单位[{2}]在编号[{3}]名称[{4}]的存货数量价格信息中已经设置。", i + 1, recordData.GetValue<string>("pfullname", ""), unitName, existsPtype.GetValue<string>("number", ""), existsPtype.GetValue<string>("fullname", "")));
                    // The loop stops after the first matching server row, so each grid row reports
                    // at most one conflicting document.
                    break;
                }
                // 判断是否存在阶梯价格
                guid = this.GetRowGuid(i);
                // A row with no cache entry is reported the same way as a row whose list is empty.
                if (!this.ptypeLevelData.TryGetValue(guid, out levelDatas) || levelDatas.Count == 0)
                {
                    if (string.IsNullOrEmpty(unitName)) batchMsg.AddMsg(string.Format("第{0}行存货全名[{1}]的数量级次为空。", i + 1, recordData.GetValue<string>("pfullname", "")));
                    else batchMsg.AddMsg(string.Format("第{0}行存货全名[{1}]计量单位[{2}]的数量级次为空。", i + 1, recordData.GetValue<string>("pfullname", ""), unitName));
                }
                else
                {
                    foreach (HashObject levelData in levelDatas)
                    {
                        // Bands are reported one message each. The lower bound is shown in "G"
                        // format, and the upper bound exactly as stored, so an open band shows as
                        // ＋∞.
                        if (BasicFun.IsZero(levelData.GetValue<Double>("saleprice")) && BasicFun.IsZero(levelData.GetValue<Double>("discount")))
                        {
                            if (string.IsNullOrEmpty(unitName)) batchMsg.AddMsg(string.Format("第{0}行存货全名[{1}]的数量级次[{2}]至[{3}]中销售价和折扣不能同时为0。",
                                i + 1, recordData.GetValue<string>("pfullname", ""), levelData.GetValue<Double>("lowerqty", 0).ToString("G"), levelData.GetValue<string>("higherqty", "")));
                            else batchMsg.AddMsg(string.Format("第{0}行存货全名[{1}]计量单位[{2}]的数量级次[{3}]至[{4}]中销售价和折扣不能同时为0。",
                                i + 1, recordData.GetValue<string>("pfullname", ""), unitName, levelData.GetValue<Double>("lowerqty", 0).ToString("G"), levelData.GetValue<string>("higherqty", "")));
                        }
                    }
                }
            }
            if (rows == 0) batchMsg.AddMsg("至少录入一行存货。");
        }

        private void SaveData()
        {
            IHashObject saveParams = new HashObject();
            saveParams["Vchcode"] = this.PageParams.GetValue<Int32>("Vchcode", 0);
            saveParams["Number"] = this.Form.edtNumber.Text.Trim();
            saveParams["FullName"] = this.Form.edtFullName.Text.Trim();
            saveParams["Date"] = this.Form.edtBillDate.Date.Value.ToString("yyyy-MM-dd");
            saveParams["BtypeID"] = (string.IsNullOrEmpty(this.Form.edtBType.Value.ToString().Trim())) ? "00000": this.Form.edtBType.Value.ToString().Trim();
            saveParams["BeginDate"] = this.Form.edtBeginDate.Date.Value.ToString("yyyy-MM-dd");
            saveParams["EndDate"] = this.Form.edtEndDate.Date.Value.ToString("yyyy-MM-dd");
            saveParams["Summary"] = this.Form.edtSummary.Text.Trim();
            saveParams["IsTaxPrice"] = this.Form.chkTaxPrice.IsChecked;
            saveParams["DetailXML"] = PackagePtypeXml();
            saveParams["OperatorName"] = GlobalStaticParams.CurrOperatorName;
            this.Service.SaveData(saveParams,
                delegate(IHashObject result)
                {
                    if (result.GetValue<Int32>("@ReturnVchcode") > 0)
                    {
                        string retMessage = "存货数量价格保存成功。";
                        MessageBox.Show(retMessage, delegate() 
                        { 
                            // These steps run only after the success message is closed. The save
                            // is counted, and the customer and the returned document code are kept
                            // in PageParams before DoAfterSaveData decides whether to close or
                            // continue.
                            this.addCount++;
                            PageParams["LastBtypeId"] = saveParams["BtypeID"];
                            PageParams["Vchcode"] = result.GetValue<Int32>("ReturnVchcode");
                            DoAfterSaveData();
                        });
                    }
                    else
                    {
                        MessageComm msgComm = new MessageComm();
                        // 从返回对象CheckResult得到列表数据
                        IList msgs = result.GetValue<System.Collections.IList>("CheckResult");
                        foreach (HashObject data in msgs)
                        {
                            msgComm.AddMsg(data.GetValue<string>("errinfo"));
                        }
                        msgComm.ShowErrorMsg();
                    }
                });
        }

        /// <summary>
        /// Closes with OK when the continue checkbox is hidden or the save came from DoClose's
        /// prompt. Otherwise a checked box clears the form for another entry, and an unchecked box
        /// also closes with OK.
        /// </summary>
        private void DoAfterSaveData()
        {
            if (!this.Form.chkContinued.IsVisible || isCloseBtnClick == true)
            {
                this.Form.DoOk();
            }
            else
            {
                if (this.Form.chkContinued.IsChecked)
                {
                    this.ClearData();
                    // In copy mode, the next entry starts from the same source. The header is
                    // copied again, the items come from sourcePtypeData, and the bands are
                    // rebuilt. The grid is refreshed first, because InitLevelDataDictionary walks
                    // ptypeGrid's rows.
                    if (this.PageParams.GetValue<Int32>("SourceVchcode") > 0)
                    {
                        isEdited = true;
                        this.LoadCopyHeadData();
                        this.Form.ptypeGrid.Refresh(this.sourcePtypeData);
                        this.InitLevelDataDictionary(this.ServerContext["LevelDataSource"] as IList);
                        this.Form.ptypeGrid.SelectedRowIndex = 0;
                        this.oldRowIndex = 0;
                        this.LoadLevelDataByDict(this.oldRowIndex);
                    }
                }
                else
                {
                    this.Form.DoOk();
                }
            }
        }

        /// <summary>
        /// Emits one Record element per band of each non-empty item row, all inside a Root element.
        /// ShowOrder is the item's grid row index and RowNo is the band's own rowno. A row with no
        /// cache entry adds nothing.
        /// </summary>
        private string PackagePtypeXml()
        {
            StringBuilder strXml = new StringBuilder();
            IHashObject rowData;
            string guid = string.Empty;
            string sPtypeId = string.Empty;
            int nPtypeUnit = 0;
            string nPtypeUnitName = string.Empty;
            IHashObjectList rowSaleData;
            strXml.Append("<Root>");
            for (Int32 i = 0; i <= this.Form.ptypeGrid.RowCount - 1; i++)
            {
                if (this.Form.ptypeGrid.IsEmptyRow(i)) continue;
                rowData = this.Form.ptypeGrid.GetRowData(i);
                if (rowData == null) continue;
                guid = this.GetRowGuid(i);
                sPtypeId = rowData.GetValue<string>("ptypeid", "");
                // A missing unit becomes 1 here, while the other readers in this action fall back
                // to 0.
                nPtypeUnit = rowData.GetValue<Int32>("nunit", 1);
                nPtypeUnitName = rowData.GetValue<string>("unitname", "");
                if (this.ptypeLevelData.TryGetValue(guid, out rowSaleData))
                {
                    foreach (IHashObject rowItemData in rowSaleData)
                    {
                        strXml.Append("<Record ");
                        strXml.Append(ReplaceSpecialChar("PtypeID=\"{0}\"{1}", sPtypeId, " "));
                        strXml.Append(ReplaceSpecialChar("nUnit=\"{0}\"{1}", nPtypeUnit, " "));
                        strXml.Append(ReplaceSpecialChar("UnitName=\"{0}\"{1}", nPtypeUnitName, " "));
                        strXml.Append(ReplaceSpecialChar("ShowOrder=\"{0}\"{1}", i, " "));
                        strXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", rowItemData.GetValue<int>("rowno",0), " "));
                        // Quantities use four decimals, price six and discount four. For example,
                        // a band from 10 to ＋∞ priced at 3.5 gives LowerQty="10.0000"
                        // HigherQty="0" SalePrice="3.500000" Discount="0.0000".
                        strXml.Append(ReplaceSpecialChar("LowerQty=\"{0}\"{1}", rowItemData.GetValue<Double>("lowerqty", 0).ToString("F4"), " "));
                        // The ＋∞ marker is sent as "0". InitLevelDataDictionary reverses this when
                        // bands are loaded.
                        strXml.Append(ReplaceSpecialChar("HigherQty=\"{0}\"{1}", rowItemData.GetValue<string>("higherqty", "").Equals(Positive_Infinity) ? "0" : rowItemData.GetValue<Double>("higherqty", 0).ToString("F4"), " "));
                        strXml.Append(ReplaceSpecialChar("SalePrice=\"{0}\"{1}", rowItemData.GetValue<Double>("saleprice", 0).ToString("F6"), " "));
                        strXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", rowItemData.GetValue<Double>("discount", 0).ToString("F4"), " "));
                        strXml.Append("/>");
                    }
                }
            }
            strXml.Append("</Root>");
            return strXml.ToString();
        }

        /// <summary>
        /// Resets the header editors, unbinds both grids and empties the band cache, so the next
        /// save goes in as a new document. The tax-price checkbox and the maker field are left as
        /// they are.
        /// </summary>
        private void ClearData()
        {
            this.PageParams["Vchcode"] = "";
            this.Form.edtNumber.Text = string.Empty;
            this.Form.edtFullName.Text = string.Empty;
            this.Form.edtBillDate.Value = GlobalStaticParams.CurrLogOnDate;
            this.Form.edtBType.Value = null;
            this.Form.edtBType.Text = string.Empty;
            this.Form.edtBeginDate.Value = GlobalStaticParams.CurrLogOnDate;
            this.Form.edtEndDate.Value = GlobalStaticParams.CurrLogOnDate;
            this.Form.edtModifier.Text = string.Empty;
            this.Form.edtModifyTime.Text = string.Empty;
            this.Form.edtSummary.Text = string.Empty;

            this.Form.ptypeGrid.DataSource = null;
            this.Form.levelGrid.DataSource = null;
            this.ptypeLevelData.Clear();
            this.isEdited = false;
        }
        #endregion 保存数据阶段
        #region 窗口阶段

        /// <summary>
        /// Queued on the levelGrid dispatcher. With unsaved changes it first sets isCloseBtnClick,
        /// so a save chosen here ends in DoOk through DoAfterSaveData. Answer 0 saves, 1 exits, and
        /// any other answer leaves the form open.
        /// </summary>
        internal void DoClose(object sender, EventArgs e)
        {
            this.Form.levelGrid.Dispatcher.BeginInvoke(() =>
            {
                if (this.isEdited)
                {
                    // bug #13138 批量录入时，存货各项信息也被复制了，标识是否关闭按钮
                    this.isCloseBtnClick = true;
                    MessageBox.Ask("数据发生改变，是否保存？", new String[] { "     是     ", "     否     " }, true,
                        delegate(int yes)
                        {
                            if (yes == 0)
                            {
                                this.DoSave(sender, e);
                            }
                            else if (yes == 1)
                            {
                                this.ExitForm();
                            }
                        });
                }
                else
                {
                    this.ExitForm();
                }
            });
        }

        /// <summary>
        /// Closing is always cancelled, and ExitForm closes the form itself without asking again.
        /// When an invalid band edit is pending, the first close request only resets levelLegal
        /// and is dropped.
        /// </summary>
        internal void DoClosing(object sender, CancelEventArgs e)
        {
            // The framework's close is always cancelled. The form closes only through ExitForm, or
            // through DoOk after a save.
            e.Cancel = true;
            this.Form.levelGrid.Dispatcher.BeginInvoke(() =>
            {
                // Unlike DoClose, this path does not set isCloseBtnClick. A save chosen here
                // therefore follows the continue-checkbox logic in DoAfterSaveData.
                if (this.isEdited)
                {
                    if (!this.levelLegal)
                    {
                        this.levelLegal = true;
                        return;
                    }
                    MessageBox.Ask("数据发生改变，是否保存？", new String[] { "     是     ", "     否     " }, true,
                        delegate(int yes)
                        {
                            if (yes == 0)
                            {
                                this.DoSave(sender, e);
                            }
                            else if (yes == 1)
                            {
                                this.ExitForm();
                            }
                        });
                }
                else
                {
                    this.ExitForm();
                }
            });
        }

        /// <summary>
        /// Ends with DoOk when at least one save succeeded in this session, otherwise with
        /// Close(true).
        /// </summary>
        private void ExitForm()
        {
            if (this.addCount > 0) this.Form.DoOk();
            else this.Form.Close(true);
        }

        /// <summary>
        /// Header editors route their change events here. A change only marks the form dirty.
        /// </summary>
        internal void DoDataChange(object sender, EventArgs e)
        {
            this.isEdited = true;
        }
        #endregion 窗口阶段
        #region 存货表格阶段
        /// <summary>
        /// Sets the menu options shown by the customer selector.
        /// </summary>
        internal void DoBtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            e.Edit.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>
                    { BaseSelectOption.Filter, BaseSelectOption.Standard,  BaseSelectOption.Card, BaseSelectOption.Custom };
        }
        #region 表格编辑相关的事件
        /// <summary>
        /// In the item grid, only the item code and full name cells can be edited. Every other
        /// column is derived from the chosen item and cancels the edit.
        /// </summary>
        internal void CellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            if (!ColumnCanModify(e.Column)) e.Cancel = true;
        }

        private bool ColumnCanModify(Column column)
        {
            string fieldName = column.DataField;
            if (fieldName == "pusercode" || fieldName == "pfullname") return true;
            return false;
        }

        #endregion
        /// <summary>
        /// Records which grid the context menu was opened on. The sender is cast to DataGrid.
        /// </summary>
        internal void DoContextMenu(object sender, EventArgs e)
        {
            this.Form.ActiveControl = (sender as DataGrid).Name;
        }
        #region 存货表格内部事件
        /// <summary>
        /// 表格绑定完毕.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoAfterPtypeDataBind(object sender, EventArgs e)
        {
            // A read-only grid shows exactly its records. An editable grid that is full gets one
            // extra row of capacity and a blank row appended, so a new item can always be entered.
            // For example, 15 records with MaxRowCount 15 become 16 rows, the last one blank.
            if (this.Form.ptypeGrid.IsReadOnly) this.Form.ptypeGrid.DefaultRowCount = this.Form.ptypeGrid.RecordCount;
            else if (this.Form.ptypeGrid.RecordCount >= this.Form.ptypeGrid.MaxRowCount)
            { 
                this.Form.ptypeGrid.MaxRowCount = this.Form.ptypeGrid.RecordCount + 1;
                this.Form.ptypeGrid.AppendRowData(new HashObject(), true);
            }
            this.Form.ptypeGrid.SelectedRowIndex = 0;
        }

        /// <summary>
        /// An empty row's selector offers Add, Filter, Card and OperationLog, while a filled row's
        /// offers only Filter and OperationLog. When reached by Enter with typed text that differs
        /// from the stored value, the text is passed as a filter. The chosen items go to
        /// SetPtypeColumn.
        /// </summary>
        private void SelectPtype(SelectorEdit e, bool isFilter)
        {
            List<BaseSelectOption> MenuStrip;
            IHashObject selectParams;
            IHashObject rowData = this.Form.ptypeGrid.SelectedRowData;
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid", "")))
            { MenuStrip = new List<BaseSelectOption> { BaseSelectOption.Add, BaseSelectOption.Filter, BaseSelectOption.Card, BaseSelectOption.OperationLog }; }
            else
            { MenuStrip = new List<BaseSelectOption> { BaseSelectOption.Filter, BaseSelectOption.OperationLog }; }
            selectParams = new HashObject();
            selectParams["SelectOption"] = MenuStrip;
            selectParams["vchtype"] = -2;
            if (e.Value.ToString() != e.Text && isFilter)
            {
                selectParams["filterStr"] = e.Text;
                selectParams["isFilter"] = true;
                selectParams["isEnter"] = true;
            }
            SelectorIntf.SelectPtype(null, selectParams, SetPtypeColumn);
        }

        /// <summary>
        /// Fills rows from the selected items. The first item goes into the selected row, and each
        /// later one goes into the next empty row after it. Every item's bands are reset to a
        /// single default band. At the end the last touched row is selected and shown, and rows
        /// still without a unit are resolved in one server call.
        /// </summary>
        private void SetPtypeColumn(List<BaseInfo> records)
        {
            IHashObject ptypeData = this.Form.ptypeGrid.SelectedRowData;
            string guid = string.Empty;
            int rowIndex = 0;
            for (int i = 0; i < records.Count; i++)
            {
                this.isEdited = true;
                if (i > 0)
                {
                    rowIndex = this.Form.ptypeGrid.GetNextEmptyRow(this.Form.ptypeGrid.SelectedRowIndex, "ptypeid");
                    ptypeData = this.Form.ptypeGrid.CMGetRowData(rowIndex);
                }
                else
                {
                    rowIndex = this.Form.ptypeGrid.SelectedRowIndex;
                }
                // A row without an item gets fresh data and a new guid. A filled row keeps its
                // guid, but its bands are still replaced below.
                if (ptypeData == null || string.IsNullOrEmpty(ptypeData.GetValue<string>("ptypeid", "")))
                {
                    ptypeData = new HashObject();
                    guid = this.NewGuid;
                }
                else
                {
                    guid = ptypeData.GetValue<string>("guid");
                }
                Ptype ptype = (Ptype)records[i];
                ptypeData["guid"] = guid;
                ptypeData["ptypeid"] = ptype.TypeId;
                ptypeData["pfullname"] = ptype.FullName;
                ptypeData["pusercode"] = ptype.UserCode;
                ptypeData["pname"] = ptype.Name;
                ptypeData["pnamepy"] = ptype.NamePy;
                ptypeData["parea"] = ptype.Area;
                ptypeData["psafedaycount"] = ptype.Safedaycount;
                ptypeData["ptype"] = ptype.Type;
                ptypeData["pstandard"] = ptype.Standard;
                ptypeData["pcomment"] = ptype.Comment;
                ptypeData["punitother"] = ptype.UnitOther;
                ptypeData["pbrandtypename"] = ptype.BrandName;
                ptypeData["unit1"] = ptype.Unit;
                ptypeData["unit2"] = ptype.Unit2;
                ptypeData["unit3"] = ptype.Unit3;
                ptypeData["unitfz"] = ptype.UnitFz;
                ptypeData["unitrate1"] = ptype.UnitRate1;
                ptypeData["unitrate2"] = ptype.UnitRate2;
                ptypeData["tax"] = ptype.TaxRate;
                ptypeData["comment1"] = ptype.Comment1;
                ptypeData["comment2"] = ptype.Comment2;
                ptypeData["comment3"] = ptype.Comment3;
                ptypeData["comment4"] = ptype.Comment4;
                ptypeData["comment5"] = ptype.Comment5;
                ptypeData["comment6"] = ptype.Comment6;
                ptypeData["comment7"] = ptype.Comment7;
                ptypeData["comment8"] = ptype.Comment8;
                ptypeData["pcostmode"] = ptype.pCostModeName;
                ptypeData["isscan"] = ptype.isScan;
                // Scanned items take their default unit, barcode and retail price at once. Other
                // items get unit 0, which marks them for the batch lookup in RefreshPtypeUnitData.
                if (ptype.isScan) 
                {
                    ptypeData["pbarcode"] = ptype.Barcode;
                    ptypeData["nunit"] = ptypeData["defaultunitid"] = ptype.DefaultUnitId;
                    ptypeData["unitname"] = ptypeData["defaultunit"] = ptype.DefaultUnit;
                    ptypeData["retailprice"] = this.Service.GetUnitPrice(ptype.TypeId, ptype.DefaultUnitId);
                }
                else
                {
                    ptypeData["nunit"] = 0;
                    ptypeData["unitname"] = string.Empty;
                    ptypeData["retailprice"] = 0;
                }

                // This replaces any earlier bands under the guid. Picking a different item for a
                // filled row therefore discards the old row's bands.
                this.InitPtypeLevelData(guid);
                if (i == 0)
                    this.Form.ptypeGrid.ModifySelRowDataAndAppendRow(ptypeData);
                else
                    this.Form.ptypeGrid.ModifyRowDataAndAppendRow(rowIndex, ptypeData);
                // When system setting 129 is on and the item was scanned, rowIndex moves to the
                // next empty row, so the final selection lands on an empty row.
                if (ptype.isScan && GlobalStaticParams.CheckSysCon(129))
                {
                    rowIndex = this.Form.ptypeGrid.GetNextEmptyRow();
                }
            }
            this.Form.ptypeGrid.SelectedRowIndex = rowIndex;
            this.LoadLevelDataByDict(this.Form.ptypeGrid.SelectedRowIndex);
            this.RefreshPtypeUnitData();
        }

        /// <summary>
        /// Stores a list with a single default band under the guid, adding or replacing as needed.
        /// </summary>
        private void InitPtypeLevelData(string guid)
        {
            IHashObjectList ptypeLevelList = new HashObjectList();
            ptypeLevelList.Add(this.DefaultLevelData.Clone());
            if (!this.ptypeLevelData.ContainsKey(guid))
            {
                this.ptypeLevelData.Add(guid, ptypeLevelList);
            }
            else
            {
                this.ptypeLevelData[guid] = ptypeLevelList;
            }
        }

        /// <summary>
        /// Only rows with an item but unit 0 are sent. If none exist, the packed XML is just
        /// "&lt;Root&gt;&lt;/Root&gt;" and no server call is made. The reply's rowindex values
        /// locate the rows to update with unit, unit name, barcode and retail price.
        /// </summary>
        private void RefreshPtypeUnitData()
        {
            string ptypeXml = PackageNoUnitPtypeXml();
            if (ptypeXml.Equals("<Root></Root>")) return;
            this.Service.GetPtypeDefaultUnitType(ptypeXml, delegate(IList result)
            {
                Int32 rowIndex = 0;
                IHashObject rowData;
                foreach (IHashObject ptypeUnitData in result)
                {
                    rowIndex = ptypeUnitData.GetValue<Int32>("rowindex");
                    rowData = this.Form.ptypeGrid.GetRowData(rowIndex);
                    if (rowData == null) continue;
                    rowData["nunit"] = ptypeUnitData.GetValue<Int32>("nunit");
                    rowData["unitname"] = ptypeUnitData.GetValue<string>("unitname");
                    rowData["pbarcode"] = ptypeUnitData.GetValue<string>("barcode");
                    rowData["retailprice"] = ptypeUnitData.GetValue<string>("retailprice");
                    this.Form.ptypeGrid.ModifyRowData(rowIndex, rowData, true);
                }
            }
            );
        }
        
        /// <summary>
        /// 通过表格的F4打开选择器，选择存货。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoPtypeSelect(object sender, SelectorButtonClickEventArgs e)
        {
            SelectPtype(e.Edit, false);
        }

        /// <summary>
        /// 通过表格的回车键打开选择器，选择存货。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoPtypeEnter(object sender, SelectorEnterPressEventArgs e)
        {
            // Enter opens the selector filtered by the typed text. Cancel and FocusNext = false
            // keep the caret in the cell, so the selector's callback fills the row.
            e.FocusNext = false;
            SelectPtype(e.Edit, true);
            e.Cancel = true;
        }
        /// <summary>
        /// 存货代码数据变化--显示存货相关数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoPtypeChange(object sender, ColumnChangeEventArgs e)
        {
            // Clearing the item code drops that row's cached bands, marks the form dirty and
            // resets the row to blank data. The band grid then empties, because the row is now
            // empty.
            if(e.Value == null ||string.IsNullOrEmpty(e.Value.ToString().Trim()))
            {
                string guid = string.Empty;
                if (e.RowData != null && (e.RowData as HashObject).Count > 0) guid = (e.RowData as HashObject).GetValue<string>("guid");
                if (!string.IsNullOrEmpty(guid))
                {
                    this.ptypeLevelData.Remove(guid);
                    this.isEdited = true;
                }
                this.Form.ptypeGrid.ModifyRowData(e.RowIndex, this.Form.ptypeGrid.CreateRowData(), true);
                this.LoadLevelDataByDict(e.RowIndex);
            }
        }

        /// <summary>
        /// Writes one Record per row that has an item id but unit 0, with the row index and the
        /// item id.
        /// </summary>
        private string PackageNoUnitPtypeXml()
        {
            StringBuilder strXml = new StringBuilder();
            IHashObject rowData;
            strXml.Append("<Root>");
            for (Int32 i = 0; i <= this.Form.ptypeGrid.RowCount - 1; i++)
            {
                if (this.Form.ptypeGrid.IsEmptyRow(i)) continue;
                rowData = this.Form.ptypeGrid.GetRowData(i);
                if (rowData == null) continue;
                if (!string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")) && rowData.GetValue<Int32>("nunit", 0) == 0)
                {
                    strXml.Append("<Record ");
                    strXml.Append(ReplaceSpecialChar("RowIndex=\"{0}\"{1}", i, " "));
                    strXml.Append(ReplaceSpecialChar("PtypeID=\"{0}\"{1}", rowData.GetValue<string>("ptypeid", ""), " "));
                    strXml.Append("/>");
                }
            }
            strXml.Append("</Root>");
            return strXml.ToString();
        }


        /// <summary>
        /// Formats the attribute template with its value and a trailing space, then replaces
        /// "&amp;", "&lt;" and "''" with entities. "&amp;" is replaced first, so the entities added
        /// later are not escaped again. For example, value "A&amp;B" gives PtypeID="A&amp;amp;B" .
        /// </summary>
        private string ReplaceSpecialChar(string AText, object value, string spaceStr)
        {
            AText = string.Format(AText, value, spaceStr);
            AText = AText.Replace("&", "&amp;");
            AText = AText.Replace("<", "&lt;");
            AText = AText.Replace("''", "&apos;");
            return AText;
        }
        #endregion 存货表格内部事件
        #endregion 存货表格阶段
        #region 阶梯价格表相关阶段

        /// <summary>
        /// Queued, so the focus moves only after the message-box callback and the grid's own commit
        /// have finished. Nothing happens on an empty grid, and the column is focused only if it
        /// exists and is visible.
        /// </summary>
        private void ResetCellFocus(CMXWGrid grid, int rowIndex, string fieldName)
        {
            grid.Dispatcher.BeginInvoke(delegate()
            {
                if (grid.RowCount > 0)
                {
                    grid.Focus();
                    grid.SelectedRowIndex = rowIndex;
                    Column column = grid.FindColumn(fieldName);
                    if (column != null && column.IsVisible) grid.FocusedColumn = column;
                }
            });
        }

        /// <summary>
        /// Validates a new upper bound. An empty value or an out-of-range value reverts the cell:
        /// the last band goes back to ＋∞, any other band to its old value. Text that does not
        /// parse, or a bound not above the band's lower bound, cancels the edit. Only an accepted
        /// value sets levelLegal back to true.
        /// </summary>
        internal void DoHigherQtyChanged(object sender, ColumnChangeEventArgs e)
        {
            this.levelLegal = false;   // 添加违规记录标识的初始化
            if (e.Value == null || string.IsNullOrEmpty(e.Value.ToString()))
            {
                MessageBox.Show("请输入正确的数字。",this.Form , delegate()
                {
                    ResetCellFocus(this.Form.levelGrid, e.RowIndex, e.Column.DataField);
                });
                if (e.RowIndex == this.Form.levelGrid.RecordCount - 1)
                    e.Value = Positive_Infinity;
                else
                    e.Value = e.OldValue;
            }
            else
            {
                Double higherQty = 0;
                if (!Double.TryParse(e.Value.ToString(), out higherQty))
                {
                    MessageBox.Show("请输入正确的数字。",this.Form, delegate()
                    {
                        ResetCellFocus(this.Form.levelGrid, e.RowIndex, e.Column.DataField);
                    });
                    e.Cancel = true;
                }
                else
                {
                    // The value is rounded to four places with the Round extension before the
                    // range check. The range is above 0 and at most 100000000.
                    higherQty = higherQty.Round(4);
                    if (higherQty <= 0 || higherQty > 100000000)
                    {
                        MessageBox.Show("数量上限只能大于0，小于等于100000000。", this.Form, delegate()
                        {
                            ResetCellFocus(this.Form.levelGrid, e.RowIndex, e.Column.DataField);
                        });
                        if (e.RowIndex == this.Form.levelGrid.RecordCount - 1)
                            e.Value = Positive_Infinity;
                        else
                            e.Value = e.OldValue;
                    }
                    else if ((e.RowData as IHashObject).GetValue<Double>("lowerqty") >= higherQty)
                    {
                        MessageBox.Show("数量上限必须大于当前行的数量下限。", this.Form, delegate()
                        {
                            ResetCellFocus(this.Form.levelGrid, e.RowIndex, e.Column.DataField);
                        });
                        e.Cancel = true;
                    }
                    else
                    {
                        // Closing the open last band appends a new open band that starts at this
                        // bound. For example, editing 0–＋∞ to 10 gives 0–10 plus a new band 10–＋∞
                        // with rowno 2. MaxRowCount then follows the row count, so no spare blank
                        // rows appear.
                        if (e.RowIndex == this.Form.levelGrid.RecordCount - 1)
                        {
                            IHashObject newRowData = new HashObject();
                            newRowData["rowno"] = e.RowIndex + 2;
                            newRowData["lowerqty"] = higherQty;
                            newRowData["higherqty"] = Positive_Infinity;
                            newRowData["saleprice"] = 0;
                            newRowData["discount"] = 0;
                            this.Form.levelGrid.AppendRowData(newRowData);
                            this.Form.levelGrid.MaxRowCount = this.Form.levelGrid.RowCount;
                        }
                        else
                        {
                            // For a middle band, the next band's upper bound must be ＋∞ or larger
                            // than the new bound, and its lower bound is moved to match. With
                            // 0–10, 10–50, 50–∞, changing 10 to 20 makes the next band 20–50,
                            // while 60 is rejected.
                            IHashObject rowData = this.Form.levelGrid.CMGetRowData(e.RowIndex + 1);
                            if (rowData.GetValue<string>("higherqty") != Positive_Infinity && rowData.GetValue<Double>("higherqty") <= higherQty)
                            {
                                MessageBox.Show("数量上限必须小于后继行的数量上限。", this.Form, delegate()
                                {
                                    ResetCellFocus(this.Form.levelGrid, e.RowIndex, e.Column.DataField);
                                });
                                e.Cancel = true;
                                return;
                            }
                            rowData["lowerqty"] = higherQty;
                            this.Form.levelGrid.ModifyRowData(e.RowIndex + 1, rowData, true);
                        }
                        e.Value = higherQty;
                        this.levelLegal = true;
                        this.isEdited = true;
                    }
                }
            }
        }

        /// <summary>
        /// A price and a discount are mutually exclusive in a band. While a discount exists, any
        /// typed price becomes 0 with a warning. An empty entry becomes 0. Otherwise the price is
        /// rounded to six places and must be above 0 and at most 100000000.
        /// </summary>
        internal void DoSalePriceChanged(object sender, ColumnChangeEventArgs e)
        {
            this.levelLegal = false;   // 添加违规记录标识的初始化
            if (e.Value == null || string.IsNullOrEmpty(e.Value.ToString()))
            {
                e.Value = 0;
                this.isEdited = true;
            }
            else if (!BasicFun.IsZero((e.RowData as HashObject).GetValue<Double>("discount")))
            {
                e.Value = 0;
                MessageBox.Show("销售价和折扣不能同时有值，请先清除折扣。",this.Form , delegate()
                {
                    ResetCellFocus(this.Form.levelGrid, e.RowIndex, e.Column.DataField);
                });
            }
            else
            {
                Double salePrice = 0;
                if (!Double.TryParse(e.Value.ToString(), out salePrice))
                {
                    MessageBox.Show("请输入正确的数字。",this.Form, delegate()
                    {
                        ResetCellFocus(this.Form.levelGrid, e.RowIndex, e.Column.DataField);
                    });
                    e.Cancel = true;
                }
                else
                {
                    salePrice = salePrice.Round(6);
                    if (salePrice <= 0 || salePrice > 100000000)
                    {
                        MessageBox.Show("销售价只能大于0，小于等于100000000。",this.Form , delegate()
                        {
                            ResetCellFocus(this.Form.levelGrid, e.RowIndex, e.Column.DataField);
                        });
                        e.Cancel = true;
                    }
                    else
                    {
                        e.Value = salePrice;
                        this.levelLegal = true;
                        this.isEdited = true;
                    }
                }
            }
        }

        /// <summary>
        /// This is the mirror of the price rule: while a price exists, any typed discount becomes
        /// 0. An empty entry becomes 0. Otherwise the discount is rounded to four places and must
        /// be at least 0 and below 10. Zero is accepted here, but CheckPtypeData rejects a band
        /// whose price and discount are both zero.
        /// </summary>
        internal void DoDiscountChanged(object sender, ColumnChangeEventArgs e)
        {
            this.levelLegal = false;   // 添加违规记录标识的初始化
            if (e.Value == null || string.IsNullOrEmpty(e.Value.ToString()))
            {
                e.Value = 0;
                this.isEdited = true;
            }
            else if (!BasicFun.IsZero((e.RowData as HashObject).GetValue<Double>("saleprice")))
            {
                e.Value = 0;
                MessageBox.Show("销售价和折扣不能同时有值，请先清除销售价。",this.Form , delegate()
                {
                    ResetCellFocus(this.Form.levelGrid, e.RowIndex, e.Column.DataField);
                });
            }
            else
            {
                Double discount = 0;
                if (!Double.TryParse(e.Value.ToString(), out discount))
                {
                    MessageBox.Show("请输入正确的数字。",this.Form, delegate()
                    {
                       ResetCellFocus(this.Form.levelGrid, e.RowIndex, e.Column.DataField);
                    });
                    e.Cancel = true;
                }
                else
                {
                    discount = discount.Round(4);
                    if (discount < 0 || discount >= 10)
                    {
                        MessageBox.Show("折扣必须大于等于0，小于10。",this.Form , delegate()
                        {
                            ResetCellFocus(this.Form.levelGrid, e.RowIndex, e.Column.DataField);
                        });
                        e.Cancel = true;
                    }
                    else
                    {
                        e.Value = discount;
                        this.levelLegal = true;
                        this.isEdited = true;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same key format as the local one in CheckPtypeData: item id plus unit.
        /// </summary>
        private const string PtypeUnitFormat = "P[{0}]U[{1}]";


        /// <summary>
        /// Requires HasRight from PageParams (default false), a row with an item, and at least one
        /// unit on the server. If the chosen unit differs, the row's unit, unit name, retail price
        /// and barcode are reloaded from the server. The cached bands are left unchanged either
        /// way.
        /// </summary>
        internal void DoUnitDoubleClick(object sender, EventArgs e)
        {
            if (!PageParams.GetValue<bool>("HasRight", false)) return;
            IHashObject rowData = this.Form.ptypeGrid.SelectedRowData;
            IHashObject oldRowData = rowData == null ? null : rowData.Clone();
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;
            IHashObject param = new HashObject();
            param["ptypeid"] = rowData.GetValue<string>("ptypeid", "");
            if (this.Service.GetPtypeUnitCount(rowData.GetValue<string>("ptypeid", "")) == 0) return;
            SelectUnitAction selector = new SelectUnitAction();
            selector.PageParams = param;
            selector.Form.ShowModal();
            selector.OnSelected += new SelectorEventHander(delegate(IHashObject result)
            {
                int oldUnit = rowData.GetValue<Int32>("nunit");
                int newUnit = result.GetValue<int>("unit", 1);
                if (oldUnit != newUnit)
                {
                    rowData["nunit"] = newUnit;
                    IHashObject rowValues = this.Service.GetPtypePrice(rowData.GetValue<string>("ptypeid", ""), newUnit);
                    rowData["unitname"] = rowValues.GetValue<string>("UnitName");
                    rowData["retailprice"] = rowValues.GetValue<Double>("RetailPrice");
                    rowData["pbarcode"] = rowValues.GetValue<string>("BarCode");
                    this.Form.ptypeGrid.ModifySelectedRowData(rowData);
                }
                // The form is marked dirty even when the same unit was chosen again.
                this.isEdited = true;
            });
        }

        /// <summary>
        /// levelLegal is reset to true now but read only in the queued callback. So only a band
        /// edit that fails in between, and leaves it false, makes the selection snap back to
        /// oldRowIndex. The handler is detached while the selection is set, so the reset does not
        /// trigger itself. Bands of the previous row are not flushed here; DoLevelLostFocus does
        /// that.
        /// </summary>
        internal void DoSelectionChanged(object sender, EventArgs e)
        {
            this.levelLegal = true;   // 添加违规记录标识的初始化
            this.Form.levelGrid.Dispatcher.BeginInvoke(() =>
            {
                this.Form.ptypeGrid.SelectionChanged -= DoSelectionChanged;
                if (!this.levelLegal)
                {
                    this.Form.ptypeGrid.SelectedRowIndex = this.oldRowIndex;
                    this.Form.ptypeGrid.SelectionChanged += DoSelectionChanged;
                }
                else
                {
                    if (this.oldRowIndex != this.Form.ptypeGrid.SelectedRowIndex)
                    {
                        oldRowIndex = this.Form.ptypeGrid.SelectedRowIndex;
                        this.LoadLevelDataByDict(this.oldRowIndex);
                    }
                    this.Form.ptypeGrid.SelectionChanged += DoSelectionChanged;
                }
            });
        }

        /// <summary>
        /// An empty item row clears levelGrid. Otherwise the cached bands are cloned, enough blank
        /// rows are appended, and each band is written at index rowno-1. Bands must therefore have
        /// rowno values 1..n with no gaps. For example, 3 bands on a grid left with 1 row get 2
        /// appended rows. Edits stay in the grid until AddLevelDataToDictionary copies them back.
        /// </summary>
        private void LoadLevelDataByDict(Int32 rowIndex)
        {
            if (this.Form.ptypeGrid.IsEmptyRow(rowIndex))
            {
                this.Form.levelGrid.DataSource = null;
            }
            else
            {
                IHashObject ptypeData = this.Form.ptypeGrid.GetRowData(rowIndex);
                if (ptypeData == null) return;
                string guid = this.GetRowGuid(rowIndex);
                IHashObjectList levelData;
                if (this.ptypeLevelData.TryGetValue(guid, out levelData))
                {
                    this.Form.levelGrid.DataSource = null;
                    IHashObjectList cloneLevelData = this.CloneHashList(levelData);
                    for (Int32 i = this.Form.levelGrid.RowCount; i <= cloneLevelData.Count - 1; i++)
                    {
                        this.Form.levelGrid.AppendRowData(new HashObject(), true);
                    }
                    foreach (HashObject levelItem in cloneLevelData)
                    {
                        this.Form.levelGrid.ModifyRowData(levelItem.GetValue<int>("rowno")-1, levelItem, true);
                    }
                    this.Form.levelGrid.MaxRowCount = this.Form.levelGrid.RecordCount;
                }
                // The last band is selected, which is usually the open ＋∞ band where new bands are
                // started.
                this.Form.levelGrid.SelectedRowIndex = this.Form.levelGrid.RecordCount - 1;
            }
        }

        /// <summary>
        /// Returns a new list of per-row Clone() copies, so edits in the grid leave the cached list
        /// unchanged.
        /// </summary>
        private IHashObjectList CloneHashList(IHashObjectList srcObj)
        {
            IHashObjectList cloneObj = new HashObjectList();
            foreach (HashObject rowData in srcObj)
            {
                cloneObj.Add(rowData.Clone());
            }
            return cloneObj;
        }

        /// <summary>
        /// Replaces the cached band list of the given item row with clones of levelGrid's non-empty
        /// rows. The list is created if missing. SelectionChanged stays detached for the whole
        /// update, and every return path reattaches it. Empty item rows and rows without a guid are
        /// skipped.
        /// </summary>
        private void AddLevelDataToDictionary(int rowIndex)
        {
            this.Form.ptypeGrid.SelectionChanged -= DoSelectionChanged;
            if (this.Form.ptypeGrid.IsEmptyRow(rowIndex))
            {
                this.Form.ptypeGrid.SelectionChanged += DoSelectionChanged;
                return;
            }
            string guid = this.GetRowGuid(rowIndex);
            if (string.IsNullOrEmpty(guid))
            {
                this.Form.ptypeGrid.SelectionChanged += DoSelectionChanged;
                return;
            }
            if (!this.ptypeLevelData.ContainsKey(guid)) this.ptypeLevelData.Add(guid, new HashObjectList());
            IHashObjectList rowValues;
            if (this.ptypeLevelData.TryGetValue(guid, out rowValues))
            {
                rowValues.Clear();
                IHashObject rowData;
                for (Int32 i = 0; i <= this.Form.levelGrid.RowCount - 1; i++)
                {
                    if (this.Form.levelGrid.IsEmptyRow(i)) continue;
                    rowData = this.Form.levelGrid.GetRowData(i);
                    if (rowData == null) continue;
                    rowValues.Add(rowData.Clone());
                }
            }
            this.Form.ptypeGrid.SelectionChanged += DoSelectionChanged;
        }

        /// <summary>
        /// Band cells can be edited only when the selected item row holds an item and a band row is
        /// selected. lowerqty is never edited directly, because DoHigherQtyChanged derives it from
        /// the previous band's upper bound.
        /// </summary>
        internal void DoLevelGridCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            IHashObject ptypeData = this.Form.ptypeGrid.SelectedRowData;
            if (ptypeData == null || string.IsNullOrEmpty(ptypeData.GetValue<string>("ptypeid")))
            {
                e.Cancel = true;
                return;
            }

            IHashObject rowData = this.Form.levelGrid.SelectedRowData;
            if (rowData == null)
            {
                e.Cancel = true;
                return;
            }
            else if (e.Column.DataField.Equals("lowerqty"))
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Keeps the caret in the last band after Enter, so Enter does not move past the final
        /// band.
        /// </summary>
        internal void DoLevelGridEnterPress(object sender, NumberColumnEnterPressEventArgs e)
        {
            // 如果是最后一行那么取消回车移动光标
            if (this.Form.levelGrid.SelectedRowIndex == this.Form.levelGrid.RecordCount - 1) e.Cancel = true;
        }

        /// <summary>
        /// Left clicks only. After the click settles, clicking the price while a discount exists,
        /// or the discount while a price exists, shows the exclusivity warning and moves focus to
        /// the field that must be cleared first.
        /// </summary>
        internal void DoLevelGridCellClick(object sender, DataGridCellClickEventArgs e)
        {
            if (!e.IsLeftClick) return;
            this.Form.ptypeGrid.Dispatcher.BeginInvoke(() =>
            {
                if (this.Form.levelGrid.IsReadOnly) return;
                IHashObject rowData = this.Form.levelGrid.SelectedRowData;
                if (rowData == null) return;
                if (e.Column.DataField.Equals("saleprice") && !BasicFun.IsZero(rowData.GetValue<Double>("discount")))
                {
                    MessageBox.Show("销售价和折扣不能同时有值，请先清除折扣。");
                    this.Form.levelGrid.FocusSelectedRowColumn("discount");
                }
                else if (e.Column.DataField.Equals("discount") && !BasicFun.IsZero(rowData.GetValue<Double>("saleprice")))
                {
                    MessageBox.Show("销售价和折扣不能同时有值，请先清除销售价。");
                    this.Form.levelGrid.FocusSelectedRowColumn("saleprice");
                }
            });
        }
        #region 阶梯价格表格内部事件

        /// <summary>
        /// With system setting 153 on, Enter in a non-empty summary editor opens the summary list
        /// filtered by its text. On Ok, the first returned record's FullName replaces the text.
        /// Both Ok and Cancel move focus to the next control.
        /// </summary>
        internal void DoSummaryKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Enter && GlobalStaticParams.CheckSysCon(153))
            {
                if (!(sender is XWSelectorEdit)) return;
                if (string.IsNullOrEmpty((sender as XWSelectorEdit).Text)) return;
                SummaryListAction summarySelector = new SummaryListAction();
                IHashObject param = new HashObject();
                param["isFilter"] = true;
                param["isEnter"] = true;
                param["BaseMode"] = "JTC";
                param["filterStr"] = (sender as XWSelectorEdit).Text;
                summarySelector.PageParams = param;
                summarySelector.Form.ShowModal();
                summarySelector.Form.Ok += new EventHandler<CancelEventArgs>(delegate(object se, CancelEventArgs ee)
                {
                    HiddenField hfRet = (HiddenField)summarySelector.Form.FindControl("retRecords");
                    if (hfRet != null)
                    {
                        (sender as XWSelectorEdit).Text = ((List<BaseInfo>)hfRet.Value)[0].FullName;
                        (sender as XWSelectorEdit).Text = ((List<BaseInfo>)hfRet.Value)[0].FullName;
                    }
                    (sender as XWSelectorEdit).FocusNext();
                });
                summarySelector.Form.Cancel += new EventHandler<CancelEventArgs>(delegate(object se, CancelEventArgs ee)
                {
                    (sender as XWSelectorEdit).FocusNext();
                });
            }
        }

        #endregion

        /// <summary>
        /// Sorting moves rows, and each row's guid travels with its data, so the cache stays valid.
        /// The band grid and oldRowIndex are resynced to the row now selected.
        /// </summary>
        internal void DoAfterPtypeSort(object sender, EventArgs e)
        {
            this.LoadLevelDataByDict(this.Form.ptypeGrid.SelectedRowIndex);
            this.oldRowIndex = this.Form.ptypeGrid.SelectedRowIndex;
        }

        /// <summary>
        /// This is the main write-back of band edits into the cache. It targets the item row whose
        /// bands are on screen.
        /// </summary>
        internal void DoLevelLostFocus(object sender, EventArgs e)
        {
            this.AddLevelDataToDictionary(this.oldRowIndex);
        }

        internal void DoDateLostFocus(object sender, EventArgs e)
        {
            DateTime dt;
            // Text that does not parse as a date is replaced by the text captured when the editor
            // gained focus.
            if (!DateTime.TryParse((sender as DateEdit).Text, out dt))  (sender as DateEdit).Value = editedDateOldValue;
        }

        internal void DoDateGotFocus(object sender, EventArgs e)
        {
            editedDateOldValue = (sender as DateEdit).Text;
        }

        /// <summary>
        /// Key presses are swallowed when no item is selected, no band row exists, or the focused
        /// field is blocked by the price/discount exclusivity. Otherwise only keys whose Key values
        /// fall in 20–29, 68–77 or equal 81 get through.
        /// </summary>
        internal void DoLevelKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            IHashObject ptypeData = this.Form.ptypeGrid.SelectedRowData;
            if (ptypeData == null || string.IsNullOrEmpty(ptypeData.GetValue<string>("ptypeid")))
            {
                e.Handled = true;
                return;
            }

            IHashObject rowData = this.Form.levelGrid.SelectedRowData;
            if (rowData == null)
            {
                e.Handled = true;
                return;
            }
            else if (this.Form.levelGrid.FocusedColumn.DataField.Equals("saleprice") && !BasicFun.IsZero(rowData.GetValue<Double>("discount")))
            {
                e.Handled = true;
                return;
            }
            else if (this.Form.levelGrid.FocusedColumn.DataField.Equals("discount") && !BasicFun.IsZero(rowData.GetValue<Double>("saleprice")))
            {
                e.Handled = true;
                return;
            }
            else
            {
                Int32 key = (Int32)e.Key;
                e.Handled = !(
                    ((key >= 20) && (key <= 29)) ||
                    ((key >= 68) && (key <= 77)) ||
                    (key == 81));
            }

        }
        #endregion

        /// <summary>
        /// Adds the extra item attribute columns that SetPtypeColumn fills. Each column is
        /// read-only, hidden by default, listed in AllDefaultHideColumn, and available in design
        /// and reports, so users can choose to show it.
        /// </summary>
        private void AddPtypeColumns(CMXWGrid grid)
        {
            TextColumn column = null;
            column = new TextColumn();
            column.DataField = "pname";
            column.Caption = "存货简名";
            column.ReportField = "存货简名";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            column = new TextColumn();
            column.DataField = "pnamepy";
            column.Caption = "存货助记码";
            column.ReportField = "存货助记码";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            column = new TextColumn();
            column.DataField = "pbarcode";
            column.Caption = "存货条码";
            column.ReportField = "存货条码";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            column = new TextColumn();
            column.DataField = "pstandard";
            column.Caption = "存货规格";
            column.ReportField = "存货规格";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            column = new TextColumn();
            column.DataField = "ptype";
            column.Caption = "存货型号";
            column.ReportField = "存货型号";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            column = new TextColumn();
            column.DataField = "parea";
            column.Caption = "存货产地";
            column.ReportField = "存货产地";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            // The unit columns show the item's base unit, auxiliary units and unit rates as copied
            // from the selected item. They are separate from the row's chosen nunit and unitname.
            column = new TextColumn();
            column.DataField = "unit1";
            column.Caption = "基本单位";
            column.ReportField = "基本单位";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            column = new TextColumn();
            column.DataField = "unit2";
            column.Caption = "辅助单位1";
            column.ReportField = "辅助单位1";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            column = new TextColumn();
            column.DataField = "unit3";
            column.Caption = "辅助单位2";
            column.ReportField = "辅助单位2";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            column = new TextColumn();
            column.DataField = "unitfz";
            column.Caption = "辅助单位";
            column.ReportField = "辅助单位";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            column = new TextColumn();
            column.DataField = "unitrate1";
            column.Caption = "单位关系1";
            column.ReportField = "单位关系1";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            column = new TextColumn();
            column.DataField = "unitrate2";
            column.Caption = "单位关系2";
            column.ReportField = "单位关系2";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            column = new TextColumn();
            column.DataField = "pcomment";
            column.Caption = "存货备注";
            column.ReportField = "存货备注";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            column = new TextColumn();
            column.DataField = "psafedaycount";
            column.Caption = "安全库存天数";
            column.ReportField = "安全库存天数";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            column = new TextColumn();
            column.DataField = "punitother";
            column.Caption = "副单位";
            column.ReportField = "副单位";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            column = new TextColumn();
            column.DataField = "pcostmode";
            column.Caption = "存货成本计价";
            column.ReportField = "存货成本计价";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            column = new TextColumn();
            column.DataField = "pbrandtypename";
            column.Caption = "品牌";
            column.ReportField = "品牌";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            // The eight spare comment columns map one-to-one to Comment1..Comment8 of the selected
            // item.
            column = new TextColumn();
            column.DataField = "comment1";
            column.Caption = "存货备用1";
            column.ReportField = "存货备用1";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            column = new TextColumn();
            column.DataField = "comment2";
            column.Caption = "存货备用2";
            column.ReportField = "存货备用2";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            column = new TextColumn();
            column.DataField = "comment3";
            column.Caption = "存货备用3";
            column.ReportField = "存货备用3";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            column = new TextColumn();
            column.DataField = "comment4";
            column.Caption = "存货备用4";
            column.ReportField = "存货备用4";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            column = new TextColumn();
            column.DataField = "comment5";
            column.Caption = "存货备用5";
            column.ReportField = "存货备用5";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            column = new TextColumn();
            column.DataField = "comment6";
            column.Caption = "存货备用6";
            column.ReportField = "存货备用6";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            column = new TextColumn();
            column.DataField = "comment7";
            column.Caption = "存货备用7";
            column.ReportField = "存货备用7";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);

            // This is the last spare column. It uses the same settings as every column above, so a
            // new attribute column needs the same block and a matching key written in
            // SetPtypeColumn.
            column = new TextColumn();
            column.DataField = "comment8";
            column.Caption = "存货备用8";
            column.ReportField = "存货备用8";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);
        }
    }

}
