/*
 * Static data access for month-end closing. Each method opens its own DbHelper and disposes it.
 * The methods check whether a profit-and-loss transfer is needed, count interface bills still to
 * be processed, and run the closing procedure.
 */
using Galbenia.Web.Script;

using ServerCommonLibrary;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.DAL.BusinessManage
{
    /// <summary>
    /// 月末结账模块数据访问类。
    /// </summary>
    public static class CheckOutDAL
    {
        public static IHashObject IsHaveJZSY()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject outParams = new HashObject();
                // The procedure's return value is stored under RetValue next to its output
                // parameters, so the caller gets both in one object.
                int retValue = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_NeedJZSY", out outParams);
                outParams["RetValue"] = retValue;
                return outParams;
            }
        }

        /// <summary>
        /// 接口表中是否存在需要处理的单据
        /// </summary>
        public static bool IntfIsNeedDo(int period)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@period", period);
                // Counts mode-1 interface bills of the period that have a line with a nonzero
                // debit or credit, a known voucher type and an account. It keeps only bills that
                // have neither a voucher row nor a merged-voucher row for the same originvchcode.
                // Any count above zero means work remains.
                return dbHelper.ExecuteIntSQL(@"SELECT  COUNT(1) FROM T_CW_intfdlyndx d
                                    INNER JOIN T_CW_intfdly a ON d.vchcode = a.vchcode AND ( a.Debittotal <> 0 OR a.Lendtotal <> 0 )
                                    INNER JOIN dbo.GetVchtype() v ON d.vchtype = v.vchtype
                                    INNER JOIN atypecw ap ON a.atypeid = ap.typeid
                                    LEFT JOIN btype b ON a.btypeid = b.typeid
                                    LEFT JOIN employee e ON a.etypeid = e.typeid 
                                    LEFT JOIN department de ON a.projectid = de.typeid
                                    LEFT JOIN employee e1 ON d.inputno = e1.typeid
                                    LEFT JOIN T_CW_dlyndx dn ON dn.modeno = 1 AND d.originvchcode = dn.originvchcode
                                    LEFT JOIN T_CW_vouchermerge vm ON vm.modeno = 1 AND d.originvchcode = vm.originvchcode
                                    WHERE d.period = @period AND d.ModeNo = 1 AND dn.vchcode IS NULL AND vm.vchcode IS NULL") > 0;
            }
        }
        public static int CheckOut(string mode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode", mode);
                // The ";1" suffix is SQL Server's numbered-procedure syntax, and the procedure's
                // return value is passed back unchanged.
                return dbHelper.ExecuteReturnValueProcedure("P_CW_CheckOut;1");
            }
        }
    }
}
