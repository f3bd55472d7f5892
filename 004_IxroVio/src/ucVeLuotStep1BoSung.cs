/*
 * Builds the designer layout, keeps the confirm button visible above its siblings, and stores the
 * parent form passed in.
 */
using System.Windows.Forms;

namespace IxroVio
{
    public partial class ucVeLuotStep1BoSung : UserControl
    {
        private readonly Form _parentForm;

        public ucVeLuotStep1BoSung(Form parentForm)
        {
            InitializeComponent();
            btnXacNhan.Visible = true;
            // Moves the button to the top of grpProductInfo's z-order so overlapping sibling
            // controls cannot cover it.
            btnXacNhan.BringToFront();

            _parentForm = parentForm;
        }
    }
}
