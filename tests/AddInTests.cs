/*
 * Checks start-up as the example host does it. After Start, Globals points at the add-in, and
 * GetRibbons yields exactly one Ribbon1 whose single tab holds group1 with button1. Constructing a
 * second add-in throws NotSupportedException.
 */
using System;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Tools;
using Xunit;

namespace PowerPointSlideShow.Tests
{
    public class AddInTests
    {
        [Fact]
        public void HostStartsTheAddInWithItsRibbonOnlyOnce()
        {
            var addIn = new ThisAddIn(new Factory());
            IRibbonExtensibility extensibility = addIn.Start(new Application());

            Assert.Same(addIn, Globals.ThisAddIn);
            // Assert.Single fails on zero or several ribbons.
            var ribbon = Assert.IsType<Ribbon1>(Assert.Single(extensibility.GetRibbons()));
            Assert.Contains(ribbon.group1, Assert.Single(ribbon.Tabs).Groups);
            Assert.Contains(ribbon.button1, ribbon.group1.Items);

            // Globals takes the factory once: a second load of the add-in is refused.
            Assert.Throws<NotSupportedException>(() => new ThisAddIn(new Factory()));
        }
    }
}
