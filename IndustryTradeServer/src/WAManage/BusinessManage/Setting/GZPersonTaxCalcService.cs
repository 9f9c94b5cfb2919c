using System.Collections.Generic;
using IndustryTradeServer.WAManage.BusinessManage;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using System.Data;
using Galbenia.Web.Script;

namespace IndustryTradeServer.WAManage.BusinessManage.Setting
{
    public class GZPersonTaxCalcService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        #region BackData
        /// <summary>
        /// 获取当前周期的个人所得税率组
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public DataTable GetTaxRateGroup()
        {
            return GZDbHelp.GetTaxRateGroup();
        }

        /// <summary>
        /// 按当前周期获取该税率组的所有税率
        /// </summary>
        /// <param name="AGroupRec"></param>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public DataTable GetTaxRateListByGroup(int AGroupRec)
        {
                return GZDbHelp.GetPersonTaxRateList(AGroupRec);
        }

        /// <summary>
        /// 更新个人所得税起征点
        /// </summary>
        /// <param name="ARec"></param>
        /// <param name="ATaxStart"></param>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public int UpdateTaxRateGroup(int ARec, double ATaxStart)
        {
            return GZDbHelp.UpdateTaxRateGroup(ARec, ATaxStart);
        }

        /// <summary>
        /// 保存个人所得税率
        /// </summary>
        /// <param name="ARec"></param>
        /// <param name="AData"></param>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public int SaveTaxRateList(int ARec, List<IHashObject> AData)
        {
            // The group's rates are replaced as a whole: delete, then one insert per row, then
            // the summed error, all sent as one batch inside one transaction.
            string sql = "declare @err int;begin tran;delete from T_GZ_PersonTaxRate where GroupRec=" + ARec + ";set @err=@@error;";
            double max, min, rate, tax;
            foreach (IHashObject item in AData)
            {
                max = 0;
                // A value that fails to parse becomes 0 through TryParse, so bad input is saved as
                // zero rather than rejected.
                double.TryParse(item.GetValue<string>("max"), out max);
                double.TryParse(item.GetValue<string>("min"), out min);
                double.TryParse(item.GetValue<string>("rate"), out rate);
                double.TryParse(item.GetValue<string>("tax"), out tax);
                // Doubles are formatted with the current culture; a culture that uses a comma
                // decimal separator would change the SQL text.
                sql += string.Format("insert into T_GZ_PersonTaxRate(min,max,rate,tax,grouprec) values({0},{1},{2},{3},{4});set @err=@err+@@error;", min, max, rate, tax, ARec);
            }

            // The errors of all statements are summed; 0 means all succeeded and the work is committed.
            sql += "if @err<>0 rollback tran else commit tran;select @err;";

            return CommonFunc.GetIntValueFromSQL(sql);
        }

        [WebMethod]
        public int DeleteTaxGroupByRec(int rec)
        {
            // -1 means the group is still assigned to a period and is not deleted.
            if (CommonFunc.GetIntValueFromSQL("select count(*) from T_GZ_PeriodTaxRateGroup where TaxRateGroupRec=" + rec) > 0)
                return -1;
            else
                return GZDbHelp.SaveTaxGroup('D', rec, "", 0);
        }

        #endregion
    }
}
