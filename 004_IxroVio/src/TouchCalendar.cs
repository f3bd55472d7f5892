/*
 * Shows one month as a touch-sized grid of day buttons under a month and year picker, and reports
 * the day the user taps. Changing either combo box rebuilds the grid through UpdateFromHeader.
 * BuildCalendar writes the combos back under the _isInternalChange flag so it does not re-enter
 * itself. A tap sets SelectedDate, which raises DateSelected, while SetDate moves the view and
 * selection from code without raising it. Each rebuild disposes and recreates the cells, so button
 * state lasts only until the next rebuild.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace IxroVio
{
    public class TouchCalendar : UserControl
    {
        public DateTime SelectedDate
        {
            get => _selectedDate;
            // Private so that only a tap on a day raises DateSelected; code that writes the field
            // directly, as SetDate does, stays silent.
            private set
            {
                _selectedDate = value;
                DateSelected?.Invoke(this, EventArgs.Empty);
            }
        }
        DateTime _selectedDate = DateTime.Today;
        ComboBox cboMonth;
        ComboBox cboYear;
        TableLayoutPanel tblDays;

        /// <summary>
        /// Only its year and month are read when the grid is built.
        /// </summary>
        DateTime _displayMonth;
        /// <summary>
        /// Set while BuildCalendar writes the combo boxes, so their SelectedIndexChanged handlers
        /// ignore changes the code made itself.
        /// </summary>
        bool _isInternalChange;

        public event EventHandler DateSelected;

        public TouchCalendar()
        {
            InitializeLayout();
         
            _displayMonth = DateTime.Today;
            _selectedDate = DateTime.Today;

            // The combos have no selection until this first build writes today's month and year
            // into them.
            BuildCalendar();
        }
        private void InitializeLayout()
        {
            // 1. Kích thước và nền của lịch
            this.Width = 350;
            this.Height = 350;
            this.BackColor = Color.WhiteSmoke;
            this.Padding = new Padding(2);

            // 2. Thanh đầu: Tháng - Năm
            Panel panelTop = new Panel
            {
                Dock = DockStyle.Top,
                Height = 50
            };

            cboMonth = new ComboBox
            {
                Font = new Font("Segoe UI", 11, FontStyle.Regular),
                DropDownStyle = ComboBoxStyle.DropDownList,
                Width = 140,
                Left = 10,
                Top = 10
            };
            for (int i = 1; i <= 12; i++) cboMonth.Items.Add($"Tháng {i}");

            cboYear = new ComboBox
            {
                Font = new Font("Segoe UI", 11, FontStyle.Regular),
                DropDownStyle = ComboBoxStyle.DropDownList,
                Width = 100,
                Left = 170,
                Top = 10
            };
            // There are 41 items, from 20 years before to 20 after the current year, stored as
            // boxed ints, which is why UpdateFromHeader casts SelectedItem back to int.
            for (int y = DateTime.Now.Year - 20; y <= DateTime.Now.Year + 20; y++) cboYear.Items.Add(y);

            cboMonth.SelectedIndexChanged += (s, e) => UpdateFromHeader();
            cboYear.SelectedIndexChanged += (s, e) => UpdateFromHeader();

            panelTop.Controls.Add(cboMonth);
            panelTop.Controls.Add(cboYear);

            // 3. Vùng hiển thị ngày
            tblDays = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                ColumnCount = 7,
                RowCount = 7,
                Padding = new Padding(5, 10, 5, 5) // Tăng độ thoáng vùng tiếp xúc
            };

            // Chia đều 7 cột theo tỷ lệ phần trăm
            for (int i = 0; i < 7; i++)
                tblDays.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14.28f));

            // Chia hàng theo tỷ lệ phần trăm
            tblDays.RowStyles.Add(new RowStyle(SizeType.Percent, 12f)); // Hàng Header Tên thứ
            // One header row of 12 percent plus six day rows of about 14.67 percent each, adding
            // up to 100.
            for (int i = 0; i < 6; i++)
                tblDays.RowStyles.Add(new RowStyle(SizeType.Percent, 14.666667f));

            // The Fill grid is added before the Top panel so the panel docks first and the grid
            // takes only the space left under it.
            this.Controls.Add(tblDays);
            this.Controls.Add(panelTop);
        }
        void UpdateFromHeader()
        {
            if (_isInternalChange) return;

            if (cboMonth.SelectedIndex >= 0 && cboYear.SelectedIndex >= 0)
            {
                int month = cboMonth.SelectedIndex + 1;
                int year = (int)cboYear.SelectedItem;

                _displayMonth = new DateTime(year, month, 1);

                BuildCalendar();
            }
        }
        void BuildCalendar()
        {
            foreach (Control c in tblDays.Controls.Cast<Control>().ToArray()) c.Dispose();
            tblDays.Controls.Clear();

            _isInternalChange = true;

            // Writing these raises SelectedIndexChanged; without the flag, that would call
            // UpdateFromHeader and rebuild the grid again from inside this rebuild.
            cboMonth.SelectedIndex = _displayMonth.Month - 1;
            cboYear.SelectedItem = _displayMonth.Year;

            _isInternalChange = false;

            string[] weekDays = { "CN", "T2", "T3", "T4", "T5", "T6", "T7" };

            for (int i = 0; i < 7; i++)
            {
                Label lbl = new Label
                {
                    Text = weekDays[i],
                    Dock = DockStyle.Fill,
                    TextAlign = ContentAlignment.MiddleCenter,
                    Font = new Font("Segoe UI", 10, FontStyle.Regular),
                    ForeColor = (i == 0) ? Color.Red : Color.DimGray,
                    Margin = new Padding(0, 8, 0, 2) // Đẩy label tên thứ vào giữa
                };
                tblDays.Controls.Add(lbl, i, 0);
            }

            DateTime firstDay = new DateTime(_displayMonth.Year, _displayMonth.Month, 1);
            int daysInMonth = DateTime.DaysInMonth(_displayMonth.Year, _displayMonth.Month);
            // Sunday is 0, matching the CN header in column 0, so this is also the column of day
            // 1. Example: a 31-day month starting on Wednesday gives 3, puts days 1 to 4 in row 1,
            // columns 3 to 6, and ends in row 5. The largest need, 6 blanks plus 31 days, is 37
            // cells, inside the 42 of six rows.
            int dayOfWeek = (int)firstDay.DayOfWeek;
            int dayCounter = 1;

            for (int row = 1; row <= 6; row++)
            {
                for (int col = 0; col < 7; col++)
                {
                    if (row == 1 && col < dayOfWeek) continue;
                    // Break only leaves the column loop; each remaining row hits it at once and
                    // adds nothing.
                    if (dayCounter > daysInMonth) break;

                    Button btn = new Button
                    {
                        Text = dayCounter.ToString(),
                        Dock = DockStyle.Fill,
                        Font = new Font("Segoe UI", 9, FontStyle.Regular),
                        BackColor = Color.White,
                        Tag = new DateTime(_displayMonth.Year, _displayMonth.Month, dayCounter),
                        Margin = new Padding(2)
                    };

                    btn.FlatStyle = FlatStyle.Flat;
                    btn.FlatAppearance.BorderSize = 1;
                    btn.FlatAppearance.BorderColor = Color.LightGray;

                    DateTime current = (DateTime)btn.Tag;

                    // Ngày hôm nay (màu xanh nhạt)
                    if (current.Date == DateTime.Today.Date)
                    {
                        btn.BackColor = Color.LightBlue;
                    }

                    // Ngày đang chọn (màu xanh lục)
                    if (current.Date == _selectedDate.Date)
                    {
                        // Checked after today, so a selected today shows green rather than blue.
                        btn.BackColor = Color.LightGreen;
                    }

                    btn.Click += (s, e) =>
                    {
                        // Xóa màu cũ của các nút ngày
                        foreach (Control c in tblDays.Controls)
                        {
                            // Every day button goes back to white, today's blue included, until
                            // the next rebuild redraws it.
                            if (c is Button b) b.BackColor = Color.White;
                        }

                        // Tô màu ngay lập tức nút vừa bấm
                        btn.BackColor = Color.LightGreen;
                        // Set through the property after the colour change, so DateSelected fires
                        // with the new highlight already shown.
                        SelectedDate = (DateTime)btn.Tag;
                    };

                    tblDays.Controls.Add(btn, col, row);
                    dayCounter++;
                }
            }
        }
        public void SetDate(DateTime date)
        {
            // The view moves to the first of the month, and the full date is stored as the
            // selection without raising DateSelected. The rebuild then moves the combos and the
            // green highlight to it.
            _displayMonth = new DateTime(date.Year, date.Month, 1);
            _selectedDate = date;
            BuildCalendar();
        }
    }
}
