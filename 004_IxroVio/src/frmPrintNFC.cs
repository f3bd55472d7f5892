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
    /// the card's memory, as the sale screen writes a new card; the label tells the result.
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
                List<byte> qrCodeArray = Convert.FromBase64String(_ticket.qrCodeArrayNFC).Skip(16).ToList();
                lblThongBao.Text = card.WriteData(qrCodeArray) ? "Ghi thẻ thành công" : "Ghi thẻ không thành công";
            }));
        }

        private void btnDong_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
