// Stand-in for Telerik's RadButton and its element tree (Telerik UI for WinForms is served by no
// registry here): a Windows Forms button whose fill primitive colours it.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    /// <summary>One element of a control's element tree; only its children are kept.</summary>
    public class RadElement
    {
        private readonly RadElement[] children;

        internal RadElement(params RadElement[] children)
        {
            this.children = children;
        }

        public RadElement GetChildAt(int index)
        {
            return children[index];
        }
    }
}

namespace Telerik.WinControls.Primitives
{
    /// <summary>The background fill of a control: its colour is the control's back colour.</summary>
    public class FillPrimitive : RadElement
    {
        private readonly Control owner;

        internal FillPrimitive(Control owner)
        {
            this.owner = owner;
        }

        public Color BackColor
        {
            get { return owner.BackColor; }
            set { owner.BackColor = value; }
        }
    }
}

namespace Telerik.WinControls.UI
{
    public class RadButton : Button, ISupportInitialize
    {
        private readonly RadElement root;

        public RadButton()
        {
            root = new RadElement(new RadElement(new Primitives.FillPrimitive(this)));
        }

        /// <summary>Child 0 is the button element, whose child 0 is its fill.</summary>
        public RadElement GetChildAt(int index)
        {
            return root.GetChildAt(index);
        }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
