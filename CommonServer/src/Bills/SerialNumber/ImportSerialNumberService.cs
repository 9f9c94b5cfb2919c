/*
 * Imports serial numbers from an uploaded Excel sheet into a list of hash rows. OpenFile first
 * moves the received upload into a server folder under a unique name, opens it and checks the
 * header row against one of two templates. It then reads the data rows into the instance fields
 * rowcount, colcount and arrayItem, trims every cell and calls ExcelToGrid, which builds one row
 * object per data row from those same fields. Because the two methods share that state,
 * ExcelToGrid gives meaningful output only after OpenFile has filled it in the same instance.
 */
using System;
using ServerCommonLibrary;
using System.IO;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.Web.UI.Silverlight;

using ServerCommonLibrary.Common;

namespace CommonServer.Bills.SerialNumber
{
    public class ImportSerialNumberService : SerialNumberParentService
    {
        //excel行数
        int rowcount = 0;
        //excel列数
        int colcount = 0;
        //excel明细标题列的数据
        object[,] arrayCaption = null;
        //excel明细数据
        object[,] arrayItem = null;
        //上传文件路径
        string sFolderName = "序列号Excel";

        public override void Initialize()
        {
            base.Initialize();
        }
        /// <summary>
        /// 读取Excel中的数据
        /// </summary>
        /// <param name="openFileName"></param>
        [WebMethod]
        public IHashObjectList OpenFile(string openFileName, bool isOutSerial)
        {
            MSExcel excelHelper = new MSExcel();
            // This runs before the try block, so the returned server path is the one the finally
            // block later deletes.
            openFileName = GetUpload(openFileName);
            //打开Excel文件

            
            try
            {
                excelHelper.OpenExcelFile(openFileName);
                //获取Excel中的条数
                rowcount = excelHelper.RowCount;
                //获取Excel中的列数
                colcount = excelHelper.ColCount;
                
                // With isOutSerial the sheet must have exactly one column with the serial-number
                // caption in A1. Otherwise A1 and B1 must carry the serial-number and remark
                // captions, and extra columns are not rejected.
                if (isOutSerial)
                {
                    object titleValue = excelHelper.GetExcelValue2(1, 1, 1, 1);
                    CommonFunc.CheckError(titleValue == null, "序列号模板为空或格式不正确，不能正常读入，请检查。");
    
                    string columnName = Convert.ToString(titleValue);
                    CommonFunc.CheckError(!(!string.IsNullOrEmpty(columnName) && columnName.Trim().Equals("序列号") && excelHelper.ColCount == 1), "序列号模板为空或格式不正确，不能正常读入，请检查。");
                }
                else
                {
                    arrayCaption = (object[,])excelHelper.GetExcelValue2(1, 1, 1, 2);
                    CommonFunc.CheckError(!(arrayCaption[1, 1] != null && arrayCaption[1, 1].ToString().Trim() == "序列号" &&
                                            arrayCaption[1, 2] != null && arrayCaption[1, 2].ToString().Trim() == "备注"), "序列号模板为空或格式不正确，不能正常读入，请检查。");
                }
                // A sheet holding only the header row has no data and is rejected. For example, a
                // header plus three serial numbers gives RowCount 4 and produces three output
                // rows.
                CommonFunc.CheckError(excelHelper.RowCount == 1, "序列号模板为空或格式不正确，不能正常读入，请检查。");
                
				// For a single data row in the one-column template, the value read for that range
				// is stored as the only element of a 1-based 1×1 array instead of being cast. This
				// keeps arrayItem[1,1] valid for the loops below.
				if (excelHelper.RowCount == 2 && isOutSerial)
                {
                    int[] ilb1 = new int[2]{1,1};
                    int[] iub1 = new int[2]{1,1};
                    arrayItem = (object[,])Array.CreateInstance(typeof(object), ilb1, iub1);
                    arrayItem[1,1] = excelHelper.GetExcelValue(2, 1, excelHelper.RowCount, excelHelper.ColCount);
                }
                else
                {
                    //获取excel中的明细数据
                    arrayItem = (object[,])excelHelper.GetExcelValue(2, 1, excelHelper.RowCount, excelHelper.ColCount);
                }
                // Rows run from 1 to rowcount - 1 because sheet row 1 is the header. Null cells
                // become empty strings and all others become trimmed text.
                for (int i = 1; i <= rowcount - 1; i++)
                {
                    for (int j = 1; j <= colcount; j++)
                    {
                        arrayItem[i, j] = arrayItem[i, j] == null ? "" : arrayItem[i, j].ToString().Trim();
                    }
                }
                return ExcelToGrid(isOutSerial);
            }
            catch 
            {
                // Any exception raised in the try block is replaced by this one template message,
                // so its original cause is not passed on.
                throw new Exception("序列号模板为空或格式不正确，不能正常读入，请检查。");
            }
            finally
            {
                // Releases Excel and deletes this import's uploaded file, whether or not the read
                // worked.
                excelHelper.ReleaseExcel();
                FileInfo info = new FileInfo(openFileName);
                if (info.Exists)
                    info.Delete();
            }
        }
        /// <summary>
        /// 数据绑定并显示读取后的数据
        /// </summary>
        ///<param name="isOutSerial"></param>
       public IHashObjectList ExcelToGrid(bool isOutSerial)
        {
            //确定生成HashObject的结构
            int rowNumber = 1;
            //声明一个HashOpbject集合
            IHashObjectList dataList = new HashObjectList();

            // Each data row gets the key SN from column 1, plus Comment from column 2 unless
            // isOutSerial is set. Columns beyond those are ignored even though OpenFile trimmed
            // them.
            while (rowNumber <= rowcount - 1)
            {
                string[] keyArray;
                if (isOutSerial)
                    keyArray = new string[] { "SN" };
                else
                    keyArray = new string[] { "SN", "Comment" };
                IHashObject dataRow = new HashObject();
                for (int i = 1; i <= keyArray.Length; i++)
                {
                    dataRow[keyArray[i - 1]] = arrayItem[rowNumber, i] == null ? "" : arrayItem[rowNumber, i];
                }
                //将第HashObject加入到集合中
                dataList.Add(dataRow);
                rowNumber++;
            }
            return dataList;
        }

        /// <summary>
        /// 获取上传文件在服务器路径中的
        /// </summary>
        /// <param name="filename">上传文件路径名</param> 
        public string GetUpload(string filename)
        {
            //获取上传文件集合
            string[] file = MultiFileReceiver.ReceivedFilenames;
            // 创建存放文件的目录.
            string sSevererDir = CommonFunc.GetSystemDirectory() + sFolderName;
            // 组合文件服务器路径完整名
            string sUploadFile = sFolderName + "\\" + Guid.NewGuid().ToString() + Path.GetFileName(filename);

            if (!Directory.Exists(CommonFunc.GetSystemDirectory() + sFolderName))
                Directory.CreateDirectory(CommonFunc.GetSystemDirectory() + sFolderName);
            // 组合文件服务器路径完整名
            string sFileFullName = CommonFunc.GetSystemDirectory() + sUploadFile;
            // Only the first received upload is used. The filename argument contributes just its
            // file-name part, appended to a new GUID so repeated imports of the same file do not
            // collide.
            File.Move(file[0], sFileFullName);
            return sFileFullName;
        }
    }
}
