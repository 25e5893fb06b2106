// Stand-in for Telerik's RadGridView (Telerik UI for WinForms is served by no registry here): a
// Windows Forms DataGridView, whose rows, cells and new-row entry the program reads.
using System.ComponentModel;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class RadGridView : DataGridView
    {
        private readonly GridViewTemplate masterTemplate = new GridViewTemplate();

        /// <summary>The template of the grid's top level; the grid itself holds its columns.</summary>
        public GridViewTemplate MasterTemplate
        {
            get { return masterTemplate; }
        }
    }

    public class GridViewTemplate : ISupportInitialize
    {
        public void BeginInit() { }

        public void EndInit() { }
    }
}
