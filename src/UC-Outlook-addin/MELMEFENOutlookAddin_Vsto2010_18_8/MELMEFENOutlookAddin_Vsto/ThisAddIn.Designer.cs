namespace AlriLin
{
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(0)]
    [System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.Outlook.OutlookAddInBase
    {
        internal Microsoft.Office.Interop.Outlook.Application Application;
        private Microsoft.Office.Tools.CustomTaskPaneCollection CustomTaskPanes;

        public ThisAddIn(Microsoft.Office.Tools.Outlook.Factory factory, System.IServiceProvider serviceProvider) :
                base(factory, serviceProvider, "AddIn", "ThisAddIn")
        {
            Globals.Factory = factory;
        }

        internal System.Collections.Generic.IList<Microsoft.Office.Tools.Outlook.IFormRegion> GetFormRegions()
        {
            return new System.Collections.Generic.List<Microsoft.Office.Tools.Outlook.IFormRegion>();
        }
    }
}
