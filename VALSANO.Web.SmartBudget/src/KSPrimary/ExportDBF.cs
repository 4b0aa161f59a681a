/*
 * Exports a report's data tables and settings as dBase files into one folder, and can write an INI
 * file that tells a template how to fill itself. export clears the folder, picks the writer once,
 * writes each data table and then the c_nastr settings table; createReport runs export and then
 * adds the INI file. With the Visual FoxPro OLE DB provider, data tables are created and filled
 * through OleDb, and a failed table is retried through the ODBC dBase driver using a file DSN.
 * Without the provider, every table goes to the DbfFolder held in m_dbf. Files written through the
 * provider or ODBC are then patched on disk: header byte 29 is set to 201, and some files are
 * re-encoded.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;
using System.Data;

using VALSANO.Web.SmartBudget.PelneNo;
using System.Data.Odbc;
using System.Resources;

namespace VALSANO.Web.SmartBudget.KSPrimary
{
    /// <summary>
    /// Writes the report's data tables and settings as dBase files into pathDbf. It tries the
    /// Visual FoxPro OLE DB provider first and falls back to the ODBC dBase driver when a table
    /// cannot be saved that way; where the provider is not installed, DbfFolder writes them.
    /// </summary>
    public class ExportDBF
    {
        /// <summary>
        /// These are raw '$'-separated strings. nastrText turns texts, checks and options into
        /// "name=value;" entries, and each otVals segment becomes an nOtborLink row.
        /// </summary>
        private string texts, checks, options, otVals;
        /// <summary>
        /// These are the data tables. exportDataDbf renames them in place with a "c_" prefix, so
        /// the caller's DataSet sees the new names afterwards.
        /// </summary>
        private DataSet ds;
        /// <summary>
        /// This is the settings source. It must contain the tables "c_nastr" (columns nastr and
        /// value) and "rekv"; otherwise both settings writers throw.
        /// </summary>
        private DataSet ds1;
        /// <summary>
        /// Each SaveDS1 call replaces this with a fresh connection.
        /// </summary>
        private OdbcConnection oc1 = null;
        /// <summary>
        /// Writes the tables where there is no VFP OLE DB provider (null where there is one).
        /// </summary>
        private DbfFolder m_dbf;
        /// <summary>
        /// createReport sets this to templName with its ".xlt" suffix and everything after it
        /// removed.
        /// </summary>
        public string templName1 = "";
        public string templName = "";
        /// <summary>
        /// When a report is created, this gets a "modules\" prefix if it is not empty. The prefix
        /// is added again on each successful createReport call.
        /// </summary>
        public string lcAddModule = "";

        /// <summary>
        /// Путь к папке с созданными отчетами
        /// </summary>
        public static string pathTempl = VALSANO.Web.SmartBudget.Service.Mapper.RepPath();
        public static string pathXml = Application.ExecutablePath.Substring(0, Application.ExecutablePath.LastIndexOf(Path.DirectorySeparatorChar)) + "\\Reports\\";
        /// <summary>
        /// This is the executable's folder plus "\DBF\". It ends in a separator, so file names are
        /// appended to it directly.
        /// </summary>
        public static string pathDbf = Application.ExecutablePath.Substring(0, Application.ExecutablePath.LastIndexOf(Path.DirectorySeparatorChar)) + "\\DBF\\";
        /// <summary>
        /// This takes the system drive root from the system directory. For example,
        /// "C:\Windows\System32" gives "C:\", and the DSN file name is appended to that.
        /// </summary>
        public static string dsnPath = Environment.SystemDirectory.Substring(0, Environment.SystemDirectory.IndexOf('\\') + 1) + "program files\\common files\\odbc\\data sources\\sss.dsn";


        /// <summary>
        /// Создание файла dsn
        /// </summary>
        private void createDsn()
        {
            // This writes the file DSN that SaveDS1's connection names through FILEDSN. Its keys
            // match the ones in that connection string. CreateText overwrites any existing file.
            ClientLogger.Warn("Файловый DSN настроен на путь:" + pathDbf);
            FileInfo fiDsn = new FileInfo(dsnPath);
            StreamWriter sw = fiDsn.CreateText();

            sw.WriteLine("[ODBC]");
            sw.WriteLine("DRIVER=Driver do Microsoft dBase (*.dbf)");
            sw.WriteLine("UID=admin");
            sw.WriteLine("UserCommitSync=Yes");
            sw.WriteLine("Threads=3");
            sw.WriteLine("Statistics=0");
            sw.WriteLine("SafeTransactions=0");
            sw.WriteLine("PageTimeout=5");
            sw.WriteLine("MaxScanRows=8");
            sw.WriteLine("MaxBufferSize=2048");
            sw.WriteLine("FIL=dBase 5.0");
            sw.WriteLine("DriverId=533");
            sw.WriteLine("Deleted=0");
            // DefaultDir and DBQ both point at pathDbf, so the driver reads and creates tables
            // there.
            sw.WriteLine(string.Format("DefaultDir={0}", pathDbf));
            sw.WriteLine(string.Format("DBQ={0}", pathDbf));
            sw.WriteLine("CollatingSequence=ASCII");
            sw.Close();
        }

        /// <summary>
        /// Создание папки, если она не существует, а так же удаление всех файлов в ней
        /// </summary>
        private void createDir()
        {
            DirectoryInfo di = new DirectoryInfo(pathDbf);
            if (!di.Exists)
            {
                di.Create();
            }
            // These are snapshots taken before anything is deleted. The loops below work on these
            // arrays, not on a live listing.
            FileInfo[] mas = di.GetFiles();
            DirectoryInfo[] masD = di.GetDirectories();
            foreach (FileInfo fi in mas)
            {
                // empty.dbf is the only file kept. Every other file and subfolder is removed.
                if (fi.Name != "empty.dbf")
                {
                    try
                    {
                        fi.Delete();
                    }
                    catch (Exception exc)
                    {
                        // A file that cannot be deleted is only logged. The export then continues
                        // with that file still in the folder.
                        ClientLogger.Warn(String.Format("Невозможно удалить файл {0} по следующей причине: {1}", fi.FullName, exc.Message));
                    }
                }
            }
            foreach (DirectoryInfo dir in masD)
            {
                try
                {
                    dir.Delete(true);
                }
                catch (Exception exc)
                {
                    ClientLogger.Warn(String.Format("Невозможно удалить каталог {0} по следующей причине: {1}", dir.FullName, exc.Message));
                }
            }
        }

        /// <summary>
        /// Note that the parameters come as checks, texts, options, ... while the fields are stored
        /// by name, so callers must pass checks first.
        /// </summary>
        public ExportDBF(string checks1, string texts1, string options1, DataSet _ds, DataSet _ds1, string otVals1)
        {
            texts = texts1;
            checks = checks1;
            options = options1;
            otVals = otVals1;
            this.ds = _ds;
            this.ds1 = _ds1;
        }

        /// <summary>
        /// True where the Visual FoxPro OLE DB provider is registered. Mono has no OLE DB at all: its
        /// OleDb classes throw as soon as one is made, so none may be made there.
        /// </summary>
        private static bool hasVfpOleDb()
        {
            try
            {
                // GetTypeFromProgID returns null for an unregistered ProgID. Any exception other
                // than NotImplementedException propagates to export.
                return Type.GetTypeFromProgID("VFPOLEDB.1") != null;
            }
            catch (NotImplementedException)
            {
                return false;
            }
        }

        /// <summary>
        /// The order matters. createDir must run before anything is written, and m_dbf must be set
        /// before either writer runs, because both writers branch on it.
        /// </summary>
        public void export()
        {
            createDir();
            // The writer is chosen once per export: null means the OLE DB provider is used, and a
            // DbfFolder means every table goes to that folder.
            m_dbf = hasVfpOleDb() ? null : new DbfFolder(pathDbf);
            exportDataDbf(this.ds);
            exportNastrDbf(this.ds1);
        }
        /// <summary>
        /// Создания нового отчета
        /// </summary>
        /// <param name="pathTempl1">Путь к шаблону и вставка его в ячейку</param>
        /// <param name="pathDbf1">Путь к базе и вставка его в ячейку</param>
        public int createReport(string pathTempl1, string pathDbf1)
        {
            // export runs even when the template is not an .xlt file, so the DBF folder is cleared
            // and rewritten before -1 is returned.
            export();
            // если доклад
            if (templName.ToLower().IndexOf(".xlt") > -1)
            {
                // The match ignores case. For example, "Budget.XLT" gives templName1 "Budget".
                templName1 = templName.Substring(0, templName.ToLower().IndexOf(".xlt"));
                generateIni(templName, pathTempl1, pathDbf1);
                if (lcAddModule != "") lcAddModule = "modules\\" + lcAddModule;
                return 0;
            }
            else
                return -1;

        }


        /// <summary>
        /// Заменяет в строке подстроку oldWalue на newVal (регистр не учитывается)
        /// </summary>
        private string replaceCsIS(string source, string oldVal, string newVal)
        {

            // For example, with source "Total %SUM% of %sum%", oldVal "%sum%" and newVal "10",
            // both matches are replaced, giving "Total 10 of 10".
            string tsource = source;
            // The search ignores case, but the text outside each match keeps its case. The loop
            // resumes the search after each inserted value.
            int ind = tsource.ToUpper().IndexOf(oldVal.ToUpper());
            // Text inside an inserted newVal is not searched again. An empty oldVal matches at every
            // position, so the loop never ends.
            while (ind > -1)
            {
                tsource = tsource.Substring(0, ind) + newVal + tsource.Substring(ind + oldVal.Length);
                ind = tsource.ToUpper().IndexOf(oldVal.ToUpper(), ind + newVal.Length);
            }
            return tsource.ToString();
        }
        /// <summary>
        /// Создает ini файл, в котором будет находиться макрос для заполнения ячейки
        /// </summary>
        /// <param name="templ">Шаблон</param>
        /// <param name="pathTempl1">Путь к шаблону</param>
        /// <param name="pathDbf1">Путь к БД</param>
        public void generateIni(string templ, string pathTempl1, string pathDbf1)
        {
            // The INI file is always written into pathDbf, not into pathDbf1. CreateText
            // overwrites an existing v_report.ini.
            FileInfo fi = new FileInfo(pathDbf + "v_report.ini");
            StreamWriter sw = fi.CreateText();
            sw.WriteLine("[Cells]");
            sw.WriteLine(string.Format("A2={0}", pathTempl1));
            // Brackets are trimmed from each end, so "[Budget.xlt]" becomes "Budget.xlt".
            sw.WriteLine(string.Format("B2={0}", templ.TrimStart('[').TrimEnd(']')));
            sw.WriteLine(string.Format("C2={0}", pathDbf1));
            // The query names c_data.dbf. That file exists only when the data DataSet held a table
            // named "data", which exportDataDbf renames to c_data.
            sw.WriteLine(string.Format("D2={0}", "select * from c_data.dbf"));
            sw.Close();
        }
        /// <summary>
        /// Сохраняет настройки для заполнения ячейки макросом
        /// </summary>
        /// <param name="ds1">DataSet, содержащий настройки</param>
        private void exportNastrDbf(DataSet ds1)
        {
            // When there is no provider, the same rows are built in memory and written by
            // DbfFolder instead.
            if (m_dbf != null)
            {
                exportNastrNoDriver(ds1);
                return;
            }
            //Первоначальное создание хранилища cnastr
            string resString = "Collating Sequence=MACHINE;User ID=;DSN=;Password=;Provider=VFPOLEDB.1;Cache Authentication=False;Data Source="
                               + ExportDBF.pathDbf + ";Mask Password=False;Mode=Share Deny None;Extended Properties=;Encrypt Password=False";
            OleDbConnection conn = new OleDbConnection(resString);

            conn.Open();
            conn.Close();
            //Переход на кодировку RUSSIAN для создания записей в хранилище cnastr
            conn.ConnectionString = "Collating Sequence=RUSSIAN;User ID=;DSN=;Password=;Provider=VFPOLEDB.1;Cache Authentication=False;Data Source="
                               + ExportDBF.pathDbf + ";Mask Password=False;Mode=Share Deny None;Extended Properties=;Encrypt Password=False";
            // Every command below runs on this second connection, which uses collation RUSSIAN.
            conn.Open();
            string nastr = nastrText();

            string comm = createNastr;
            OleDbCommand oc = new OleDbCommand(comm, conn);
            // This creates an empty c_nastr with a C(20) name column and a memo value column.
            oc.ExecuteNonQuery();

            string otVals1 = otVals;
            string[] otv = otVals1.Split('$');

            string[] strs = nastr.Split(';');
            foreach (string s in strs)
            {
                if (s != "")
                {
                    // Each entry splits on '='. An entry without '=' throws
                    // IndexOutOfRangeException, and any text after a second '=' is dropped.
                    comm = " insert into c_nastr(nastr,[value]) values(?,?)";
                    oc = new OleDbCommand(comm, conn);
                    oc.Parameters.AddWithValue("nastr", s.Split('=')[0]);
                    oc.Parameters.AddWithValue("value", s.Split('=')[1]);
                    oc.ExecuteNonQuery();
                }
            }

            {
                // i counts every segment, including empty ones, so numbering follows position. For
                // example, otVals "$x5$x7" splits into "", "x5" and "x7", which gives nOtborLink2
                // = "5" and nOtborLink3 = "7". Substring(1) drops each segment's first character.
                int i = 1;
                foreach (string s in otv)
                {
                    if (s != "")
                    {
                        comm = " insert into c_nastr(nastr,[value]) values(?,?)";
                        oc = new OleDbCommand(comm, conn);
                        oc.Parameters.AddWithValue("nastr", "nOtborLink" + i.ToString());
                        oc.Parameters.AddWithValue("value", s.Substring(1));
                        oc.ExecuteNonQuery();
                    }
                    i++;
                }
            }
            // The cFooter row is not inserted as-is. Its value is kept here (the last cFooter
            // wins) and is inserted later as Footer, after placeholder substitution.
            string fot = "";
            foreach (DataRow dr in ds1.Tables["c_nastr"].Rows)
            {
                if (dr["nastr"].ToString() != "cFooter")
                {
                    comm = " insert into c_nastr(nastr,[value]) values(?,?)";
                    oc = new OleDbCommand(comm, conn);
                    oc.Parameters.AddWithValue("nastr", dr["nastr"].ToString());
                    oc.Parameters.AddWithValue("value", dr["value"].ToString());
                    oc.ExecuteNonQuery();
                }
                else
                {
                    fot = dr["value"].ToString();
                }
            }
            // Only the first rekv row is used. The four User_* rows are inserted only when that
            // table has at least one row.
            if (ds1.Tables["rekv"].Rows.Count > 0)
            {
                comm = " insert into c_nastr(nastr,[value]) values('User_Name',?)";
                oc = new OleDbCommand(comm, conn);
                oc.Parameters.AddWithValue("value", ds1.Tables["rekv"].Rows[0]["name"].ToString());
                oc.ExecuteNonQuery();
                comm = " insert into c_nastr(nastr,[value]) values('User_INN',?)";
                oc = new OleDbCommand(comm, conn);
                oc.Parameters.AddWithValue("value", ds1.Tables["rekv"].Rows[0]["inn"].ToString());
                oc.ExecuteNonQuery();
                comm = " insert into c_nastr(nastr,[value]) values('User_COFK',?)";
                oc = new OleDbCommand(comm, conn);
                oc.Parameters.AddWithValue("value", ds1.Tables["rekv"].Rows[0]["code_orfk"].ToString());
                oc.ExecuteNonQuery();
                comm = " insert into c_nastr(nastr,[value]) values('User_CBP',?)";
                oc = new OleDbCommand(comm, conn);
                oc.Parameters.AddWithValue("value", ds1.Tables["rekv"].Rows[0]["code"].ToString());
                oc.ExecuteNonQuery();
            }
            // The table is re-read so that replParam sees every row inserted so far, including the
            // nOtborLink and User_* rows.
            ds1 = new DataSet("ds1");
            OleDbDataAdapter ade = new OleDbDataAdapter("select * from c_nastr", conn);
            ade.Fill(ds1);
            fot = replParam(fot, ds1.Tables[0]);
            comm = " insert into c_nastr(nastr,[value]) values('Footer',?)";
            // CR-LF pairs become spaces and trailing whitespace is removed before the Footer row
            // is inserted.
            fot = fot.Replace("\r\n", " ").TrimEnd();
            {

                // The parameter is unnamed. OleDb binds '?' placeholders by position, so the
                // single parameter fills the single '?'.
                OleDbParameter param = new OleDbParameter();
                param.Value = fot;
                oc = new OleDbCommand(comm, conn);
                oc.Parameters.Add(param);
                oc.ExecuteNonQuery();
                // The connection is closed before the .dbf and .fpt files are opened directly as
                // streams below.
                conn.Close();

                bool konv = true;
                // The table is copied into c_nastr.tmp. The header is copied with byte 29 set to
                // 201; if it was not 201 before, record bytes are converted from code page 866 to
                // 1251.
                if (File.Exists(ExportDBF.pathDbf + @"\c_nastr.dbf"))
                {
                    FileStream fsOld = File.Open(ExportDBF.pathDbf + @"\c_nastr.dbf", FileMode.Open,
                                                    FileAccess.ReadWrite, FileShare.ReadWrite);
                    // CreateNew throws IOException if a c_nastr.tmp is left over, so the previous
                    // tmp must be gone before this runs.
                    FileStream fsNew = File.Open(ExportDBF.pathDbf + @"\c_nastr.tmp", FileMode.CreateNew,
                                                   FileAccess.ReadWrite, FileShare.ReadWrite);
                    Byte[] bytes = new Byte[32];
                    fsOld.Read(bytes, 0, 31);
                    // These are the header length and the record length, read from header bytes
                    // 8–11. They size the two copy steps below.
                    int headLength = Convert.ToInt32(bytes[8] + 255 * bytes[9]) - 32;
                    int bytesCount = Convert.ToInt32(bytes[10] + 255 * bytes[11]);
                    if (bytes[29] != 201)
                    {
                        konv = false;
                        bytes[29] = 201;
                    }
                    fsNew.Write(bytes, 0, 31);

                    bytes = new Byte[headLength + 1];
                    fsOld.Read(bytes, 0, headLength);
                    fsNew.Write(bytes, 0, headLength);


                    bytes = new Byte[bytesCount + 1];
                    int i;
                    // The records are copied one record-length chunk at a time. Only the i bytes
                    // actually read are written.
                    while ((i = fsOld.Read(bytes, 0, bytesCount)) > 0)
                    {
                        if (!konv)
                            bytes = System.Text.Encoding.GetEncoding(1251).GetBytes(System.Text.Encoding.GetEncoding(866).GetChars(bytes, 0, bytesCount), 0, bytesCount);
                        fsNew.Write(bytes, 0, i);
                    }
                    fsNew.Close();
                    fsOld.Close();
                    File.Delete(ExportDBF.pathDbf + @"\c_nastr.dbf");
                    File.Move(ExportDBF.pathDbf + @"\c_nastr.tmp", ExportDBF.pathDbf + @"\c_nastr.dbf");
                    // File.Delete does not throw for a missing file, so this passes after the move
                    // has already consumed the tmp file.
                    File.Delete(ExportDBF.pathDbf + @"\c_nastr.tmp");
                }
                // The memo file is copied byte by byte. After each 13, the next byte is read too,
                // and a second 13 is written as 10. For example, 13,13 becomes 13,10, while 13,65
                // stays 13,65.
                if (File.Exists(ExportDBF.pathDbf + @"\c_nastr.fpt"))
                {
                    FileStream fsOld = File.Open(ExportDBF.pathDbf + @"\c_nastr.fpt", FileMode.Open,
                                                    FileAccess.ReadWrite, FileShare.ReadWrite);
                    FileStream fsNew = File.Open(ExportDBF.pathDbf + @"\c_nastr.tmp", FileMode.CreateNew, FileAccess.ReadWrite, FileShare.ReadWrite);
                    int i = 0;
                    while (i < fsOld.Length)
                    {
                        int rb = fsOld.ReadByte();
                        fsNew.WriteByte((Byte)rb);
                        i++;
                        if (rb == 13)
                        {
                            rb = fsOld.ReadByte();
                            if (rb == 13)
                                fsNew.WriteByte(10);
                            else
                                fsNew.WriteByte((Byte)rb);
                        }
                    }

                    fsNew.Close();
                    fsOld.Close();
                    File.Delete(ExportDBF.pathDbf + @"\c_nastr.fpt");
                    File.Move(ExportDBF.pathDbf + @"\c_nastr.tmp", ExportDBF.pathDbf + @"\c_nastr.fpt");
                    File.Delete(ExportDBF.pathDbf + @"\c_nastr.tmp");
                }
            }
        }

        /// <summary>
        /// Both settings writers use this statement: the provider path executes it, and the
        /// DbfFolder path passes it along with the rows.
        /// </summary>
        private const string createNastr = "create table c_nastr([nastr] C(20), [value] M)";

        /// <summary>
        /// The texts, checks and options strings as "name=value;" entries.
        /// </summary>
        private string nastrText()
        {
            // This turns "name*value$" into "name=value;", and checks also map false/true to 0/1.
            // For example, texts "cTitle*Plan$" plus checks "lShow*true$" plus options "nMode_2$"
            // gives "cTitle=Plan;lShow=1;nMode=2;". In options every '_' becomes '=', so
            // "n_Mode_2" splits into name "n" and value "Mode".
            return texts.Replace('*', '=').Replace('$', ';') +
                   checks.Replace('*', '=').Replace('$', ';').Replace("false", "0").Replace("true", "1") +
                   options.Replace('_', '=').Replace('$', ';');
        }

        /// <summary>
        /// The settings table c_nastr with the rows exportNastrDbf inserts, written by DbfFolder.
        /// </summary>
        private void exportNastrNoDriver(DataSet ds1)
        {
            // Rows are added in the same order as the provider path: entries, nOtborLink rows,
            // c_nastr rows, User_* rows, and finally Footer.
            DataTable t = new DataTable("c_nastr");
            t.Columns.Add("nastr");
            t.Columns.Add("value");
            foreach (string s in nastrText().Split(';'))
                if (s != "")
                    t.Rows.Add(s.Split('=')[0], s.Split('=')[1]);
            int i = 1;
            foreach (string s in otVals.Split('$'))
            {
                if (s != "")
                    t.Rows.Add("nOtborLink" + i.ToString(), s.Substring(1));
                i++;
            }
            string fot = "";
            foreach (DataRow dr in ds1.Tables["c_nastr"].Rows)
                if (dr["nastr"].ToString() != "cFooter")
                    t.Rows.Add(dr["nastr"].ToString(), dr["value"].ToString());
                else
                    fot = dr["value"].ToString();
            if (ds1.Tables["rekv"].Rows.Count > 0)
            {
                DataRow rekv = ds1.Tables["rekv"].Rows[0];
                t.Rows.Add("User_Name", rekv["name"].ToString());
                t.Rows.Add("User_INN", rekv["inn"].ToString());
                t.Rows.Add("User_COFK", rekv["code_orfk"].ToString());
                t.Rows.Add("User_CBP", rekv["code"].ToString());
            }
            // The substitution runs over t itself, which already holds every row added above. This
            // matches the re-read table used on the provider path.
            t.Rows.Add("Footer", replParam(fot, t).Replace("\r\n", " ").TrimEnd());
            m_dbf.Write(createNastr, t);
        }

        /// <summary>
        /// This replaces each row's trimmed name with its trimmed value, in row order. Text
        /// inserted by one row can still be matched by a later row's name. For example, with rows
        /// (A, "B") and (B, "9"), the text "A" ends as "9". The trims are needed because values
        /// read back from the C(20) column are padded with spaces. A name that is empty after
        /// trimming sends replaceCsIS into its endless loop.
        /// </summary>
        private string replParam(string str, DataTable dt)
        {
            string result = str;

            foreach (DataRow dr in dt.Rows)
            {
                result = replaceCsIS(result, dr["nastr"].ToString().Trim(), dr["value"].ToString().Trim());
            }
            return result;
        }

        /// <summary>
        /// Сохраняет данные для заполнения отчетов
        /// </summary>
        /// <param name="ds">Таблицы данных</param>
        private void exportDataDbf(DataSet ds)
        {
            // Each array is indexed by table position k. One slot per table is filled.
            string[] oledbSelectCommands = new string[ds.Tables.Count + 1];
            string[] createCommands = new string[ds.Tables.Count + 1];
            string[] names = new string[ds.Tables.Count + 1];
            //Первоначальное создание хранилища datafile

            OleDbConnection conn = m_dbf != null ? null : new OleDbConnection("Collating Sequence=MACHINE;User ID=;DSN=;Password=;Provider=VFPOLEDB.1;Cache Authentication=False;Data Source="
                    + ExportDBF.pathDbf + ";Mask Password=False;Mode=Share Deny None;Extended Properties=;Encrypt Password=False");

            if (conn != null)
            {
                conn.Open();
                conn.Close();
                //Переход на кодировку RUSSIAN для создания записей в хранилище datafile
                conn.ConnectionString = "Collating Sequence=RUSSIAN;User ID=;DSN=;Password=;Provider=VFPOLEDB.1;Cache Authentication=False;Data Source="
                                   + ExportDBF.pathDbf + ";Mask Password=False;Mode=Share Deny None;Extended Properties=;Encrypt Password=False";
            }


            string createF = "";
            DataSet dsForeign = new DataSet("DSF");
            StringBuilder sb = new StringBuilder(500);

            int k = 0;
            foreach (DataTable dt in ds.Tables)
            {
                // The rename changes the caller's table. For example, "data" becomes "c_data", and
                // a second export on the same DataSet would give "c_c_data".
                dt.TableName = "c_" + dt.TableName;
                createF = "";
                sb = new StringBuilder(500);
                names[k] = dt.TableName;
                foreach (DataColumn dc in dt.Columns)
                {
                    string columnName = dc.ColumnName;
                    string type = dc.DataType.ToString();
                    string resDbfType = "";
                    // This maps column types to dBase types. Int16/32/64 map to Int, Decimal to Y,
                    // Boolean to Logical and DateTime to DateTime. A type not listed leaves an
                    // empty type, which gives "[col]  null".
                    switch (type)
                    {
                        case "System.Int64":
                        case "System.Int32":
                        case "System.Int16":
                            resDbfType = "Int";
                            break;
                        case "System.String":
                            // вычисляем, максимальная длина для поля
                            int maxL = 1;
                            foreach (DataRow dr in dt.Rows)
                            {
                                if (dr[dc.ColumnName].ToString().Length > maxL)
                                    maxL = dr[dc.ColumnName].ToString().Length;
                            }
                            if (maxL < 255)
                                resDbfType = string.Format("Char({0})", maxL);
                            else
                                resDbfType = "Memo";
                            break;
                        case "System.Decimal":
                            resDbfType = "Y";
                            break;
                        case "System.Boolean":
                            resDbfType = "Logical";
                            break;
                        case "System.DateTime":
                            resDbfType = "DateTime";
                            break;
                    }

                    // For example, columns id (Int32) and name (String, longest 5) give "[id] Int
                    // null,[name] Char(5) null,". The trailing comma is cut below.
                    createF = createF + "[" + columnName + "] " + resDbfType + " null,";
                    sb.AppendFormat("[{0}],", columnName);
                }
                // A table with no columns leaves createF empty, so Substring(0, -1) throws
                // ArgumentOutOfRangeException here.
                createF = createF.Substring(0, createF.Length - 1);
                string strForeign = sb.ToString();
                strForeign = strForeign.Substring(0, strForeign.Length - 1);

                // For example, this gives "select [id],[name] from c_t". SaveDS receives it with
                // the brackets removed.
                string commI = String.Format("select {1} from {0}", dt.TableName, strForeign);
                oledbSelectCommands[k] = commI;
                createCommands[k] = String.Format("create table {1}({0})", createF, dt.TableName);
                k++;
            }

            // The copy is taken after the renaming, so dsForeign's table names and positions match
            // names[] and createCommands[].
            dsForeign = ds.Copy();
            #region return
            for (int i = 0; i < ds.Tables.Count; i++)
            {
                if (m_dbf != null)
                {
                    m_dbf.Write(createCommands[i], dsForeign.Tables[i]);
                    continue;
                }
                //Сохранение сразу таблиц
                try
                {
                    ClientLogger.Warn("Запуск ОleDb");
                    // SaveDS handles its own OleDb failures by calling SaveDS1. This catch runs
                    // only when SaveDS itself throws.
                    SaveDS(ds, names[i], oledbSelectCommands[i].Replace("[", "").Replace("]", ""), createCommands[i], ExportDBF.pathDbf, i);
                }

                catch (Exception ex)
                {
                    ClientLogger.Warn("Запуск ОДБЦ:" + ex.Message);
                    // The ODBC driver gets Currency in place of the provider's Y type. For
                    // example, "[sum] Y null" becomes "[sum] Currency null".
                    SaveDS1(dsForeign, i, createCommands[i].Replace(" Y null", " Currency null"));
                }
            }
            if (conn != null && conn.State == ConnectionState.Open)
                conn.Close();
            #endregion
        }

        private void SaveDS1(DataSet DSF, int t, string foxCreateTables)
        {
            // This connection names the file DSN at dsnPath. createDsn writes that file before the
            // connection is first opened, below.
            string connString = string.Format("CollatingSequence=ASCII;PageTimeout=5;UserCommitSync=Yes;MaxScanRows=8;DefaultDir={0};FILEDSN={1};DriverId=533;DBQ={0};Deleted=0;Statistics=0;FIL=dBase 5.0;UID=admin;", pathDbf, dsnPath)
                        + "Driver={Driver do Microsoft dBase (*.dbf)};MaxBufferSize=2048;Threads=3;SafeTransactions=0";


            oc1 = new OdbcConnection(connString);
            ClientLogger.Warn("Создаем файловый DSN");
            //Создаем файловый DSN
            createDsn();
            OdbcCommand oleCm = new OdbcCommand(foxCreateTables, oc1);
            if (oc1.State != ConnectionState.Open)
                oc1.Open();

            // The table is created first, on its own open/close, before any rows are inserted.
            oleCm.ExecuteNonQuery();
            if (oc1.State != ConnectionState.Closed)
                oc1.Close();

            string comm;
            foreach (DataRow dr in DSF.Tables[t].Rows)
            {

                // The connection is opened and closed around every row's insert.
                if (oc1.State != ConnectionState.Open)
                    oc1.Open();
                oleCm = new OdbcCommand();
                string paragraphs = "";
                string param_values = "";
                foreach (DataColumn dc in DSF.Tables[t].Columns)
                {
                    paragraphs = paragraphs + "[" + dc.ColumnName + "],";
                    //Преобразование даты
                    if (dr[dc.ColumnName] != System.DBNull.Value)
                    {
                        // Only strings are passed as '?' parameters, added in column order so they
                        // line up with the placeholders. All other values are written into the SQL
                        // text.
                        if (dc.DataType.ToString() == "System.String")
                        {
                            param_values = param_values + "?,";
                            oleCm.Parameters.AddWithValue("?", dr[dc.ColumnName].ToString());
                        }
                        else
                            if (dc.DataType.ToString() == "System.DateTime")
                        {
                            // Only the text before the first space is parsed back with the current
                            // culture, so the time part is dropped. The value is inlined as an OLE
                            // Automation date number.
                            param_values = param_values + System.DateTime.Parse(dr[dc.ColumnName].ToString().Split(' ')[0]).ToOADate() + ",";
                        }
                        else
                            param_values = param_values + dr[dc.ColumnName].ToString().Replace(',', '.') + ",";
                    }
                    else
                    {
                        param_values = param_values + "null" + ",";
                    }

                }
                paragraphs = paragraphs.Substring(0, paragraphs.Length - 1);
                param_values = param_values.Substring(0, param_values.Length - 1);

                // For example, this gives "Insert into c_t([id],[name]) values(1,?)", with the
                // name bound through the parameter.
                comm = String.Format("Insert into {0}({1}) values({2})", DSF.Tables[t].TableName, paragraphs, param_values);

                oleCm.CommandText = comm;
                oleCm.Connection = oc1;
                oleCm.ExecuteNonQuery();
                if (oc1.State != ConnectionState.Closed)
                    oc1.Close();
            }

            #region Мутный кусок кода(фигня какая-то)
            bool konv = true;
            string tableName = (pathDbf + "//" + ds.Tables[t].TableName + ".dbf");
            // This runs the same header and code-page rewrite as for c_nastr.dbf, copying into a
            // file with "tmp" appended to the .dbf name.
            if (File.Exists(tableName))
            {
                FileStream fsOld = File.Open(tableName, FileMode.Open,
                                                FileAccess.ReadWrite, FileShare.ReadWrite);
                FileStream fsNew = File.Open(tableName + "tmp", FileMode.CreateNew,
                                               FileAccess.ReadWrite, FileShare.ReadWrite);
                Byte[] bytes = new Byte[32];
                fsOld.Read(bytes, 0, 31);
                int headLength = Convert.ToInt32(bytes[8] + 255 * bytes[9]) - 32;
                int bytesCount = Convert.ToInt32(bytes[10] + 255 * bytes[11]);
                if (bytes[29] != 201)
                {
                    konv = false;
                    bytes[29] = 201;
                }
                fsNew.Write(bytes, 0, 31);

                bytes = new Byte[headLength + 1];
                fsOld.Read(bytes, 0, headLength);
                fsNew.Write(bytes, 0, headLength);


                bytes = new Byte[bytesCount + 1];
                int i;
                while ((i = fsOld.Read(bytes, 0, bytesCount)) > 0)
                {
                    if (!konv)
                        bytes = System.Text.Encoding.GetEncoding(1251).GetBytes(System.Text.Encoding.GetEncoding(866).GetChars(bytes, 0, bytesCount), 0, bytesCount);
                    fsNew.Write(bytes, 0, i);
                }
                fsNew.Close();
                fsOld.Close();
            }
            tableName = (pathDbf + "//" + ds.Tables[t].TableName + ".dbf");
            // The finished copy replaces the table written by the driver.
            File.Delete(tableName);
            File.Move(tableName + "tmp", tableName);
            File.Delete(tableName + "tmp");
            #endregion
        }

        /// <summary>
        /// Creates the table through the provider, then inserts every row with an adapter update.
        /// If that goes wrong, it retries row by row; if that also fails, it falls back to SaveDS1.
        /// Failures outside the inner handlers are rethrown to exportDataDbf.
        /// </summary>
        private void SaveDS(DataSet ds, string tablename, string selCom, string crCom, string path, int t)
        {

            try
            {
                string conQuery = string.Format("Collating Sequence=MACHINE;User ID=;DSN=;Password=;Provider=VFPOLEDB.1;Cache Authentication=False;Data Source={0};Mask Password=False;Mode=Share Deny None;Extended Properties=;Encrypt Password=False", path);
                string conQuery2 = string.Format("Collating Sequence=RUSSIAN;User ID=;DSN=;Password=;Provider=VFPOLEDB.1;Cache Authentication=False;Data Source={0};Mask Password=False;Mode=Share Deny None;Extended Properties=;Encrypt Password=False", path);



                OleDbConnection conn = new OleDbConnection(conQuery);
                // As in the other writers, the connection is opened once with MACHINE collation,
                // and all commands then run with RUSSIAN collation.
                conn.Open();
                conn.Close();
                conn.ConnectionString = conQuery2;
                OleDbCommand createcomm = new OleDbCommand(crCom, conn);
                conn.Open();
                createcomm.ExecuteNonQuery();
                conn.Close();
                OleDbCommand selectComm = new OleDbCommand(selCom, conn);
                OleDbDataAdapter insertAdapter = new OleDbDataAdapter(selectComm);
                // The builder derives an INSERT command from selCom. For this to work, selCom must
                // list only plain column names, which is why the brackets were removed.
                OleDbCommandBuilder insertBuilder = new OleDbCommandBuilder(insertAdapter);

                try
                {
                    // Update inserts only rows whose RowState is Added. Rows in any other state
                    // are skipped, and the count check below detects that.
                    insertAdapter.Update(ds, tablename);


                    DataSet aaa = new DataSet();
                    OleDbDataAdapter adapt = new OleDbDataAdapter("select * from " + tablename, conn);
                    adapt.Fill(aaa);
                    // For example, if 10 rows are expected and 0 are read back, the file is
                    // deleted and rebuilt row by row.
                    if (aaa.Tables[0].Rows.Count != ds.Tables[tablename].Rows.Count)
                    {
                        ClientLogger.Warn(String.Format("Ошибка при выгрузке файла. В выгруженном файле строк: {0}, должно быть: {1}",
                            aaa.Tables[0].Rows.Count, ds.Tables[tablename].Rows.Count));

                        ClientLogger.Warn("Попытка построчного сохранения через OleDb.");
                        FileInfo df = new FileInfo(ExportDBF.pathDbf + tablename + ".dbf");
                        if (df.Exists)
                            df.Delete();
                        try
                        {
                            conn.Open();
                            // The create command is reused, so the table is re-created in the same
                            // shape after the mismatched file has been deleted.
                            createcomm.ExecuteNonQuery();
                            conn.Close();
                            foreach (DataRow dr in ds.Tables[tablename].Rows)
                            {
                                // The same command object carries each row's insert, so the
                                // previous row's string parameters are cleared first.
                                createcomm.Parameters.Clear();
                                string paragraphs = "";
                                string param_values = "";
                                foreach (DataColumn dc in ds.Tables[tablename].Columns)
                                {
                                    paragraphs = paragraphs + "[" + dc.ColumnName + "],";
                                    //Преобразование даты

                                    if (dr[dc.ColumnName] != System.DBNull.Value)
                                    {
                                        if (dc.DataType.ToString() == "System.String")
                                        {
                                            param_values = param_values + "?,";
                                            createcomm.Parameters.AddWithValue("?", dr[dc.ColumnName].ToString());
                                        }
                                        else
                                            if (dc.DataType.ToString() == "System.DateTime")
                                        {

                                            param_values = param_values + System.DateTime.Parse(dr[dc.ColumnName].ToString().Split(' ')[0]).ToOADate() + ",";
                                        }
                                        else
                                            param_values = param_values + dr[dc.ColumnName].ToString().Replace(',', '.') + ",";
                                    }
                                    else
                                    {
                                        param_values = param_values + "null" + ",";
                                    }
                                }
                                paragraphs = paragraphs.TrimEnd(',').TrimEnd(',');
                                param_values = param_values.TrimEnd(',').TrimEnd(',');
                                // Here the table is named with its ".dbf" extension, for example
                                // "insert into c_t.dbf([id]) values(1)".
                                string comm = string.Format("insert into {0}({1}) values({2})", tablename + ".dbf", paragraphs, param_values);
                                createcomm.CommandText = comm;
                                conn.Open();
                                createcomm.ExecuteNonQuery();
                                conn.Close();
                            }
                        }
                        catch (Exception ex)
                        {
                            ClientLogger.Warn(string.Format("Ошибка при выгрузке файла по строкам.{0}", ex.Message));
                            FileInfo df1 = new FileInfo(ExportDBF.pathDbf + tablename + ".dbf");
                            if (df1.Exists)
                                df1.Delete();
                            // If the row-by-row attempt fails, the partial file is removed and the
                            // table is written through ODBC with the Currency type instead.
                            SaveDS1(ds, t, crCom.Replace(" Y null", " Currency null"));
                        }
                    }
                }
                catch (System.Data.OleDb.OleDbException ex)
                {
                    ClientLogger.Error(ex);
                    FileInfo df = new FileInfo(ExportDBF.pathDbf + tablename + ".dbf");
                    if (df.Exists)
                        df.Delete();
                    SaveDS1(ds, t, crCom.Replace(" Y null", " Currency null"));
                }
                catch (Exception ex)
                {
                    ClientLogger.Error(ex);
                    FileInfo df = new FileInfo(ExportDBF.pathDbf + tablename + ".dbf");
                    if (df.Exists)
                        df.Delete();
                    SaveDS1(ds, t, crCom.Replace(" Y null", " Currency null"));
                }


            }
            catch (Exception e)
            {
                throw e;
            }

            #region Мутный кусок кода(фигня какая-то)
            // This rewrite only forces header byte 29 to 201. Unlike SaveDS1 and the c_nastr
            // rewrite, it copies record bytes unchanged, with no code-page conversion.
            string tableName = (pathDbf + tablename + ".dbf");
            if (File.Exists(tableName))
            {
                FileStream fsOld = File.Open(tableName, FileMode.Open,
                                                FileAccess.ReadWrite, FileShare.ReadWrite);
                FileStream fsNew = File.Open(tableName + "tmp", FileMode.CreateNew,
                                               FileAccess.ReadWrite, FileShare.ReadWrite);
                Byte[] bytes = new Byte[32];
                fsOld.Read(bytes, 0, 31);
                int headLength = Convert.ToInt32(bytes[8] + 255 * bytes[9]) - 32;
                int bytesCount = Convert.ToInt32(bytes[10] + 255 * bytes[11]);
                if (bytes[29] != 201)
                {
                    bytes[29] = 201;
                }
                fsNew.Write(bytes, 0, 31);

                bytes = new Byte[headLength + 1];
                fsOld.Read(bytes, 0, headLength);
                fsNew.Write(bytes, 0, headLength);


                bytes = new Byte[bytesCount + 1];
                int i;
                while ((i = fsOld.Read(bytes, 0, bytesCount)) > 0)
                {
                    fsNew.Write(bytes, 0, i);
                }
                fsNew.Close();
                fsOld.Close();
            }
            // The copy replaces the original. The final Delete finds no tmp file left after the
            // move.
            File.Delete(tableName);
            File.Move(tableName + "tmp", tableName);
            File.Delete(tableName + "tmp");
            #endregion
        }
    }

}
