/*
 * A Windows Forms control that shows a ticket order's details in a fixed left-hand group, next to
 * a bordered, scrollable panel that stretches to fill the rest of the outer group. Resizing the
 * outer group recomputes the panel's width. Any text typed into the order box that is not a whole
 * number is cleared.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using SelviDex.Dto;
using SelviDex.Entities;
using SelviDex.Business;
using IxroVio;

namespace IxroVio
{
    public class ucVeLuotStep2 : UserControl
    {
        private Form _parentForm;

        private IContainer components;
        public GroupBox grpProductInfo;
        public Label lblOrder;
        public Label lblGaDenText;
        public Label label3;
        public Label lblTicketCount;
        public Label lblProductPrice;
        public Label lblGaDiText;
        public Label lblStationDeparture;
        public Label lblCategoryText;
        public Label lblPassengerCategory;
        public Label lblProductTypeText;
        public Label lblCategory;
        public Label lblAmountPaid;
        public Label lblSoBanIn;
        public Button btnQuayLai;
        private GroupBox grpOrder;
        public TextBox txtOrderSearch;
        public Button btnOrderSearch;
        private Label lblOrderStatus;
        public Label lblOrderStatusText;
        public Panel pWebView;
        public Button btnPrint;
        public Button btnPrintNFC;
        private Label label1;

        public ucVeLuotStep2(Form parentForm)
        {
            // Builds the child controls first, so every public control field is non-null by the
            // time the constructor returns.
            InitializeComponent();
            _parentForm = parentForm;
        }
     
        private void grpProductInfo_Resize(object sender, EventArgs e)
        {
            // Keeps pWebView's right edge 8 px inside the group, as designed: with pWebView at 315
            // and a group client width of 1152, the preview gets 1152 - 315 - 8 = 829 px. It can go
            // zero or negative when the group is narrower than that.
            pWebView.Width = grpProductInfo.ClientSize.Width - pWebView.Left - 8; // 8 là lề phải của panel
        }

        private void txtOrderSearch_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Convert.ToInt64 is called only to check the text and its result is discarded.
                // For example, "12a", or "99999999999999999999" (too big for a long), throws and
                // falls through to the catch.
                if (!string.IsNullOrEmpty(txtOrderSearch.Text))
                    Convert.ToInt64(txtOrderSearch.Text);
            }
            catch (Exception ex)
            {
                // Setting Text raises TextChanged again, and the empty check above ends that
                // second call.
                txtOrderSearch.Text = string.Empty;
            }
        }

        private void btnOrderSearch_Click(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            // The null check lets Dispose run even when no component container was ever created.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds, places and wires all child controls, with layout suspended until the end so it
        /// runs once.
        /// </summary>
        private void InitializeComponent()
        {
            grpProductInfo = new GroupBox();
            label1 = new Label();
            btnPrintNFC = new Button();
            btnPrint = new Button();
            pWebView = new Panel();
            grpOrder = new GroupBox();
            lblOrderStatusText = new Label();
            lblOrderStatus = new Label();
            btnOrderSearch = new Button();
            txtOrderSearch = new TextBox();
            lblProductTypeText = new Label();
            lblCategory = new Label();
            lblTicketCount = new Label();
            lblSoBanIn = new Label();
            label3 = new Label();
            lblProductPrice = new Label();
            lblAmountPaid = new Label();
            lblGaDenText = new Label();
            lblPassengerCategory = new Label();
            lblGaDiText = new Label();
            lblCategoryText = new Label();
            lblOrder = new Label();
            lblStationDeparture = new Label();
            btnQuayLai = new Button();
            grpProductInfo.SuspendLayout();
            grpOrder.SuspendLayout();
            SuspendLayout();
            // 
            // grpProductInfo
            // 
            grpProductInfo.BackColor = SystemColors.ControlLightLight;
            grpProductInfo.Controls.Add(label1);
            grpProductInfo.Controls.Add(btnPrintNFC);
            grpProductInfo.Controls.Add(btnPrint);
            grpProductInfo.Controls.Add(pWebView);
            grpProductInfo.Controls.Add(grpOrder);
            grpProductInfo.Controls.Add(btnQuayLai);
            grpProductInfo.Dock = DockStyle.Fill;
            grpProductInfo.Font = new Font("Segoe UI", 11F);
            grpProductInfo.Location = new Point(0, 0);
            grpProductInfo.Margin = new Padding(3, 4, 3, 4);
            grpProductInfo.Name = "grpProductInfo";
            grpProductInfo.Padding = new Padding(3, 4, 3, 4);
            grpProductInfo.Size = new Size(1152, 905);
            grpProductInfo.TabIndex = 1;
            grpProductInfo.TabStop = false;
            grpProductInfo.Text = "Thông tin sản phẩm";
            grpProductInfo.Resize += grpProductInfo_Resize;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Segoe UI", 11F);
            label1.ForeColor = Color.Red;
            label1.Location = new Point(10, 522);
            label1.MaximumSize = new Size(300, 0);
            label1.Name = "label1";
            label1.Size = new Size(297, 75);
            label1.TabIndex = 27;
            label1.Text = "Lưu ý: Nếu khách đã thanh toán chưa hiển thị vé hãy bấm hiển thị lại vé và in lại vé.";
            // 
            // btnPrintNFC
            // 
            btnPrintNFC.Enabled = false;
            btnPrintNFC.Location = new Point(157, 444);
            btnPrintNFC.Margin = new Padding(3, 4, 3, 4);
            btnPrintNFC.Name = "btnPrintNFC";
            btnPrintNFC.Size = new Size(152, 65);
            btnPrintNFC.TabIndex = 30;
            btnPrintNFC.Text = "&Ghi lại NFC";
            btnPrintNFC.UseVisualStyleBackColor = true;
            // 
            // btnPrint
            // 
            btnPrint.Location = new Point(71, 445);
            btnPrint.Margin = new Padding(3, 4, 3, 4);
            btnPrint.Name = "btnPrint";
            btnPrint.Size = new Size(80, 64);
            btnPrint.TabIndex = 29;
            btnPrint.Text = "&Print";
            btnPrint.UseVisualStyleBackColor = true;
            // 
            // pWebView
            // 
            pWebView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pWebView.AutoScroll = true;
            pWebView.BorderStyle = BorderStyle.FixedSingle;
            pWebView.Location = new Point(315, 41);
            pWebView.Margin = new Padding(3, 4, 3, 4);
            pWebView.Name = "pWebView";
            pWebView.Size = new Size(829, 855);
            pWebView.TabIndex = 28;
            // 
            // grpOrder
            // 
            grpOrder.Controls.Add(lblOrderStatusText);
            grpOrder.Controls.Add(lblOrderStatus);
            grpOrder.Controls.Add(btnOrderSearch);
            grpOrder.Controls.Add(txtOrderSearch);
            grpOrder.Controls.Add(lblProductTypeText);
            grpOrder.Controls.Add(lblCategory);
            grpOrder.Controls.Add(lblTicketCount);
            grpOrder.Controls.Add(lblSoBanIn);
            grpOrder.Controls.Add(label3);
            grpOrder.Controls.Add(lblProductPrice);
            grpOrder.Controls.Add(lblAmountPaid);
            grpOrder.Controls.Add(lblGaDenText);
            grpOrder.Controls.Add(lblPassengerCategory);
            grpOrder.Controls.Add(lblGaDiText);
            grpOrder.Controls.Add(lblCategoryText);
            grpOrder.Controls.Add(lblOrder);
            grpOrder.Controls.Add(lblStationDeparture);
            grpOrder.Location = new Point(8, 29);
            grpOrder.Margin = new Padding(3, 4, 3, 4);
            grpOrder.Name = "grpOrder";
            grpOrder.Padding = new Padding(3, 4, 3, 4);
            grpOrder.Size = new Size(301, 407);
            grpOrder.TabIndex = 26;
            grpOrder.TabStop = false;
            grpOrder.Text = "Thông tin yêu cầu";
            // 
            // lblOrderStatusText
            // 
            lblOrderStatusText.AutoSize = true;
            lblOrderStatusText.Location = new Point(184, 71);
            lblOrderStatusText.Name = "lblOrderStatusText";
            lblOrderStatusText.Size = new Size(24, 25);
            lblOrderStatusText.TabIndex = 26;
            lblOrderStatusText.Text = "...";
            // 
            // lblOrderStatus
            // 
            lblOrderStatus.AutoSize = true;
            lblOrderStatus.Location = new Point(73, 71);
            lblOrderStatus.Name = "lblOrderStatus";
            lblOrderStatus.Size = new Size(96, 25);
            lblOrderStatus.TabIndex = 25;
            lblOrderStatus.Text = "Trạng thái";
            // 
            // btnOrderSearch
            // 
            btnOrderSearch.Location = new Point(10, 291);
            btnOrderSearch.Margin = new Padding(3, 4, 3, 4);
            btnOrderSearch.Name = "btnOrderSearch";
            btnOrderSearch.Size = new Size(148, 60);
            btnOrderSearch.TabIndex = 24;
            btnOrderSearch.Text = "&Hiển thị lại vé";
            btnOrderSearch.UseVisualStyleBackColor = true;
            btnOrderSearch.Click += btnOrderSearch_Click;
            // 
            // txtOrderSearch
            // 
            txtOrderSearch.BorderStyle = BorderStyle.FixedSingle;
            txtOrderSearch.Enabled = false;
            txtOrderSearch.Location = new Point(184, 25);
            txtOrderSearch.Margin = new Padding(3, 4, 3, 4);
            txtOrderSearch.Name = "txtOrderSearch";
            txtOrderSearch.Size = new Size(101, 32);
            txtOrderSearch.TabIndex = 23;
            txtOrderSearch.TextChanged += txtOrderSearch_TextChanged;
            // 
            // lblProductTypeText
            // 
            lblProductTypeText.AutoSize = true;
            lblProductTypeText.Location = new Point(184, 107);
            lblProductTypeText.Name = "lblProductTypeText";
            lblProductTypeText.Size = new Size(123, 25);
            lblProductTypeText.TabIndex = 1;
            lblProductTypeText.Text = "Vé đi một lần";
            // 
            // lblCategory
            // 
            lblCategory.AutoSize = true;
            lblCategory.Location = new Point(45, 107);
            lblCategory.Name = "lblCategory";
            lblCategory.Size = new Size(134, 25);
            lblCategory.TabIndex = 0;
            lblCategory.Text = "Loai sản phẩm";
            // 
            // lblTicketCount
            // 
            lblTicketCount.AutoSize = true;
            lblTicketCount.Location = new Point(47, 263);
            lblTicketCount.Name = "lblTicketCount";
            lblTicketCount.Size = new Size(131, 25);
            lblTicketCount.TabIndex = 11;
            lblTicketCount.Text = "Số tấm vé bán";
            // 
            // lblSoBanIn
            // 
            lblSoBanIn.AutoSize = true;
            lblSoBanIn.Location = new Point(184, 263);
            lblSoBanIn.Name = "lblSoBanIn";
            lblSoBanIn.Size = new Size(24, 25);
            lblSoBanIn.TabIndex = 22;
            lblSoBanIn.Text = "...";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(102, 207);
            label3.Name = "label3";
            label3.Size = new Size(72, 25);
            label3.TabIndex = 13;
            label3.Text = "Ga đến";
            // 
            // lblProductPrice
            // 
            lblProductPrice.AutoSize = true;
            lblProductPrice.Location = new Point(87, 232);
            lblProductPrice.Name = "lblProductPrice";
            lblProductPrice.Size = new Size(92, 25);
            lblProductPrice.TabIndex = 8;
            lblProductPrice.Text = "Tổng tiền";
            // 
            // lblAmountPaid
            // 
            lblAmountPaid.AutoSize = true;
            lblAmountPaid.Location = new Point(184, 235);
            lblAmountPaid.Name = "lblAmountPaid";
            lblAmountPaid.Size = new Size(24, 25);
            lblAmountPaid.TabIndex = 21;
            lblAmountPaid.Text = "...";
            // 
            // lblGaDenText
            // 
            lblGaDenText.AutoSize = true;
            lblGaDenText.Location = new Point(184, 207);
            lblGaDenText.Name = "lblGaDenText";
            lblGaDenText.Size = new Size(109, 25);
            lblGaDenText.TabIndex = 14;
            lblGaDenText.Text = "Ga Cát Linh";
            // 
            // lblPassengerCategory
            // 
            lblPassengerCategory.AutoSize = true;
            lblPassengerCategory.Location = new Point(83, 139);
            lblPassengerCategory.Name = "lblPassengerCategory";
            lblPassengerCategory.Size = new Size(96, 25);
            lblPassengerCategory.TabIndex = 4;
            lblPassengerCategory.Text = "Đối tượng";
            // 
            // lblGaDiText
            // 
            lblGaDiText.AutoSize = true;
            lblGaDiText.Location = new Point(184, 172);
            lblGaDiText.Name = "lblGaDiText";
            lblGaDiText.Size = new Size(109, 25);
            lblGaDiText.TabIndex = 7;
            lblGaDiText.Text = "Ga Cát Linh";
            // 
            // lblCategoryText
            // 
            lblCategoryText.AutoSize = true;
            lblCategoryText.Location = new Point(184, 139);
            lblCategoryText.Name = "lblCategoryText";
            lblCategoryText.Size = new Size(77, 25);
            lblCategoryText.TabIndex = 5;
            lblCategoryText.Text = "Thường";
            // 
            // lblOrder
            // 
            lblOrder.AutoSize = true;
            lblOrder.Location = new Point(63, 27);
            lblOrder.Name = "lblOrder";
            lblOrder.Size = new Size(109, 25);
            lblOrder.TabIndex = 18;
            lblOrder.Text = "Mã yêu cầu";
            // 
            // lblStationDeparture
            // 
            lblStationDeparture.AutoSize = true;
            lblStationDeparture.Location = new Point(102, 172);
            lblStationDeparture.Name = "lblStationDeparture";
            lblStationDeparture.Size = new Size(56, 25);
            lblStationDeparture.TabIndex = 6;
            lblStationDeparture.Text = "Ga đi";
            // 
            // btnQuayLai
            // 
            btnQuayLai.Location = new Point(6, 444);
            btnQuayLai.Margin = new Padding(3, 4, 3, 4);
            btnQuayLai.Name = "btnQuayLai";
            btnQuayLai.Size = new Size(62, 65);
            btnQuayLai.TabIndex = 23;
            btnQuayLai.Text = "&Back";
            btnQuayLai.UseVisualStyleBackColor = true;
            btnQuayLai.Visible = false;
            // 
            // ucVeLuotStep2
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(grpProductInfo);
            Margin = new Padding(3, 4, 3, 4);
            Name = "ucVeLuotStep2";
            Size = new Size(1152, 905);
            grpProductInfo.ResumeLayout(false);
            grpProductInfo.PerformLayout();
            grpOrder.ResumeLayout(false);
            grpOrder.PerformLayout();
            ResumeLayout(false);
        }
    }
}
