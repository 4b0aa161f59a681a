/*
 * Adds typed SOAP client methods to the SyroNix class. Each method packs its arguments into an
 * object array in declaration order, passes it to SoapHttpClientProtocol.Invoke under its method
 * name or MessageName, and casts the first result element to the declared return type. Invoke
 * builds the request from the method's attributes, so the SOAP action, the request and response
 * element names, the parameter names and the return element name must stay as the service expects.
 * In the wrapped literal body the parameter names become element names. Calls are synchronous, and
 * a SOAP fault or transport error comes out of Invoke as an exception.
 */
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
        
        /// <summary>
        /// Wire name TC. Checks the service (and, when tD, the database as the cS user). "KSS::OK" on success, else "code::text".
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/TC", RequestElementName="TC", RequestNamespace="http://www.vendor.example/", ResponseElementName="TCResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("TCResult")]
        public string TestConnection(string cS, bool tD) {
            // Sends cS and tD as children of the TC element, named after the parameters. Renaming
            // either C# parameter changes the element the service receives.
            object[] results = this.Invoke("TestConnection", new object[] {
                        cS,
                        tD});
            // With no out or ref parameters, the result array holds only the TCResult value. It is
            // null when the response carries no such element.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Wire name TSC. Tries the database login of cS. Rt: SUCCESS, LOGIN FAILED or FAILED; Er: the error text.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/TSC", RequestElementName="TSC", RequestNamespace="http://www.vendor.example/", ResponseElementName="TSCResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("TSCResult")]
        public SqCnTrOb TestSqlConnection(string cS) {
            // Sends the single argument cS. The answer is deserialized into SqCnTrOb according to
            // that type's XML mapping.
            object[] results = this.Invoke("TestSqlConnection", new object[] {
                        cS});
            // Null when the response has no TSCResult element.
            return ((SqCnTrOb)(results[0]));
        }
        
        /// <summary>
        /// Wire name GV. Dotted version of the service; the client asks for an update when it is newer than its own.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GV", RequestElementName="GV", RequestNamespace="http://www.vendor.example/", ResponseElementName="GVResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GVResult")]
        public string GetVersion() {
            // There are no parameters, so an empty array is passed and the request is an empty GV
            // element.
            object[] results = this.Invoke("GetVersion", new object[0]);
            // The string as the service sent it, or null if the GVResult element is absent.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Wire name GNT. D: packed DataTable of navigator nodes (LINK, LINK_SELF, NAME, OBJ_CODE, IMAGE_N, IMAGE_NEXP).
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GNT", RequestElementName="GNT", RequestNamespace="http://www.vendor.example/", ResponseElementName="GNTResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetNavigatorTree(string cS) {
            // Only cS is sent. The node table comes back packed inside the result, not as an
            // element of its own.
            object[] results = this.Invoke("GetNavigatorTree", new object[] {
                        cS});
            // The SQR element is nillable, so a nil result deserializes to null and must be
            // checked before D is read.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GTB. D: packed DataSet, Tables[0] buttons, Tables[1] sub-buttons. tT: "1" view, "2" edit.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GTB", RequestElementName="GTB", RequestNamespace="http://www.vendor.example/", ResponseElementName="GTBResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetToolBar(string cS, string tC, string tT, string iS, string nL) {
            // Five strings in the order cS, tC, tT, iS, nL. Invoke pairs values with parameters by
            // position, so this order must match the parameter list.
            object[] results = this.Invoke("GetToolBar", new object[] {
                        cS,
                        tC,
                        tT,
                        iS,
                        nL});
            // Returned as received, and it may be null because the SQR element is nillable.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GS. D: packed ObjectSchema of object code oC (or the ObjectSchema itself).
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GS", RequestElementName="GS", RequestNamespace="http://www.vendor.example/", ResponseElementName="GSResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetSchema(string cS, string oC) {
            // cS then oC; both are strings.
            object[] results = this.Invoke("GetSchema", new object[] {
                        cS,
                        oC});
            // The wrapper is returned unopened, and unpacking D is left to the caller.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GDS. Older form of GetSchema. D: packed SchemaTransferObject.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GDS", RequestElementName="GDS", RequestNamespace="http://www.vendor.example/", ResponseElementName="GDSResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetDocumentSchema(string cS, string oC) {
            // The same two arguments as GetSchema, but sent to the separate GDS operation.
            object[] results = this.Invoke("GetDocumentSchema", new object[] {
                        cS,
                        oC});
            // The result type is shared with GetSchema; only the payload carried in D differs.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GDL. D: packed DataTable, the documents of navigator link nL.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GDL", RequestElementName="GDL", RequestNamespace="http://www.vendor.example/", ResponseElementName="GDLResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetDocumentsList(string cS, string nL) {
            // Two strings, cS first.
            object[] results = this.Invoke("GetDocumentsList", new object[] {
                        cS,
                        nL});
            // Null when the service answers with a nil SQR element.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GDV. D: packed DataSet, one table per alias of document l. iI/ls: initial document and its links.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GDV", RequestElementName="GDV", RequestNamespace="http://www.vendor.example/", ResponseElementName="GDVResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetDocumentValues(string cS, string oC, string l, bool iI, string[] ls) {
            // iI goes as an xsd:boolean value and ls as a sequence of string items. The five
            // values follow the parameter order, with l before iI.
            object[] results = this.Invoke("GetDocumentValues", new object[] {
                        cS,
                        oC,
                        l,
                        iI,
                        ls});
            // Invoke has already thrown on a SOAP fault, so reaching this line means a response
            // arrived, though its SQR may still be nil.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GDV1. Older form of GetDocumentValues.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GDV1", RequestElementName="GDV1", RequestNamespace="http://www.vendor.example/", ResponseElementName="GDV1Response", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.WebMethodAttribute(MessageName="GetDocumentValues1")]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetDocumentValues(string cS, string oC, string l) {
            // This three-argument overload has its own binding under GetDocumentValues1. The name
            // "GetDocumentValues" would select the five-argument overload's binding instead.
            object[] results = this.Invoke("GetDocumentValues1", new object[] {
                        cS,
                        oC,
                        l});
            // The same result type as the newer overload.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name SD. q: packed string[] {saveScript, secondScript}. LN: the saved link, D: packed DataTable.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/SD", RequestElementName="SD", RequestNamespace="http://www.vendor.example/", ResponseElementName="SDResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SDR", IsNullable=true)]
        public SaveDocumentResult SaveDocument(string cS, string l, string oC, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] q, bool sC, bool nA, string g) {
            // q is a byte array sent as base64 text. The seven values go in the order cS, l, oC,
            // q, sC, nA, g.
            object[] results = this.Invoke("SaveDocument", new object[] {
                        cS,
                        l,
                        oC,
                        q,
                        sC,
                        nA,
                        g});
            // Cast to SaveDocumentResult, read from the SDR element, which is nillable like SQR.
            return ((SaveDocumentResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name SD1. Older form of SaveDocument: q is the plain save script.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/SD1", RequestElementName="SD1", RequestNamespace="http://www.vendor.example/", ResponseElementName="SD1Response", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.WebMethodAttribute(MessageName="SaveDocument1")]
        [return: System.Xml.Serialization.XmlElementAttribute("SDR", IsNullable=true)]
        public SaveDocumentResult SaveDocument(string cS, string oC, string q, bool sC) {
            // Four values for the SD1 binding, in which q is a string rather than bytes. There is
            // no l, and q comes before sC.
            object[] results = this.Invoke("SaveDocument1", new object[] {
                        cS,
                        oC,
                        q,
                        sC});
            // Shares SaveDocumentResult with the newer overload, so callers read the same fields
            // from either.
            return ((SaveDocumentResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name DD. Deletes document l of object link oL; rS is the schema's REMOVE_OBJECT_METHOD_SQL.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/DD", RequestElementName="DD", RequestNamespace="http://www.vendor.example/", ResponseElementName="DDResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult DeleteDocument(string cS, string oL, string l, string rS) {
            // oL comes before l in both the parameter list and the array. Swapping them in the
            // array would send each value under the other's element name.
            object[] results = this.Invoke("DeleteDocument", new object[] {
                        cS,
                        oL,
                        l,
                        rS});
            // Null when the SQR element is nil.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name DDs. Deletes documents ls of object link oL; rS is the schema's REMOVE_OBJECT_METHOD_SQL.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/DDs", RequestElementName="DDs", RequestNamespace="http://www.vendor.example/", ResponseElementName="DDsResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult DeleteDocuments(string cS, string oL, string[] ls, string rS) {
            // ls is sent as repeated string items inside one ls element, and an empty array sends
            // ls with no items.
            object[] results = this.Invoke("DeleteDocuments", new object[] {
                        cS,
                        oL,
                        ls,
                        rS});
            // The wrapper comes back unchanged; nothing here checks it.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GDcV. D: packed DataSet of dictionary oC (optional last table selects).
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GDcV", RequestElementName="GDcV", RequestNamespace="http://www.vendor.example/", ResponseElementName="GDcVResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetDictionaryView(string cS, string oC, string sF, string sFr, string sW, string rC) {
            // Six strings in the order cS, oC, sF, sFr, sW, rC.
            object[] results = this.Invoke("GetDictionaryView", new object[] {
                        cS,
                        oC,
                        sF,
                        sFr,
                        sW,
                        rC});
            // Returned as deserialized, possibly null.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GDcL. D: packed DataTable, the list of dictionaries.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GDcL", RequestElementName="GDcL", RequestNamespace="http://www.vendor.example/", ResponseElementName="GDcLResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetDictionaryList(string cS) {
            // Sends only cS.
            object[] results = this.Invoke("GetDictionaryList", new object[] {
                        cS});
            // The packed table stays inside the wrapper for the caller to unpack.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name PD. Writes the zipped view/edit files of dictionary dC for download.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/PD", RequestElementName="PD", RequestNamespace="http://www.vendor.example/", ResponseElementName="PDResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult PrepareDictionary(string cS, string dC) {
            // cS, then dC.
            object[] results = this.Invoke("PrepareDictionary", new object[] {
                        cS,
                        dC});
            // Null when the service answers with a nil SQR element.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GDT. D: byte[], KSZipHandler-compressed UTF-16LE period string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GDT", RequestElementName="GDT", RequestNamespace="http://www.vendor.example/", ResponseElementName="GDTResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetDateTime(string cS) {
            // Sends only cS. The period comes back as bytes inside the result, not in an element
            // typed as a date.
            object[] results = this.Invoke("GetDateTime", new object[] {
                        cS});
            // The caller must unpack D before the period string can be read.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name SDT. Stores the period string d.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/SDT", RequestElementName="SDT", RequestNamespace="http://www.vendor.example/", ResponseElementName="SDTResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult SetDateTime(string cS, string d) {
            // The period goes as the plain string d, after cS.
            object[] results = this.Invoke("SetDateTime", new object[] {
                        cS,
                        d});
            // Returned without a check, so a nil SQR reaches the caller as null.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GDA. D: string[] {code, text, allowed codes...}.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GDA", RequestElementName="GDA", RequestNamespace="http://www.vendor.example/", ResponseElementName="GDAResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetDefaultAccount(string cS) {
            // Sends only cS.
            object[] results = this.Invoke("GetDefaultAccount", new object[] {
                        cS});
            // The string array comes back in D of this wrapper.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name SDA. Replaces default account oA by nA.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/SDA", RequestElementName="SDA", RequestNamespace="http://www.vendor.example/", ResponseElementName="SDAResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult SetDefaultAccount(string cS, string oA, string nA) {
            // Three strings in the order cS, oA, nA.
            object[] results = this.Invoke("SetDefaultAccount", new object[] {
                        cS,
                        oA,
                        nA});
            // Null when the SQR element is nil.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GCS. D: string "certificate$provider".
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GCS", RequestElementName="GCS", RequestNamespace="http://www.vendor.example/", ResponseElementName="GCSResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetCryptoSettings(string cS) {
            // Sends only cS.
            object[] results = this.Invoke("GetCryptoSettings", new object[] {
                        cS});
            // The wrapper is returned unopened.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GBV. D: string, the budget classification version.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GBV", RequestElementName="GBV", RequestNamespace="http://www.vendor.example/", ResponseElementName="GBVResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetBksVersion(string cS) {
            // Sends only cS.
            object[] results = this.Invoke("GetBksVersion", new object[] {
                        cS});
            // The string sits in D; this method does not read it.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GBKF. D: packed DataSet, the budget classification form.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GBKF", RequestElementName="GBKF", RequestNamespace="http://www.vendor.example/", ResponseElementName="GBKFResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetBKFields(string cS) {
            // Sends only cS.
            object[] results = this.Invoke("GetBKFields", new object[] {
                        cS});
            // May be null, as the SQR element is nillable.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name CRR. D: packed string, the HTML register of documents dL.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/CRR", RequestElementName="CRR", RequestNamespace="http://www.vendor.example/", ResponseElementName="CRRResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult CreateReestrReport(string cS, string[] dL) {
            // dL goes as a string array of repeated items, after cS.
            object[] results = this.Invoke("CreateReestrReport", new object[] {
                        cS,
                        dL});
            // The report text is still packed inside D when this returns.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name EPD. q: packed SQL string. D: packed DataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/EPD", RequestElementName="EPD", RequestNamespace="http://www.vendor.example/", ResponseElementName="EPDResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult ExecutePackedDS(string cS, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] q) {
            // q is bytes, base64-encoded on the wire, whereas ExecutePackedDataSet sends q as a
            // string.
            object[] results = this.Invoke("ExecutePackedDS", new object[] {
                        cS,
                        q});
            // Returned as deserialized, possibly null.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name EPDS. q: plain SQL string. D: packed DataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/EPDS", RequestElementName="EPDS", RequestNamespace="http://www.vendor.example/", ResponseElementName="EPDSResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult ExecutePackedDataSet(string cS, string q) {
            // q goes as element text, with characters special to XML escaped by the serializer.
            object[] results = this.Invoke("ExecutePackedDataSet", new object[] {
                        cS,
                        q});
            // The same result shape as ExecutePackedDS, a packed DataSet in D.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name ESDM. q: packed init SQL string. D: packed DataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/ESDM", RequestElementName="ESDM", RequestNamespace="http://www.vendor.example/", ResponseElementName="ESDMResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult ExecuteServiceDocModes(string cS, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] q, string oC, string m, string p1, string p2) {
            // Six values: cS, then q as base64, then oC, m, p1 and p2 as strings.
            object[] results = this.Invoke("ExecuteServiceDocModes", new object[] {
                        cS,
                        q,
                        oC,
                        m,
                        p1,
                        p2});
            // Null when the service sends a nil SQR element.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GANN. D: string, the auto-number mode of object cO, property cP.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GANN", RequestElementName="GANN", RequestNamespace="http://www.vendor.example/", ResponseElementName="GANNResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetAutoNumNastr(string cS, string cO, string cP) {
            // Sends cS, cO and cP. This operation names its object parameter cO, where the others
            // use oC.
            object[] results = this.Invoke("GetAutoNumNastr", new object[] {
                        cS,
                        cO,
                        cP});
            // The wrapper is handed back unchanged.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name NCPB. D: bool, the NASTR_CHECK_POST_BO setting.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/NCPB", RequestElementName="NCPB", RequestNamespace="http://www.vendor.example/", ResponseElementName="NCPBResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult NastrCheckPostBo(string cS) {
            // Sends only cS.
            object[] results = this.Invoke("NastrCheckPostBo", new object[] {
                        cS});
            // The setting arrives in D; this method does not interpret it.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GBLT. D: packed DataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GBLT", RequestElementName="GBLT", RequestNamespace="http://www.vendor.example/", ResponseElementName="GBLTResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetBrLboTable(string cS, string l, string oC, string[] tF, [System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfString")] [System.Xml.Serialization.XmlArrayItemAttribute(NestingLevel=1)] string[][] v, string p1, string p) {
            // v is a jagged string array. Its two XmlArrayItem attributes name the items of the
            // outer array ArrayOfString and give the strings at nesting level 1 the default item
            // name, so both attributes shape the wire form.
            object[] results = this.Invoke("GetBrLboTable", new object[] {
                        cS,
                        l,
                        oC,
                        tF,
                        v,
                        p1,
                        p});
            // Null when the SQR element is nil.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name BDS. D: packed DataSet, merged into document l.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/BDS", RequestElementName="BDS", RequestNamespace="http://www.vendor.example/", ResponseElementName="BDSResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult BindDSSV(string cS, string l, string oC, string m, [System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfAnyType")] [System.Xml.Serialization.XmlArrayItemAttribute(NestingLevel=1)] object[][] p) {
            // p is a jagged object array. Each inner item is written with its runtime type marked,
            // so it must be a type the serializer can write, such as string, int or bool.
            object[] results = this.Invoke("BindDSSV", new object[] {
                        cS,
                        l,
                        oC,
                        m,
                        p});
            // The merged data is still packed inside D.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GNRS. D: packed DataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GNRS", RequestElementName="GNRS", RequestNamespace="http://www.vendor.example/", ResponseElementName="GNRSResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetNewReportSettings(string cS, string p0, string p1, string p2, string p3) {
            // Five strings, cS and then p0 to p3.
            object[] results = this.Invoke("GetNewReportSettings", new object[] {
                        cS,
                        p0,
                        p1,
                        p2,
                        p3});
            // Returned as received.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GNRV. D: packed DataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GNRV", RequestElementName="GNRV", RequestNamespace="http://www.vendor.example/", ResponseElementName="GNRVResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetNewReportVariant(string cS, string p0, string p1, string p2) {
            // Four strings, cS and then p0 to p2.
            object[] results = this.Invoke("GetNewReportVariant", new object[] {
                        cS,
                        p0,
                        p1,
                        p2});
            // Returned as received, possibly null.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GRD. D: packed DataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GRD", RequestElementName="GRD", RequestNamespace="http://www.vendor.example/", ResponseElementName="GRDResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetReportData(string p0, string p1, string p2, string p3, string p4, string p5, string p6, string p7, string p8, string p9, string p10, string p11, string p12, string p13, string p14) {
            // Fifteen strings p0 to p14 and no cS. Each value is paired with its parameter by
            // position, so the array must list them in exactly this order.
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
            // The packed DataSet stays inside D.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GOF. D: string holding an int; bit 1 forbids modification, U gives the reason.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GOF", RequestElementName="GOF", RequestNamespace="http://www.vendor.example/", ResponseElementName="GOFResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetObjectFlags(string cS, string oC, string l) {
            // Three strings, cS, oC and l, in this order.
            object[] results = this.Invoke("GetObjectFlags", new object[] {
                        cS,
                        oC,
                        l});
            // The caller reads D and U from this wrapper, which may be null.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GON. D: packed string, the name of object oC.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GON", RequestElementName="GON", RequestNamespace="http://www.vendor.example/", ResponseElementName="GONResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetObjectName(string cS, string oC) {
            // cS, then oC.
            object[] results = this.Invoke("GetObjectName", new object[] {
                        cS,
                        oC});
            // The name arrives packed in D.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GSS. D: packed DataSet, the search criteria.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GSS", RequestElementName="GSS", RequestNamespace="http://www.vendor.example/", ResponseElementName="GSSResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetSearchSettings(string cS, string sC, string oC) {
            // sC comes before oC in both the parameter list and the array.
            object[] results = this.Invoke("GetSearchSettings", new object[] {
                        cS,
                        sC,
                        oC});
            // Null when the SQR element is nil.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name SED. q: plain save script. D: packed DataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/SED", RequestElementName="SED", RequestNamespace="http://www.vendor.example/", ResponseElementName="SEDResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult SaveExecDoc(string cS, string oC, string q) {
            // q is sent as plain text here, not bytes, after cS and oC.
            object[] results = this.Invoke("SaveExecDoc", new object[] {
                        cS,
                        oC,
                        q});
            // The wrapper is returned unopened.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name SAA. D: packed DataTable.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/SAA", RequestElementName="SAA", RequestNamespace="http://www.vendor.example/", ResponseElementName="SAAResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult SetAddAttr(string cS, string v) {
            // Two strings, cS and v.
            object[] results = this.Invoke("SetAddAttr", new object[] {
                        cS,
                        v});
            // Returned as received.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GPDL. D: packed DataTable (with path, filename).
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GPDL", RequestElementName="GPDL", RequestNamespace="http://www.vendor.example/", ResponseElementName="GPDLResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetPrimaryDocumentsList(string cS, string aS, string nL) {
            // aS sits between cS and nL in both lists.
            object[] results = this.Invoke("GetPrimaryDocumentsList", new object[] {
                        cS,
                        aS,
                        nL});
            // The packed table stays in D for the caller.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name GPD. D: byte[], the file at p (compressed when c).
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GPD", RequestElementName="GPD", RequestNamespace="http://www.vendor.example/", ResponseElementName="GPDResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult GetPrimaryDocument(string cS, string p, bool c) {
            // c is a bool sent as an xsd:boolean value after the path p.
            object[] results = this.Invoke("GetPrimaryDocument", new object[] {
                        cS,
                        p,
                        c});
            // The file bytes come back in D; whether they need decompressing follows from the c
            // that was sent.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name RPD. ls: comma-joined links.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/RPD", RequestElementName="RPD", RequestNamespace="http://www.vendor.example/", ResponseElementName="RPDResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult RemovePrimaryDocuments(string cS, string aS, string oL, string ls) {
            // ls is one comma-joined string here, not an array as in DeleteDocuments.
            object[] results = this.Invoke("RemovePrimaryDocuments", new object[] {
                        cS,
                        aS,
                        oL,
                        ls});
            // Null when the SQR element is nil.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name APD. D: string, the server path of file fN; h: its hash.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/APD", RequestElementName="APD", RequestNamespace="http://www.vendor.example/", ResponseElementName="APDResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult AddPrimaryDocument(string cS, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] f, string fN, string h) {
            // The whole file goes base64-encoded in one request, with its name fN and hash h.
            // AddPrimaryDocumentByPart sends a file in pieces instead.
            object[] results = this.Invoke("AddPrimaryDocument", new object[] {
                        cS,
                        f,
                        fN,
                        h});
            // The server path comes back in D.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name APD1. Older form of AddPrimaryDocument: c tells that f is compressed.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/APD1", RequestElementName="APD1", RequestNamespace="http://www.vendor.example/", ResponseElementName="APD1Response", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.WebMethodAttribute(MessageName="AddPrimaryDocument1")]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult AddPrimaryDocument(string cS, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] f, string fN, bool c) {
            // The MessageName AddPrimaryDocument1 selects this overload's binding. The two
            // overloads differ only in the last parameter, string h versus bool c.
            object[] results = this.Invoke("AddPrimaryDocument1", new object[] {
                        cS,
                        f,
                        fN,
                        c});
            // The same result type as the newer overload.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name APDP. D: string, the name for the next part; after the last part (e) the server path.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/APDP", RequestElementName="APDP", RequestNamespace="http://www.vendor.example/", ResponseElementName="APDPResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult AddPrimaryDocumentByPart(string cS, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] f, string fN, bool b, bool e, string h) {
            // Six values in the order cS, f, fN, b, e, h, with f holding only the current part.
            object[] results = this.Invoke("AddPrimaryDocumentByPart", new object[] {
                        cS,
                        f,
                        fN,
                        b,
                        e,
                        h});
            // D holds the name to send with the next part, so each call depends on the previous
            // result.
            return ((ServerQueryResult)(results[0]));
        }
        
        /// <summary>
        /// Wire name CAPP. D: bool, whether files may be sent in parts.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/CAPP", RequestElementName="CAPP", RequestNamespace="http://www.vendor.example/", ResponseElementName="CAPPResponse", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SQR", IsNullable=true)]
        public ServerQueryResult CanAddPrimaryByPart() {
            // No arguments, not even cS, so an empty array is passed.
            object[] results = this.Invoke("CanAddPrimaryByPart", new object[0]);
            // The answer is carried in D; this method does not read it.
            return ((ServerQueryResult)(results[0]));
        }
    }
}
