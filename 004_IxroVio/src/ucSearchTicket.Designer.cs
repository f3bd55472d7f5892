using System.Drawing;
using System.Windows.Forms;

namespace IxroVio
{
    partial class ucSearchTicket
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            grpOrder = new GroupBox();
            btnCCCD = new Button();
            btnOldTicketSearch = new Button();
            lblLoaiText = new Label();
            lblLoai = new Label();
            lblOldTicketStatusText = new Label();
            lblOldTicketStatus = new Label();
            txtOldTicket = new TextBox();
            lblValidDate = new Label();
            label3 = new Label();
            lblValidDateText = new Label();
            lblMoney = new Label();
            lblGaDiText = new Label();
            lbOldTicket = new Label();
            lblStationDeparture = new Label();
            lblHoTen = new Label();
            grpTicketTransaction = new GroupBox();
            lvTicketTransaction = new ListView();
            grpOrder.SuspendLayout();
            grpTicketTransaction.SuspendLayout();
            SuspendLayout();
            // 
            // grpOrder
            // 
            grpOrder.Controls.Add(btnCCCD);
            grpOrder.Controls.Add(btnOldTicketSearch);
            grpOrder.Controls.Add(lblLoaiText);
            grpOrder.Controls.Add(lblLoai);
            grpOrder.Controls.Add(lblOldTicketStatusText);
            grpOrder.Controls.Add(lblOldTicketStatus);
            grpOrder.Controls.Add(txtOldTicket);
            grpOrder.Controls.Add(lblValidDate);
            grpOrder.Controls.Add(label3);
            grpOrder.Controls.Add(lblValidDateText);
            grpOrder.Controls.Add(lblMoney);
            grpOrder.Controls.Add(lblGaDiText);
            grpOrder.Controls.Add(lbOldTicket);
            grpOrder.Controls.Add(lblStationDeparture);
            grpOrder.Controls.Add(lblHoTen);
            grpOrder.Dock = DockStyle.Left;
            grpOrder.Location = new Point(0, 0);
            grpOrder.Margin = new Padding(3, 4, 3, 4);
            grpOrder.Name = "grpOrder";
            grpOrder.Padding = new Padding(3, 4, 3, 4);
            grpOrder.Size = new Size(375, 217);
            grpOrder.TabIndex = 26;
            grpOrder.TabStop = false;
            grpOrder.Text = "Thông tin vé cũ";
            // 
            // btnCCCD
            // 
            btnCCCD.Location = new Point(225, 23);
            btnCCCD.Name = "btnCCCD";
            btnCCCD.Size = new Size(48, 34);
            btnCCCD.TabIndex = 2;
            btnCCCD.Text = "...";
            btnCCCD.UseVisualStyleBackColor = true;
            // 
            // btnOldTicketSearch
            // 
            btnOldTicketSearch.Location = new Point(285, 25);
            btnOldTicketSearch.Margin = new Padding(3, 4, 3, 4);
            btnOldTicketSearch.Name = "btnOldTicketSearch";
            btnOldTicketSearch.Size = new Size(86, 68);
            btnOldTicketSearch.TabIndex = 3;
            btnOldTicketSearch.Text = "Tra cứu";
            btnOldTicketSearch.UseVisualStyleBackColor = true;
            // 
            // lblLoaiText
            // 
            lblLoaiText.AutoSize = true;
            lblLoaiText.Location = new Point(75, 179);
            lblLoaiText.Name = "lblLoaiText";
            lblLoaiText.Size = new Size(18, 20);
            lblLoaiText.TabIndex = 28;
            lblLoaiText.Text = "...";
            // 
            // lblLoai
            // 
            lblLoai.AutoSize = true;
            lblLoai.Location = new Point(37, 179);
            lblLoai.Name = "lblLoai";
            lblLoai.Size = new Size(37, 20);
            lblLoai.TabIndex = 27;
            lblLoai.Text = "Loại";
            // 
            // lblOldTicketStatusText
            // 
            lblOldTicketStatusText.AutoSize = true;
            lblOldTicketStatusText.Location = new Point(75, 60);
            lblOldTicketStatusText.Name = "lblOldTicketStatusText";
            lblOldTicketStatusText.Size = new Size(18, 20);
            lblOldTicketStatusText.TabIndex = 26;
            lblOldTicketStatusText.Text = "...";
            // 
            // lblOldTicketStatus
            // 
            lblOldTicketStatus.AutoSize = true;
            lblOldTicketStatus.Location = new Point(2, 60);
            lblOldTicketStatus.Name = "lblOldTicketStatus";
            lblOldTicketStatus.Size = new Size(75, 20);
            lblOldTicketStatus.TabIndex = 25;
            lblOldTicketStatus.Text = "Trạng thái";
            // 
            // txtOldTicket
            // 
            txtOldTicket.BorderStyle = BorderStyle.FixedSingle;
            txtOldTicket.Font = new Font("Segoe UI", 11F);
            txtOldTicket.Location = new Point(95, 25);
            txtOldTicket.Margin = new Padding(3, 4, 3, 4);
            txtOldTicket.MaxLength = 12;
            txtOldTicket.Name = "txtOldTicket";
            txtOldTicket.Size = new Size(125, 32);
            txtOldTicket.TabIndex = 1;
            txtOldTicket.TextChanged += txtOrderSearch_TextChanged;
            // 
            // lblValidDate
            // 
            lblValidDate.AutoSize = true;
            lblValidDate.Location = new Point(9, 92);
            lblValidDate.Name = "lblValidDate";
            lblValidDate.Size = new Size(66, 20);
            lblValidDate.TabIndex = 2;
            lblValidDate.Text = "Thời hạn";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(15, 149);
            label3.Name = "label3";
            label3.Size = new Size(62, 20);
            label3.TabIndex = 13;
            label3.Text = "Đơn giá";
            // 
            // lblValidDateText
            // 
            lblValidDateText.AutoSize = true;
            lblValidDateText.Location = new Point(75, 92);
            lblValidDateText.Name = "lblValidDateText";
            lblValidDateText.Size = new Size(18, 20);
            lblValidDateText.TabIndex = 3;
            lblValidDateText.Text = "...";
            // 
            // lblMoney
            // 
            lblMoney.AutoSize = true;
            lblMoney.Location = new Point(75, 149);
            lblMoney.Name = "lblMoney";
            lblMoney.Size = new Size(18, 20);
            lblMoney.TabIndex = 14;
            lblMoney.Text = "...";
            // 
            // lblGaDiText
            // 
            lblGaDiText.AutoSize = true;
            lblGaDiText.Location = new Point(75, 123);
            lblGaDiText.Name = "lblGaDiText";
            lblGaDiText.Size = new Size(84, 20);
            lblGaDiText.TabIndex = 7;
            lblGaDiText.Text = "Ga Cát Linh";
            // 
            // lbOldTicket
            // 
            lbOldTicket.AutoSize = true;
            lbOldTicket.Location = new Point(1, 29);
            lbOldTicket.Name = "lbOldTicket";
            lbOldTicket.Size = new Size(93, 20);
            lbOldTicket.TabIndex = 18;
            lbOldTicket.Text = "Mã vẽ/CCCD";
            // 
            // lblStationDeparture
            // 
            lblStationDeparture.AutoSize = true;
            lblStationDeparture.Location = new Point(46, 123);
            lblStationDeparture.Name = "lblStationDeparture";
            lblStationDeparture.Size = new Size(27, 20);
            lblStationDeparture.TabIndex = 6;
            lblStationDeparture.Text = "Ga";
            // 
            // lblHoTen
            // 
            lblHoTen.AutoSize = true;
            lblHoTen.Location = new Point(230, 149);
            lblHoTen.Name = "lblHoTen";
            lblHoTen.Size = new Size(18, 20);
            lblHoTen.TabIndex = 29;
            lblHoTen.Text = "...";
            // 
            // grpTicketTransaction
            // 
            grpTicketTransaction.Controls.Add(lvTicketTransaction);
            grpTicketTransaction.Dock = DockStyle.Fill;
            grpTicketTransaction.Location = new Point(375, 0);
            grpTicketTransaction.Margin = new Padding(3, 4, 3, 4);
            grpTicketTransaction.Name = "grpTicketTransaction";
            grpTicketTransaction.Padding = new Padding(3, 4, 3, 4);
            grpTicketTransaction.Size = new Size(492, 217);
            grpTicketTransaction.TabIndex = 27;
            grpTicketTransaction.TabStop = false;
            grpTicketTransaction.Text = "Thông tin sử dụng vé";
            // 
            // lvTicketTransaction
            // 
            lvTicketTransaction.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvTicketTransaction.GridLines = true;
            lvTicketTransaction.Location = new Point(0, 25);
            lvTicketTransaction.Margin = new Padding(3, 4, 3, 4);
            lvTicketTransaction.Name = "lvTicketTransaction";
            lvTicketTransaction.Size = new Size(488, 187);
            lvTicketTransaction.TabIndex = 0;
            lvTicketTransaction.UseCompatibleStateImageBehavior = false;
            lvTicketTransaction.View = View.Details;
            // 
            // ucSearchTicket
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(grpTicketTransaction);
            Controls.Add(grpOrder);
            Margin = new Padding(3, 4, 3, 4);
            Name = "ucSearchTicket";
            Size = new Size(867, 217);
            grpOrder.ResumeLayout(false);
            grpOrder.PerformLayout();
            grpTicketTransaction.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.GroupBox grpOrder;
        public Label lblOldTicketStatusText;
        private Label lblOldTicketStatus;
        public TextBox txtOldTicket;
        public Label lblValidDate;
        public Label label3;
        public Label lblValidDateText;
        public Label lblMoney;
        public Label lblGaDiText;
        public Label lbOldTicket;
        public Label lblStationDeparture;
        private GroupBox grpTicketTransaction;
        public ListView lvTicketTransaction;
        public Label lblLoai;
        public Label lblLoaiText;
        public Button btnOldTicketSearch;
        public Button btnCCCD;
        public Label lblHoTen;
    }
}
