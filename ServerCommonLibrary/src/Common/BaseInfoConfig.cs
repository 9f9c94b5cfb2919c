/*
 * Defines, as nested classes, the settings for each kind of basic data a basic-data window opens,
 * plus two objects that fetch changed rows for such a window. Each config subclass of
 * XWBaseInfoConfig fills its key field, display name, display field, MaxLayer, RootLayerIdLength,
 * its columns and its fixed cache fields in its constructor. Each config also overrides
 * GetCacheDataProvider to return a new XWBaseInfoCacheData carrying a short mode code. A caller
 * builds a config, asks it for a provider and calls GetDelta with the highest version it already
 * holds, getting back a list of rows. No state is shared between configs or providers; each
 * GetDelta call opens and disposes its own DbHelper.
 */
using System;
using System.Linq;
using Galbenia.XiWa.Script;
using System.Data;
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// 打开基础资料窗口所需要的一些参数和定义
    /// </summary>
    public class BaseInfoConfig
    {
        #region 数据请求方式的定义
        #region XWBaseInfoCacheData
        /// <summary>
        /// Fetches rows for one kind of basic data through the stored procedure xw_GetBasicData,
        /// with the kind chosen by the mode string given at construction. Every config below
        /// returns an instance of this class from GetCacheDataProvider.
        /// </summary>
        public class XWBaseInfoCacheData : IXWBaseInfoCacheDataProvider
        {
            private string typeName;
            /// <summary>
            /// Stores the mode string exactly as passed, with no check for null, empty or unknown
            /// codes; how such values behave is decided by the stored procedure, not here.
            /// </summary>
            public XWBaseInfoCacheData(string typeName)
            {
                this.typeName = typeName;
            }

            #region IXWBaseInfoCacheDataProvider 成员

            public IHashObjectList GetDelta(int lastMaxVersion)
            {
                // This empty list is replaced by the procedure's result inside the using block; if
                // the call throws, the exception leaves the method and this value is not returned
                // either.
                IHashObjectList list = new HashObjectList(); //定义一个动态数组的返回对象
                // Receives the procedure's output parameters through the out argument below; only
                // the row list leaves this method, so the output values stay local.
                IHashObject output = new HashObject();
                // The using block disposes the helper when the block ends, including when the call
                // throws, so each GetDelta call gets its own helper and leaves nothing open behind
                // it.
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    // Selects which kind of basic data the procedure returns, using the code this
                    // provider was built with.
                    db.AddParameter("@cMode", this.typeName);
                    // Passes the caller's version mark to the procedure unchanged; no adjustment
                    // such as +1 is made here.
                    db.AddParameter("@nUpdateTag", lastMaxVersion);
                    // @nUsePage and the next parameter, @Rec, are fixed at 0 for every call;
                    // nothing in this class varies them.
                    db.AddParameter("@nUsePage", 0);
                    db.AddParameter("@Rec", 0);
                    // Registered as input/output with a starting value of 0 so the procedure can
                    // write a value back; that value lands in output after the call.
                    db.AddInputOutputParameter("@OutRecords", 0);
                    // The procedure name is passed as plain text, so renaming the procedure in the
                    // database needs the same change here.
                    string storedProcedureName = "xw_GetBasicData";
                    // Runs the procedure with the parameters added above, returns its rows as a
                    // list and fills output through the out argument.
                    list = db.ProcedureSelectAndOutputParameter(storedProcedureName, out output);
                }
                return list;
            }

            #endregion
        }
        #endregion
        #region XWBaseAtypeInfoCacheData
        /// <summary>
        /// Reads rows for a window straight from the atypecw table with a SQL text assembled from a
        /// filter condition and the caller's version mark, rather than through the stored procedure
        /// used by XWBaseInfoCacheData.
        /// </summary>
        public class XWBaseAtypeInfoCacheData : IXWBaseInfoCacheDataProvider
        {
            /// <summary>
            /// A condition written into the SQL text right after "where". It must be a complete,
            /// non-empty boolean expression, because the text that follows it begins with " and
            /// UpdateTag&gt;=".
            /// </summary>
            private string addSql;
            /// <summary>
            /// Stores the condition exactly as passed; nothing checks or changes its text before it
            /// is used in GetDelta.
            /// </summary>
            public XWBaseAtypeInfoCacheData(string addSql)
            {
                this.addSql = addSql;
            }

            #region IXWBaseInfoCacheDataProvider 成员

            /// <summary>
            /// Selects nine columns from atypecw where the stored condition holds and UpdateTag is
            /// at least lastMaxVersion. Because the test is &gt;=, rows whose UpdateTag equals the
            /// passed value come back again: with lastMaxVersion 120, rows tagged 120, 121 and
            /// higher are returned.
            /// </summary>
            public IHashObjectList GetDelta(int lastMaxVersion)
            {
                // Replaced by the query result inside the using block; if the query throws, the
                // exception leaves the method instead of this empty list being returned.
                IHashObjectList list = new HashObjectList(); //定义一个动态数组的返回对象
                // Each call opens and disposes its own helper, the same way
                // XWBaseInfoCacheData.GetDelta does.
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    // The SQL text below contains no @addSql placeholder; the condition reaches
                    // the query through string concatenation, not through this parameter.
                    db.AddParameter("@addSql", this.addSql);
                    // The int lastMaxVersion is turned into decimal text by concatenation, so 120
                    // gives "UpdateTag>=120" and -5 gives "UpdateTag>=-5". With addSql "sonnum=0"
                    // the full tail reads "where sonnum=0 and UpdateTag>=120".
                    string sql = "select typeid,sonnum,parid,usercode,fullname,name,pycode,comment,UpdateTag "
                        + "from atypecw " + "where " + addSql + " and UpdateTag>=" + lastMaxVersion;
                    // Runs the assembled text and returns its rows as a list; the column set is
                    // exactly the nine names listed in the select.
                    list = db.Select(sql);
                }
                // The caller receives only the rows; no count or version value is returned
                // alongside them.
                return list;
            }

            #endregion
        }
        #endregion
        #endregion

        #region 具体数据类型的参数定义
        #region PtypeBaseInfoConfig
        /// <summary>
        /// Settings for the 存货 window. It has the largest MaxLayer in this file, 10, and is the
        /// only config here that registers two fixed cache fields and passes the extra strings
        /// "price8" and "int" to AddDisplayField.
        /// </summary>
        public class PtypeBaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// All settings are assigned in the constructor, so every new instance carries the same
            /// key, columns and provider code.
            /// </summary>
            public PtypeBaseInfoConfig()
            {
                // The key column; each config in this file sets its own KeyField, and the column
                // names used elsewhere in the config share the same prefix letter here, p.
                this.KeyField = "ptypeid";  //定义主键字段名
                this.DisplayName = "存货";
                this.DisplayField = "pfullname";
                // MaxLayer is 10 here, while most configs in this file use 5; RootLayerIdLength is
                // 5 in every config in this file.
                this.MaxLayer = 10;
                this.RootLayerIdLength = 5;
                // The five-argument form passes the field type, the column name, a caption, a
                // width and a trailing null; the widths in this config range from 60 to 300.
                this.AddDisplayField(XWFieldType.String, "pusercode", "存货编号", 100, null);
                this.AddDisplayField(XWFieldType.String, "pfullname", "存货全名", 200, null);
                this.AddDisplayField(XWFieldType.String, "pname", "存货简名", 80, null);
                this.AddDisplayField(XWFieldType.String, "pnamepy", "助记码", 100, null);
                this.AddDisplayField(XWFieldType.String, "barcode", "存货条码", 80, null);
                this.AddDisplayField(XWFieldType.String, "standard", "存货规格", 80, null);
                this.AddDisplayField(XWFieldType.String, "type", "存货型号", 80, null);
                this.AddDisplayField(XWFieldType.String, "area", "存货产地", 80, null);
                this.AddDisplayField(XWFieldType.String, "unit1", "基本单位", 60, null);
                this.AddDisplayField(XWFieldType.String, "unit2", "辅助单位1", 60, null);
                this.AddDisplayField(XWFieldType.String, "unit3", "辅助单位2", 60, null);
                // unitfz has the widest column in this config at 300, wider than the 60 used for
                // unit1 through unit3.
                this.AddDisplayField(XWFieldType.String, "unitfz", "辅助单位", 300, null);
                // Decimal columns here take an extra string argument between width and null;
                // unitrate1 and unitrate2 both pass "price8".
                this.AddDisplayField(XWFieldType.Decimal, "unitrate1", "单位关系1", 80, "price8", null);
                this.AddDisplayField(XWFieldType.Decimal, "unitrate2", "单位关系2", 80, "price8", null);
                this.AddDisplayField(XWFieldType.String, "pcomment", "存货备注", 250, null);
                // safedaycount is declared Decimal but passes "int" as its extra string argument,
                // unlike the "price8" of the unit rate columns.
                this.AddDisplayField(XWFieldType.Decimal, "safedaycount", "安全库存天数", 80, "int", null);
                this.AddDisplayField(XWFieldType.String, "flpunitother", "副单位", 80, null);
                this.AddDisplayField(XWFieldType.String, "pCostModeName", "成本计价", 100, null);
                this.AddDisplayField(XWFieldType.String, "PBrFullname", "品    牌", 100, null);
                this.AddDisplayField(XWFieldType.String, "pcomment1", "存货备用1", 255, null);
                this.AddDisplayField(XWFieldType.String, "pcomment2", "存货备用2", 255, null);
                this.AddDisplayField(XWFieldType.String, "pcomment3", "存货备用3", 255, null);
                this.AddDisplayField(XWFieldType.String, "pcomment4", "存货备用4", 255, null);
                this.AddDisplayField(XWFieldType.String, "pcomment5", "存货备用5", 255, null);
                this.AddDisplayField(XWFieldType.String, "pcomment6", "存货备用6", 255, null);
                this.AddDisplayField(XWFieldType.String, "pcomment7", "存货备用7", 255, null);
                this.AddDisplayField(XWFieldType.String, "pcomment8", "存货备用8", 255, null);
                // psonnum and defaultstock are registered through AddFixedCacheField rather than
                // AddDisplayField, so they get no caption or width in this config.
                this.AddFixedCacheField("psonnum");
                this.AddFixedCacheField("defaultstock");    //存货上次使用的默认仓库
            }
            /// <summary>
            /// Returns a new provider on every call, built with mode code "P"; no provider instance
            /// is kept or reused by the config.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("P");
                return dp;
            }
        }
        #endregion

        #region KtypeBaseInfoConfig
        //仓库类型的基础资料数据，和一些参数
        public class KtypeBaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// Settings for the 仓库 window, with five columns and one fixed cache field, ksonnum.
            /// </summary>
            public KtypeBaseInfoConfig()
            {
                // ktypeid is the key; the display column kfullname is also used as a column name
                // by PositionBaseInfoConfig below.
                this.KeyField = "ktypeid";  //定义主键字段名
                this.DisplayName = "仓库";
                this.DisplayField = "kfullname";
                this.MaxLayer = 5;
                this.RootLayerIdLength = 5;
                this.AddDisplayField(XWFieldType.String, "kusercode", "仓库编号", 100, null);
                this.AddDisplayField(XWFieldType.String, "kfullname", "仓库全名", 200, null);
                this.AddDisplayField(XWFieldType.String, "kname", "仓库简名", 80, null);
                // The seven-argument form adds a second caption string, "仓库助记码", and true before
                // the trailing null; the other columns here use the five-argument form.
                this.AddDisplayField(XWFieldType.String, "knamepy", "助记码", 100, "仓库助记码", true, null);
                this.AddDisplayField(XWFieldType.String, "kcomment", "仓库备注", 250, null);
                this.AddFixedCacheField("ksonnum");
            }
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("K");
                return dp;
            }
        }
        #endregion    

        #region WtypeBaseInfoConfig
        //车间类型的基础资料数据，和一些参数
        public class WtypeBaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// Settings for the 车间 window; unlike KtypeBaseInfoConfig it has no short-name column,
            /// only code, full name, py code and comment.
            /// </summary>
            public WtypeBaseInfoConfig()
            {
                this.KeyField = "wtypeid";  //定义主键字段名
                this.DisplayName = "车间";
                this.DisplayField = "wfullname";
                this.MaxLayer = 5;
                this.RootLayerIdLength = 5;
                this.AddDisplayField(XWFieldType.String, "wusercode", "车间编号", 100, null);
                this.AddDisplayField(XWFieldType.String, "wfullname", "车间全名", 200, null);
                this.AddDisplayField(XWFieldType.String, "wnamepy", "助记码", 100, null);
                this.AddDisplayField(XWFieldType.String, "wcomment", "车间备注", 250, null);
                // wsonnum is registered as a fixed cache field without a caption or width.
                this.AddFixedCacheField("wsonnum");
            }
            /// <summary>
            /// Returns a new provider with mode code "W" on each call.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("W");
                return dp;
            }
        }
        #endregion

        #region BtypeBaseInfoConfig
        //往来单位类型的基础资料数据，和一些参数
        public class BtypeBaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// Settings for the 往来单位 window, the largest column set of the single-letter codes in
            /// this file besides the customer and supplier configs, ending with eight spare comment
            /// columns.
            /// </summary>
            public BtypeBaseInfoConfig()
            {
                this.KeyField = "btypeid";  //定义主键字段名
                this.DisplayName = "往来单位";
                this.DisplayField = "bfullname";
                this.MaxLayer = 5;
                this.RootLayerIdLength = 5;
                // busercode and bfullname are given 160 and 260, wider than the 100 and 200 used
                // for code and full name in most other configs here.
                this.AddDisplayField(XWFieldType.String, "busercode", "单位编号", 160, null);
                this.AddDisplayField(XWFieldType.String, "bfullname", "单位全名", 260, null);
                this.AddDisplayField(XWFieldType.String, "bname", "单位简名", 80, null);
                // bnamepy is 250 wide here, while the matching py code columns in the supplier and
                // customer configs use 100.
                this.AddDisplayField(XWFieldType.String, "bnamepy", "助记码", 250, null);
                this.AddDisplayField(XWFieldType.String, "telandaddress", "单位地址", 80, null);
                this.AddDisplayField(XWFieldType.String, "mophone", "单位电话", 80, null);
                this.AddDisplayField(XWFieldType.String, "postcode", "单位邮编", 80, null);
                this.AddDisplayField(XWFieldType.String, "email", "单位电子邮件", 80, null);
                this.AddDisplayField(XWFieldType.String, "fax", "单位传真", 80, null);
                this.AddDisplayField(XWFieldType.String, "bankandacount", "开户银行", 80, null);
                this.AddDisplayField(XWFieldType.String, "bankaccounts", "开户行账号", 80, null);
                this.AddDisplayField(XWFieldType.String, "person", "联系人", 80, null);
                this.AddDisplayField(XWFieldType.String, "taxnumber", "单位税号", 80, null);
                this.AddDisplayField(XWFieldType.String, "bcomment", "单位备注", 250, null);
                this.AddDisplayField(XWFieldType.String, "bAttnID", "证件号", 100, null);
                this.AddDisplayField(XWFieldType.String, "bTaxRegNum", "税务登记号", 100, null);
                this.AddDisplayField(XWFieldType.String, "mobile", "手机", 255, null);
                // befullname holds a name shown as the unit's default staff member; it is a plain
                // string column, not a key.
                this.AddDisplayField(XWFieldType.String, "befullname", "单位缺省职员", 80, null);
                this.AddDisplayField(XWFieldType.String, "comment1", "单位备用1", 255, null);
                this.AddDisplayField(XWFieldType.String, "comment2", "单位备用2", 255, null);
                this.AddDisplayField(XWFieldType.String, "comment3", "单位备用3", 255, null);
                this.AddDisplayField(XWFieldType.String, "comment4", "单位备用4", 255, null);
                this.AddDisplayField(XWFieldType.String, "comment5", "单位备用5", 255, null);
                this.AddDisplayField(XWFieldType.String, "comment6", "单位备用6", 255, null);
                this.AddDisplayField(XWFieldType.String, "comment7", "单位备用7", 255, null);
                this.AddDisplayField(XWFieldType.String, "comment8", "单位备用8", 255, null);
                this.AddFixedCacheField("bsonnum");
            }
            /// <summary>
            /// Returns a new provider with mode code "B" on each call.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("B");
                return dp;
            }
        }
        #endregion

        #region BVtypeBaseInfoConfig
        //供应商类型的基础资料数据，和一些参数
        public class BVtypeBaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// Settings for the 供应商 window. Its column names all start with bv, and several columns
            /// pass a supplier-specific second caption through the seven-argument form.
            /// </summary>
            public BVtypeBaseInfoConfig()
            {
                // The key is bvtypeid, yet the mode code returned below is "V", so the code sent
                // to the procedure is not taken from the key prefix.
                this.KeyField = "bvtypeid";  //定义主键字段名
                this.DisplayName = "供应商";
                this.DisplayField = "bvbfullname";
                this.MaxLayer = 5;
                this.RootLayerIdLength = 5;
                this.AddDisplayField(XWFieldType.String, "bvbusercode", "单位编号", 160, "供应商编号", true, null);
                this.AddDisplayField(XWFieldType.String, "bvbfullname", "单位全名", 260, "供应商全名", true, null);
                this.AddDisplayField(XWFieldType.String, "bvbname", "单位简名", 80, null);
                this.AddDisplayField(XWFieldType.String, "bvbnamepy", "助记码", 100, null);
                this.AddDisplayField(XWFieldType.String, "bvtelandaddress", "单位地址", 80, null);
                this.AddDisplayField(XWFieldType.String, "bvmophone", "单位电话", 80, null);
                this.AddDisplayField(XWFieldType.String, "bvpostcode", "单位邮编", 80, null);
                this.AddDisplayField(XWFieldType.String, "bvemail", "电子信箱", 80, null);
                this.AddDisplayField(XWFieldType.String, "bvfax", "单位传真", 80, null);
                this.AddDisplayField(XWFieldType.String, "bvbankandacount", "单位开户银行", 100, null);
                this.AddDisplayField(XWFieldType.String, "bvbankaccounts", "单位开户行账号", 100, null);
                // bvrdate and bvmdate are Decimal columns that pass a second caption and true,
                // with no extra string argument like the "price8" used by PtypeBaseInfoConfig.
                this.AddDisplayField(XWFieldType.Decimal, "bvrdate", "单位付款期限", 80, "供应商付款期限", true, null);
                this.AddDisplayField(XWFieldType.Decimal, "bvmdate", "单位月结日期", 80, "供应商月结日期", true, null);
                this.AddDisplayField(XWFieldType.String, "bvperson", "单位联系人", 80, null);
                this.AddDisplayField(XWFieldType.String, "bvtaxnumber", "单位税号", 80, null);
                this.AddDisplayField(XWFieldType.String, "bvbcomment", "单位备注", 250, null);
                this.AddDisplayField(XWFieldType.String, "bvAttnID", "证件号", 100, null);
                this.AddDisplayField(XWFieldType.String, "bvTaxRegNum", "税务登记号", 100, null);
                this.AddDisplayField(XWFieldType.String, "bvmobile", "手机", 255, null);
                this.AddDisplayField(XWFieldType.String, "bvefullname", "供应商缺省职员", 80, null);
                this.AddDisplayField(XWFieldType.String, "bvcomment1", "供应商备用1", 255, null);
                this.AddDisplayField(XWFieldType.String, "bvcomment2", "供应商备用2", 255, null);
                this.AddDisplayField(XWFieldType.String, "bvcomment3", "供应商备用3", 255, null);
                this.AddDisplayField(XWFieldType.String, "bvcomment4", "供应商备用4", 255, null);
                this.AddDisplayField(XWFieldType.String, "bvcomment5", "供应商备用5", 255, null);
                this.AddDisplayField(XWFieldType.String, "bvcomment6", "供应商备用6", 255, null);
                this.AddDisplayField(XWFieldType.String, "bvcomment7", "供应商备用7", 255, null);
                this.AddDisplayField(XWFieldType.String, "bvcomment8", "供应商备用8", 255, null);
                // bvbsonnum is the fixed cache field, following the bvb prefix of the code and
                // name columns rather than the bv prefix of the key.
                this.AddFixedCacheField("bvbsonnum");
            }
            /// <summary>
            /// Returns a new provider with mode code "V" on each call.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("V");
                return dp;
            }
        }
        #endregion

        #region BWtypeBaseInfoConfig
        //加工单位类型的基础资料数据，和一些参数
        public class BWtypeBaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// Settings for the 加工单位 window; all its columns use the five-argument form and the bw
            /// prefix.
            /// </summary>
            public BWtypeBaseInfoConfig()
            {
                this.KeyField = "bwtypeid";  //定义主键字段名
                this.DisplayName = "加工单位";
                this.DisplayField = "bwbfullname";
                this.MaxLayer = 5;
                this.RootLayerIdLength = 5;
                this.AddDisplayField(XWFieldType.String, "bwbusercode", "单位编号", 160, null);
                this.AddDisplayField(XWFieldType.String, "bwbfullname", "单位全名", 260, null);
                this.AddDisplayField(XWFieldType.String, "bwbname", "单位简名", 100, null);
                this.AddDisplayField(XWFieldType.String, "bwbnamepy", "助记码", 100, null);
                this.AddDisplayField(XWFieldType.String, "bwtelandaddress", "单位地址", 80, null);
                // bwphone is used here where the other unit configs use a mophone-style name for
                // the telephone column.
                this.AddDisplayField(XWFieldType.String, "bwphone", "单位电话", 80, null);
                this.AddDisplayField(XWFieldType.String, "bwpostcode", "单位邮编", 80, null);
                this.AddDisplayField(XWFieldType.String, "bwemail", "单位电子邮件", 80, null);
                this.AddDisplayField(XWFieldType.String, "bwfax", "单位传真", 80, null);
                this.AddDisplayField(XWFieldType.String, "bwbankandacount", "单位开户银行", 100, null);
                this.AddDisplayField(XWFieldType.String, "bwbankaccounts", "单位开户行账号", 100, null);
                this.AddDisplayField(XWFieldType.String, "bwperson", "单位联系人", 100, null);
                this.AddDisplayField(XWFieldType.String, "bwtaxnumber", "单位税号", 80, null);
                this.AddDisplayField(XWFieldType.String, "bwbcomment", "单位备注", 250, null);
                this.AddDisplayField(XWFieldType.String, "bwmobile", "手机", 255, null);
                this.AddDisplayField(XWFieldType.String, "bwefullname", "加工单位缺省职员", 80, null);
                this.AddDisplayField(XWFieldType.String, "bwcomment1", "加工单位备用1", 255, null);
                this.AddDisplayField(XWFieldType.String, "bwcomment2", "加工单位备用2", 255, null);
                this.AddDisplayField(XWFieldType.String, "bwcomment3", "加工单位备用3", 255, null);
                this.AddDisplayField(XWFieldType.String, "bwcomment4", "加工单位备用4", 255, null);
                this.AddDisplayField(XWFieldType.String, "bwcomment5", "加工单位备用5", 255, null);
                this.AddDisplayField(XWFieldType.String, "bwcomment6", "加工单位备用6", 255, null);
                this.AddDisplayField(XWFieldType.String, "bwcomment7", "加工单位备用7", 255, null);
                this.AddDisplayField(XWFieldType.String, "bwcomment8", "加工单位备用8", 255, null);
                this.AddFixedCacheField("bwbsonnum");
            }
            /// <summary>
            /// Returns a new provider with mode code "wb", the only code in this file written
            /// entirely in lower case; any match against it elsewhere depends on how that code is
            /// compared.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("wb");
                return dp;
            }
        }
        #endregion

        #region BCtypeBaseInfoConfig
        //客户类型的基础资料数据，和一些参数
        public class BCtypeBaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// Settings for the 客户 window. It has the same layout pattern as the supplier config
            /// plus a credit-limit column, with bc as the prefix.
            /// </summary>
            public BCtypeBaseInfoConfig()
            {
                this.KeyField = "bctypeid";  //定义主键字段名
                this.DisplayName = "客户";
                this.DisplayField = "bcbfullname";
                this.MaxLayer = 5;
                this.RootLayerIdLength = 5;
                // The seven-argument form gives these columns a customer-specific second caption,
                // here "客户编号", in addition to the general "单位编号".
                this.AddDisplayField(XWFieldType.String, "bcbusercode", "单位编号", 160, "客户编号", true, null);
                this.AddDisplayField(XWFieldType.String, "bcbfullname", "单位全名", 260, "客户全名", true, null);
                this.AddDisplayField(XWFieldType.String, "bcbname", "单位简名", 80, null);
                this.AddDisplayField(XWFieldType.String, "bcbnamepy", "助记码", 100, null);
                this.AddDisplayField(XWFieldType.String, "bctelandaddress", "单位地址", 80, null);
                this.AddDisplayField(XWFieldType.String, "bcmophone", "单位电话", 80, null);
                this.AddDisplayField(XWFieldType.String, "bcpostcode", "单位邮编", 80, null);
                this.AddDisplayField(XWFieldType.String, "bcemail", "电子信箱", 80, null);
                this.AddDisplayField(XWFieldType.String, "bcfax", "单位传真", 80, null);
                this.AddDisplayField(XWFieldType.String, "bcbankandacount", "单位开户银行", 100, null);
                this.AddDisplayField(XWFieldType.String, "bcbankaccounts", "单位开户行账号", 100, null);
                this.AddDisplayField(XWFieldType.String, "bcperson", "单位联系人", 80, "客户联系人", true, null);
                this.AddDisplayField(XWFieldType.String, "bctaxnumber", "单位税号", 80, null);
                // bcarlimit is a Decimal column with its own second caption; it has no counterpart
                // in the supplier config.
                this.AddDisplayField(XWFieldType.Decimal, "bcarlimit", "单位信用额度", 80, "客户信用额度", true, null);
                this.AddDisplayField(XWFieldType.Decimal, "bcrdate", "单位收款期限", 80, "客户收款期限", true, null);
                this.AddDisplayField(XWFieldType.Decimal, "bcmdate", "单位月结日期", 80, "客户月结日期", true, null);
                this.AddDisplayField(XWFieldType.String, "bcefullname", "客户缺省职员", 80, null);
                this.AddDisplayField(XWFieldType.String, "bcbcomment", "单位备注", 250, null);
                this.AddDisplayField(XWFieldType.String, "bcAttnID", "证件号", 100, null);
                this.AddDisplayField(XWFieldType.String, "bcTaxRegNum", "税务登记号", 100, null);
                this.AddDisplayField(XWFieldType.String, "bcmobile", "手机", 255, null);
                this.AddDisplayField(XWFieldType.String, "bccomment1", "客户备用1", 255, null);
                this.AddDisplayField(XWFieldType.String, "bccomment2", "客户备用2", 255, null);
                this.AddDisplayField(XWFieldType.String, "bccomment3", "客户备用3", 255, null);
                this.AddDisplayField(XWFieldType.String, "bccomment4", "客户备用4", 255, null);
                this.AddDisplayField(XWFieldType.String, "bccomment5", "客户备用5", 255, null);
                this.AddDisplayField(XWFieldType.String, "bccomment6", "客户备用6", 255, null);
                this.AddDisplayField(XWFieldType.String, "bccomment7", "客户备用7", 255, null);
                this.AddDisplayField(XWFieldType.String, "bccomment8", "客户备用8", 255, null);
                this.AddFixedCacheField("bcbsonnum");
            }
            /// <summary>
            /// Returns a new provider with mode code "C" on each call.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("C");
                return dp;
            }
        }
        #endregion

        #region EtypeBaseInfoConfig
        //职员类型的基础资料数据，和一些参数
        public class EtypeBaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// Settings for the 职员 window; it is the only config here with DateTime columns,
            /// Birthday and eondutydate.
            /// </summary>
            public EtypeBaseInfoConfig()
            {
                this.KeyField = "etypeid";  //定义主键字段名
                this.DisplayName = "职员";
                this.DisplayField = "efullname";
                this.MaxLayer = 5;
                this.RootLayerIdLength = 5;
                this.AddDisplayField(XWFieldType.String, "eusercode", "职员编号", 100, null);
                this.AddDisplayField(XWFieldType.String, "efullname", "职员全名", 200, null);
                // Several captions in this config are padded with spaces, such as "助 记 码" and "电
                // 话"; the strings are passed to AddDisplayField as written.
                this.AddDisplayField(XWFieldType.String, "enamepy", "助 记 码", 100, "职员助记码", true, null);
                // Birthday is a DateTime column at width 60 and uses the five-argument form, while
                // eondutydate below adds a second caption and true.
                this.AddDisplayField(XWFieldType.DateTime, "Birthday", "出生日期", 60, null);
                this.AddDisplayField(XWFieldType.String, "tel", "电      话", 80, "职员电话", true, null);
                this.AddDisplayField(XWFieldType.String, "address", "住      址", 80, "职员住址", true, null);
                this.AddDisplayField(XWFieldType.String, "eaccount", "银行账号", 80, null);
                this.AddDisplayField(XWFieldType.String, "esex", "性      别", 80, null);
                this.AddDisplayField(XWFieldType.DateTime, "eondutydate", "入职日期", 80, "职员入职日期", true, null);
                this.AddDisplayField(XWFieldType.String, "ecomment", "职员备注", 250, null);
                // dfullname is the same column name that DtypeBaseInfoConfig uses as its
                // DisplayField.
                this.AddDisplayField(XWFieldType.String, "dfullname", "所在部门", 200, "职员部门", true, null);
                this.AddDisplayField(XWFieldType.String, "eID", "身 份 证", 80, null);
                this.AddDisplayField(XWFieldType.String, "eEducation", "学      历", 60, null);
                this.AddDisplayField(XWFieldType.String, "eBirthPlace", "籍      贯", 100, null);
                this.AddFixedCacheField("esonnum");
            }
            /// <summary>
            /// Returns a new provider with mode code "E" on each call.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("E");
                return dp;
            }
        }
        #endregion

        #region RtypeBaseInfoConfig
        //地区类型的基础资料数据，和一些参数
        public class RtypeBaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// Settings for the 地区 window, with four columns and one fixed cache field.
            /// </summary>
            public RtypeBaseInfoConfig()
            {
                this.KeyField = "rtypeid";  //定义主键字段名
                this.DisplayName = "地区";
                this.DisplayField = "rfullname";
                this.MaxLayer = 5;
                this.RootLayerIdLength = 5;
                this.AddDisplayField(XWFieldType.String, "rusercode", "地区编号", 100, null);
                this.AddDisplayField(XWFieldType.String, "rfullname", "地区全名", 200, null);
                this.AddDisplayField(XWFieldType.String, "rnamepy", "助记码", 100, "地区助记码", true, null);
                // rcomment passes the same text, "地区备注", as both caption and second caption.
                this.AddDisplayField(XWFieldType.String, "rcomment", "地区备注", 250, "地区备注", true, null);
                this.AddFixedCacheField("rsonnum");
            }
            /// <summary>
            /// Returns a new provider with mode code "R" on each call.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("R");
                return dp;
            }
        }
        #endregion

        #region DtypeBaseInfoConfig
        //部门类型的基础资料数据，和一些参数
        public class DtypeBaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// Settings for the 部门 window; besides code, name, py code and comment it shows
            /// ofullname under the caption 部门主管.
            /// </summary>
            public DtypeBaseInfoConfig()
            {
                this.KeyField = "dtypeid";  //定义主键字段名
                this.DisplayName = "部门";
                this.DisplayField = "dfullname";
                this.MaxLayer = 5;
                this.RootLayerIdLength = 5;
                this.AddDisplayField(XWFieldType.String, "dusercode", "部门编号", 100, null);
                this.AddDisplayField(XWFieldType.String, "dfullname", "部门全名", 200, null);
                this.AddDisplayField(XWFieldType.String, "dnamepy", "助记码", 100, "部门助记码", true, null);
                this.AddDisplayField(XWFieldType.String, "dcomment", "部门备注", 250, null);
                this.AddDisplayField(XWFieldType.String, "ofullname", "部门主管", 100, null);

                // dsonnum is the fixed cache field registered for this window.
                this.AddFixedCacheField("dsonnum");
            }
            /// <summary>
            /// Returns a new provider with mode code "D" on each call.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("D");
                return dp;
            }
        }
        #endregion

        #region TtypeBaseInfoConfig
        /// <summary>
        /// Settings for the 品牌 window, with four columns and tsonnum as its fixed cache field.
        /// </summary>
        public class TtypeBaseInfoConfig : XWBaseInfoConfig
        {
            public TtypeBaseInfoConfig()
            {
                this.KeyField = "ttypeid";  //定义主键字段名
                this.DisplayName = "品牌";
                this.DisplayField = "tfullname";
                this.MaxLayer = 5;
                this.RootLayerIdLength = 5;
                this.AddDisplayField(XWFieldType.String, "tusercode", "品牌编号", 100, null);
                this.AddDisplayField(XWFieldType.String, "tfullname", "品牌全名", 200, null);
                this.AddDisplayField(XWFieldType.String, "tnamepy", "助记码", 100, "品牌助记码", true, null);
                this.AddDisplayField(XWFieldType.String, "tcomment", "品牌备注", 250, null);
                this.AddFixedCacheField("tsonnum");
            }
            /// <summary>
            /// Returns a new provider with mode code "T" on each call.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("T");
                return dp;
            }
        }
        #endregion

        #region ItypeBaseInfoConfig
        //存货核算方法类型的基础资料数据，和一些参数
        public class ItypeBaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// Settings for the 存货核算方法 window; MaxLayer is 1 here, one of four configs in this file
            /// that use that value.
            /// </summary>
            public ItypeBaseInfoConfig()
            {
                this.KeyField = "itypeid";  //定义主键字段名
                this.DisplayName = "存货核算方法";
                this.DisplayField = "ifullname";
                this.MaxLayer = 1;
                this.RootLayerIdLength = 5;
                this.AddDisplayField(XWFieldType.String, "iusercode", "存货核算方法编号", 100, null);
                this.AddDisplayField(XWFieldType.String, "ifullname", "存货核算方法全名", 200, null);
                this.AddDisplayField(XWFieldType.String, "inamepy", "助记码", 100, "存货核算方法助记码", true, null);
                // icomment passes "备注" as both caption and second caption.
                this.AddDisplayField(XWFieldType.String, "icomment", "备注", 250, "备注", true, null);
                this.AddFixedCacheField("isonnum");
            }
            /// <summary>
            /// Returns a new provider with mode code "I" on each call.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("I");
                return dp;
            }
        }
        #endregion

        #region MtypeBaseInfoConfig
        //项目类型的基础资料数据，和一些参数
        public class MtypeBaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// Settings for the 项目 window, with four columns and msonnum as its fixed cache field.
            /// </summary>
            public MtypeBaseInfoConfig()
            {
                this.KeyField = "mtypeid";  //定义主键字段名
                this.DisplayName = "项目";
                this.DisplayField = "mfullname";
                this.MaxLayer = 5;
                this.RootLayerIdLength = 5;
                this.AddDisplayField(XWFieldType.String, "musercode", "项目编号", 100, null);
                this.AddDisplayField(XWFieldType.String, "mfullname", "项目全名", 200, null);
                this.AddDisplayField(XWFieldType.String, "mnamepy", "助记码", 100, "项目助记码", true, null);
                this.AddDisplayField(XWFieldType.String, "mcomment", "项目备注", 250, null);
                this.AddFixedCacheField("msonnum");
            }
            /// <summary>
            /// Returns a new provider with mode code "M" on each call.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("M");
                return dp;
            }
        }
        #endregion

        #region ZF-ZStypeBaseInfoConfig
        //自定义1类型的基础资料数据，和一些参数
        public class ZFtypeBaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// Settings for the 自定义1 window. FtypeBaseInfoConfig below sets the same KeyField,
            /// DisplayField and mode code, "F"; the two differ in DisplayName, MaxLayer, columns
            /// and fixed cache fields.
            /// </summary>
            public ZFtypeBaseInfoConfig()
            {
                this.KeyField = "ftypeid"; //定义主键字段名
                this.DisplayName = "自定义1";
                this.DisplayField = "ffullname";
                this.MaxLayer = 5;
                this.RootLayerIdLength = 5;
                this.AddDisplayField(XWFieldType.String, "fusercode", "自定义1编号", 100, null);
                this.AddDisplayField(XWFieldType.String, "ffullname", "自定义1全名", 200, null);
                this.AddDisplayField(XWFieldType.String, "fnamepy", "助记码", 100, "自定义1助记码", true, null);
                this.AddDisplayField(XWFieldType.String, "fcomment", "自定义1备注", 250, null);
                this.AddFixedCacheField("fsonnum");
            }
            /// <summary>
            /// Returns a new provider with mode code "F", the same code FtypeBaseInfoConfig
            /// returns.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("F");
                return dp;
            }
        }
        #endregion

        #region ZF-ZStypeBaseInfoConfig
        //自定义2类型的基础资料数据，和一些参数
        public class ZStypeBaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// Settings for the 自定义2 window; its key and columns use the s prefix.
            /// </summary>
            public ZStypeBaseInfoConfig()
            {
                this.KeyField = "stypeid";  //定义主键字段名
                this.DisplayName = "自定义2";
                this.DisplayField = "sfullname";
                this.MaxLayer = 5;
                this.RootLayerIdLength = 5;
                this.AddDisplayField(XWFieldType.String, "susercode", "自定义2编号", 100, null);
                this.AddDisplayField(XWFieldType.String, "sfullname", "自定义2全名", 200, null);
                this.AddDisplayField(XWFieldType.String, "snamepy", "助记码", 100, "自定义2助记码", true, null);
                this.AddDisplayField(XWFieldType.String, "scomment", "自定义2备注", 250, null);
                this.AddFixedCacheField("ssonnum");
            }
            /// <summary>
            /// Returns a new provider with mode code "S" on each call.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("S");
                return dp;
            }
        }
        #endregion

        #region Custom3BaseInfoConfig
        //custom3类型的基础资料数据，和一些参数
        public class Custom3BaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// Settings for the 自定义3 window; its key and columns use the c3 prefix.
            /// </summary>
            public Custom3BaseInfoConfig()
            {
                this.KeyField = "c3typeid";  //定义主键字段名
                this.DisplayName = "自定义3";
                this.DisplayField = "c3fullname";
                this.MaxLayer = 5;
                this.RootLayerIdLength = 5;
                this.AddDisplayField(XWFieldType.String, "c3usercode", "自定义3编号", 100, null);
                this.AddDisplayField(XWFieldType.String, "c3fullname", "自定义3全名", 200, null);
                this.AddDisplayField(XWFieldType.String, "c3namepy", "助记码", 100, "自定义3助记码", true, null);
                this.AddDisplayField(XWFieldType.String, "c3comment", "自定义3备注", 250, null);
                this.AddFixedCacheField("c3sonnum");
            }
            /// <summary>
            /// The mode code here is the word "Custom3", not a short letter code like most configs
            /// in this file.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("Custom3");
                return dp;
            }
        }
        #endregion      

        #region Custom4BaseInfoConfig
        //custom4类型的基础资料数据，和一些参数
        public class Custom4BaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// Settings for the 自定义4 window, the same layout as Custom3BaseInfoConfig with the c4
            /// prefix.
            /// </summary>
            public Custom4BaseInfoConfig()
            {
                this.KeyField = "c4typeid";  //定义主键字段名
                this.DisplayName = "自定义4";
                this.DisplayField = "c4fullname";
                this.MaxLayer = 5;
                this.RootLayerIdLength = 5;
                this.AddDisplayField(XWFieldType.String, "c4usercode", "自定义4编号", 100, null);
                this.AddDisplayField(XWFieldType.String, "c4fullname", "自定义4全名", 200, null);
                this.AddDisplayField(XWFieldType.String, "c4namepy", "助记码", 100, "自定义4助记码", true, null);
                this.AddDisplayField(XWFieldType.String, "c4comment", "自定义4备注", 250, null);
                this.AddFixedCacheField("c4sonnum");
            }
            /// <summary>
            /// Returns a new provider with mode code "Custom4" on each call.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("Custom4");
                return dp;
            }
        }
        #endregion

        #region JtypeBaseInfoConfig
        //结算方式类型的基础资料数据，和一些参数
        public class JtypeBaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// Settings for the 结算方式 window; every column here uses the seven-argument form with a
            /// second caption and true.
            /// </summary>
            public JtypeBaseInfoConfig()
            {
                this.KeyField = "jtypeid";  //定义主键字段名
                this.DisplayName = "结算方式";
                this.DisplayField = "jfullname";
                this.MaxLayer = 5;
                this.RootLayerIdLength = 5;
                this.AddDisplayField(XWFieldType.String, "jusercode", "结算方式编号", 100, "结算方式编号", true, null);
                this.AddDisplayField(XWFieldType.String, "jfullname", "结算方式全名", 200, "结算方式全名", true, null);
                this.AddDisplayField(XWFieldType.String, "jnamepy", "助记码", 100, "结算方式助记码", true, null);
                // jcomment's second caption is the padded "备    注", different from its first
                // caption.
                this.AddDisplayField(XWFieldType.String, "jcomment", "结算方式备注", 250, "备    注", true, null);
                this.AddFixedCacheField("jsonnum");
            }
            /// <summary>
            /// Returns a new provider with mode code "J" on each call.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("J");
                return dp;
            }
        }
        #endregion

        #region AtypeAllBaseInfoConfig
        //科目类型的基础资料数据，和一些参数(用于科目列表导出)
        public class AtypeAllBaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// Settings for the 科目 window used for list export; MaxLayer is 9, second only to the
            /// 10 of PtypeBaseInfoConfig.
            /// </summary>
            public AtypeAllBaseInfoConfig()
            {
                this.KeyField = "atypeid";  //定义主键字段名
                this.DisplayName = "科目";
                this.DisplayField = "afullname";
                this.MaxLayer = 9;
                this.RootLayerIdLength = 5;
                this.AddDisplayField(XWFieldType.String, "ausercode", "科目编号", 100, null);
                this.AddDisplayField(XWFieldType.String, "afullname", "科目全名", 200, null);
                this.AddDisplayField(XWFieldType.String, "anamepy", "助记码", 100, null);
                this.AddDisplayField(XWFieldType.String, "acomment", "科目备注", 250, null);
                this.AddFixedCacheField("asonnum");
            }
            /// <summary>
            /// Returns XWBaseInfoCacheData with mode code "A", so this window reads through
            /// xw_GetBasicData rather than through XWBaseAtypeInfoCacheData.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("A");
                return dp;
            }
        }
        #endregion

        #region VchtypeBaseInfoConfig
        //单据类型
        public class VchtypeBaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// Settings for the 单据类型 window: one column, vfullname, which is also the DisplayField,
            /// and MaxLayer 1.
            /// </summary>
            public VchtypeBaseInfoConfig()
            {
                this.KeyField = "vtypeid";  //定义主键字段名
                this.DisplayName = "单据类型";
                this.DisplayField = "vfullname";
                this.MaxLayer = 1;
                this.RootLayerIdLength = 5;
                this.AddDisplayField(XWFieldType.String, "vfullname", "单据类型全名", 200, null);
                this.AddFixedCacheField("vsonnum");
            }
            /// <summary>
            /// Returns a new provider with mode code "VCH" on each call.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("VCH");
                return dp;
            }
        }
        #endregion

        #region WG组（档案名为“工作组”）
        //WG组类型的基础资料数据，和一些参数
        public class WGtypeBaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// Settings for the 工作组 window. It registers no fixed cache field, as is also the case
            /// for FtypeBaseInfoConfig and WorkPlanBaseInfoConfig.
            /// </summary>
            public WGtypeBaseInfoConfig()
            {
                // The key gztypeid and display field gzfullname use the gz prefix; gzfullname also
                // appears as a column in WPtypeBaseInfoConfig and WorkPlanBaseInfoConfig.
                this.KeyField = "gztypeid";  //定义主键字段名
                this.DisplayName = "工作组";
                this.DisplayField = "gzfullname";
                this.MaxLayer = 1;     //组的最大层级，一般为1
                this.RootLayerIdLength = 5;
                this.AddDisplayField(XWFieldType.String, "gzusercode", "工作组编号", 100, null);
                this.AddDisplayField(XWFieldType.String, "gzfullname", "工作组全名", 200, null);
            }
            /// <summary>
            /// Returns a new provider with mode code "GZ" on each call.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("GZ");
                return dp;
            }
        }
        #endregion

        #region F资产类型
        /// <summary>
        /// Settings for the 固定资产 window, with two columns, MaxLayer 1 and no fixed cache field.
        /// </summary>
        public class FtypeBaseInfoConfig : XWBaseInfoConfig
        {
            public FtypeBaseInfoConfig()
            {
                this.KeyField = "ftypeid";  //定义主键字段名
                this.DisplayName = "固定资产";
                this.DisplayField = "ffullname";
                this.MaxLayer = 1;
                this.RootLayerIdLength = 5;
                this.AddDisplayField(XWFieldType.String, "fusercode", "固定资产编号", 100, null);
                this.AddDisplayField(XWFieldType.String, "ffullname", "固定资产全名", 200, null);
            }
            /// <summary>
            /// Returns a new provider with mode code "F", the same code ZFtypeBaseInfoConfig
            /// returns.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("F");
                return dp;
            }
        }
        #endregion

        #region GX工序类型
        //工序类型的基础资料数据，和一些参数
        public class WPtypeBaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// Settings for the 工序 window; its columns include the work group name and two Decimal
            /// values, unit wage and standard hours.
            /// </summary>
            public WPtypeBaseInfoConfig()
            {
                this.KeyField = "gxtypeid";  //定义主键字段名
                this.DisplayName = "工序";
                this.DisplayField = "gxfullname";
                this.MaxLayer = 5;
                this.RootLayerIdLength = 5;

                this.AddDisplayField(XWFieldType.String, "gxusercode", "工序编号", 100, null);
                this.AddDisplayField(XWFieldType.String, "gxfullname", "工序全名", 100, null);
                this.AddDisplayField(XWFieldType.String, "gzfullname", "工 作 组", 100, null);
                // These Decimal columns use the five-argument form, with no extra string argument.
                this.AddDisplayField(XWFieldType.Decimal, "gxunitsalary", "单位工资", 100, null);
                this.AddDisplayField(XWFieldType.Decimal, "gxstandardhoure", "标准工时", 100, null);
                this.AddDisplayField(XWFieldType.String, "gxcomment", "工序备注", 100, null);
                this.AddFixedCacheField("gxsonnum");


            }
            /// <summary>
            /// Returns a new provider with mode code "GX"; WorkPlanBaseInfoConfig returns the same
            /// code.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("GX");
                return dp;
            }
        }
        /// <summary>
        /// A second 工序 configuration whose key, display field, columns and fixed cache field all
        /// end in 2, with captions for the next process.
        /// </summary>
        public class WPtypeBaseInfoConfig2 : XWBaseInfoConfig
        {
            public WPtypeBaseInfoConfig2()
            {
                this.KeyField = "gxtypeid2";  //定义主键字段名
                this.DisplayName = "工序";
                this.DisplayField = "gxfullname2";
                this.MaxLayer = 5;
                this.RootLayerIdLength = 5;

                this.AddDisplayField(XWFieldType.String, "gxusercode2", "下一工序编号", 100, null);
                this.AddDisplayField(XWFieldType.String, "gxfullname2", "下一工序全名", 200, null);
                // wfullname2, ffullname2 and gzfullname2 carry workshop, equipment and work group
                // names for this window, all 200 wide.
                this.AddDisplayField(XWFieldType.String, "wfullname2", "车间信息", 200, null);
                this.AddDisplayField(XWFieldType.String, "ffullname2", "设备全名", 200, null);
                this.AddDisplayField(XWFieldType.String, "gzfullname2", "工作组", 200, null);
                this.AddDisplayField(XWFieldType.Decimal, "gxunitsalary2", "单位工资", 100, null);
                this.AddDisplayField(XWFieldType.Decimal, "gxpreparehour2", "准备工时", 100, null);
                this.AddDisplayField(XWFieldType.String, "gxcomment2", "备注", 200, null);
                this.AddFixedCacheField("gxsonnum2");


            }
            /// <summary>
            /// Returns a new provider with mode code "GX2" on each call.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("GX2");
                return dp;
            }
        }
        /// <summary>
        /// Settings for the 工序计划 window. MaxLayer is 0 here, the only config in this file with that
        /// value, and no fixed cache field is registered.
        /// </summary>
        public class WorkPlanBaseInfoConfig : XWBaseInfoConfig
        {
            public WorkPlanBaseInfoConfig()
            {
                this.KeyField = "wpptypeid";  //定义主键字段名
                this.DisplayName = "工序计划";
                this.DisplayField = "wppfullname";
                // 0 is passed as set; how XWBaseInfoConfig treats a zero MaxLayer is decided by
                // that class.
                this.MaxLayer = 0;
                this.RootLayerIdLength = 5;

                this.AddDisplayField(XWFieldType.String, "wppusercode", "工作计划编号", 100, null);
                this.AddDisplayField(XWFieldType.String, "wppfullname", "工作计划全名", 200, null);
                this.AddDisplayField(XWFieldType.String, "wfullname", "车间信息", 200, null);
                // fusercode and ffullname here share their names with columns of
                // FtypeBaseInfoConfig and ZFtypeBaseInfoConfig.
                this.AddDisplayField(XWFieldType.String, "fusercode", "设备编号", 100, null);
                this.AddDisplayField(XWFieldType.String, "ffullname", "设备全名", 200, null);
                this.AddDisplayField(XWFieldType.String, "gzfullname", "工作组", 200, null);
                this.AddDisplayField(XWFieldType.Decimal, "wpunitsalary", "单位工资", 100, null);
                this.AddDisplayField(XWFieldType.Decimal, "gxpreparehour", "准备工时", 100, null);
                this.AddDisplayField(XWFieldType.String, "gxcomment", "备注", 200, null);


            }
            /// <summary>
            /// Returns a provider with mode code "GX", the same as WPtypeBaseInfoConfig, although
            /// the key field here is wpptypeid.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("GX");
                return dp;
            }
        }
        #endregion

        #region PositionBaseInfoConfig
        //货位类型的基础资料数据，和一些参数
        public class PositionBaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// Settings for the 货位 window, including the warehouse name of each position.
            /// </summary>
            public PositionBaseInfoConfig()
            {
                // The key column is named "position", not following the typeid naming used by the
                // other configs here.
                this.KeyField = "position";  //定义主键字段名
                this.DisplayName = "货位";
                this.DisplayField = "psfullname";
                this.MaxLayer = 5;
                this.RootLayerIdLength = 5;

                this.AddDisplayField(XWFieldType.String, "psusercode", "货位编号", 100, null);
                this.AddDisplayField(XWFieldType.String, "psfullname", "货位全名", 100, null);
                // kfullname is the display field of KtypeBaseInfoConfig; here it is shown as a
                // column with the second caption "货位仓库".
                this.AddDisplayField(XWFieldType.String, "kfullname", "指定仓库", 80, "货位仓库", true, null);
                this.AddDisplayField(XWFieldType.String, "psname", "货位简名", 80, null);
                this.AddDisplayField(XWFieldType.String, "psnamepy", "助记码", 100, "货位助记码", true, null);
                this.AddDisplayField(XWFieldType.String, "pscomment", "货位备注", 250, null);
                this.AddFixedCacheField("pssonnum");
            }
            /// <summary>
            /// Returns a new provider with mode code "PS" on each call.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("PS");
                return dp;
            }
        }
        #endregion

        #region TItypeBaseInfoConfig
        //检验项目类型的基础资料数据，和一些参数
        public class TItypeBaseInfoConfig : XWBaseInfoConfig
        {
            /// <summary>
            /// Settings for the 检验项目 window, with six columns including the inspection standard.
            /// </summary>
            public TItypeBaseInfoConfig()
            {
                this.KeyField = "titypeid";  //定义主键字段名
                this.DisplayName = "检验项目";
                this.DisplayField = "tifullname";
                this.MaxLayer = 5;
                this.RootLayerIdLength = 5;
                this.AddDisplayField(XWFieldType.String, "tiusercode", "检验项目编号", 100, null);
                this.AddDisplayField(XWFieldType.String, "tifullname", "检验项目全名", 200, null);
                this.AddDisplayField(XWFieldType.String, "tiname", "简    名", 80, null);
                this.AddDisplayField(XWFieldType.String, "tinamepy", "助 记 码", 100, null);
                // titeststandard and ticomment are the two 250-wide columns in this config.
                this.AddDisplayField(XWFieldType.String, "titeststandard", "检验标准", 250, null);
                this.AddDisplayField(XWFieldType.String, "ticomment", "检验项目备注", 250, null);
                this.AddFixedCacheField("tisonnum");
            }
            /// <summary>
            /// Returns a new provider with mode code "TI" on each call.
            /// </summary>
            public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
            {
                IXWBaseInfoCacheDataProvider dp = new XWBaseInfoCacheData("TI");
                return dp;
            }
        }
        #endregion
        #endregion
    }
}
