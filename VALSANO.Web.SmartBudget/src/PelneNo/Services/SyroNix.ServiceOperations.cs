/*
 * Client-side proxy operations for a SOAP web service, built on the SoapHttpClientProtocol base
 * class. Each remote operation appears as a blocking method and as a pair of asynchronous
 * starters. The blocking method passes its arguments, in declared order, to Invoke. Invoke
 * serializes them as document/literal wrapped XML, posts the request and returns the deserialized
 * reply as an object array; the method casts the first element of that array to its return type.
 * Each async starter creates its operation's SendOrPostCallback on first use and hands it to
 * InvokeAsync. That callback wraps the base class's InvokeCompletedEventArgs in an
 * operation-specific args type and raises the operation's Completed event. Every operation except
 * LogTest and ShowAdditionalData returns a ServerQueryResult.
 */
namespace PelneNo.Services {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    public partial class SyroNix : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <summary>
        /// Invoke reads this attribute. The first argument becomes the SOAPAction header. Literal
        /// use with the Wrapped style puts each parameter as a child element inside one wrapper
        /// element in the given namespace. With no RequestElementName, the wrapper is named after
        /// the method, LogTest, and with no return attribute the reply value is read from an
        /// element named LogTestResult.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/LogTest", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string LogTest() {
            // Invoke finds this method's metadata through the string name, so the string must
            // match the C# method name exactly; renaming one without the other makes every call
            // fail. The empty array means the request wrapper has no child elements. On a SOAP
            // fault Invoke throws SoapException, and on an HTTP failure WebException, so no value
            // is returned in either case.
            object[] results = this.Invoke("LogTest", new object[0]);
            // The reply array holds the return value first, followed by any out parameters. This
            // operation has none, so index 0 is the only entry read.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the call with a null userState. The base class keys outstanding calls by
        /// userState, so a second call through this overload, started before the first finishes, is
        /// rejected with an exception. Overlapping calls need distinct userState objects passed
        /// through the other overload.
        /// </summary>
        public void LogTestAsync() {
            this.LogTestAsync(null);
        }
        
        /// <summary>
        /// userState identifies this one call. It comes back as UserState in the completed event
        /// args and is the key CancelAsync uses to cancel the call, so each outstanding call needs
        /// its own object.
        /// </summary>
        public void LogTestAsync(object userState) {
            // The callback delegate is created on the first async LogTest call and kept in
            // LogTestOperationCompleted, so later calls reuse the same delegate instead of
            // allocating a new one each time.
            if ((this.LogTestOperationCompleted == null)) {
                this.LogTestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLogTestOperationCompleted);
            }
            // InvokeAsync returns at once. When the reply, a fault or a cancellation arrives, the
            // base class calls LogTestOperationCompleted through the synchronization context that
            // was current at this call, so under a UI context the completion runs on the thread
            // that started it.
            this.InvokeAsync("LogTest", new object[0], this.LogTestOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs once for each finished LogTest call. arg is the InvokeCompletedEventArgs that the
        /// base class passes to the callback, which is what the cast below relies on.
        /// </summary>
        private void OnLogTestOperationCompleted(object arg) {
            // With no subscriber to LogTestCompleted, the result is dropped without notice, and so
            // is any Error. Callers of the async overloads must subscribe before starting a call
            // to learn how it ended.
            if ((this.LogTestCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are copied into the operation-specific
                // args. The proxy itself is passed as sender, so one handler can tell apart calls
                // from several proxy instances, while UserState tells apart calls on one instance.
                this.LogTestCompleted(this, new LogTestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// RequestElementName and ResponseElementName override the defaults, so this operation
        /// travels as a SAD wrapper and comes back inside SADResponse. The C# name
        /// ShowAdditionalData is used only to locate this method inside Invoke.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/SAD", RequestElementName="SAD", RequestNamespace="http://www.vendor.example/", ResponseElementName="SADResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SADResult")]
        public bool ShowAdditionalData(string cS) {
            // cS is the single argument and becomes the only child element, cS, of the SAD
            // wrapper. Because of the return attribute above, Invoke reads the answer from the
            // SADResult element.
            object[] results = this.Invoke("ShowAdditionalData", new object[] {
                        cS});
            // This operation returns a bool, so results[0] is unboxed rather than cast to a
            // reference type. The XML boolean text true, false, 1 or 0 maps to it.
            return ((bool)(results[0]));
        }
        
        public void ShowAdditionalDataAsync(string cS) {
            // Passes a null userState, so only one call through this overload can be outstanding
            // at a time, as with LogTestAsync.
            this.ShowAdditionalDataAsync(cS, null);
        }
        
        public void ShowAdditionalDataAsync(string cS, object userState) {
            // ShowAdditionalDataOperationCompleted is created once, on first use, and shared by
            // every later async call of this operation.
            if ((this.ShowAdditionalDataOperationCompleted == null)) {
                this.ShowAdditionalDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnShowAdditionalDataOperationCompleted);
            }
            // InvokeAsync takes its XML settings from the synchronous ShowAdditionalData method,
            // found by this name, so the SAD element names apply here as well even though this
            // overload carries no attributes.
            this.InvokeAsync("ShowAdditionalData", new object[] {
                        cS}, this.ShowAdditionalDataOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ShowAdditionalDataCompleted only when it has subscribers; the typed args carry
        /// the same four values as the base args.
        /// </summary>
        private void OnShowAdditionalDataOperationCompleted(object arg) {
            if ((this.ShowAdditionalDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ShowAdditionalDataCompleted(this, new ShowAdditionalDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The reply element is named SQR and marked IsNullable. A reply whose SQR element carries
        /// xsi:nil therefore deserializes to null, and MakeWork returns null instead of throwing.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/MW", RequestElementName="MW", RequestNamespace="http://www.vendor.example/", ResponseElementName="MWResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult MakeWork(string cS, bool cU, bool cT, bool chP) {
            // The four arguments go out as child elements cS, cU, cT and chP in this order. Each
            // bool is written as text, so cU set to true becomes element cU with the text true.
            object[] results = this.Invoke("MakeWork", new object[] {
                        cS,
                        cU,
                        cT,
                        chP});
            // Casting a null reference to ServerQueryResult succeeds, so a nil SQR reaches the
            // caller as null and must be checked before use.
            return ((ServerQueryResult)(results[0]));
        }
        
        public void MakeWorkAsync(string cS, bool cU, bool cT, bool chP) {
            // Null userState: a second overlapping MakeWork call through this overload is rejected
            // by the base class.
            this.MakeWorkAsync(cS, cU, cT, chP, null);
        }
        
        /// <summary>
        /// The argument order here must match the synchronous MakeWork signature, because
        /// InvokeAsync maps the array positions to that method's parameters.
        /// </summary>
        public void MakeWorkAsync(string cS, bool cU, bool cT, bool chP, object userState) {
            if ((this.MakeWorkOperationCompleted == null)) {
                this.MakeWorkOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMakeWorkOperationCompleted);
            }
            // The same four values, in the same order as in MakeWork, so the request XML is
            // identical to the synchronous call's.
            this.InvokeAsync("MakeWork", new object[] {
                        cS,
                        cU,
                        cT,
                        chP}, this.MakeWorkOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion for MakeWork. A fault arrives here as Error rather than as a thrown
        /// exception, because the async path does not throw it to the caller.
        /// </summary>
        private void OnMakeWorkOperationCompleted(object arg) {
            if ((this.MakeWorkCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.MakeWorkCompleted(this, new MakeWorkCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// CheckCacheVersion travels as CCV. Like every operation returning ServerQueryResult, it
        /// reads its reply from a nullable SQR element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/CCV", RequestElementName="CCV", RequestNamespace="http://www.vendor.example/", ResponseElementName="CCVResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult CheckCacheVersion(string cS, int vn) {
            // vn is an int, written as decimal text in element vn; for example, 42 becomes element
            // vn with the text 42. A negative value keeps its minus sign.
            object[] results = this.Invoke("CheckCacheVersion", new object[] {
                        cS,
                        vn});
            // A nil SQR element comes back as null here as well.
            return ((ServerQueryResult)(results[0]));
        }
        
        public void CheckCacheVersionAsync(string cS, int vn) {
            // Null userState; overlapping calls through this overload clash in the base class.
            this.CheckCacheVersionAsync(cS, vn, null);
        }
        
        public void CheckCacheVersionAsync(string cS, int vn, object userState) {
            // CheckCacheVersionOperationCompleted is created once and reused for each later call.
            if ((this.CheckCacheVersionOperationCompleted == null)) {
                this.CheckCacheVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheckCacheVersionOperationCompleted);
            }
            // Position 0 is cS and position 1 is vn, matching the synchronous signature that
            // InvokeAsync uses to serialize them.
            this.InvokeAsync("CheckCacheVersion", new object[] {
                        cS,
                        vn}, this.CheckCacheVersionOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises CheckCacheVersionCompleted with this proxy as sender when it has subscribers.
        /// </summary>
        private void OnCheckCacheVersionOperationCompleted(object arg) {
            if ((this.CheckCacheVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CheckCacheVersionCompleted(this, new CheckCacheVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// RemovePrimaryFiles travels as RmPf. Its byte array parameter carries DataType
        /// base64Binary, so the bytes travel as base64 text inside element cPs.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/RmPf", RequestElementName="RmPf", RequestNamespace="http://www.vendor.example/", ResponseElementName="RmPfResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult RemovePrimaryFiles(string cS, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] cPs) {
            // cPs is base64 encoded; for example, the bytes 1, 2, 3 become the text AQID. Every 3
            // bytes become 4 characters, so a large array grows by about a third on the wire.
            object[] results = this.Invoke("RemovePrimaryFiles", new object[] {
                        cS,
                        cPs});
            // A nil SQR reply becomes null here as well.
            return ((ServerQueryResult)(results[0]));
        }
        
        public void RemovePrimaryFilesAsync(string cS, byte[] cPs) {
            // Null userState, with the same one-outstanding-call limit as the other
            // parameterless-state overloads.
            this.RemovePrimaryFilesAsync(cS, cPs, null);
        }
        
        /// <summary>
        /// This overload has no XmlElement attribute on cPs. The base64 encoding still applies,
        /// because InvokeAsync reads the serialization settings from the synchronous
        /// RemovePrimaryFiles method.
        /// </summary>
        public void RemovePrimaryFilesAsync(string cS, byte[] cPs, object userState) {
            if ((this.RemovePrimaryFilesOperationCompleted == null)) {
                this.RemovePrimaryFilesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemovePrimaryFilesOperationCompleted);
            }
            // cS and cPs must keep this order to line up with the synchronous signature.
            this.InvokeAsync("RemovePrimaryFiles", new object[] {
                        cS,
                        cPs}, this.RemovePrimaryFilesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion for RemovePrimaryFiles. With no subscriber, the outcome of the call,
        /// including any failure, is not seen by anyone.
        /// </summary>
        private void OnRemovePrimaryFilesOperationCompleted(object arg) {
            if ((this.RemovePrimaryFilesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemovePrimaryFilesCompleted(this, new RemovePrimaryFilesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetSumMoving travels as GSM. Its jagged string array d has two XmlArrayItem attributes
        /// that name the elements at each nesting depth.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GSM", RequestElementName="GSM", RequestNamespace="http://www.vendor.example/", ResponseElementName="GSMResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetSumMoving(string cS, string l, string[] bk, [System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfString")] [System.Xml.Serialization.XmlArrayItemAttribute(NestingLevel=1)] string[][] d, string dS) {
            // The arguments are sent in the order cS, l, bk, d, dS. With the attributes above, d
            // equal to [["a","b"],["c"]] becomes element d holding two ArrayOfString elements: the
            // first has string children a and b, the second has c. bk becomes element bk with one
            // string child for each entry.
            object[] results = this.Invoke("GetSumMoving", new object[] {
                        cS,
                        l,
                        bk,
                        d,
                        dS});
            // A nil SQR reply is returned as null.
            return ((ServerQueryResult)(results[0]));
        }
        
        public void GetSumMovingAsync(string cS, string l, string[] bk, string[][] d, string dS) {
            // Null userState; only one call through this overload can be outstanding at a time.
            this.GetSumMovingAsync(cS, l, bk, d, dS, null);
        }
        
        /// <summary>
        /// The async overload has no array attributes on d. The nested element names still follow
        /// the synchronous GetSumMoving method, whose metadata InvokeAsync uses.
        /// </summary>
        public void GetSumMovingAsync(string cS, string l, string[] bk, string[][] d, string dS, object userState) {
            if ((this.GetSumMovingOperationCompleted == null)) {
                this.GetSumMovingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSumMovingOperationCompleted);
            }
            // Five arguments, in the same order as the synchronous call.
            this.InvokeAsync("GetSumMoving", new object[] {
                        cS,
                        l,
                        bk,
                        d,
                        dS}, this.GetSumMovingOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetSumMovingCompleted when it has subscribers.
        /// </summary>
        private void OnGetSumMovingOperationCompleted(object arg) {
            if ((this.GetSumMovingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSumMovingCompleted(this, new GetSumMovingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetAdditionalInfoData travels on the wire as GASd, so traces on the service side show
        /// GASd and GASdResponse, not the C# name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GASd", RequestElementName="GASd", RequestNamespace="http://www.vendor.example/", ResponseElementName="GASdResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetAdditionalInfoData(string cS, string m, string p) {
            // Three string arguments, sent as elements cS, m and p in this order.
            object[] results = this.Invoke("GetAdditionalInfoData", new object[] {
                        cS,
                        m,
                        p});
            // A nil SQR reply is returned as null.
            return ((ServerQueryResult)(results[0]));
        }
        
        public void GetAdditionalInfoDataAsync(string cS, string m, string p) {
            // Null userState, so overlapping calls through this overload clash in the base class.
            this.GetAdditionalInfoDataAsync(cS, m, p, null);
        }
        
        /// <summary>
        /// The parameter array order must match the synchronous GetAdditionalInfoData signature.
        /// </summary>
        public void GetAdditionalInfoDataAsync(string cS, string m, string p, object userState) {
            if ((this.GetAdditionalInfoDataOperationCompleted == null)) {
                this.GetAdditionalInfoDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAdditionalInfoDataOperationCompleted);
            }
            this.InvokeAsync("GetAdditionalInfoData", new object[] {
                        cS,
                        m,
                        p}, this.GetAdditionalInfoDataOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetAdditionalInfoDataCompleted when it has subscribers.
        /// </summary>
        private void OnGetAdditionalInfoDataOperationCompleted(object arg) {
            if ((this.GetAdditionalInfoDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAdditionalInfoDataCompleted(this, new GetAdditionalInfoDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// ExecuteServiceMode travels as ESM, with three strings and one flat string array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/ESM", RequestElementName="ESM", RequestNamespace="http://www.vendor.example/", ResponseElementName="ESMResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult ExecuteServiceMode(string cS, string d, string m, string[] l) {
            // l becomes element l with one string child for each entry, and an empty array gives
            // an empty l element. The order is cS, d, m, l.
            object[] results = this.Invoke("ExecuteServiceMode", new object[] {
                        cS,
                        d,
                        m,
                        l});
            // A nil SQR reply is returned as null.
            return ((ServerQueryResult)(results[0]));
        }
        
        public void ExecuteServiceModeAsync(string cS, string d, string m, string[] l) {
            // Null userState; one outstanding call at a time through this overload.
            this.ExecuteServiceModeAsync(cS, d, m, l, null);
        }
        
        /// <summary>
        /// The array below must list the values in the order of the synchronous ExecuteServiceMode
        /// signature.
        /// </summary>
        public void ExecuteServiceModeAsync(string cS, string d, string m, string[] l, object userState) {
            if ((this.ExecuteServiceModeOperationCompleted == null)) {
                this.ExecuteServiceModeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExecuteServiceModeOperationCompleted);
            }
            this.InvokeAsync("ExecuteServiceMode", new object[] {
                        cS,
                        d,
                        m,
                        l}, this.ExecuteServiceModeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ExecuteServiceModeCompleted when it has subscribers.
        /// </summary>
        private void OnExecuteServiceModeOperationCompleted(object arg) {
            if ((this.ExecuteServiceModeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExecuteServiceModeCompleted(this, new ExecuteServiceModeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetBreakReason travels as GBR and returns its reply in a nullable SQR element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GBR", RequestElementName="GBR", RequestNamespace="http://www.vendor.example/", ResponseElementName="GBRResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetBreakReason(string cS, string dC, string[] l) {
            // Sent as elements cS, dC and l, where l holds one string child for each array entry.
            object[] results = this.Invoke("GetBreakReason", new object[] {
                        cS,
                        dC,
                        l});
            // A nil SQR reply is returned as null.
            return ((ServerQueryResult)(results[0]));
        }
        
        public void GetBreakReasonAsync(string cS, string dC, string[] l) {
            // Null userState; overlapping calls through this overload are rejected.
            this.GetBreakReasonAsync(cS, dC, l, null);
        }
        
        /// <summary>
        /// The values are listed in the same order as in the synchronous GetBreakReason.
        /// </summary>
        public void GetBreakReasonAsync(string cS, string dC, string[] l, object userState) {
            if ((this.GetBreakReasonOperationCompleted == null)) {
                this.GetBreakReasonOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetBreakReasonOperationCompleted);
            }
            this.InvokeAsync("GetBreakReason", new object[] {
                        cS,
                        dC,
                        l}, this.GetBreakReasonOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetBreakReasonCompleted when it has subscribers.
        /// </summary>
        private void OnGetBreakReasonOperationCompleted(object arg) {
            if ((this.GetBreakReasonCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetBreakReasonCompleted(this, new GetBreakReasonCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// SetBreakReason travels as SBR. Its string array l is the second parameter here, while it
        /// is the third in GetBreakReason.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/SBR", RequestElementName="SBR", RequestNamespace="http://www.vendor.example/", ResponseElementName="SBRResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult SetBreakReason(string cS, string[] l, string r) {
            // Sent as elements cS, l and r. l carries one string child for each entry.
            object[] results = this.Invoke("SetBreakReason", new object[] {
                        cS,
                        l,
                        r});
            // A nil SQR reply is returned as null.
            return ((ServerQueryResult)(results[0]));
        }
        
        public void SetBreakReasonAsync(string cS, string[] l, string r) {
            // Null userState; only one call through this overload can be outstanding.
            this.SetBreakReasonAsync(cS, l, r, null);
        }
        
        /// <summary>
        /// The positions must match the synchronous SetBreakReason signature: cS, l, r.
        /// </summary>
        public void SetBreakReasonAsync(string cS, string[] l, string r, object userState) {
            if ((this.SetBreakReasonOperationCompleted == null)) {
                this.SetBreakReasonOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetBreakReasonOperationCompleted);
            }
            this.InvokeAsync("SetBreakReason", new object[] {
                        cS,
                        l,
                        r}, this.SetBreakReasonOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises SetBreakReasonCompleted when it has subscribers.
        /// </summary>
        private void OnSetBreakReasonOperationCompleted(object arg) {
            if ((this.SetBreakReasonCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetBreakReasonCompleted(this, new SetBreakReasonCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// EvaluateLsState travels as ELS. Its jagged array vs uses the same two-level naming as d
        /// in GetSumMoving: ArrayOfString for each inner array and string for each value.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/ELS", RequestElementName="ELS", RequestNamespace="http://www.vendor.example/", ResponseElementName="ELSResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult EvaluateLsState(string cS, string l, [System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfString")] [System.Xml.Serialization.XmlArrayItemAttribute(NestingLevel=1)] string[][] vs, string dS, bool iS) {
            // Sent in the order cS, l, vs, dS, iS. For example, vs equal to [["x"]] becomes
            // element vs holding one ArrayOfString with a single string child x, and iS is written
            // as true or false.
            object[] results = this.Invoke("EvaluateLsState", new object[] {
                        cS,
                        l,
                        vs,
                        dS,
                        iS});
            // A nil SQR reply is returned as null.
            return ((ServerQueryResult)(results[0]));
        }
        
        public void EvaluateLsStateAsync(string cS, string l, string[][] vs, string dS, bool iS) {
            // Null userState; overlapping calls through this overload clash in the base class.
            this.EvaluateLsStateAsync(cS, l, vs, dS, iS, null);
        }
        
        /// <summary>
        /// The element names for vs come from the synchronous EvaluateLsState method, even though
        /// this overload has no attributes.
        /// </summary>
        public void EvaluateLsStateAsync(string cS, string l, string[][] vs, string dS, bool iS, object userState) {
            if ((this.EvaluateLsStateOperationCompleted == null)) {
                this.EvaluateLsStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEvaluateLsStateOperationCompleted);
            }
            this.InvokeAsync("EvaluateLsState", new object[] {
                        cS,
                        l,
                        vs,
                        dS,
                        iS}, this.EvaluateLsStateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises EvaluateLsStateCompleted when it has subscribers.
        /// </summary>
        private void OnEvaluateLsStateOperationCompleted(object arg) {
            if ((this.EvaluateLsStateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EvaluateLsStateCompleted(this, new EvaluateLsStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetRBSAccount travels as GRA with four string parameters.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GRA", RequestElementName="GRA", RequestNamespace="http://www.vendor.example/", ResponseElementName="GRAResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetRBSAccount(string cS, string nC, string nA, string oC) {
            // All four arguments are strings, so passing them in the wrong order still compiles.
            // They are sent as elements cS, nC, nA and oC in this order.
            object[] results = this.Invoke("GetRBSAccount", new object[] {
                        cS,
                        nC,
                        nA,
                        oC});
            // A nil SQR reply is returned as null.
            return ((ServerQueryResult)(results[0]));
        }
        
        public void GetRBSAccountAsync(string cS, string nC, string nA, string oC) {
            // Null userState; one outstanding call at a time through this overload.
            this.GetRBSAccountAsync(cS, nC, nA, oC, null);
        }
        
        /// <summary>
        /// The order below must match the synchronous GetRBSAccount signature.
        /// </summary>
        public void GetRBSAccountAsync(string cS, string nC, string nA, string oC, object userState) {
            if ((this.GetRBSAccountOperationCompleted == null)) {
                this.GetRBSAccountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRBSAccountOperationCompleted);
            }
            this.InvokeAsync("GetRBSAccount", new object[] {
                        cS,
                        nC,
                        nA,
                        oC}, this.GetRBSAccountOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetRBSAccountCompleted when it has subscribers.
        /// </summary>
        private void OnGetRBSAccountOperationCompleted(object arg) {
            if ((this.GetRBSAccountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRBSAccountCompleted(this, new GetRBSAccountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetComplexData travels as GCD and takes only cS.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GCD", RequestElementName="GCD", RequestNamespace="http://www.vendor.example/", ResponseElementName="GCDResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetComplexData(string cS) {
            // The GCD wrapper has cS as its only child element.
            object[] results = this.Invoke("GetComplexData", new object[] {
                        cS});
            // A nil SQR reply is returned as null.
            return ((ServerQueryResult)(results[0]));
        }
        
        public void GetComplexDataAsync(string cS) {
            // Null userState; overlapping calls through this overload are rejected.
            this.GetComplexDataAsync(cS, null);
        }
        
        /// <summary>
        /// InvokeAsync finds the GCD settings through the name GetComplexData.
        /// </summary>
        public void GetComplexDataAsync(string cS, object userState) {
            if ((this.GetComplexDataOperationCompleted == null)) {
                this.GetComplexDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetComplexDataOperationCompleted);
            }
            this.InvokeAsync("GetComplexData", new object[] {
                        cS}, this.GetComplexDataOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetComplexDataCompleted when it has subscribers.
        /// </summary>
        private void OnGetComplexDataOperationCompleted(object arg) {
            if ((this.GetComplexDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetComplexDataCompleted(this, new GetComplexDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetInitMethod travels as GIM with two string parameters.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GIM", RequestElementName="GIM", RequestNamespace="http://www.vendor.example/", ResponseElementName="GIMResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetInitMethod(string cS, string oC) {
            // Sent as elements cS and oC in this order.
            object[] results = this.Invoke("GetInitMethod", new object[] {
                        cS,
                        oC});
            // A nil SQR reply is returned as null.
            return ((ServerQueryResult)(results[0]));
        }
        
        public void GetInitMethodAsync(string cS, string oC) {
            // Null userState; one outstanding call at a time through this overload.
            this.GetInitMethodAsync(cS, oC, null);
        }
        
        /// <summary>
        /// Both values must stay in the order of the synchronous signature.
        /// </summary>
        public void GetInitMethodAsync(string cS, string oC, object userState) {
            if ((this.GetInitMethodOperationCompleted == null)) {
                this.GetInitMethodOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetInitMethodOperationCompleted);
            }
            this.InvokeAsync("GetInitMethod", new object[] {
                        cS,
                        oC}, this.GetInitMethodOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetInitMethodCompleted when it has subscribers.
        /// </summary>
        private void OnGetInitMethodOperationCompleted(object arg) {
            if ((this.GetInitMethodCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetInitMethodCompleted(this, new GetInitMethodCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetPpBoData travels as GPBD and takes seven strings.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GPBD", RequestElementName="GPBD", RequestNamespace="http://www.vendor.example/", ResponseElementName="GPBDResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetPpBoData(string cS, string cD, string lnb, string c1, string a1, string c2, string a2) {
            // All seven arguments are strings, so the compiler cannot catch values passed in the
            // wrong order. Each lands in the element named by its position: cS, cD, lnb, c1, a1,
            // c2, a2.
            object[] results = this.Invoke("GetPpBoData", new object[] {
                        cS,
                        cD,
                        lnb,
                        c1,
                        a1,
                        c2,
                        a2});
            // A nil SQR reply is returned as null.
            return ((ServerQueryResult)(results[0]));
        }
        
        public void GetPpBoDataAsync(string cS, string cD, string lnb, string c1, string a1, string c2, string a2) {
            // Null userState; overlapping calls through this overload clash in the base class.
            this.GetPpBoDataAsync(cS, cD, lnb, c1, a1, c2, a2, null);
        }
        
        /// <summary>
        /// The array order must match the synchronous GetPpBoData signature exactly.
        /// </summary>
        public void GetPpBoDataAsync(string cS, string cD, string lnb, string c1, string a1, string c2, string a2, object userState) {
            if ((this.GetPpBoDataOperationCompleted == null)) {
                this.GetPpBoDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPpBoDataOperationCompleted);
            }
            this.InvokeAsync("GetPpBoData", new object[] {
                        cS,
                        cD,
                        lnb,
                        c1,
                        a1,
                        c2,
                        a2}, this.GetPpBoDataOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetPpBoDataCompleted when it has subscribers.
        /// </summary>
        private void OnGetPpBoDataOperationCompleted(object arg) {
            if ((this.GetPpBoDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPpBoDataCompleted(this, new GetPpBoDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetBoData travels as GBD. Its third element is named lB, which differs from the lnb
        /// element of GetPpBoData.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GBD", RequestElementName="GBD", RequestNamespace="http://www.vendor.example/", ResponseElementName="GBDResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetBoData(string cS, string cD, string lB) {
            // Sent as elements cS, cD and lB in this order.
            object[] results = this.Invoke("GetBoData", new object[] {
                        cS,
                        cD,
                        lB});
            // A nil SQR reply is returned as null.
            return ((ServerQueryResult)(results[0]));
        }
        
        public void GetBoDataAsync(string cS, string cD, string lB) {
            // Null userState; one outstanding call at a time through this overload.
            this.GetBoDataAsync(cS, cD, lB, null);
        }
        
        /// <summary>
        /// The values must follow the order of the synchronous GetBoData signature.
        /// </summary>
        public void GetBoDataAsync(string cS, string cD, string lB, object userState) {
            if ((this.GetBoDataOperationCompleted == null)) {
                this.GetBoDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetBoDataOperationCompleted);
            }
            this.InvokeAsync("GetBoData", new object[] {
                        cS,
                        cD,
                        lB}, this.GetBoDataOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetBoDataCompleted when it has subscribers.
        /// </summary>
        private void OnGetBoDataOperationCompleted(object arg) {
            if ((this.GetBoDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetBoDataCompleted(this, new GetBoDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Date_Vd_Change travels as DVC and takes only cS.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/DVC", RequestElementName="DVC", RequestNamespace="http://www.vendor.example/", ResponseElementName="DVCResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult Date_Vd_Change(string cS) {
            // The string passed to Invoke must keep the underscores of the method name
            // Date_Vd_Change, because the metadata lookup uses it verbatim.
            object[] results = this.Invoke("Date_Vd_Change", new object[] {
                        cS});
            // A nil SQR reply is returned as null.
            return ((ServerQueryResult)(results[0]));
        }
        
        public void Date_Vd_ChangeAsync(string cS) {
            // Null userState; overlapping calls through this overload are rejected.
            this.Date_Vd_ChangeAsync(cS, null);
        }
        
        /// <summary>
        /// InvokeAsync also looks up the synchronous method by the exact name Date_Vd_Change.
        /// </summary>
        public void Date_Vd_ChangeAsync(string cS, object userState) {
            if ((this.Date_Vd_ChangeOperationCompleted == null)) {
                this.Date_Vd_ChangeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDate_Vd_ChangeOperationCompleted);
            }
            this.InvokeAsync("Date_Vd_Change", new object[] {
                        cS}, this.Date_Vd_ChangeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises Date_Vd_ChangeCompleted when it has subscribers.
        /// </summary>
        private void OnDate_Vd_ChangeOperationCompleted(object arg) {
            if ((this.Date_Vd_ChangeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Date_Vd_ChangeCompleted(this, new Date_Vd_ChangeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetStateBoSchema travels as GSBS. Its bool comes before the string l.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GSBS", RequestElementName="GSBS", RequestNamespace="http://www.vendor.example/", ResponseElementName="GSBSResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetStateBoSchema(string cS, bool iS, string l) {
            // Sent as elements cS, iS and l in this order, with iS written as true or false.
            object[] results = this.Invoke("GetStateBoSchema", new object[] {
                        cS,
                        iS,
                        l});
            // A nil SQR reply is returned as null.
            return ((ServerQueryResult)(results[0]));
        }
        
        public void GetStateBoSchemaAsync(string cS, bool iS, string l) {
            // Null userState; one outstanding call at a time through this overload.
            this.GetStateBoSchemaAsync(cS, iS, l, null);
        }
        
        /// <summary>
        /// The order below must match the synchronous GetStateBoSchema signature.
        /// </summary>
        public void GetStateBoSchemaAsync(string cS, bool iS, string l, object userState) {
            if ((this.GetStateBoSchemaOperationCompleted == null)) {
                this.GetStateBoSchemaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetStateBoSchemaOperationCompleted);
            }
            this.InvokeAsync("GetStateBoSchema", new object[] {
                        cS,
                        iS,
                        l}, this.GetStateBoSchemaOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetStateBoSchemaCompleted when it has subscribers.
        /// </summary>
        private void OnGetStateBoSchemaOperationCompleted(object arg) {
            if ((this.GetStateBoSchemaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetStateBoSchemaCompleted(this, new GetStateBoSchemaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// These are field-like events: handlers added with += are all called, in subscription
        /// order, whenever an event is raised.
        /// </summary>
        public event CheckSignLevelCompletedEventHandler CheckSignLevelCompleted;
        
        public event CheckRevocationListCompletedEventHandler CheckRevocationListCompleted;
        
        public event SaveAuttonomSignCompletedEventHandler SaveAuttonomSignCompleted;
    }
}
