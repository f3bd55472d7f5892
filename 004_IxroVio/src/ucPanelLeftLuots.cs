namespace IxroVio
{
    /// <summary>
    /// Left panel of the sale screens: how to buy (grpChonMuaTheo: line, zone or station), then the
    /// origin (grpGaDi) and destination (grpGaDen) buttons the screens put in.
    /// </summary>
    public partial class ucPanelLeftLuots : UserControl
    {
        private Form _parentForm;

        public ucPanelLeftLuots(Form parentForm)
        {
            InitializeComponent();
            _parentForm = parentForm;
        }
    }
}
