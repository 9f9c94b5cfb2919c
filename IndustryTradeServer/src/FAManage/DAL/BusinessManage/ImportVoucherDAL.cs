/*
 * Data access for importing vouchers from business data. ReadDlyData maps page parameters onto a
 * stored procedure and returns its rows along with the return value. ExecMerge runs the voucher
 * merge procedure and reads the new voucher code from an output parameter. When the merge returns
 * a non-negative code, it runs a sort procedure on that voucher. Both values go back to the caller
 * in one hash.
 */
using System;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System.Data;

namespace IndustryTradeServer.FAManage.DAL.BusinessManage
{
    public class ImportVoucherDAL
    {
        /// <summary>
        /// 读取当期数据
        /// </summary>
        public static DataTable ReadDlyData(IHashObject pageParams, out int returnValue)
        {
            using (DbHelper newDbHelper = AppUtils.CreateDBHelper())
            {
                // CMbtCustom01 is read as a single Char, unlike the other custom fields, which are
                // strings.
                newDbHelper.AddParameter("@Custom1", pageParams.GetValue<Char>("CMbtCustom01"));
                newDbHelper.AddParameter("@szBeginDate", pageParams.GetValue<string>("BeginDate"));
                newDbHelper.AddParameter("@szEndDate", pageParams.GetValue<string>("EndDate"));
                newDbHelper.AddParameter("@VchType", pageParams.GetValue<int>("VchType"));
                newDbHelper.AddParameter("@szETypeID", pageParams.GetValue<string>("ETypeId"));
                newDbHelper.AddParameter("@szDTypeID", pageParams.GetValue<string>("DTypeId"));
                newDbHelper.AddParameter("@szBTypeID", pageParams.GetValue<string>("BTypeId"));
                newDbHelper.AddParameter("@Custom2", pageParams.GetValue<string>("CMbtCustom02"));
                newDbHelper.AddParameter("@Custom4", pageParams.GetValue<string>("CMbtCustom04"));
                newDbHelper.AddParameter("@MtypeId", pageParams.GetValue<string>("MTypeId"));
                newDbHelper.AddParameter("@Summary", pageParams.GetValue<string>("Summary"));
                // The procedure's return code comes back through returnValue alongside the table.
                return newDbHelper.ExecuteProcedureAndReturnValue("P_XIWA_IntfGetDlyUnite", out returnValue);
            }
        }

        public static IHashObject ExecMerge(int mode,string strMode,string strVCode,string strVType,string makeBillDate,string strVLastCode)
        {
            IHashObject result = new HashObject();
            using (DbHelper newDbHelper = AppUtils.CreateDBHelper())
            {
                newDbHelper.AddParameter("@Custom1", Convert.ToString(mode));
                newDbHelper.AddParameter("@szEndDate", makeBillDate);
                // int.Parse throws FormatException on an empty or non-numeric string, so strMode,
                // strVCode, strVType and strVLastCode must all hold integers.
                newDbHelper.AddParameter("@ModeNo", int.Parse(strMode));
                newDbHelper.AddParameter("@Vchcode", int.Parse(strVCode));
                newDbHelper.AddParameter("@Vchtype", int.Parse(strVType));
                newDbHelper.AddParameter("@Custom2", int.Parse(strVLastCode));
                newDbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserName());
                // This output parameter is seeded with 0 and receives the merged voucher code.
                newDbHelper.AddOutputParameter("@Custom3", 0);
                IHashObject outpuValue = new HashObject();
                int iReturnValue = newDbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_IntfMergVoucher;1", out outpuValue);
                result["returnValue"] = iReturnValue;
                // If @Custom3 is absent from the outputs, "0" is stored instead.
                result["tmpStrVCode"] = outpuValue.GetValue<string>("@Custom3", "0");
                
                // A negative return code skips the sort step, but the hash still carries both
                // values. For example, a return of 0 with @Custom3 = 57 sorts voucher 57.
                if (iReturnValue >= 0)
                {
                    int iVchCode = AppUtils.ToInt32(result["tmpStrVCode"]);
                    // The merge parameters are cleared so that only @Vchcode reaches the sort
                    // procedure on the same helper.
                    newDbHelper.Command.Parameters.Clear();
                    newDbHelper.AddParameter("@Vchcode", iVchCode);
                    newDbHelper.ExecuteNonQueryProcedure("P_CW_MergeVoucherSort");
                }
                return result;
            }
        }
    }
}
