namespace PelneNo.Services {
    using System;
    using System.Xml.Serialization;
    using VALSANO.Web.SmartBudget.KSPrimary;
    
    
    /// <summary>
    /// Result of a service call: success flag, message for the user, message for the log.
    /// The wire names are S/U/L; the older code reads the same values as Success/UserMessage/LogMessage.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.allabex.ru/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ServerQueryResult))]
    public class ServerResult {
        
        private bool sField;
        
        private string uField;
        
        private string lField;
        
        public bool S {
            get {
                return this.sField;
            }
            set {
                this.sField = value;
            }
        }
        
        public string U {
            get {
                return this.uField;
            }
            set {
                this.uField = value;
            }
        }
        
        public string L {
            get {
                return this.lField;
            }
            set {
                this.lField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Success {
            get { return this.S; }
            set { this.S = value; }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string UserMessage {
            get { return this.U; }
            set { this.U = value; }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string LogMessage {
            get { return this.L; }
            set { this.L = value; }
        }
    }
    
    /// <summary>
    /// Result of a query: ServerResult plus the payload D (older name Data).
    /// DataSets and DataTables travel packed as byte[] (Misc.SerializeAndCompress).
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.allabex.ru/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(string[]))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(int[]))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ObjectSchema))]
    public class ServerQueryResult : ServerResult {
        
        private object dField;
        
        public object D {
            get {
                return this.dField;
            }
            set {
                this.dField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public object Data {
            get { return this.D; }
            set { this.D = value; }
        }
    }
    
    /// <summary>
    /// Result of saving a document: error text ER (ErrorText), saved link LN (Link),
    /// control result CDR (ControlDocumentResult), payload D.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.allabex.ru/")]
    public class SaveDocumentResult {
        
        private string eRField;
        
        private string lNField;
        
        private ControlDocumentResult cDRField;
        
        private object dField;
        
        public string ER {
            get {
                return this.eRField;
            }
            set {
                this.eRField = value;
            }
        }
        
        public string LN {
            get {
                return this.lNField;
            }
            set {
                this.lNField = value;
            }
        }
        
        public ControlDocumentResult CDR {
            get {
                return this.cDRField;
            }
            set {
                this.cDRField = value;
            }
        }
        
        public object D {
            get {
                return this.dField;
            }
            set {
                this.dField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string ErrorText {
            get { return this.ER; }
            set { this.ER = value; }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Link {
            get { return this.LN; }
            set { this.LN = value; }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ControlDocumentResult ControlDocumentResult {
            get { return this.CDR; }
            set { this.CDR = value; }
        }
    }
    
    /// <summary>
    /// Result of the document control run on save: state ST (older name State).
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.allabex.ru/")]
    public class ControlDocumentResult {
        
        private int sTField;
        
        public int ST {
            get {
                return this.sTField;
            }
            set {
                this.sTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int State {
            get { return this.ST; }
            set { this.ST = value; }
        }
    }
    
    /// <summary>
    /// Raised by ServiceWrapper when a service instance has been received.
    /// </summary>
    public delegate void ServiceResivedHandler(ServerGetResult result);
}
