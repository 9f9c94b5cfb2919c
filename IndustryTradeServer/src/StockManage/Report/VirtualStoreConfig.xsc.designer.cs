using System;
using System.Collections.Generic;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using System.Data;
using Carpa;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using System.Text;


namespace IndustryTradeServer.StockManage.Report {
    /// <summary>
    /// 虚拟库存查询配置
    /// </summary>
    public class VirtualStoreConfigService : PageService {
        public override void Initialize() {
            base.Initialize();
             
            List<HashObject> listSource = new List<HashObject>();
            Context["CheckBoxListValue"] = GetVirtualStoreConfig();
              listSource.Add(HashObj("采购订单", 150));
                listSource.Add(HashObj("销售订单", 151));
           string vQtyGS = "";
        

            if (CommonFunc.IsCMSQ())
            {
               
                listSource.Add(HashObj("待审核入库单据", 240));
                listSource.Add(HashObj("待审核出库单据", 241));
                listSource.Add(HashObj("待审核采购订单", 250));
                listSource.Add(HashObj("待审核销售订单", 251));
                vQtyGS = @"虚拟库存 = 当前库存量 + 待审核入库量 + 采购在订量
                    + 待审核采购在订量 - 待审核出库量
                    - 销售在订量 - 待审核销售在订量";

            }

            if( CommonFunc.IsGM())
            {
              
                listSource.Add(HashObj("待审核入库单据", 240));
                listSource.Add(HashObj("待审核出库单据", 241));
                listSource.Add(HashObj("待审核采购订单", 250));
                listSource.Add(HashObj("待审核销售订单", 251));
                listSource.Add(HashObj("生产任务单", 171));
                listSource.Add(HashObj("委外加工单", 181));
               vQtyGS = @"虚拟库存 = 当前库存量 + 待审核入库量 + 采购在订量
                    + 待审核采购在订量 - 待审核出库量
                    - 销售在订量 - 待审核销售在订量
                    + 生产在制量 + 委外加工量";
            }
            Context["VQtyGS"] = vQtyGS;
            Context["listSource"] = listSource;
        }

        /// <summary>
        /// 设置HashObject
        /// </summary>
        private HashObject HashObj(string name, object value) {
            HashObject hobj = new HashObject();
            hobj["Name"] = name;
            hobj["Value"] = value;
            return hobj;
        }

        #region 取得虚拟库存选择配置
        /// <summary>
        /// 取得虚拟库存选择配置
        /// </summary>
        [WebMethod]
        public int[] GetVirtualStoreConfig() {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                string sql = "select * from VirtualStockConfig where isSelect=1";
                if (CommonFunc.IsCMSQ())
                    sql += " and vchtype in (150,151, 240,241,250,251)";
                DataTable dt = dbHelper.ExecuteSQL(sql);
                int[] result = new int[dt.Rows.Count];
                for (int i = 0; i < dt.Rows.Count; i++)
                    result[i] = int.Parse(dt.Rows[i]["vchtype"].ToString());
                return result;
            }
        }
        #endregion
        /// <summary>
        /// 保存虚拟库存选择配置
        /// </summary>
        /// <param name="list">选择的单据类型</param>
        [WebMethod]
        public void UpdateVirtualStoreConfig(object[] list) {
            //重置选择项
            StringBuilder sql = new StringBuilder();
            sql.Append("update VirtualStockConfig set isSelect = 0;");
            for (int i = 0; i < list.Length; i++)
                sql.AppendFormat("IF EXISTS( SELECT 1 FROM VirtualStockConfig WHERE VchType in ({0})) update VirtualStockConfig set isSelect = 1 WHERE VchType in ({0}) " +
                    " ELSE INSERT INTO VirtualStockConfig(isSelect, VchType) VALUES(1, {0}) ", Convert.ToInt32(list[i]));
            //执行sql
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                dbHelper.ExecuteNonQuerySQL(sql.ToString());
            }
        }

    }
}
