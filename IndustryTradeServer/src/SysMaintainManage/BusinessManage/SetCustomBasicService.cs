/*
 * Backs a page that sets which basic-data type a custom field on one bill type draws its choices
 * from. Initialize reads CustomName, VchType and DataType from the page parameters and builds a
 * title from them. It loads any saved setting row for that bill and data type, and builds a tree
 * of selectable basic-data types. The page then reads the fields of a chosen type through
 * ReadBasicFields, and saves through web methods that pass the client's hash object straight to
 * stored-procedure wrappers. Every query here keeps only rows whose Version is null, empty or
 * 'BS'.
 */
using System;
using System.Data;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 单据预设值
    /// </summary>
    public class SetCustomBasicService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // CustomName falls back to an empty string, and the VchType number is turned into a
            // bill name for the title.
            Context["Title"] = string.Format("自定义字段：{0} 单据：{1}", PageParams.GetValue<string>("CustomName", ""), GlobalStaticParams.GetBillName(PageParams.GetValue<int>("VchType")));
            // The saved setting for this bill and data type opens with the page; an empty
            // HashObject means nothing is saved yet.
            Context["DataSource"] = GetData(PageParams.GetValue<int>("VchType"), PageParams.GetValue<int>("DataType"));
            LoadTree();
        }

        /// <summary>
        /// 获取单据信息
        /// </summary>
        /// <param name="vchtype">单据ID</param>
        /// <returns>单据信息</returns>
        private IHashObject GetData(int vchtype, int DataType)
        {
            // Returns the first matching row as a hash object, checking the row count first, so
            // the caller gets an empty HashObject rather than null when nothing matches.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", vchtype);
                dbHelper.AddParameter("@DataType", DataType);
                // The Version test admits rows whose Version is null, empty or 'BS', and excludes
                // every other version.
                DataTable tb = dbHelper.ExecuteSQL("select * from T_GBL_CustomBasicSelect where (ISNULL(Version, '') = '' OR Version = 'BS') and vchtype = @vchtype and DataType = @DataType");
                if (tb.Rows.Count > 0)
                    return DbHelper.DataTableFirstRowToObject(tb);
                return new HashObject();
            }
        }

        /// <summary>
        /// 加载基础资料树
        /// </summary>
        private void LoadTree()
        {
            #region 加载基础资料树

            // vchList is an unlabelled container whose only top-level child is the 基本信息 node;
            // every basic type read from the database hangs beneath that node.
            TreeNodeData vchList = new TreeNodeData();

            //首先添加一个需要特殊处理的基础资料"基本信息"
            HashObject node = new HashObject();
            // BasicType -1 sets this node apart from the rows read from FreeDomBasicType below,
            // which carry their own type numbers.
            node["BasicType"] = -1;
            node["BasicFullName"] = "基本信息";
            TreeNodeData rootNodes = vchList.AddChild("基本信息", node);    //根节点

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Only types flagged IsForGrid, other than BasicType 30 and with an allowed
                // Version, are listed, in OrderNo order.
                DataTable tb = dbHelper.ExecuteSQL("Select BasicType, BasicName from FreeDomBasicType WHERE IsForGrid = 1 and BasicType <> 30 and (ISNULL(Version, '') = '' OR Version = 'BS') Order by OrderNo");
                foreach (DataRow row in tb.Rows)
                {
                    node = new HashObject();
                    // Both values are stored as strings, while the root node's BasicType above is
                    // the integer -1.
                    node["BasicType"] = row[0].ToString();
                    node["BasicFullName"] = row[1].ToString();
                    rootNodes.AddChild(row[1].ToString(), node);
                }
            }
            #endregion

            // The whole tree reaches the page under vchList.
            Context["vchList"] = vchList;
        }
        #region web method
        /// <summary>
        /// 读取自定义单据
        /// </summary>
        /// <param name="basicType"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable ReadBasicFields(int basicType)
        {
            // Returns whatever table the wrapper produces for the chosen basic type, unchanged.
            return SystemInfoProc.P_XIWA_GetBasicFields(basicType);
        }

        /// <summary>
        /// 保存自定义项
        /// </summary>
        /// <param name="param"></param>
        [WebMethod]
        public void SaveVchType(IHashObject param)
        {
            // The client's hash object is passed on without any check or change.
            SystemInfoProc.P_XIWA_UpdateCustomBasicSelect(param);
        }

        /// <summary>
        /// 应用于所有单据
        /// </summary>
        /// <param name="param"></param>
        [WebMethod]
        public void SaveAllVchtype(IHashObject param)
        {
            // Passes the same kind of hash object to the all-bills wrapper, without any check or
            // change.
            SystemInfoProc.P_XIWA_UpdateAllBillCustomBasicSelect(param);
        }

        /// <summary>
        /// 应用于其他单据
        /// </summary>
        /// <param name="param"></param>
        [WebMethod]
        public void SaveOtherVchtype(IHashObject param)
        {
            // Calls the same wrapper as SaveVchType with the client's hash object.
            SystemInfoProc.P_XIWA_UpdateCustomBasicSelect(param);
        }

        /// <summary>
        /// 其他的定制属性判断
        /// </summary>
        /// <returns>qty：数量；name：属性名称</returns>
        [WebMethod]
        public IHashObject OtherFormulaExist(string vchtype, int DataType)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Reads BasicType and ReturnTypeName for the bill and data type; the result is the
                // first matching row, or an empty object when none exists.
                string sql = "Select BasicType, ReturnTypeName From T_GBL_CustomBasicSelect Where (ISNULL(Version, '') = '' OR Version = 'BS') and Vchtype = @VchType and DataType = @DataType";
                dbHelper.AddParameter("@VchType", vchtype);
                dbHelper.AddParameter("@DataType", DataType);
                return this.GetTableFirstRowToHashObject(dbHelper.ExecuteSQL(sql));

            }
        }
        #endregion
        #region private
        /// <summary>
        /// Turns a null result from DataTableFirstRowToObject into an empty HashObject, so web
        /// callers always get an object back.
        /// </summary>
        private IHashObject GetTableFirstRowToHashObject(DataTable table)
        {
            IHashObject obj = DbHelper.DataTableFirstRowToObject(table);
            if (obj == null)
                return new HashObject();
            else
                return obj;
        }

        #endregion

    }
}
