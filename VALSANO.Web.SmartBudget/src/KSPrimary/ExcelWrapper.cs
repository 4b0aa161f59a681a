/*
 * Opens a report-generator workbook in Excel through COM interop, writes the cell values listed in
 * a parameter file into its first worksheet and runs the workbook's MakeReport macro. OpenFile
 * attaches to a running Excel instance or starts one, then opens the workbook. The constructor
 * does all of the work at construction time and operates on the active workbook. Failures are
 * logged, with message boxes shown for several of them.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using Excel = Microsoft.Office.Interop.Excel;



namespace VALSANO.Web.SmartBudget.KSPrimary
{
	/// <summary>
	/// Summary description for ExcelWrapper.
	/// </summary>
	public class ExcelWrapper
	{
        


		/// <summary>
		/// Holds the range most recently written from the parameter file.
		/// </summary>
		Excel.Range objRngOld;
        
        object objMissing;

		private Excel.Workbook ew;
		
		private Excel.Sheets objSheets;
		private Excel.Worksheet objWS;
                
		/// <summary>
		/// repmaker is the workbook path and ini the parameter file path. OpenFile throws for a
		/// blank or missing workbook path, and the catch below only logs that, so no message box
		/// appears in that case.
		/// </summary>
		public ExcelWrapper( string repmaker, string ini)
		{
            try
            {
                Excel.Application oApp = OpenFile(repmaker);

               objMissing = System.Reflection.Missing.Value;

            
                if (oApp == null)
                {
                    System.Windows.Forms.MessageBox.Show("Файл-генератор отчетов не найден. Он должен находиться по следующему пути:" + repmaker);
                    VALSANO.Web.SmartBudget.PelneNo.ClientLogger.Error("Файл-генератор отчетов не найден. Он должен находиться по следующему пути:" + repmaker);
                    return;
                }
                ew = oApp.ActiveWorkbook;
                objSheets = ew.Worksheets;
                // Excel collections are 1-based, so index 1 is the first worksheet of the active
                // workbook, taken to be the one just opened.
                objWS = (Excel.Worksheet)objSheets.get_Item(1);



                if (File.Exists(ini))
                {
                    StreamReader sr = File.OpenText(ini);

                    string s;

                    // Every line not containing "[Cells]" is read as address=value, so "B3=100"
                    // writes the text 100 into B3. Only split parts [0] and [1] are used, so
                    // "A1=x=y" writes "x". A line without '=' throws, which leaves the loop
                    // through the outer catch and skips the macro.
                    while ((s = sr.ReadLine()) != null)
                    {
                        if (s.IndexOf("[Cells]") == -1)
                        {
                            objRngOld = (Excel.Range)objWS.Range[s.Split('=')[0],objMissing];
                            objRngOld.Value2 = s.Split('=')[1];

                        }

                    }
                    sr.Close();
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Не найден файл параметров отчета. Проверьте права на запись его по следующему пути:" + ini);
                    VALSANO.Web.SmartBudget.PelneNo.ClientLogger.Error("Не найден файл параметров отчета. Путь:" + ini);
                }

                oApp.Visible = true;

                // Runs the macro only after the cells are filled and Excel is visible; unused
                // macro arguments are passed as Type.Missing.
                oApp.Run("MakeReport", Type.Missing , Type.Missing, Type.Missing, Type.Missing, Type.Missing,Type.Missing, Type.Missing, Type.Missing,Type.Missing, Type.Missing, Type.Missing,Type.Missing,Type.Missing,
                    Type.Missing, Type.Missing,Type.Missing, Type.Missing, Type.Missing, 
                    Type.Missing,Type.Missing,Type.Missing,Type.Missing,Type.Missing,Type.Missing, 
                    Type.Missing,Type.Missing,Type.Missing,Type.Missing,Type.Missing);
            }
            catch (Exception e)
            {
                VALSANO.Web.SmartBudget.PelneNo.ClientLogger.Error("Ошибка во время генерации отчетов в Excel", e);
            }

		}

        /// <summary>
        /// Returns the Excel application holding the opened workbook. It returns null when
        /// attaching to or starting Excel, or opening the file, fails; that case is logged and
        /// shown to the user. The checks on the argument and on the file's existence throw before
        /// any Excel work.
        /// </summary>
        public static Excel.Application OpenFile(string fileName)
        {
            if (String.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName", "Не задано имя файла, открываемого в Excel");
            }
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("Файл, который необходимо открыть в Excel не найден", fileName);
            }
        
            VALSANO.Web.SmartBudget.PelneNo.ClientLogger.Debug
                (String.Format("Открываем файл {0} в Excel", fileName));


            try
            {
                
                Excel.Application oApp;
                
                try
                {
                  // GetActiveObject attaches to an Excel instance that is already running; when
                  // none is running it throws, and the catch starts a new instance instead.
                  object objApp_Obj = Marshal.GetActiveObject("Excel.Application");
                  
                  if (null == objApp_Obj)
                        oApp = new Excel.ApplicationClass();
                  else
                    oApp = (Excel.Application)objApp_Obj;
                }
                catch
                {
                    oApp = new Excel.ApplicationClass();
                }

                oApp.Visible = true;
                oApp.Workbooks.Open(
                    fileName,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing);
                                                
                return oApp;
                
            }
            catch (Exception e)
            {
                VALSANO.Web.SmartBudget.PelneNo.ClientLogger.Error("Ошибка при попытке открыть файл в Excel", e);
                MessageBox.Show("Не удалось открыть файл в Excel", "Внимание",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return null;
            }
        }
	}
}
