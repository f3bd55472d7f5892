/*
 * Right panel built from designer layout alone: price area, price-list radios, print-count box.
 */
using System.Windows.Forms;

namespace IxroVio
{
    public partial class ucPanelRight : UserControl
    {
        public ucPanelRight()
        {
            InitializeComponent();
        }
    }
}
