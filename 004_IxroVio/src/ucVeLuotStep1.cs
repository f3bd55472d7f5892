/*
 * Lays out the designer controls, then makes the QR issue button visible and topmost in its group,
 * and keeps the parent form.
 */
using System.Windows.Forms;

namespace IxroVio
{
    public partial class ucVeLuotStep1 : UserControl
    {
        private Form _parentForm;

        public ucVeLuotStep1(Form parentForm)
        {
            InitializeComponent();
            btnXacNhan.Visible = true;
            btnXacNhan.BringToFront();
            _parentForm = parentForm;
        }
    }
}
