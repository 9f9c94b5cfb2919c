/*
 * Builds a tab-separated text export of business documents and supplies the paged data source for
 * the export report page. CreateExportText runs an export procedure for each selected document.
 * For each document that returns rows, it writes a header line tagged "P" followed by one "P1"
 * line per detail row, and all of these lines carry the same running number. GetFormatString
 * produces the positional templates that both line builders fill. ExportBillDataSource adjusts the
 * page's query parameters before each query.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class ExportBillDataService: BaseReportService
    {
        public override void Initialize()
        {
            // The title and a data source built from the connection string and page parameters are
            // stored in the base context.
            base.Context["Title"] = "导出业务单据";
            base.Context["dataSource"] = new ExportBillDataSource(AppUtils.ConnectionString, (HashObject)(object)base.PageParams);
        }

        [WebMethod]
        public HashObject CreateExportText(List<HashObject> selectItems)
        {
            int number = 1;
            string text = "财贸双全系列18.5业务单据\r\n";
            foreach (var item in selectItems)
            {                
                IHashObject retParam = new HashObject();

                // retParam receives the procedure's output parameters; the header line takes
                // @Custom1 and @Custom2 from it.
                DataTable dataTable = SystemInfoProc.p_jxc_ExportBillData(item, out retParam);
                if (dataTable != null)
                {
                    IHashObjectList detailObjectList = DbHelper.DataTableToObjectList(dataTable);
                    // A null or empty result skips the document and does not use up a sequence
                    // number.
                    if (detailObjectList.Count > 0)
                    {
                        // The first detail row also supplies header fields (parnetname,
                        // parnetcode, memo, cashover).
                        text += CreateNdxString(number, item, detailObjectList[0], retParam);
                        foreach (HashObject detail in detailObjectList)
                        {
                            text += CreateDetailString(number, detail);
                        }
                        number++;
                    }
                }
            }

            HashObject retVal = new HashObject();
            retVal["text"] = text;
            retVal["number"] = number;
            return retVal;
        }

        /// <summary>
        /// Builds numbered placeholders, each followed by a tab; length 3 gives "{0}\t{1}\t{2}\t".
        /// With isNewLine, a CRLF is appended. The template is the argument to that Format call,
        /// not its format string, so its braces survive intact.
        /// </summary>
        private string GetFormatString(int lenght, bool isNewLine)
        {
            string str = "";

            for(int i = 0; i < lenght; i++)
            {
                str += "{" + i.ToString() + "}\t";
            }
            if (isNewLine)
                return string.Format("{0}\r\n", str);
            else
                return str;            
        }

        /// <summary>
        /// Produces one header line: 22 positional fields, musercode and mfullname, two columns
        /// that depend on the type, sixteen user-defined fields and a CRLF. Every field, including
        /// the last, ends with a tab.
        /// </summary>
        private string CreateNdxString(int number, IHashObject ndx, IHashObject detail, IHashObject outParam)
        {
            // Carriage returns and line feeds in the summary become seven spaces, so the document
            // stays on one line.
            string text = string.Format(GetFormatString(22, false), number, "P", ndx.GetValue<string>("nvchtype"), outParam.GetValue<string>("@Custom2"),
                outParam.GetValue<string>("@Custom1"), ndx.GetValue<string>("bbtypeid"), ndx.GetValue<string>("nbtypeid"), ndx.GetValue<string>("betypeid"),
                 ndx.GetValue<string>("netypeid"), ndx.GetValue<string>("nktypeid"), ndx.GetValue<string>("bktypeid"), 
                ndx.GetValue<string>("number"), ndx.GetValue<string>("date"),
                ndx.GetValue<string>("summary").Replace("\r", "       ").Replace("\n", "       "), ndx.GetValue<string>("bktypeid2"), ndx.GetValue<string>("nktypeid2"),
                detail.GetValue<string>("parnetname"), detail.GetValue<string>("parnetcode"),
                ndx.GetValue<string>("bdeptid"), ndx.GetValue<string>("ndeptid"), ndx.GetValue<string>("busercode2"), ndx.GetValue<string>("bfullname2"));
            text = string.Format("{0}{1}\t{2}\t", text, ndx.GetValue<string>("musercode"), ndx.GetValue<string>("mfullname"));
            // The two type-dependent columns hold memo and cashover for the first type compared,
            // memo and 0 for the second, memo and an empty value for the two array types, and two
            // empty values for all other types.
            if (ndx.GetValue<string>("nvchtype") == "其他出库单")
                text = string.Format("{0}{1}\t{2}\t", text, detail.GetValue<string>("memo"), detail.GetValue<string>("cashover"));
            else if (ndx.GetValue<string>("nvchtype") == "其他入库单")
                text = string.Format("{0}{1}\t{2}\t", text, detail.GetValue<string>("memo"), 0);
            else if (ExtendFuc.In(ndx.GetValue<string>("nvchtype"), new string[] { "报损单", "报溢单" }))
                text = string.Format("{0}{1}\t{2}\t", text, detail.GetValue<string>("memo"), "");
            else
                text = string.Format("{0}{1}\t{2}\t", text, "", "");
            text = string.Format("{0}{1}\t", text, ndx.GetValue<string>("userdefined01"));
            text = string.Format("{0}{1}\t", text, ndx.GetValue<string>("userdefined02"));
            text = string.Format("{0}{1}\t", text, ndx.GetValue<string>("userdefined03"));
            text = string.Format("{0}{1}\t", text, ndx.GetValue<string>("userdefined04"));
            text = string.Format("{0}{1}\t", text, ndx.GetValue<string>("userdefined05"));
            text = string.Format("{0}{1}\t", text, ndx.GetValue<string>("userdefined06"));
            text = string.Format("{0}{1}\t", text, ndx.GetValue<string>("userdefined07"));
            text = string.Format("{0}{1}\t", text, ndx.GetValue<string>("userdefined08"));
            text = string.Format("{0}{1}\t", text, ndx.GetValue<string>("userdefined09"));
            text = string.Format("{0}{1}\t", text, ndx.GetValue<string>("userdefined10"));
            text = string.Format("{0}{1}\t", text, ndx.GetValue<string>("userdefined11"));
            text = string.Format("{0}{1}\t", text, ndx.GetValue<string>("userdefined12"));
            text = string.Format("{0}{1}\t", text, ndx.GetValue<string>("userdefined13"));
            text = string.Format("{0}{1}\t", text, ndx.GetValue<string>("userdefined14"));
            text = string.Format("{0}{1}\t", text, ndx.GetValue<string>("userdefined15"));
            text = string.Format("{0}{1}\t", text, ndx.GetValue<string>("userdefined16"));
            text = string.Format("{0}\r\n", text);
            return text;
        }

        /// <summary>
        /// The template has 50 placeholders and exactly 50 arguments, ending with a single space,
        /// so adding a column means changing both the count and the list. Doubles are formatted
        /// with the current culture, and line breaks in the comment become spaces.
        /// </summary>
        private string CreateDetailString(int number, HashObject detail)
        {
            string text = string.Format(GetFormatString(50, true), number, "P1", "", detail.GetValue<string>("usercode"),
                detail.GetValue<string>("fullname"), detail.GetValue<double>("qty"), detail.GetValue<double>("price"),
                detail.GetValue<double>("total"), detail.GetValue<double>("discount"), detail.GetValue<double>("discountprice"),
                detail.GetValue<double>("discounttotal"), Func.StringToDouble(detail.GetValue<string>("tax"), 2), 
                detail.GetValue<double>("taxprice"), detail.GetValue<double>("taxtotal"),
                detail.GetValue<string>("comment").Replace("\r", "       ").Replace("\n", "       "), detail.GetValue<string>("prodate"),
                detail.GetValue<string>("blockno"), detail.GetValue<string>("goodsno"), detail.GetValue<string>("userdefined01code"),
                detail.GetValue<string>("userdefined01name"), detail.GetValue<string>("userdefined02code"), detail.GetValue<string>("userdefined02name"),
                detail.GetValue<string>("userdefined03code"), detail.GetValue<string>("userdefined03name"), detail.GetValue<string>("userdefined04code"),
                detail.GetValue<string>("userdefined04name"), detail.GetValue<string>("ktypecode"), detail.GetValue<string>("kfullname"),
                detail.GetValue<double>("qtyother"), detail.GetValue<string>("btypeothercode"), detail.GetValue<string>("detailsign", ""),
                detail.GetValue<string>("unit", ""), detail.GetValue<string>("freedom01", ""), detail.GetValue<string>("freedom02", ""),
                detail.GetValue<string>("freedom03", ""), detail.GetValue<string>("freedom04", ""), detail.GetValue<string>("freedom05", ""),
                detail.GetValue<string>("freedom06", ""), detail.GetValue<string>("freedom07", ""), detail.GetValue<string>("freedom08", ""),
                detail.GetValue<string>("freedom09", ""), detail.GetValue<string>("freedom10", ""), detail.GetValue<string>("freedom11", ""),
                detail.GetValue<string>("freedom12", ""), detail.GetValue<string>("freedom13", ""), detail.GetValue<string>("freedom14", ""),
                detail.GetValue<string>("freedom15", ""), detail.GetValue<string>("freedom16", ""), detail.GetValue<string>("freedomdatedif", ""), " ");
            return text;
        }
    }
    [Serializable]
    public class ExportBillDataSource : BaseDbReportPagerSource       
    {
        /// <summary>
        /// The parameters are stored on this instance so that DoQuery changes and passes this same
        /// object.
        /// </summary>
        public ExportBillDataSource(string value, HashObject queryParams)
           : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Draft is empty when isDraft is true and "2" otherwise, and a vchtype of "0" clears
            // nvchtype. These keys are rewritten on every query.
            queryParams["Draft"] = queryParams.GetValue<bool>("isDraft") ? "" : "2";
            if (queryParams.GetValue<string>("vchtype") == "0")
                queryParams["nvchtype"] = "";
            // RedOld and comment are fixed for every query, whatever the page sent.
            queryParams["RedOld"] = "F";
            queryParams["comment"] = "";
           return SystemInfoProc.p_jxc_Disp_Export((HashObject)(object)queryParams);
        }
    }
}
