namespace PelneNo.Services {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <summary>
    /// The operations the client calls that the other parts of the proxy lack. Each pins its
    /// wire name in its SoapDocumentMethod attribute; an older variant of an operation with the
    /// same C# name is told apart by its MessageName (SaveDocument1, ...), which is also the name
    /// passed to Invoke.
    /// </summary>
    public partial class SyroNix : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback TestConnectionOperationCompleted;
        
        private System.Threading.SendOrPostCallback TestSqlConnectionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetNavigatorTreeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetToolBarOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSchemaOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDocumentSchemaOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDocumentsListOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDocumentValuesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDocumentValues1OperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveDocumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveDocument1OperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteDocumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteDocumentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDictionaryViewOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDictionaryListOperationCompleted;
        
        private System.Threading.SendOrPostCallback PrepareDictionaryOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDateTimeOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetDateTimeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDefaultAccountOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetDefaultAccountOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCryptoSettingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetBksVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetBKFieldsOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateReestrReportOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecutePackedDSOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecutePackedDataSetOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteServiceDocModesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAutoNumNastrOperationCompleted;
        
        private System.Threading.SendOrPostCallback NastrCheckPostBoOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetBrLboTableOperationCompleted;
        
        private System.Threading.SendOrPostCallback BindDSSVOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetNewReportSettingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetNewReportVariantOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetReportDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetObjectFlagsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetObjectNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSearchSettingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveExecDocOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetAddAttrOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPrimaryDocumentsListOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPrimaryDocumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback RemovePrimaryDocumentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddPrimaryDocumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddPrimaryDocument1OperationCompleted;
        
        private System.Threading.SendOrPostCallback AddPrimaryDocumentByPartOperationCompleted;
        
        private System.Threading.SendOrPostCallback CanAddPrimaryByPartOperationCompleted;
        
        /// <remarks/>
        public event GetVersionCompletedEventHandler GetVersionCompleted;
        
        /// <remarks/>
        public event GetDocumentSchemaCompletedEventHandler GetDocumentSchemaCompleted;
        
        /// <remarks/>
        public event GetDocumentValues1CompletedEventHandler GetDocumentValues1Completed;
        
        /// <remarks/>
        public event SaveDocumentCompletedEventHandler SaveDocumentCompleted;
        
        /// <remarks/>
        public event SaveDocument1CompletedEventHandler SaveDocument1Completed;
        
        /// <remarks/>
        public event DeleteDocumentCompletedEventHandler DeleteDocumentCompleted;
        
        /// <remarks/>
        public event DeleteDocumentsCompletedEventHandler DeleteDocumentsCompleted;
        
        /// <remarks/>
        public event GetDictionaryListCompletedEventHandler GetDictionaryListCompleted;
        
        /// <remarks/>
        public event PrepareDictionaryCompletedEventHandler PrepareDictionaryCompleted;
        
        /// <remarks/>
        public event ExecutePackedDSCompletedEventHandler ExecutePackedDSCompleted;
        
        /// <remarks/>
        public event ExecutePackedDataSetCompletedEventHandler ExecutePackedDataSetCompleted;
        
        /// <remarks/>
        public event ExecuteServiceDocModesCompletedEventHandler ExecuteServiceDocModesCompleted;
        
        /// <remarks/>
        public event GetAutoNumNastrCompletedEventHandler GetAutoNumNastrCompleted;
        
        /// <remarks/>
        public event NastrCheckPostBoCompletedEventHandler NastrCheckPostBoCompleted;
        
        /// <remarks/>
        public event BindDSSVCompletedEventHandler BindDSSVCompleted;
        
        /// <remarks/>
        public event GetPrimaryDocumentsListCompletedEventHandler GetPrimaryDocumentsListCompleted;
        
        /// <remarks/>
        public event GetPrimaryDocumentCompletedEventHandler GetPrimaryDocumentCompleted;
        
        /// <remarks/>
        public event AddPrimaryDocument1CompletedEventHandler AddPrimaryDocument1Completed;
        
        /// <remarks/>
        public event CanAddPrimaryByPartCompletedEventHandler CanAddPrimaryByPartCompleted;
        
        /// <summary>
        /// Wire name TC. Checks the service (and, when tD, the database as the cS user). "KSS::OK" on success, else "code::text".
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/TC", RequestElementName="TC", RequestNamespace="http://www.vendor.example/", ResponseElementName="TCResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("TCResult")]
        public string TestConnection(string cS, bool tD) {
            object[] results = this.Invoke("TestConnection", new object[] {
                        cS,
                        tD});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void TestConnectionAsync(string cS, bool tD) {
            this.TestConnectionAsync(cS, tD, null);
        }
        
        /// <remarks/>
        public void TestConnectionAsync(string cS, bool tD, object userState) {
            if ((this.TestConnectionOperationCompleted == null)) {
                this.TestConnectionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTestConnectionOperationCompleted);
            }
            this.InvokeAsync("TestConnection", new object[] {
                        cS,
                        tD}, this.TestConnectionOperationCompleted, userState);
        }
        
        private void OnTestConnectionOperationCompleted(object arg) {
            if ((this.TestConnectionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TestConnectionCompleted(this, new TestConnectionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name TSC. Tries the database login of cS. Rt: SUCCESS, LOGIN FAILED or FAILED; Er: the error text.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/TSC", RequestElementName="TSC", RequestNamespace="http://www.vendor.example/", ResponseElementName="TSCResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("TSCResult")]
        public SqCnTrOb TestSqlConnection(string cS) {
            object[] results = this.Invoke("TestSqlConnection", new object[] {
                        cS});
            return ((SqCnTrOb)(results[0]));
        }
        
        /// <remarks/>
        public void TestSqlConnectionAsync(string cS) {
            this.TestSqlConnectionAsync(cS, null);
        }
        
        /// <remarks/>
        public void TestSqlConnectionAsync(string cS, object userState) {
            if ((this.TestSqlConnectionOperationCompleted == null)) {
                this.TestSqlConnectionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTestSqlConnectionOperationCompleted);
            }
            this.InvokeAsync("TestSqlConnection", new object[] {
                        cS}, this.TestSqlConnectionOperationCompleted, userState);
        }
        
        private void OnTestSqlConnectionOperationCompleted(object arg) {
            if ((this.TestSqlConnectionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TestSqlConnectionCompleted(this, new TestSqlConnectionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GV. Dotted version of the service; the client asks for an update when it is newer than its own.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GV", RequestElementName="GV", RequestNamespace="http://www.vendor.example/", ResponseElementName="GVResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GVResult")]
        public string GetVersion() {
            object[] results = this.Invoke("GetVersion", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetVersionAsync() {
            this.GetVersionAsync(null);
        }
        
        /// <remarks/>
        public void GetVersionAsync(object userState) {
            if ((this.GetVersionOperationCompleted == null)) {
                this.GetVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetVersionOperationCompleted);
            }
            this.InvokeAsync("GetVersion", new object[0], this.GetVersionOperationCompleted, userState);
        }
        
        private void OnGetVersionOperationCompleted(object arg) {
            if ((this.GetVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetVersionCompleted(this, new GetVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GNT. D: packed DataTable of navigator nodes (LINK, LINK_SELF, NAME, OBJ_CODE, IMAGE_N, IMAGE_NEXP).
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GNT", RequestElementName="GNT", RequestNamespace="http://www.vendor.example/", ResponseElementName="GNTResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetNavigatorTree(string cS) {
            object[] results = this.Invoke("GetNavigatorTree", new object[] {
                        cS});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetNavigatorTreeAsync(string cS) {
            this.GetNavigatorTreeAsync(cS, null);
        }
        
        /// <remarks/>
        public void GetNavigatorTreeAsync(string cS, object userState) {
            if ((this.GetNavigatorTreeOperationCompleted == null)) {
                this.GetNavigatorTreeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNavigatorTreeOperationCompleted);
            }
            this.InvokeAsync("GetNavigatorTree", new object[] {
                        cS}, this.GetNavigatorTreeOperationCompleted, userState);
        }
        
        private void OnGetNavigatorTreeOperationCompleted(object arg) {
            if ((this.GetNavigatorTreeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetNavigatorTreeCompleted(this, new GetNavigatorTreeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GTB. D: packed DataSet, Tables[0] buttons, Tables[1] sub-buttons. tT: "1" view, "2" edit.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GTB", RequestElementName="GTB", RequestNamespace="http://www.vendor.example/", ResponseElementName="GTBResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetToolBar(string cS, string tC, string tT, string iS, string nL) {
            object[] results = this.Invoke("GetToolBar", new object[] {
                        cS,
                        tC,
                        tT,
                        iS,
                        nL});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetToolBarAsync(string cS, string tC, string tT, string iS, string nL) {
            this.GetToolBarAsync(cS, tC, tT, iS, nL, null);
        }
        
        /// <remarks/>
        public void GetToolBarAsync(string cS, string tC, string tT, string iS, string nL, object userState) {
            if ((this.GetToolBarOperationCompleted == null)) {
                this.GetToolBarOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetToolBarOperationCompleted);
            }
            this.InvokeAsync("GetToolBar", new object[] {
                        cS,
                        tC,
                        tT,
                        iS,
                        nL}, this.GetToolBarOperationCompleted, userState);
        }
        
        private void OnGetToolBarOperationCompleted(object arg) {
            if ((this.GetToolBarCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetToolBarCompleted(this, new GetToolBarCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GS. D: packed ObjectSchema of object code oC (or the ObjectSchema itself).
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GS", RequestElementName="GS", RequestNamespace="http://www.vendor.example/", ResponseElementName="GSResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetSchema(string cS, string oC) {
            object[] results = this.Invoke("GetSchema", new object[] {
                        cS,
                        oC});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetSchemaAsync(string cS, string oC) {
            this.GetSchemaAsync(cS, oC, null);
        }
        
        /// <remarks/>
        public void GetSchemaAsync(string cS, string oC, object userState) {
            if ((this.GetSchemaOperationCompleted == null)) {
                this.GetSchemaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSchemaOperationCompleted);
            }
            this.InvokeAsync("GetSchema", new object[] {
                        cS,
                        oC}, this.GetSchemaOperationCompleted, userState);
        }
        
        private void OnGetSchemaOperationCompleted(object arg) {
            if ((this.GetSchemaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSchemaCompleted(this, new GetSchemaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GDS. Older form of GetSchema. D: packed SchemaTransferObject.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GDS", RequestElementName="GDS", RequestNamespace="http://www.vendor.example/", ResponseElementName="GDSResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetDocumentSchema(string cS, string oC) {
            object[] results = this.Invoke("GetDocumentSchema", new object[] {
                        cS,
                        oC});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetDocumentSchemaAsync(string cS, string oC) {
            this.GetDocumentSchemaAsync(cS, oC, null);
        }
        
        /// <remarks/>
        public void GetDocumentSchemaAsync(string cS, string oC, object userState) {
            if ((this.GetDocumentSchemaOperationCompleted == null)) {
                this.GetDocumentSchemaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocumentSchemaOperationCompleted);
            }
            this.InvokeAsync("GetDocumentSchema", new object[] {
                        cS,
                        oC}, this.GetDocumentSchemaOperationCompleted, userState);
        }
        
        private void OnGetDocumentSchemaOperationCompleted(object arg) {
            if ((this.GetDocumentSchemaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocumentSchemaCompleted(this, new GetDocumentSchemaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GDL. D: packed DataTable, the documents of navigator link nL.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GDL", RequestElementName="GDL", RequestNamespace="http://www.vendor.example/", ResponseElementName="GDLResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetDocumentsList(string cS, string nL) {
            object[] results = this.Invoke("GetDocumentsList", new object[] {
                        cS,
                        nL});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetDocumentsListAsync(string cS, string nL) {
            this.GetDocumentsListAsync(cS, nL, null);
        }
        
        /// <remarks/>
        public void GetDocumentsListAsync(string cS, string nL, object userState) {
            if ((this.GetDocumentsListOperationCompleted == null)) {
                this.GetDocumentsListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocumentsListOperationCompleted);
            }
            this.InvokeAsync("GetDocumentsList", new object[] {
                        cS,
                        nL}, this.GetDocumentsListOperationCompleted, userState);
        }
        
        private void OnGetDocumentsListOperationCompleted(object arg) {
            if ((this.GetDocumentsListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocumentsListCompleted(this, new GetDocumentsListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GDV. D: packed DataSet, one table per alias of document l. iI/ls: initial document and its links.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GDV", RequestElementName="GDV", RequestNamespace="http://www.vendor.example/", ResponseElementName="GDVResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetDocumentValues(string cS, string oC, string l, bool iI, string[] ls) {
            object[] results = this.Invoke("GetDocumentValues", new object[] {
                        cS,
                        oC,
                        l,
                        iI,
                        ls});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetDocumentValuesAsync(string cS, string oC, string l, bool iI, string[] ls) {
            this.GetDocumentValuesAsync(cS, oC, l, iI, ls, null);
        }
        
        /// <remarks/>
        public void GetDocumentValuesAsync(string cS, string oC, string l, bool iI, string[] ls, object userState) {
            if ((this.GetDocumentValuesOperationCompleted == null)) {
                this.GetDocumentValuesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocumentValuesOperationCompleted);
            }
            this.InvokeAsync("GetDocumentValues", new object[] {
                        cS,
                        oC,
                        l,
                        iI,
                        ls}, this.GetDocumentValuesOperationCompleted, userState);
        }
        
        private void OnGetDocumentValuesOperationCompleted(object arg) {
            if ((this.GetDocumentValuesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocumentValuesCompleted(this, new GetDocumentValuesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GDV1. Older form of GetDocumentValues.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GDV1", RequestElementName="GDV1", RequestNamespace="http://www.vendor.example/", ResponseElementName="GDV1Response", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.WebMethodAttribute(MessageName="GetDocumentValues1")]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetDocumentValues(string cS, string oC, string l) {
            object[] results = this.Invoke("GetDocumentValues1", new object[] {
                        cS,
                        oC,
                        l});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetDocumentValuesAsync(string cS, string oC, string l) {
            this.GetDocumentValuesAsync(cS, oC, l, null);
        }
        
        /// <remarks/>
        public void GetDocumentValuesAsync(string cS, string oC, string l, object userState) {
            if ((this.GetDocumentValues1OperationCompleted == null)) {
                this.GetDocumentValues1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocumentValues1OperationCompleted);
            }
            this.InvokeAsync("GetDocumentValues1", new object[] {
                        cS,
                        oC,
                        l}, this.GetDocumentValues1OperationCompleted, userState);
        }
        
        private void OnGetDocumentValues1OperationCompleted(object arg) {
            if ((this.GetDocumentValues1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocumentValues1Completed(this, new GetDocumentValues1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name SD. q: packed string[] {saveScript, secondScript}. LN: the saved link, D: packed DataTable.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/SD", RequestElementName="SD", RequestNamespace="http://www.vendor.example/", ResponseElementName="SDResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SDR", IsNullable=true)]
        public SaveDocumentResult SaveDocument(string cS, string l, string oC, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] q, bool sC, bool nA, string g) {
            object[] results = this.Invoke("SaveDocument", new object[] {
                        cS,
                        l,
                        oC,
                        q,
                        sC,
                        nA,
                        g});
            return ((SaveDocumentResult)(results[0]));
        }
        
        /// <remarks/>
        public void SaveDocumentAsync(string cS, string l, string oC, byte[] q, bool sC, bool nA, string g) {
            this.SaveDocumentAsync(cS, l, oC, q, sC, nA, g, null);
        }
        
        /// <remarks/>
        public void SaveDocumentAsync(string cS, string l, string oC, byte[] q, bool sC, bool nA, string g, object userState) {
            if ((this.SaveDocumentOperationCompleted == null)) {
                this.SaveDocumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveDocumentOperationCompleted);
            }
            this.InvokeAsync("SaveDocument", new object[] {
                        cS,
                        l,
                        oC,
                        q,
                        sC,
                        nA,
                        g}, this.SaveDocumentOperationCompleted, userState);
        }
        
        private void OnSaveDocumentOperationCompleted(object arg) {
            if ((this.SaveDocumentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveDocumentCompleted(this, new SaveDocumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name SD1. Older form of SaveDocument: q is the plain save script.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/SD1", RequestElementName="SD1", RequestNamespace="http://www.vendor.example/", ResponseElementName="SD1Response", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.WebMethodAttribute(MessageName="SaveDocument1")]
        [return: System.Xml.Serialization.XmlElementAttribute("SDR", IsNullable=true)]
        public SaveDocumentResult SaveDocument(string cS, string oC, string q, bool sC) {
            object[] results = this.Invoke("SaveDocument1", new object[] {
                        cS,
                        oC,
                        q,
                        sC});
            return ((SaveDocumentResult)(results[0]));
        }
        
        /// <remarks/>
        public void SaveDocumentAsync(string cS, string oC, string q, bool sC) {
            this.SaveDocumentAsync(cS, oC, q, sC, null);
        }
        
        /// <remarks/>
        public void SaveDocumentAsync(string cS, string oC, string q, bool sC, object userState) {
            if ((this.SaveDocument1OperationCompleted == null)) {
                this.SaveDocument1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveDocument1OperationCompleted);
            }
            this.InvokeAsync("SaveDocument1", new object[] {
                        cS,
                        oC,
                        q,
                        sC}, this.SaveDocument1OperationCompleted, userState);
        }
        
        private void OnSaveDocument1OperationCompleted(object arg) {
            if ((this.SaveDocument1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveDocument1Completed(this, new SaveDocument1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name DD. Deletes document l of object link oL; rS is the schema's REMOVE_OBJECT_METHOD_SQL.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/DD", RequestElementName="DD", RequestNamespace="http://www.vendor.example/", ResponseElementName="DDResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult DeleteDocument(string cS, string oL, string l, string rS) {
            object[] results = this.Invoke("DeleteDocument", new object[] {
                        cS,
                        oL,
                        l,
                        rS});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void DeleteDocumentAsync(string cS, string oL, string l, string rS) {
            this.DeleteDocumentAsync(cS, oL, l, rS, null);
        }
        
        /// <remarks/>
        public void DeleteDocumentAsync(string cS, string oL, string l, string rS, object userState) {
            if ((this.DeleteDocumentOperationCompleted == null)) {
                this.DeleteDocumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteDocumentOperationCompleted);
            }
            this.InvokeAsync("DeleteDocument", new object[] {
                        cS,
                        oL,
                        l,
                        rS}, this.DeleteDocumentOperationCompleted, userState);
        }
        
        private void OnDeleteDocumentOperationCompleted(object arg) {
            if ((this.DeleteDocumentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteDocumentCompleted(this, new DeleteDocumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name DDs. Deletes documents ls of object link oL; rS is the schema's REMOVE_OBJECT_METHOD_SQL.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/DDs", RequestElementName="DDs", RequestNamespace="http://www.vendor.example/", ResponseElementName="DDsResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult DeleteDocuments(string cS, string oL, string[] ls, string rS) {
            object[] results = this.Invoke("DeleteDocuments", new object[] {
                        cS,
                        oL,
                        ls,
                        rS});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void DeleteDocumentsAsync(string cS, string oL, string[] ls, string rS) {
            this.DeleteDocumentsAsync(cS, oL, ls, rS, null);
        }
        
        /// <remarks/>
        public void DeleteDocumentsAsync(string cS, string oL, string[] ls, string rS, object userState) {
            if ((this.DeleteDocumentsOperationCompleted == null)) {
                this.DeleteDocumentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteDocumentsOperationCompleted);
            }
            this.InvokeAsync("DeleteDocuments", new object[] {
                        cS,
                        oL,
                        ls,
                        rS}, this.DeleteDocumentsOperationCompleted, userState);
        }
        
        private void OnDeleteDocumentsOperationCompleted(object arg) {
            if ((this.DeleteDocumentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteDocumentsCompleted(this, new DeleteDocumentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GDcV. D: packed DataSet of dictionary oC (optional last table selects).
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GDcV", RequestElementName="GDcV", RequestNamespace="http://www.vendor.example/", ResponseElementName="GDcVResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetDictionaryView(string cS, string oC, string sF, string sFr, string sW, string rC) {
            object[] results = this.Invoke("GetDictionaryView", new object[] {
                        cS,
                        oC,
                        sF,
                        sFr,
                        sW,
                        rC});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetDictionaryViewAsync(string cS, string oC, string sF, string sFr, string sW, string rC) {
            this.GetDictionaryViewAsync(cS, oC, sF, sFr, sW, rC, null);
        }
        
        /// <remarks/>
        public void GetDictionaryViewAsync(string cS, string oC, string sF, string sFr, string sW, string rC, object userState) {
            if ((this.GetDictionaryViewOperationCompleted == null)) {
                this.GetDictionaryViewOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDictionaryViewOperationCompleted);
            }
            this.InvokeAsync("GetDictionaryView", new object[] {
                        cS,
                        oC,
                        sF,
                        sFr,
                        sW,
                        rC}, this.GetDictionaryViewOperationCompleted, userState);
        }
        
        private void OnGetDictionaryViewOperationCompleted(object arg) {
            if ((this.GetDictionaryViewCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDictionaryViewCompleted(this, new GetDictionaryViewCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GDcL. D: packed DataTable, the list of dictionaries.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GDcL", RequestElementName="GDcL", RequestNamespace="http://www.vendor.example/", ResponseElementName="GDcLResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetDictionaryList(string cS) {
            object[] results = this.Invoke("GetDictionaryList", new object[] {
                        cS});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetDictionaryListAsync(string cS) {
            this.GetDictionaryListAsync(cS, null);
        }
        
        /// <remarks/>
        public void GetDictionaryListAsync(string cS, object userState) {
            if ((this.GetDictionaryListOperationCompleted == null)) {
                this.GetDictionaryListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDictionaryListOperationCompleted);
            }
            this.InvokeAsync("GetDictionaryList", new object[] {
                        cS}, this.GetDictionaryListOperationCompleted, userState);
        }
        
        private void OnGetDictionaryListOperationCompleted(object arg) {
            if ((this.GetDictionaryListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDictionaryListCompleted(this, new GetDictionaryListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name PD. Writes the zipped view/edit files of dictionary dC for download.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/PD", RequestElementName="PD", RequestNamespace="http://www.vendor.example/", ResponseElementName="PDResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult PrepareDictionary(string cS, string dC) {
            object[] results = this.Invoke("PrepareDictionary", new object[] {
                        cS,
                        dC});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void PrepareDictionaryAsync(string cS, string dC) {
            this.PrepareDictionaryAsync(cS, dC, null);
        }
        
        /// <remarks/>
        public void PrepareDictionaryAsync(string cS, string dC, object userState) {
            if ((this.PrepareDictionaryOperationCompleted == null)) {
                this.PrepareDictionaryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPrepareDictionaryOperationCompleted);
            }
            this.InvokeAsync("PrepareDictionary", new object[] {
                        cS,
                        dC}, this.PrepareDictionaryOperationCompleted, userState);
        }
        
        private void OnPrepareDictionaryOperationCompleted(object arg) {
            if ((this.PrepareDictionaryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PrepareDictionaryCompleted(this, new PrepareDictionaryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GDT. D: byte[], KSZipHandler-compressed UTF-16LE period string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GDT", RequestElementName="GDT", RequestNamespace="http://www.vendor.example/", ResponseElementName="GDTResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetDateTime(string cS) {
            object[] results = this.Invoke("GetDateTime", new object[] {
                        cS});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetDateTimeAsync(string cS) {
            this.GetDateTimeAsync(cS, null);
        }
        
        /// <remarks/>
        public void GetDateTimeAsync(string cS, object userState) {
            if ((this.GetDateTimeOperationCompleted == null)) {
                this.GetDateTimeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDateTimeOperationCompleted);
            }
            this.InvokeAsync("GetDateTime", new object[] {
                        cS}, this.GetDateTimeOperationCompleted, userState);
        }
        
        private void OnGetDateTimeOperationCompleted(object arg) {
            if ((this.GetDateTimeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDateTimeCompleted(this, new GetDateTimeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name SDT. Stores the period string d.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/SDT", RequestElementName="SDT", RequestNamespace="http://www.vendor.example/", ResponseElementName="SDTResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult SetDateTime(string cS, string d) {
            object[] results = this.Invoke("SetDateTime", new object[] {
                        cS,
                        d});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void SetDateTimeAsync(string cS, string d) {
            this.SetDateTimeAsync(cS, d, null);
        }
        
        /// <remarks/>
        public void SetDateTimeAsync(string cS, string d, object userState) {
            if ((this.SetDateTimeOperationCompleted == null)) {
                this.SetDateTimeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetDateTimeOperationCompleted);
            }
            this.InvokeAsync("SetDateTime", new object[] {
                        cS,
                        d}, this.SetDateTimeOperationCompleted, userState);
        }
        
        private void OnSetDateTimeOperationCompleted(object arg) {
            if ((this.SetDateTimeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetDateTimeCompleted(this, new SetDateTimeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GDA. D: string[] {code, text, allowed codes...}.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GDA", RequestElementName="GDA", RequestNamespace="http://www.vendor.example/", ResponseElementName="GDAResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetDefaultAccount(string cS) {
            object[] results = this.Invoke("GetDefaultAccount", new object[] {
                        cS});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetDefaultAccountAsync(string cS) {
            this.GetDefaultAccountAsync(cS, null);
        }
        
        /// <remarks/>
        public void GetDefaultAccountAsync(string cS, object userState) {
            if ((this.GetDefaultAccountOperationCompleted == null)) {
                this.GetDefaultAccountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDefaultAccountOperationCompleted);
            }
            this.InvokeAsync("GetDefaultAccount", new object[] {
                        cS}, this.GetDefaultAccountOperationCompleted, userState);
        }
        
        private void OnGetDefaultAccountOperationCompleted(object arg) {
            if ((this.GetDefaultAccountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDefaultAccountCompleted(this, new GetDefaultAccountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name SDA. Replaces default account oA by nA.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/SDA", RequestElementName="SDA", RequestNamespace="http://www.vendor.example/", ResponseElementName="SDAResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult SetDefaultAccount(string cS, string oA, string nA) {
            object[] results = this.Invoke("SetDefaultAccount", new object[] {
                        cS,
                        oA,
                        nA});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void SetDefaultAccountAsync(string cS, string oA, string nA) {
            this.SetDefaultAccountAsync(cS, oA, nA, null);
        }
        
        /// <remarks/>
        public void SetDefaultAccountAsync(string cS, string oA, string nA, object userState) {
            if ((this.SetDefaultAccountOperationCompleted == null)) {
                this.SetDefaultAccountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetDefaultAccountOperationCompleted);
            }
            this.InvokeAsync("SetDefaultAccount", new object[] {
                        cS,
                        oA,
                        nA}, this.SetDefaultAccountOperationCompleted, userState);
        }
        
        private void OnSetDefaultAccountOperationCompleted(object arg) {
            if ((this.SetDefaultAccountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetDefaultAccountCompleted(this, new SetDefaultAccountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GCS. D: string "certificate$provider".
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GCS", RequestElementName="GCS", RequestNamespace="http://www.vendor.example/", ResponseElementName="GCSResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetCryptoSettings(string cS) {
            object[] results = this.Invoke("GetCryptoSettings", new object[] {
                        cS});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetCryptoSettingsAsync(string cS) {
            this.GetCryptoSettingsAsync(cS, null);
        }
        
        /// <remarks/>
        public void GetCryptoSettingsAsync(string cS, object userState) {
            if ((this.GetCryptoSettingsOperationCompleted == null)) {
                this.GetCryptoSettingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCryptoSettingsOperationCompleted);
            }
            this.InvokeAsync("GetCryptoSettings", new object[] {
                        cS}, this.GetCryptoSettingsOperationCompleted, userState);
        }
        
        private void OnGetCryptoSettingsOperationCompleted(object arg) {
            if ((this.GetCryptoSettingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCryptoSettingsCompleted(this, new GetCryptoSettingsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GBV. D: string, the budget classification version.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GBV", RequestElementName="GBV", RequestNamespace="http://www.vendor.example/", ResponseElementName="GBVResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetBksVersion(string cS) {
            object[] results = this.Invoke("GetBksVersion", new object[] {
                        cS});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetBksVersionAsync(string cS) {
            this.GetBksVersionAsync(cS, null);
        }
        
        /// <remarks/>
        public void GetBksVersionAsync(string cS, object userState) {
            if ((this.GetBksVersionOperationCompleted == null)) {
                this.GetBksVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetBksVersionOperationCompleted);
            }
            this.InvokeAsync("GetBksVersion", new object[] {
                        cS}, this.GetBksVersionOperationCompleted, userState);
        }
        
        private void OnGetBksVersionOperationCompleted(object arg) {
            if ((this.GetBksVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetBksVersionCompleted(this, new GetBksVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GBKF. D: packed DataSet, the budget classification form.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GBKF", RequestElementName="GBKF", RequestNamespace="http://www.vendor.example/", ResponseElementName="GBKFResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetBKFields(string cS) {
            object[] results = this.Invoke("GetBKFields", new object[] {
                        cS});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetBKFieldsAsync(string cS) {
            this.GetBKFieldsAsync(cS, null);
        }
        
        /// <remarks/>
        public void GetBKFieldsAsync(string cS, object userState) {
            if ((this.GetBKFieldsOperationCompleted == null)) {
                this.GetBKFieldsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetBKFieldsOperationCompleted);
            }
            this.InvokeAsync("GetBKFields", new object[] {
                        cS}, this.GetBKFieldsOperationCompleted, userState);
        }
        
        private void OnGetBKFieldsOperationCompleted(object arg) {
            if ((this.GetBKFieldsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetBKFieldsCompleted(this, new GetBKFieldsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name CRR. D: packed string, the HTML register of documents dL.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/CRR", RequestElementName="CRR", RequestNamespace="http://www.vendor.example/", ResponseElementName="CRRResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult CreateReestrReport(string cS, string[] dL) {
            object[] results = this.Invoke("CreateReestrReport", new object[] {
                        cS,
                        dL});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void CreateReestrReportAsync(string cS, string[] dL) {
            this.CreateReestrReportAsync(cS, dL, null);
        }
        
        /// <remarks/>
        public void CreateReestrReportAsync(string cS, string[] dL, object userState) {
            if ((this.CreateReestrReportOperationCompleted == null)) {
                this.CreateReestrReportOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateReestrReportOperationCompleted);
            }
            this.InvokeAsync("CreateReestrReport", new object[] {
                        cS,
                        dL}, this.CreateReestrReportOperationCompleted, userState);
        }
        
        private void OnCreateReestrReportOperationCompleted(object arg) {
            if ((this.CreateReestrReportCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateReestrReportCompleted(this, new CreateReestrReportCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name EPD. q: packed SQL string. D: packed DataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/EPD", RequestElementName="EPD", RequestNamespace="http://www.vendor.example/", ResponseElementName="EPDResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult ExecutePackedDS(string cS, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] q) {
            object[] results = this.Invoke("ExecutePackedDS", new object[] {
                        cS,
                        q});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void ExecutePackedDSAsync(string cS, byte[] q) {
            this.ExecutePackedDSAsync(cS, q, null);
        }
        
        /// <remarks/>
        public void ExecutePackedDSAsync(string cS, byte[] q, object userState) {
            if ((this.ExecutePackedDSOperationCompleted == null)) {
                this.ExecutePackedDSOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExecutePackedDSOperationCompleted);
            }
            this.InvokeAsync("ExecutePackedDS", new object[] {
                        cS,
                        q}, this.ExecutePackedDSOperationCompleted, userState);
        }
        
        private void OnExecutePackedDSOperationCompleted(object arg) {
            if ((this.ExecutePackedDSCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExecutePackedDSCompleted(this, new ExecutePackedDSCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name EPDS. q: plain SQL string. D: packed DataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/EPDS", RequestElementName="EPDS", RequestNamespace="http://www.vendor.example/", ResponseElementName="EPDSResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult ExecutePackedDataSet(string cS, string q) {
            object[] results = this.Invoke("ExecutePackedDataSet", new object[] {
                        cS,
                        q});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void ExecutePackedDataSetAsync(string cS, string q) {
            this.ExecutePackedDataSetAsync(cS, q, null);
        }
        
        /// <remarks/>
        public void ExecutePackedDataSetAsync(string cS, string q, object userState) {
            if ((this.ExecutePackedDataSetOperationCompleted == null)) {
                this.ExecutePackedDataSetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExecutePackedDataSetOperationCompleted);
            }
            this.InvokeAsync("ExecutePackedDataSet", new object[] {
                        cS,
                        q}, this.ExecutePackedDataSetOperationCompleted, userState);
        }
        
        private void OnExecutePackedDataSetOperationCompleted(object arg) {
            if ((this.ExecutePackedDataSetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExecutePackedDataSetCompleted(this, new ExecutePackedDataSetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name ESDM. q: packed init SQL string. D: packed DataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/ESDM", RequestElementName="ESDM", RequestNamespace="http://www.vendor.example/", ResponseElementName="ESDMResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult ExecuteServiceDocModes(string cS, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] q, string oC, string m, string p1, string p2) {
            object[] results = this.Invoke("ExecuteServiceDocModes", new object[] {
                        cS,
                        q,
                        oC,
                        m,
                        p1,
                        p2});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void ExecuteServiceDocModesAsync(string cS, byte[] q, string oC, string m, string p1, string p2) {
            this.ExecuteServiceDocModesAsync(cS, q, oC, m, p1, p2, null);
        }
        
        /// <remarks/>
        public void ExecuteServiceDocModesAsync(string cS, byte[] q, string oC, string m, string p1, string p2, object userState) {
            if ((this.ExecuteServiceDocModesOperationCompleted == null)) {
                this.ExecuteServiceDocModesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExecuteServiceDocModesOperationCompleted);
            }
            this.InvokeAsync("ExecuteServiceDocModes", new object[] {
                        cS,
                        q,
                        oC,
                        m,
                        p1,
                        p2}, this.ExecuteServiceDocModesOperationCompleted, userState);
        }
        
        private void OnExecuteServiceDocModesOperationCompleted(object arg) {
            if ((this.ExecuteServiceDocModesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExecuteServiceDocModesCompleted(this, new ExecuteServiceDocModesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GANN. D: string, the auto-number mode of object cO, property cP.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GANN", RequestElementName="GANN", RequestNamespace="http://www.vendor.example/", ResponseElementName="GANNResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetAutoNumNastr(string cS, string cO, string cP) {
            object[] results = this.Invoke("GetAutoNumNastr", new object[] {
                        cS,
                        cO,
                        cP});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetAutoNumNastrAsync(string cS, string cO, string cP) {
            this.GetAutoNumNastrAsync(cS, cO, cP, null);
        }
        
        /// <remarks/>
        public void GetAutoNumNastrAsync(string cS, string cO, string cP, object userState) {
            if ((this.GetAutoNumNastrOperationCompleted == null)) {
                this.GetAutoNumNastrOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAutoNumNastrOperationCompleted);
            }
            this.InvokeAsync("GetAutoNumNastr", new object[] {
                        cS,
                        cO,
                        cP}, this.GetAutoNumNastrOperationCompleted, userState);
        }
        
        private void OnGetAutoNumNastrOperationCompleted(object arg) {
            if ((this.GetAutoNumNastrCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAutoNumNastrCompleted(this, new GetAutoNumNastrCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name NCPB. D: bool, the NASTR_CHECK_POST_BO setting.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/NCPB", RequestElementName="NCPB", RequestNamespace="http://www.vendor.example/", ResponseElementName="NCPBResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult NastrCheckPostBo(string cS) {
            object[] results = this.Invoke("NastrCheckPostBo", new object[] {
                        cS});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void NastrCheckPostBoAsync(string cS) {
            this.NastrCheckPostBoAsync(cS, null);
        }
        
        /// <remarks/>
        public void NastrCheckPostBoAsync(string cS, object userState) {
            if ((this.NastrCheckPostBoOperationCompleted == null)) {
                this.NastrCheckPostBoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNastrCheckPostBoOperationCompleted);
            }
            this.InvokeAsync("NastrCheckPostBo", new object[] {
                        cS}, this.NastrCheckPostBoOperationCompleted, userState);
        }
        
        private void OnNastrCheckPostBoOperationCompleted(object arg) {
            if ((this.NastrCheckPostBoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.NastrCheckPostBoCompleted(this, new NastrCheckPostBoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GBLT. D: packed DataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GBLT", RequestElementName="GBLT", RequestNamespace="http://www.vendor.example/", ResponseElementName="GBLTResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetBrLboTable(string cS, string l, string oC, string[] tF, [System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfString")] [System.Xml.Serialization.XmlArrayItemAttribute(NestingLevel=1)] string[][] v, string p1, string p) {
            object[] results = this.Invoke("GetBrLboTable", new object[] {
                        cS,
                        l,
                        oC,
                        tF,
                        v,
                        p1,
                        p});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetBrLboTableAsync(string cS, string l, string oC, string[] tF, string[][] v, string p1, string p) {
            this.GetBrLboTableAsync(cS, l, oC, tF, v, p1, p, null);
        }
        
        /// <remarks/>
        public void GetBrLboTableAsync(string cS, string l, string oC, string[] tF, string[][] v, string p1, string p, object userState) {
            if ((this.GetBrLboTableOperationCompleted == null)) {
                this.GetBrLboTableOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetBrLboTableOperationCompleted);
            }
            this.InvokeAsync("GetBrLboTable", new object[] {
                        cS,
                        l,
                        oC,
                        tF,
                        v,
                        p1,
                        p}, this.GetBrLboTableOperationCompleted, userState);
        }
        
        private void OnGetBrLboTableOperationCompleted(object arg) {
            if ((this.GetBrLboTableCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetBrLboTableCompleted(this, new GetBrLboTableCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name BDS. D: packed DataSet, merged into document l.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/BDS", RequestElementName="BDS", RequestNamespace="http://www.vendor.example/", ResponseElementName="BDSResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult BindDSSV(string cS, string l, string oC, string m, [System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfAnyType")] [System.Xml.Serialization.XmlArrayItemAttribute(NestingLevel=1)] object[][] p) {
            object[] results = this.Invoke("BindDSSV", new object[] {
                        cS,
                        l,
                        oC,
                        m,
                        p});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void BindDSSVAsync(string cS, string l, string oC, string m, object[][] p) {
            this.BindDSSVAsync(cS, l, oC, m, p, null);
        }
        
        /// <remarks/>
        public void BindDSSVAsync(string cS, string l, string oC, string m, object[][] p, object userState) {
            if ((this.BindDSSVOperationCompleted == null)) {
                this.BindDSSVOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBindDSSVOperationCompleted);
            }
            this.InvokeAsync("BindDSSV", new object[] {
                        cS,
                        l,
                        oC,
                        m,
                        p}, this.BindDSSVOperationCompleted, userState);
        }
        
        private void OnBindDSSVOperationCompleted(object arg) {
            if ((this.BindDSSVCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BindDSSVCompleted(this, new BindDSSVCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GNRS. D: packed DataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GNRS", RequestElementName="GNRS", RequestNamespace="http://www.vendor.example/", ResponseElementName="GNRSResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetNewReportSettings(string cS, string p0, string p1, string p2, string p3) {
            object[] results = this.Invoke("GetNewReportSettings", new object[] {
                        cS,
                        p0,
                        p1,
                        p2,
                        p3});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetNewReportSettingsAsync(string cS, string p0, string p1, string p2, string p3) {
            this.GetNewReportSettingsAsync(cS, p0, p1, p2, p3, null);
        }
        
        /// <remarks/>
        public void GetNewReportSettingsAsync(string cS, string p0, string p1, string p2, string p3, object userState) {
            if ((this.GetNewReportSettingsOperationCompleted == null)) {
                this.GetNewReportSettingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNewReportSettingsOperationCompleted);
            }
            this.InvokeAsync("GetNewReportSettings", new object[] {
                        cS,
                        p0,
                        p1,
                        p2,
                        p3}, this.GetNewReportSettingsOperationCompleted, userState);
        }
        
        private void OnGetNewReportSettingsOperationCompleted(object arg) {
            if ((this.GetNewReportSettingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetNewReportSettingsCompleted(this, new GetNewReportSettingsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GNRV. D: packed DataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GNRV", RequestElementName="GNRV", RequestNamespace="http://www.vendor.example/", ResponseElementName="GNRVResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetNewReportVariant(string cS, string p0, string p1, string p2) {
            object[] results = this.Invoke("GetNewReportVariant", new object[] {
                        cS,
                        p0,
                        p1,
                        p2});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetNewReportVariantAsync(string cS, string p0, string p1, string p2) {
            this.GetNewReportVariantAsync(cS, p0, p1, p2, null);
        }
        
        /// <remarks/>
        public void GetNewReportVariantAsync(string cS, string p0, string p1, string p2, object userState) {
            if ((this.GetNewReportVariantOperationCompleted == null)) {
                this.GetNewReportVariantOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNewReportVariantOperationCompleted);
            }
            this.InvokeAsync("GetNewReportVariant", new object[] {
                        cS,
                        p0,
                        p1,
                        p2}, this.GetNewReportVariantOperationCompleted, userState);
        }
        
        private void OnGetNewReportVariantOperationCompleted(object arg) {
            if ((this.GetNewReportVariantCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetNewReportVariantCompleted(this, new GetNewReportVariantCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GRD. D: packed DataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GRD", RequestElementName="GRD", RequestNamespace="http://www.vendor.example/", ResponseElementName="GRDResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetReportData(string p0, string p1, string p2, string p3, string p4, string p5, string p6, string p7, string p8, string p9, string p10, string p11, string p12, string p13, string p14) {
            object[] results = this.Invoke("GetReportData", new object[] {
                        p0,
                        p1,
                        p2,
                        p3,
                        p4,
                        p5,
                        p6,
                        p7,
                        p8,
                        p9,
                        p10,
                        p11,
                        p12,
                        p13,
                        p14});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetReportDataAsync(string p0, string p1, string p2, string p3, string p4, string p5, string p6, string p7, string p8, string p9, string p10, string p11, string p12, string p13, string p14) {
            this.GetReportDataAsync(p0, p1, p2, p3, p4, p5, p6, p7, p8, p9, p10, p11, p12, p13, p14, null);
        }
        
        /// <remarks/>
        public void GetReportDataAsync(string p0, string p1, string p2, string p3, string p4, string p5, string p6, string p7, string p8, string p9, string p10, string p11, string p12, string p13, string p14, object userState) {
            if ((this.GetReportDataOperationCompleted == null)) {
                this.GetReportDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetReportDataOperationCompleted);
            }
            this.InvokeAsync("GetReportData", new object[] {
                        p0,
                        p1,
                        p2,
                        p3,
                        p4,
                        p5,
                        p6,
                        p7,
                        p8,
                        p9,
                        p10,
                        p11,
                        p12,
                        p13,
                        p14}, this.GetReportDataOperationCompleted, userState);
        }
        
        private void OnGetReportDataOperationCompleted(object arg) {
            if ((this.GetReportDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetReportDataCompleted(this, new GetReportDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GOF. D: string holding an int; bit 1 forbids modification, U gives the reason.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GOF", RequestElementName="GOF", RequestNamespace="http://www.vendor.example/", ResponseElementName="GOFResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetObjectFlags(string cS, string oC, string l) {
            object[] results = this.Invoke("GetObjectFlags", new object[] {
                        cS,
                        oC,
                        l});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetObjectFlagsAsync(string cS, string oC, string l) {
            this.GetObjectFlagsAsync(cS, oC, l, null);
        }
        
        /// <remarks/>
        public void GetObjectFlagsAsync(string cS, string oC, string l, object userState) {
            if ((this.GetObjectFlagsOperationCompleted == null)) {
                this.GetObjectFlagsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetObjectFlagsOperationCompleted);
            }
            this.InvokeAsync("GetObjectFlags", new object[] {
                        cS,
                        oC,
                        l}, this.GetObjectFlagsOperationCompleted, userState);
        }
        
        private void OnGetObjectFlagsOperationCompleted(object arg) {
            if ((this.GetObjectFlagsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetObjectFlagsCompleted(this, new GetObjectFlagsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GON. D: packed string, the name of object oC.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GON", RequestElementName="GON", RequestNamespace="http://www.vendor.example/", ResponseElementName="GONResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetObjectName(string cS, string oC) {
            object[] results = this.Invoke("GetObjectName", new object[] {
                        cS,
                        oC});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetObjectNameAsync(string cS, string oC) {
            this.GetObjectNameAsync(cS, oC, null);
        }
        
        /// <remarks/>
        public void GetObjectNameAsync(string cS, string oC, object userState) {
            if ((this.GetObjectNameOperationCompleted == null)) {
                this.GetObjectNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetObjectNameOperationCompleted);
            }
            this.InvokeAsync("GetObjectName", new object[] {
                        cS,
                        oC}, this.GetObjectNameOperationCompleted, userState);
        }
        
        private void OnGetObjectNameOperationCompleted(object arg) {
            if ((this.GetObjectNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetObjectNameCompleted(this, new GetObjectNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GSS. D: packed DataSet, the search criteria.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GSS", RequestElementName="GSS", RequestNamespace="http://www.vendor.example/", ResponseElementName="GSSResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetSearchSettings(string cS, string sC, string oC) {
            object[] results = this.Invoke("GetSearchSettings", new object[] {
                        cS,
                        sC,
                        oC});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetSearchSettingsAsync(string cS, string sC, string oC) {
            this.GetSearchSettingsAsync(cS, sC, oC, null);
        }
        
        /// <remarks/>
        public void GetSearchSettingsAsync(string cS, string sC, string oC, object userState) {
            if ((this.GetSearchSettingsOperationCompleted == null)) {
                this.GetSearchSettingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSearchSettingsOperationCompleted);
            }
            this.InvokeAsync("GetSearchSettings", new object[] {
                        cS,
                        sC,
                        oC}, this.GetSearchSettingsOperationCompleted, userState);
        }
        
        private void OnGetSearchSettingsOperationCompleted(object arg) {
            if ((this.GetSearchSettingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSearchSettingsCompleted(this, new GetSearchSettingsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name SED. q: plain save script. D: packed DataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/SED", RequestElementName="SED", RequestNamespace="http://www.vendor.example/", ResponseElementName="SEDResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult SaveExecDoc(string cS, string oC, string q) {
            object[] results = this.Invoke("SaveExecDoc", new object[] {
                        cS,
                        oC,
                        q});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void SaveExecDocAsync(string cS, string oC, string q) {
            this.SaveExecDocAsync(cS, oC, q, null);
        }
        
        /// <remarks/>
        public void SaveExecDocAsync(string cS, string oC, string q, object userState) {
            if ((this.SaveExecDocOperationCompleted == null)) {
                this.SaveExecDocOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveExecDocOperationCompleted);
            }
            this.InvokeAsync("SaveExecDoc", new object[] {
                        cS,
                        oC,
                        q}, this.SaveExecDocOperationCompleted, userState);
        }
        
        private void OnSaveExecDocOperationCompleted(object arg) {
            if ((this.SaveExecDocCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveExecDocCompleted(this, new SaveExecDocCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name SAA. D: packed DataTable.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/SAA", RequestElementName="SAA", RequestNamespace="http://www.vendor.example/", ResponseElementName="SAAResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult SetAddAttr(string cS, string v) {
            object[] results = this.Invoke("SetAddAttr", new object[] {
                        cS,
                        v});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void SetAddAttrAsync(string cS, string v) {
            this.SetAddAttrAsync(cS, v, null);
        }
        
        /// <remarks/>
        public void SetAddAttrAsync(string cS, string v, object userState) {
            if ((this.SetAddAttrOperationCompleted == null)) {
                this.SetAddAttrOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetAddAttrOperationCompleted);
            }
            this.InvokeAsync("SetAddAttr", new object[] {
                        cS,
                        v}, this.SetAddAttrOperationCompleted, userState);
        }
        
        private void OnSetAddAttrOperationCompleted(object arg) {
            if ((this.SetAddAttrCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetAddAttrCompleted(this, new SetAddAttrCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GPDL. D: packed DataTable (with path, filename).
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GPDL", RequestElementName="GPDL", RequestNamespace="http://www.vendor.example/", ResponseElementName="GPDLResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetPrimaryDocumentsList(string cS, string aS, string nL) {
            object[] results = this.Invoke("GetPrimaryDocumentsList", new object[] {
                        cS,
                        aS,
                        nL});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetPrimaryDocumentsListAsync(string cS, string aS, string nL) {
            this.GetPrimaryDocumentsListAsync(cS, aS, nL, null);
        }
        
        /// <remarks/>
        public void GetPrimaryDocumentsListAsync(string cS, string aS, string nL, object userState) {
            if ((this.GetPrimaryDocumentsListOperationCompleted == null)) {
                this.GetPrimaryDocumentsListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPrimaryDocumentsListOperationCompleted);
            }
            this.InvokeAsync("GetPrimaryDocumentsList", new object[] {
                        cS,
                        aS,
                        nL}, this.GetPrimaryDocumentsListOperationCompleted, userState);
        }
        
        private void OnGetPrimaryDocumentsListOperationCompleted(object arg) {
            if ((this.GetPrimaryDocumentsListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPrimaryDocumentsListCompleted(this, new GetPrimaryDocumentsListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name GPD. D: byte[], the file at p (compressed when c).
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GPD", RequestElementName="GPD", RequestNamespace="http://www.vendor.example/", ResponseElementName="GPDResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetPrimaryDocument(string cS, string p, bool c) {
            object[] results = this.Invoke("GetPrimaryDocument", new object[] {
                        cS,
                        p,
                        c});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetPrimaryDocumentAsync(string cS, string p, bool c) {
            this.GetPrimaryDocumentAsync(cS, p, c, null);
        }
        
        /// <remarks/>
        public void GetPrimaryDocumentAsync(string cS, string p, bool c, object userState) {
            if ((this.GetPrimaryDocumentOperationCompleted == null)) {
                this.GetPrimaryDocumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPrimaryDocumentOperationCompleted);
            }
            this.InvokeAsync("GetPrimaryDocument", new object[] {
                        cS,
                        p,
                        c}, this.GetPrimaryDocumentOperationCompleted, userState);
        }
        
        private void OnGetPrimaryDocumentOperationCompleted(object arg) {
            if ((this.GetPrimaryDocumentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPrimaryDocumentCompleted(this, new GetPrimaryDocumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name RPD. ls: comma-joined links.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/RPD", RequestElementName="RPD", RequestNamespace="http://www.vendor.example/", ResponseElementName="RPDResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult RemovePrimaryDocuments(string cS, string aS, string oL, string ls) {
            object[] results = this.Invoke("RemovePrimaryDocuments", new object[] {
                        cS,
                        aS,
                        oL,
                        ls});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void RemovePrimaryDocumentsAsync(string cS, string aS, string oL, string ls) {
            this.RemovePrimaryDocumentsAsync(cS, aS, oL, ls, null);
        }
        
        /// <remarks/>
        public void RemovePrimaryDocumentsAsync(string cS, string aS, string oL, string ls, object userState) {
            if ((this.RemovePrimaryDocumentsOperationCompleted == null)) {
                this.RemovePrimaryDocumentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemovePrimaryDocumentsOperationCompleted);
            }
            this.InvokeAsync("RemovePrimaryDocuments", new object[] {
                        cS,
                        aS,
                        oL,
                        ls}, this.RemovePrimaryDocumentsOperationCompleted, userState);
        }
        
        private void OnRemovePrimaryDocumentsOperationCompleted(object arg) {
            if ((this.RemovePrimaryDocumentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemovePrimaryDocumentsCompleted(this, new RemovePrimaryDocumentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name APD. D: string, the server path of file fN; h: its hash.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/APD", RequestElementName="APD", RequestNamespace="http://www.vendor.example/", ResponseElementName="APDResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult AddPrimaryDocument(string cS, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] f, string fN, string h) {
            object[] results = this.Invoke("AddPrimaryDocument", new object[] {
                        cS,
                        f,
                        fN,
                        h});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void AddPrimaryDocumentAsync(string cS, byte[] f, string fN, string h) {
            this.AddPrimaryDocumentAsync(cS, f, fN, h, null);
        }
        
        /// <remarks/>
        public void AddPrimaryDocumentAsync(string cS, byte[] f, string fN, string h, object userState) {
            if ((this.AddPrimaryDocumentOperationCompleted == null)) {
                this.AddPrimaryDocumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddPrimaryDocumentOperationCompleted);
            }
            this.InvokeAsync("AddPrimaryDocument", new object[] {
                        cS,
                        f,
                        fN,
                        h}, this.AddPrimaryDocumentOperationCompleted, userState);
        }
        
        private void OnAddPrimaryDocumentOperationCompleted(object arg) {
            if ((this.AddPrimaryDocumentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddPrimaryDocumentCompleted(this, new AddPrimaryDocumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name APD1. Older form of AddPrimaryDocument: c tells that f is compressed.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/APD1", RequestElementName="APD1", RequestNamespace="http://www.vendor.example/", ResponseElementName="APD1Response", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.WebMethodAttribute(MessageName="AddPrimaryDocument1")]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult AddPrimaryDocument(string cS, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] f, string fN, bool c) {
            object[] results = this.Invoke("AddPrimaryDocument1", new object[] {
                        cS,
                        f,
                        fN,
                        c});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void AddPrimaryDocumentAsync(string cS, byte[] f, string fN, bool c) {
            this.AddPrimaryDocumentAsync(cS, f, fN, c, null);
        }
        
        /// <remarks/>
        public void AddPrimaryDocumentAsync(string cS, byte[] f, string fN, bool c, object userState) {
            if ((this.AddPrimaryDocument1OperationCompleted == null)) {
                this.AddPrimaryDocument1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddPrimaryDocument1OperationCompleted);
            }
            this.InvokeAsync("AddPrimaryDocument1", new object[] {
                        cS,
                        f,
                        fN,
                        c}, this.AddPrimaryDocument1OperationCompleted, userState);
        }
        
        private void OnAddPrimaryDocument1OperationCompleted(object arg) {
            if ((this.AddPrimaryDocument1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddPrimaryDocument1Completed(this, new AddPrimaryDocument1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name APDP. D: string, the name for the next part; after the last part (e) the server path.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/APDP", RequestElementName="APDP", RequestNamespace="http://www.vendor.example/", ResponseElementName="APDPResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult AddPrimaryDocumentByPart(string cS, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] f, string fN, bool b, bool e, string h) {
            object[] results = this.Invoke("AddPrimaryDocumentByPart", new object[] {
                        cS,
                        f,
                        fN,
                        b,
                        e,
                        h});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void AddPrimaryDocumentByPartAsync(string cS, byte[] f, string fN, bool b, bool e, string h) {
            this.AddPrimaryDocumentByPartAsync(cS, f, fN, b, e, h, null);
        }
        
        /// <remarks/>
        public void AddPrimaryDocumentByPartAsync(string cS, byte[] f, string fN, bool b, bool e, string h, object userState) {
            if ((this.AddPrimaryDocumentByPartOperationCompleted == null)) {
                this.AddPrimaryDocumentByPartOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddPrimaryDocumentByPartOperationCompleted);
            }
            this.InvokeAsync("AddPrimaryDocumentByPart", new object[] {
                        cS,
                        f,
                        fN,
                        b,
                        e,
                        h}, this.AddPrimaryDocumentByPartOperationCompleted, userState);
        }
        
        private void OnAddPrimaryDocumentByPartOperationCompleted(object arg) {
            if ((this.AddPrimaryDocumentByPartCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddPrimaryDocumentByPartCompleted(this, new AddPrimaryDocumentByPartCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire name CAPP. D: bool, whether files may be sent in parts.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/CAPP", RequestElementName="CAPP", RequestNamespace="http://www.vendor.example/", ResponseElementName="CAPPResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult CanAddPrimaryByPart() {
            object[] results = this.Invoke("CanAddPrimaryByPart", new object[0]);
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <remarks/>
        public void CanAddPrimaryByPartAsync() {
            this.CanAddPrimaryByPartAsync(null);
        }
        
        /// <remarks/>
        public void CanAddPrimaryByPartAsync(object userState) {
            if ((this.CanAddPrimaryByPartOperationCompleted == null)) {
                this.CanAddPrimaryByPartOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCanAddPrimaryByPartOperationCompleted);
            }
            this.InvokeAsync("CanAddPrimaryByPart", new object[0], this.CanAddPrimaryByPartOperationCompleted, userState);
        }
        
        private void OnCanAddPrimaryByPartOperationCompleted(object arg) {
            if ((this.CanAddPrimaryByPartCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CanAddPrimaryByPartCompleted(this, new CanAddPrimaryByPartCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
