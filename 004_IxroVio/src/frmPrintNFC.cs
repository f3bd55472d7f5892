using SelviDex.Business;
using SelviDex.Dto.QuayVeSettingDto;
using SelviDex.QuayVe.reader;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace IxroVio
{
    /// <summary>
    /// Writes a ticket (_ticket) to an NFC card again: waits for a ticket card on the reader and
    /// writes the ticket's NFC payload (qrCodeArrayNFC without its first 16 bytes, the card id) to
    /// the card's memory, as the sale screen writes a new card; the label tells the result. A card
    /// other than the one the payload is bound to is bound to the order first.
    /// </summary>
    public partial class frmPrintNFC : Form
    {
        public QuayVeTicket _ticket;
        private Action<NFCCard> _veLuotArrivaledTruoc;

        public frmPrintNFC()
        {
            InitializeComponent();
        }

        private void frmPrintNFC_Load(object sender, EventArgs e)
        {
            lblTicket.Text = "Mã vé: " + _ticket?.ticketId;
            _veLuotArrivaledTruoc = NFCCard.VeLuotArrivaled;
            NFCCard.VeLuotArrivaled = Card_Arrivaled;
            NFCCard.LookupCard("Access IS NFC0 0");
        }

        private void frmPrintNFC_FormClosed(object sender, FormClosedEventArgs e)
        {
            NFCCard.VeLuotArrivaled = _veLuotArrivaledTruoc;
        }

        /// <summary>Runs on the reader's thread; the write is done on the form's thread.</summary>
        private void Card_Arrivaled(NFCCard card)
        {
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }
            BeginInvoke(new Action(() =>
            {
                if (_ticket == null || string.IsNullOrEmpty(_ticket.qrCodeArrayNFC))
                {
                    lblThongBao.Text = "Vé không có dữ liệu NFC";
                    return;
                }
                try
                {
                    // The payload is bound to the card id in its first 16 bytes; another card is
                    // bound to the order first (its id as the sale screen sends it) and the ticket
                    // read again with the new payload.
                    string deviceID = BitConverter.ToString(card.ReadData(16).ToArray()).Replace("-", "");
                    if (deviceID != BitConverter.ToString(Convert.FromBase64String(_ticket.qrCodeArrayNFC), 0, 16).Replace("-", ""))
                    {
                        var rs = QuayVeBll.UpdateNFCDeviceToOrder(new QuayVeUpdateDeviceNFCInput { OrderID = _ticket.orderId, DeviceID = deviceID });
                        if (rs == null || rs.isOK <= 0)
                        {
                            lblThongBao.Text = rs?.msg;
                            return;
                        }
                        _ticket = QuayVeBll.ListTicketByOrderId(new QuayVeListTicketInput { ticketId = 0, orderId = _ticket.orderId, username = GlobalData._LoginData.data.user.userName })
                            .tickets.First(m => m.ticketId == _ticket.ticketId);
                    }
                    List<byte> qrCodeArray = Convert.FromBase64String(_ticket.qrCodeArrayNFC).Skip(16).ToList();
                    lblThongBao.Text = card.WriteData(qrCodeArray) ? "Ghi thẻ thành công" : "Ghi thẻ không thành công";
                }
                catch (Exception ex)
                {
                    GlobalData._log.Error(ex);
                    lblThongBao.Text = ex.Message;
                }
            }));
        }

        private void btnDong_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
