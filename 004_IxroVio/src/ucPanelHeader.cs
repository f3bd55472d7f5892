namespace IxroVio
{
    /// <summary>
    /// Header of the sale screens: the rider categories (grpCategoryType) and the product types
    /// (grpProductType); the screens fill both groups with their own buttons and radios.
    /// </summary>
    public partial class ucPanelHeader : UserControl
    {
        private Form _parentForm;

        public ucPanelHeader(Form parentForm)
        {
            InitializeComponent();
            _parentForm = parentForm;
        }
    }
}
