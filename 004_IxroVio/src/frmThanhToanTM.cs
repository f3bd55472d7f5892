/*
 * A cash payment confirmation dialog. The constructor stores the order item and station list, Load
 * copies them into the labels, and the user either agrees or closes. Agreeing sets DialogResult to
 * OK, raises OnXacNhan, then closes. Every close path goes through FormClosing, which raises
 * OnCloseForm with the current DialogResult, so subscribers learn the outcome there.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using SelviDex.Dto;
using SelviDex.Entities;
using StationDto = SelviDex.Dto.StationDto;

namespace IxroVio
{
    public partial class frmThanhToanTM : Form
    {
        public event EventHandler<DialogResult> OnXacNhan;
        public event EventHandler<DialogResult> OnCloseForm;
        public event EventHandler<DialogResult> OnThanhToanOK;

        /// <summary>
        /// Read only once, in Load, so a caller must set it before the form is shown.
        /// </summary>
        public String _strThongBaoIn = String.Empty;
        private List<Station> _currListStation;
        private StationDto.OrderTicketItem _orderTicketItem;
        public frmThanhToanTM(StationDto.OrderTicketItem orderTicketItem, List<Station> currListStation)
        {
            try
            {
                InitializeComponent();

                _orderTicketItem = orderTicketItem;
                _currListStation = currListStation;
            }
            catch (Exception ex)
            {
                // Errors are shown and logged, but the form is still created; if the fields stay
                // unset, Load then fails and reports through its own catch.
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }
        private void frmThanhToanTM_Load(object sender, EventArgs e)
        {
            try
            {
                lblThongBao.Text = _strThongBaoIn;

                picQRCode.SizeMode = PictureBoxSizeMode.StretchImage;

                lblCategory.Text = _orderTicketItem.CategoryItem != null ? _orderTicketItem.CategoryItem.categoryTypeName : "...";
                lblProductType.Text = _orderTicketItem.ProductTypeItem != null ? _orderTicketItem.ProductTypeItem.typeName : "...";
                // An empty result keeps the designer placeholder text in the label.
                var strTenGa = ConvertTenGaByListStation(_orderTicketItem.listStations);
                lblThongTinGa.Text = string.IsNullOrEmpty(strTenGa) ? lblThongTinGa.Text : strTenGa;
                // The total is price times copies, grouped with the vi-VN format: 15000 × 3 gives
                // "45.000". A missing or negative price, or a copy count below 1, shows "0".
                lblTongSoTien.Text = (_orderTicketItem.Money != null && _orderTicketItem.Money >= 0 && _orderTicketItem.SoBanIn != null && _orderTicketItem.SoBanIn >= 1) ? (_orderTicketItem.Money * _orderTicketItem.SoBanIn).Value.ToString("N0", new CultureInfo("vi-VN")) : "0";
                lblSoBanIn.Text = (_orderTicketItem.SoBanIn != null && _orderTicketItem.SoBanIn >= 0) ? _orderTicketItem.SoBanIn.ToString() : "1";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }
        /// <summary>
        /// Reads the order's own listStations and takes the first and last comma-separated ids. For
        /// "12,5,30" the start id is 12 and the end id is 30, so the result is "StartName-EndName".
        /// A list with no comma returns an empty string. A non-numeric id makes int.Parse throw.
        /// </summary>
        public string ConvertTenGaByListStation(string ListSations)
        {
            String strTenGa = string.Empty;
            if (!string.IsNullOrEmpty(_orderTicketItem.listStations))
            {
                int index = _orderTicketItem.listStations.LastIndexOf(",");
                if (index > 0)
                {
                    int firstIndex = _orderTicketItem.listStations.IndexOf(",");
                    int StationId = int.Parse(_orderTicketItem.listStations.Substring(0, firstIndex > 0 ? firstIndex : 1));
                    int length = _orderTicketItem.listStations.Length - (index + 1);
                    int StationToId = int.Parse(_orderTicketItem.listStations.Substring(index + 1, length));

                    if (StationId > 0)
                    {
                        var objSta = _currListStation.Where(m => m.id == StationId).FirstOrDefault();
                        if (objSta != null)
                        {
                            strTenGa = objSta.stationName;

                        }
                    }
                    if (StationToId > 0)
                    {
                        var objSta = _currListStation.Where(m => m.id == StationToId).FirstOrDefault();
                        if (objSta != null)
                        {
                            // When the start id matches no station, the result begins with "-".
                            strTenGa += "-" + objSta.stationName;
                        }
                    }
                }
            }
            return strTenGa;
        }
        private void btnNotDongY_Click(object sender, EventArgs e)
        {
            // Close below raises FormClosing, which raises OnCloseForm.
            this.Close();
        }

        private void btnDongY_Click(object sender, EventArgs e)
        {
            // Disabled first so a second click cannot raise OnXacNhan again.
            btnDongY.Enabled = false;
            // Set before the event and Close, so OnXacNhan and the later OnCloseForm both receive
            // OK.
            this.DialogResult = DialogResult.OK;
            OnXacNhan?.Invoke(this, this.DialogResult);
            this.Close();
        }

        private void frmThanhToanTM_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void frmThanhToanTM_FormClosing(object sender, FormClosingEventArgs e)
        {
            // On the agree path this receives OK; otherwise it receives whatever DialogResult
            // holds when the form closes.
            OnCloseForm?.Invoke(this, this.DialogResult);
        }
    }
}
