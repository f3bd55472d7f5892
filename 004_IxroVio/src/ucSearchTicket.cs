/*
 * Lookup panel for an old ticket whose code box keeps only text that parses as a 64-bit integer.
 */
using System;
using System.Windows.Forms;

namespace IxroVio
{
        public partial class ucSearchTicket : UserControl
        {
            Form _parentForm = null;

            public ucSearchTicket(Form parentForm)
            {
                InitializeComponent();

                _parentForm = parentForm;
            }

            /// <summary>
            /// The control inside this panel that has focus (depth-first), or null.
            /// </summary>
            public Control GetFocusedControl()
            {
                return ucVeLuotStep1ChuyenDoi.GetFocusedControlRecursive(this);
            }

            private void grpProductInfo_Resize(object sender, EventArgs e)
            {
            }

            private void txtOrderSearch_TextChanged(object sender, EventArgs e)
            {
                try
                {
                    // Any entry Convert.ToInt64 rejects clears the whole box. For example, typing
                    // "a" after "12" empties it, and the resulting empty-text change skips the
                    // check.
                    if (!string.IsNullOrEmpty(txtOldTicket.Text))
                    {
                        Convert.ToInt64(txtOldTicket.Text);
                    }
                }
                catch (Exception)
                {
                    txtOldTicket.Text = string.Empty;
                }
            }
        }
}
