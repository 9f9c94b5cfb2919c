/*
 * Builds a text export of sale bills with fields separated by "~~", and supplies the report grid
 * that lists bills to choose from. GetInforError resets the shared error table and the head and
 * row hashes, then GetInfo walks the selected bills. A bill that is not a sale bill, or that fails
 * a check, becomes a row in dtError. Each valid bill adds one header line, built by
 * GetHeadClassDbf and GetHead, and its detail lines, built by LoadDly, GetOneRowClassDbf and
 * GetOneRow. Every field passes through WriteOneString or WriteOneTotal, which cut it to a width
 * or a number of decimals and end it with "~~". The head, row, dtError and count fields carry
 * state between these calls, so the calls rely on this order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Galbenia.Web.Ajax;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using CommonServer;
using ServerCommonLibrary.Proc;
using System.Data;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class ExportToJSService : DetailReportParentService
    {
        public override void Initialize()
        {
            this.functionno = 1336;
            base.Initialize();
            Context["Title"] = "导出到航天金穗";
        }

        /// <summary>
        /// Both pager sources run the same P_Jxc_QueryDlyndx query with the incoming query
        /// parameters; this one serves the bill list grid.
        /// </summary>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new ExportToJSDataSource(ServerCommonLibrary.Common.AppUtils.ConnectionString, queryParams);
        }
        public override BaseReportPagerSourceOther GetGridDataByServerPager(Galbenia.Web.Script.HashObject queryParams)
        {
            return new ExportToJSDataSourceOther(ServerCommonLibrary.Common.AppUtils.ConnectionString, queryParams);
        }

        private DataTable GetError()
        {
            // Replaces dtError with an empty two-column table of bill number and message. Every
            // failed check below adds a row to it, so this must run before GetInfo.
            dtError = new DataTable();
            dtError.Columns.Add("number");
            dtError.Columns.Add("checkerror");
            return dtError;
        }

        //获取导出信息列表专用
        private DataTable LoadDlyForJS(string custom1, int vchcode)
        {
            // Passes the custom1 mode string straight to P_Jxc_LoadDlyForJS. LoadDly calls it with
            // "dly" to get the detail lines of one bill.
            return SystemInfoProc.P_Jxc_LoadDlyForJS(custom1, vchcode);
        }

        /// <summary>
        /// 获取导出数据
        /// </summary>
        /// <param name="list"></param>
        [WebMethod]
        [NeedSyncProxy]
        public IHashObject GetInforError(IList list)
        {
            IHashObject re = new HashObject();
            // Order matters here: dtError, head and row are reset before GetInfo fills them. The
            // result holds the export text ("info"), the error table ("dt") and the count field
            // ("count").
            GetError();
            THead();
            TRow();
            re.Add("info", GetInfo(list));
            re.Add("dt", dtError);
            re.Add("count", count);
            return re;
        }

        private string GetInfo(IList list)
        {
            int nvchcode = 0;
            string info = "";
            // The text starts with one fixed header line. Each exportable bill then adds a marker
            // line, its header line and its detail lines, each ended by CRLF.
            info = string.Format("{0}{1}", info, "SJJK0101~~销售单据传入");
            for (int k = 0; k < list.Count; k++)
            {
                IHashObject row = (IHashObject)list[k];
                // Only vchtype 11 is exported. Any other bill gets an error row and is skipped.
                if (row.GetValue<int>("vchtype") != 11)
                {
                    dtError.Rows.Add(row.GetValue<string>("number"), "单据不是销售单,无法导出。");
                    continue;
                }
                else
                {
                    nvchcode = row.GetValue<int>("vchcode");
                    // head["memo"] holds the bill number for a short time, so that GetHeadClassDbf
                    // can name the bill in its error rows. Once the customer is found,
                    // GetHeadClassDbf overwrites it with the customer comment.
                    head["memo"] = row.GetValue<string>("number");
                    // A false result from GetHeadClassDbf ends the whole export with an empty
                    // string, including the bills already processed. A failed CheckIndexError only
                    // skips this bill.
                    if (!GetHeadClassDbf(nvchcode))
                        return "";
                    if (!CheckIndexError(row.GetValue<string>("number")))
                        continue;
                    // LoadDly returns an empty string when no line of the bill has a product id.
                    // In that case nothing is added for the bill.
                    string strRow = LoadDly(nvchcode, row.GetValue<string>("number"));
                    if (!string.IsNullOrEmpty(strRow))
                    {
                        info = string.Format("{0}{1}", info, "\r\n//单据:\r\n");
                        // GetHead ends with "~~", so dropping the last two characters removes that
                        // trailing separator before the line break.
                        info = string.Format("{0}{1}", info, string.Format("{0}{1}", GetHead().Substring(0, (GetHead().Length - 2)), "\r\n"));
                        info = string.Format("{0}{1}", info, string.Format("{0}{1}", strRow, "\r\n"));
                    }
                }
            }
            // LoadDly raises count for each bill that produced lines. If no bill did, the caller
            // gets an empty string instead of the bare header line.
            if (count == 0)
                return "";
            return info;
        }

        /// <summary>
        /// Returns the dlyndx rows for the bill that have Draft = 2. GetHeadClassDbf treats an
        /// empty result as a deleted or un-audited bill.
        /// </summary>
        public DataTable GetBillExist(int vchcode)
        {
            using (Galbenia.Web.Script.DbHelper db = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                string strSql = "select * from dlyndx where vchcode = @Vchcode and Draft = 2";
                db.AddParameter("@Vchcode", vchcode);
                return db.ExecuteSQL(strSql);
            }
        }

        private bool GetHeadClassDbf(int vchcode)
        {
            string btypeid = "";
            string etypeid = "";
            string number = "";

            if (GetBillExist(vchcode).DefaultView.Count <= 0)
            {
                // The wording of the message depends on the AllowAuditing system value. When it is
                // "T", the message also allows that the bill was un-audited.
                if (CommonFunc.GetSysValue("AllowAuditing") == "T")
                    dtError.Rows.Add(head.GetValue<string>("memo"), "单据已经被删除或反审核，请刷新界面重新操作。");
                else
                    dtError.Rows.Add(head.GetValue<string>("memo"), "单据已经被删除，请刷新界面重新操作。");
                return false;
            }

            // Header fields come from the bill index row, the customer row (BTYPEID) and two
            // system address rows. If any of these lookups returns no rows, the method returns
            // false without adding an error row.
            DataRow drNdx = SystemInfoProc.GetBillNdx(vchcode);

            if (!(drNdx.Table.DefaultView.Count > 0))
            {
                return false;
            }
            btypeid = drNdx["BTYPEID"].ToString();
            etypeid = drNdx["ETYPEID"].ToString();
            number = drNdx["NUMBER"].ToString();

            // When REDWORD is "F", the number keeps only its digits. Otherwise an "R" is appended,
            // and the digits are cut to 19 so that the result fits the 20-character number field
            // of GetHead.
            if (drNdx["REDWORD"].ToString() == "F")
                head["number"] = OperVchNumber(number);
            else
            {
                if (OperVchNumber(number).Length < 20)
                    head["number"] = string.Format("{0}{1}", OperVchNumber(number), "R");
                else
                    head["number"] = string.Format("{0}{1}", OperVchNumber(number).Substring(0, 19), "R");
            }

            // The date, clerk and checker fields are exported empty.
            head["date"] = "";
            head["etype"] = "";
            head["check"] = "";
            DataRow drBtype = SystemInfoProc.GetBtype(btypeid);
            if (!(drBtype.Table.DefaultView.Count > 0))
                return false;

            head["name"] = drBtype["FULLNAME"].ToString();
            head["taxno"] = drBtype["TAXNUMBER"].ToString();
            // The address field joins the phone/address text and the area with no separator.
            head["address"] = string.Format("{0}{1}", drBtype["TELANDADDRESS"].ToString(), drBtype["Area"].ToString());
            head["bank"] = drBtype["BANKANDACOUNT"].ToString();
            head["banknum"] = drBtype["BANKACOUNT"].ToString();
            head["memo"] = drBtype["COMMENT"].ToString();
            DataTable dt = SystemInfoProc.GetSaleDly(vchcode);
            // rowcount comes from GetSaleDly, which is a different query from the one LoadDly uses
            // to write the lines.
            head["rowcount"] = dt.DefaultView.Count;
            head["pname"] = "";
            // GetBanhaCount only has to return at least one row; its contents are not used, and
            // mybank stays empty.
            if (!(SystemInfoProc.GetBanhaCount().DefaultView.Count > 0))
                return false;

            head["mybank"] = "";
            DataRow drAddress = SystemInfoProc.GetAddress();
            if (!(drAddress.Table.DefaultView.Count > 0))
                return false;

            head["myaddress"] = drAddress["SUBVALUE"].ToString();
            DataRow drAllAddress = SystemInfoProc.GetAllAddress();
            if (!(drAllAddress.Table.DefaultView.Count > 0))
                return false;

            // myaddress is the two SUBVALUE entries joined with no separator.
            head["myaddress"] = string.Format("{0}{1}", head["myaddress"], drAllAddress["SUBVALUE"].ToString());
            return true;
        }

        private string OperVchNumber(string oldNumber)
        {
            // Keeps only the ASCII digits of the number, in order; for example, "XS-01-007"
            // becomes "01007". A number with no digits, including an empty one, is returned
            // unchanged.
            string newNumber = "";
            for (int i = 0; i < oldNumber.Length; i++)
            {
                if ("0123456789".IndexOf(oldNumber.Substring(i, 1)) >= 0)
                {
                    newNumber = string.Format("{0}{1}", newNumber, oldNumber.Substring(i, 1));
                }
            }
            if (newNumber == "")
                newNumber = oldNumber;

            return newNumber;
        }

        private string LoadDly(int vchcode, string number)
        {
            string strRow = "";
            DataTable dtDly = LoadDlyForJS("dly", vchcode);
            for (int i = 0; i < dtDly.DefaultView.Count; i++)
            {
                DataRow drDly = dtDly.Rows[i];
                if (string.IsNullOrEmpty(drDly["ptypeid"].ToString()))
                    continue;
                // Each detail row overwrites the shared row hash and is formatted at once, so the
                // hash only ever holds the current line.
                GetOneRowClassDbf(drDly);
                if (!CheckTaxError(number))
                    return strRow;
                strRow = string.Format("{0}{1}", strRow, string.Format("{0}{1}", GetOneRow().Substring(0, (GetOneRow().Length - 2)), "\r\n"));
            }
            // A bill adds to count only if at least one line was written.
            if (!string.IsNullOrEmpty(strRow))
                count++;
            return strRow;
        }

        private bool CheckIndexError(string number)
        {
            // The checks run in this order and stop at the first failure, adding one error row
            // under the bill number. The address check sees the joined phone/address and area
            // string, so it fails only when all of its parts are empty.
            if (head.GetValue<string>("number") == "")
            {
                dtError.Rows.Add(number, "单据编号不能为空");
                return false;

            }
            if (head.GetValue<string>("taxno") == "")
            {
                dtError.Rows.Add(number, "购货单位的税号不能为空。");
                return false;
            }
            if (head.GetValue<string>("address") == "")
            {
                dtError.Rows.Add(number, "购货单位的地址、电话不能同时为空。");
                return false;
            }
            if (head.GetValue<string>("bank") == "" || head.GetValue<string>("banknum") == "")
            {
                dtError.Rows.Add(number, "购货单位的开户银行及账号不能为空。");
                return false;
            }
            return true;
        }

        private bool CheckTaxError(string number)
        {
            return true;
        }

        private bool GetOneRowClassDbf(DataRow datarow)
        {
            // The row hash is shared by all lines; the discount fields are computed only when
            // discount differs from 1 by more than 1e-8, and are set to 0 otherwise.
            row["name"] = datarow["pfullname"].ToString();
            // A unit value of "1" selects the name in unit1; any other value uses unit2.
            if (datarow["unit"].ToString() == "1")
                row["gunit"] = datarow["unit1"].ToString();
            else
                row["gunit"] = datarow["unit2"].ToString();
            row["guige"] = datarow["standard"].ToString();
            // Quantity and amount are negated from the stored values. The tax rate and the price
            // are used as stored.
            row["qty"] = -double.Parse(datarow["qty"].ToString());
            row["total"] = -double.Parse(datarow["total"].ToString());
            row["tax"] = double.Parse(datarow["tax"].ToString());
            row["shuimu"] = "1510";
            // taxtotal is the negated amount times the tax percentage. For example, a total of
            // -200 and a tax of 13 give ToTotal(26).
            row["taxtotal"] = ServerCommonLibrary.Common.Func.ToTotal(-double.Parse(datarow["total"].ToString()) * double.Parse(datarow["tax"].ToString()) / 100);
            //有优惠
            if (Math.Abs(double.Parse(datarow["discount"].ToString()) - 1) > 0.00000001)
            {
                // Example with a discount of 0.75, a total of -200 and a tax of 13: discounttotal
                // is 200 × 0.25 = 50, discounttaxtotal is ToTotal(13 × 50 / 100) = ToTotal(6.5),
                // and the exported discount is 25, the percentage taken off.
                double dbDiscountTotal = -double.Parse(datarow["total"].ToString()) * (1 - double.Parse(datarow["discount"].ToString()));
                row["discounttotal"] = dbDiscountTotal;
                row["discounttaxtotal"] = ServerCommonLibrary.Common.Func.ToTotal(double.Parse(datarow["tax"].ToString()) * dbDiscountTotal / 100);
                row["discount"] = (1 - double.Parse(datarow["discount"].ToString())) * 100;
            }
            else
            {
                row["discounttotal"] = 0d;
                row["discounttaxtotal"] = 0d;
                row["discount"] = 0d;
            }
            row["price"] = double.Parse(datarow["price"].ToString());
            row["pricemode"] = "0";
            return true;
        }

        private string GetHead()
        {
            // Writes the 13 header fields in a fixed order. Each field is cut to the width given
            // here and followed by "~~".
            return WriteOneString(20, head.GetValue<string>("number"))
                + WriteOneString(4, head.GetValue<string>("rowcount"))
                + WriteOneString(100, head.GetValue<string>("name"))
                + WriteOneString(100, head.GetValue<string>("taxno"))
                + WriteOneString(80, head.GetValue<string>("address"))
                + WriteOneString(80, string.Format("{0}{1}", head.GetValue<string>("bank"), head.GetValue<string>("banknum")))
                + WriteOneString(160, head.GetValue<string>("memo"))
                + WriteOneString(8, head.GetValue<string>("check"))
                + WriteOneString(8, head.GetValue<string>("etype"))
                + WriteOneString(60, head.GetValue<string>("pname"))
                + WriteOneString(10, head.GetValue<string>("date"))
                + WriteOneString(80, head.GetValue<string>("mybank"))
                + WriteOneString(80, head.GetValue<string>("myaddress"));
        }

        private string GetOneRow()
        {
            // Text fields are limited in width by WriteOneString. Numbers get a decimal count from
            // WriteOneTotal: 6 for qty, 2 for the money fields, 3 for discount, and price is left
            // as is. In the output, discounttotal comes before taxtotal.
            return WriteOneString(60, row.GetValue<string>("name"))
                + WriteOneString(16, row.GetValue<string>("gunit"))
                + WriteOneString(30, row.GetValue<string>("guige"))
                + WriteOneTotal(6, row.GetValue<double>("qty"))
                + WriteOneTotal(2, row.GetValue<double>("total"))
                + WriteOneTotal(2, row.GetValue<double>("tax"))
                + WriteOneString(160, row.GetValue<string>("shuimu"))
                + WriteOneTotal(2, row.GetValue<double>("discounttotal"))
                + WriteOneTotal(2, row.GetValue<double>("taxtotal"))
                + WriteOneTotal(2, row.GetValue<double>("discounttaxtotal"))
                + WriteOneTotal(3, row.GetValue<double>("discount"))
                + WriteOneTotal(0, row.GetValue<double>("price"))
                + WriteOneString(80, row.GetValue<string>("pricemode"));
        }

        private string WriteOneString(int nLen, string szIn)
        {
            string strRow = "";
            string szName = "";
            // Longer input is cut to nLen characters, and shorter input is not padded. For
            // example, nLen 4 and "12345" give "1234~~", and an empty string gives "~~".
            if (szIn.Length > nLen)
                szName = szIn.Substring(0, nLen);
            else
                szName = szIn;

            szName = string.Format("{0}{1}", szName, "~~");
            strRow = string.Format("{0}{1}", strRow, szName);

            return strRow;
        }

        private string WriteOneTotal(int nDeci, double dIn)
        {
            string szIn = "";
            string szData = "";
            szIn = dIn.ToString();
            // nw is the index of the decimal point in the default double text, or -1 for a whole
            // number.
            int nw = szIn.IndexOf('.');

            if (nDeci != 0)
            {
                // With 2 decimals the result always has exactly two digits after the point, padded
                // or cut without rounding: 5 gives "5.00", 1.5 gives "1.50" and 2.345 gives
                // "2.34".
                if (nDeci == 2)
                {
                    if (!(nw > 0))
                    {
                        szIn = string.Format("{0}{1}{2}", szIn, ".", "00");
                    }
                    else
                    {
                        szIn = string.Format("{0}{1}", szIn, "00");
                        szIn = string.Format("{0}{1}", szIn.Substring(0, nw + 1), szIn.Substring(nw + 1, nDeci));
                    }
                }
                else
                {
                    // Any other non-zero count only cuts digits, it never pads: 1.23456789 with 6
                    // gives "1.234567", while 1.5 stays "1.5". A count of 0 leaves the text as
                    // ToString produced it.
                    if (nw > 0 && szIn.Substring(nw + 1, (szIn.Length - nw - 1)).Length >= nDeci)
                    {
                        szIn = string.Format("{0}{1}", szIn.Substring(0, nw + 1), szIn.Substring(nw + 1, nDeci));
                    }
                }
            }
            szIn = string.Format("{0}{1}", szIn, "~~");
            szData = string.Format("{0}{1}", szData, szIn);
            return szData;
        }

        private void THead()
        {
            // Resets every header field to an empty or zero value, so no value from an earlier
            // call on this instance reaches the next export.
            head["number"] = "";
            head["rowcount"] = 0;
            head["name"] = "";
            head["taxno"] = "";
            head["address"] = "";
            head["bank"] = "";
            head["banknum"] = "";
            head["memo"] = "";
            head["check"] = "";
            head["etype"] = "";
            head["pname"] = "";
            head["date"] = "";
            head["mybank"] = "";
            head["myaddress"] = "";
        }

        private void TRow()
        {
            row["name"] = "";
            row["gunit"] = "";
            row["guige"] = "";
            row["qty"] = 0d;
            row["total"] = 0d;
            row["tax"] = 0d;
            row["shuimu"] = "";
            row["discounttotal"] = 0d;
            row["taxtotal"] = 0d;
            row["discounttaxtotal"] = 0d;
            row["discount"] = 0d;
            row["price"] = 0d;
            row["pricemode"] = "";
        }

        /// <summary>
        /// Shared working state. head and row hold the current bill header and the current line,
        /// dtError collects the messages for each bill, and count tallies the bills that had lines
        /// exported.
        /// </summary>
        IHashObject head = new HashObject();
        IHashObject row = new HashObject();
        DataTable dtError = null;
        int count = 0;
    }

    /// <summary>
    /// 列出所有清仓单据
    /// </summary>
    [Serializable]
    public class ExportToJSDataSource : CommonServer.Report.BaseReportPagerSource
    {
        public ExportToJSDataSource(string value, Galbenia.Web.Script.HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // P_Jxc_QueryDlyndx returns the bill list first. When a second table is present, it is
            // the summary and is kept in doSumTable.
            DataTable[] dtarray = SystemInfoProc.P_Jxc_QueryDlyndx(dbHelper, (Galbenia.Web.Script.HashObject)(object)this.queryParams);
            if (dtarray.Length > 1) doSumTable = dtarray[1];
            return dtarray[0];
        }
    }

    [Serializable]
    public class ExportToJSDataSourceOther : CommonServer.Report.BaseReportPagerSourceOther
    {
        public ExportToJSDataSourceOther(string value, Galbenia.Web.Script.HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // The server-paged source uses only the first table. Its summary is the "total" column
            // added in AddSummaryItems.
            DataTable[] dtarray = SystemInfoProc.P_Jxc_QueryDlyndx(dbHelper, (Galbenia.Web.Script.HashObject)(object)this.queryParams);
            return dtarray[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            items.Add("total");
        }
    }
}
