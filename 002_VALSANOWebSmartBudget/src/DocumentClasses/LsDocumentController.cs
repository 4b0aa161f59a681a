namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Контроллер документа лицевого счета (LsDocument): связывает модель и представление так же,
    /// как DocumentController
    /// </summary>
    public class LsDocumentController : DocumentController
    {
    }
}
