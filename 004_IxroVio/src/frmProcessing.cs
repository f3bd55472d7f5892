using System;
using System.Windows.Forms;

namespace IxroVio
{
    /// <summary>
    /// Plain "please wait" window shown while an order is being confirmed; the caller closes it.
    /// </summary>
    public partial class frmProcessing : Form
    {
        public frmProcessing()
        {
            InitializeComponent();
        }
    }
}
