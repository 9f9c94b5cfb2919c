/*
 * Page service for choosing which basic-information type fills a given free column of a bill.
 * Initialize sets the title from CMXwColumnNoName and VchType and builds a tree of grid basic
 * types. The web methods read a type's fields, save the choice for one bill, all bills or other
 * bills, and check that the free column is displayed on the bill before returning its current
 * setting.
 */
using System;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System.Data;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class SetUpBasicSelectService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            //设置标题
            base.Context["Title"] = string.Format("{0} 单据：{1}", PageParams.GetValue<string>(@"CMXwColumnNoName", ""),
                                            GlobalStaticParams.GetBillName(PageParams.GetValue<int>("VchType")));

            LoadTree();
        }

        /// <summary>
        /// 加载单据树
        /// </summary>
        private void LoadTree()
        {

            TreeNodeData tndRoot = new TreeNodeData();            
            HashObject ds = new HashObject(); 
            ds["BasicType"] = -1;
            ds["BasicFullName"] = "基本信息";
            // All grid basic types are added under this one fixed node with BasicType -1.
            TreeNodeData basic = tndRoot.AddChild("基本信息", ds);
          
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Lists only grid types (IsForGrid 1) whose Version is null, empty or 'BS',
                // leaving out BasicType 30, in OrderNo order.
                DataTable dtkt = db.ExecuteSQL(@"Select BasicType, BasicName from FreeDomBasicType WHERE IsForGrid = 1 and BasicType <> 30 and (ISNULL(Version, '') = '' OR Version = 'BS') Order by OrderNo");
                foreach (DataRow dr in dtkt.Rows)
                {
                    ds = new HashObject();
                    ds["BasicType"] = dr[0].ToString();
                    ds["BasicFullName"] = dr[1].ToString();
                    basic.AddChild(dr[1].ToString(), ds);
                }
            }

            base.Context["vchList"] = tndRoot;
        }

        /// <summary>
        /// 读取基本信息档案字段信息
        /// </summary>
        /// <param name="basicType"></param>
        [WebMethod]
        public DataTable ReadBasicFields(int basicType)
        {
            // Unlike SetRelationBasicService, the field list here comes from a stored procedure
            // rather than an inline query.
            return SystemInfoProc.P_XIWA_GetBasicFields(basicType);
        }

        /// <summary>
        /// 保存单据基本信息单选设置
        /// </summary>
        /// <param name="param"></param>      
        [WebMethod]
        public void SaveVchType(IHashObject param)
        {
            SystemInfoProc.P_XIWA_UpdateFreeDomBasicSelect(param);
        }

        /// <summary>
        /// 保存应用所有方案基本信息单选设置
        /// </summary>
        /// <param name="param"></param>      
        [WebMethod]
        public void SaveAllVchtype(IHashObject param)
        {
            SystemInfoProc.P_XIWA_UpdateAllBillFreeDomBasicSelect(param);
        }

        /// <summary>
        /// 将当前列表的单据设置给相应类型的其他单据
        /// </summary>
        /// <param name="param"></param>      
        [WebMethod]
        public void SaveOtherVchtype(IHashObject param)
        {
            SystemInfoProc.P_XIWA_UpdateOtherBillFreeDomBasicSelect(param);
        }

        /// <summary>
        /// 判断公式是否存在
        /// </summary>
        /// <param name="vchtype"></param>
        /// <param name="freeitem"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject OtherFormulaExist(string vchtype, int freeitem, string freeName, int dataarea)
        {           
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                ///判断用户选中的自由项在单据中是否是隐藏的
                string sql = @"Select CMXwColumnNo from t_jxc_vchcolumn where vchtype = @VchType 
                                      and display = 1 and CMXwColumnNo = @CMXwColumnNo";
                db.AddParameter("@VchType", vchtype);
                db.AddParameter("@CMXwColumnNo", freeitem);
                DataRow drInfo = CommonFunc.ExecuteFirstRowSQL(db, sql);

                // int.Parse is evaluated as an argument even when the column exists, so a vchtype
                // that is not numeric throws before CheckError runs.
                CommonFunc.CheckError(drInfo == null, "【{0}】没有【{1}】，不能对其设置。", GlobalStaticParams.GetBillName(int.Parse(vchtype)), freeName);

                // This reads the BS-version (or unversioned) setting for the same bill and free
                // item, the one the saves write.
                sql = @"Select BasicType, ReturnTypeName From T_GBL_FreeDomBasicSelect Where (ISNULL(Version, '') = '' OR Version = 'BS') and Vchtype = @VchType and CMXwColumnNo = @FreeDom";
                db.AddParameter("@VchType", vchtype);
                db.AddParameter("@FreeDom", freeitem);
                // When no setting is stored, the caller gets an empty HashObject rather than null.
                return GetTableFirstRowToHashObject(db.ExecuteSQL(sql));
            }
        }
        #region 私有方法
        /// <summary>
        /// Converts a table's first row into an object, and substitutes an empty HashObject when
        /// the conversion yields null, so callers never receive null.
        /// </summary>
        private IHashObject GetTableFirstRowToHashObject(DataTable table)
        {
            IHashObject src = DbHelper.DataTableFirstRowToObject(table);
            if ((src == null)) return new HashObject();
            return src;
        }
        #endregion
    }
}
