using System.CodeDom.Compiler;

namespace PelneNo.Services
{
    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void CheckDictionaryUpdatesCompletedEventHandler(object sender, CheckDictionaryUpdatesCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void DeleteDocumentCompletedEventHandler(object sender, DeleteDocumentCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void DeleteOperationCompletedEventHandler(object sender, DeleteOperationCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void DeleteOperationItemCompletedEventHandler(object sender, DeleteOperationItemCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void ExecuteNonQueryCompletedEventHandler(object sender, ExecuteNonQueryCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void GenerateAutomatCompletedEventHandler(object sender, GenerateAutomatCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void GetConditionChecksCompletedEventHandler(object sender, GetConditionChecksCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void GetDatesCompletedEventHandler(object sender, GetDatesCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void GetDictionaryListCompletedEventHandler(object sender, GetDictionaryListCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void GetDictionaryUpdatesCompletedEventHandler(object sender, GetDictionaryUpdatesCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void GetDocumentSchemaCompletedEventHandler(object sender, GetDocumentSchemaCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void GetEDEFormatCompletedEventHandler(object sender, GetEDEFormatCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void GetEodFileDbfCompletedEventHandler(object sender, GetEodFileDbfCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void GetEodFileTxtCompletedEventHandler(object sender, GetEodFileTxtCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void GetObjectFieldsCompletedEventHandler(object sender, GetObjectFieldsCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void GetOperationDataCompletedEventHandler(object sender, GetOperationDataCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void GetOperationValueCompletedEventHandler(object sender, GetOperationValueCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void GetPropertyDisplayValueCompletedEventHandler(object sender, GetPropertyDisplayValueCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void GetSettingsPropertiesCompletedEventHandler(object sender, GetSettingsPropertiesCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void GetSignaturesInfoCompletedEventHandler(object sender, GetSignaturesInfoCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void GetToolbarCompletedEventHandler(object sender, GetToolbarCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void InsertFunctionCompletedEventHandler(object sender, InsertFunctionCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void PrepareDictionaryCompletedEventHandler(object sender, PrepareDictionaryCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void ResetPropertyForAllCompletedEventHandler(object sender, ResetPropertyForAllCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void SaveFmtPrimQueryIdCompletedEventHandler(object sender, SaveFmtPrimQueryIdCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void SaveSimpleParamValueCompletedEventHandler(object sender, SaveSimpleParamValueCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void SetFmtDataCompletedEventHandler(object sender, SetFmtDataCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void UpdateFunctionCompletedEventHandler(object sender, UpdateFunctionCompletedEventArgs e);
}
