namespace PelneNo.Services {
    using System.Web.Services;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void AutoSetDocsSignsCompletedEventHandler(object sender, AutoSetDocsSignsCompletedEventArgs e);
}
