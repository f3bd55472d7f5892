namespace IxroVio;

public class ucVeLuotStep2TM : System.Windows.Forms.UserControl
{
	private System.Windows.Forms.Form _parentForm;
	private System.ComponentModel.IContainer components = null;

	public System.Windows.Forms.GroupBox grpProductInfo;

	public System.Windows.Forms.Label lblOrder;

	public System.Windows.Forms.Label lblGaDenText;

	public System.Windows.Forms.Label label3;

	public System.Windows.Forms.Label lblTicketCount;

	public System.Windows.Forms.Label lblProductPrice;

	public System.Windows.Forms.Label lblGaDiText;

	public System.Windows.Forms.Label lblStationDeparture;

	public System.Windows.Forms.Label lblCategoryText;

	public System.Windows.Forms.Label lblPassengerCategory;

	public System.Windows.Forms.Label lblProductTypeText;

	public System.Windows.Forms.Label lblCategory;

	public System.Windows.Forms.Label lblAmountPaid;

	public System.Windows.Forms.Label lblSoBanIn;

	public System.Windows.Forms.Button btnQuayLai;

	private System.Windows.Forms.GroupBox grpOrder;

	public System.Windows.Forms.TextBox txtOrderSearch;

	public System.Windows.Forms.Button btnOrderSearch;

	private System.Windows.Forms.Label lblOrderStatus;

	public System.Windows.Forms.Label lblOrderStatusText;

	public System.Windows.Forms.Panel pListTicket;

	public System.Windows.Forms.Button btnPrint;

	public System.Windows.Forms.Button btnPrintNFC;

	private System.Windows.Forms.Label label1;

	public ucVeLuotStep2TM(System.Windows.Forms.Form parentForm)
	{
		InitializeComponent();
		_parentForm = parentForm;
	}

	private void grpProductInfo_Resize(object sender, System.EventArgs e)
	{
	}

	private void txtOrderSearch_TextChanged(object sender, System.EventArgs e)
	{
		try
		{
			if (!string.IsNullOrEmpty(txtOrderSearch.Text))
			{
				System.Convert.ToInt64(txtOrderSearch.Text);
			}
		}
		catch (System.Exception)
		{
			txtOrderSearch.Text = string.Empty;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.grpProductInfo = new System.Windows.Forms.GroupBox();
		this.label1 = new System.Windows.Forms.Label();
		this.btnPrintNFC = new System.Windows.Forms.Button();
		this.btnPrint = new System.Windows.Forms.Button();
		this.pListTicket = new System.Windows.Forms.Panel();
		this.grpOrder = new System.Windows.Forms.GroupBox();
		this.lblOrderStatusText = new System.Windows.Forms.Label();
		this.lblOrderStatus = new System.Windows.Forms.Label();
		this.btnOrderSearch = new System.Windows.Forms.Button();
		this.txtOrderSearch = new System.Windows.Forms.TextBox();
		this.lblProductTypeText = new System.Windows.Forms.Label();
		this.lblCategory = new System.Windows.Forms.Label();
		this.lblTicketCount = new System.Windows.Forms.Label();
		this.lblSoBanIn = new System.Windows.Forms.Label();
		this.label3 = new System.Windows.Forms.Label();
		this.lblProductPrice = new System.Windows.Forms.Label();
		this.lblAmountPaid = new System.Windows.Forms.Label();
		this.lblGaDenText = new System.Windows.Forms.Label();
		this.lblPassengerCategory = new System.Windows.Forms.Label();
		this.lblGaDiText = new System.Windows.Forms.Label();
		this.lblCategoryText = new System.Windows.Forms.Label();
		this.lblOrder = new System.Windows.Forms.Label();
		this.lblStationDeparture = new System.Windows.Forms.Label();
		this.btnQuayLai = new System.Windows.Forms.Button();
		this.grpProductInfo.SuspendLayout();
		this.grpOrder.SuspendLayout();
		base.SuspendLayout();
		this.grpProductInfo.BackColor = System.Drawing.SystemColors.ControlLightLight;
		this.grpProductInfo.Controls.Add(this.label1);
		this.grpProductInfo.Controls.Add(this.btnPrintNFC);
		this.grpProductInfo.Controls.Add(this.btnPrint);
		this.grpProductInfo.Controls.Add(this.pListTicket);
		this.grpProductInfo.Controls.Add(this.grpOrder);
		this.grpProductInfo.Controls.Add(this.btnQuayLai);
		this.grpProductInfo.Dock = System.Windows.Forms.DockStyle.Fill;
		this.grpProductInfo.Font = new System.Drawing.Font("Segoe UI", 11f);
		this.grpProductInfo.Location = new System.Drawing.Point(0, 0);
		this.grpProductInfo.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
		this.grpProductInfo.Name = "grpProductInfo";
		this.grpProductInfo.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
		this.grpProductInfo.Size = new System.Drawing.Size(1152, 905);
		this.grpProductInfo.TabIndex = 1;
		this.grpProductInfo.TabStop = false;
		this.grpProductInfo.Text = "Thông tin sản phẩm";
		this.grpProductInfo.Resize += new System.EventHandler(grpProductInfo_Resize);
		this.label1.AutoSize = true;
		this.label1.Font = new System.Drawing.Font("Segoe UI", 11f);
		this.label1.ForeColor = System.Drawing.Color.Red;
		this.label1.Location = new System.Drawing.Point(9, 501);
		this.label1.MaximumSize = new System.Drawing.Size(300, 0);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(299, 75);
		this.label1.TabIndex = 30;
		this.label1.Text = "Lưu ý: Nếu khách đã thanh toán chưa hiển thị vé hãy hiển thị lại vé và in lại vé.";
		this.btnPrintNFC.Enabled = false;
		this.btnPrintNFC.Location = new System.Drawing.Point(166, 415);
		this.btnPrintNFC.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
		this.btnPrintNFC.Name = "btnPrintNFC";
		this.btnPrintNFC.Size = new System.Drawing.Size(147, 67);
		this.btnPrintNFC.TabIndex = 29;
		this.btnPrintNFC.Text = "&Ghi lại NFC";
		this.btnPrintNFC.UseVisualStyleBackColor = true;
		this.btnPrint.Location = new System.Drawing.Point(74, 417);
		this.btnPrint.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
		this.btnPrint.Name = "btnPrint";
		this.btnPrint.Size = new System.Drawing.Size(86, 65);
		this.btnPrint.TabIndex = 28;
		this.btnPrint.Text = "&Print";
		this.btnPrint.UseVisualStyleBackColor = true;
		this.pListTicket.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.pListTicket.AutoScroll = true;
		this.pListTicket.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.pListTicket.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
		this.pListTicket.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.pListTicket.Location = new System.Drawing.Point(328, 29);
		this.pListTicket.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
		this.pListTicket.Name = "pListTicket";
		this.pListTicket.Size = new System.Drawing.Size(817, 867);
		this.pListTicket.TabIndex = 27;
		this.grpOrder.Controls.Add(this.lblOrderStatusText);
		this.grpOrder.Controls.Add(this.lblOrderStatus);
		this.grpOrder.Controls.Add(this.btnOrderSearch);
		this.grpOrder.Controls.Add(this.txtOrderSearch);
		this.grpOrder.Controls.Add(this.lblProductTypeText);
		this.grpOrder.Controls.Add(this.lblCategory);
		this.grpOrder.Controls.Add(this.lblTicketCount);
		this.grpOrder.Controls.Add(this.lblSoBanIn);
		this.grpOrder.Controls.Add(this.label3);
		this.grpOrder.Controls.Add(this.lblProductPrice);
		this.grpOrder.Controls.Add(this.lblAmountPaid);
		this.grpOrder.Controls.Add(this.lblGaDenText);
		this.grpOrder.Controls.Add(this.lblPassengerCategory);
		this.grpOrder.Controls.Add(this.lblGaDiText);
		this.grpOrder.Controls.Add(this.lblCategoryText);
		this.grpOrder.Controls.Add(this.lblOrder);
		this.grpOrder.Controls.Add(this.lblStationDeparture);
		this.grpOrder.Location = new System.Drawing.Point(8, 29);
		this.grpOrder.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
		this.grpOrder.Name = "grpOrder";
		this.grpOrder.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
		this.grpOrder.Size = new System.Drawing.Size(313, 379);
		this.grpOrder.TabIndex = 26;
		this.grpOrder.TabStop = false;
		this.grpOrder.Text = "Thông tin yêu cầu";
		this.lblOrderStatusText.AutoSize = true;
		this.lblOrderStatusText.Location = new System.Drawing.Point(184, 71);
		this.lblOrderStatusText.Name = "lblOrderStatusText";
		this.lblOrderStatusText.Size = new System.Drawing.Size(24, 25);
		this.lblOrderStatusText.TabIndex = 26;
		this.lblOrderStatusText.Text = "...";
		this.lblOrderStatus.AutoSize = true;
		this.lblOrderStatus.Location = new System.Drawing.Point(73, 71);
		this.lblOrderStatus.Name = "lblOrderStatus";
		this.lblOrderStatus.Size = new System.Drawing.Size(96, 25);
		this.lblOrderStatus.TabIndex = 25;
		this.lblOrderStatus.Text = "Trạng thái";
		this.btnOrderSearch.Location = new System.Drawing.Point(10, 320);
		this.btnOrderSearch.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
		this.btnOrderSearch.Name = "btnOrderSearch";
		this.btnOrderSearch.Size = new System.Drawing.Size(142, 51);
		this.btnOrderSearch.TabIndex = 24;
		this.btnOrderSearch.Text = "&Hiển thị lại vé";
		this.btnOrderSearch.UseVisualStyleBackColor = true;
		this.txtOrderSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.txtOrderSearch.Enabled = false;
		this.txtOrderSearch.Location = new System.Drawing.Point(184, 25);
		this.txtOrderSearch.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
		this.txtOrderSearch.Name = "txtOrderSearch";
		this.txtOrderSearch.Size = new System.Drawing.Size(122, 32);
		this.txtOrderSearch.TabIndex = 23;
		this.txtOrderSearch.TextChanged += new System.EventHandler(txtOrderSearch_TextChanged);
		this.lblProductTypeText.AutoSize = true;
		this.lblProductTypeText.Location = new System.Drawing.Point(184, 107);
		this.lblProductTypeText.Name = "lblProductTypeText";
		this.lblProductTypeText.Size = new System.Drawing.Size(123, 25);
		this.lblProductTypeText.TabIndex = 1;
		this.lblProductTypeText.Text = "Vé đi một lần";
		this.lblCategory.AutoSize = true;
		this.lblCategory.Location = new System.Drawing.Point(45, 106);
		this.lblCategory.Name = "lblCategory";
		this.lblCategory.Size = new System.Drawing.Size(134, 25);
		this.lblCategory.TabIndex = 0;
		this.lblCategory.Text = "Loai sản phẩm";
		this.lblTicketCount.AutoSize = true;
		this.lblTicketCount.Location = new System.Drawing.Point(63, 255);
		this.lblTicketCount.Name = "lblTicketCount";
		this.lblTicketCount.Size = new System.Drawing.Size(111, 25);
		this.lblTicketCount.TabIndex = 11;
		this.lblTicketCount.Text = "Số lượng vé";
		this.lblSoBanIn.AutoSize = true;
		this.lblSoBanIn.Location = new System.Drawing.Point(185, 255);
		this.lblSoBanIn.Name = "lblSoBanIn";
		this.lblSoBanIn.Size = new System.Drawing.Size(24, 25);
		this.lblSoBanIn.TabIndex = 22;
		this.lblSoBanIn.Text = "...";
		this.label3.AutoSize = true;
		this.label3.Location = new System.Drawing.Point(102, 216);
		this.label3.Name = "label3";
		this.label3.Size = new System.Drawing.Size(72, 25);
		this.label3.TabIndex = 13;
		this.label3.Text = "Ga đến";
		this.lblProductPrice.AutoSize = true;
		this.lblProductPrice.Location = new System.Drawing.Point(82, 289);
		this.lblProductPrice.Name = "lblProductPrice";
		this.lblProductPrice.Size = new System.Drawing.Size(92, 25);
		this.lblProductPrice.TabIndex = 8;
		this.lblProductPrice.Text = "Tổng tiền";
		this.lblAmountPaid.AutoSize = true;
		this.lblAmountPaid.Location = new System.Drawing.Point(185, 292);
		this.lblAmountPaid.Name = "lblAmountPaid";
		this.lblAmountPaid.Size = new System.Drawing.Size(24, 25);
		this.lblAmountPaid.TabIndex = 21;
		this.lblAmountPaid.Text = "...";
		this.lblGaDenText.AutoSize = true;
		this.lblGaDenText.Location = new System.Drawing.Point(184, 216);
		this.lblGaDenText.Name = "lblGaDenText";
		this.lblGaDenText.Size = new System.Drawing.Size(109, 25);
		this.lblGaDenText.TabIndex = 14;
		this.lblGaDenText.Text = "Ga Cát Linh";
		this.lblPassengerCategory.AutoSize = true;
		this.lblPassengerCategory.Location = new System.Drawing.Point(83, 149);
		this.lblPassengerCategory.Name = "lblPassengerCategory";
		this.lblPassengerCategory.Size = new System.Drawing.Size(96, 25);
		this.lblPassengerCategory.TabIndex = 4;
		this.lblPassengerCategory.Text = "Đối tượng";
		this.lblGaDiText.AutoSize = true;
		this.lblGaDiText.Location = new System.Drawing.Point(184, 181);
		this.lblGaDiText.Name = "lblGaDiText";
		this.lblGaDiText.Size = new System.Drawing.Size(109, 25);
		this.lblGaDiText.TabIndex = 7;
		this.lblGaDiText.Text = "Ga Cát Linh";
		this.lblCategoryText.AutoSize = true;
		this.lblCategoryText.Location = new System.Drawing.Point(184, 149);
		this.lblCategoryText.Name = "lblCategoryText";
		this.lblCategoryText.Size = new System.Drawing.Size(77, 25);
		this.lblCategoryText.TabIndex = 5;
		this.lblCategoryText.Text = "Thường";
		this.lblOrder.AutoSize = true;
		this.lblOrder.Location = new System.Drawing.Point(63, 27);
		this.lblOrder.Name = "lblOrder";
		this.lblOrder.Size = new System.Drawing.Size(109, 25);
		this.lblOrder.TabIndex = 18;
		this.lblOrder.Text = "Mã yêu cầu";
		this.lblStationDeparture.AutoSize = true;
		this.lblStationDeparture.Location = new System.Drawing.Point(102, 181);
		this.lblStationDeparture.Name = "lblStationDeparture";
		this.lblStationDeparture.Size = new System.Drawing.Size(56, 25);
		this.lblStationDeparture.TabIndex = 6;
		this.lblStationDeparture.Text = "Ga đi";
		this.btnQuayLai.Location = new System.Drawing.Point(6, 416);
		this.btnQuayLai.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
		this.btnQuayLai.Name = "btnQuayLai";
		this.btnQuayLai.Size = new System.Drawing.Size(62, 65);
		this.btnQuayLai.TabIndex = 23;
		this.btnQuayLai.Text = "&Back";
		this.btnQuayLai.UseVisualStyleBackColor = true;
		this.btnQuayLai.Visible = false;
		base.AutoScaleDimensions = new System.Drawing.SizeF(8f, 20f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.Controls.Add(this.grpProductInfo);
		base.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
		base.Name = "ucVeLuotStep2TM";
		base.Size = new System.Drawing.Size(1152, 905);
		this.grpProductInfo.ResumeLayout(false);
		this.grpProductInfo.PerformLayout();
		this.grpOrder.ResumeLayout(false);
		this.grpOrder.PerformLayout();
		base.ResumeLayout(false);
	}
}
