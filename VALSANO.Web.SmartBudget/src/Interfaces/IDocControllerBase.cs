using VALSANO.Web.SmartBudget.Controls;

namespace VALSANO.Web.SmartBudget.Interfaces
{
	/// <summary>
	/// Общий интерфейс для контроллера документа
	/// </summary>
	public interface IDocControllerBase
	{
		/// <summary>
		/// Прицепляет вид к документу
		/// </summary>
		/// <param name="document">Документ к которому прицепляется вид</param>
        /// <param name="view">Вид документа</param>
		void Bind(IDocBase document, IDocViewBase view);

		/// <summary>
		/// Инициализация контроллера
		/// </summary>
        void Init();
	}

}
