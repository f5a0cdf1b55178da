// The example host: does PowerPoint's part in starting the add-in and no more. It creates the
// add-in with the host's factory, starts it, prints the ribbon it was handed, then clicks button1
// as the presenter would and runs the WPF dispatcher so that MainWindow shows.
using System;
using System.Runtime.CompilerServices;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using PowerPointSlideShow;

namespace Example
{
    public static class Program
    {
        [STAThread]
        public static int Main()
        {
            var addIn = new ThisAddIn(new Factory());
            IRibbonExtensibility extensibility = addIn.Start(new Application());

            RibbonButton button = null;
            foreach (RibbonBase ribbon in extensibility.GetRibbons())
            {
                foreach (RibbonTab tab in ribbon.Tabs)
                {
                    Console.WriteLine("Tab: " + tab.Label);
                    foreach (RibbonGroup group in tab.Groups)
                    {
                        Console.WriteLine("  Group: " + group.Label);
                        foreach (RibbonButton item in group.Items)
                        {
                            Console.WriteLine("    Button: " + item.Label);
                            button = item;
                        }
                    }
                }
            }

            try
            {
                ShowWindows(button);
                return 0;
            }
            catch (Exception ex)
            {
                // Mono has no WPF, so MainWindow can't show here.
                Console.WriteLine("MainWindow can't show: " + ex.Message);
                return 1;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ShowWindows(RibbonButton button)
        {
            var app = new System.Windows.Application();
            Console.WriteLine("Click: " + button.Label);
            button.PerformClick();
            app.Run();
        }
    }
}
