// Stand-in for Office's shared library (Microsoft.Office.Core): the ribbon interfaces that Office and an
// add-in talk through, and the command bar button. Office, the host, implements IRibbonUI and IRibbonControl.
namespace Microsoft.Office.Core
{
    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }

    public interface IRibbonUI
    {
        void Invalidate();
        void InvalidateControl(string ControlID);
    }

    public interface IRibbonControl
    {
        string Id { get; }
        object Context { get; }
        string Tag { get; }
    }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    public class CommandBarButton
    {
        public string Caption { get; set; }
        public string Tag { get; set; }
        public bool Enabled { get; set; }

        public event _CommandBarButtonEvents_ClickEventHandler Click;
    }
}
