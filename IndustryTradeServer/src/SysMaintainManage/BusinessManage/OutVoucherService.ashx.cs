/*
 * Backs the voucher export page. Initialize puts the current period's start and end dates into the
 * context, and AtypeConvert passes its arguments straight to P_CW_GetDlyExport. SaveToDlyExport
 * builds account pairs through repeated AtypeConvert calls, and ExportVoucher writes the
 * client-supplied text into a GB2312 text file in the system directory, then returns the file
 * path.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;
using System.IO;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// OutVoucherService 的摘要说明
    /// </summary>
    public class OutVoucherService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["BeginDate"] = CommonFunc.CurrPeriodToStartDate();
            this.Context["EndDate"] = CommonFunc.CurrPeriodToEndDate();
        }

        [WebMethod]
        public DataTable AtypeConvert(string id, string atypeId1,
          string atypeId2, string mode, string type, string bDate, string eDate, string eType)
        {
            DataTable returnValue = null;
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@ID", id);
                db.AddParameter("@AtypeID1", atypeId1);
                db.AddParameter("@AtypeID2", atypeId2);
                db.AddParameter("@Mode", mode);
                db.AddParameter("@Type", type);
                db.AddParameter("@StartDate", bDate);
                db.AddParameter("@EndDate", eDate);
                // With eType "open" (any case), the procedure's result table is returned. Any
                // other value runs the procedure only for its effects and returns null.
                if (eType.ToLower() == "open")
                    returnValue = db.ExecuteProcedure("P_CW_GetDlyExport");
                else db.ExecuteNonQueryProcedure("P_CW_GetDlyExport");
            }
            return returnValue;
        }

        [WebMethod]
        public void SaveToDlyExport(System.Collections.IList dataSource)
        {
            // One call with mode "D" and empty accounts runs first, then one call with mode "I"
            // for each row whose atypeid is non-empty. Each call opens its own DbHelper without a
            // transaction, so calls that finished before a failure stay applied.
            AtypeConvert("-1", "", "", "D", "2", "", "", "Exec");
            foreach (HashObject dr in dataSource)
            {
                if (!string.IsNullOrEmpty(dr.GetValue<string>("atypeid")))
                    AtypeConvert("-1", dr.GetValue<string>("atypeid"),
                      dr.GetValue<string>("atypeid2"), "I", "2", "", "", "Exec");
            }
        }

        [WebMethod]
        public string ExportVoucher(string dataSource)
        {
            DateTimeFormat df = new DateTimeFormat("yyyy-mm-dd_hh-nn-ss-zzz", System.DateTime.Now);
            string currDate = df.DoFormat();


            // The file name carries a timestamp, and the writer appends, so a second export with
            // the same timestamp would add to the same file.
            string strFilePath = string.Format("{0}标准接口（{1}）.TXT",
              CommonFunc.GetSystemDirectory(), currDate);
            // The header holds the literal "V350", the current database name, the company full
            // name and the first four characters of inidate. It is built outside the try, so
            // errors here propagate instead of returning "".
            string strHead = string.Format("凭证输出,V350,{0},{1},{2}",
              CurrentUser.GetCurrentPubDBName(),
              CommonFunc.GetSysValue("companyfullname"),
              CommonFunc.GetSysValue("inidate").Substring(0, 4));
            try
            {
                StreamWriter wra = new StreamWriter(strFilePath,
                  true, System.Text.Encoding.GetEncoding("GB2312"));
                wra.WriteLine(strHead);
                // The client's text is written after the header exactly as given.
                wra.Write(dataSource);
                wra.Flush();
                wra.Close();
            }
            catch (System.Exception)
            {
                // Any failure while writing returns an empty string instead of a path.
                return "";
            }
            return strFilePath;
        }
    }
}
