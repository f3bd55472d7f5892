/*
 * Builds and handles the choices a seller makes before issuing a ticket: zone, line and station
 * buttons for origin and destination, plus handlers for passenger category, ticket type, payment
 * method and pricing mode. All of them read and write the shared _orderTicketItem, whose
 * HinhThucMua decides which of the three button builders runs after a change. Each builder clears
 * the origin and destination groups and the boarding-station list, then preselects the origin from
 * GlobalData._station. Click handlers store the chosen item from the button's Tag and highlight
 * that button. They then call the price and ticket-data routines, and finally reset the other
 * buttons in the group by comparing Name.
 */
using SelviDex.Entities;
using SelviDex.Dto;
using SelviDex.Business;
using ZXing;
using SelviDex.Dto.StationDto;
using System.Text.Json;
using SelviDex.Dto.QuayVeSettingDto;
using System.Drawing.Printing;
using QRCoder;

namespace IxroVio
{
    public partial class frmBanVeLuots : Form
    {
        /// <summary>
        /// Fills the origin and destination groups with one button per zone in GlobalData.ListZone,
        /// four per row, and marks the zone holding the current station as origin. If the list is
        /// null or empty, both groups stay empty and every zone and station choice in the order
        /// stays null.
        /// </summary>
        private void InitButtonZone()
        {
            ucStepOne.grpDanhSachGaLenXuong.Controls.Clear();

            ucPanelTrai.grpGaDi.Controls.Clear();
            ucPanelTrai.grpGaDen.Controls.Clear();

            // Earlier selections are cleared along with the buttons they came from, so a stale
            // station, station list or zone can't reach the next price calculation; only the
            // origin is set again below.
            this._orderTicketItem.ListGa = null;
            this._orderTicketItem.GaDiItem = null;
            this._orderTicketItem.GaDenItem = null;
            this._orderTicketItem.ZoneDiItem = null;
            this._orderTicketItem.ZoneDenItem = null;

            // Zone buttons are 80 by 50 pixels, offset 20 from the group's left and top edges.
            int buttonWidth = 80;
            int buttonHeight = 50;
            int padding = 20;

            if (GlobalData.ListZone != null && GlobalData.ListZone.Any())
            {
                currListZone = GlobalData.ListZone;
                int buttonsPerRow = 4;
                // Row count is the ceiling of count / 4: for 6 zones, 6 / 4 = 1 with remainder 2,
                // so numRows becomes 2.
                int numRows = currListZone.Count / buttonsPerRow;
                if (currListZone.Count % buttonsPerRow != 0)
                {
                    numRows++;
                }

                for (int row = 0; row < numRows; row++)
                {
                    for (int col = 0; col < buttonsPerRow; col++)
                    {
                        int index = row * buttonsPerRow + col;
                        // The last row can have empty cells; with 6 zones indices 6 and 7 give
                        // null and no button is made for them.
                        var item = index < GlobalData.ListZone.Count() ? GlobalData.ListZone[index] : null;
                        if (item != null)
                        {
                            var btn1 = new Button();
                            btn1.Width = buttonWidth;
                            btn1.Height = buttonHeight;
                            btn1.Font = new Font(btn1.Font.FontFamily, 8, btn1.Font.Style);
                            btn1.UseCompatibleTextRendering = true;
                            // Both branches reduce to col * 80 + 20, so column 0 sits at 20 and
                            // column 3 at 260; buttons in a row touch with no gap.
                            btn1.Left = col > 0 ? col * buttonWidth + padding : padding;
                            btn1.Top = row > 0 ? row * buttonHeight + padding : padding;
                            btn1.FlatStyle = FlatStyle.Flat;
                            btn1.FlatAppearance.BorderSize = 2;
                            btn1.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
                            btn1.BackColor = System.Drawing.Color.White;
                            btn1.ForeColor = System.Drawing.Color.Black;
                            // The index suffix gives each button in the group a distinct Name,
                            // which is what the click handlers here compare when resetting
                            // colours.
                            btn1.Name = "btnZoneDi_" + index.ToString();
                            btn1.Text = item != null ? item.zoneName : "...";
                            btn1.Tag = item;
                            // The origin zone whose stations hold the current station is marked
                            // and written into the order as the default origin. If nothing
                            // matches, ZoneDiItem stays null.
                            if (item != null && item.listStation != null && item.listStation.Any(m => m.id == GlobalData._station.id))
                            {
                                // If several zones list the same station, each of them is
                                // highlighted and the last one in list order remains as
                                // ZoneDiItem.
                                btn1.BackColor = SystemColors.ActiveCaption;
                                _orderTicketItem.ZoneDiItem = item;
                            }
                            btn1.Click += ButtonZoneDi_Click;
                            ucPanelTrai.grpGaDi.Controls.Add(btn1);
                        }
                    }
                }

                // Destination buttons use the same grid and row count, but none is preselected, so
                // ZoneDenItem stays null until the seller clicks one.
                for (int row = 0; row < numRows; row++)
                {
                    for (int col = 0; col < buttonsPerRow; col++)
                    {
                        int index = row * buttonsPerRow + col;
                        var item2 = index < GlobalData.ListZone.Count() ? GlobalData.ListZone[index] : null;
                        if (item2 != null)
                        {
                            var btn2 = new Button();
                            btn2.Width = buttonWidth;
                            btn2.Height = buttonHeight;
                            btn2.Font = new Font(btn2.Font.FontFamily, 8, btn2.Font.Style);
                            btn2.UseCompatibleTextRendering = true;
                            btn2.Left = col > 0 ? col * buttonWidth + padding : padding;
                            btn2.Top = row > 0 ? row * buttonHeight + padding : padding;
                            btn2.FlatStyle = FlatStyle.Flat;
                            btn2.FlatAppearance.BorderSize = 2;
                            btn2.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
                            btn2.BackColor = System.Drawing.Color.White;
                            btn2.ForeColor = System.Drawing.Color.Black;
                            btn2.Name = "btnZoneDen_" + index.ToString();
                            btn2.Text = item2 != null ? item2.zoneName : "...";
                            btn2.Tag = item2;
                            btn2.Click += ButtonZoneDen_Click;
                            ucPanelTrai.grpGaDen.Controls.Add(btn2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same layout as the zone builder, but over GlobalData.ListTuyen, with line names as text
        /// and the current station's line preselected as origin. Only the line and station fields
        /// of the order are reset; zone fields are left as they were.
        /// </summary>
        private void InitButtonTuyen()
        {
            ucStepOne.grpDanhSachGaLenXuong.Controls.Clear();

            ucPanelTrai.grpGaDi.Controls.Clear();
            ucPanelTrai.grpGaDen.Controls.Clear();

            this._orderTicketItem.ListGa = null;
            this._orderTicketItem.GaDiItem = null;
            this._orderTicketItem.GaDenItem = null;
            this._orderTicketItem.TuyenDiItem = null;
            this._orderTicketItem.TuyenDenItem = null;

            int buttonWidth = 80;
            int buttonHeight = 50;
            int padding = 20;

            if (GlobalData.ListTuyen != null && GlobalData.ListTuyen.Any())
            {
                // currListLine is kept pointing at the same list the loops below index into.
                currListLine = GlobalData.ListTuyen;
                int buttonsPerRow = 4;
                int numRows = currListLine.Count / buttonsPerRow;
                if (currListLine.Count % buttonsPerRow != 0)
                {
                    numRows++;
                }

                for (int row = 0; row < numRows; row++)
                {
                    for (int col = 0; col < buttonsPerRow; col++)
                    {
                        int index = row * buttonsPerRow + col;
                        var item = index < GlobalData.ListTuyen.Count() ? GlobalData.ListTuyen[index] : null;
                        if (item != null)
                        {
                            var btn1 = new Button();
                            btn1.Width = buttonWidth;
                            btn1.Height = buttonHeight;
                            btn1.Font = new Font(btn1.Font.FontFamily, 8, btn1.Font.Style);
                            btn1.UseCompatibleTextRendering = true;
                            btn1.Left = col > 0 ? col * buttonWidth + padding : padding;
                            btn1.Top = row > 0 ? row * buttonHeight + padding : padding;
                            btn1.FlatStyle = FlatStyle.Flat;
                            btn1.FlatAppearance.BorderSize = 2;
                            btn1.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
                            btn1.BackColor = System.Drawing.Color.White;
                            btn1.ForeColor = System.Drawing.Color.Black;
                            btn1.Name = "btnTuyenDi_" + index.ToString();
                            btn1.Text = item != null ? item.lineName : "...";
                            btn1.Tag = item;

                            // The origin line of the current station (its lineId) is
                            // preselected and stored as TuyenDiItem.
                            if (item != null && item?.id == GlobalData._station.lineId)
                            {
                                // Should two lines share the matching id, both are highlighted and
                                // the later one is kept.
                                btn1.BackColor = SystemColors.ActiveCaption;
                                _orderTicketItem.TuyenDiItem = item;
                            }

                            btn1.Click += ButtonTuyenDi_Click;
                            ucPanelTrai.grpGaDi.Controls.Add(btn1);
                        }
                    }
                }

                // No destination line is preselected; TuyenDenItem was nulled above and stays null
                // until a click.
                for (int row = 0; row < numRows; row++)
                {
                    for (int col = 0; col < buttonsPerRow; col++)
                    {
                        int index = row * buttonsPerRow + col;
                        var item2 = index < GlobalData.ListTuyen.Count() ? GlobalData.ListTuyen[index] : null;
                        if (item2 != null)
                        {
                            var btn2 = new Button();
                            btn2.Width = buttonWidth;
                            btn2.Height = buttonHeight;
                            btn2.Font = new Font(btn2.Font.FontFamily, 8, btn2.Font.Style);
                            btn2.UseCompatibleTextRendering = true;
                            btn2.Left = col > 0 ? col * buttonWidth + padding : padding;
                            btn2.Top = row > 0 ? row * buttonHeight + padding : padding;
                            btn2.FlatStyle = FlatStyle.Flat;
                            btn2.FlatAppearance.BorderSize = 2;
                            btn2.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
                            btn2.BackColor = System.Drawing.Color.White;
                            btn2.ForeColor = System.Drawing.Color.Black;
                            btn2.Name = "btnTuyenDen_" + index.ToString();
                            btn2.Text = item2 != null ? item2.lineName : "...";
                            btn2.Tag = item2;


                            btn2.Click += ButtonTuyenDen_Click;
                            ucPanelTrai.grpGaDen.Controls.Add(btn2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lays out station buttons from currListSation, three per row and 60 pixels wide, and
        /// marks the current station as origin. Unlike the zone and line builders it resets no
        /// order fields, so GaDiItem and GaDenItem keep whatever they held unless the origin match
        /// below overwrites GaDiItem.
        /// </summary>
        private void InitButtonGa()
        {
            // Tạo các Button và hiển thị lần lượt trong GroupBox
            int buttonWidth = 60;
            int buttonHeight = 50;
            int padding = 20;

            ucStepOne.grpDanhSachGaLenXuong.Controls.Clear();

            ucPanelTrai.grpGaDi.Controls.Clear();
            ucPanelTrai.grpGaDen.Controls.Clear();
            // With no stations the groups are left empty after the clear above and their heights
            // are not changed.
            if (currListSation != null && currListSation.Any())
            {
                int buttonsPerRow = 3;
                // Rows are the ceiling of count / 3: for 7 stations, 7 / 3 = 2 plus 1 for the
                // remainder gives 3 rows. The origin group is then sized to 3 * 50 + 20 = 170 and
                // the destination group to 3 * 50 + 100 = 250.
                int numRows = currListSation.Count / buttonsPerRow;
                if (currListSation.Count % buttonsPerRow != 0)
                {
                    numRows++;
                }

                (ucPanelTrai.grpGaDi).Height = numRows * buttonHeight + padding;
                (ucPanelTrai.grpGaDen).Height = numRows * buttonHeight + 100;

                for (int row = 0; row < numRows; row++)
                {
                    for (int col = 0; col < buttonsPerRow; col++)
                    {
                        // Every grid cell gets a button here, even past the end of the list: with
                        // 7 stations, cells 7 and 8 show "..." and carry a null Tag.
                        var btn1 = new Button();
                        btn1.Width = buttonWidth;
                        btn1.Height = buttonHeight;
                        btn1.Font = new Font(btn1.Font.FontFamily, 8, btn1.Font.Style);
                        btn1.UseCompatibleTextRendering = true;
                        btn1.Left = col > 0 ? col * buttonWidth + padding : padding;
                        btn1.Top = row > 0 ? row * buttonHeight + padding : padding;
                        int index = (row * buttonsPerRow) + col;
                        btn1.Name = "btnGaDi_" + index.ToString();
                        var item = index < currListSation.Count ? currListSation[index] : null;
                        btn1.Text = item != null ? item.stationName : "...";
                        btn1.Tag = item;

                        // GaDiItem is written only on a match; if the current station isn't in
                        // currListSation, the previous origin is kept.
                        if (item != null && item?.id == GlobalData._station.id)
                        {
                            btn1.BackColor = SystemColors.ActiveCaption;
                            _orderTicketItem.GaDiItem = item;
                        }
                        btn1.Click += ButtonGaDi_Click;
                        ucPanelTrai.grpGaDi.Controls.Add(btn1);
                    }
                }

                for (int row = 0; row < numRows; row++)
                {
                    for (int col = 0; col < buttonsPerRow; col++)
                    {
                        // Destination buttons follow the same grid, placeholders included, with
                        // nothing preselected.
                        var btn2 = new Button();
                        btn2.Width = buttonWidth;
                        btn2.Height = buttonHeight;
                        btn2.Font = new Font(btn2.Font.FontFamily, 8, btn2.Font.Style);
                        btn2.UseCompatibleTextRendering = true;
                        btn2.Left = col > 0 ? col * buttonWidth + padding : padding;
                        btn2.Top = row > 0 ? row * buttonHeight + padding : padding;
                        int index = (row * buttonsPerRow) + col;
                        btn2.Name = "btnGaDen_" + index.ToString();
                        var item = index < currListSation.Count ? currListSation[index] : null;
                        btn2.Text = item != null ? item.stationName : "...";
                        btn2.Tag = item;
                        btn2.Click += ButtonGaDen_Click;
                        ucPanelTrai.grpGaDen.Controls.Add(btn2);
                    }
                }
            }
        }

        // Hiển thị mục đối tượng: người lớn, sinh viên, người già, trẻ em, trẻ em dưới 4 tuổi, người khuyết tật
        private void ButtonCatgoryType_Click(object sender, EventArgs e)
        {
            // Stores the clicked passenger category and adjusts price, payment method and NFC
            // issuing to it, then rebuilds the selection buttons for the current pricing mode. The
            // clicked button is highlighted before the rebuild, and the other category buttons are
            // reset afterwards.
            try
            {
                if (sender is Button button)
                {
                    // Each category button must carry a CategoryType in Tag; any other value
                    // throws here and ends in the message box below.
                    _orderTicketItem.CategoryItem = ((CategoryType)button.Tag);
                    // A free category forces price 0 and cash payment, clears the destination line
                    // and disables NFC. It also rebuilds line buttons whatever the mode; in zone
                    // or station mode the branch further down replaces them again.
                    if (_orderTicketItem.CategoryItem.categoryTypeId == CategoryType.Free)
                    {
                        _orderTicketItem.Money = 0;
                        ucStepOne.rdPhuongThucTM.Checked = true;
                        ucStepOne.rdPhuongThucCK.Checked = false;
                        _orderTicketItem.TuyenDenItem = null;
                        ucStepOne.btnXuatVeNFC.Enabled = false;

                        InitButtonTuyen();
                    }
                    else if (_orderTicketItem.CategoryItem.categoryTypeId == 2)
                    {
                        // Category id 2 turns NFC issuing on and id 1 turns it off; any other
                        // non-free id leaves the button in its current state.
                        ucStepOne.btnXuatVeNFC.Enabled = true;
                    }
                    else if (_orderTicketItem.CategoryItem.categoryTypeId == 1)
                    {
                        ucStepOne.btnXuatVeNFC.Enabled = false;
                    }
                    button.BackColor = SystemColors.ActiveCaption;

                    if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_ZONE)
                    {
                        // In zone mode the destination zone and both price displays are cleared;
                        // the rebuild then reselects only the origin zone, so a new destination
                        // must be chosen.
                        _orderTicketItem.Money = 0;
                        _orderTicketItem.ZoneDenItem = null;
                        ucStepOne.txtTicketPrice.Text = "0";
                        ucStepOne.lblThanhTien.Text = "0";
                        InitButtonZone();
                    }
                    else if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_GA)
                    {
                        // In station mode the buttons are rebuilt and the price is recomputed at
                        // once from the origin and destination already stored, since this builder
                        // does not clear them.
                        InitButtonGa();
                        InitOrderMoneyByGaDiDen();
                    }
                    else if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_TUYEN)
                    {
                        _orderTicketItem.Money = 0;
                        ucStepOne.rdPhuongThucTM.Checked = true;
                        ucStepOne.rdPhuongThucCK.Checked = false;
                        _orderTicketItem.TuyenDenItem = null;
                        InitButtonTuyen();
                    }


                    // Ticket data is refreshed only after the category, price and selections above
                    // are settled.
                    InitOrderTicketData();

                    // Each control in the category group is treated as a Button, and a button is
                    // left highlighted when its Name equals the clicked one's, so names in this
                    // group must be distinct.
                    foreach (var control in ucPanelDau.grpCategoryType.Controls)
                    {
                        Button btn = control as Button;
                        if (btn.Name != button.Name)
                        {
                            btn.BackColor = SystemColors.Window;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the steps above is shown to the seller and logged; changes made
                // before the failure are kept.
                MessageBox.Show("Lỗi: " + ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        // Hiển thị mục loại vé, trên buýt, dưới buýt, sự kiện
        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // CheckedChanged fires both on the radio being unchecked and on the one being checked.
            // Only the newly checked ticket type is handled, so the work runs once per change.
            if (rb.Checked)
            {
                // The radio's Tag supplies the ProductType whose days or months set the validity
                // window below.
                _orderTicketItem.ProductTypeItem = (rb.Tag as ProductType);

                // Rebuilding for the active pricing mode drops the previous origin and destination
                // picks; only the origin is preselected again.
                if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_ZONE)
                {
                    InitButtonZone();
                }
                else if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_GA)
                {
                    InitButtonGa();
                }
                else if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_TUYEN)
                {
                    InitButtonTuyen();
                }

                // Price is zeroed after the rebuild because no destination has been chosen yet for
                // the new ticket type.
                _orderTicketItem.Money = 0;
                ucStepOne.txtTicketPrice.Text = "0";

                _orderTicketItem.ValidFrom = DateTime.Now;
                // days is nullable and a null compares as not greater than 0, so it falls through
                // to months. With days 30 the ticket runs until now plus 30 days; with no days and
                // months 1, until now plus one month.
                if (_orderTicketItem.ProductTypeItem.days > 0)
                {
                    _orderTicketItem.ValidUntil = DateTime.Now.AddDays(_orderTicketItem.ProductTypeItem.days.Value);
                }
                else if (_orderTicketItem.ProductTypeItem.months > 0)
                {
                    _orderTicketItem.ValidUntil = DateTime.Now.AddMonths(_orderTicketItem.ProductTypeItem.months.Value);
                }
                else
                {
                    // With neither a positive day nor month count, the window has zero length,
                    // ending at the moment it starts.
                    _orderTicketItem.ValidUntil = _orderTicketItem.ValidFrom;
                }


                // Ticket data is rebuilt last so it sees the new type, zero price and validity
                // dates.
                InitOrderTicketData();
            }
        }

        // Phương thức thanh toán tiền mặt - chuyển khoản
        private void RadioButtonPhuongThucTT_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            try
            {
                // Both payment radios raise this event on every switch; only the one becoming
                // checked is handled.
                if (rb.Checked)
                {
                    // nameof yields the field name "rdPhuongThucTM", so this test depends on the
                    // control's Name matching that field; any other checked radio sent here is
                    // treated as transfer.
                    if (rb.Name == nameof(ucStepOne.rdPhuongThucTM))
                    {
                        this._orderTicketItem.PaymentMethod = (int)PaymentMethod.TienMat; // tiền mặt
                        // Change due is recomputed as soon as the method is set, before the
                        // buttons and price are rebuilt for the current mode.
                        TinhLaiTienTraLai();
                        if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_ZONE)
                        {
                            InitButtonZone();
                            InitOrderMoneyByZone();
                        }
                        else if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_GA)
                        {
                            InitButtonGa();
                            InitOrderMoneyByGaDiDen();
                        }
                        else if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_TUYEN)
                        {
                            InitButtonTuyen();
                            InitOrderMoneyByTuyen();
                        }
                    }
                    else
                    {
                        this._orderTicketItem.PaymentMethod = (int)PaymentMethod.ChuyenKhoan; // chuyển khoản
                        TinhLaiTienTraLai();
                        // For transfer, the cash-received box is set to "0" and the change label
                        // to "..." after the change recomputation runs.
                        ucStepOne.txtNhanTienMat.Text = "0";
                        ucStepOne.lblTraiLai.Text = "...";

                        // Same rebuild-then-price sequence as the cash branch, for whichever
                        // pricing mode is active.
                        if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_ZONE)
                        {
                            InitButtonZone();
                            InitOrderMoneyByZone();
                        }
                        else if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_GA)
                        {
                            InitButtonGa();
                            InitOrderMoneyByGaDiDen();
                        }
                        else if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_TUYEN)
                        {
                            InitButtonTuyen();
                            InitOrderMoneyByTuyen();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        // Xử lý khi chọn mua vé theo ga
        private void RdGa_CheckedChanged(object sender, EventArgs e)
        {
            // The radio's Checked state is not tested, so this runs on every CheckedChanged of the
            // station radio, including when it is unchecked.
            try
            {
                // Switching to station pricing drops the line choices and any station list, and
                // zeroes the price; zone fields are left as they were.
                this._orderTicketItem.HinhThucMua = (int)_PriceRule.THEO_GA; // ga
                this._orderTicketItem.TuyenDiItem = null;
                this._orderTicketItem.TuyenDenItem = null;
                this._orderTicketItem.ListGa = null;
                this._orderTicketItem.Money = 0;
                // The print copy count goes back to 1 on every pricing mode switch.
                ucStepOne.txtSoBanIn.Text = "1";
                ucStepOne.txtTicketPrice.Text = "0";
                ucPanelTrai.grpGaDi.Controls.Clear();
                ucPanelTrai.grpGaDen.Controls.Clear();
                // Builds station buttons and preselects the current station as origin; the
                // destination must be clicked before a price exists.
                InitButtonGa();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        // Xử lý khi chọn mua vé theo zone
        private void RdZone_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Station choices are dropped when moving to zone pricing; Money itself is not
                // reset here, only the price box text.
                this._orderTicketItem.HinhThucMua = (int)_PriceRule.THEO_ZONE; // zone
                this._orderTicketItem.GaDiItem = null;
                this._orderTicketItem.GaDenItem = null;
                this._orderTicketItem.ListGa = null;
                ucStepOne.txtSoBanIn.Text = "1";
                ucStepOne.txtTicketPrice.Text = "0";

                ucPanelTrai.grpGaDi.Controls.Clear();
                ucPanelTrai.grpGaDen.Controls.Clear();

                InitButtonZone();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        // Xử lý khi chọn mua vé theo tuyến
        private void RdTuyen_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Line pricing clears station choices; InitButtonTuyen then resets line choices
                // and preselects the origin line.
                this._orderTicketItem.HinhThucMua = (int)_PriceRule.THEO_TUYEN; // tuyến
                this._orderTicketItem.GaDiItem = null;
                this._orderTicketItem.GaDenItem = null;
                this._orderTicketItem.ListGa = null;
                ucStepOne.txtSoBanIn.Text = "1";
                ucStepOne.txtTicketPrice.Text = "0";
                ucPanelTrai.grpGaDi.Controls.Clear();
                ucPanelTrai.grpGaDen.Controls.Clear();

                InitButtonTuyen();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        // Xử lý khi chọn ga đi
        private void ButtonGaDi_Click(object sender, EventArgs e)
        {
            try
            {
                // KieuTinhTien is reset to 0 before the price is recomputed for the new origin.
                this._orderTicketItem.KieuTinhTien = 0;
                if (sender is Button button)
                {
                    // A "..." placeholder button carries a null Tag, so clicking one sets GaDiItem
                    // to null.
                    _orderTicketItem.GaDiItem = (button.Tag as Station);
                    button.BackColor = SystemColors.ActiveCaption;

                    // The boarding-station list, price and ticket data are rebuilt in that order,
                    // each reading the origin just stored and the destination already held.
                    InitDanhSachGaLenXuongByGaDiDen();
                    InitOrderMoneyByGaDiDen();
                    InitOrderTicketData();

                    // Only Buttons are checked; any other control in the group is skipped while
                    // the other station buttons are reset.
                    foreach (var control in ucPanelTrai.grpGaDi.Controls)
                    {
                        if (control is Button)
                        {
                            Button btn = control as Button;
                            if (btn.Name != button.Name)
                            {
                                btn.BackColor = SystemColors.Window;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        // Xử lý khi chọn ga đến
        private void ButtonGaDen_Click(object sender, EventArgs e)
        {
            try
            {
                // Mirrors the origin handler for the destination side, with the pricing kind reset
                // to 0 first.
                this._orderTicketItem.KieuTinhTien = 0;
                if (sender is Button button)
                {
                    // Placeholder buttons give a null destination here as well.
                    _orderTicketItem.GaDenItem = button.Tag as Station;

                    button.BackColor = SystemColors.ActiveCaption;

                    InitDanhSachGaLenXuongByGaDiDen();
                    InitOrderMoneyByGaDiDen();
                    InitOrderTicketData();

                    // Only buttons in the destination group are reset, so the origin highlight is
                    // kept.
                    foreach (var control in ucPanelTrai.grpGaDen.Controls)
                    {
                        if (control is Button)
                        {
                            Button btn = control as Button;
                            if (btn.Name != button.Name)
                            {
                                btn.BackColor = SystemColors.Window;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }
    }
}
