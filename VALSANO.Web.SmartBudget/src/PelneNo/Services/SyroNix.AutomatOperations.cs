/*
 * Client-side SOAP proxy calls for a set of remote operations, each of which answers with a
 * ServerQueryResult. For each operation, a synchronous method puts its arguments into an object
 * array in declaration order and passes it to SoapHttpClientProtocol.Invoke. Invoke reads that
 * method's SoapDocumentMethod attribute, sends a wrapped, literal request and returns the
 * deserialized response parts, and element 0 is cast to ServerQueryResult. The asynchronous pairs
 * hand the same arguments to InvokeAsync with a SendOrPostCallback that is created once per
 * operation and then cached in a field. A private handler turns the resulting
 * InvokeCompletedEventArgs into an operation-specific args object and raises the matching
 * Completed event. Apart from those cached callbacks, the only state shared between calls is what
 * the inherited client object holds, such as its Url.
 */
namespace PelneNo.Services {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    public partial class SyroNix : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <summary>
        /// Passes a null userState. The completed event for this call therefore carries null in
        /// UserState, and that value cannot tell it apart from any other call started with null.
        /// </summary>
        public void GetPropertyValueAsync(string cS, string[] ps) {
            this.GetPropertyValueAsync(cS, ps, null);
        }
        
        /// <summary>
        /// Returns as soon as the request is queued. The outcome arrives later through
        /// OnGetPropertyValueOperationCompleted and then the GetPropertyValueCompleted event, with
        /// the caller's userState handed back so the response can be matched to its request.
        /// </summary>
        public void GetPropertyValueAsync(string cS, string[] ps, object userState) {
            // The delegate is built on the first asynchronous call and reused by every later call
            // on this instance. It is bound to this object and holds no per-request data, so
            // sharing it across concurrent calls carries no request state over.
            if ((this.GetPropertyValueOperationCompleted == null)) {
                this.GetPropertyValueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPropertyValueOperationCompleted);
            }
            // The base class finds the operation's SOAP metadata by this name string, so it has to
            // match the attributed method for the operation. The array order (cS, then ps) has to
            // match that method's parameter order, because arguments are mapped by position.
            this.InvokeAsync("GetPropertyValue", new object[] {
                        cS,
                        ps}, this.GetPropertyValueOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when the base class finishes the request. arg is the InvokeCompletedEventArgs that
        /// InvokeAsync produced, which holds the results array, any exception, the cancel flag and
        /// the caller's userState.
        /// </summary>
        private void OnGetPropertyValueOperationCompleted(object arg) {
            // If nothing is subscribed, the completed call is discarded here, including any error
            // it carried, and no exception reaches the caller.
            if ((this.GetPropertyValueCompleted != null)) {
                // This cast relies on the handler being registered only through InvokeAsync, which
                // delivers InvokeCompletedEventArgs to its completion callback.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // A failed or cancelled call still raises this event. The failure is reported only
                // through the Error and Cancelled values copied into the new args, so subscribers
                // have to check them before using Results.
                this.GetPropertyValueCompleted(this, new GetPropertyValueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The SOAP action and the request and response element names are short codes, not the C#
        /// method name, and the server matches the request by them. Literal use with wrapped style
        /// means cS and ps are written as child elements of RsPrVl, named after the C# parameters,
        /// so renaming a parameter changes the XML that is sent.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.allabex.example/RsPrVl", RequestElementName="RsPrVl", RequestNamespace="http://www.allabex.example/", ResponseElementName="RsPrVlResponse", ResponseNamespace="http://www.allabex.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult ResetPropertyValue(string cS, string[] ps) {
            // Invoke blocks the calling thread until the reply arrives. A SOAP fault from the
            // server surfaces as a SoapException and a transport failure as a WebException, so
            // this method has no error value of its own to check.
            object[] results = this.Invoke("ResetPropertyValue", new object[] {
                        cS,
                        ps});
            // The reply has a single return part, the SQR element. Because the return attribute
            // marks it IsNullable, a nil SQR deserializes to null and this cast passes null
            // through to the caller.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Same as the three-argument overload with userState set to null, so this call cannot be
        /// singled out by UserState when its ResetPropertyValueCompleted event fires.
        /// </summary>
        public void ResetPropertyValueAsync(string cS, string[] ps) {
            this.ResetPropertyValueAsync(cS, ps, null);
        }
        
        /// <summary>
        /// Sends exactly what the synchronous ResetPropertyValue sends. The difference is that the
        /// outcome goes to ResetPropertyValueCompleted instead of being returned, so the calling
        /// thread is not blocked while the server works.
        /// </summary>
        public void ResetPropertyValueAsync(string cS, string[] ps, object userState) {
            // This operation uses its own callback field, separate from every other operation's,
            // so a reset completion can never be routed to another operation's event.
            if ((this.ResetPropertyValueOperationCompleted == null)) {
                this.ResetPropertyValueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnResetPropertyValueOperationCompleted);
            }
            // "ResetPropertyValue" matches the attributed synchronous method above, so the
            // asynchronous request uses the same RsPrVl action and element names as the blocking
            // call.
            this.InvokeAsync("ResetPropertyValue", new object[] {
                        cS,
                        ps}, this.ResetPropertyValueOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the generic completion into ResetPropertyValueCompletedEventArgs, keeping the
        /// raw results array so the event args can read the ServerQueryResult from it.
        /// </summary>
        private void OnResetPropertyValueOperationCompleted(object arg) {
            if ((this.ResetPropertyValueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The userState given to ResetPropertyValueAsync comes back unchanged here. With
                // two resets in flight, that value is the only way for a subscriber to tell which
                // reply belongs to which request.
                this.ResetPropertyValueCompleted(this, new ResetPropertyValueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The RsPrVsAl action differs from RsPrVl, so this call and ResetPropertyValue reach
        /// different server operations even though their C# parameter lists (cS, ps) are identical.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.allabex.example/RsPrVsAl", RequestElementName="RsPrVsAl", RequestNamespace="http://www.allabex.example/", ResponseElementName="RsPrVsAlResponse", ResponseNamespace="http://www.allabex.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult ResetPropValueAll(string cS, string[] ps) {
            // The object array mirrors the parameter list. Swapping cS and ps here would send each
            // value under the other's element name without any error on this side.
            object[] results = this.Invoke("ResetPropValueAll", new object[] {
                        cS,
                        ps});
            // Same single SQR return part as the other operations, so a nil reply yields null here
            // instead of an exception.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState to the four-member overload below.
        /// </summary>
        public void ResetPropValueAllAsync(string cS, string[] ps) {
            this.ResetPropValueAllAsync(cS, ps, null);
        }
        
        /// <summary>
        /// If this is called again before an earlier call completes, each completion raises
        /// ResetPropValueAllCompleted separately, and only userState tells the results apart.
        /// </summary>
        public void ResetPropValueAllAsync(string cS, string[] ps, object userState) {
            // Checked on every call, but the delegate is assigned only once. After that, the field
            // already refers to OnResetPropValueAllOperationCompleted.
            if ((this.ResetPropValueAllOperationCompleted == null)) {
                this.ResetPropValueAllOperationCompleted = new System.Threading.SendOrPostCallback(this.OnResetPropValueAllOperationCompleted);
            }
            // The operation name has to stay in step with the synchronous ResetPropValueAll
            // method; if one were renamed without the other, the base class could not find the
            // metadata for the asynchronous call.
            this.InvokeAsync("ResetPropValueAll", new object[] {
                        cS,
                        ps}, this.ResetPropValueAllOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on completion of a ResetPropValueAll request and does nothing more than wrap the
        /// outcome for ResetPropValueAllCompleted subscribers.
        /// </summary>
        private void OnResetPropValueAllOperationCompleted(object arg) {
            if ((this.ResetPropValueAllCompleted != null)) {
                // The base class builds this object, so the cast cannot meet another args type
                // while the callback is only registered through InvokeAsync.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ResetPropValueAllCompleted(this, new ResetPropValueAllCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The GOpDt request carries three string children (cS, dC and pC), each named after its C#
        /// parameter.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.allabex.example/GOpDt", RequestElementName="GOpDt", RequestNamespace="http://www.allabex.example/", ResponseElementName="GOpDtResponse", ResponseNamespace="http://www.allabex.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetOperData(string cS, string dC, string pC) {
            // The three strings are placed in declaration order. A null string argument is still
            // sent, because the array always has three members.
            object[] results = this.Invoke("GetOperData", new object[] {
                        cS,
                        dC,
                        pC});
            // Returns whatever the GOpDtResponse SQR element deserializes to, which is null when
            // that element is nil.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Passes the same three strings on with a null userState, so the completion cannot be
        /// matched by state.
        /// </summary>
        public void GetOperDataAsync(string cS, string dC, string pC) {
            this.GetOperDataAsync(cS, dC, pC, null);
        }
        
        /// <summary>
        /// The non-blocking form of GetOperData. Its outcome, including any SoapException-style
        /// failure, arrives in Error on the GetOperDataCompleted event instead of being thrown to
        /// this caller.
        /// </summary>
        public void GetOperDataAsync(string cS, string dC, string pC, object userState) {
            // The check avoids allocating a new delegate for every call. Only the first
            // GetOperDataAsync call on an instance creates it.
            if ((this.GetOperDataOperationCompleted == null)) {
                this.GetOperDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetOperDataOperationCompleted);
            }
            // The three-member array has to match the synchronous GetOperData parameter order: cS,
            // dC, pC.
            this.InvokeAsync("GetOperData", new object[] {
                        cS,
                        dC,
                        pC}, this.GetOperDataOperationCompleted, userState);
        }
        
        /// <summary>
        /// Bridges the base class's generic completion to the strongly typed GetOperDataCompleted
        /// event.
        /// </summary>
        private void OnGetOperDataOperationCompleted(object arg) {
            if ((this.GetOperDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The results array passed here is the same one the synchronous path indexes at 0,
                // so the event args see the identical ServerQueryResult.
                this.GetOperDataCompleted(this, new GetOperDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// DlOp takes four parts, and the last one, oD, is a string array serialized as repeated
        /// child content of its element, not as a single string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.allabex.example/DlOp", RequestElementName="DlOp", RequestNamespace="http://www.allabex.example/", ResponseElementName="DlOpResponse", ResponseNamespace="http://www.allabex.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult OperDelete(string cS, string aN, string dC, string[] oD) {
            // The mix of scalar strings and the oD array travels in one object array. Only the
            // position of each member determines which request element it fills.
            object[] results = this.Invoke("OperDelete", new object[] {
                        cS,
                        aN,
                        dC,
                        oD});
            // The deletion's reply, if any, is in the SQR part. A nil SQR gives null here, which
            // this method does not distinguish from any other outcome.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Same four arguments with a null userState. This suits callers that start a single delete
        /// and do not need to correlate replies.
        /// </summary>
        public void OperDeleteAsync(string cS, string aN, string dC, string[] oD) {
            this.OperDeleteAsync(cS, aN, dC, oD, null);
        }
        
        /// <summary>
        /// Queues the delete and returns immediately, so the caller has to wait for
        /// OperDeleteCompleted before acting on its outcome.
        /// </summary>
        public void OperDeleteAsync(string cS, string aN, string dC, string[] oD, object userState) {
            // The callback is created on the first asynchronous delete and kept in the field for
            // every later one on this instance.
            if ((this.OperDeleteOperationCompleted == null)) {
                this.OperDeleteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnOperDeleteOperationCompleted);
            }
            // The argument order (cS, aN, dC, oD) follows the synchronous OperDelete exactly,
            // which is what the base class uses to serialize each value.
            this.InvokeAsync("OperDelete", new object[] {
                        cS,
                        aN,
                        dC,
                        oD}, this.OperDeleteOperationCompleted, userState);
        }
        
        /// <summary>
        /// Hands a finished delete to OperDeleteCompleted. If that event has no handlers, the reply
        /// is dropped.
        /// </summary>
        private void OnOperDeleteOperationCompleted(object arg) {
            if ((this.OperDeleteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error, Cancelled and UserState are copied as received, so a subscriber sees
                // exactly what the base class reported for this request.
                this.OperDeleteCompleted(this, new OperDeleteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// DlOpIt is a separate action from DlOp and takes just two strings, cS and ln, as children
        /// of the DlOpIt element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.allabex.example/DlOpIt", RequestElementName="DlOpIt", RequestNamespace="http://www.allabex.example/", ResponseElementName="DlOpItResponse", ResponseNamespace="http://www.allabex.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult DeleteOperItem(string cS, string ln) {
            // A two-member argument array; ln travels as the second child element.
            object[] results = this.Invoke("DeleteOperItem", new object[] {
                        cS,
                        ln});
            // The result is read from the first response part only; this operation defines no
            // other out values.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Null-userState shortcut for the two-string delete.
        /// </summary>
        public void DeleteOperItemAsync(string cS, string ln) {
            this.DeleteOperItemAsync(cS, ln, null);
        }
        
        /// <summary>
        /// Asynchronous counterpart of DeleteOperItem. The reply is delivered through
        /// OnDeleteOperItemOperationCompleted, never returned from this method.
        /// </summary>
        public void DeleteOperItemAsync(string cS, string ln, object userState) {
            if ((this.DeleteOperItemOperationCompleted == null)) {
                this.DeleteOperItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteOperItemOperationCompleted);
            }
            // "DeleteOperItem" ties this call to the DlOpIt attribute above through the
            // synchronous method of that name.
            this.InvokeAsync("DeleteOperItem", new object[] {
                        cS,
                        ln}, this.DeleteOperItemOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps a finished DeleteOperItem request for its own event type,
        /// DeleteOperItemCompletedEventArgs.
        /// </summary>
        private void OnDeleteOperItemOperationCompleted(object arg) {
            if ((this.DeleteOperItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // This event fires whether the call succeeded or failed; Error being non-null is
                // the only sign of a failure here.
                this.DeleteOperItemCompleted(this, new DeleteOperItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// In the InOp request, the string array oP comes last, after the scalar strings cS, aId
        /// and dcId.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.allabex.example/InOp", RequestElementName="InOp", RequestNamespace="http://www.allabex.example/", ResponseElementName="InOpResponse", ResponseNamespace="http://www.allabex.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult InsertOperation(string cS, string aId, string dcId, string[] oP) {
            // Positions 0 to 3 are cS, aId, dcId and oP. Reordering the C# parameters without
            // reordering this array would mismatch the serialized elements.
            object[] results = this.Invoke("InsertOperation", new object[] {
                        cS,
                        aId,
                        dcId,
                        oP});
            // As with the other operations, a nil SQR in InOpResponse becomes null.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards to the five-argument overload with a null userState.
        /// </summary>
        public void InsertOperationAsync(string cS, string aId, string dcId, string[] oP) {
            this.InsertOperationAsync(cS, aId, dcId, oP, null);
        }
        
        /// <summary>
        /// Starts the insert without blocking, and the outcome is delivered to
        /// InsertOperationCompleted. This method returns before the server has processed anything.
        /// </summary>
        public void InsertOperationAsync(string cS, string aId, string dcId, string[] oP, object userState) {
            // Lazily creates the delegate for this operation. The repeated word in the field name
            // comes from the operation name InsertOperation followed by the OperationCompleted
            // suffix used by every field here.
            if ((this.InsertOperationOperationCompleted == null)) {
                this.InsertOperationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnInsertOperationOperationCompleted);
            }
            // Sends the same four values as the synchronous InsertOperation, in the same order.
            this.InvokeAsync("InsertOperation", new object[] {
                        cS,
                        aId,
                        dcId,
                        oP}, this.InsertOperationOperationCompleted, userState);
        }
        
        /// <summary>
        /// Handles completion of an InsertOperation request and raises InsertOperationCompleted
        /// only when it has subscribers.
        /// </summary>
        private void OnInsertOperationOperationCompleted(object arg) {
            if ((this.InsertOperationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The caller's userState is returned untouched, so an object passed to
                // InsertOperationAsync can be used to find the related insert when this fires.
                this.InsertOperationCompleted(this, new InsertOperationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GCnChs uses four scalar strings (cS, dC, aN and ln). Note that dC comes before aN here,
        /// unlike the order in OperDelete.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.allabex.example/GCnChs", RequestElementName="GCnChs", RequestNamespace="http://www.allabex.example/", ResponseElementName="GCnChsResponse", ResponseNamespace="http://www.allabex.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetConditionCheckedCodes(string cS, string dC, string aN, string ln) {
            // The array follows this method's own parameter order (cS, dC, aN, ln), not the order
            // used by other operations that share some of these names.
            object[] results = this.Invoke("GetConditionCheckedCodes", new object[] {
                        cS,
                        dC,
                        aN,
                        ln});
            // The cast fails with an InvalidCastException only if the first response part is of
            // another non-null type. A null value passes through.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Passes the four strings on with a null userState.
        /// </summary>
        public void GetConditionCheckedCodesAsync(string cS, string dC, string aN, string ln) {
            this.GetConditionCheckedCodesAsync(cS, dC, aN, ln, null);
        }
        
        /// <summary>
        /// Non-blocking request for GetConditionCheckedCodes. The ServerQueryResult arrives through
        /// the GetConditionCheckedCodesCompleted event args.
        /// </summary>
        public void GetConditionCheckedCodesAsync(string cS, string dC, string aN, string ln, object userState) {
            if ((this.GetConditionCheckedCodesOperationCompleted == null)) {
                this.GetConditionCheckedCodesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetConditionCheckedCodesOperationCompleted);
            }
            // The order dC before aN has to match the synchronous method, otherwise the two values
            // would be sent under each other's element names.
            this.InvokeAsync("GetConditionCheckedCodes", new object[] {
                        cS,
                        dC,
                        aN,
                        ln}, this.GetConditionCheckedCodesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Routes a finished GetConditionCheckedCodes request to its strongly typed event.
        /// </summary>
        private void OnGetConditionCheckedCodesOperationCompleted(object arg) {
            if ((this.GetConditionCheckedCodesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // As in every handler in this class, invokeArgs.Results is forwarded whole, and
                // the event args type decides how to read the result from it.
                this.GetConditionCheckedCodesCompleted(this, new GetConditionCheckedCodesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// InFn has four parts. chO is the only array among them and is sent last.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.allabex.example/InFn", RequestElementName="InFn", RequestNamespace="http://www.allabex.example/", ResponseElementName="InFnResponse", ResponseNamespace="http://www.allabex.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult FuncInsert(string cS, string fT, string pLn, string[] chO) {
            // The value fT is sent second and pLn third, following the parameter list.
            object[] results = this.Invoke("FuncInsert", new object[] {
                        cS,
                        fT,
                        pLn,
                        chO});
            // Returns the InFnResponse SQR content, or null when it is nil.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Null-userState overload for FuncInsert.
        /// </summary>
        public void FuncInsertAsync(string cS, string fT, string pLn, string[] chO) {
            this.FuncInsertAsync(cS, fT, pLn, chO, null);
        }
        
        /// <summary>
        /// Same request as FuncInsert, with the reply delivered to FuncInsertCompleted together
        /// with userState.
        /// </summary>
        public void FuncInsertAsync(string cS, string fT, string pLn, string[] chO, object userState) {
            if ((this.FuncInsertOperationCompleted == null)) {
                this.FuncInsertOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFuncInsertOperationCompleted);
            }
            // The argument array is built again for each call. Mutating chO after this call
            // returns but before the request is serialized could affect what is sent, since the
            // array reference is passed, not a copy.
            this.InvokeAsync("FuncInsert", new object[] {
                        cS,
                        fT,
                        pLn,
                        chO}, this.FuncInsertOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises FuncInsertCompleted for a finished FuncInsert request when it has subscribers.
        /// </summary>
        private void OnFuncInsertOperationCompleted(object arg) {
            if ((this.FuncInsertCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FuncInsertCompleted(this, new FuncInsertCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// UpFn puts oId right after cS, followed by fT and pLn. FuncInsert, by contrast, has no
        /// oId and sends an array last.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.allabex.example/UpFn", RequestElementName="UpFn", RequestNamespace="http://www.allabex.example/", ResponseElementName="UpFnResponse", ResponseNamespace="http://www.allabex.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult FuncUpdate(string cS, string oId, string fT, string pLn) {
            // Four strings in declaration order: cS, oId, fT, pLn.
            object[] results = this.Invoke("FuncUpdate", new object[] {
                        cS,
                        oId,
                        fT,
                        pLn});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards to the overload that takes a userState, passing null.
        /// </summary>
        public void FuncUpdateAsync(string cS, string oId, string fT, string pLn) {
            this.FuncUpdateAsync(cS, oId, fT, pLn, null);
        }
        
        /// <summary>
        /// Asynchronous FuncUpdate. Completion goes through OnFuncUpdateOperationCompleted to
        /// FuncUpdateCompleted.
        /// </summary>
        public void FuncUpdateAsync(string cS, string oId, string fT, string pLn, object userState) {
            if ((this.FuncUpdateOperationCompleted == null)) {
                this.FuncUpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFuncUpdateOperationCompleted);
            }
            this.InvokeAsync("FuncUpdate", new object[] {
                        cS,
                        oId,
                        fT,
                        pLn}, this.FuncUpdateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the finished FuncUpdate request for its own args type.
        /// </summary>
        private void OnFuncUpdateOperationCompleted(object arg) {
            if ((this.FuncUpdateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FuncUpdateCompleted(this, new FuncUpdateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// InCn carries two string arrays (cVls and chs) between cS and pLn. Each array is
        /// serialized under its own parameter-named element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.allabex.example/InCn", RequestElementName="InCn", RequestNamespace="http://www.allabex.example/", ResponseElementName="InCnResponse", ResponseNamespace="http://www.allabex.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult InsertCondition(string cS, string[] cVls, string[] chs, string pLn) {
            // The two arrays sit at positions 1 and 2. Swapping them would send each array's items
            // under the other's element name without any error.
            object[] results = this.Invoke("InsertCondition", new object[] {
                        cS,
                        cVls,
                        chs,
                        pLn});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Null-userState shortcut for InsertCondition.
        /// </summary>
        public void InsertConditionAsync(string cS, string[] cVls, string[] chs, string pLn) {
            this.InsertConditionAsync(cS, cVls, chs, pLn, null);
        }
        
        /// <summary>
        /// Sends the same two arrays as InsertCondition, without blocking the caller.
        /// </summary>
        public void InsertConditionAsync(string cS, string[] cVls, string[] chs, string pLn, object userState) {
            if ((this.InsertConditionOperationCompleted == null)) {
                this.InsertConditionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnInsertConditionOperationCompleted);
            }
            // The order cS, cVls, chs, pLn has to follow the synchronous InsertCondition.
            this.InvokeAsync("InsertCondition", new object[] {
                        cS,
                        cVls,
                        chs,
                        pLn}, this.InsertConditionOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises InsertConditionCompleted with the reply, error, cancel flag and userState of the
        /// finished call.
        /// </summary>
        private void OnInsertConditionOperationCompleted(object arg) {
            if ((this.InsertConditionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.InsertConditionCompleted(this, new InsertConditionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// UpCn has five parts. It is InCn's list with oId inserted right after cS.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.allabex.example/UpCn", RequestElementName="UpCn", RequestNamespace="http://www.allabex.example/", ResponseElementName="UpCnResponse", ResponseNamespace="http://www.allabex.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult UpdateCondition(string cS, string oId, string[] cVls, string[] chs, string pLn) {
            // Five members, with oId at position 1, which shifts cVls, chs and pLn one place later
            // than in InsertCondition.
            object[] results = this.Invoke("UpdateCondition", new object[] {
                        cS,
                        oId,
                        cVls,
                        chs,
                        pLn});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards all five arguments with a null userState.
        /// </summary>
        public void UpdateConditionAsync(string cS, string oId, string[] cVls, string[] chs, string pLn) {
            this.UpdateConditionAsync(cS, oId, cVls, chs, pLn, null);
        }
        
        /// <summary>
        /// Non-blocking UpdateCondition. This is the widest asynchronous overload here, taking five
        /// arguments plus userState.
        /// </summary>
        public void UpdateConditionAsync(string cS, string oId, string[] cVls, string[] chs, string pLn, object userState) {
            if ((this.UpdateConditionOperationCompleted == null)) {
                this.UpdateConditionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateConditionOperationCompleted);
            }
            // The five-member array has to keep the synchronous UpdateCondition order for the
            // values to land in the right elements.
            this.InvokeAsync("UpdateCondition", new object[] {
                        cS,
                        oId,
                        cVls,
                        chs,
                        pLn}, this.UpdateConditionOperationCompleted, userState);
        }
        
        /// <summary>
        /// Delivers a finished UpdateCondition request to UpdateConditionCompleted.
        /// </summary>
        private void OnUpdateConditionOperationCompleted(object arg) {
            if ((this.UpdateConditionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateConditionCompleted(this, new UpdateConditionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GnAu sends three strings (cS, aN, dC). Whatever it generates comes back inside the SQR
        /// part like every other reply here.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.allabex.example/GnAu", RequestElementName="GnAu", RequestNamespace="http://www.allabex.example/", ResponseElementName="GnAuResponse", ResponseNamespace="http://www.allabex.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GenerateAutomatSql(string cS, string aN, string dC) {
            // Positions 0 to 2 are cS, aN and dC.
            object[] results = this.Invoke("GenerateAutomatSql", new object[] {
                        cS,
                        aN,
                        dC});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Null-userState shortcut for GenerateAutomatSql.
        /// </summary>
        public void GenerateAutomatSqlAsync(string cS, string aN, string dC) {
            this.GenerateAutomatSqlAsync(cS, aN, dC, null);
        }
        
        /// <summary>
        /// Starts GenerateAutomatSql and returns immediately. The generated content is read from
        /// GenerateAutomatSqlCompleted.
        /// </summary>
        public void GenerateAutomatSqlAsync(string cS, string aN, string dC, object userState) {
            if ((this.GenerateAutomatSqlOperationCompleted == null)) {
                this.GenerateAutomatSqlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGenerateAutomatSqlOperationCompleted);
            }
            this.InvokeAsync("GenerateAutomatSql", new object[] {
                        cS,
                        aN,
                        dC}, this.GenerateAutomatSqlOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps a finished GenerateAutomatSql call for its event.
        /// </summary>
        private void OnGenerateAutomatSqlOperationCompleted(object arg) {
            if ((this.GenerateAutomatSqlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GenerateAutomatSqlCompleted(this, new GenerateAutomatSqlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// ExAu ends with a bool, alEx, which the serializer writes as the XML Schema boolean
        /// literal true or false.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.allabex.example/ExAu", RequestElementName="ExAu", RequestNamespace="http://www.allabex.example/", ResponseElementName="ExAuResponse", ResponseNamespace="http://www.allabex.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult ExportAutomat(string cS, string aN, string dC, string[] lns, bool alEx) {
            // alEx is boxed into the object array. For example, ExportAutomat("a","b","c",new
            // string[0],true) sends five parts, the last one reading true.
            object[] results = this.Invoke("ExportAutomat", new object[] {
                        cS,
                        aN,
                        dC,
                        lns,
                        alEx});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards all five values, including alEx, with a null userState.
        /// </summary>
        public void ExportAutomatAsync(string cS, string aN, string dC, string[] lns, bool alEx) {
            this.ExportAutomatAsync(cS, aN, dC, lns, alEx, null);
        }
        
        /// <summary>
        /// Non-blocking ExportAutomat. The bool is boxed into the array just as in the synchronous
        /// path.
        /// </summary>
        public void ExportAutomatAsync(string cS, string aN, string dC, string[] lns, bool alEx, object userState) {
            if ((this.ExportAutomatOperationCompleted == null)) {
                this.ExportAutomatOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExportAutomatOperationCompleted);
            }
            this.InvokeAsync("ExportAutomat", new object[] {
                        cS,
                        aN,
                        dC,
                        lns,
                        alEx}, this.ExportAutomatOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ExportAutomatCompleted for a finished export when it has subscribers.
        /// </summary>
        private void OnExportAutomatOperationCompleted(object arg) {
            if ((this.ExportAutomatCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExportAutomatCompleted(this, new ExportAutomatCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// ImAu sends the string imDt as a single string element, with the bool rp last.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.allabex.example/ImAu", RequestElementName="ImAu", RequestNamespace="http://www.allabex.example/", ResponseElementName="ImAuResponse", ResponseNamespace="http://www.allabex.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult ImportAutomat(string cS, string aN, string dC, string imDt, bool rp) {
            // The order cS, aN, dC, imDt, rp decides which element each value fills. rp is boxed
            // as a bool.
            object[] results = this.Invoke("ImportAutomat", new object[] {
                        cS,
                        aN,
                        dC,
                        imDt,
                        rp});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Null-userState overload for ImportAutomat.
        /// </summary>
        public void ImportAutomatAsync(string cS, string aN, string dC, string imDt, bool rp) {
            this.ImportAutomatAsync(cS, aN, dC, imDt, rp, null);
        }
        
        /// <summary>
        /// Asynchronous ImportAutomat. The reply arrives through ImportAutomatCompleted.
        /// </summary>
        public void ImportAutomatAsync(string cS, string aN, string dC, string imDt, bool rp, object userState) {
            if ((this.ImportAutomatOperationCompleted == null)) {
                this.ImportAutomatOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImportAutomatOperationCompleted);
            }
            this.InvokeAsync("ImportAutomat", new object[] {
                        cS,
                        aN,
                        dC,
                        imDt,
                        rp}, this.ImportAutomatOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps a finished import for ImportAutomatCompletedEventArgs.
        /// </summary>
        private void OnImportAutomatOperationCompleted(object arg) {
            if ((this.ImportAutomatCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ImportAutomatCompleted(this, new ImportAutomatCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GFmDt takes four strings, ending with uId.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.allabex.example/GFmDt", RequestElementName="GFmDt", RequestNamespace="http://www.allabex.example/", ResponseElementName="GFmDtResponse", ResponseNamespace="http://www.allabex.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetFmtData(string cS, string dC, string pC, string uId) {
            // The array order is cS, dC, pC, uId.
            object[] results = this.Invoke("GetFmtData", new object[] {
                        cS,
                        dC,
                        pC,
                        uId});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void GetFmtDataAsync(string cS, string dC, string pC, string uId) {
            this.GetFmtDataAsync(cS, dC, pC, uId, null);
        }
        
        /// <summary>
        /// Non-blocking GetFmtData, which reports through GetFmtDataCompleted.
        /// </summary>
        public void GetFmtDataAsync(string cS, string dC, string pC, string uId, object userState) {
            if ((this.GetFmtDataOperationCompleted == null)) {
                this.GetFmtDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFmtDataOperationCompleted);
            }
            this.InvokeAsync("GetFmtData", new object[] {
                        cS,
                        dC,
                        pC,
                        uId}, this.GetFmtDataOperationCompleted, userState);
        }
        
        /// <summary>
        /// Hands a finished GetFmtData call to its typed event.
        /// </summary>
        private void OnGetFmtDataOperationCompleted(object arg) {
            if ((this.GetFmtDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFmtDataCompleted(this, new GetFmtDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// SvFmPrQId sends qId in the third position, where GetFmtData sends pC, and uId stays
        /// last.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.allabex.example/SvFmPrQId", RequestElementName="SvFmPrQId", RequestNamespace="http://www.allabex.example/", ResponseElementName="SvFmPrQIdResponse", ResponseNamespace="http://www.allabex.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult SetFmtQueryId(string cS, string dC, string qId, string uId) {
            // Four strings: cS, dC, qId, uId.
            object[] results = this.Invoke("SetFmtQueryId", new object[] {
                        cS,
                        dC,
                        qId,
                        uId});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Null-userState shortcut for SetFmtQueryId.
        /// </summary>
        public void SetFmtQueryIdAsync(string cS, string dC, string qId, string uId) {
            this.SetFmtQueryIdAsync(cS, dC, qId, uId, null);
        }
        
        /// <summary>
        /// Asynchronous SetFmtQueryId, which reports through SetFmtQueryIdCompleted.
        /// </summary>
        public void SetFmtQueryIdAsync(string cS, string dC, string qId, string uId, object userState) {
            if ((this.SetFmtQueryIdOperationCompleted == null)) {
                this.SetFmtQueryIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetFmtQueryIdOperationCompleted);
            }
            this.InvokeAsync("SetFmtQueryId", new object[] {
                        cS,
                        dC,
                        qId,
                        uId}, this.SetFmtQueryIdOperationCompleted, userState);
        }
        
        /// <summary>
        /// Routes a finished SetFmtQueryId request to its event.
        /// </summary>
        private void OnSetFmtQueryIdOperationCompleted(object arg) {
            if ((this.SetFmtQueryIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetFmtQueryIdCompleted(this, new SetFmtQueryIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// StFmDt places the string array fmD fourth, between pC and uId, so the array is not the
        /// last part in this request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.allabex.example/StFmDt", RequestElementName="StFmDt", RequestNamespace="http://www.allabex.example/", ResponseElementName="StFmDtResponse", ResponseNamespace="http://www.allabex.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult SaveFmtPrim(string cS, string dC, string pC, string[] fmD, string uId) {
            // Five members, with fmD at position 3 and uId at position 4.
            object[] results = this.Invoke("SaveFmtPrim", new object[] {
                        cS,
                        dC,
                        pC,
                        fmD,
                        uId});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards all five values with a null userState.
        /// </summary>
        public void SaveFmtPrimAsync(string cS, string dC, string pC, string[] fmD, string uId) {
            this.SaveFmtPrimAsync(cS, dC, pC, fmD, uId, null);
        }
        
        /// <summary>
        /// Non-blocking SaveFmtPrim. It sends the same five values and reports through
        /// SaveFmtPrimCompleted.
        /// </summary>
        public void SaveFmtPrimAsync(string cS, string dC, string pC, string[] fmD, string uId, object userState) {
            if ((this.SaveFmtPrimOperationCompleted == null)) {
                this.SaveFmtPrimOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveFmtPrimOperationCompleted);
            }
            this.InvokeAsync("SaveFmtPrim", new object[] {
                        cS,
                        dC,
                        pC,
                        fmD,
                        uId}, this.SaveFmtPrimOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps a finished SaveFmtPrim call for its event.
        /// </summary>
        private void OnSaveFmtPrimOperationCompleted(object arg) {
            if ((this.SaveFmtPrimCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveFmtPrimCompleted(this, new SaveFmtPrimCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// ExFmPr takes only cS and the string array exP.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.allabex.example/ExFmPr", RequestElementName="ExFmPr", RequestNamespace="http://www.allabex.example/", ResponseElementName="ExFmPrResponse", ResponseNamespace="http://www.allabex.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult ExportFmtPrim(string cS, string[] exP) {
            // A two-member array: cS first, then exP.
            object[] results = this.Invoke("ExportFmtPrim", new object[] {
                        cS,
                        exP});
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Null-userState shortcut for ExportFmtPrim.
        /// </summary>
        public void ExportFmtPrimAsync(string cS, string[] exP) {
            this.ExportFmtPrimAsync(cS, exP, null);
        }
        
        /// <summary>
        /// Asynchronous ExportFmtPrim. It lazily creates its callback and reports through
        /// ExportFmtPrimCompleted.
        /// </summary>
        public void ExportFmtPrimAsync(string cS, string[] exP, object userState) {
            if ((this.ExportFmtPrimOperationCompleted == null)) {
                this.ExportFmtPrimOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExportFmtPrimOperationCompleted);
            }
            this.InvokeAsync("ExportFmtPrim", new object[] {
                        cS,
                        exP}, this.ExportFmtPrimOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ExportFmtPrimCompleted when it has subscribers. This is the last of the operation
        /// handlers, and all of them follow the same cast-and-forward sequence.
        /// </summary>
        private void OnExportFmtPrimOperationCompleted(object arg) {
            if ((this.ExportFmtPrimCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExportFmtPrimCompleted(this, new ExportFmtPrimCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
