/*
 * Adds a ribbon button that opens a new MainWindow each time it is clicked.
 */
using Microsoft.Office.Tools.Ribbon;

namespace PowerPointSlideShow
{
    public partial class Ribbon1 : RibbonBase
    {
        private System.ComponentModel.IContainer components;
        public RibbonButton button1;
        public RibbonGroup group1;

        public Ribbon1()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void Ribbon1_Load(object sender, RibbonUIEventArgs e)
        {

        }

        /// <summary>
        /// Each click creates a separate, modeless window and does not reuse an open one.
        /// </summary>
        private void button1_Click(object sender, RibbonControlEventArgs e)
        {
            MainWindow mainwindow = new MainWindow();
            mainwindow.Show();
        }
    }
}
