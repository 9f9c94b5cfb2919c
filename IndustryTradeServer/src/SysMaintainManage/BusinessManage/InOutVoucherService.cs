/*
 * Imports accounting vouchers from an uploaded comma-separated text file into the ledger tables
 * through stored procedures. SaveData reads the file into the shared dt table, whose columns
 * VoucherDetail lays out, and returns it with a parsed header caption. CheckGridData then resolves
 * each row's names to ids through P_CW_ImportCheck, normalises dates and marks rows.
 * SaveImportVoucherRun groups consecutive rows into vouchers: it writes a header with
 * ImportToDlyNdxRetail, writes one detail per row with ImportToBakDlycw, and closes each voucher
 * with GetP_CW_CreateDly. AtypeConvert and AtypeConvertList pass account-pair parameters to
 * P_BS_CW_GetDlyExport.
 */
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;
using System.Web;
using System.Collections;
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data.SqlClient;



namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// Page service whose web methods are called in turn by the import page; the instance state its
    /// methods share is the dt table and the two version markers declared near the end.
    /// </summary>
    public class InOutVoucherService : PageService
    {
        public override void Initialize()
        {

            base.Initialize();
            // Publishes to the page context the title, the start date of the current period and
            // the end date of period 12.
            Context["title"] = "凭证导入";
            Context["PeriodStartDate"] = CommonFunc.GetPeriodToStartDate(CommonFunc.GetPeriod());
            Context["PeriodEndDate"] = CommonFunc.GetPeriodToEndDate(12);
   
        }

        /// <summary>
        /// Runs P_CW_ImportCheck on one row's values and returns the procedure's output parameters,
        /// with its return code added under nRet; CheckGridData treats an nRet of 0 as a row that
        /// passed.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public IHashObject CheckData(IHashObject param)
        {
            IHashObject outParam;
            int ret = SystemInfoProc.P_CW_ImportCheck(param, out outParam);
            outParam["nRet"] = ret;
            return outParam;
        }

        /// <summary>
        /// Default export query: Mode "S", Type "2", and every account and date argument empty;
        /// DataSourceRefresh returns this table.
        /// </summary>
        private DataTable InitDataSource()
        {
            return AtypeConvert("", "", "S", "2", "", "");
        }



        /// <summary>
        /// Calls the export procedure once for each list item whose atypeid and atypeid2 are both
        /// filled and skips the other items; the tables it returns are not kept.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void AtypeConvertList(IList il,string Mode, string FormatType, string StartDate, string ENDDate)
        {
            for (int i = 0; i < il.Count; i++)
            {
                // A fresh clone per item leaves PageParams itself unchanged, while each call gets
                // the page's parameters plus this item's six keys.
                HashObject paramTemp = (HashObject)PageParams.Clone();
                HashObject item = (HashObject)il[i];
                if (string.IsNullOrEmpty(item.GetValue<string>("atypeid"))) { continue; };
                if (string.IsNullOrEmpty(item.GetValue<string>("atypeid2"))) { continue; }; 
                paramTemp["AtypeID1"] = item.GetValue<string>("atypeid");
                paramTemp["AtypeID2"] = item.GetValue<string>("atypeid2");
                paramTemp["Mode"] = Mode;
                paramTemp["Type"] = FormatType;
                paramTemp["StartDate"] = StartDate;
                paramTemp["ENDDate"] = ENDDate;
                SystemInfoProc.P_BS_CW_GetDlyExport(paramTemp);
            }
        }

        /// <summary>
        /// Writes the checked grid rows as vouchers. Rows must arrive grouped: consecutive rows
        /// with the same BillDate, PZH and pzlbz form one voucher, so a key that reappears later
        /// opens a second voucher. Returns a success-count message and the accumulated per-voucher
        /// error lines.
        /// </summary>
        [WebMethod]
        public HashObject SaveImportVoucherRun(IList DataSource)
        {
                // The "First" sentinel marks that no voucher is open yet, so the first valid row
                // starts a header without closing anything.
                string oldBillDate = "First";
                string oldPZH = "First";
                string oldPZLBZ = "First";
                int isOk = 0;
                int lVchCode = 0;
                int lastVchCode = 0;
                // Becomes true once any row gets past the filters; only then is there an open
                // voucher to close after the loop.
                bool isAllChecked = false;
                StringBuilder messageErro = new StringBuilder();
                for (int i = 0; i < DataSource.Count; i++)
                {
                HashObject item = DataSource[i] as HashObject;
                //通过临时表 检查数据 排除一下情况 
                try { 
                        // A BillDate that cannot be parsed adds an error line and skips the row
                        // without touching the open voucher.
                        Convert.ToDateTime(item.GetValue<string>("BillDate"));
                       }
                catch (Exception) { 
                                    if (oldPZLBZ == "First") 
                                        messageErro.AppendLine(string.Format("{0}_{1} 号凭证导入失败  : 日期格式错误。", oldPZLBZ, oldPZH));
                                    else 
                                        messageErro.AppendLine(string.Format("{0}_{1} 号凭证导入失败  : 日期格式错误。", item.GetValue<string>("pzlbz"), item.GetValue<string>("PZH")));
                                    continue; 
                                  }
                // Rows with no voucher number are skipped silently. So are rows whose debit and
                // credit totals are both the exact text "0"; a value such as "0.00" does not match
                // and passes on.
                if (string.IsNullOrEmpty(item.GetValue<string>("PZH"))) { continue; }
                //借贷金额为0 
                if (item.GetValue<string>("JFTOTAL") == "0" && item.GetValue<string>("DFTOTAL") == "0") { continue;  }
                isAllChecked = true;
                 // Trace for rows A1, A2, B1 keyed by (BillDate, PZH, pzlbz): A1 creates header
                 // hA, and A2 has the same key, so it only adds a detail. B1 closes hA through
                 // P_CW_CreateDly and then creates hB. After the loop hB is closed, giving isOk 2
                 // if both closes succeed.
                 if (oldBillDate == "First")
                 {
                     lVchCode = ImportToDlyNdxRetail(item);
                 }
                 else if (oldBillDate != item.GetValue<string>("BillDate") || oldPZH != item.GetValue<string>("PZH") || oldPZLBZ != item.GetValue<string>("pzlbz"))
                 {
                     // The previous voucher is closed before the new header is created, so
                     // lVchCode still holds the previous header's code here.
                     IHashObject iRet = GetP_CW_CreateDly(lVchCode , "" );
                     if (iRet.GetValue<int>("lReturn") < 0)
                     {
                         messageErro.AppendLine(string.Format("{0}_{1} 号凭证导入失败  : {2}",oldPZLBZ,oldPZH,iRet.GetValue<string>("@errormessage")));
                         // A negative return means the procedure rejected the voucher: the header
                         // row is deleted, and the error is reported under the previous voucher's
                         // category and number, which the old keys still hold.
                         DelDlyNdx(lVchCode);
                     }
                     else { isOk++; }
                     lVchCode = ImportToDlyNdxRetail(item);
                 }
                 // A header code of 0 or less adds no detail line for this row; the keys below are
                 // still updated, so the next row is compared against it.
                 if (lVchCode > 0)
                     ImportToBakDlycw(lVchCode,item);
                 oldBillDate = item.GetValue<string>("BillDate");
                 oldPZH = item.GetValue<string>("PZH");
                 oldPZLBZ = item.GetValue<string>("pzlbz");
                 lastVchCode = lVchCode;
               }
                // Closes the last open voucher, which the loop never closes because no later row
                // changes the key.
                if (isAllChecked)
                {
                   IHashObject iRet = GetP_CW_CreateDly(lastVchCode, "");
                    if (iRet.GetValue<int>("lReturn") < 0)
                    {
                        messageErro.AppendLine(string.Format("{0}_{1} 号凭证导入失败  : {2}", oldPZLBZ, oldPZH, iRet.GetValue<string>("@errormessage")));
                        DelDlyNdx(lastVchCode);
                    }
                    else { isOk++; }
                }
                HashObject returnInfo = new HashObject();
                returnInfo["SMessage"] = string.Format("有{0}张凭证被导入成功！", isOk);
                returnInfo["errorMessage"] = messageErro.ToString();
                return returnInfo;

        }

        /// <summary>
        /// Removes only the T_CW_DlyNdx header row for the given vchcode; called after
        /// P_CW_CreateDly rejects a voucher.
        /// </summary>
        private void DelDlyNdx(int vchcode) 
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchcode", vchcode);
                dbHelper.ExecuteIntSQL("Delete From T_CW_DlyNdx where Vchcode = @vchcode");
            }
        }

        /// <summary>
        /// Inserts one grid row as a detail line of voucher vchCode through P_CW_insertbakdlycw.
        /// Which optional fields are sent depends on the account's check flags; a field whose flag
        /// is off goes in as empty text or 0. Returns whether the procedure call returned a value
        /// above 0.
        /// </summary>
        private bool ImportToBakDlycw(int vchCode , HashObject item) 
        {
            string billDate = item.GetValue<string>("BillDate");
            int period = CommonFunc.DateToPeriod(billDate);
            string atypeid = item.GetValue<string>("atypeid");
            int  iRet = 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {

                int foreignId = 0;
                string sSql;
              
                // The foreign currency name is optional; when it is empty or not found in
                // T_CW_Waibi, ForeignId is sent as 0.
                string  foreignName = item.GetValue<string>("foreignname", "");

                if (!string.IsNullOrEmpty(foreignName))
                {
                    sSql = @"Select ForeignId From T_CW_Waibi Where [Name] = @ForeignName";
                    dbHelper.AddParameter("@ForeignName", foreignName);
                    var foreignRow = CommonFunc.ExecuteFirstRowSQL(dbHelper, sSql);
                    if (foreignRow != null)
                        foreignId = AppUtils.ToInt32(foreignRow["foreignid"]);
                }
                //科目是否核算
                int iChoose = 0;

                 iChoose = 0;
                 // Builds the account's flag string from eight single characters, CheckDep,
                 // CheckBtype, CheckEtype, CheckQty, CheckClient, CheckMtype, CheckWaiBi and
                 // CheckJType in that order, followed by CustomItemSelect. CheckAtype reads it by
                 // 1-based position, so position 9 onward belongs to CustomItemSelect.
                 sSql = @"Select convert(char(1),CheckDep) + convert(char(1),CheckBtype) + convert(char(1),CheckEtype)  +
                                                    convert(char(1),CheckQty) + convert(char(1),CheckClient) + convert(char(1),CheckMtype) +
                                                    convert(char(1),CheckWaiBi) + convert(char(1),CheckJType) + CustomItemSelect as hesuan FROM Atypecw WHERE Typeid = @TypeId";
                 dbHelper.AddParameter("@TypeId", atypeid);
                var dataTableRows = dbHelper.ExecuteSQL(sSql);
                string atypeHs = "00000000000000000000000000000000000000";
                 // Rows[0] assumes atypeid exists in Atypecw; with no matching row this line
                 // throws.
                 if (!(iChoose == -2)) 
                    atypeHs = dataTableRows.Rows[0]["hesuan"].ToString();
                 
                dbHelper.AddParameter("@vchcode", vchCode);
                dbHelper.AddParameter("@date",billDate);
                dbHelper.AddParameter("@period",period);
                dbHelper.AddParameter("@atypeid",atypeid);
                // Position 2 (CheckBtype) wins over position 5 (CheckClient). With flags "01001"
                // btypeid is sent and ctypeid is ignored; with "00001" ctypeid goes in as
                // @btypeid; with neither flag set, empty text is sent.
                if (CheckAtype(atypeHs,2))
                    dbHelper.AddParameter("@btypeid",item.GetValue<string>("btypeid",""));
                else
                    if (CheckAtype(atypeHs,5))
                        dbHelper.AddParameter("@btypeid", item.GetValue<string>("ctypeid", ""));
                    else
                        dbHelper.AddParameter("@btypeid","");
                // Position 3 gates etypeid, and position 1 (CheckDep) gates dtypeid, which is sent
                // as @Projectid.
                dbHelper.AddParameter("@etypeid",GetItemType(atypeHs,3,item,"etypeid"));
                dbHelper.AddParameter("@Projectid",GetItemType(atypeHs,1,item,"dtypeid"));
                dbHelper.AddParameter("@debittotal",StringToDouble(item,"JFTOTAL"));
                dbHelper.AddParameter("@lendtotal",StringToDouble(item,"DFTOTAL"));
                dbHelper.AddParameter("@total", 0);
                // With the quantity flag at position 4 on, the debit quantity is used when JFTOTAL
                // is non-zero, and otherwise the credit quantity; with the flag off the quantity
                // is 0.
                if(CheckAtype(atypeHs,4))
                    if (item.GetValue<double>("JFTOTAL") != 0)
                        dbHelper.AddParameter("@Qty", StringToDouble(item, "jfqty"));
                    else
                        dbHelper.AddParameter("@Qty", StringToDouble(item, "dfqty"));
                else
                    dbHelper.AddParameter("@Qty",0);

                dbHelper.AddParameter("@comment",item.GetValue<string>("ZY"));
                dbHelper.AddParameter("@usedtype",1);
                // Voucher type 125 matches the type written on the header by ImportToDlyNdxRetail.
                dbHelper.AddParameter("@vchtype",125);
                dbHelper.AddParameter("@redword","F");
                dbHelper.AddParameter("@readonly","F");
                dbHelper.AddParameter("@memo","");
                dbHelper.AddParameter("@MTypeid",GetItemType(atypeHs,6,item,"mtypeid"));
                // Position 8 gates the three Jtype fields together; when it is off, all three are
                // sent as empty text.
                if (CheckAtype(atypeHs, 8))
                {
                    dbHelper.AddParameter("@Jtypeid", item.GetValue<string>("jtypeid"));
                    dbHelper.AddParameter("@JBillNo", item.GetValue<string>("JBillNo"));
                    dbHelper.AddParameter("@JDate", item.GetValue<string>("jdate"));
                }
                else
                {
                    dbHelper.AddParameter("@Jtypeid", "");
                    dbHelper.AddParameter("@JBillNo", "");
                    dbHelper.AddParameter("@JDate", "");
                }


                // Custom items use positions 38 down to 23, which are characters 30 down to 15 of
                // CustomItemSelect. Items 11 to 14 go through the numeric helper and send 0 when
                // their flag is off.
                dbHelper.AddParameter("@CustomItem1",GetItemType(atypeHs,38,item,"CustomItem1"));
                dbHelper.AddParameter("@CustomItem2",GetItemType(atypeHs,37,item,"CustomItem2"));
                dbHelper.AddParameter("@CustomItem3",GetItemType(atypeHs,36,item,"CustomItem3"));
                dbHelper.AddParameter("@CustomItem4",GetItemType(atypeHs,35,item,"CustomItem4"));
                dbHelper.AddParameter("@CustomItem5",GetItemType(atypeHs,34,item,"CustomItem5"));
                dbHelper.AddParameter("@CustomItem6",GetItemType(atypeHs,33,item,"CustomItem6"));
                dbHelper.AddParameter("@CustomItem7",GetItemType(atypeHs,32,item,"CustomItem7"));
                dbHelper.AddParameter("@CustomItem8",GetItemType(atypeHs,31,item,"CustomItem8"));
                dbHelper.AddParameter("@CustomItem9",GetItemType(atypeHs,30,item,"CustomItem9"));
                dbHelper.AddParameter("@CustomItem10",GetItemType(atypeHs,29,item,"CustomItem10"));
                dbHelper.AddParameter("@CustomItem11",GetItemTypeToDouble(atypeHs,28,item,"CustomItem11"));
                dbHelper.AddParameter("@CustomItem12",GetItemTypeToDouble(atypeHs, 27, item, "CustomItem12"));
                dbHelper.AddParameter("@CustomItem13",GetItemTypeToDouble(atypeHs, 26, item, "CustomItem13"));
                dbHelper.AddParameter("@CustomItem14",GetItemTypeToDouble(atypeHs, 25, item, "CustomItem14"));
                dbHelper.AddParameter("@CustomItem15",GetItemType(atypeHs, 24, item, "CustomItem15"));
                dbHelper.AddParameter("@CustomItem16",GetItemType(atypeHs, 23, item, "CustomItem16"));

                // Both foreign-currency totals use position 7; the exchange rate and ForeignId are
                // sent whatever that flag holds.
                dbHelper.AddParameter("@DebitForeignTotal",GetItemTypeToDouble(atypeHs, 7, item, "wJFTOTAL"));
                dbHelper.AddParameter("@LendForeignTotal",GetItemTypeToDouble(atypeHs, 7, item, "wDFTOTAL"));
                dbHelper.AddParameter("@RateForeign", item.GetValue<double>("wbhl"));
                dbHelper.AddParameter("@ForeignId", foreignId);

                dbHelper.AddParameter("@RefreshForeign",1);

              iRet = dbHelper.ExecuteNonQueryProcedure("P_CW_insertbakdlycw");
            }
            return iRet > 0;
        }


        /// <summary>
        /// Reads a numeric field with 0 as the default and also returns 0 when any exception is
        /// thrown, so a blank or non-numeric cell becomes 0.
        /// </summary>
        private double StringToDouble(HashObject hs, string field) 
        { 
            try
            {
                 return hs.GetValue<double>(field,0); 
            }
            catch (Exception)
            {
                return 0;
            }
        }
        /// <summary>
        /// Returns the item's text field when the flag at position index is '1', and empty text
        /// otherwise; a missing field also yields empty text.
        /// </summary>
        private string GetItemType(string atypeCheck, int index, HashObject item, string dataField)
        {
            if (CheckAtype(atypeCheck, index))
                return item.GetValue<string>(dataField,"");
            else
                return "";
        }
        /// <summary>
        /// Numeric counterpart: returns the field through StringToDouble when the flag is on, and 0
        /// otherwise.
        /// </summary>
        private double GetItemTypeToDouble(string atypeCheck, int index, HashObject item, string dataField)
        {
            if (CheckAtype(atypeCheck, index))
                return StringToDouble(item,dataField);
            else
                return 0;
        }

        /// <summary>
        /// Tests the 1-based position index of the flag string. For "10100", index 1 and index 3
        /// are true and index 2 is false; index 6 is past the end and returns false rather than
        /// throwing.
        /// </summary>
        private bool CheckAtype(string atypeCheck, int index) 
        {
            if (atypeCheck.Length > index - 1)
                return atypeCheck[index - 1] == '1';
            else
                return false;
        }


        /// <summary>
        /// Creates a voucher header through P_CW_insertdlyndxcw and returns the procedure's return
        /// value, which the import loop uses as the new vchcode; only a value above 0 gets detail
        /// lines.
        /// </summary>
        private int ImportToDlyNdxRetail(HashObject rowItem)
          {
              // vtGroupNo must hold an integer, since int.Parse throws otherwise. Group 2 gives
              // counttype 4; any other value gives 9.
              int GroudNo = int.Parse(CommonFunc.GetSysValue("vtGroupNo"));

              int countType = 1;
              if (GroudNo == 2)
                  countType = 4;
              else
                  countType = 9;
              using (DbHelper dbHelper = AppUtils.CreateDBHelper())
              {
                  DateTime billDate = Convert.ToDateTime(rowItem.GetValue<string>("BillDate"));
                  // The bill date is re-formatted as yyyy-MM-dd; PZH becomes the voucher number,
                  // and the same date yields the period.
                  dbHelper.AddParameter("@Date", billDate.ToString("yyyy-MM-dd"));
                  dbHelper.AddParameter("@modeno", 5);
                  dbHelper.AddParameter("@OriginVchcode", 0);
                  dbHelper.AddParameter("@VchType", 125);
                  dbHelper.AddParameter("@Summary", "");
                  dbHelper.AddParameter("@counttype", countType);
                  dbHelper.AddParameter("@VoucherNO", AppUtils.ToInt32(rowItem.GetValue<string>("PZH")));
                  dbHelper.AddParameter("@redword", "F");
                  dbHelper.AddParameter("@redold", "F");
                  dbHelper.AddParameter("@Period", CommonFunc.DateToPeriod(rowItem.GetValue<string>("BillDate")));
                  dbHelper.AddParameter("@checke", "");
                  dbHelper.AddParameter("@accounte", "");
                  dbHelper.AddParameter("@inputno", CurrentUser.GetCurrentUserName());
                  dbHelper.AddParameter("@draft", 3);
                  dbHelper.AddParameter("@attach", rowItem.GetValue<string>("FJZS"));

                  return dbHelper.ExecuteReturnValueProcedure("P_CW_insertdlyndxcw");
              }
          }

        [WebMethod,NeedSyncProxy]
        public IHashObject  GetP_CW_CreateDly(int lVchCode, string errorMessage)
        {
            IHashObject outPut = new HashObject();
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@nVchcode", lVchCode);
                dbHelper.AddParameter("@nModeNo", 5);
                dbHelper.AddParameter("@nOriginVchcode", 0);
                dbHelper.AddInputOutputParameter("@errormessage", errorMessage);
                int retValue = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_CreateDly", out outPut);
                outPut["lReturn"] = retValue;
                return outPut;
            }
        }


        /// <summary>
        /// Builds the six export parameters from scratch rather than from PageParams, unlike
        /// AtypeConvertList.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataTable AtypeConvert(string AtypeID1,string AtypeID2,string Mode, string FormatType, string StartDate,string ENDDate)
        {
            IHashObject P= new HashObject();
            P["AtypeID1"] = AtypeID1;
            P["AtypeID2"] = AtypeID2;
            P["Mode"] = Mode;
            P["Type"] = FormatType;
            P["StartDate"] = StartDate;
            P["ENDDate"] = ENDDate;
            return SystemInfoProc.P_BS_CW_GetDlyExport(P);
        }

        [WebMethod, NeedSyncProxy]
        public DataTable DataSourceRefresh()
        {
            return InitDataSource();
        }

        /// <summary>
        /// Receives the upload, stores it under TempData with a random name, checks the first line
        /// for a version marker, and loads every line of 41 or 42 fields into dt. Returns that
        /// table with the uploader's id, remark, file size and name, and the parsed header caption.
        /// </summary>
        [WebMethod]
        public object SaveData(FileInfo fileInfo)
    {
        string[] lineRow = new string[1];
        IHashObject returnParam = new HashObject();
        returnParam["userId"] = fileInfo.UserId;
    
        returnParam["remark"] = fileInfo.Remark;
   
        HttpPostedFile uploadFile = fileInfo.File1;
        returnParam["fileLength1"] = uploadFile.ContentLength;
        // An empty upload is rejected before anything is written to disk.
        if (uploadFile.ContentLength == 0)
        {
            throw new Exception("该文件不是一个有效的凭证列表文件。");
        }
        returnParam["filename1"] = Path.GetFileName(uploadFile.FileName);

        string serverDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TempData");
        if (!Directory.Exists(serverDir))
            Directory.CreateDirectory(serverDir);
        // A GUID name without extension gives each upload its own file in TempData.
        string savePath = Path.Combine(serverDir, Guid.NewGuid().ToString("N"));
        uploadFile.SaveAs(savePath);
        // The saved file is read back as GB2312 text.
        StreamReader sr = new StreamReader(savePath, Encoding.GetEncoding("gb2312"));
        string  szLine = sr.ReadLine();
        // The header line must contain one of the two version markers; otherwise the reader is
        // closed and the upload is rejected.
        if (szLine.IndexOf(voucherVersionGJP) < 0 && szLine.IndexOf(voucherVersionYY) < 0)
        {
            sr.Close();
            throw new Exception("该文件不是一个有效的凭证列表文件。");
        }
        //生成datatable 模型 

        VoucherDetail(); 
        // VoucherDetail has just given dt its 43 columns, and rows can only be added after that.
        // Lines are split on every comma, so a field containing a comma changes the count; such
        // lines are dropped, as are lines of any count other than 41 or 42.
        while (!sr.EndOfStream)
        {
            lineRow = sr.ReadLine().Split(',');
            // The leading "" fills the status column, so file field n lands in dt column n+1:
            // field 0 is BillDate and field 41 is foreignname.
            if (lineRow.Length == 42)
            {
                      dt.Rows.Add("", lineRow[0], lineRow[1], lineRow[2], lineRow[3], lineRow[4], lineRow[5], lineRow[6], lineRow[7], lineRow[8], lineRow[9]
               , lineRow[10], lineRow[11], lineRow[12], lineRow[13], lineRow[14], lineRow[15], lineRow[16], lineRow[17], lineRow[18]
               , lineRow[19], lineRow[20], lineRow[21], lineRow[22], lineRow[23], lineRow[24], lineRow[25], lineRow[26], lineRow[27]
               , lineRow[28], lineRow[29], lineRow[30],lineRow[31],lineRow[32],lineRow[33],lineRow[34],lineRow[35],lineRow[36],lineRow[37],
                lineRow[38],lineRow[39],lineRow[40],lineRow[41]);
            }
            else if (lineRow.Length == 41)
            {
                // A 41-field line lacks only foreignname, which is filled with empty text, keeping
                // the row at 43 values.
                dt.Rows.Add("", lineRow[0], lineRow[1], lineRow[2], lineRow[3], lineRow[4], lineRow[5], lineRow[6], lineRow[7], lineRow[8], lineRow[9]
               , lineRow[10], lineRow[11], lineRow[12], lineRow[13], lineRow[14], lineRow[15], lineRow[16], lineRow[17], lineRow[18]
               , lineRow[19], lineRow[20], lineRow[21], lineRow[22], lineRow[23], lineRow[24], lineRow[25], lineRow[26], lineRow[27]
               , lineRow[28], lineRow[29],lineRow[30], lineRow[31], lineRow[32], lineRow[33], lineRow[34], lineRow[35], lineRow[36],lineRow[37],lineRow[38],lineRow[39],lineRow[40],"");
            }
        }
      
        lineRow[0] = "overRowRead";
        returnParam["dataSourceVoucher"]=dt;
        // The header line read before the rows is analysed here into the caption and import count.
        returnParam["fileTitle"] = FileTitleAnalyse(szLine);
        sr.Close();
        return returnParam;
        }
        /// <summary>
        /// Turns the header line into a caption and a previous-import count. When field 0 is one of
        /// the two first-import texts, the caption says so and the count stays 0; otherwise each of
        /// fields 3 to 7 adds a bracketed part when it is present.
        /// </summary>
        private HashObject FileTitleAnalyse(string szLine) 
        {
            string caption = "";
            int calTimes = 0;
            if (GetStr(szLine, 0) == "填制凭证"||GetStr(szLine, 0) == "凭证输出")
                caption = "[此次为该文件第一次引入]";
            else 
            {
                caption += GetCaption("[曾导入账套:{0}]", szLine, 3);
                caption += GetCaption("[导入的会计年度:{0}]", szLine, 4);
                caption += GetCaption("[导入操作员:{0}]", szLine, 5);
                // Field 6 holds the previous import count. "3" adds a count part and sets number
                // to 3; a non-integer such as "x" adds an unknown-count part and leaves number at
                // 0; an empty field adds nothing.
                string calTimesStr = GetStr(szLine, 6);
                if (!string.IsNullOrEmpty(calTimesStr)) 
                {
                    if (IsInt(calTimesStr)) 
                    {
                        caption += string.Format("[导入次数:{0}]",calTimesStr);
                        calTimes = int.Parse(calTimesStr);
                    }
                    else
                        caption += "[导入次数:不详]'";
                }
                
               caption += GetCaption("[导入日期时间:{0}]", szLine, 7);
        }
            HashObject  retValue = new HashObject();
            retValue["caption"] = caption;
            retValue["number"] = calTimes;

            return retValue;
        }
        /// <summary>
        /// True when int.Parse accepts the text; any exception, including overflow, gives false.
        /// </summary>
        private bool IsInt(string szTemp) 
        {
            try { 
                int temp = int.Parse(szTemp); }
            catch (Exception) {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Formats the header field at index into the caption template, or returns empty text when
        /// the field is blank or missing.
        /// </summary>
        private string GetCaption(string caption,string szLine,int index) 
        {
            string temp = GetStr(szLine, index);
            if (!string.IsNullOrEmpty(temp))
                return string.Format(caption, temp);
            else
                return "";
        }
        /// <summary>
        /// Zero-based comma field lookup; a negative or too-large index gives empty text instead of
        /// throwing.
        /// </summary>
        private string GetStr(string sComma, int index)
        {
            string[] splitStr = sComma.Split(',');
            if (index < splitStr.Length && index >= 0)
                return splitStr[index];
            else
                return "";
        }

        /// <summary>
        /// Validates each grid row and fills in resolved ids. Returns errorData keyed by row index
        /// as text, the same row list edited in place, and success, which is false if any row
        /// failed.
        /// </summary>
        [WebMethod]
        public IHashObject CheckGridData(IList dataSource)
        {
            // The three arrays are parallel by index: a grid name column, the id column it fills,
            // and the CheckData output key holding that id. Index 7 (ausercode to atypeid) and
            // index 8 (foreign) are treated specially below, so reordering or adding entries must
            // keep all three arrays in step.
            string[] header =          {"zd_efullname", "efullname", "bvbfullname", "bcbfullname", "dfullname"
                                               ,"mfullname", "jfullname", "ausercode", "foreignname"}; 
            string[] rowDataSource=   {"inputid","etypeid", "btypeid", "ctypeid", "dtypeid"
                                               ,"mtypeid", "jtypeid", "atypeid", "foreignid"};


            string[] resultCoonlumn =    {"@InputOperName", "@Etype", "@Btype", "@Ctype", "@Dtype"
                                               , "@Mtype", "@Jtype", "@Kmcode", "@Foreign"};
            
            HashObject resultSuccess = new HashObject();
            HashObject errorData     = new HashObject();
            bool isAllData = true;
            for (int i = 0; i < dataSource.Count; i++)
            {
                HashObject rowItem = dataSource[i] as HashObject;
                string sErrors = "";
                  
                bool allGroupChangs = true;
                // Rows without a voucher number are left untouched and produce no error entry.
                if (string.IsNullOrEmpty(rowItem.GetValue<string>("PZH")))
                    continue;
                // Both totals exactly "0" marks the row failed and starts its error list with the
                // two total columns.
                if (rowItem.GetValue<string>("JFTOTAL") == "0" && rowItem.GetValue<string>("DFTOTAL") == "0") 
                {
                    rowItem["status"] = "出错";
                    sErrors = "JFTOTAL,DFTOTAL";
                    isAllData = allGroupChangs = false;
                }
                // The whole row goes to P_CW_ImportCheck; CheckVoucherDate also rewrites BillDate
                // to yyyy-MM-dd when the date is valid.
                IHashObject oChanges = CheckData(rowItem);
                bool isCheckData = CheckVoucherDate(rowItem);
                if (oChanges.GetValue<int>("nRet") == 0 && allGroupChangs == true && isCheckData ==true)
                {
                    rowItem["status"] = "通过检查";
                
                        // On success the first eight ids are copied, each one only where its name
                        // cell is filled; the foreign entry at index 8 is handled only in the
                        // failure branch.
                        for (int headeri = 0; headeri < 8; headeri++)
                        {
                            if (!string.IsNullOrEmpty(rowItem.GetValue<string>(header[headeri])))
                                rowItem[rowDataSource[headeri]] = oChanges.GetValue<string>(resultCoonlumn[headeri]);
                    }
                }
                else
                {
                    rowItem["status"] = "出错";
                       
                    isAllData = false;
                    // On failure all nine entries are checked: filled name cells, plus the account
                    // code at index 7 even when it is empty. A result of "#~HaveNo~#." adds the
                    // column name to the error list, and any other result is still copied. For
                    // example, an unknown efullname and a bad date give ",efullname,BillDate".
                    for (int headeri = 0; headeri < 9; headeri++)
                    {
                        if ((!string.IsNullOrEmpty(rowItem.GetValue<string>(header[headeri])) && headeri != 7) || headeri == 7)
                        {
                            if (oChanges.GetValue<string>(resultCoonlumn[headeri]) == "#~HaveNo~#.")
                                sErrors = sErrors + "," + header[headeri];
                            else
                                rowItem[rowDataSource[headeri]] = oChanges.GetValue<string>(resultCoonlumn[headeri]);
                        }
                    }
                }

                if (!isCheckData)
                    sErrors += ",BillDate";

                   
                // Only rows with at least one error get an entry, keyed by the row's position in
                // dataSource.
                if (!string.IsNullOrEmpty(sErrors))
                errorData[i.ToString()] = sErrors;
                }
            resultSuccess["errorData"] = errorData;
            resultSuccess["dataSource"] = dataSource;
            resultSuccess["success"] = isAllData;
            return resultSuccess;
               }
            
            /// <summary>
            /// Row form of the date check. On success it overwrites the row's BillDate with the
            /// yyyy-MM-dd form, so later code sees one format; any exception gives false.
            /// </summary>
            public bool CheckVoucherDate(IHashObject item) 
            {
                try
                {
                    if (CheckVoucherDate(item.GetValue<string>("BillDate")))
                    {
                        item["BillDate"]=Convert.ToDateTime(item.GetValue<string>("BillDate")).ToString("yyyy-MM-dd");
                        return true;
                    }
                    else
                        return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            /// <summary>
            /// A date passes only if it parses. If the current period is 0, it must also satisfy
            /// CheckDateOpenPeriod; otherwise it must not fall before the current period's start
            /// date. In both cases it must also pass CheckDateInCurYear, and any exception, such as
            /// an unparsable date, gives false.
            /// </summary>
            [WebMethod,NeedSyncProxy]
            public bool CheckVoucherDate(string billDate) 
            {
                try
                {
                    DateTime itemDate = Convert.ToDateTime(billDate);
                    if (CommonFunc.GetPeriod() == 0)
                    {
                        if (!CommonFunc.CheckDateOpenPeriod(billDate))
                            return false;
                    }
                    else if (itemDate < Convert.ToDateTime(CommonFunc.GetPeriodToStartDate(CommonFunc.GetPeriod())))
                        return false;
                    if (!CommonFunc.CheckDateInCurYear(billDate))
                        return false;
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            } 
 


        #region 方法内需要到的变量 
            /// <summary>
            /// Adds dt's 43 columns in file-field order after the leading status column. SaveData's
            /// row layout depends on this exact order and count, and ImportToBakDlycw reads these
            /// names, so a column change needs matching changes in both places.
            /// </summary>
            public void VoucherDetail() 
                {
                    dt.Columns.Add("status");
                    dt.Columns.Add("BillDate");
                    dt.Columns.Add("pzlbz");
                    dt.Columns.Add("PZH");
                    dt.Columns.Add("FJZS");
                    //摘要
                    dt.Columns.Add("ZY");
                    //记账员
                    dt.Columns.Add("ausercode");
                    //借方金额
                    dt.Columns.Add("JFTOTAL");
                    //贷方金额
                    dt.Columns.Add("DFTOTAL");
                    //借方原币金额
                    dt.Columns.Add("wJFTOTAL");
                    //贷方原币金额
                    dt.Columns.Add("wDFTOTAL");
                    //借方财务数量
                    dt.Columns.Add("jfqty");
                    //贷方财务数量
                    dt.Columns.Add("dfqty");
                    //制单人
                    dt.Columns.Add("zd_efullname");
                    //隐藏输入列
                    dt.Columns.Add("hiden1");
                    dt.Columns.Add("hiden2");
                    dt.Columns.Add("hiden3");

                    //部门名称
                    dt.Columns.Add("dfullname");

                    dt.Columns.Add("efullname");
                    //BVB编码
                    dt.Columns.Add("bvbfullname");
                    //BCB编码
                    dt.Columns.Add("bcbfullname");
                    dt.Columns.Add("mfullname");
                    dt.Columns.Add("jfullname");
                    //单据日期
                    dt.Columns.Add("jdate");
                    //单据编号
                    dt.Columns.Add("JBillNo");
                    //自定义项1-16
                    dt.Columns.Add("CustomItem1");
                    dt.Columns.Add("CustomItem2");
                    dt.Columns.Add("CustomItem3");
                    dt.Columns.Add("CustomItem4");
                    dt.Columns.Add("CustomItem5");
                    dt.Columns.Add("CustomItem6");
                    dt.Columns.Add("CustomItem7");
                    dt.Columns.Add("CustomItem8");
                    dt.Columns.Add("CustomItem9");
                    dt.Columns.Add("CustomItem10");
                    dt.Columns.Add("CustomItem11");
                    dt.Columns.Add("CustomItem12");
                    dt.Columns.Add("CustomItem13");
                    dt.Columns.Add("CustomItem14");
                    dt.Columns.Add("CustomItem15");
                    dt.Columns.Add("CustomItem16");

                    dt.Columns.Add("wbhl");
                    dt.Columns.Add("foreignname");
                }
            #endregion

        /// <summary>
        /// Header markers: the first line of an upload must contain one of these two texts.
        /// </summary>
        private string voucherVersionGJP = "V350";
        private string voucherVersionYY = "V800";
        /// <summary>
        /// Shared table filled by SaveData; it has no columns until VoucherDetail adds them.
        /// </summary>
        private DataTable dt = new DataTable();

        

        #region 数据定义
        /// <summary>
        /// Upload payload passed to SaveData: the uploader's id, the posted file and a remark. The
        /// id and remark are echoed back, along with the file's length and name.
        /// </summary>
        public class FileInfo
        {

            public UInt64 UserId;
            public HttpPostedFile File1;
            public string Remark;

        }

          #endregion
    }
}
