// Stand-in for the VSTO add-in runtime (Microsoft.Office.Tools, .Outlook, .Ribbon and
// Microsoft.VisualStudio.Tools.Applications.Runtime): the base class of an Outlook add-in, which starts it in
// Office's order, and the factory, task pane, ribbon and data cache types that the generated code names.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
        public StartupObjectAttribute(int index)
        {
        }
    }
}

namespace Microsoft.Office.Tools
{
    public interface ICachedDataProvider
    {
        bool IsCacheInitialized { get; }
        void FillCachedData(object hostItem);
        void StartCaching(object hostItem, string memberName);
        void StopCaching(object hostItem, string memberName);
        bool IsCached(object hostItem, string memberName);
        bool NeedsFill(object hostItem, string memberName);
    }

    public class Factory
    {
        public Ribbon.RibbonFactory GetRibbonFactory()
        {
            return new Ribbon.RibbonFactory();
        }

        public CustomTaskPaneCollection CreateCustomTaskPaneCollection(object host, object hostContext, string primaryCookie, string identifier, object containerComponent)
        {
            return new CustomTaskPaneCollection();
        }
    }

    public class CustomTaskPaneCollection : IDisposable
    {
        private List<CustomTaskPane> m_panes = new List<CustomTaskPane>();

        public CustomTaskPane Add(System.Windows.Forms.UserControl control, string title, object window)
        {
            CustomTaskPane pane = new CustomTaskPane(control, title);
            m_panes.Add(pane);
            return pane;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void Dispose()
        {
            // Here disposing only hides each pane's window and leaves the frames, controls and
            // list in place; in VSTO, disposing the collection releases the task panes it holds.
            foreach (CustomTaskPane pane in m_panes)
                pane.Visible = false;
        }
    }

    // Office's pane frame: a plain window, titled with the pane's title, that holds the add-in's control
    public class CustomTaskPane
    {
        private System.Windows.Forms.Form m_frame = new System.Windows.Forms.Form();

        public CustomTaskPane(System.Windows.Forms.UserControl control, string title)
        {
            m_frame.Text = title;
            m_frame.ClientSize = control.Size;
            control.Dock = System.Windows.Forms.DockStyle.Fill;
            m_frame.Controls.Add(control);
        }

        public bool Visible
        {
            get { return m_frame.Visible; }
            set { m_frame.Visible = value; }
        }
    }
}

namespace Microsoft.Office.Tools.Outlook
{
    public class Factory : Microsoft.Office.Tools.Factory
    {
    }

    public interface IFormRegion
    {
    }

    public class FormRegionCollectionBase : ReadOnlyCollection<IFormRegion>
    {
        public FormRegionCollectionBase(IList<IFormRegion> list) : base(list)
        {
        }
    }

    public class OutlookAddInBase
    {
        private IServiceProvider m_serviceProvider;

        public OutlookAddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            m_serviceProvider = serviceProvider;
        }

        public event EventHandler Startup;
        public event EventHandler Shutdown;

        public ICachedDataProvider DataHost
        {
            get { return (ICachedDataProvider)m_serviceProvider.GetService(typeof(ICachedDataProvider)); }
        }

        // Office loads the add-in: returns the object that Office asks for the ribbon XML
        public Microsoft.Office.Core.IRibbonExtensibility Load()
        {
            Initialize();
            InitializeDataBindings();
            Microsoft.Office.Core.IRibbonExtensibility ribbonExtensibility = CreateRibbonExtensibilityObject();
            FinishInitialization();
            return ribbonExtensibility;
        }

        // Office quits
        public void Unload()
        {
            OnShutdown();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected T GetHostItem<T>(Type type, string primaryCookie)
        {
            return (T)m_serviceProvider.GetService(type);
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void InitializeDataBindings()
        {
        }

        protected virtual Microsoft.Office.Core.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return null;
        }

        protected virtual void FinishInitialization()
        {
        }

        protected virtual void OnStartup()
        {
            if (Startup != null)
                Startup(this, EventArgs.Empty);
        }

        protected virtual void OnShutdown()
        {
            if (Shutdown != null)
                Shutdown(this, EventArgs.Empty);
        }
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonFactory
    {
    }

    // the ribbons of the add-in; every Outlook window shows the same set
    public class RibbonCollectionBase
    {
        protected RibbonCollectionBase(RibbonFactory factory)
        {
        }

        protected T GetRibbonContextCollection<T>(object window) where T : RibbonCollectionBase
        {
            return (T)this;
        }
    }
}
