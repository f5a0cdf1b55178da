// Plain stand-in for PowerPoint and the VSTO runtime (a host program, not rebuilt here): the
// PowerPoint Application handed to the add-in, the ribbon extensibility through which the host
// takes the add-in's ribbons, the factory, the add-in base that the host starts, and the ribbon
// controls. Only the members that the add-in and the example host call.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// The running PowerPoint that the host hands to the add-in when it starts it.
    /// </summary>
    public class Application
    {
    }
}

namespace Microsoft.Office.Core
{
    /// <summary>
    /// What the host takes an add-in's ribbons through.
    /// </summary>
    public interface IRibbonExtensibility
    {
        IList<RibbonBase> GetRibbons();
    }
}

namespace Microsoft.Office.Tools
{
    /// <summary>
    /// The host's factory, handed to the add-in when the host creates it.
    /// </summary>
    public class Factory
    {
        private readonly RibbonFactory ribbonFactory = new RibbonFactory();

        public RibbonFactory GetRibbonFactory()
        {
            return ribbonFactory;
        }
    }

    /// <summary>
    /// The add-in base: the host creates the add-in, then starts it with its Application and
    /// takes its ribbons, each loaded as it is handed over.
    /// </summary>
    public abstract class AddInBase : Microsoft.Office.Core.IRibbonExtensibility
    {
        public Microsoft.Office.Interop.PowerPoint.Application Application { get; private set; }

        public Microsoft.Office.Core.IRibbonExtensibility Start(Microsoft.Office.Interop.PowerPoint.Application application)
        {
            Application = application;
            Initialize();
            return this;
        }

        protected virtual void Initialize()
        {
        }

        protected virtual RibbonBase[] CreateRibbonObjects()
        {
            return new RibbonBase[0];
        }

        IList<RibbonBase> Microsoft.Office.Core.IRibbonExtensibility.GetRibbons()
        {
            RibbonBase[] ribbons = CreateRibbonObjects();
            foreach (RibbonBase ribbon in ribbons)
            {
                ribbon.OnLoad();
            }
            return ribbons;
        }
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonUIEventArgs : EventArgs
    {
    }

    public class RibbonControlEventArgs : EventArgs
    {
    }

    public class RibbonFactory
    {
        public RibbonTab CreateRibbonTab()
        {
            return new RibbonTab();
        }

        public RibbonGroup CreateRibbonGroup()
        {
            return new RibbonGroup();
        }

        public RibbonButton CreateRibbonButton()
        {
            return new RibbonButton();
        }
    }

    public abstract class RibbonBase : Component
    {
        protected RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
        }

        public RibbonFactory Factory { get; }

        public IList<RibbonTab> Tabs { get; } = new List<RibbonTab>();

        public event EventHandler<RibbonUIEventArgs> Load;

        internal void OnLoad()
        {
            if (Load != null)
            {
                Load(this, new RibbonUIEventArgs());
            }
        }
    }

    public abstract class RibbonCollectionBase
    {
        protected RibbonCollectionBase(RibbonFactory factory)
        {
        }
    }

    public class RibbonTab
    {
        public string Label { get; set; }

        public IList<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public class RibbonGroup
    {
        public string Label { get; set; }

        public IList<RibbonButton> Items { get; } = new List<RibbonButton>();
    }

    public class RibbonButton
    {
        public string Label { get; set; }

        public event EventHandler<RibbonControlEventArgs> Click;

        /// <summary>
        /// The presenter clicks the button on the ribbon.
        /// </summary>
        public void PerformClick()
        {
            if (Click != null)
            {
                Click(this, new RibbonControlEventArgs());
            }
        }
    }
}
