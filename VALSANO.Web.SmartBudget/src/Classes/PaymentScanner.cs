using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Expando;
using System.IO;
using System;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.Classes
{
	
	/// <summary>
	/// Обертка над библиотекой считывателя платежек (BPKnlApi.dll).
	///</summary>
	public class PaymentScanner
	{
		/// <summary>
		/// Признак инициализации делегатов
		/// </summary>
		private static bool m_delegatesInitialized = false;  
		#region Делегаты 
		/// <summary>
		/// The delegate signatures and StdCall convention must match the exports of the reader
		/// library exactly. A mismatch corrupts the stack instead of throwing.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate long ApiInitDelegate([MarshalAs(UnmanagedType.LPStr)] string path);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)] 
		private delegate void HardwareBeepDelegate(int count); 

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate int GetVersionDelegate(
			int bufSize,
			[MarshalAs(UnmanagedType.LPStr)] StringBuilder buffer,
			ref int realCount); 

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate string GetErrorStrSDelegate(int errCode);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate int GetApiDataDelegate(
			int bufSize, 
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder buffer, 
			ref int realCount);
		
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate int GetXMLDataDelegate(
			int bufSize, 
			[MarshalAs(UnmanagedType.LPStr)] StringBuilder buffer,
			ref int realCount);


		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate void ApiDoneDelegate();			
		#endregion Делегаты


		#region Объявления импортируемых функций
		/// <summary>
		/// Загружает динамически подключаемую библиотеку - DLL.
		/// </summary>
		/// <param name="lpLibFileName">
		/// полное имя или часть имени загружаемой DLL
		/// </param>
		/// <returns>
		/// хендл библиотеки в случае успешного выполнения функции
		/// </returns>
		[DllImport("kernel32")] 
		static extern IntPtr LoadLibrary(string lpLibFileName); 
		
		/// <summary>
		/// Получает адрес функции в загруженной библиотеке
		/// </summary>
		/// <remarks>
		/// Существует возможность проверить наличие библиотеки-ключа:
		/// GetProcAddress( LoadLibrary("BPKnlApi.dll"), "ApiInit")
		/// </remarks>
		[DllImport("kernel32", CharSet=CharSet.Ansi)] 
		static extern IntPtr GetProcAddress(IntPtr hModule, string lpProcName); 
		#endregion Объявления импортируемых функций


		#region Переменные 
		private static ApiInitDelegate ApiInit; 
		private static HardwareBeepDelegate HardwareBeep; 
		private static GetVersionDelegate GetVersion; 
		private static GetErrorStrSDelegate GetErrorStrS; 
		private static GetApiDataDelegate GetApiData; 
		private static GetXMLDataDelegate GetXMLData; 
		
		private static ApiDoneDelegate ApiDone; 
		#endregion Переменные

		/// <summary>
		/// Предотвращает создание объекта без параметров
		/// </summary>
		private PaymentScanner()
		{
		}

		/// <summary>
		/// Инициализирует делегаты, соответствующими импортируемыми функциями 
		/// (ApiInit, GetVersion и т.д.) 
		///	</summary>
		/// <param name="hLib">Хендл библиотеки KNLAPI</param>
		private static void InitDelegates(IntPtr hLib)
		{
			ApiInit = GetDelegate<ApiInitDelegate>(hLib, "ApiInit"); 
			GetVersion = GetDelegate<GetVersionDelegate>(hLib, "GetVersion");
			GetErrorStrS = GetDelegate<GetErrorStrSDelegate>(hLib, "GetErrorStrS");
			HardwareBeep = GetDelegate<HardwareBeepDelegate>(hLib, "HardwareBeep");
			GetApiData = GetDelegate<GetApiDataDelegate>(hLib, "GetApiData");
			GetXMLData = GetDelegate<GetXMLDataDelegate>(hLib, "GetXMLData"); 
			ApiDone = GetDelegate<ApiDoneDelegate>(hLib, "ApiDone");
		}

		/// <summary>
		/// Загружает динамически подключаемую библиотеку. Инициализирует делегаты с адресами
		/// функций в библиотеке
		/// </summary>
		/// <returns>Код ошибки. В случае отсутствия ошибки 0</returns>
		public static long LoadLibrary()
		{
			
			if (!m_delegatesInitialized)
			{
				string dllName = VALSANO.Web.SmartBudget.PelneNo.SmartClientSettings.ReaderDllPath;
				if (Misc.IsStringEmpty(dllName))
				{
					dllName = "BPKnlApi.dll";
				}
				IntPtr hLib = LoadLibrary(dllName); 
				if (hLib == IntPtr.Zero)
				{
					throw new FileNotFoundException("No library", dllName);
				}
				InitDelegates(hLib);
				// The directory of the DLL path is passed to ApiInit. With the bare default name
				// this is an empty string.
				long errCode = ApiInit(Path.GetDirectoryName(dllName));  
				if (errCode == 0)
				{
					// One beep signals success and three signal failure.
					HardwareBeep(1); 
				}
				else
				{
					
					VALSANO.Web.SmartBudget.PelneNo.ClientLogger.Error(String.Format(
						"Ошибка инициализации считывателя платежек. {0}", 
						GetErrorStrS((int)errCode)));
					HardwareBeep(3);
				}
			
				m_delegatesInitialized = errCode == 0;
				return errCode; 
			}
			return 0;
		}
		
		/// <summary>
		/// Возвращает значение делегата с заданным именем.
		/// </summary>
		/// <param name="hLib">Хендл библиотеки KNLAPI</param>
		/// <param name="functionName">Имя функции, которая будет приписана делегату</param>
		/// <returns>Значение делегата</returns>
		private static T GetDelegate<T>(IntPtr hLib, string functionName)
		{
			IntPtr fpAddress = GetProcAddress(hLib, functionName);
			object obj = Marshal.GetDelegateForFunctionPointer(
				fpAddress, typeof(T));
			return (T) obj;
		}

		/// <summary>
		/// Возвращает сообщение об ошибке, соответствующее коду ошибки 
		/// </summary>
		/// <param name="errCode">Код ошибки</param>
		/// <returns>Ошибка</returns>
		public static string GetErrorMessage(int errCode)
		{
			// Negative codes are answered locally without calling the library, so they also work
			// before the library is loaded.
			if (errCode < 0)
			{
				switch (errCode)
				{
					case -2:
						return "Файл библиотеки не найден";
					default:
						return "Ошибка инициализации библиотеки";
				}
			}

			if (GetErrorStrS == null)
				return "";
			else
				return GetErrorStrS(errCode);
		}

		/// <summary>
		/// Возвращает код ошибки и версию библиотеки KnlApiSharp
		/// </summary>
		/// <param name="version">Версия библиотеки</param>
		/// <returns>Код ошибки</returns>
		public static int GetLibVersion(out string version)
		{
			version = "";
			if (GetVersion == null)
				return -1;

			int bufferSize = 512;
			StringBuilder sb = new StringBuilder(bufferSize);
			int div;
			// The library returns 9 when the buffer is too small; the loop repeats until it gets a
			// different code. The size passed on each retry is twice the length reported back
			// through realCount.
			do
			{
				div = GetVersion(bufferSize, sb, ref bufferSize);
				// The buffer is reallocated with the new size before the next call.
				if (div == 9)
				{
					bufferSize *= 2;
					sb = new StringBuilder(bufferSize);
				}
			} while (div == 9);
			if (div == 0)
				version = sb.ToString(0, bufferSize);
			return div;
		}
		
		/// <summary>
		/// Возвращает код ошибки и данные, связанные с образом платежки
		/// </summary>
		/// <param name="xmlData">
		/// Данные, связанные с образом платежки в формате XML
		/// </param>
		/// <returns>
		/// Код ошибки
		/// </returns>
		public static int GetPaymentXMLData(out string xmlData)
		{
			xmlData = "";
			if (GetXMLData == null)
				return -1;

			int bufferSize = 10;
			int div;
			StringBuilder xmlStrBuilder = new StringBuilder(bufferSize);
			bool flag = true;

			do
			{
				div = GetXMLData(bufferSize, xmlStrBuilder, ref bufferSize);

				// Обходим баг с библиотекой
				if (flag && div == 0 && bufferSize == 0)
				{
					
					div = GetApiData(0, xmlStrBuilder, ref bufferSize);
					div = 9;
					bufferSize = 1;
					flag = false;
				}

				if (div == 9)
				{
					bufferSize *= 2;
					xmlStrBuilder = new StringBuilder(bufferSize);
				}
			} while (div == 9);

			// The result is cut to the length the library reported, not to the capacity of the
			// buffer.
			if (div == 0)
				xmlData = xmlStrBuilder.ToString(0, bufferSize);
			return div;
		}
		
		/// <summary>
		/// Закрывает бибилотеку
		/// </summary>
		/// <returns>
		/// Признак успешного закрытия бибилотеки: 
		/// True - бибилиотека закрыта, 
		/// False - при закрытии произошла ошибка.
		/// </returns>
		public static bool CloseLibrary()
		{
			if (ApiDone == null)
				return false;
			ApiDone();
			m_delegatesInitialized = false;
			return true;
		}
	}
}
