/*
 * Serves phone-client requests about bills: each public method takes a JSON message string, reads
 * the shared public parameters and a database name from it, opens a DbHelper on that database,
 * runs stored procedures or queries, and returns a JSON object string. Results are built as a
 * comma-separated list of members and wrapped in braces only at the final return, with the bill
 * routines' code on success and "-1" plus a fixed message when an exception is caught. Saving a
 * production hand-over first packs its fields into a one-record XML attribute string through
 * FormatParamXml and ReplaceSpecialChar, lets a procedure expand it into bill XML, and then saves
 * through BillProcessFunc. Auditing or rejecting a bill runs an AuditCommon pre-check, looks up a
 * per-vchtype procedure that supplies the bill XML, and hands everything to BillProcessFunc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Transactions;
using PhoneManage.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Galbenia.Web;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;
using System.Data;

namespace PhoneManage.BusinessManage
{
    //单据处理类
    public static class BillProcessCommon
    {

        //替换XML的特殊字符
        private static string ReplaceSpecialChar(string AText, string AName, object value, string spaceStr)
        {
            // Builds one XML fragment from the format AText, where {0} takes AName, {1} the
            // escaped value and {2} spaceStr. Null becomes an empty string through
            // Convert.ToString.
            string valueText = Convert.ToString(value);
            // The ampersand is replaced first so that the entities added by the following
            // replacements are not escaped a second time; for example a<b becomes a&lt;b, not
            // a&amp;lt;b.
            valueText = valueText.Replace("&", "&amp;");
            valueText = valueText.Replace("<", "&lt;");
            valueText = valueText.Replace("''", "&apos;");
            valueText = valueText.Replace("\"", "&quot;");
            // The name is inserted unchanged, so it must already be a valid XML attribute name.
            AText = string.Format(AText, AName, valueText, spaceStr);
            return AText;
        }

        //格式化传递过来的参数 
        private static string FormatParamXml(List<TParamRec> AParamList)
        {
            // An empty list yields an empty string, not an empty Root element.
            if (AParamList.Count <= 0) return "";

            StringBuilder sb = new StringBuilder();
            // All parameters become attributes of a single Record element, each followed by a
            // space; two entries BillNumber=B1 and PtypeId=P2 give <Root><Record BillNumber="B1"
            // PtypeId="P2" /></Root>.
            sb.Append("<Root>");
            sb.Append("<Record ");
            for (int i = 0; i < AParamList.Count; ++i)
                sb.Append(ReplaceSpecialChar("{0}=\"{1}\"{2}", AParamList[i].ParamName, AParamList[i].ParamValue, " "));
            sb.Append("/>");
            sb.Append("</Root>");
            return sb.ToString();
        }

        //获取单据处理工序
        public static string GetBillProcessType(string AMessage)
        {
            // result holds the JSON members without the outer braces, which are added once at the
            // return so the success and failure paths share them.
            string result = "";
            // Any exception from GetPubParam is not caught here; reading it before the try lets
            // the catch block still include its return parameters.
            TPhonePubParam pubParam = PhoneCommon.GetPubParam(AMessage);
            try
            {
                using (DbHelper wDbHelper = PhoneCommon.CreateDBHelper(pubParam.DataBaseName))
                {
                    // The message is parsed a second time as a JObject to read the bill and paging
                    // keys; numeric fields arrive as strings and are converted with
                    // AppUtils.ToInt32.
                    JObject jsonData = JsonConvert.DeserializeObject(AMessage) as JObject;
                    int vchcode = AppUtils.ToInt32(jsonData.GetValue<string>("vchcode"));
                    int vchtype = AppUtils.ToInt32(jsonData.GetValue<string>("vchtype"));
                    string workPresTypeId = jsonData.GetValue<string>("workprestypeid");
                    int pageIndex = AppUtils.ToInt32(jsonData.GetValue<string>("pageindex"));
                    int pageSize = AppUtils.ToInt32(jsonData.GetValue<string>("pagesize"), 1);

                    wDbHelper.AddParameter("@ProcessTypeId", workPresTypeId);
                    wDbHelper.AddParameter("@OperatorId", pubParam.OperatorId);
                    wDbHelper.AddParameter("@Vchtype", vchtype);
                    wDbHelper.AddParameter("@Vchcode", vchcode);
                    wDbHelper.AddParameter("@PageIndex", pageIndex);
                    // The page size is passed to the procedure under the name @PageCount.
                    wDbHelper.AddParameter("@PageCount", pageSize);
                    DataTable wWorkProcessTable = wDbHelper.ExecuteProcedure("P_Phone_Bill_LoadWorkProcess");
                    // The procedure's result table is serialized by JsonHelper.ToJson under the
                    // member name workprocesses and placed after the echoed public parameters.
                    var wJsonStr = JsonHelper.ToJson(wWorkProcessTable, "workprocesses");
                    result = string.Format("\"code\":\"0\",\"msg\":\"\",{0},{1}", PhoneCommon.GetRetPubParam(pubParam), wJsonStr);
                }
            }
            catch
            {
                // Any exception while opening the connection, parsing or running the procedure
                // becomes code -1 with a fixed failure text, and the exception itself is
                // discarded.
                result = string.Format("\"code\":\"-1\",\"msg\":\"获取工序信息失败\",{0}", PhoneCommon.GetRetPubParam(pubParam));
            }
            return "{" + result + "}";
        }

        //生产交接保存
        public static string SaveBillProduceHandOver(string AMessage)
        {
            // Saves a production hand-over in two database steps: a procedure turns the hand-over
            // fields into period, title, detail and to-quantity XML, and BillProcessFunc.SaveBill
            // then saves a bill from that XML.
            string result = "";
            TPhonePubParam pubParam = PhoneCommon.GetPubParam(AMessage);
            try
            {
                using (DbHelper wDbHelper = PhoneCommon.CreateDBHelper(pubParam.DataBaseName))
                {
                    JObject jsonData = JsonConvert.DeserializeObject(AMessage) as JObject;
                    // The source bill fields use the keys sourcevchcode, sourcevchtype and
                    // sourcedlyorder, unlike the plain vchcode and vchtype of the other requests;
                    // quantities go through Func.ToQty.
                    int vchcode = AppUtils.ToInt32(jsonData.GetValue<string>("sourcevchcode"));
                    int vchtype = AppUtils.ToInt32(jsonData.GetValue<string>("sourcevchtype"));
                    int dlyOrder = AppUtils.ToInt32(jsonData.GetValue<string>("sourcedlyorder"));
                    string dispatchingBillNo = jsonData.GetValue<string>("dispatchingbillno");
                    string pTypeId = jsonData.GetValue<string>("ptypeid");
                    string receiverTypId = jsonData.GetValue<string>("receivertypid");
                    string processTypId = jsonData.GetValue<string>("processtypid");
                    string transferProcessId = jsonData.GetValue<string>("transferprocessid");
                    double transferQty = Func.ToQty(jsonData.GetValue<string>("transferqty"));
                    double scrapQty = Func.ToQty(jsonData.GetValue<string>("scrapqty"));

                    // Eight name-value records, each a new TParamRec, become the attributes of the
                    // XML record; TransferId is always the current operator, not a request field.
                    List<TParamRec> HandOverParamList = new List<TParamRec>();
                    TParamRec paramRec = new TParamRec();
                    paramRec.ParamName = "BillNumber";
                    paramRec.ParamValue = dispatchingBillNo;
                    HandOverParamList.Add(paramRec);

                    paramRec = new TParamRec();
                    paramRec.ParamName = "PtypeId";
                    paramRec.ParamValue = pTypeId;
                    HandOverParamList.Add(paramRec);

                    paramRec = new TParamRec();
                    paramRec.ParamName = "TransferId";
                    paramRec.ParamValue = pubParam.OperatorId;
                    HandOverParamList.Add(paramRec);

                    paramRec = new TParamRec();
                    paramRec.ParamName = "ReceiverId";
                    paramRec.ParamValue = receiverTypId;
                    HandOverParamList.Add(paramRec);

                    paramRec = new TParamRec();
                    paramRec.ParamName = "ProcessTypeId";
                    paramRec.ParamValue = processTypId;
                    HandOverParamList.Add(paramRec);

                    paramRec = new TParamRec();
                    paramRec.ParamName = "NextProTypeId";
                    paramRec.ParamValue = transferProcessId;
                    HandOverParamList.Add(paramRec);

                    paramRec = new TParamRec();
                    paramRec.ParamName = "TransferQty";
                    paramRec.ParamValue = transferQty;
                    HandOverParamList.Add(paramRec);

                    paramRec = new TParamRec();
                    paramRec.ParamName = "ScrapQty";
                    paramRec.ParamValue = scrapQty;
                    HandOverParamList.Add(paramRec);

                    string wHandOverParamXml = FormatParamXml(HandOverParamList);

                    // parOutput is replaced by the out argument of
                    // ExecuteProcedureAndOutputParameter. The four input-output parameters start
                    // as 0 or empty and are read back by name after the call, so the names here
                    // and in the reads below must match.
                    IHashObject parOutput = new HashObject();
                    wDbHelper.AddParameter("@OperatorId", pubParam.OperatorId);
                    wDbHelper.AddParameter("@SourceVchtype", vchtype);
                    wDbHelper.AddParameter("@SourceVchcode", vchcode);
                    wDbHelper.AddParameter("@SourceDlyOrder", dlyOrder);
                    wDbHelper.AddParameter("@FParamXml", wHandOverParamXml);
                    wDbHelper.AddInputOutputParameter("@Period", 0);
                    wDbHelper.AddInputOutputParameter("@TitleXml", "");
                    wDbHelper.AddInputOutputParameter("@DetailXml", "");
                    wDbHelper.AddInputOutputParameter("@ToQtyXml", "");
                    wDbHelper.ExecuteProcedureAndOutputParameter("P_Phone_Bill_GetProduceHandOverXml", out parOutput);

                    int wPeriod = parOutput.GetValue<int>("@Period");
                    string wTitleXml = parOutput.GetValue<string>("@TitleXml");
                    string wDetailXml = parOutput.GetValue<string>("@DetailXml");
                    string wToQtyXml = parOutput.GetValue<string>("@ToQtyXml");

                    // VchCode is 0 and VchType the fixed value 191; the dispatching bill number
                    // becomes Number, and LogonDate is the server's current date formatted
                    // yyyy-MM-dd.
                    TBillProcessParam param = new TBillProcessParam();
                    param.VchCode = 0;
                    param.VchType = 191;
                    param.Period = wPeriod;
                    param.OperatorId = pubParam.OperatorId;
                    param.LogonDate = DateTime.Now.ToString("yyyy-MM-dd");
                    param.Number = dispatchingBillNo;
                    // CheckBill is always true here, unlike AuditingBill where the request can
                    // turn it off.
                    param.CheckBill = true;
                    param.TitleXml = wTitleXml;
                    param.DetailXml = wDetailXml;
                    param.ToQtyXml = wToQtyXml;
                    param.retDataTable = true;

                    DefaultRetData retData = BillProcessFunc.SaveBill(wDbHelper, param);
                    string wErrData = "";
                    // Only retCode -10 carries extra data: errdata is read as a string and
                    // inserted verbatim as a further member after the public parameters, so it
                    // must itself be a JSON member fragment.
                    if (retData.retCode == -10) wErrData = retData.rethash.GetValue<string>("errdata");
                    // Otherwise the reply holds only code, message and the public parameters, with
                    // retCode and errMessage copied unchanged from SaveBill.
                    if (string.IsNullOrEmpty(wErrData))
                        result = string.Format("\"code\":\"{0}\",\"msg\":\"{1}\",{2}", retData.retCode, retData.errMessage, PhoneCommon.GetRetPubParam(pubParam));
                    else
                        result = string.Format("\"code\":\"{0}\",\"msg\":\"{1}\",{2},{3}", retData.retCode, retData.errMessage, PhoneCommon.GetRetPubParam(pubParam), wErrData);
                }
            }
            catch
            {
                // The fixed text reports that saving the bill failed; the exception is discarded.
                result = string.Format("\"code\":\"-1\",\"msg\":\"单据保存失败\",{0}", PhoneCommon.GetRetPubParam(pubParam));
            }
            return "{" + result + "}";
        }

        /// <summary>
        /// Audits (type 0) or rejects (any other type) a bill. An AuditCommon check runs first and
        /// can end the request; otherwise a procedure configured for the vchtype supplies the bill
        /// XML, several system settings are read, and BillProcessFunc.AuditingBill or ReAuditing
        /// carries out the operation.
        /// </summary>
        public static string AuditingBill(string AMessage)
        {
            string result = "";
            TPhonePubParam pubParam = PhoneCommon.GetPubParam(AMessage);

            // Parsing happens before the try, so an exception while reading the message is not
            // caught by this method's catch block.
            JObject jsonData = JsonConvert.DeserializeObject(AMessage) as JObject;
            int vchcode = AppUtils.ToInt32(jsonData.GetValue<string>("vchcode"));
            int vchtype = AppUtils.ToInt32(jsonData.GetValue<string>("vchtype"));
            int type = AppUtils.ToInt32(jsonData.GetValue<string>("type"));
            string content = jsonData.GetValue<string>("content");
            int isnotcheckdb = AppUtils.ToInt32(jsonData.GetValue<string>("isnotcheckdb"));
            string errMessage = "";
            // The failure text is chosen now so that both the missing-procedure branch and the
            // catch block name the operation that was requested.
            if (type == 0)
                errMessage = "单据审核失败";
            else
                errMessage = "单据驳回失败";
            try
            {
                using (DbHelper wDbHelper = PhoneCommon.CreateDBHelper(pubParam.DataBaseName))
                {
                    AuditCommon auditcommon = new AuditCommon(wDbHelper, vchtype, vchcode, content, pubParam.OperatorId);
                    AuditRetData auditret;
                    // type 0 runs AuditCheck and every other value runs ReAuditCheck, matching the
                    // A/R choice used further down.
                    if (type == 0)
                        auditret = auditcommon.AuditCheck();
                    else
                        auditret = auditcommon.ReAuditCheck();

                    // The pre-check result decides the path: a negative retCode ends with code -1
                    // and its errMessage, zero ends with code 0 and its auditMessage without
                    // calling the procedure or BillProcessFunc, and only a positive retCode goes
                    // on to the full operation.
                    if (auditret.retCode < 0)
                    {
                        result = string.Format("\"code\":\"-1\",\"msg\":\"{0}\",{1}", auditret.errMessage, PhoneCommon.GetRetPubParam(pubParam));
                        return "{" + result + "}";
                    }
                    if (auditret.retCode == 0)
                    {
                        result = string.Format("\"code\":\"0\",\"msg\":\"{0}\",{1}", auditret.auditMessage, PhoneCommon.GetRetPubParam(pubParam));
                        return "{" + result + "}";
                    }

                    string sql = "";
                    string wProcName = "";
                    // The procedure that produces the bill XML is configured per vchtype in
                    // T_Inf_Phone_AuditBillInfoProc; only the first matching row is used, and no
                    // row or an empty name ends with the failure text chosen above.
                    sql = "Select ProcName From T_Inf_Phone_AuditBillInfoProc Where Vchtype = @Vchtype";
                    wDbHelper.AddParameter("@Vchtype", vchtype);
                    DataRow wDr = CommonFunc.ExecuteFirstRowSQL(wDbHelper, sql);
                    if (wDr != null)
                        wProcName = wDr["procname"].ToString();

                    if (string.IsNullOrEmpty(wProcName))
                    {
                        result = string.Format("\"code\":\"-1\",\"msg\":\"{0}\",{1}", errMessage, PhoneCommon.GetRetPubParam(pubParam));
                        return "{" + result + "}";
                    }
                    // Clearing removes the @Vchtype added for the lookup so the procedure receives
                    // exactly the four parameters below.
                    wDbHelper.Command.Parameters.Clear();
                    wDbHelper.AddParameter("@Vchcode", vchcode);
                    wDbHelper.AddParameter("@Vchtype", vchtype);
                    if (type == 0)
                        wDbHelper.AddParameter("@Type", "A");
                    else
                        wDbHelper.AddParameter("@Type", "R");
                    wDbHelper.AddParameter("@OperatorId", pubParam.OperatorId);
                    DataTable tableData = wDbHelper.ExecuteProcedure(wProcName);
                    // All XML pieces default to empty strings, so when the procedure returns no
                    // rows the bill is still processed with empty XML; otherwise only the first
                    // row is read, and its NdxXml column becomes the title XML.
                    int wTimestamps = 0;
                    string wTitleXml = "";
                    string wDetailXml = "";
                    string wJsXml = "";
                    string wArApXml = "";
                    string wArCancelXml = "";
                    string wApCancelXml = "";
                    string wFeeAllotXml = "";
                    string wExpenseAllotXml = "";
                    string wToQtyXml = "";
                    string wToQtyXml2 = "";
                    string wCorrespondXml = "";
                    string wGoodsStockXml = "";
                    string wCommissionXml = "";
                    string wProduceStockXml = "";
                    string wConsignStockXml = "";
                    string wSerialNoDetailXml = "";
                    string wOutQtyXml = "";
                    if (tableData != null && tableData.Rows.Count > 0)
                    {
                        wTimestamps = AppUtils.ToInt32(tableData.Rows[0]["TimeStamp"]);
                        wTitleXml = tableData.Rows[0]["NdxXml"].ToString();
                        wDetailXml = tableData.Rows[0]["DetailXml"].ToString();
                        wJsXml = tableData.Rows[0]["JsXml"].ToString();
                        wArApXml = tableData.Rows[0]["ArApXml"].ToString();
                        wArCancelXml = tableData.Rows[0]["ArCancelXml"].ToString();
                        wApCancelXml = tableData.Rows[0]["ApCancelXml"].ToString();
                        wFeeAllotXml = tableData.Rows[0]["FeeAllotXml"].ToString();
                        wExpenseAllotXml = tableData.Rows[0]["ExpenseAllotXml"].ToString();
                        wToQtyXml = tableData.Rows[0]["ToQtyXml"].ToString();
                        wToQtyXml2 = tableData.Rows[0]["ToQtyXml2"].ToString();
                        wCorrespondXml = tableData.Rows[0]["CorrespondXml"].ToString();
                        wGoodsStockXml = tableData.Rows[0]["GoodsStockXml"].ToString();
                        wCommissionXml = tableData.Rows[0]["CommissionXml"].ToString();
                        wProduceStockXml = tableData.Rows[0]["ProduceStockXml"].ToString();
                        wConsignStockXml = tableData.Rows[0]["ConsignStockXml"].ToString();
                        wSerialNoDetailXml = tableData.Rows[0]["SerialNoDetailXml"].ToString();
                        wOutQtyXml = tableData.Rows[0]["OutQtyXml"].ToString();
                    }

                    // The AR and AP settle types come from T_GBL_SysDataCW by SubName and are
                    // passed to the bill routine unchanged.
                    sql = @"SELECT SubValue from T_GBL_SysDataCW where SubName = 'ARSettleType'";
                    int wArSetttleType = AppUtils.ToInt32(wDbHelper.ExecuteScalerSQL(sql));

                    sql = @"SELECT SubValue from T_GBL_SysDataCW where SubName = 'APSettleType'";
                    int wApSetttleType = AppUtils.ToInt32(wDbHelper.ExecuteScalerSQL(sql));

                    double TotalZero = 0;
                    // TotalZero is read only for vchtype 11, from this bill's Dlya row with
                    // UsedType 6, and stays 0 for every other type.
                    if (vchtype == 11)
                    {
                        sql = @"SELECT Total FROM Dlya WHERE Vchcode = @Vchcode and Vchtype = @Vchtype and UsedType = 6";
                        wDbHelper.AddParameter("@Vchtype", vchtype);
                        wDbHelper.AddParameter("@Vchcode", vchcode);
                        TotalZero = Func.ToTotal(wDbHelper.ExecuteScalerSQL(sql));
                    }

                    int CancelType = 0;
                    // CancelType is likewise read from DlyNdx only for vchtype 83 and stays 0
                    // otherwise.
                    if (vchtype == 83)
                    {
                        sql = @"SELECT CancelType FROM DlyNdx WHERE Vchcode = @Vchcode and Vchtype = @Vchtype";
                        wDbHelper.AddParameter("@Vchtype", vchtype);
                        wDbHelper.AddParameter("@Vchcode", vchcode);
                        CancelType = AppUtils.ToInt32(wDbHelper.ExecuteScalerSQL(sql));
                    }

                    // These two settings are used only to format database messages when the
                    // operation returns -10; isCheckBillMode is true only when T_Gbl_SysCon has
                    // ConId 143 with Stats 1.
                    sql = "SELECT SubValue From T_GBL_SysDataCW where SubName = 'Version2'";
                    int phpServerVersion = AppUtils.ToInt32(wDbHelper.ExecuteScalerSQL(sql));
                    sql = "if exists(Select 1 From T_Gbl_SysCon Where ConId = 143 and [Stats] = 1) Select 1 else Select 0";
                    bool isCheckBillMode = wDbHelper.ExecuteIntSQL(sql) == 1 ? true : false;

                    TBillProcessParam billParam = new TBillProcessParam();
                    // The existing bill is identified by the request's vchcode and vchtype; Period
                    // is 0 and Number is empty.
                    billParam.VchCode = vchcode;
                    billParam.VchType = vchtype;
                    billParam.Period = 0;
                    billParam.OperatorId = pubParam.OperatorId;
                    billParam.LogonDate = DateTime.Now.ToString("yyyy-MM-dd");
                    billParam.Number = "";
                    billParam.ArSettleType = wArSetttleType;
                    billParam.ApSettleType = wApSetttleType;
                    billParam.CancelType = CancelType;
                    billParam.TotalZero = TotalZero;
                    billParam.AuditOpinion = content;
                    // An isnotcheckdb of 0 turns checking on and any other value turns it off.
                    billParam.CheckBill = (isnotcheckdb == 0);
                    billParam.TitleXml = wTitleXml;
                    billParam.DetailXml = wDetailXml;
                    billParam.JsXml = wJsXml;
                    billParam.ArCancelXml = wArCancelXml;
                    billParam.ApCancelXml = wApCancelXml;
                    billParam.FeeAllotXml = wFeeAllotXml;
                    billParam.ExpenseAllotXml = wExpenseAllotXml;
                    billParam.ToQtyXml = wToQtyXml;
                    billParam.ToQtyXml2 = wToQtyXml2;
                    billParam.CorrespondXml = wCorrespondXml;
                    billParam.StocksXml = wGoodsStockXml;
                    billParam.CommissionXml = wCommissionXml;
                    billParam.ProduceStockXml = wProduceStockXml;
                    billParam.ConsignStockXml = wConsignStockXml;
                    billParam.SerialNoDetailXml = wSerialNoDetailXml;
                    billParam.OutQtyXml = wOutQtyXml;
                    billParam.retDataTable = true;
                    // OperateMode repeats the A/R choice that was passed to the lookup procedure
                    // as @Type.
                    billParam.OperateMode = type == 0 ? "A" : "R";

                    DefaultRetData retData;
                    if (type == 0)
                        retData = BillProcessFunc.AuditingBill(wDbHelper, billParam);
                    else
                        retData = BillProcessFunc.ReAuditing(wDbHelper, billParam);

                    // On -10 the errdata entry is read as a DataTable; JsonHelper.FormatDbMsg
                    // turns it into the message text and may change retCode through its ref
                    // argument, so the reported code can differ from -10.
                    if (retData.retCode == -10)
                    {
                        var DbMsg = retData.rethash.GetValue<DataTable>("errdata");
                        retData.errMessage = JsonHelper.FormatDbMsg(DbMsg, phpServerVersion, isCheckBillMode, ref retData.retCode);
                    }
                    result = string.Format("\"code\":\"{0}\",\"msg\":\"{1}\",{2}", retData.retCode, retData.errMessage, PhoneCommon.GetRetPubParam(pubParam));
                }
            }
            catch
            {
                // Uses the audit- or reject-specific failure text chosen before the try.
                result = string.Format("\"code\":\"-1\",\"msg\":\"{0}\",{1}", errMessage, PhoneCommon.GetRetPubParam(pubParam));
            }
            return "{" + result + "}";
        }
    }
}
