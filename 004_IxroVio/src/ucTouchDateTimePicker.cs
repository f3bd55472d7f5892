/*
 * Date field for touch screens: a read-only box shows the date as dd/MM/yyyy, beside a button that
 * toggles a borderless, topmost popup holding a TouchCalendar. The popup and calendar are built on
 * the first open and again after each close, since closing a shown form disposes it. A picked day
 * flows back through SelectedDate, which updates the text and the calendar, and then the popup
 * closes. Losing focus also closes it, unless the press was on the button.
 */
using System.Windows.Forms;
using System;
using System.Drawing;

namespace IxroVio
{
        public partial class ucTouchDateTimePicker : UserControl
        {
            public DateTime SelectedDate
            {
                get => _selectedDate;
                // Updates the text and, once a popup has been opened, the calendar. SetDate raises
                // no DateSelected, so the calendar handler writing back here does not loop.
                set
                {
                    _selectedDate = value;
                    txtDate.Text = _selectedDate.ToString("dd/MM/yyyy");
                    calendar?.SetDate(_selectedDate);
                }
            }

            DateTime _selectedDate = DateTime.Today;

            public ucTouchDateTimePicker()
            {
                this.Width = 200;
                this.Height = 38;

                InitLayout();

                txtDate.Text = _selectedDate.ToString("dd/MM/yyyy");
            }
            private void InitLayout()
            {
                // 1. Cấu hình cho control
                this.BackColor = Color.Transparent;
                this.Padding = new Padding(0); // Xóa khoảng trắng dư

                // 2. Định nghĩa TextBox
                int customHeight = 38;

                this.txtDate = new TextBox
                {
                    BorderStyle = BorderStyle.FixedSingle,
                    Font = new Font("Segoe UI", 11, FontStyle.Bold),
                    Text = _selectedDate.ToString("dd/MM/yyyy"),
                    TextAlign = HorizontalAlignment.Center,
                    Dock = DockStyle.Fill,
                    ReadOnly = true,
                    Margin = new Padding(0) // Xóa margin nội bộ
                };

                // 3. Định nghĩa Button (Dùng kích thước 38 để đều TextBox)
                this.btnShowCalendar = new Button
                {
                    Dock = DockStyle.Right,
                    Width = customHeight,
                    Text = "📅",
                    Font = new Font("Segoe UI", 11, FontStyle.Regular),
                    Margin = new Padding(0)
                };

                btnShowCalendar.FlatStyle = FlatStyle.Flat;
                btnShowCalendar.FlatAppearance.BorderSize = 1;
                btnShowCalendar.Click += BtnShowCalendar_Click;

                // 4. Panel chứa TextBox và Button
                Panel container = new Panel
                {
                    Dock = DockStyle.Fill,
                    Padding = new Padding(0),
                    Margin = new Padding(0)
                };

                // The Fill text box is added before the Right-docked button, so the button docks
                // first and the text box fills what remains.
                container.Controls.Add(txtDate);
                container.Controls.Add(btnShowCalendar);
                this.Controls.Add(container);
            }

            private void BtnShowCalendar_Click(object sender, EventArgs e)
            {
                // A closed popup is disposed, so IsDisposed separates a fresh open from a press
                // that should close it.
                if (popupForm == null || popupForm.IsDisposed)
                {
                    popupForm = new Form
                    {
                        FormBorderStyle = FormBorderStyle.None,
                        ShowInTaskbar = false,
                        StartPosition = FormStartPosition.Manual,
                        Size = new Size(340, 360),
                        BackColor = Color.White,
                        TopMost = true
                    };

                    calendar = new TouchCalendar
                    {
                        Dock = DockStyle.Fill
                    };

                    calendar.SetDate(_selectedDate);
                    calendar.DateSelected += (s, ev) =>
                    {
                        SelectedDate = calendar.SelectedDate;
                        // Closing disposes the form and its calendar, so the next open builds new
                        // ones from _selectedDate.
                        popupForm.Close();
                    };

                    popupForm.Controls.Add(calendar);

                    // Tính vị trí dựa trên tọa độ màn hình
                    Point loc = this.PointToScreen(Point.Empty);
                    // Example: a control whose top-left is at screen point (100, 200) with height
                    // 38 gets the popup at (100, 240), 2 pixels below its bottom edge.
                    popupForm.Location = new Point(loc.X, loc.Y + this.Height + 2);

                    // Form mất tiêu điểm thì tự đóng; not for a press on the button, whose click
                    // closes it (closed here, the click would open a new one).
                    popupForm.Deactivate += (s, ev) =>
                    {
                        if (!btnShowCalendar.RectangleToScreen(btnShowCalendar.ClientRectangle).Contains(Cursor.Position))
                            popupForm.Close();
                    };

                    popupForm.Show();
                }
                else
                {
                    // A second press on the button while the popup is open closes it.
                    popupForm.Close();
                }
            }
        }
}
