using System;
using System.Windows.Forms;

namespace IxroVio
{
    /// <summary>
    /// Body of frmPrintCCCD: the scanner types the card text into txtQRContent (ending with Enter);
    /// picQRCode and txtContent show the printed QR and its text; btnPrintCCCD prints, btnNhapLai
    /// starts over. The parent form wires the events.
    /// </summary>
    public partial class ucPrintCCCD : UserControl
    {
        Form _parentForm = null;

        public ucPrintCCCD(Form parentForm)
        {
            InitializeComponent();

            _parentForm = parentForm;
        }
    }
}
