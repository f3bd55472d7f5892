/*
 * Shows the conversion-ticket form laid out by the designer, keeps the form passed in, and finds
 * the control holding keyboard focus by searching the control tree depth-first from this control.
 */
using System.Windows.Forms;
using SelviDex.Dto;
using IxroVio;

namespace IxroVio
{
    public partial class ucVeLuotStep1ChuyenDoi : UserControl
    {
        private Form _parentForm;

        public ucVeLuotStep1ChuyenDoi(Form parentForm)
        {
            InitializeComponent();
            this.btnXacNhan.Visible = true;
            this.btnXacNhan.BringToFront();

            this._parentForm = parentForm;
        }

        public Control GetFocusedControl()
        {
            return GetFocusedControlRecursive(this);
        }

        /// <summary>
        /// Checks the parent before its children and returns the first focused match; returns null
        /// when nothing in the subtree has focus.
        /// </summary>
        internal static Control GetFocusedControlRecursive(Control parent)
        {
            if (parent.Focused)
                return parent;

            foreach (Control child in parent.Controls)
            {
                var focused = GetFocusedControlRecursive(child);
                if (focused != null)
                    return focused;
            }

            return null;
        }
    }
}
