namespace PowerPointSlideShow
{
    partial class Ribbon1
    {
        internal Microsoft.Office.Tools.Ribbon.RibbonTab tab1;

        /// <summary>
        /// The tab holds group1, which holds button1; the tab goes onto the ribbon.
        /// </summary>
        private void InitializeComponent()
        {
            this.tab1 = this.Factory.CreateRibbonTab();
            this.group1 = this.Factory.CreateRibbonGroup();
            this.button1 = this.Factory.CreateRibbonButton();
            this.tab1.Label = "Kinect SlideShow";
            this.tab1.Groups.Add(this.group1);
            this.group1.Label = "Kinect";
            this.group1.Items.Add(this.button1);
            this.button1.Label = "Open";
            this.button1.Click += this.button1_Click;
            this.Tabs.Add(this.tab1);
            this.Load += this.Ribbon1_Load;
        }
    }
}
