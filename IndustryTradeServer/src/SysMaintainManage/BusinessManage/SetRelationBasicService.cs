/*
 * Page service for linking a bill's custom header field to basic-information records. Initialize
 * builds the title from the CustomName and VchType page parameters. It then loads the existing BS
 * or unversioned relation row for that bill and target data type, and builds a two-level tree of
 * the basic types offered for the bill's header. ReadBasicFields lists one basic type's return
 * fields, and SaveVchType stores the choice through a stored procedure.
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
    public class SetRelationBasicService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            base.Context["Title"] = string.Format("自定义字段：{0} 单据：{1}", PageParams.GetValue<string>(@"CustomName", ""),
                                            GlobalStaticParams.GetBillName(PageParams.GetValue<int>("VchType")));
            // DataSource is an empty HashObject when no relation row exists, so the page always
            // receives an object.
            base.Context["DataSource"] = GetData(PageParams.GetValue<int>("VchType"),PageParams.GetValue<int>("DataType"));
            LoadTree();
        }

        private IHashObject GetData(int vchtype,int  DestDataType)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@vchtype",vchtype);
                db.AddParameter("@DestDataType", DestDataType);

                // Only rows whose Version is null, empty or 'BS' count. If several rows match,
                // only the first one returned is kept.
                DataTable dttree = db.ExecuteSQL("select * from T_GBL_FreeDomRelationBasic where (ISNULL(Version, '') = '' OR Version = 'BS') and vchtype = @vchtype and DestDataType = @DestDataType");
                if (dttree.Rows.Count > 0)
                    return DbHelper.DataTableFirstRowToObject(dttree);
                else
                    return new HashObject();
            }
        }

        /// <summary>
        /// 检查是否是外挂单据
        /// </summary>
        /// <param name="AVchtype"></param>
        /// <returns></returns>
        private bool CheckIsPlugInVchtype(int AVchtype)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Yields 1 only when the vchtype is registered in the plug-in bill table with
                // MainVersion 'BS'. Any other vchtype counts as a normal bill.
                string sql = @"if exists(Select 1 From T_Inf_PlugIn_Vchtype Where Vchtype = @Vchtype AND MainVersion = 'BS') 
                                Select 1 
                            Else 
                                Select 0";
                db.AddParameter("@Vchtype", AVchtype);
                return db.ExecuteIntSQL(sql)==1;
            }
        }

        /// <summary>
        /// 加载单据树
        /// </summary>
        private void LoadTree()
        {

            // The root holds one fixed node with BasicType -1, and every header basic type is
            // added under it.
            TreeNodeData tndRoot = new TreeNodeData();
            HashObject ds = new HashObject();
            ds["BasicType"] = -1;
            ds["BasicFullName"] = "基本信息";
            TreeNodeData basic = tndRoot.AddChild("基本信息", ds);

            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                 //外挂单和自定义单都要能设置页面上的【表头自定义项】显示值参考
                string sqltitle = "t_jxc_vchtitle";
                // Plug-in bills keep their header titles in T_Inf_PlugIn_VchTitle and other bills
                // in t_jxc_vchtitle. The chosen table name is formatted into the query text, while
                // vchtype stays a parameter. The check opens its own DbHelper.
                if (CheckIsPlugInVchtype(PageParams.GetValue<int>("VchType")))
                    sqltitle = "T_Inf_PlugIn_VchTitle";
                db.AddParameter("@vchtype", PageParams.GetValue<int>("VchType"));
                // The left join to the title table keeps relation rows that have no matching
                // title; for those, BasicName is null. The WHERE conditions on f drop rows with no
                // matching FreeDomBasicType. Rows come in r.OrderNo order, and the tree keeps that
                // order.
                DataTable dttree = db.ExecuteSQL(string.Format(@"Select f.BasicType, t.titlename as BasicName, r.TitleDataType from RelationBasicType r 
                                                        Left Join FreeDomBasicType f on r.BasicType = f.BasicType 
                                                        left join {0} t on r.TitleDataType = t.DataType and r.vchtype = t.vchtype 
                                                    WHERE f.IsForGrid = 0 and (ISNULL(f.Version, '') = '' OR f.Version = 'BS') and r.vchtype = @vchtype
                                                    Order by r.OrderNo", sqltitle));
                foreach (DataRow dr in dttree.Rows)
                {
                    ds = new HashObject();
                    // Columns are read by position, following the select list: 0 is BasicType, 1
                    // is BasicName and 2 is TitleDataType. A null BasicName becomes an empty node
                    // caption.
                    ds["BasicType"] = dr[0].ToString();
                    ds["BasicFullName"] = dr[1].ToString();
                    ds["TitleDataType"] = dr[2].ToString();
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
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@BasicType", basicType);
                // FullName and PrePriceName are excluded from the field list. The remaining fields
                // come back in OrderNo order.
                return db.ExecuteSQL("select * from FreeDomBasicReturnType WHERE ReturnTypeField not in('FullName', 'PrePriceName') and  BasicType = @BasicType ORDER BY OrderNo");
            }
        }
        /// <summary>
        /// 保存单据基本信息单选设置
        /// </summary>
        /// <param name="param"></param>      
        [WebMethod]
        public void SaveVchType(IHashObject param)
        {
            SystemInfoProc.P_XIWA_UpdateRelationBasicSelect(param);
        }
    }
}
