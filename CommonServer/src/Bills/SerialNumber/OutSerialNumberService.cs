/*
 * Serves the outbound serial-number entry page. Initialize loads the serial rows through
 * GetSerialNum and fills display fields (product code and name, store name, four custom names)
 * with one small lookup query each. Three web calls support editing. SetGridData returns the
 * recorded comment for each posted serial. DiffJudge returns the posted serials that are found
 * neither in the stock serial table nor on this bill. SerialPSManaged stops entry when the store
 * uses positions but none is given. The vchtype picks between two table families: DlySN with
 * GoodsStocksSN, or DlyStockSN with FactGoodsStocksSN.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.SerialNumber
{
    public class OutSerialNumberService : SerialNumberParentService
    {
        /// <summary>
        /// PageParams must hold PtypeId, BillNumber, Qty, KtypeId, BlockNo, Date, FZtypeId,
        /// SZtypeId, Custom3 and Custom4. Each is read with ToString() and no default, unlike the
        /// GetValue reads elsewhere.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            Context["title"] = "出库序列号录入";
            IHashObject dParam = PageParams.Clone();
            Context["dataSource"] = GetSerialNum((HashObject)dParam);
            Context["queryParams"] = PageParams.Clone();
            IHashObject hParam = new HashObject();
            hParam = GetPType(this.PageParams["PtypeId"].ToString());
            Context["pusercode"] = hParam.GetValue<string>("pusercode");
            Context["pfullname"] = hParam.GetValue<string>("pfullname");
            Context["number"] = this.PageParams["BillNumber"].ToString();
            // Math.Abs makes a negative quantity such as -3 display as 3.
            Context["qty"] = Math.Abs(Func.ToQty(this.PageParams["Qty"].ToString()));
            Context["kfullname"] = GetKName(this.PageParams["KtypeId"].ToString());
            Context["blockno"] = this.PageParams["BlockNo"].ToString();
            Context["date"] = this.PageParams["Date"].ToString();
            Context["userdefined01"] =  GetFZName(this.PageParams["FZtypeId"].ToString());
            Context["userdefined02"] =  GetSZName(this.PageParams["SZtypeId"].ToString());
            Context["userdefined03"] = GetC3Name(this.PageParams["Custom3"].ToString());
            Context["userdefined04"] = GetC4Name(this.PageParams["Custom4"].ToString());
            
        }

        /// <summary>
        /// Codes above 10000 are reduced by integer division. For example, 470012 becomes 47, while
        /// 10000 itself stays 10000 because the comparison is strict.
        /// </summary>
        private int GetParVchtype(int vchtype)
        {
            return vchtype > 10000 ? vchtype / 10000 : vchtype;
        }


        /// <summary>
        /// Reads SN attributes from /Root/Record elements in the posted XML and returns each
        /// distinct SN with its comment from inbound (inOut = 1) serial records. Each SN is grouped
        /// so it yields one row, with MAX(Comment). An SN that has no inbound record comes back
        /// with a null comment.
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable SetGridData(string xml,int vchtype)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                int parvchtype = GetParVchtype(vchtype);
                string _sql = " (SELECT MIN(a.vchcode) AS vchcode, a.sn, MAX(a.Comment) AS Comment "+
                                "FROM DlySN a WHERE a.inOut = 1 "+
                                " GROUP BY a.sn) ";

                 string _sql2 = " (SELECT MIN(a.vchcode) AS vchcode, a.sn, MAX(a.Comment) AS Comment "+
                                "FROM DlyStockSN a WHERE a.inOut = 1 "+
                                " GROUP BY a.sn) ";
                 // The XML document handle and #Temp are released at the end of the same batch.
                 // The XML text arrives as the @XmlText parameter, and only the integer parent
                 // type is formatted into the SQL.
                 var sql = @" DECLARE @xml nvarchar(max) SET @xml = @XmlText 
                                DECLARE @xmlHandle INT
                                EXEC sp_xml_preparedocument @xmlHandle OUTPUT, @xml
                                SELECT SN INTO #Temp
                                FROM OPENXML(@xmlHandle,N'/Root/Record')
                                WITH( SN NVARCHAR(100))
                                IF {0} IN (46, 47, 48)
                                    select DISTINCT b.sn, a.comment from #Temp b left join {1} a ON a.sn = b.sn
                                else
                                    select DISTINCT b.sn, a.comment from #Temp b left join {2} a ON a.sn = b.sn
                                EXEC sp_xml_removedocument @xmlHandle drop table #Temp";

                 // The argument order matters: {1} is the DlyStockSN subquery used for parent
                 // types 46, 47 and 48, and {2} is the DlySN subquery used for all others.
                 sql = string.Format(sql, parvchtype, _sql2, _sql);
                dbHelper.AddParameter("@XmlText", xml);
                var dt= dbHelper.ExecuteSQL(sql);

                return dt;
            }
        }


        /// <summary>
        /// Returns both pusercode and pfullname as "" when no product row matches the id.
        /// </summary>
        private IHashObject GetPType(string ptypeId)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@TypeId", ptypeId);
                var dr = dbHelper.ExecuteFirstRowSQL("SELECT TOP 1 UserCode, fullname FROM ptype WHERE typeid = @TypeId");

                IHashObject result = new HashObject();
                result["pusercode"] = dr == null ? "" : dr["UserCode"].ToString();
                result["pfullname"] = dr == null ? "" : dr["fullname"].ToString();
                return result;
            }
        }

        /// <summary>
        /// Unlike the custom-name lookups below, this one queries even for an empty id, and returns
        /// "" when no stock row matches.
        /// </summary>
        private String GetKName(string ktypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@TypeId", ktypeId);
                var dr = dbHelper.ExecuteFirstRowSQL("SELECT TOP 1  fullname FROM stock WHERE typeid = @TypeId");

                if (dr == null) return "";

                 return dr["fullname"].ToString();
                
            }
        }

        /// <summary>
        /// This and the next three lookups share one pattern, each against its own table custom1 to
        /// custom4: an empty id returns "" without opening a connection, and a missing row also
        /// gives "".
        /// </summary>
        private String GetFZName(string fztypeId)
        {
            if (fztypeId == "") return "";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@TypeId", fztypeId);
                var dr = dbHelper.ExecuteFirstRowSQL("SELECT TOP 1  fullname FROM custom1 WHERE typeid = @TypeId");

                if (dr == null) return "";
                
                return dr["fullname"].ToString();
              
            }
        }

        private String GetSZName(string sztypeId)
        {
            if (sztypeId == "") return "";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@TypeId", sztypeId);
                var dr = dbHelper.ExecuteFirstRowSQL("SELECT TOP 1  fullname FROM custom2 WHERE typeid = @TypeId");

                if (dr == null) return "";
                
                return dr["fullname"].ToString();
               
            }
        }

        private String GetC3Name(string sztypeId)
        {
            if (sztypeId == "") return "";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@TypeId", sztypeId);
                var dr = dbHelper.ExecuteFirstRowSQL("SELECT TOP 1  fullname FROM custom3 WHERE typeid = @TypeId");

                if (dr == null) return "";

                return dr["fullname"].ToString();

            }
        }

        private String GetC4Name(string sztypeId)
        {
            if (sztypeId == "") return "";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@TypeId", sztypeId);
                var dr = dbHelper.ExecuteFirstRowSQL("SELECT TOP 1  fullname FROM custom4 WHERE typeid = @TypeId");

                if (dr == null) return "";

                return dr["fullname"].ToString();

            }
        }

        /// <summary>
        /// Returns the (iRow, SN) rows for posted serials that match neither the stock SN table nor
        /// any serial already on this bill (vchcode, vchtype). The iRow value lets the caller point
        /// back to the input rows, and an empty result means every serial was found. vchtype is
        /// tested as given here, not reduced through GetParVchtype. The listed codes use
        /// GoodsStocksSN and DlySN; all other codes use FactGoodsStocksSN and DlyStockSN.
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable DiffJudge(string xml, int vchcode, int vchtype,int dlyorder)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@XmlText", xml);
                return dbHelper.ExecuteSQL(string.Format(
                    "DECLARE  @xml nvarchar(max) SET @xml = @XmlText " +
                    "DECLARE @xmlHandle INT " +
                    "EXEC sp_xml_preparedocument @xmlHandle OUTPUT, @xml " +
                    "SELECT iRow, SN "+
                    "  INTO #Temp "+
                    "FROM OPENXML(@xmlHandle,N'/Root/Record') " +
                    "WITH(iRow INT, SN NVARCHAR(100))" +


                    " IF {1} IN (34,6,161,11,45,16,140,141,9,14,21,25,30,172,173,174,182,183,184,201,212,213,214) "+
                    "select b.iRow, b.SN " +
                    "FROM #Temp b " +
                    "LEFT JOIN ( select SN from GoodsStocksSN union all select SN from DlySN a where  a.vchCode ={0}  AND a.vchtype = {1}  "+
                    ") a ON a.sn = b.sn" +
                    "  WHERE a.sn is NULL " +
                    " and b.sn NOT IN (SELECT a.SN FROM DlySN a where  a.vchCode ={0}  AND a.vchtype = {1}  AND a.dlyorder ={2}) " +

                    "else "+
                    "select b.iRow, b.SN " +
                    "FROM #Temp b " +
                    "LEFT JOIN (select SN from FactGoodsStocksSN union all select SN from DlyStockSN a where  a.vchCode ={0}  AND a.vchtype = {1}   "+
                    ") a ON a.sn = b.sn" +
                    "  WHERE a.sn is NULL " +
                    " and b.sn NOT IN (SELECT a.SN FROM DlyStockSN a where  a.vchCode ={0}  AND a.vchtype = {1}  AND a.dlyorder ={2}) " +
                    
                    "EXEC sp_xml_removedocument @xmlHandle drop table #Temp", vchcode, vchtype,dlyorder));
            }
        }

        /// <summary>
        /// CheckError fires only when the store query yields 1 (bPosition = 1 for that store) and
        /// pstypeid is empty. Its message asks the user to enter a storage position first.
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public void SerialPSManaged(string ktypeid,string pstypeid)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {

                var sql = @"SELECT 1 FROM dbo.stock WHERE bPosition = 1 and typeId=@KtypeId";
                dbHelper.AddParameter("@KtypeId", ktypeid);

                CommonFunc.CheckError(dbHelper.ExecuteIntSQL(sql) == 1 && pstypeid=="", "请先录入货位。");

            }
        }





        /// <summary>
        /// Fills the template first, then escapes the result. "&amp;" is replaced before "&lt;" so
        /// that the "&amp;lt;" produced next is not turned into "&amp;amp;lt;".
        /// </summary>
        protected string ReplaceSpecialChar(String AText, object value, string spaceStr)
        {
            AText = String.Format(AText, value, spaceStr);

            AText = AText.Replace("&", "&amp;");
            AText = AText.Replace("<", "&lt;");
            AText = AText.Replace("''", "&apos;");
            return AText;
        }

        /// <summary>
        /// 加载序列号
        /// </summary>
        /// <returns></returns>
        [WebMethod()]
        public DataTable GetSerialNum(HashObject queryParams)
        {
            // edit true gives @nMode 0; false or a missing key gives 1.
            var nMode = queryParams.GetValue<bool>("edit") ? 0 : 1;
           
            // The serials come from PageParams, not from queryParams, and each entry is read as an
            // IHashObject. A missing SerialNo becomes an empty attribute. For example, "A&B"
            // becomes <Record SerialNo="A&amp;B" />.
            var serailList = PageParams.GetValue<object>("serialList") as IList;
            StringBuilder serialNoXml = new StringBuilder();
          
            serialNoXml.Append("<Root>");
            foreach (var serial in serailList)
            {
                var temp = serial as IHashObject;

                serialNoXml.Append(@"<Record ");
                serialNoXml.Append(ReplaceSpecialChar("SerialNo=\"{0}\"{1}", temp.GetValue<string>("SerialNo", ""), " "));
                serialNoXml.Append(@"/>");
            }
            serialNoXml.Append("</Root>");
          
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@nMode", nMode);
                dbHelper.AddParameter("@Vchtype", queryParams["VchType"].ToString());
                dbHelper.AddParameter("@Vchcode", queryParams["VchCode"].ToString());
                dbHelper.AddParameter("@DlyOrder", queryParams["DlyOrder"].ToString());
                dbHelper.AddParameter("@PtypeId", queryParams["PtypeId"].ToString());
                dbHelper.AddParameter("@KtypeId", queryParams["KtypeId"].ToString());
                dbHelper.AddParameter("@Custom01", queryParams["FZtypeId"].ToString());
                dbHelper.AddParameter("@Custom02", queryParams["SZtypeId"].ToString());
                // Custom3 and Custom4 are read with GetValue, while the other keys use the indexer
                // and ToString(), so those must be present.
                dbHelper.AddParameter("@Custom03", queryParams.GetValue<string>("Custom3"));
                dbHelper.AddParameter("@Custom04", queryParams.GetValue<string>("Custom4"));
                dbHelper.AddParameter("@BlockNo", queryParams["BlockNo"].ToString());
                dbHelper.AddParameter("@ProDate", queryParams["Date"].ToString());
                dbHelper.AddParameter("@Position", queryParams["PStypeId"].ToString());
                // The three source-bill parameters are always sent as 0 from this page.
                dbHelper.AddParameter("@SourceVchtype", 0);
                dbHelper.AddParameter("@SourceVchcode", 0);
                dbHelper.AddParameter("@SourceDlyOrder", 0);
                dbHelper.AddParameter("@Draft", AppUtils.ToInt32(queryParams["Draft"]));
                dbHelper.AddParameter("@SerialNoXml", serialNoXml.ToString());
                return dbHelper.ExecuteProcedure("P_Jxc_LoadBillSerialNo");
            }
        }
    }
}
