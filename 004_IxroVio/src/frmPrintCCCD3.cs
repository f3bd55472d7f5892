using SelviDex.Dto.StationDto;
using SelviDex.Entities;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace IxroVio
{
    /// <summary>
    /// Reads a citizen ID (CCCD) for a sale or a search. The reader types the card's QR record
    /// ("số CCCD|số CMND|họ tên|...") into the box and ends it with Enter; a number typed by hand
    /// is taken as it is. The ID (the record's first field) is kept in _CCCD, the dialog ends with
    /// OK and OnXacNhan carries the ID; "Đóng" raises OnCloseForm and ends with Cancel.
    /// </summary>
    public partial class frmPrintCCCD3 : Form
    {
        public string _CCCD = string.Empty;
        public event EventHandler<string> OnXacNhan;
        public event EventHandler<string> OnCloseForm;

        private OrderTicketItem _orderTicketItem;
        private List<Station> _currListStation;

        public frmPrintCCCD3()
        {
            InitializeComponent();
        }

        public frmPrintCCCD3(OrderTicketItem orderTicketItem, List<Station> currListStation) : this()
        {
            _orderTicketItem = orderTicketItem;
            _currListStation = currListStation;
        }

        private void frmPrintCCCD3_Load(object sender, EventArgs e)
        {
            if (_orderTicketItem != null)
            {
                lblThongTin.Text = (_orderTicketItem.CategoryItem != null ? _orderTicketItem.CategoryItem.categoryTypeName : "...")
                    + " - " + (_orderTicketItem.ProductTypeItem != null ? _orderTicketItem.ProductTypeItem.typeName : "...")
                    + ": " + (_orderTicketItem.Money.GetValueOrDefault() * _orderTicketItem.SoBanIn.GetValueOrDefault()).ToString("N0", new System.Globalization.CultureInfo("vi-VN")) + " VNĐ";
            }
            txtCCCD.Focus();
        }

        private void txtCCCD_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                XacNhan(txtCCCD.Text);
            }
        }

        private void btnDongY_Click(object sender, EventArgs e)
        {
            XacNhan(txtCCCD.Text);
        }

        private void XacNhan(string data)
        {
            _CCCD = (data ?? string.Empty).Split('|')[0].Trim();
            this.DialogResult = DialogResult.OK;
            OnXacNhan?.Invoke(this, _CCCD);
        }

        private void btnDong_Click(object sender, EventArgs e)
        {
            OnCloseForm?.Invoke(this, _CCCD);
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
