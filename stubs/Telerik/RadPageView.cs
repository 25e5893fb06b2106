// Stand-in for Telerik's RadPageView and RadPageViewPage (Telerik UI for WinForms is served by no
// registry here): a Windows Forms tab control and its tab pages.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class RadPageView : TabControl, ISupportInitialize
    {
        /// <summary>Raised when the user or the code selects another page.</summary>
        public event EventHandler ItemSelected;

        public RadPageViewPage SelectedPage
        {
            get { return (RadPageViewPage)SelectedTab; }
            set { SelectedTab = value; }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            ItemSelected?.Invoke(this, e);
        }

        public void BeginInit() { }

        public void EndInit() { }
    }

    public class RadPageViewPage : TabPage
    {
        /// <summary>The size of the page's tab; the tab control sizes its own tabs.</summary>
        public SizeF ItemSize { get; set; }
    }
}
