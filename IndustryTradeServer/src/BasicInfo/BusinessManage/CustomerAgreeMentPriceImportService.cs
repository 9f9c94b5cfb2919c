/*
 * Reads an agreement-price spreadsheet that a client has just uploaded and turns it into a list of
 * hash objects, one for each data row that is not blank. OpenFile first moves the received upload
 * into a working folder through GetUpload. It then checks for exactly seven columns, the expected
 * captions in row 1 and at least one data row, and stores the counts and cell arrays in instance
 * fields. ExcelToGrid reads those fields, so its result only has meaning after OpenFile has filled
 * them. The moved file is deleted whether reading succeeds or fails.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.IO;
using Galbenia.Web.UI.Silverlight;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.BasicInfo.BusinessManage
{
    public class CustomerAgreeMentPriceImportService:PageService
    {
        /// <summary>
        /// Sheet row count including the caption row, so data rows number rowcount - 1; ExcelToGrid
        /// uses it as its loop bound.
        /// </summary>
        private int rowcount = 0;
        private int colcount = 0;
        private object[,] arrayCaption = null;
        /// <summary>
        /// Data cells from sheet row 2 onward, indexed from 1 in both dimensions; OpenFile turns
        /// nulls into "" and trims every cell before ExcelToGrid reads them.
        /// </summary>
        private object[,] arrayItem = null;
        /// <summary>
        /// Subfolder under the system directory where uploaded files are placed before they are
        /// read.
        /// </summary>
        private string sFolderName = "协议价Excel";

        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod]
        public IHashObjectList OpenFile(string openFileName)
        {
            MSExcel excel = new MSExcel();
            // From here on openFileName is the full path of the moved copy, and the finally block
            // deletes that copy.
            openFileName = GetUpload(openFileName);
            try
            {
                excel.OpenExcelFile(openFileName);
                rowcount = excel.RowCount;
                colcount = excel.ColCount;
                CommonFunc.CheckError(colcount != 7, "协议价模板格式不正确，不能正常读入，请检查。");
                arrayCaption = (object[,])excel.GetExcelValue2(1, 1, 1, 7);
                // Each caption cell must be non-null and match its expected text after trimming,
                // in this exact column order; any mismatch raises the same format error as a wrong
                // column count.
                CommonFunc.CheckError(!(
                    (arrayCaption[1, 1] != null && arrayCaption[1, 1].ToString().Trim() == "客户编号") &&
                    (arrayCaption[1, 2] != null && arrayCaption[1, 2].ToString().Trim() == "客户全名") &&
                    (arrayCaption[1, 3] != null && arrayCaption[1, 3].ToString().Trim() == "存货编号") &&
                    (arrayCaption[1, 4] != null && arrayCaption[1, 4].ToString().Trim() == "存货全名") &&
                    (arrayCaption[1, 5] != null && arrayCaption[1, 5].ToString().Trim() == "计量单位") &&
                    (arrayCaption[1, 6] != null && arrayCaption[1, 6].ToString().Trim() == "协议价") &&
                    (arrayCaption[1, 7] != null && arrayCaption[1, 7].ToString().Trim() == "协议价含税"))
                    , "协议价模板格式不正确，不能正常读入，请检查。");

                CommonFunc.CheckError(excel.RowCount == 1, "模板为空，请检查。");
                arrayItem = (object[,])excel.GetExcelValue(2, 1, excel.RowCount, excel.ColCount);
                // Row 1 of arrayItem is sheet row 2, so a sheet with 5 rows yields data rows 1 to
                // 4.
                for (int row = 1; row <= rowcount - 1; row++)
                {
                    for (int col = 1; col <= colcount; col++)
                    {
                        arrayItem[row, col] = arrayItem[row, col] == null ? "" : arrayItem[row, col].ToString().Trim();
                    }
                }
                return ExcelToGrid();
            }
            catch (NullReferenceException)
            {
                // A null reference during reading is reported as a template format error instead
                // of the raw exception.
                throw new Exception("协议价模板格式不正确，不能正常读入，请检查。");
            }
            catch (Exception ex)
            {
                // Other failures are rethrown as a plain Exception that carries only the original
                // message.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Releases Excel and then deletes this import's uploaded file, whether reading
                // succeeded or failed.
                excel.ReleaseExcel();

                FileInfo info = new FileInfo(openFileName);
                if (info.Exists) info.Delete();
            }
        }

        /// <summary>
        /// 将Excel所有需要的记录转到数据表中
        /// </summary>
        /// <returns></returns>
        private IHashObjectList  ExcelToGrid()
        {
            int i = 1, iType, iIsTax;
            double iPrice;
            IHashObjectList result = new HashObjectList();
            // Keys for the seven columns in sheet order; values[j - 1] names column j.
            string[] values = { "BUserCode", "BFullName", "PUserCode", "PFullName", "UnitType", "AgreeMentPrice", "IsTaxPrice" };
            string strEmpty = string.Empty;
            while (i <= rowcount - 1)
            {
                IHashObject obj = new HashObject();
                strEmpty = string.Empty;
                for (int j = 1; j <= values.Length; j++)
                {
                    strEmpty += arrayItem[i, j] == null ? "" : arrayItem[i, j].ToString();
                }

                // A row whose seven cells are all blank is skipped and adds no entry.
                if (strEmpty.Trim().Equals(string.Empty)){
                    i = i + 1;
                    continue;
                }

                for (int j = 1; j <= values.Length; j++)
                {
                    // UnitType becomes an integer from 1 to 3, and anything else becomes 1, so "2"
                    // stays 2 while "5" or "box" gives 1. AgreeMentPrice becomes 0 if it is not a
                    // number and is capped at 100000000, so "150000000" gives 100000000.
                    // IsTaxPrice is 1 only for the integer 1 and 0 otherwise, so "2" gives 0. The
                    // other columns keep their trimmed text.
                    if (values[j - 1].Equals("UnitType"))
                        obj[values[j - 1]] = !int.TryParse(Convert.ToString(arrayItem[i, j]),out iType)?1:((iType < 1|| iType >3)?1:iType);
                    else if (values[j - 1].Equals("AgreeMentPrice"))//额外检查价格只能在 永久数据类型范围
                        obj[values[j - 1]] = !double.TryParse(Convert.ToString(arrayItem[i, j]), out iPrice) ? 0 : (iPrice > 100000000 ? 100000000 : iPrice);
                    else if (values[j - 1].Equals("IsTaxPrice"))
                        obj[values[j - 1]] = !int.TryParse(Convert.ToString(arrayItem[i, j]), out iIsTax) ? 0 : ((iIsTax == 1) ? 1 : 0);
                    else
                        obj[values[j - 1]] = arrayItem[i, j] == null ? "" : arrayItem[i, j];
                }
                result.Add(obj);
                i = i + 1;
            }
            return result;
        }

        private string GetUpload(string filename)
        {
            // Only the first file the receiver holds is used, and it is moved rather than copied.
            string[] filenames = MultiFileReceiver.ReceivedFilenames;
            // A new GUID in front of the uploaded name gives repeated uploads of the same file
            // distinct paths.
            string fileName = sFolderName + "\\" + Guid.NewGuid().ToString() + Path.GetFileName(filename);
            // Creates the working folder on first use so that File.Move has a target directory.
            if (!Directory.Exists(CommonFunc.GetSystemDirectory() + sFolderName))
                Directory.CreateDirectory(CommonFunc.GetSystemDirectory() + sFolderName);
            string fileTo = CommonFunc.GetSystemDirectory() + fileName;
            File.Move(filenames[0], fileTo);
            return fileTo;
        }
    }
}
