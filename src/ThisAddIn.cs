/*
 * Connects the add-in to the host's start-up. The constructor hands the host's factory to Globals,
 * and Initialize records the started add-in in Globals. CreateRibbonObjects builds a new Ribbon1
 * on every call.
 */
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;

namespace PowerPointSlideShow
{
    /// <summary>
    /// The add-in that PowerPoint creates with its factory and then starts; its one ribbon is Ribbon1.
    /// </summary>
    public sealed partial class ThisAddIn : AddInBase
    {
        public ThisAddIn(Factory factory)
        {
            Globals.Factory = factory;
        }

        protected override void Initialize()
        {
            base.Initialize();
            // This is set here rather than in the constructor, so Globals.ThisAddIn is filled only
            // once the host has called Start, after the base initialisation.
            Globals.ThisAddIn = this;
        }

        protected override RibbonBase[] CreateRibbonObjects()
        {
            return new RibbonBase[] { new Ribbon1() };
        }
    }

    internal sealed partial class ThisRibbonCollection : RibbonCollectionBase
    {
        internal ThisRibbonCollection(RibbonFactory factory)
            : base(factory)
        {
        }
    }

    internal sealed partial class Globals
    {
        private static ThisAddIn _ThisAddIn;
        private static Factory _factory;
        private static ThisRibbonCollection _ThisRibbonCollection;
    }
}
