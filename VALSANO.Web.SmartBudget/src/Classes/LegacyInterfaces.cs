using System.Windows.Forms;
using Infragistics.Win.UltraWinToolTip;
using VALSANO.Web.SmartBudget.Classes;

namespace VALSANO.Web.SmartBudget.Classes.Legacy
{
	// Имена IControl и IDocument старого поколения совпадают с Interfaces.IControl/IDocument нового;
	// файлы старого поколения подключают эти интерфейсы псевдонимами using.
	/// <summary>
	/// Элемент управления документа старого поколения (ControlTemplate и W*-контролы),
	/// как его видят ControlsCollection и WGrid
	/// </summary>
	public interface IControl
	{
		string ParentCode { get; }

		object Value { get; set; }

		string Text { get; set; }

		ControlsCollection DocumentControls { get; set; }

		void Draw(Control placeHolder);

		void Draw(Control placeHolder, UltraToolTipManager uttm);
	}

	/// <summary>
	/// Документ старого поколения (Classes.Document), как его видят ControlsCollection и Layout
	/// </summary>
	public interface IDocument
	{
		DocumentSchema Schema { get; }

		ControlsCollection Controls { get; }

		DocumentData Data { get; }
	}
}
