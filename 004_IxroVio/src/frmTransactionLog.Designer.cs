namespace IxroVio
{
    partial class frmTransactionLog
    {
        private global::System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            grpOrder = new GroupBox();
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
            lblTicket = new Label();
            lblStationDeparture = new Label();
            grpTicketTransaction = new GroupBox();
            lvTicketTransaction = new ListView();
            grpOrder.SuspendLayout();
            grpTicketTransaction.SuspendLayout();
            SuspendLayout();
            // 
            // grpOrder
            // 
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
            grpOrder.Controls.Add(lblTicket);
            grpOrder.Controls.Add(lblStationDeparture);
            grpOrder.Dock = DockStyle.Left;
            grpOrder.Location = new Point(0, 0);
            grpOrder.Margin = new Padding(4, 5, 4, 5);
            grpOrder.Name = "grpOrder";
            grpOrder.Padding = new Padding(4, 5, 4, 5);
            grpOrder.Size = new Size(448, 659);
            grpOrder.TabIndex = 27;
            grpOrder.TabStop = false;
            grpOrder.Text = "Thông tin vé";
            // 
            // btnOldTicketSearch
            // 
            btnOldTicketSearch.Location = new Point(332, 16);
            btnOldTicketSearch.Margin = new Padding(4, 5, 4, 5);
            btnOldTicketSearch.Name = "btnOldTicketSearch";
            btnOldTicketSearch.Size = new Size(108, 85);
            btnOldTicketSearch.TabIndex = 29;
            btnOldTicketSearch.Text = "Tra cứu";
            btnOldTicketSearch.UseVisualStyleBackColor = true;
            btnOldTicketSearch.Click += btnOldTicketSearch_Click;
            // 
            // lblLoaiText
            // 
            lblLoaiText.AutoSize = true;
            lblLoaiText.Location = new Point(94, 225);
            lblLoaiText.Margin = new Padding(4, 0, 4, 0);
            lblLoaiText.Name = "lblLoaiText";
            lblLoaiText.Size = new Size(24, 25);
            lblLoaiText.TabIndex = 28;
            lblLoaiText.Text = "...";
            // 
            // lblLoai
            // 
            lblLoai.AutoSize = true;
            lblLoai.Location = new Point(46, 225);
            lblLoai.Margin = new Padding(4, 0, 4, 0);
            lblLoai.Name = "lblLoai";
            lblLoai.Size = new Size(47, 25);
            lblLoai.TabIndex = 27;
            lblLoai.Text = "Loại";
            // 
            // lblOldTicketStatusText
            // 
            lblOldTicketStatusText.AutoSize = true;
            lblOldTicketStatusText.Location = new Point(94, 76);
            lblOldTicketStatusText.Margin = new Padding(4, 0, 4, 0);
            lblOldTicketStatusText.Name = "lblOldTicketStatusText";
            lblOldTicketStatusText.Size = new Size(24, 25);
            lblOldTicketStatusText.TabIndex = 26;
            lblOldTicketStatusText.Text = "...";
            // 
            // lblOldTicketStatus
            // 
            lblOldTicketStatus.AutoSize = true;
            lblOldTicketStatus.Location = new Point(2, 76);
            lblOldTicketStatus.Margin = new Padding(4, 0, 4, 0);
            lblOldTicketStatus.Name = "lblOldTicketStatus";
            lblOldTicketStatus.Size = new Size(96, 25);
            lblOldTicketStatus.TabIndex = 25;
            lblOldTicketStatus.Text = "Trạng thái";
            // 
            // txtOldTicket
            // 
            txtOldTicket.BorderStyle = BorderStyle.FixedSingle;
            txtOldTicket.Location = new Point(94, 31);
            txtOldTicket.Margin = new Padding(4, 5, 4, 5);
            txtOldTicket.Name = "txtOldTicket";
            txtOldTicket.Size = new Size(212, 32);
            txtOldTicket.TabIndex = 23;
            // 
            // lblValidDate
            // 
            lblValidDate.AutoSize = true;
            lblValidDate.Location = new Point(11, 116);
            lblValidDate.Margin = new Padding(4, 0, 4, 0);
            lblValidDate.Name = "lblValidDate";
            lblValidDate.Size = new Size(86, 25);
            lblValidDate.TabIndex = 2;
            lblValidDate.Text = "Thời hạn";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(19, 188);
            label3.Margin = new Padding(4, 0, 4, 0);
            label3.Name = "label3";
            label3.Size = new Size(78, 25);
            label3.TabIndex = 13;
            label3.Text = "Đơn giá";
            // 
            // lblValidDateText
            // 
            lblValidDateText.AutoSize = true;
            lblValidDateText.Location = new Point(94, 116);
            lblValidDateText.Margin = new Padding(4, 0, 4, 0);
            lblValidDateText.Name = "lblValidDateText";
            lblValidDateText.Size = new Size(106, 25);
            lblValidDateText.TabIndex = 3;
            lblValidDateText.Text = "01/08/2025";
            // 
            // lblMoney
            // 
            lblMoney.AutoSize = true;
            lblMoney.Location = new Point(94, 188);
            lblMoney.Margin = new Padding(4, 0, 4, 0);
            lblMoney.Name = "lblMoney";
            lblMoney.Size = new Size(24, 25);
            lblMoney.TabIndex = 14;
            lblMoney.Text = "...";
            // 
            // lblGaDiText
            // 
            lblGaDiText.AutoSize = true;
            lblGaDiText.Location = new Point(94, 155);
            lblGaDiText.Margin = new Padding(4, 0, 4, 0);
            lblGaDiText.Name = "lblGaDiText";
            lblGaDiText.Size = new Size(109, 25);
            lblGaDiText.TabIndex = 7;
            lblGaDiText.Text = "Ga Cát Linh";
            // 
            // lblTicket
            // 
            lblTicket.AutoSize = true;
            lblTicket.Location = new Point(31, 32);
            lblTicket.Margin = new Padding(4, 0, 4, 0);
            lblTicket.Name = "lblTicket";
            lblTicket.Size = new Size(63, 25);
            lblTicket.TabIndex = 18;
            lblTicket.Text = "Mã vẽ";
            // 
            // lblStationDeparture
            // 
            lblStationDeparture.AutoSize = true;
            lblStationDeparture.Location = new Point(58, 155);
            lblStationDeparture.Margin = new Padding(4, 0, 4, 0);
            lblStationDeparture.Name = "lblStationDeparture";
            lblStationDeparture.Size = new Size(35, 25);
            lblStationDeparture.TabIndex = 6;
            lblStationDeparture.Text = "Ga";
            // 
            // grpTicketTransaction
            // 
            grpTicketTransaction.Controls.Add(lvTicketTransaction);
            grpTicketTransaction.Dock = DockStyle.Fill;
            grpTicketTransaction.Location = new Point(448, 0);
            grpTicketTransaction.Margin = new Padding(4, 5, 4, 5);
            grpTicketTransaction.Name = "grpTicketTransaction";
            grpTicketTransaction.Padding = new Padding(4, 5, 4, 5);
            grpTicketTransaction.Size = new Size(765, 659);
            grpTicketTransaction.TabIndex = 28;
            grpTicketTransaction.TabStop = false;
            grpTicketTransaction.Text = "Thông tin sử dụng vé";
            // 
            // lvTicketTransaction
            // 
            lvTicketTransaction.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvTicketTransaction.GridLines = true;
            lvTicketTransaction.Location = new Point(8, 32);
            lvTicketTransaction.Margin = new Padding(4, 5, 4, 5);
            lvTicketTransaction.Name = "lvTicketTransaction";
            lvTicketTransaction.Size = new Size(749, 615);
            lvTicketTransaction.TabIndex = 0;
            lvTicketTransaction.UseCompatibleStateImageBehavior = false;
            lvTicketTransaction.View = View.Details;
            // 
            // frmTransactionLog
            // 
            AutoScaleDimensions = new SizeF(10F, 25F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1213, 659);
            Controls.Add(grpTicketTransaction);
            Controls.Add(grpOrder);
            Font = new Font("Segoe UI", 11F);
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmTransactionLog";
            FormClosing += frmTransactionLog_FormClosing;
            Load += frmTransactionLog_Load;
            Shown += frmTransactionLog_Shown;
            grpOrder.ResumeLayout(false);
            grpOrder.PerformLayout();
            grpTicketTransaction.ResumeLayout(false);
            ResumeLayout(false);

        }

        #endregion
        private GroupBox grpOrder;
        public Button btnOldTicketSearch;
        public Label lblLoaiText;
        public Label lblLoai;
        public Label lblOldTicketStatusText;
        private Label lblOldTicketStatus;
        public TextBox txtOldTicket;
        public Label lblValidDate;
        public Label label3;
        public Label lblValidDateText;
        public Label lblMoney;
        public Label lblGaDiText;
        public Label lblTicket;
        public Label lblStationDeparture;
        private GroupBox grpTicketTransaction;
        public ListView lvTicketTransaction;
    }
}
