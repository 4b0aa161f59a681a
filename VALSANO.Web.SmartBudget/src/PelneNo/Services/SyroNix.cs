namespace PelneNo.Services {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="SyroNixSoap", Namespace="http://www.vendor.example/")]
    public partial class SyroNix : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback CheckCacheVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback Date_Vd_ChangeOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteOperItemOperationCompleted;
        
        private System.Threading.SendOrPostCallback EvaluateLsStateOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteServiceModeOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExportAutomatOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExportFmtPrimOperationCompleted;
        
        private System.Threading.SendOrPostCallback FuncInsertOperationCompleted;
        
        private System.Threading.SendOrPostCallback FuncUpdateOperationCompleted;
        
        private System.Threading.SendOrPostCallback GenerateAutomatSqlOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAdditionalInfoDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetBoDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetBreakReasonOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetComplexDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetConditionCheckedCodesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFmtDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetInitMethodOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetOperDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPpBoDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPropertyValueOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRBSAccountOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetStateBoSchemaOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSumMovingOperationCompleted;
        
        private System.Threading.SendOrPostCallback ImportAutomatOperationCompleted;
        
        private System.Threading.SendOrPostCallback InsertConditionOperationCompleted;
        
        private System.Threading.SendOrPostCallback InsertOperationOperationCompleted;
        
        private System.Threading.SendOrPostCallback LogTestOperationCompleted;
        
        private System.Threading.SendOrPostCallback MakeWorkOperationCompleted;
        
        private System.Threading.SendOrPostCallback OperDeleteOperationCompleted;
        
        private System.Threading.SendOrPostCallback RemovePrimaryFilesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ResetPropValueAllOperationCompleted;
        
        private System.Threading.SendOrPostCallback ResetPropertyValueOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveFmtPrimOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetBreakReasonOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetFmtQueryIdOperationCompleted;
        
        private System.Threading.SendOrPostCallback ShowAdditionalDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateConditionOperationCompleted;
        
        /// <remarks/>
        public SyroNix() {
            this.Url = global::PelneNo.Properties.Settings.Default.PelneNo_Services_SyroNix;
        }
        
        
        /// <summary>
        /// Handlers are attached to this instance per operation, not per call, so a handler cannot
        /// tell from its subscription alone which of several overlapping calls to the same
        /// operation has completed. The event keeps a strong reference to every subscriber, so a
        /// form that subscribes should unsubscribe when it closes, or it stays reachable for as
        /// long as this instance does. An event with no handlers is null. All of this applies to
        /// every event below.
        /// </summary>
        public event AddPrimaryDocumentCompletedEventHandler AddPrimaryDocumentCompleted;
        
        public event AddPrimaryDocumentByPartCompletedEventHandler AddPrimaryDocumentByPartCompleted;
        
        public event RemovePrimaryDocumentsCompletedEventHandler RemovePrimaryDocumentsCompleted;
        
        public event GetUserSqueryAccessCompletedEventHandler GetUserSqueryAccessCompleted;
        
        public event TestConnectionCompletedEventHandler TestConnectionCompleted;
        
        public event TestSqlConnectionCompletedEventHandler TestSqlConnectionCompleted;
        
        public event PrepareModulesCompletedEventHandler PrepareModulesCompleted;
        
        public event PrepareTemplateCompletedEventHandler PrepareTemplateCompleted;
        
        public event GetNavigatorTreeCompletedEventHandler GetNavigatorTreeCompleted;
        
        public event GetToolBarCompletedEventHandler GetToolBarCompleted;
        
        public event GetReportSettingsCompletedEventHandler GetReportSettingsCompleted;
        
        public event GetNewReportSettingsCompletedEventHandler GetNewReportSettingsCompleted;
        
        public event GetGroupCompletedEventHandler GetGroupCompleted;
        
        public event GetNewReportVariantCompletedEventHandler GetNewReportVariantCompleted;
        
        public event GetReportDataCompletedEventHandler GetReportDataCompleted;
        
        public event SaveReportSettingsCompletedEventHandler SaveReportSettingsCompleted;
        
        public event GetDateTimeCompletedEventHandler GetDateTimeCompleted;
        
        public event GetSchemaCompletedEventHandler GetSchemaCompleted;
        
        public event GetBKFieldsCompletedEventHandler GetBKFieldsCompleted;
        
        public event GetDocTypeCompletedEventHandler GetDocTypeCompleted;
        
        public event GetDocumentsListCompletedEventHandler GetDocumentsListCompleted;
        
        public event GetDocumentValuesCompletedEventHandler GetDocumentValuesCompleted;
        
        public event SetDateTimeCompletedEventHandler SetDateTimeCompleted;
        
        public event GetDictionaryViewCompletedEventHandler GetDictionaryViewCompleted;
        
        public event GetCryptoSettingsCompletedEventHandler GetCryptoSettingsCompleted;
        
        public event GetEdeFileTextCompletedEventHandler GetEdeFileTextCompleted;
        
        public event EDEGetDocumentListCompletedEventHandler EDEGetDocumentListCompleted;
        
        public event EDESaveDocumentsCompletedEventHandler EDESaveDocumentsCompleted;
        
        public event GetSignaturesCompletedEventHandler GetSignaturesCompleted;
        
        public event SetSignaturesCompletedEventHandler SetSignaturesCompleted;
        
        public event DeleteSignaturesCompletedEventHandler DeleteSignaturesCompleted;
        
        public event GetDocumentSettingsCompletedEventHandler GetDocumentSettingsCompleted;
        
        public event GetUserListCompletedEventHandler GetUserListCompleted;
        
        public event GetSettingsParamsCompletedEventHandler GetSettingsParamsCompleted;
        
        public event SaveParamValueCompletedEventHandler SaveParamValueCompleted;
        
        public event GetReferDataCompletedEventHandler GetReferDataCompleted;
        
        public event SaveRefersCompletedEventHandler SaveRefersCompleted;
        
        public event GetPropertyValueCompletedEventHandler GetPropertyValueCompleted;
        
        public event ResetPropertyValueCompletedEventHandler ResetPropertyValueCompleted;
        
        public event ResetPropValueAllCompletedEventHandler ResetPropValueAllCompleted;
        
        public event GetOperDataCompletedEventHandler GetOperDataCompleted;
        
        public event OperDeleteCompletedEventHandler OperDeleteCompleted;
        
        public event DeleteOperItemCompletedEventHandler DeleteOperItemCompleted;
        
        public event InsertOperationCompletedEventHandler InsertOperationCompleted;
        
        public event GetConditionCheckedCodesCompletedEventHandler GetConditionCheckedCodesCompleted;
        
        public event FuncInsertCompletedEventHandler FuncInsertCompleted;
        
        public event FuncUpdateCompletedEventHandler FuncUpdateCompleted;
        
        public event InsertConditionCompletedEventHandler InsertConditionCompleted;
        
        public event UpdateConditionCompletedEventHandler UpdateConditionCompleted;
        
        public event GenerateAutomatSqlCompletedEventHandler GenerateAutomatSqlCompleted;
        
        public event ExportAutomatCompletedEventHandler ExportAutomatCompleted;
        
        public event ImportAutomatCompletedEventHandler ImportAutomatCompleted;
        
        public event GetFmtDataCompletedEventHandler GetFmtDataCompleted;
        
        public event SetFmtQueryIdCompletedEventHandler SetFmtQueryIdCompleted;
        
        public event SaveFmtPrimCompletedEventHandler SaveFmtPrimCompleted;
        
        public event ExportFmtPrimCompletedEventHandler ExportFmtPrimCompleted;
        
        public event GetDocsAnaliticSignsCompletedEventHandler GetDocsAnaliticSignsCompleted;
        
        public event SetDocsAnaliticSignsCompletedEventHandler SetDocsAnaliticSignsCompleted;
        
        public event AutoSetDocsAnaliticSignsCompletedEventHandler AutoSetDocsAnaliticSignsCompleted;
        
        public event ResetDocsAnaliticSignsCompletedEventHandler ResetDocsAnaliticSignsCompleted;
        
        public event CreateReestrReportCompletedEventHandler CreateReestrReportCompleted;
        
        public event GetDefaultAccountCompletedEventHandler GetDefaultAccountCompleted;
        
        public event SetDefaultAccountCompletedEventHandler SetDefaultAccountCompleted;
        
        public event GetBksVersionCompletedEventHandler GetBksVersionCompleted;
        
        public event IsUseSigningCompletedEventHandler IsUseSigningCompleted;
        
        public event SetAddAttrCompletedEventHandler SetAddAttrCompleted;
        
        public event SaveExecDocCompletedEventHandler SaveExecDocCompleted;
        
        public event GetUserInfoCompletedEventHandler GetUserInfoCompleted;
        
        public event GetReplaceSettingCompletedEventHandler GetReplaceSettingCompleted;
        
        public event GetBrLboTableCompletedEventHandler GetBrLboTableCompleted;
        
        public event GetObjectNameCompletedEventHandler GetObjectNameCompleted;
        
        public event GetObjectFlagsCompletedEventHandler GetObjectFlagsCompleted;
        
        public event GetSearchSettingsCompletedEventHandler GetSearchSettingsCompleted;
        
        public event GetSignLevelCompletedEventHandler GetSignLevelCompleted;
        
        public event CheckCacheVersionCompletedEventHandler CheckCacheVersionCompleted;
        
        public event Date_Vd_ChangeCompletedEventHandler Date_Vd_ChangeCompleted;
        
        public event EvaluateLsStateCompletedEventHandler EvaluateLsStateCompleted;
        
        public event ExecuteServiceModeCompletedEventHandler ExecuteServiceModeCompleted;
        
        public event GetAdditionalInfoDataCompletedEventHandler GetAdditionalInfoDataCompleted;
        
        public event GetBoDataCompletedEventHandler GetBoDataCompleted;
        
        public event GetBreakReasonCompletedEventHandler GetBreakReasonCompleted;
        
        public event GetComplexDataCompletedEventHandler GetComplexDataCompleted;
        
        public event GetInitMethodCompletedEventHandler GetInitMethodCompleted;
        
        public event GetPpBoDataCompletedEventHandler GetPpBoDataCompleted;
        
        public event GetRBSAccountCompletedEventHandler GetRBSAccountCompleted;
        
        public event GetStateBoSchemaCompletedEventHandler GetStateBoSchemaCompleted;
        
        public event GetSumMovingCompletedEventHandler GetSumMovingCompleted;
        
        public event LogTestCompletedEventHandler LogTestCompleted;
        
        public event MakeWorkCompletedEventHandler MakeWorkCompleted;
        
        public event RemovePrimaryFilesCompletedEventHandler RemovePrimaryFilesCompleted;
        
        public event SetBreakReasonCompletedEventHandler SetBreakReasonCompleted;
        
        public event ShowAdditionalDataCompletedEventHandler ShowAdditionalDataCompleted;
    }
}
