using System;
using System.Windows.Forms;

namespace IxroVio
{
    /// <summary>
    /// Left panel of the lookup screens: the departure (grpGaDi) and arrival (grpGaDen) station
    /// grids. The parent form fills both boxes with its station buttons and sets their heights.
    /// </summary>
    public partial class ucPanelLeft : UserControl
    {
        Form _parentForm = null;

        public ucPanelLeft(Form parentForm)
        {
            InitializeComponent();

            _parentForm = parentForm;
        }
    }
}
