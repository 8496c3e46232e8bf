/*
 * Static file, folder and disk helpers. Sizes are formatted by the core GetFileSize(long,
 * FileSize), which every other GetFileSize overload reaches, and the unit is chosen by 1024-based
 * thresholds. Folder totals and file counts recurse through subfolders when asked to. Drive data
 * comes from the WMI Win32_LogicalDisk instances, skipping drives whose DriveType is 0, 1 or 5.
 * Most helpers report failure through a return value such as "-1", "?" or false, while the folder
 * and directory methods let some exceptions reach the caller.
 */
using System;
using System.IO;
using System.Management;    //検査に使用する
using System.Collections;   //コレクションで返すために使用する
using System.Windows.Forms;
using System.Data;
namespace DorlaNix.Units
{
	/// <summary>
	/// Every member apart from the constructor and CreateXMLFile is static, and the constructor has
	/// nothing to set up.
	/// </summary>
	public class cFilesInfo
	{
		public cFilesInfo()
		{
		}
        /// <summary>
        /// ファイルを読み込んでメモリストリームに保存して返す。
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public static MemoryStream GetFileStream(string FileName)
        {
            // Reads the whole file into memory in one go, sizing the buffer from the file length
            // at open time. The file stream is closed once it is read.
            FileInfo fi = new FileInfo(FileName);      //ファイルを開く
            System.IO.FileStream fs;
            fs = fi.OpenRead();
            byte[] bytes = new byte[fi.Length];
            fs.Read(bytes, 0, bytes.Length);
            fs.Close();
            // The returned stream wraps the array at position 0 and cannot grow past the array's
            // length.
            MemoryStream msm = new MemoryStream(bytes);
            return msm;
        }

        /// <summary>
        /// 指定されたファイル情報オブジェクトのサイズを自動的に区分して返す
        /// </summary>
        /// <param name="fileInfo">ファイル情報オブジェクト</param>
        /// <returns>ファイルが 1GB 以上の場合は、 GB 区分のサイズを返す。<br />ファイルが 1MB 以上の場
        /// 合は、 MB 区分のサイズを返す。<br />ファイルが 1KB 以上の場合は、KB 区分のサイズを返す。<br />
        /// それ以外の場合は、 B 区分のサイズを返す</returns>
        public static string GetFileSize(FileInfo fileInfo)
        {
            // Uses the Length held by the FileInfo, which is filled once and not reread here, so a
            // file changed since then can show its older size.
            return GetFileSize(fileInfo.Length);
        }

        /// <summary>
        /// 指定されたファイル情報オブジェクトのサイズを指定された区分に変換して返す
        /// </summary>
        /// <param name="fileInfo">ファイル情報オブジェクト</param>
        /// <param name="fileSize">FileSize 列挙体</param>
        /// <returns>FileSize 列挙体に応じた区分のサイズを返す。</returns>
        public static string GetFileSize(FileInfo fileInfo, FileSize fileSize)
        {
            return GetFileSize(fileInfo.Length, fileSize);
        }

        /// <summary>
        /// 指定されたサイズのデータ容量を自動的に区分して返す
        /// </summary>
        /// <param name="bytes">サイズ (単位 : Byte)</param>
        /// <returns>指定されたサイズが 1GB 以上の場合は、 GB 区分のサイズを返す。<br />指定され
        /// たサイズが 1MB 以上の場合は、 MB 区分のサイズを返す。<br />指定されたサイズが 1KB 以上の場合は、
        /// KB 区分のサイズを返す。<br />それ以外の場合は、 B 区分のサイズを返す。</returns>
        public static string GetFileSize(long bytes)
        {
            // The thresholds are 1,073,741,824, 1,048,576 and 1,024 bytes, each tested with >=.
            // Exactly 1,024 bytes gives "1 KB", 1,023 bytes gives "1023 B", and negative sizes
            // fall to the bytes branch.
            if (bytes >= 1024 * 1024 * 1024) return GetFileSize(bytes, FileSize.GigaBytes);
            else if (bytes >= 1024 * 1024) return GetFileSize(bytes, FileSize.MegaBytes);
            else if (bytes >= 1024) return GetFileSize(bytes, FileSize.KiloBytes);
            else if (bytes < 1024) return GetFileSize(bytes, FileSize.Bytes);
            else return bytes.ToString();
        }

        /// <summary>
        /// 指定されたサイズを指定された区分に変換して返す
        /// </summary>
        /// <param name="bytes">サイズ (単位 : Byte)</param>
        /// <param name="fileSize">FileSize 列挙体</param>
        /// <returns>FileSize 列挙体に応じた区分のサイズを返す。</returns>
        public static string GetFileSize(long bytes, FileSize fileSize)
        {
            switch (fileSize)
            {
                case FileSize.GigaBytes:
                    // The division is done in double, so the ".00" keeps the fraction; for example,
                    // 1,610,612,736 bytes gives "1.50 GB".
                    return string.Format("{0:#,##0.00} GB", (bytes / 1024.0 / 1024 / 1024));		// 接尾辞: 「GB」
                case FileSize.MegaBytes:
                    // One decimal place, so 1,572,864 bytes gives "1.5 MB"; the separators follow
                    // the current culture.
                    return string.Format("{0:#,##0.0} MB", (bytes / 1024.0 / 1024));				// 接尾辞: 「MB」
                case FileSize.KiloBytes:
                    // Unlike the two cases above, this is long integer division, so the fraction
                    // is dropped: 1,536 bytes gives "1 KB", not "1.5 KB".
                    return string.Format("{0:#,##0} KB", (bytes / 1024));							// 接尾辞: 「KB」
                case FileSize.Bytes:
                    // The pattern ###0 forces at least one digit, so 0 gives "0 B".
                    return string.Format("{0:###0} B", bytes);										// 接尾辞: 「B」
                default:
                    // Reached by any value outside the four named members, such as an integer cast
                    // to FileSize.
                    throw new ArgumentException("FileSize enum is not valid");
            }
        }

        /// <summary>
        /// 指定されたフォルダのファイルサイズを自動的に区分して返す
        /// </summary>
        /// <param name="directoryPath">フォルダパス</param>
        /// <param name="includeSubFolders">サブフォルダを含むかどうかの判定値</param>
        /// <returns>指定されたフォルダのファイルサイズ</returns>
        public static float GetFolderSize(string directoryPath, bool includeSubFolders)
        {
            // 指定したフォルダパスにディレクトリが存在するかどうかチェック
            if (!Directory.Exists(directoryPath)) throw new DirectoryNotFoundException(directoryPath);
            // The total is kept as a float; above 16,777,216 not every whole number can be held,
            // so large totals are rounded.
            float folderSize = 0;

            // Subfolders are summed first, then this folder's own files; without the flag only the
            // files directly inside count. Access errors from GetDirectories or GetFiles are not
            // caught and reach the caller.
            if (includeSubFolders)
            {
                // フォルダに存在するすべてのサブフォルダに対して再帰的に処理する
                string[] subFolders = Directory.GetDirectories(directoryPath);
                foreach (string folder in subFolders)
                {
                    folderSize += GetFolderSize(folder, includeSubFolders);
                }
            }
            // ファイルリストを取得する
            DirectoryInfo di = new DirectoryInfo(directoryPath);
            // GetFiles lists files only, so a subfolder's contents count only through the
            // recursion above.
            FileInfo[] fileInfos = di.GetFiles();
            foreach (FileInfo fi in fileInfos)
            {
                // ファイルのサイズを加算する
                folderSize += fi.Length;
            }
            return folderSize;
        }
        /// <summary>
        /// 指定したフォルダ内のファイル数を返す
        /// </summary>
        /// <param name="directoryPath">フォルダパス</param>
        /// <param name="includeSubFolders">サブフォルダを含むかどうかの判定値</param>
        /// <returns>指定されたフォルダ内のファイル数</returns>
        public static int GetFileCount(string directoryPath, bool includeSubFolders)
        {
            // 指定したフォルダパスにディレクトリが存在するかどうかチェック
            if (!Directory.Exists(directoryPath)) throw new DirectoryNotFoundException(directoryPath);
            int cnt = 0;

            // Only files are counted, never the folders themselves, so a tree of empty folders
            // gives 0.
            if (includeSubFolders)
            {
                // フォルダに存在するすべてのサブフォルダに対して再帰的に処理する
                string[] subFolders = Directory.GetDirectories(directoryPath);
                foreach (string folder in subFolders)
                {
                    cnt += GetFileCount(folder, includeSubFolders);
                }
            }
            //Direcotryクラスで指定したフォルダにあるファイルすべてを取得する
            //ファイルパスの配列が戻り値となる
            cnt += Directory.GetFiles(directoryPath).Length;

            return cnt;
        }                
        /// <summary>
        /// ディスク情報の取得
        /// </summary>
        /// <returns>ディスクのフリー領域をArrayList</returns>
        public static ArrayList CheckDiskSpace()
        {
            // WMI is queried afresh on each call.
            ManagementClass ManClass = new ManagementClass("Win32_LogicalDisk");
            ManagementObjectCollection MOCollection = null;
            //メソッドから戻される情報を受け取る為に使用する。
            ManagementOperationObserver moo = new ManagementOperationObserver();
            EnumerationOptions opt = new EnumerationOptions();
            MOCollection = ManClass.GetInstances();

            ArrayList arrayList = new ArrayList();
            string[] str = new string[2];
            string diskname;
            string freespace;
            //以下3つのタイプはReadして無い
            try
            {
                foreach (ManagementObject MObject in MOCollection)
                {
                    // Drives with DriveType 0, 1 or 5 are left out; every other drive becomes one
                    // entry.
                    if (MObject["DriveType"].ToString() != "0" && MObject["DriveType"].ToString() != "1" && MObject["DriveType"].ToString() != "5")
                    {
                        diskname = MObject["Name"].ToString();
                        // A drive without media has no FreeSpace; it is listed with an empty one.
                        freespace = Convert.ToString(MObject["FreeSpace"]);
                        // A new array for each drive keeps the entries separate; each entry holds
                        // the name and the free bytes as text.
                        str = new string[2];
                        str[0] = diskname;
                        str[1] = freespace;
                        arrayList.Add(str);
                    }
                }
            }
            catch (Exception)
            {
                // On any error the partial list is dropped and replaced by one entry holding "-1"
                // for both name and space, which marks the failure.
                diskname = "-1";
                freespace = "-1";
                str[0] = diskname;
                str[1] = freespace;
                arrayList.Clear();
                arrayList.Add(str);
            }

            return arrayList;
        }
        /// <summary>
        /// ディスクのすべての名前を取得する
        /// </summary>
        /// <returns></returns>
        private static ArrayList GetAllDiskName()
        {
            ManagementClass ManClass = new ManagementClass("Win32_LogicalDisk");
            ManagementObjectCollection MOCollection = null;
            //メソッドから戻される情報を受け取る為に使用する。
            ManagementOperationObserver moo = new ManagementOperationObserver();
            EnumerationOptions opt = new EnumerationOptions();
            MOCollection = ManClass.GetInstances();

            ArrayList arrayList = new ArrayList();
            //以下3つのタイプはReadして無い
            try
            {
                foreach (ManagementObject MObject in MOCollection)
                {
                    if (MObject["DriveType"].ToString() != "0" && MObject["DriveType"].ToString() != "1" && MObject["DriveType"].ToString() != "5")
                    {
                        arrayList.Add(MObject["Name"].ToString());
                    }
                }
            }
            catch (Exception)
            {
                // Unlike CheckDiskSpace, the list is not cleared, so names read before the error
                // stay and "-1" is appended after them.
                arrayList.Add("-1");
            }
            return arrayList;
        }
        /// <summary>
        /// ディスクのすべての名前を取得する
        /// </summary>
        public static ArrayList DiskName
        {
            // Each read runs a new WMI query.
            get { return GetAllDiskName(); }
        }
        /// <summary>
        /// ファイルの存在を判別
        /// </summary>
        /// <param name="sFileName"></param>
        /// <returns></returns>
        public static bool HasFile(string sFileName)
        {
            if (File.Exists(sFileName))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 十分に空けがあるかどうかを判別
        /// </summary>
        /// <param name="sSpace"></param>
        /// <param name="sDiskName"></param>
        /// <returns></returns>
        public static bool HasEnoughSpace(long sSpace,string sDiskName,out string osInfo)
        {
            ManagementClass ManClass = new ManagementClass("Win32_LogicalDisk");
            ManagementObjectCollection MOCollection = null;
            //メソッドから戻される情報を受け取る為に使用する。
            ManagementOperationObserver moo = new ManagementOperationObserver();
            EnumerationOptions opt = new EnumerationOptions();
            MOCollection = ManClass.GetInstances();

            // Stays false when no drive matches, with osInfo left empty; osInfo is filled only
            // when the query throws.
            bool boolres = false;
            osInfo="";
            try
            {
                foreach (ManagementObject MObject in MOCollection)
                {
                    if (MObject["DriveType"].ToString() != "0" && MObject["DriveType"].ToString() != "1" && MObject["DriveType"].ToString() != "5")
                    {
                        // The name must equal WMI's Name exactly, as in "C:", and the free space
                        // must be strictly greater than sSpace; a drive with no FreeSpace value
                        // converts to 0.
                        if (sDiskName == MObject["Name"].ToString() && sSpace<Convert.ToInt64(MObject["FreeSpace"]))
                        {
                            boolres = true;
                            break; ;
                        }
                    }
                }

            }
            catch (Exception err)
            {
                boolres = false;
                osInfo = err.Message;
            }
            
            return boolres;
        }    
        /// <summary>
        /// ファイルをコピーする
        /// </summary>
        /// <param name="sFileName"></param>
        /// <param name="sTargetPath"></param>
        /// <returns></returns>
        public static bool CopyFile(string sFileName,string sTargetPath)
        {
            bool boolres = true;
            string sReName=sFileName;
            if (File.Exists(sFileName))
            {
                try
                {
                    // The third argument lets an existing target be overwritten. A missing source
                    // or any copy error gives false instead of an exception.
                    File.Copy(sFileName, sTargetPath, true);
                }
                catch
                {
                    boolres = false;
                }
            }
            else
            {
                boolres = false;
            }
            
            return boolres;
        }
        /// <summary>
        /// 片方向ファイルのコピー
        /// </summary>
        /// <param name="sDirSourcePath"></param>
        /// <param name="sTargetPath"></param>
        /// <returns></returns>
        public static bool CopyDir(string sDirSourcePath, string sTargetPath)
        {
            bool boolres = true;
            string sReName=sTargetPath;
            // GetFiles is outside the try, so a missing source folder throws instead of returning
            // false. Only the folder's top-level files are copied.
            string[] AddInValue=Directory.GetFiles(sDirSourcePath,"*.*");
            try
            {
                foreach (string value in AddInValue)
                {
                    string sFileName=value.Substring(value.LastIndexOf("\\")+1);
                    // The file name is appended directly, so sTargetPath needs its trailing
                    // backslash: "D:\out\" and "a.txt" give "D:\out\a.txt", while "D:\out" gives
                    // "D:\outa.txt".
                    sReName=sTargetPath+sFileName;
                    File.Copy(value, sReName, true);
                }
            }
            catch
            {
                // The first failure stops the loop; files copied before it stay in place.
                boolres = false;
            }
            return boolres;
        }
        /// <summary>
        /// ファイルを削除する
        /// </summary>
        /// <param name="sFileName"></param>
        /// <returns></returns>
        public static bool DelFile(string sFileName)
        {
            bool boolres = true;
            // A missing file returns false, the same result as a failed delete.
            if (File.Exists(sFileName))
            {
                try
                {
                    File.Delete(sFileName);
                }
                catch
                {
                    boolres = false;
                }
            }
            else
            {
                boolres = false;
            }
            return boolres;
        }
        /// <summary>
        /// ファイル情報を取得する
        /// </summary>
        /// <param name="sFlag"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string GetFilePath(string sFlag, object obj)
        {
            OpenFileDialog m_OpenFileDialog = new OpenFileDialog();
            // For sFlag "xml" the filter is "xml files (*.xml)|*.xml|All files (*.*)|*.*".
            // FilterIndex counts from 1, so 1 selects the first pair.
            m_OpenFileDialog.Filter = sFlag + " files (*." +sFlag+ ")|*." +sFlag+ "|All files (*.*)|*.*";
            m_OpenFileDialog.FilterIndex = 1;
            try
            {
                // obj must be an IWin32Window; any other type makes the cast throw, and that ends
                // up as the "?" result. The dialog is released in either case.
                if (m_OpenFileDialog.ShowDialog((IWin32Window)obj) == DialogResult.OK)
                {
                    return m_OpenFileDialog.FileName;
                    
                }
                // Cancel, or any result other than OK, also gives "?", the same value as an error.
                return "?";
            }
            catch
            {
                return "?";
            }
            finally
            {
                m_OpenFileDialog.Dispose();
            }

        }
        #region "Add-ins"
        private void CreateXMLFile(string startupPath)
        {
            // Writes an AddIns table with no rows and typed Name, Location, Description, Icon and
            // Load columns, together with its schema, to the Settings folder under startupPath;
            // that folder must already exist for WriteXml to succeed.
            DataSet dataSet1 = new DataSet("AddInManager");
            // Invariant culture keeps the written data independent of the machine's regional
            // settings.
            dataSet1.Locale = System.Globalization.CultureInfo.InvariantCulture;
            System.Data.DataTable table1 = dataSet1.Tables.Add("AddIns");
            table1.Locale = System.Globalization.CultureInfo.InvariantCulture;
            table1.Columns.Add("Name", typeof(string));
            table1.Columns.Add("Location", typeof(string));
            table1.Columns.Add("Description", typeof(string));
            table1.Columns.Add("Icon", typeof(string));
            table1.Columns.Add("Load", typeof(bool));
            dataSet1.WriteXml(startupPath + "\\Settings\\AddIns.xml", System.Data.XmlWriteMode.WriteSchema);
        }


        #endregion
    }
}
