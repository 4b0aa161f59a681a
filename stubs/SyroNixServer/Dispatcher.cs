// Stand-in for the program's application server (SyroNix): SOAP 1.1 document/literal dispatch.
// The wire names come from the client's own proxy PelneNo.Services.SyroNix: every method with a
// SoapDocumentMethod attribute is an operation; its request element/SOAPAction select it, its
// parameters are read and its result written with XmlSerializer member mappings built the way the
// proxy builds them, so both sides agree by construction.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;
using PelneNo.Services;

namespace SyroNixServer
{
    /// <summary>A request the stand-in answers with a failure result (wrong login, unsupported SQL …).</summary>
    public class Refusal : Exception
    {
        public Refusal(string message) : base(message) { }
    }

    public sealed class Dispatcher
    {
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";

        private sealed class Operation
        {
            public MethodInfo Proxy;
            public SoapDocumentMethodAttribute Soap;
            public XmlSerializer Request;
            public XmlSerializer Response;
            public object Handler;
            public MethodInfo Target;
        }

        private readonly Dictionary<string, Operation> m_byAction = new Dictionary<string, Operation>();
        private readonly Dictionary<string, Operation> m_byElement = new Dictionary<string, Operation>();

        private readonly Store m_store;

        public Dispatcher(Store store)
        {
            m_store = store;
            object[] areas = { new SessionOps(store), new NavigatorOps(store), new DocumentOps(store), new DictionaryOps(store), new ReportOps(store), new StateOps(store), new SearchOps(store) };
            // Types without their own namespace (ArrayOfString in D) take the binding's, as in the proxy.
            var binding = (System.Web.Services.WebServiceBindingAttribute)Attribute.GetCustomAttribute(typeof(SyroNix), typeof(System.Web.Services.WebServiceBindingAttribute));
            var importer = new XmlReflectionImporter(binding == null || string.IsNullOrEmpty(binding.Namespace) ? "http://tempuri.org/" : binding.Namespace);
            foreach (MethodInfo m in typeof(SyroNix).GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                var soap = (SoapDocumentMethodAttribute)Attribute.GetCustomAttribute(m, typeof(SoapDocumentMethodAttribute));
                if (soap == null)
                    continue;
                var op = new Operation { Proxy = m, Soap = soap };
                string reqName = string.IsNullOrEmpty(soap.RequestElementName) ? m.Name : soap.RequestElementName;
                string respName = string.IsNullOrEmpty(soap.ResponseElementName) ? m.Name + "Response" : soap.ResponseElementName;
                var inMembers = m.GetParameters().Select(p => new XmlReflectionMember
                {
                    MemberName = p.Name, MemberType = p.ParameterType, XmlAttributes = new XmlAttributes(p)
                }).ToArray();
                var outMember = new XmlReflectionMember
                {
                    MemberName = m.Name + "Result", MemberType = m.ReturnType, XmlAttributes = new XmlAttributes(m.ReturnTypeCustomAttributes)
                };
                var maps = new[]
                {
                    importer.ImportMembersMapping(reqName, soap.RequestNamespace, inMembers, true),
                    importer.ImportMembersMapping(respName, soap.ResponseNamespace, new[] { outMember }, true)
                };
                XmlSerializer[] sers = XmlSerializer.FromMappings(maps);
                op.Request = sers[0];
                op.Response = sers[1];
                Type[] sig = m.GetParameters().Select(p => p.ParameterType).ToArray();
                foreach (object area in areas)
                {
                    MethodInfo t = area.GetType().GetMethod(m.Name, sig);
                    if (t != null && m.ReturnType.IsAssignableFrom(t.ReturnType))
                    {
                        op.Handler = area;
                        op.Target = t;
                    }
                }
                if (!string.IsNullOrEmpty(soap.Action))
                    m_byAction[soap.Action] = op;
                m_byElement[soap.RequestNamespace + " " + reqName] = op;
            }
        }

        /// <summary>Names of the proxy operations this stand-in answers from its data.</summary>
        public IEnumerable<string> Implemented
        {
            get { return m_byElement.Values.Where(o => o.Target != null).Select(o => o.Proxy.Name).Distinct().OrderBy(n => n); }
        }

        public void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            var doc = new XmlDocument { XmlResolver = null };
            using (var reader = XmlReader.Create(request.InputStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }))
                doc.Load(reader);
            var nsm = new XmlNamespaceManager(doc.NameTable);
            nsm.AddNamespace("soap", SoapNs);
            var body = doc.SelectSingleNode("/soap:Envelope/soap:Body", nsm);
            XmlElement call = body == null ? null : body.ChildNodes.OfType<XmlElement>().FirstOrDefault();
            string action = (request.Headers["SOAPAction"] ?? "").Trim().Trim('"');
            Operation op;
            if (call == null || !(m_byAction.TryGetValue(action, out op) || m_byElement.TryGetValue(call.NamespaceURI + " " + call.LocalName, out op)))
            {
                WriteFault(response, string.Format("Unknown operation: SOAPAction '{0}', element '{1}'", action, call == null ? "" : call.LocalName));
                return;
            }

            object result;
            try
            {
                object[] args;
                using (var r = new XmlNodeReader(call))
                    args = (object[])op.Request.Deserialize(r);
                // An operation the proxy declares is not carried out here unless one of the area
                // objects has a public method with the same name, the same parameter types and a
                // return type the proxy's return type accepts. Without such a method, the Refusal
                // below is caught further down and turned into the failure form of the declared
                // result type. The client then gets an ordinary failed result in a normal
                // response, not a SOAP fault.
                if (op.Target == null)
                    throw new Refusal(string.Format("Операция {0} не выполняется заменителем сервера приложений.", op.Proxy.Name));
                try
                {
                    lock (m_store.Lock)
                        result = op.Target.Invoke(op.Handler, args);
                }
                catch (TargetInvocationException ex)
                {
                    throw ex.InnerException;
                }
            }
            catch (Refusal ex)
            {
                result = Failure(op.Proxy.ReturnType, ex.Message);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("{0}: {1}", op.Proxy.Name, ex);
                WriteFault(response, ex.Message);
                return;
            }

            var ms = new MemoryStream();
            using (var w = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                w.WriteStartDocument();
                w.WriteStartElement("soap", "Envelope", SoapNs);
                w.WriteAttributeString("xmlns", "xsi", null, XmlSchema_Instance);
                w.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
                w.WriteStartElement("Body", SoapNs);
                op.Response.Serialize(w, new[] { result });
                w.WriteEndElement();
                w.WriteEndElement();
            }
            Write(response, 200, ms.ToArray());
        }

        private const string XmlSchema_Instance = "http://www.w3.org/2001/XMLSchema-instance";

        /// <summary>The failure form of each result type the proxy declares.</summary>
        private static object Failure(Type type, string message)
        {
            if (type == typeof(string))
                return "KSS::" + message.Replace(':', ' ');
            if (type == typeof(bool))
                return false;
            if (type == typeof(SaveDocumentResult))
                return new SaveDocumentResult { ER = message, LN = "" };
            if (type == typeof(SqCnTrOb))
                return new SqCnTrOb { Rt = "FAILED", Er = message };
            if (typeof(ServerResult).IsAssignableFrom(type))
            {
                var r = (ServerResult)Activator.CreateInstance(type);
                r.S = false;
                r.U = message;
                r.L = message;
                return r;
            }
            throw new InvalidOperationException(message);
        }

        private static void WriteFault(HttpListenerResponse response, string message)
        {
            string xml = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"{0}\"><soap:Body><soap:Fault>" +
                                       "<faultcode>soap:Server</faultcode><faultstring>{1}</faultstring></soap:Fault></soap:Body></soap:Envelope>",
                                       SoapNs, System.Security.SecurityElement.Escape(message));
            Write(response, 500, Encoding.UTF8.GetBytes(xml));
        }

        private static void Write(HttpListenerResponse response, int status, byte[] bytes)
        {
            response.StatusCode = status;
            response.ContentType = "text/xml; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
