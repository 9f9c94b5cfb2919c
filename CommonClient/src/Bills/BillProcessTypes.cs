/*
 * Plain data holders for the process grid, with public fields and auto-properties and almost no
 * logic. DetailListView is the one exception: it reads the selected row index from the grid it
 * wraps on each call. String fields start as empty strings and list fields are created on
 * construction, so readers see no null there until something is assigned. DetailListViewController
 * and BindingName are static, so their values are shared by every caller in the application.
 */
using System.Collections.Generic;
using Galbenia.Windows.Controls;

// The process grid's (工序表格) data that BillParentAction's process-grid columns read and write:
// the bill's process items, the split info a column carries, and the records its selectors return.
namespace CommonClient.Bills
{
    /// <summary>
    /// 工序单据的数据项（TBills.VchDataBaseItem）：工序控制数据与各明细行
    /// </summary>
    public class Bill
    {
        /// <summary>
        /// Typed as object, so readers must cast it to whatever they stored.
        /// </summary>
        public object gxcontrol;

        /// <summary>
        /// Created with the bill, so billitems.Items can be read or appended to right away.
        /// </summary>
        public BillItems billitems = new BillItems();
    }

    public class BillItems
    {
        public List<BillItem> Items = new List<BillItem>();
    }

    public class BillItem
    {
        public string ItemCode = "";
    }

    /// <summary>
    /// 正在编辑明细的表格（工序表格填好数据时设置）
    /// </summary>
    public static class DetailListViewController
    {
        /// <summary>
        /// Static, so only one current grid exists for the whole application. It is null until a
        /// process grid sets it.
        /// </summary>
        public static DetailListView CurrentGrid { get; set; }
    }

    public class DetailListView
    {
        /// <summary>
        /// Only a reference is kept. CurrentRowIndex reflects the grid's selection at the moment it
        /// is read.
        /// </summary>
        private readonly DataGrid grid;

        public DetailListView(DataGrid grid)
        {
            this.grid = grid;
        }

        public int CurrentRowIndex
        {
            get { return grid.SelectedRowIndex; }
        }
    }

    /// <summary>
    /// 表格列所属的拆分信息：选定后同步修改的主表
    /// </summary>
    public class BillSplitInfo
    {
        /// <summary>
        /// The constructor does not set this, so it is null until assigned.
        /// </summary>
        public BillMaster BillMaster { get; set; }
    }

    public class BillMaster
    {
        /// <summary>
        /// Every id, name and code starts as an empty string rather than null.
        /// </summary>
        public string ctid = "";
        public string zfid = "";
        public string zsid = "";
        public string ct1fullname = "";
        public string ct1typecode = "";
        public string ct2fullname = "";
        public string ct2typecode = "";
    }

    /// <summary>
    /// 带拆分信息的选择列
    /// </summary>
    public class DataGridTextColumn : XWSelectorColumn
    {
        /// <summary>
        /// Null until the column's split info is assigned.
        /// </summary>
        public BillSplitInfo BillField { get; set; }
    }

    /// <summary>
    /// 职方、职税选定时绑定的名称与编号
    /// </summary>
    public static class BindingName
    {
        /// <summary>
        /// Static properties hold one set of names and codes for the whole application, and they
        /// are null until first set.
        /// </summary>
        public static string CT1FullName { get; set; }
        public static string CT1TypeUserCode { get; set; }
        public static string CT2FullName { get; set; }
        public static string CT2TypeUserCode { get; set; }
    }
}

namespace CommonClient.Bills.Model
{
    /// <summary>选择器返回的仓库</summary>
    public class Ktype
    {
        public int KTypeId { get; set; }
    }

    /// <summary>选择器返回的职方</summary>
    public class CT1type
    {
        public int CTypeId { get; set; }
    }

    /// <summary>选择器返回的职税</summary>
    public class CT2type
    {
        public int CTypeId { get; set; }
    }
}

namespace CommonServer.Bills.Model
{
    /// <summary>选择器返回的工序</summary>
    public class TProcess
    {
        public string ProcessId { get; set; }

        public string UserCode { get; set; }
    }
}

namespace CommonClient.Common
{
    /// <summary>
    /// 工序控制数据：各工序与其前后工序
    /// </summary>
    public class GXBillControlData
    {
        /// <summary>
        /// Created empty, so Items can be enumerated even before any process is added.
        /// </summary>
        public List<GXBillControlDataItem> Items = new List<GXBillControlDataItem>();
    }

    public class GXBillControlDataItem
    {
        /// <summary>
        /// Each item links a process to the codes of the processes after and before it. The codes
        /// start as empty strings.
        /// </summary>
        public string processcode = "";
        public string processnextcode = "";
        public string preprocesscode = "";
    }
}

namespace CommonClient.Bills
{
    /// <summary>
    /// 存货模块的权限（模块注册的接口）：能否开负库存单据
    /// </summary>
    public interface IPtypeModulePower
    {
        bool CheckOpenBillNegative();
    }
}
