/*
 * Loads plugin classes and embedded images from assemblies that sit beside the application
 * executable. A call string of the form File.Class is resolved to File.dll or File.exe in the
 * startup folder; the class is looked up in the plugin namespace and created through its
 * parameterless constructor as IPluginInterface. Icon lookup searches for a manifest resource
 * whose name ends with the requested name and falls back to an embedded warning image. Failures
 * are reported through ClientLogger, message boxes or both, and reach callers as null or as the
 * fallback image.
 */
using System;
using System.Reflection;
using System.Drawing;
using VALSANO.Web.SmartBudget.KSPrimary;
using Plugin = VALSANO.Web.SmartBudget.Plugin;

namespace VALSANO.Web.SmartBudget.PelneNo
{
	public sealed class AssemblyHandler
	{
		/// <summary>
		/// Separator line placed around exception messages in the load-failure dialogs.
		/// </summary>
		const string	SPLITTER			= @"-----------------------------------------------";
		
		/// <summary>
		/// Private constructor, since the class only exposes static members.
		/// </summary>
		private AssemblyHandler()
		{
		}

		/// <summary>
		/// Загрузка плагина для формы
		/// </summary>
		/// <param name="callString">метод запуска</param>
		public static Plugin.IPluginInterface GetPluginInterface(string callString)
		{
			if (Misc.IsStringEmpty(callString))
			{
				ClientLogger.Error("Пустая строка вызова плагина");
				System.Windows.Forms.MessageBox.Show(String.Format("Cтрока вызова модуля неинициализирована"), "Ошибка",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
				return null;
			}
			
			if (callString.IndexOf('.') == -1)
			{
				ClientLogger.Error(String.Format("Неверная строка вызова плагина. {0}", callString));
				System.Windows.Forms.MessageBox.Show(String.Format("Некорректная строка вызова модуля [{0}]", callString), "Ошибка",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
				return null;
			}
			
			// Only the first two parts are used, so Budget.Reports.Extra loads the class Reports
			// from Budget and ignores Extra.
			string[]	arguments= callString.Split('.');
			Plugin.IPluginInterface pluginInterface = null;
			try
			{
				if (System.IO.File.Exists(String.Format("{0}{1}{2}.dll", System.Windows.Forms.Application.StartupPath, "\\", arguments[0])))
				{
					pluginInterface = GetPluginInterface(String.Format("{0}{1}{2}.dll", System.Windows.Forms.Application.StartupPath, "\\", arguments[0]), arguments[1]);
				}
				// This is not an else branch: when both File.dll and File.exe exist, the exe is
				// loaded as well and its result replaces the one from the dll.
				if (System.IO.File.Exists(String.Format("{0}{1}{2}.exe", System.Windows.Forms.Application.StartupPath, "\\", arguments[0])))
				{
					pluginInterface = GetPluginInterface(String.Format("{0}{1}{2}.exe", System.Windows.Forms.Application.StartupPath, "\\", arguments[0]), arguments[1]);
				}
            }
            catch (Exception exc)
            {
                // Exceptions that escape the two-argument overload, such as one thrown by the
                // plugin's constructor, are logged here, and null is returned.
                ClientLogger.Error("Ошибка при загрузки плагина", exc);
            }
			
			return pluginInterface;
		}
	
		/// <summary>
		/// Загрузка плагина для формы
		/// </summary>
		/// <param name="pluginFile">Файл вызова плагина</param>
		/// <param name="pluginName">Класс вызова плагина</param>
		public static Plugin.IPluginInterface GetPluginInterface(string pluginFile, string pluginName)
		{
			// Each failed step shows a message box and returns null; none of these steps writes to
			// ClientLogger.
			if (!System.IO.File.Exists(pluginFile))
			{
				System.Windows.Forms.MessageBox.Show(String.Format("Не удалось найти файл плагина {0}.", pluginFile));
				return null;
			}

			Assembly	pluginAssembly;
			
			try
			{
				pluginAssembly		= Assembly.LoadFrom(pluginFile);
			}
			catch(Exception x)
			{
				System.Windows.Forms.MessageBox.Show(String.Format("Не удалось загрузить файл плагина {0}{1}{2}{1}{3}{1}{2}", pluginFile, Environment.NewLine, SPLITTER, x.Message));
				return null;
			}
			if (pluginAssembly == null)
			{
				System.Windows.Forms.MessageBox.Show(String.Format("Ошибка загрузки файла плагина {0}.", pluginFile));
				return null;
			}

			Type	pluginType;
			
			try
			{
				// The class is always looked up in the VALSANO.Web.SmartBudget.Plugins namespace,
				// so pluginName must be the bare class name.
				pluginType			= pluginAssembly.GetType("VALSANO.Web.SmartBudget.Plugins." + pluginName);
			}
			catch(Exception x)
			{
				System.Windows.Forms.MessageBox.Show(String.Format("Не удалось получить интерфейс плагина {0}{1}{2}{1}{3}{1}{2}", pluginName, Environment.NewLine, SPLITTER, x.Message));
				return null;
			}
			if (pluginType == null)
			{
				System.Windows.Forms.MessageBox.Show(String.Format("Не удалось получить интерфейс плагина {0} в {1}.", pluginName, pluginFile));
				return null;
			}

			// Activator needs a public parameterless constructor and throws otherwise, which this
			// method does not catch; the as cast yields null for a class that does not implement
			// IPluginInterface.
			Plugin.IPluginInterface pluginInterface = Activator.CreateInstance(pluginType) as Plugin.IPluginInterface;
			if (pluginInterface == null)
			{
				System.Windows.Forms.MessageBox.Show(String.Format("Не удалось привести плагин {0} в {1} к базовому типу", pluginName, pluginFile));
				return null;
			}

			return pluginInterface;
		}
		
		/// <summary>
		/// Функция получения иконки для кнопки из плагина
		/// </summary>
		/// <param name="ScriptToExecute">метод запуска</param>
		/// <param name="toolIcon">название картинки</param>
		public static Image GetToolIcon(string ScriptToExecute, string  toolIcon)
		{
			
			if (Misc.IsStringEmpty(ScriptToExecute) || Misc.IsStringEmpty(toolIcon))
			{
				ClientLogger.Warn(String.Format("Невозможно получить иконку кнопки. Не задан плагин для выполнения или код картинки. [{0}, {1}]",
					ScriptToExecute, toolIcon));
				return GetDefaultImage();
			}
			
			string pluginToLoad;

			Utils.ExtractPluginArguments(ScriptToExecute, out pluginToLoad);

			// A null pluginToLoad is logged as missing call attributes and yields the fallback
			// image.
			if(pluginToLoad == null)
			{
                ClientLogger.Error(String.Format("Не заданы атрибуты вызова плагина {0}", ScriptToExecute));
                return GetDefaultImage();
			}
				
			string[] arguments = pluginToLoad.Split('.');

			// With a single part, the icon comes from the assembly whose code called GetToolIcon;
			// more than two parts is treated as malformed.
			if(arguments.Length == 1)
			{
				// если кроме имени плагина ничего не указано
				// грузим иконку из сборки, исполняемой в данный момент
				Image imgFromCallingAssembly = GetIconFromAssembly(System.Reflection.Assembly.GetCallingAssembly(), toolIcon);
				if (imgFromCallingAssembly == null)
				{
					return GetDefaultImage();
				}
				return imgFromCallingAssembly;
			}
			else if (arguments.Length != 2)
			{
                ClientLogger.Error(String.Format("Неверный формат строки вызова плагина {0}", pluginToLoad));
                return GetDefaultImage();
			}

			// получаем имя плагина идем дальше
			string pluginName = arguments[0];

			// Unlike GetPluginInterface, this prefers the dll and only tries the exe when no dll
			// exists.
			if(System.IO.File.Exists(String.Format("{0}{1}{2}.dll", System.Windows.Forms.Application.StartupPath, "\\", pluginName)))
			{
				try
				{
					// Any load or read failure is logged and replaced by the fallback image, so
					// this method never returns null.
					Assembly	modulesAssembly = Assembly.LoadFrom(String.Format("{0}{1}{2}.dll", System.Windows.Forms.Application.StartupPath, "\\", pluginName));
					Image img = GetIconFromAssembly(modulesAssembly, toolIcon);
					if (img == null)
					{
                        return GetDefaultImage();	
					}
					return img;
				}
				catch(Exception x)
				{
                    ClientLogger.Error(String.Format("Ошибка при получении иконки плагина из dll {0}", pluginToLoad), x);
                    return GetDefaultImage();    
				}
			}
			else if(System.IO.File.Exists(String.Format("{0}{1}{2}.exe", System.Windows.Forms.Application.StartupPath, "\\", pluginName)))
			{
				try
				{
					Assembly	modulesAssembly = Assembly.LoadFrom(String.Format("{0}{1}{2}.exe", System.Windows.Forms.Application.StartupPath, "\\", pluginName));
					Image img = GetIconFromAssembly(modulesAssembly, toolIcon);
					if (img == null)
					{
						return GetDefaultImage();
					}
					return img;
				}
				catch(Exception x)
				{
                    ClientLogger.Error(String.Format("Ошибка при получении иконки плагина из exe {0}", pluginToLoad), x);
                    return GetDefaultImage(); 
				}
			}
            return GetDefaultImage();
		}

		private static Image GetIconFromAssembly(Assembly assembly, string iconName)
		{
			if ((assembly == null) || 
                (iconName == null || iconName.Trim() == string.Empty))
				return null;

			string[] AllResourcesNames = assembly.GetManifestResourceNames();

		    // The name is lowercased with Russian culture rules and given a .gif extension, so
		    // Save matches a resource ending in .save.gif; EndsWith compares case-sensitively, so
		    // resource names must be lowercase too, and the first match in manifest order wins.
		    string iconFullName = String.Format("{0}.gif", iconName.ToLower(new System.Globalization.CultureInfo("ru-RU")));

			foreach (string strRes in AllResourcesNames)
			{
                if (strRes.EndsWith(String.Format(".{0}", iconFullName)))
                {
                    Image img = Image.FromStream(assembly.GetManifestResourceStream(strRes));

                    return img;
                }
			}

			return null;
		}
		
		/// <summary>
		/// Загрузка картинки из сборки
		/// </summary>
		/// <param name="assembly">сборка, из которой грузить иконку</param>
		/// <param name="imageName">файл иконки</param>
		public static Image GetImageFromAssembly(Assembly assembly, string imageName)
		{
			// Unlike GetIconFromAssembly, imageName is matched as given, with its extension and
			// case, and a missing image yields the fallback rather than null.
			if (assembly == null || String.IsNullOrEmpty(imageName))
			{
				ClientLogger.Error("Не инициализирована сборка или название картинки которую необходимо получить");
				return GetDefaultImage();
			}
			
			string[] AllResourcesNames = assembly.GetManifestResourceNames();
         
			foreach (string strRes in AllResourcesNames)
			{
				if (strRes.EndsWith(String.Format(".{0}", imageName)))
				{
					Image img = Image.FromStream(assembly.GetManifestResourceStream(strRes));
                    
					return img;
				}
			}
			
			ClientLogger.Debug(String.Format("Запрашиваемая картинка [{0}] в сборке [{1}] не найдена", imageName, assembly.FullName));
			return GetDefaultImage();
		}
		
		private static Image GetDefaultImage()
		{
            // Decodes a new image from the warning resource embedded in this assembly on every
            // call, so that resource must exist under exactly this name.
            return Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("PelneNo.images.toolbar.large.warning.png"), true);
		}

		/// <summary>
		/// Загрузка картинки из главной сборки
		/// </summary>
		public static Image GetImage(String imageName)
		{
			// GetCallingAssembly resolves to the assembly that called GetImage; the .gif rule
			// applies, and null rather than the fallback comes back when nothing matches.
			return GetIconFromAssembly(System.Reflection.Assembly.GetCallingAssembly(), imageName);
		}
	}
}
