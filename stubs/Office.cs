// Stand-in for Office's shared library (Microsoft.Office.Core): the ribbon interfaces that Office and an
// add-in talk through, and the command bars of Office 2007. Office, the host, implements IRibbonUI and IRibbonControl.
using System.Collections.Generic;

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

    public enum MsoControlType
    {
        msoControlButton,
        msoControlPopup
    }

    // a menu of Office's older kind: Outlook 2007 hands one to an add-in to add its entries to
    public class CommandBar
    {
        public CommandBarControls Controls { get; } = new CommandBarControls();
    }

    public class CommandBarControls : List<CommandBarControl>
    {
        public CommandBarControl Add(MsoControlType Type, object Id = null, object Parameter = null, object Before = null, object Temporary = null)
        {
            CommandBarControl control = Type == MsoControlType.msoControlPopup ? (CommandBarControl)new CommandBarPopup() : new CommandBarButton();
            Add(control);
            return control;
        }
    }

    public class CommandBarControl
    {
        public string Caption { get; set; }
        public string Tag { get; set; } = "";
        public bool Enabled { get; set; } = true;

        public virtual void Execute()
        {
        }
    }

    public class CommandBarPopup : CommandBarControl
    {
        public CommandBarControls Controls { get; } = new CommandBarControls();
    }

    public class CommandBarButton : CommandBarControl
    {
        public event _CommandBarButtonEvents_ClickEventHandler Click;

        // the user clicks the button
        public override void Execute()
        {
            bool bCancelDefault = false;
            if (Click != null)
                Click(this, ref bCancelDefault);
        }
    }
}
