using SelviDex.Dto.StationDto;
using SelviDex.Entities;
using SelviDex.QuayVe.reader;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace IxroVio
{
    /// <summary>
    /// Confirms an NFC-card sale: shows the order and waits for a ticket card on the NFC reader.
    /// When one arrives, its id goes to _deviceID and OnXacNhan hands the card to the sale screen,
    /// which issues the order and writes the ticket to the card. Then, for a transfer sale,
    /// OnFormThanhToanQR tells that the payment QR takes over; for a cash sale the card is read back:
    /// OnGhiNFC_OK when it now holds something new, OnGhiNFC_NotOK when it does not. "Đóng" raises
    /// OnCloseForm.
    /// </summary>
    public partial class frmThanhToanNFC : Form
    {
        public string _deviceID = string.Empty;
        public event EventHandler<NFCCard> OnXacNhan;
        public event EventHandler<DialogResult> OnCloseForm;
        public event EventHandler OnFormThanhToanQR;
        public event EventHandler OnGhiNFC_OK;
        public event EventHandler OnGhiNFC_NotOK;

        private OrderTicketItem _orderTicketItem;
        private List<Station> _currListStation;
        private int _caBanVeId;
        private Action<NFCCard> _veLuotArrivaledTruoc;

        public frmThanhToanNFC(OrderTicketItem orderTicketItem, List<Station> currListStation, int caBanVeId, bool bIsXuatVe)
        {
            InitializeComponent();
            _orderTicketItem = orderTicketItem;
            _currListStation = currListStation;
            _caBanVeId = caBanVeId;
        }

        private void frmThanhToanNFC_Load(object sender, EventArgs e)
        {
            lblCategory.Text = _orderTicketItem.CategoryItem != null ? _orderTicketItem.CategoryItem.categoryTypeName : "...";
            lblProductType.Text = _orderTicketItem.ProductTypeItem != null ? _orderTicketItem.ProductTypeItem.typeName : "...";
            lblThongTinGa.Text = (_orderTicketItem.GaDiItem != null ? _orderTicketItem.GaDiItem.stationName : "...") + "-" + (_orderTicketItem.GaDenItem != null ? _orderTicketItem.GaDenItem.stationName : "...");
            lblTongSoTien.Text = (_orderTicketItem.Money.GetValueOrDefault() * _orderTicketItem.SoBanIn.GetValueOrDefault()).ToString("N0", new System.Globalization.CultureInfo("vi-VN"));
            _veLuotArrivaledTruoc = NFCCard.VeLuotArrivaled;
            NFCCard.VeLuotArrivaled = Card_Arrivaled;
            NFCCard.LookupCard("Access IS NFC0 0");
        }

        private void frmThanhToanNFC_FormClosed(object sender, FormClosedEventArgs e)
        {
            NFCCard.VeLuotArrivaled = _veLuotArrivaledTruoc;
        }

        /// <summary>Runs on the reader's thread; the work is done on the form's thread.</summary>
        private void Card_Arrivaled(NFCCard card)
        {
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }
            BeginInvoke(new Action(() =>
            {
                _deviceID = BitConverter.ToString(card.ReadData(16).ToArray()).Replace("-", "");
                lblThongBao.Text = "Thẻ NFC: " + _deviceID;
                List<byte> truoc = card.ReadData(74);
                OnXacNhan?.Invoke(this, card);
                if (_orderTicketItem.OrderId.GetValueOrDefault() <= 0)
                {
                    return;
                }
                if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.ChuyenKhoan)
                {
                    OnFormThanhToanQR?.Invoke(this, EventArgs.Empty);
                }
                else if (!card.ReadData(74).SequenceEqual(truoc))
                {
                    OnGhiNFC_OK?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    OnGhiNFC_NotOK?.Invoke(this, EventArgs.Empty);
                }
            }));
        }

        private void btnDong_Click(object sender, EventArgs e)
        {
            OnCloseForm?.Invoke(this, DialogResult.Cancel);
            this.Close();
        }
    }
}
