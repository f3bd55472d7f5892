/*
 * Shows a payment QR code for a ticket order, fills in the order details and closes the window
 * after a countdown. The constructor only stores the QR text, the order and the station list. The
 * Load handler draws the QR image, starts the one-second timer and fills the labels, using
 * ConvertTenGaByListStation to turn the order's station ids into a route name. The Tick handler
 * counts _CountLimit down and closes the form once it reaches zero.
 */
using SelviDex.Dto.StationDto;
using SelviDex.Entities;
using QRCoder;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using StationDto = SelviDex.Dto.StationDto;

namespace IxroVio
{
    public partial class frmThanhToanQR : Form
    {
        string _qrCodeData = string.Empty;
        List<Station> _currListStation;
        StationDto.OrderTicketItem _orderTicketItem;

        /// <summary>
        /// Countdown in seconds, one per timer tick (the timer interval is 1000 ms), so the window
        /// lasts about three minutes.
        /// </summary>
        int _CountLimit = 180;
        public frmThanhToanQR(string qrCodeData, StationDto.OrderTicketItem orderTicketItem, List<Station> currListStation)
        {
            try
            {
                InitializeComponent();
                _qrCodeData = qrCodeData;
                _orderTicketItem = orderTicketItem;
                _currListStation = currListStation;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        private void frmThanhToanQR_Load(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(_qrCodeData))
                {
                    using QRCodeGenerator qrGenerator = new QRCodeGenerator();
                    using QRCodeData qrCodeData = qrGenerator.CreateQrCode(_qrCodeData, QRCodeGenerator.ECCLevel.Q);
                    using QRCode qrCode = new QRCode(qrCodeData);
                    // Draws the QR code at 5 pixels per module; the next line stretches the bitmap
                    // to fit the fixed 300x300 box, whatever the real size.
                    Bitmap qrCodeImage = qrCode.GetGraphic(5);

                    // Hiển thị mã QR lên PictureBox
                    picQRCode.Image = qrCodeImage;
                    picQRCode.SizeMode = PictureBoxSizeMode.StretchImage;
                    picQRCode.Refresh();
                    Application.DoEvents();
                }
                // The timer starts even when no QR text was given.
                timerThoiGianHetHan.Start();

                lblCategory.Text = _orderTicketItem.CategoryItem != null ? _orderTicketItem.CategoryItem.categoryTypeName : "...";
                lblProductType.Text = _orderTicketItem.ProductTypeItem != null ? _orderTicketItem.ProductTypeItem.typeName : "...";
                string listStationByNameConvert = ConvertTenGaByListStation(_orderTicketItem.listStations);
                // An empty route result keeps the label's placeholder "...".
                lblThongTinGa.Text = string.IsNullOrEmpty(listStationByNameConvert) ? lblThongTinGa.Text : listStationByNameConvert;

                // The total is Money times SoBanIn, formatted with Vietnamese grouping; for
                // example, 15000 × 2 shows "30.000". A negative Money, or a SoBanIn below 1, shows
                // "0".
                lblTongSoTien.Text = _orderTicketItem.Money >= 0 && _orderTicketItem.SoBanIn >= 1 ? (_orderTicketItem.Money * _orderTicketItem.SoBanIn).Value.ToString("N0", new System.Globalization.CultureInfo("vi-VN")) : "0";
                lblSoBanIn.Text = _orderTicketItem.SoBanIn >= 0 ? _orderTicketItem.SoBanIn.ToString() : "1";

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        private void timerThoiGianHetHan_Tick(object sender, EventArgs e)
        {
            // From 180, the label reads 179 after the first tick. The close happens on the tick
            // that finds the count already at zero.
            if (_CountLimit <= 0)
            {
                this.Close();

            }
            _CountLimit--; // Giảm đi 1 giây
            lblThoiGianHetHan.Text = string.Format("Thời gian hết hạn trong vòng {0} giây", _CountLimit.ToString());
        }

        private void btnDong_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Reads _orderTicketItem.listStations. It takes the id before the first comma and the id
        /// after the last comma, so "9,5,2" gives 9 and 2 and returns "Name9-Name2". A string
        /// without a comma returns an empty string. If only the destination is found, the result
        /// begins with "-". A non-numeric id makes int.Parse throw, and the Load handler's catch
        /// shows that error.
        /// </summary>
        public string ConvertTenGaByListStation(string ListSations)
        {
            string tenGaLon = string.Empty;
            if (!string.IsNullOrEmpty(_orderTicketItem.listStations))
            {
                // 9,2
                int lastCommaIndex = _orderTicketItem.listStations.LastIndexOf(",");
                if (lastCommaIndex > 0)
                {
                    int StationId = int.Parse(_orderTicketItem.listStations.Substring(0, _orderTicketItem.listStations.IndexOf(",")));

                    int tailLength = _orderTicketItem.listStations.Length - (lastCommaIndex + 1);
                    int StationToId = int.Parse(_orderTicketItem.listStations.Substring(lastCommaIndex + 1, tailLength));

                    if (StationId > 0)
                    {
                        var findStation = _currListStation.Where(m => m.id == StationId).FirstOrDefault();
                        if (findStation != null)
                        {
                            tenGaLon = findStation.stationName;
                        }
                    }

                    if (StationToId > 0)
                    {
                        var findStationTo = _currListStation.Where(m => m.id == StationToId).FirstOrDefault();
                        if (findStationTo != null)
                        {
                            tenGaLon = tenGaLon + "-" + findStationTo.stationName;
                        }
                    }
                }
            }
            return tenGaLon;
        }
    }
}
