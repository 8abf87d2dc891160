namespace xEmr
{
    partial class SystemSettings
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // Dispose(bool) is in SystemSettings.Validation.cs.

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lbl_FeedBack = new System.Windows.Forms.Label();
            this.tab_SystemSettings = new System.Windows.Forms.TabControl();
            this.tab_General = new System.Windows.Forms.TabPage();
            this.tab_Orders = new System.Windows.Forms.TabPage();
            this.tab_TestConfiguration = new System.Windows.Forms.TabPage();
            this.tab_ResultConfiguration = new System.Windows.Forms.TabPage();
            this.tab_InstrumentConfiguration = new System.Windows.Forms.TabPage();
            this.tab_AutoAccept = new System.Windows.Forms.TabPage();
            this.tab_EmrResults = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.cb_DateFormat = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cb_TimeFormat = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tb_PortNumber = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tb_ConnectionLimit = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cb_LogLevel = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tb_InqueWaitTime = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tb_DownloadWaitTime = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.gb_RangeRules = new System.Windows.Forms.GroupBox();
            this.ckb_UseNormalRanges = new System.Windows.Forms.CheckBox();
            this.ckb_CriticalLessThan = new System.Windows.Forms.CheckBox();
            this.ckb_CriticalGreaterThan = new System.Windows.Forms.CheckBox();
            this.ckb_LowLessThan = new System.Windows.Forms.CheckBox();
            this.ckb_HighGreaterThan = new System.Windows.Forms.CheckBox();
            this.btn_GeneralSave = new System.Windows.Forms.Button();
            this.lbl_General = new System.Windows.Forms.Label();
            this.ckb_AutoMatch = new System.Windows.Forms.CheckBox();
            this.ckb_MatchOnMrn = new System.Windows.Forms.CheckBox();
            this.ckb_AutoGenerateSample = new System.Windows.Forms.CheckBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tb_StartingSampleId = new System.Windows.Forms.TextBox();
            this.btn_OrdersSave = new System.Windows.Forms.Button();
            this.lbl_Orders = new System.Windows.Forms.Label();
            this.fg_Tests = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.btn_NewTest = new System.Windows.Forms.Button();
            this.btn_Export = new System.Windows.Forms.Button();
            this.lbl_TestTab = new System.Windows.Forms.Label();
            this.gb_NewTest = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.tb_TestCode = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.tb_TestName = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.tb_TestHostITC = new System.Windows.Forms.TextBox();
            this.btn_SelectResults = new System.Windows.Forms.Button();
            this.btn_TestSaveUpdate = new System.Windows.Forms.Button();
            this.btn_AddITC = new System.Windows.Forms.Button();
            this.gb_TestITC = new System.Windows.Forms.GroupBox();
            this.fg_ITC = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.addRemoveItems = new xEmr.AddRemoveItems();
            this.fg_Results = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.btn_ResultNew = new System.Windows.Forms.Button();
            this.lbl_ResultTab = new System.Windows.Forms.Label();
            this.gb_ResultDetail = new System.Windows.Forms.GroupBox();
            this.label16 = new System.Windows.Forms.Label();
            this.tb_ResultCode = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.tb_ResultName = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.tb_Units = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.cb_ResultType = new System.Windows.Forms.ComboBox();
            this.lbl_dp = new System.Windows.Forms.Label();
            this.tb_dp = new System.Windows.Forms.TextBox();
            this.tb_RangeText = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.tb_Hostitc = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.tb_HostOrder = new System.Windows.Forms.TextBox();
            this.btn_Save_Update = new System.Windows.Forms.Button();
            this.btn_AddIRC = new System.Windows.Forms.Button();
            this.gb_rtc = new System.Windows.Forms.GroupBox();
            this.fg_IRC = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.label22 = new System.Windows.Forms.Label();
            this.fg_RefRange = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.fg_AlphaRanges = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.btn_AddNewRange = new System.Windows.Forms.Button();
            this.gb_RefRange = new System.Windows.Forms.GroupBox();
            this.label23 = new System.Windows.Forms.Label();
            this.tb_AgeLow = new global::ageTextBox.ageTextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.tb_AgeHigh = new global::ageTextBox.ageTextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.tb_sex = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.tb_CritLow = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.tb_low = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.tb_high = new System.Windows.Forms.TextBox();
            this.label29 = new System.Windows.Forms.Label();
            this.tb_CritHigh = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.btn_refrange = new System.Windows.Forms.Button();
            this.btn_RefRemove = new System.Windows.Forms.Button();
            this.btn_CancelRefRng = new System.Windows.Forms.Button();
            this.gb_AlphaRange = new System.Windows.Forms.GroupBox();
            this.label31 = new System.Windows.Forms.Label();
            this.tb_AlphaRangeValue = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.cb_AlphaFlag = new System.Windows.Forms.ComboBox();
            this.btn_AlphaSaveUpdate = new System.Windows.Forms.Button();
            this.btn_AlphaRangeRemove = new System.Windows.Forms.Button();
            this.btn_AlphaCancel = new System.Windows.Forms.Button();
            this.label33 = new System.Windows.Forms.Label();
            this.cb_Instrument = new System.Windows.Forms.ComboBox();
            this.ckb_CanDownload = new System.Windows.Forms.CheckBox();
            this.ckb_UseInstrumentUnits = new System.Windows.Forms.CheckBox();
            this.ckb_UseInstrumentRange = new System.Windows.Forms.CheckBox();
            this.btn_InstrumentSave = new System.Windows.Forms.Button();
            this.lbl_Instrument = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.cb_AutoAccept = new System.Windows.Forms.ComboBox();
            this.label35 = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.cb_DefaultPhysician = new System.Windows.Forms.ComboBox();
            this.btn_AutoAcceptSave = new System.Windows.Forms.Button();
            this.lbl_AutoAccept = new System.Windows.Forms.Label();
            this.gb_EmrHeader = new System.Windows.Forms.GroupBox();
            this.label37 = new System.Windows.Forms.Label();
            this.tb_SendingApp = new System.Windows.Forms.TextBox();
            this.label38 = new System.Windows.Forms.Label();
            this.tb_SendingFacility = new System.Windows.Forms.TextBox();
            this.label39 = new System.Windows.Forms.Label();
            this.tb_ReceivingApp = new System.Windows.Forms.TextBox();
            this.label40 = new System.Windows.Forms.Label();
            this.tb_ReceivingFacility = new System.Windows.Forms.TextBox();
            this.label41 = new System.Windows.Forms.Label();
            this.rb_Production = new System.Windows.Forms.RadioButton();
            this.rb_Test = new System.Windows.Forms.RadioButton();
            this.gb_EmrProducer = new System.Windows.Forms.GroupBox();
            this.label42 = new System.Windows.Forms.Label();
            this.tb_code = new System.Windows.Forms.TextBox();
            this.label43 = new System.Windows.Forms.Label();
            this.tb_name = new System.Windows.Forms.TextBox();
            this.label44 = new System.Windows.Forms.Label();
            this.tb_addr1 = new System.Windows.Forms.TextBox();
            this.label45 = new System.Windows.Forms.Label();
            this.tb_addr2 = new System.Windows.Forms.TextBox();
            this.label46 = new System.Windows.Forms.Label();
            this.tb_City = new System.Windows.Forms.TextBox();
            this.label47 = new System.Windows.Forms.Label();
            this.tb_State = new System.Windows.Forms.TextBox();
            this.label48 = new System.Windows.Forms.Label();
            this.tb_Zip = new System.Windows.Forms.TextBox();
            this.label49 = new System.Windows.Forms.Label();
            this.tb_Phone = new System.Windows.Forms.TextBox();
            this.label50 = new System.Windows.Forms.Label();
            this.tb_Fax = new System.Windows.Forms.TextBox();
            this.label51 = new System.Windows.Forms.Label();
            this.tb_Email = new System.Windows.Forms.TextBox();
            this.label52 = new System.Windows.Forms.Label();
            this.tb_MedDir = new System.Windows.Forms.TextBox();
            this.label53 = new System.Windows.Forms.Label();
            this.tb_LabDir = new System.Windows.Forms.TextBox();
            this.btn_EmrResultsUpdate = new System.Windows.Forms.Button();
            this.lbl_EmrResults = new System.Windows.Forms.Label();
            this.errTestTab = new System.Windows.Forms.ErrorProvider(this.components);
            this.errResultTab = new System.Windows.Forms.ErrorProvider(this.components);
            this.errSettings = new System.Windows.Forms.ErrorProvider(this.components);
            this.tab_SystemSettings.SuspendLayout();
            this.tab_General.SuspendLayout();
            this.tab_Orders.SuspendLayout();
            this.tab_TestConfiguration.SuspendLayout();
            this.tab_ResultConfiguration.SuspendLayout();
            this.tab_InstrumentConfiguration.SuspendLayout();
            this.tab_AutoAccept.SuspendLayout();
            this.tab_EmrResults.SuspendLayout();
            this.gb_RangeRules.SuspendLayout();
            this.gb_NewTest.SuspendLayout();
            this.gb_TestITC.SuspendLayout();
            this.gb_ResultDetail.SuspendLayout();
            this.gb_rtc.SuspendLayout();
            this.gb_RefRange.SuspendLayout();
            this.gb_AlphaRange.SuspendLayout();
            this.gb_EmrHeader.SuspendLayout();
            this.gb_EmrProducer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fg_Tests)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fg_ITC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fg_Results)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fg_IRC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fg_RefRange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fg_AlphaRanges)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errTestTab)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errResultTab)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errSettings)).BeginInit();
            this.SuspendLayout();
            // 
            // lbl_FeedBack
            // 
            this.lbl_FeedBack.AutoSize = true;
            this.lbl_FeedBack.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_FeedBack.ForeColor = System.Drawing.Color.Red;
            this.lbl_FeedBack.Location = new System.Drawing.Point(10, 6);
            this.lbl_FeedBack.Name = "lbl_FeedBack";
            this.lbl_FeedBack.Size = new System.Drawing.Size(116, 13);
            this.lbl_FeedBack.TabIndex = 0;
            this.lbl_FeedBack.Text = "Check page for errors.";
            this.lbl_FeedBack.Visible = false;
            // 
            // tab_SystemSettings
            // 
            this.tab_SystemSettings.Controls.Add(this.tab_General);
            this.tab_SystemSettings.Controls.Add(this.tab_Orders);
            this.tab_SystemSettings.Controls.Add(this.tab_TestConfiguration);
            this.tab_SystemSettings.Controls.Add(this.tab_ResultConfiguration);
            this.tab_SystemSettings.Controls.Add(this.tab_InstrumentConfiguration);
            this.tab_SystemSettings.Controls.Add(this.tab_AutoAccept);
            this.tab_SystemSettings.Controls.Add(this.tab_EmrResults);
            this.tab_SystemSettings.Location = new System.Drawing.Point(5, 25);
            this.tab_SystemSettings.Name = "tab_SystemSettings";
            this.tab_SystemSettings.SelectedIndex = 0;
            this.tab_SystemSettings.Size = new System.Drawing.Size(845, 680);
            this.tab_SystemSettings.TabIndex = 1;
            this.tab_SystemSettings.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tab_SystemSettings_Selecting);
            this.tab_SystemSettings.Selected += new System.Windows.Forms.TabControlEventHandler(this.tab_SystemSettings_Selected);
            // 
            // tab_General
            // 
            this.tab_General.Controls.Add(this.label1);
            this.tab_General.Controls.Add(this.cb_DateFormat);
            this.tab_General.Controls.Add(this.label2);
            this.tab_General.Controls.Add(this.cb_TimeFormat);
            this.tab_General.Controls.Add(this.label3);
            this.tab_General.Controls.Add(this.tb_PortNumber);
            this.tab_General.Controls.Add(this.label4);
            this.tab_General.Controls.Add(this.tb_ConnectionLimit);
            this.tab_General.Controls.Add(this.label5);
            this.tab_General.Controls.Add(this.cb_LogLevel);
            this.tab_General.Controls.Add(this.label6);
            this.tab_General.Controls.Add(this.tb_InqueWaitTime);
            this.tab_General.Controls.Add(this.label7);
            this.tab_General.Controls.Add(this.tb_DownloadWaitTime);
            this.tab_General.Controls.Add(this.label8);
            this.tab_General.Controls.Add(this.label9);
            this.tab_General.Controls.Add(this.label10);
            this.tab_General.Controls.Add(this.label11);
            this.tab_General.Controls.Add(this.gb_RangeRules);
            this.tab_General.Controls.Add(this.btn_GeneralSave);
            this.tab_General.Controls.Add(this.lbl_General);
            this.tab_General.Location = new System.Drawing.Point(4, 22);
            this.tab_General.Name = "tab_General";
            this.tab_General.Padding = new System.Windows.Forms.Padding(3);
            this.tab_General.Size = new System.Drawing.Size(837, 654);
            this.tab_General.TabIndex = 0;
            this.tab_General.Text = "General";
            this.tab_General.UseVisualStyleBackColor = true;
            this.tab_General.Enter += new System.EventHandler(this.tab_General_Enter);
            this.tab_General.Click += new System.EventHandler(this.tab_General_Click);
            // 
            // tab_Orders
            // 
            this.tab_Orders.Controls.Add(this.ckb_AutoMatch);
            this.tab_Orders.Controls.Add(this.ckb_MatchOnMrn);
            this.tab_Orders.Controls.Add(this.ckb_AutoGenerateSample);
            this.tab_Orders.Controls.Add(this.label12);
            this.tab_Orders.Controls.Add(this.tb_StartingSampleId);
            this.tab_Orders.Controls.Add(this.btn_OrdersSave);
            this.tab_Orders.Controls.Add(this.lbl_Orders);
            this.tab_Orders.Location = new System.Drawing.Point(4, 22);
            this.tab_Orders.Name = "tab_Orders";
            this.tab_Orders.Padding = new System.Windows.Forms.Padding(3);
            this.tab_Orders.Size = new System.Drawing.Size(837, 654);
            this.tab_Orders.TabIndex = 1;
            this.tab_Orders.Text = "Orders";
            this.tab_Orders.UseVisualStyleBackColor = true;
            this.tab_Orders.Enter += new System.EventHandler(this.tab_Orders_Enter);
            // 
            // tab_TestConfiguration
            // 
            this.tab_TestConfiguration.Controls.Add(this.fg_Tests);
            this.tab_TestConfiguration.Controls.Add(this.btn_NewTest);
            this.tab_TestConfiguration.Controls.Add(this.btn_Export);
            this.tab_TestConfiguration.Controls.Add(this.lbl_TestTab);
            this.tab_TestConfiguration.Controls.Add(this.gb_NewTest);
            this.tab_TestConfiguration.Location = new System.Drawing.Point(4, 22);
            this.tab_TestConfiguration.Name = "tab_TestConfiguration";
            this.tab_TestConfiguration.Padding = new System.Windows.Forms.Padding(3);
            this.tab_TestConfiguration.Size = new System.Drawing.Size(837, 654);
            this.tab_TestConfiguration.TabIndex = 2;
            this.tab_TestConfiguration.Text = "Test Configuration";
            this.tab_TestConfiguration.UseVisualStyleBackColor = true;
            this.tab_TestConfiguration.Enter += new System.EventHandler(this.tab_TestConfiguration_Enter);
            // 
            // tab_ResultConfiguration
            // 
            this.tab_ResultConfiguration.Controls.Add(this.fg_Results);
            this.tab_ResultConfiguration.Controls.Add(this.btn_ResultNew);
            this.tab_ResultConfiguration.Controls.Add(this.lbl_ResultTab);
            this.tab_ResultConfiguration.Controls.Add(this.gb_ResultDetail);
            this.tab_ResultConfiguration.Location = new System.Drawing.Point(4, 22);
            this.tab_ResultConfiguration.Name = "tab_ResultConfiguration";
            this.tab_ResultConfiguration.Padding = new System.Windows.Forms.Padding(3);
            this.tab_ResultConfiguration.Size = new System.Drawing.Size(837, 654);
            this.tab_ResultConfiguration.TabIndex = 3;
            this.tab_ResultConfiguration.Text = "Result Configuration";
            this.tab_ResultConfiguration.UseVisualStyleBackColor = true;
            this.tab_ResultConfiguration.Enter += new System.EventHandler(this.tab_ResultConfiguration_Enter);
            // 
            // tab_InstrumentConfiguration
            // 
            this.tab_InstrumentConfiguration.Controls.Add(this.label33);
            this.tab_InstrumentConfiguration.Controls.Add(this.cb_Instrument);
            this.tab_InstrumentConfiguration.Controls.Add(this.ckb_CanDownload);
            this.tab_InstrumentConfiguration.Controls.Add(this.ckb_UseInstrumentUnits);
            this.tab_InstrumentConfiguration.Controls.Add(this.ckb_UseInstrumentRange);
            this.tab_InstrumentConfiguration.Controls.Add(this.btn_InstrumentSave);
            this.tab_InstrumentConfiguration.Controls.Add(this.lbl_Instrument);
            this.tab_InstrumentConfiguration.Location = new System.Drawing.Point(4, 22);
            this.tab_InstrumentConfiguration.Name = "tab_InstrumentConfiguration";
            this.tab_InstrumentConfiguration.Padding = new System.Windows.Forms.Padding(3);
            this.tab_InstrumentConfiguration.Size = new System.Drawing.Size(837, 654);
            this.tab_InstrumentConfiguration.TabIndex = 4;
            this.tab_InstrumentConfiguration.Text = "Instrument Configuration";
            this.tab_InstrumentConfiguration.UseVisualStyleBackColor = true;
            this.tab_InstrumentConfiguration.Enter += new System.EventHandler(this.tab_InstrumentConfiguration_Enter);
            // 
            // tab_AutoAccept
            // 
            this.tab_AutoAccept.Controls.Add(this.label34);
            this.tab_AutoAccept.Controls.Add(this.cb_AutoAccept);
            this.tab_AutoAccept.Controls.Add(this.label35);
            this.tab_AutoAccept.Controls.Add(this.label36);
            this.tab_AutoAccept.Controls.Add(this.cb_DefaultPhysician);
            this.tab_AutoAccept.Controls.Add(this.btn_AutoAcceptSave);
            this.tab_AutoAccept.Controls.Add(this.lbl_AutoAccept);
            this.tab_AutoAccept.Location = new System.Drawing.Point(4, 22);
            this.tab_AutoAccept.Name = "tab_AutoAccept";
            this.tab_AutoAccept.Padding = new System.Windows.Forms.Padding(3);
            this.tab_AutoAccept.Size = new System.Drawing.Size(837, 654);
            this.tab_AutoAccept.TabIndex = 5;
            this.tab_AutoAccept.Text = "Auto Accept";
            this.tab_AutoAccept.UseVisualStyleBackColor = true;
            this.tab_AutoAccept.Enter += new System.EventHandler(this.tab_AutoAccept_Enter);
            // 
            // tab_EmrResults
            // 
            this.tab_EmrResults.Controls.Add(this.gb_EmrHeader);
            this.tab_EmrResults.Controls.Add(this.gb_EmrProducer);
            this.tab_EmrResults.Controls.Add(this.btn_EmrResultsUpdate);
            this.tab_EmrResults.Controls.Add(this.lbl_EmrResults);
            this.tab_EmrResults.Location = new System.Drawing.Point(4, 22);
            this.tab_EmrResults.Name = "tab_EmrResults";
            this.tab_EmrResults.Padding = new System.Windows.Forms.Padding(3);
            this.tab_EmrResults.Size = new System.Drawing.Size(837, 654);
            this.tab_EmrResults.TabIndex = 6;
            this.tab_EmrResults.Text = "EMR Results";
            this.tab_EmrResults.UseVisualStyleBackColor = true;
            this.tab_EmrResults.Enter += new System.EventHandler(this.tab_EmrResults_Enter);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Date Format";
            // 
            // cb_DateFormat
            // 
            this.cb_DateFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_DateFormat.FormattingEnabled = true;
            this.cb_DateFormat.Items.AddRange(new object[] {
            "MM/dd/yyyy",
            "dd/MM/yyyy"});
            this.cb_DateFormat.Location = new System.Drawing.Point(160, 20);
            this.cb_DateFormat.Name = "cb_DateFormat";
            this.cb_DateFormat.Size = new System.Drawing.Size(120, 21);
            this.cb_DateFormat.TabIndex = 1;
            this.cb_DateFormat.SelectedIndexChanged += new System.EventHandler(this.general_Changed);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Time Format";
            // 
            // cb_TimeFormat
            // 
            this.cb_TimeFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_TimeFormat.FormattingEnabled = true;
            this.cb_TimeFormat.Items.AddRange(new object[] {
            "24 hour",
            "AM/PM"});
            this.cb_TimeFormat.Location = new System.Drawing.Point(160, 47);
            this.cb_TimeFormat.Name = "cb_TimeFormat";
            this.cb_TimeFormat.Size = new System.Drawing.Size(120, 21);
            this.cb_TimeFormat.TabIndex = 3;
            this.cb_TimeFormat.SelectedIndexChanged += new System.EventHandler(this.general_Changed);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(14, 77);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Port Number";
            // 
            // tb_PortNumber
            // 
            this.tb_PortNumber.Location = new System.Drawing.Point(160, 74);
            this.tb_PortNumber.Name = "tb_PortNumber";
            this.tb_PortNumber.Size = new System.Drawing.Size(80, 20);
            this.tb_PortNumber.TabIndex = 5;
            this.tb_PortNumber.TextChanged += new System.EventHandler(this.general_Changed);
            this.tb_PortNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_IntegerOnly_KeyDown);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(14, 104);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(101, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Connection Limit";
            // 
            // tb_ConnectionLimit
            // 
            this.tb_ConnectionLimit.Location = new System.Drawing.Point(160, 101);
            this.tb_ConnectionLimit.Name = "tb_ConnectionLimit";
            this.tb_ConnectionLimit.Size = new System.Drawing.Size(80, 20);
            this.tb_ConnectionLimit.TabIndex = 7;
            this.tb_ConnectionLimit.TextChanged += new System.EventHandler(this.general_Changed);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(14, 131);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(59, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Log Level";
            // 
            // cb_LogLevel
            // 
            this.cb_LogLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_LogLevel.FormattingEnabled = true;
            this.cb_LogLevel.Items.AddRange(new object[] {
            "Error",
            "Warning",
            "Info",
            "Debug",
            "Debug2",
            "Debug3",
            "Debug4"});
            this.cb_LogLevel.Location = new System.Drawing.Point(160, 128);
            this.cb_LogLevel.Name = "cb_LogLevel";
            this.cb_LogLevel.Size = new System.Drawing.Size(120, 21);
            this.cb_LogLevel.TabIndex = 9;
            this.cb_LogLevel.SelectedIndexChanged += new System.EventHandler(this.general_Changed);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(14, 158);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(113, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Inbound Queue Wait";
            // 
            // tb_InqueWaitTime
            // 
            this.tb_InqueWaitTime.Location = new System.Drawing.Point(160, 155);
            this.tb_InqueWaitTime.Name = "tb_InqueWaitTime";
            this.tb_InqueWaitTime.Size = new System.Drawing.Size(80, 20);
            this.tb_InqueWaitTime.TabIndex = 11;
            this.tb_InqueWaitTime.TextChanged += new System.EventHandler(this.general_Changed);
            this.tb_InqueWaitTime.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_IntegerOnly_KeyDown);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(14, 185);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(83, 13);
            this.label7.TabIndex = 12;
            this.label7.Text = "Download Wait";
            // 
            // tb_DownloadWaitTime
            // 
            this.tb_DownloadWaitTime.Location = new System.Drawing.Point(160, 182);
            this.tb_DownloadWaitTime.Name = "tb_DownloadWaitTime";
            this.tb_DownloadWaitTime.Size = new System.Drawing.Size(80, 20);
            this.tb_DownloadWaitTime.TabIndex = 13;
            this.tb_DownloadWaitTime.TextChanged += new System.EventHandler(this.general_Changed);
            this.tb_DownloadWaitTime.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_IntegerOnly_KeyDown);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(250, 104);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(95, 13);
            this.label8.TabIndex = 14;
            this.label8.Text = "-1 for no limit";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(250, 158);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(47, 13);
            this.label9.TabIndex = 15;
            this.label9.Text = "x 60 ms";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(250, 185);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(47, 13);
            this.label10.TabIndex = 16;
            this.label10.Text = "x 60 ms";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(14, 220);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(617, 13);
            this.label11.TabIndex = 17;
            this.label11.Text = "The date and time formats, port, connection limit, log level and wait times are read when xEmr starts.";
            // 
            // gb_RangeRules
            // 
            this.gb_RangeRules.Controls.Add(this.ckb_UseNormalRanges);
            this.gb_RangeRules.Controls.Add(this.ckb_CriticalLessThan);
            this.gb_RangeRules.Controls.Add(this.ckb_CriticalGreaterThan);
            this.gb_RangeRules.Controls.Add(this.ckb_LowLessThan);
            this.gb_RangeRules.Controls.Add(this.ckb_HighGreaterThan);
            this.gb_RangeRules.Location = new System.Drawing.Point(14, 245);
            this.gb_RangeRules.Name = "gb_RangeRules";
            this.gb_RangeRules.Size = new System.Drawing.Size(520, 150);
            this.gb_RangeRules.TabIndex = 18;
            this.gb_RangeRules.TabStop = false;
            this.gb_RangeRules.Text = "Reference Range Rules";
            // 
            // ckb_UseNormalRanges
            // 
            this.ckb_UseNormalRanges.AutoSize = true;
            this.ckb_UseNormalRanges.Location = new System.Drawing.Point(15, 22);
            this.ckb_UseNormalRanges.Name = "ckb_UseNormalRanges";
            this.ckb_UseNormalRanges.Size = new System.Drawing.Size(314, 17);
            this.ckb_UseNormalRanges.TabIndex = 0;
            this.ckb_UseNormalRanges.Text = "Show the normal range for critical results";
            this.ckb_UseNormalRanges.UseVisualStyleBackColor = true;
            this.ckb_UseNormalRanges.CheckedChanged += new System.EventHandler(this.general_Changed);
            // 
            // ckb_CriticalLessThan
            // 
            this.ckb_CriticalLessThan.AutoSize = true;
            this.ckb_CriticalLessThan.Location = new System.Drawing.Point(15, 46);
            this.ckb_CriticalLessThan.Name = "ckb_CriticalLessThan";
            this.ckb_CriticalLessThan.Size = new System.Drawing.Size(335, 17);
            this.ckb_CriticalLessThan.TabIndex = 1;
            this.ckb_CriticalLessThan.Text = "Critical Low only below the limit (not at it)";
            this.ckb_CriticalLessThan.UseVisualStyleBackColor = true;
            this.ckb_CriticalLessThan.CheckedChanged += new System.EventHandler(this.general_Changed);
            // 
            // ckb_CriticalGreaterThan
            // 
            this.ckb_CriticalGreaterThan.AutoSize = true;
            this.ckb_CriticalGreaterThan.Location = new System.Drawing.Point(15, 70);
            this.ckb_CriticalGreaterThan.Name = "ckb_CriticalGreaterThan";
            this.ckb_CriticalGreaterThan.Size = new System.Drawing.Size(342, 17);
            this.ckb_CriticalGreaterThan.TabIndex = 2;
            this.ckb_CriticalGreaterThan.Text = "Critical High only above the limit (not at it)";
            this.ckb_CriticalGreaterThan.UseVisualStyleBackColor = true;
            this.ckb_CriticalGreaterThan.CheckedChanged += new System.EventHandler(this.general_Changed);
            // 
            // ckb_LowLessThan
            // 
            this.ckb_LowLessThan.AutoSize = true;
            this.ckb_LowLessThan.Location = new System.Drawing.Point(15, 94);
            this.ckb_LowLessThan.Name = "ckb_LowLessThan";
            this.ckb_LowLessThan.Size = new System.Drawing.Size(272, 17);
            this.ckb_LowLessThan.TabIndex = 3;
            this.ckb_LowLessThan.Text = "Low only below the limit (not at it)";
            this.ckb_LowLessThan.UseVisualStyleBackColor = true;
            this.ckb_LowLessThan.CheckedChanged += new System.EventHandler(this.general_Changed);
            // 
            // ckb_HighGreaterThan
            // 
            this.ckb_HighGreaterThan.AutoSize = true;
            this.ckb_HighGreaterThan.Location = new System.Drawing.Point(15, 118);
            this.ckb_HighGreaterThan.Name = "ckb_HighGreaterThan";
            this.ckb_HighGreaterThan.Size = new System.Drawing.Size(279, 17);
            this.ckb_HighGreaterThan.TabIndex = 4;
            this.ckb_HighGreaterThan.Text = "High only above the limit (not at it)";
            this.ckb_HighGreaterThan.UseVisualStyleBackColor = true;
            this.ckb_HighGreaterThan.CheckedChanged += new System.EventHandler(this.general_Changed);
            // 
            // btn_GeneralSave
            // 
            this.btn_GeneralSave.Location = new System.Drawing.Point(14, 410);
            this.btn_GeneralSave.Name = "btn_GeneralSave";
            this.btn_GeneralSave.Size = new System.Drawing.Size(75, 23);
            this.btn_GeneralSave.TabIndex = 19;
            this.btn_GeneralSave.Text = "Save";
            this.btn_GeneralSave.UseVisualStyleBackColor = true;
            this.btn_GeneralSave.Click += new System.EventHandler(this.btn_GeneralSave_Click);
            // 
            // lbl_General
            // 
            this.lbl_General.AutoSize = true;
            this.lbl_General.Location = new System.Drawing.Point(100, 415);
            this.lbl_General.Name = "lbl_General";
            this.lbl_General.Size = new System.Drawing.Size(133, 13);
            this.lbl_General.TabIndex = 20;
            this.lbl_General.Text = "Changes have been saved.";
            this.lbl_General.Visible = false;
            // 
            // ckb_AutoMatch
            // 
            this.ckb_AutoMatch.AutoSize = true;
            this.ckb_AutoMatch.Location = new System.Drawing.Point(14, 20);
            this.ckb_AutoMatch.Name = "ckb_AutoMatch";
            this.ckb_AutoMatch.Size = new System.Drawing.Size(260, 17);
            this.ckb_AutoMatch.TabIndex = 0;
            this.ckb_AutoMatch.Text = "Accept results against orders automatically";
            this.ckb_AutoMatch.UseVisualStyleBackColor = true;
            this.ckb_AutoMatch.CheckedChanged += new System.EventHandler(this.orders_Changed);
            // 
            // ckb_MatchOnMrn
            // 
            this.ckb_MatchOnMrn.AutoSize = true;
            this.ckb_MatchOnMrn.Location = new System.Drawing.Point(14, 46);
            this.ckb_MatchOnMrn.Name = "ckb_MatchOnMrn";
            this.ckb_MatchOnMrn.Size = new System.Drawing.Size(320, 17);
            this.ckb_MatchOnMrn.TabIndex = 1;
            this.ckb_MatchOnMrn.Text = "Match results to orders on the MRN (otherwise on the Sample Id)";
            this.ckb_MatchOnMrn.UseVisualStyleBackColor = true;
            this.ckb_MatchOnMrn.CheckedChanged += new System.EventHandler(this.orders_Changed);
            // 
            // ckb_AutoGenerateSample
            // 
            this.ckb_AutoGenerateSample.AutoSize = true;
            this.ckb_AutoGenerateSample.Location = new System.Drawing.Point(14, 72);
            this.ckb_AutoGenerateSample.Name = "ckb_AutoGenerateSample";
            this.ckb_AutoGenerateSample.Size = new System.Drawing.Size(260, 17);
            this.ckb_AutoGenerateSample.TabIndex = 2;
            this.ckb_AutoGenerateSample.Text = "Generate the Sample Ids of accepted results";
            this.ckb_AutoGenerateSample.UseVisualStyleBackColor = true;
            this.ckb_AutoGenerateSample.CheckedChanged += new System.EventHandler(this.orders_Changed);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(14, 103);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(131, 13);
            this.label12.TabIndex = 3;
            this.label12.Text = "Last Sample Id issued";
            // 
            // tb_StartingSampleId
            // 
            this.tb_StartingSampleId.Location = new System.Drawing.Point(160, 100);
            this.tb_StartingSampleId.Name = "tb_StartingSampleId";
            this.tb_StartingSampleId.Size = new System.Drawing.Size(120, 20);
            this.tb_StartingSampleId.TabIndex = 4;
            this.tb_StartingSampleId.TextChanged += new System.EventHandler(this.orders_Changed);
            // 
            // btn_OrdersSave
            // 
            this.btn_OrdersSave.Location = new System.Drawing.Point(14, 135);
            this.btn_OrdersSave.Name = "btn_OrdersSave";
            this.btn_OrdersSave.Size = new System.Drawing.Size(75, 23);
            this.btn_OrdersSave.TabIndex = 5;
            this.btn_OrdersSave.Text = "Save";
            this.btn_OrdersSave.UseVisualStyleBackColor = true;
            this.btn_OrdersSave.Click += new System.EventHandler(this.btn_OrdersSave_Click);
            // 
            // lbl_Orders
            // 
            this.lbl_Orders.AutoSize = true;
            this.lbl_Orders.Location = new System.Drawing.Point(100, 140);
            this.lbl_Orders.Name = "lbl_Orders";
            this.lbl_Orders.Size = new System.Drawing.Size(133, 13);
            this.lbl_Orders.TabIndex = 6;
            this.lbl_Orders.Text = "Changes have been saved.";
            this.lbl_Orders.Visible = false;
            // 
            // fg_Tests
            // 
            this.fg_Tests.AllowEditing = false;
            this.fg_Tests.ColumnInfo = "10,1,0,0,0,95,Columns:0{Visible:False;}\t";
            this.fg_Tests.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.fg_Tests.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.fg_Tests.Location = new System.Drawing.Point(8, 8);
            this.fg_Tests.Name = "fg_Tests";
            this.fg_Tests.Rows.DefaultSize = 19;
            this.fg_Tests.Size = new System.Drawing.Size(196, 560);
            this.fg_Tests.TabIndex = 0;
            // 
            // btn_NewTest
            // 
            this.btn_NewTest.Location = new System.Drawing.Point(8, 574);
            this.btn_NewTest.Name = "btn_NewTest";
            this.btn_NewTest.Size = new System.Drawing.Size(196, 23);
            this.btn_NewTest.TabIndex = 1;
            this.btn_NewTest.Text = "New Test";
            this.btn_NewTest.UseVisualStyleBackColor = true;
            this.btn_NewTest.Click += new System.EventHandler(this.btn_NewTest_Click);
            // 
            // btn_Export
            // 
            this.btn_Export.Location = new System.Drawing.Point(8, 603);
            this.btn_Export.Name = "btn_Export";
            this.btn_Export.Size = new System.Drawing.Size(196, 23);
            this.btn_Export.TabIndex = 2;
            this.btn_Export.Text = "Export Compendium";
            this.btn_Export.UseVisualStyleBackColor = true;
            this.btn_Export.Click += new System.EventHandler(this.btn_Export_Click);
            // 
            // lbl_TestTab
            // 
            this.lbl_TestTab.AutoSize = true;
            this.lbl_TestTab.Location = new System.Drawing.Point(8, 632);
            this.lbl_TestTab.Name = "lbl_TestTab";
            this.lbl_TestTab.Size = new System.Drawing.Size(133, 13);
            this.lbl_TestTab.TabIndex = 3;
            this.lbl_TestTab.Text = "Changes have been saved.";
            this.lbl_TestTab.Visible = false;
            // 
            // gb_NewTest
            // 
            this.gb_NewTest.Controls.Add(this.label13);
            this.gb_NewTest.Controls.Add(this.tb_TestCode);
            this.gb_NewTest.Controls.Add(this.label14);
            this.gb_NewTest.Controls.Add(this.tb_TestName);
            this.gb_NewTest.Controls.Add(this.label15);
            this.gb_NewTest.Controls.Add(this.tb_TestHostITC);
            this.gb_NewTest.Controls.Add(this.btn_SelectResults);
            this.gb_NewTest.Controls.Add(this.btn_TestSaveUpdate);
            this.gb_NewTest.Controls.Add(this.btn_AddITC);
            this.gb_NewTest.Controls.Add(this.gb_TestITC);
            this.gb_NewTest.Controls.Add(this.addRemoveItems);
            this.gb_NewTest.Location = new System.Drawing.Point(210, 2);
            this.gb_NewTest.Name = "gb_NewTest";
            this.gb_NewTest.Size = new System.Drawing.Size(626, 640);
            this.gb_NewTest.TabIndex = 4;
            this.gb_NewTest.TabStop = false;
            this.gb_NewTest.Text = "Test";
            this.gb_NewTest.Visible = false;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(8, 23);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(29, 13);
            this.label13.TabIndex = 0;
            this.label13.Text = "Code";
            // 
            // tb_TestCode
            // 
            this.tb_TestCode.Location = new System.Drawing.Point(90, 20);
            this.tb_TestCode.Name = "tb_TestCode";
            this.tb_TestCode.Size = new System.Drawing.Size(160, 20);
            this.tb_TestCode.TabIndex = 1;
            this.tb_TestCode.TextChanged += new System.EventHandler(this.tests_Changed);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(8, 49);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(29, 13);
            this.label14.TabIndex = 2;
            this.label14.Text = "Name";
            // 
            // tb_TestName
            // 
            this.tb_TestName.Location = new System.Drawing.Point(90, 46);
            this.tb_TestName.Name = "tb_TestName";
            this.tb_TestName.Size = new System.Drawing.Size(160, 20);
            this.tb_TestName.TabIndex = 3;
            this.tb_TestName.TextChanged += new System.EventHandler(this.tests_Changed);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(8, 75);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(59, 13);
            this.label15.TabIndex = 4;
            this.label15.Text = "Host Code";
            // 
            // tb_TestHostITC
            // 
            this.tb_TestHostITC.Location = new System.Drawing.Point(90, 72);
            this.tb_TestHostITC.Name = "tb_TestHostITC";
            this.tb_TestHostITC.Size = new System.Drawing.Size(160, 20);
            this.tb_TestHostITC.TabIndex = 5;
            this.tb_TestHostITC.TextChanged += new System.EventHandler(this.tests_Changed);
            // 
            // btn_SelectResults
            // 
            this.btn_SelectResults.Location = new System.Drawing.Point(90, 104);
            this.btn_SelectResults.Name = "btn_SelectResults";
            this.btn_SelectResults.Size = new System.Drawing.Size(100, 23);
            this.btn_SelectResults.TabIndex = 6;
            this.btn_SelectResults.Text = "Select Results";
            this.btn_SelectResults.UseVisualStyleBackColor = true;
            this.btn_SelectResults.Click += new System.EventHandler(this.btn_SelectResults_Click);
            // 
            // btn_TestSaveUpdate
            // 
            this.btn_TestSaveUpdate.Location = new System.Drawing.Point(196, 104);
            this.btn_TestSaveUpdate.Name = "btn_TestSaveUpdate";
            this.btn_TestSaveUpdate.Size = new System.Drawing.Size(75, 23);
            this.btn_TestSaveUpdate.TabIndex = 7;
            this.btn_TestSaveUpdate.Text = "Save";
            this.btn_TestSaveUpdate.UseVisualStyleBackColor = true;
            this.btn_TestSaveUpdate.Click += new System.EventHandler(this.btn_TestSaveUpdate_Click);
            // 
            // btn_AddITC
            // 
            this.btn_AddITC.Location = new System.Drawing.Point(90, 133);
            this.btn_AddITC.Name = "btn_AddITC";
            this.btn_AddITC.Size = new System.Drawing.Size(181, 23);
            this.btn_AddITC.TabIndex = 8;
            this.btn_AddITC.Text = "Add Instrument Codes";
            this.btn_AddITC.UseVisualStyleBackColor = true;
            this.btn_AddITC.Visible = false;
            this.btn_AddITC.Click += new System.EventHandler(this.btn_AddITC_Click);
            // 
            // gb_TestITC
            // 
            this.gb_TestITC.Controls.Add(this.fg_ITC);
            this.gb_TestITC.Location = new System.Drawing.Point(290, 12);
            this.gb_TestITC.Name = "gb_TestITC";
            this.gb_TestITC.Size = new System.Drawing.Size(328, 212);
            this.gb_TestITC.TabIndex = 9;
            this.gb_TestITC.TabStop = false;
            this.gb_TestITC.Text = "Instrument Test Codes";
            // 
            // fg_ITC
            // 
            this.fg_ITC.ColumnInfo = "10,1,0,0,0,95,Columns:0{Visible:False;}\t";
            this.fg_ITC.Location = new System.Drawing.Point(6, 19);
            this.fg_ITC.Name = "fg_ITC";
            this.fg_ITC.Rows.DefaultSize = 19;
            this.fg_ITC.Size = new System.Drawing.Size(316, 187);
            this.fg_ITC.TabIndex = 0;
            this.fg_ITC.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.tests_Changed);
            // 
            // addRemoveItems
            // 
            this.addRemoveItems.Location = new System.Drawing.Point(6, 232);
            this.addRemoveItems.Name = "addRemoveItems";
            this.addRemoveItems.Size = new System.Drawing.Size(720, 320);
            this.addRemoveItems.TabIndex = 10;
            this.addRemoveItems.Visible = false;
            // 
            // fg_Results
            // 
            this.fg_Results.AllowEditing = false;
            this.fg_Results.ColumnInfo = "10,1,0,0,0,95,Columns:0{Visible:False;}\t";
            this.fg_Results.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.fg_Results.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.fg_Results.Location = new System.Drawing.Point(8, 8);
            this.fg_Results.Name = "fg_Results";
            this.fg_Results.Rows.DefaultSize = 19;
            this.fg_Results.Size = new System.Drawing.Size(196, 560);
            this.fg_Results.TabIndex = 0;
            // 
            // btn_ResultNew
            // 
            this.btn_ResultNew.Location = new System.Drawing.Point(8, 574);
            this.btn_ResultNew.Name = "btn_ResultNew";
            this.btn_ResultNew.Size = new System.Drawing.Size(196, 23);
            this.btn_ResultNew.TabIndex = 1;
            this.btn_ResultNew.Text = "New Result";
            this.btn_ResultNew.UseVisualStyleBackColor = true;
            this.btn_ResultNew.Click += new System.EventHandler(this.btn_ResultNew_Click);
            // 
            // lbl_ResultTab
            // 
            this.lbl_ResultTab.AutoSize = true;
            this.lbl_ResultTab.Location = new System.Drawing.Point(8, 604);
            this.lbl_ResultTab.Name = "lbl_ResultTab";
            this.lbl_ResultTab.Size = new System.Drawing.Size(133, 13);
            this.lbl_ResultTab.TabIndex = 2;
            this.lbl_ResultTab.Text = "Changes have been saved.";
            this.lbl_ResultTab.Visible = false;
            // 
            // gb_ResultDetail
            // 
            this.gb_ResultDetail.Controls.Add(this.label16);
            this.gb_ResultDetail.Controls.Add(this.tb_ResultCode);
            this.gb_ResultDetail.Controls.Add(this.label17);
            this.gb_ResultDetail.Controls.Add(this.tb_ResultName);
            this.gb_ResultDetail.Controls.Add(this.label18);
            this.gb_ResultDetail.Controls.Add(this.tb_Units);
            this.gb_ResultDetail.Controls.Add(this.label19);
            this.gb_ResultDetail.Controls.Add(this.cb_ResultType);
            this.gb_ResultDetail.Controls.Add(this.lbl_dp);
            this.gb_ResultDetail.Controls.Add(this.tb_dp);
            this.gb_ResultDetail.Controls.Add(this.tb_RangeText);
            this.gb_ResultDetail.Controls.Add(this.label20);
            this.gb_ResultDetail.Controls.Add(this.tb_Hostitc);
            this.gb_ResultDetail.Controls.Add(this.label21);
            this.gb_ResultDetail.Controls.Add(this.tb_HostOrder);
            this.gb_ResultDetail.Controls.Add(this.btn_Save_Update);
            this.gb_ResultDetail.Controls.Add(this.btn_AddIRC);
            this.gb_ResultDetail.Controls.Add(this.gb_rtc);
            this.gb_ResultDetail.Controls.Add(this.label22);
            this.gb_ResultDetail.Controls.Add(this.fg_RefRange);
            this.gb_ResultDetail.Controls.Add(this.fg_AlphaRanges);
            this.gb_ResultDetail.Controls.Add(this.btn_AddNewRange);
            this.gb_ResultDetail.Controls.Add(this.gb_RefRange);
            this.gb_ResultDetail.Controls.Add(this.gb_AlphaRange);
            this.gb_ResultDetail.Location = new System.Drawing.Point(210, 2);
            this.gb_ResultDetail.Name = "gb_ResultDetail";
            this.gb_ResultDetail.Size = new System.Drawing.Size(626, 640);
            this.gb_ResultDetail.TabIndex = 3;
            this.gb_ResultDetail.TabStop = false;
            this.gb_ResultDetail.Text = "Result";
            this.gb_ResultDetail.Visible = false;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(8, 23);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(29, 13);
            this.label16.TabIndex = 0;
            this.label16.Text = "Code";
            // 
            // tb_ResultCode
            // 
            this.tb_ResultCode.Location = new System.Drawing.Point(100, 20);
            this.tb_ResultCode.Name = "tb_ResultCode";
            this.tb_ResultCode.Size = new System.Drawing.Size(170, 20);
            this.tb_ResultCode.TabIndex = 1;
            this.tb_ResultCode.TextChanged += new System.EventHandler(this.results_Changed);
            this.tb_ResultCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_KeyDown);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(8, 49);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(29, 13);
            this.label17.TabIndex = 2;
            this.label17.Text = "Name";
            // 
            // tb_ResultName
            // 
            this.tb_ResultName.Location = new System.Drawing.Point(100, 46);
            this.tb_ResultName.Name = "tb_ResultName";
            this.tb_ResultName.Size = new System.Drawing.Size(170, 20);
            this.tb_ResultName.TabIndex = 3;
            this.tb_ResultName.TextChanged += new System.EventHandler(this.results_Changed);
            this.tb_ResultName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_KeyDown);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(8, 75);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(35, 13);
            this.label18.TabIndex = 4;
            this.label18.Text = "Units";
            // 
            // tb_Units
            // 
            this.tb_Units.Location = new System.Drawing.Point(100, 72);
            this.tb_Units.Name = "tb_Units";
            this.tb_Units.Size = new System.Drawing.Size(170, 20);
            this.tb_Units.TabIndex = 5;
            this.tb_Units.TextChanged += new System.EventHandler(this.results_Changed);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(8, 101);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(71, 13);
            this.label19.TabIndex = 6;
            this.label19.Text = "Result Type";
            // 
            // cb_ResultType
            // 
            this.cb_ResultType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_ResultType.FormattingEnabled = true;
            this.cb_ResultType.Location = new System.Drawing.Point(100, 98);
            this.cb_ResultType.Name = "cb_ResultType";
            this.cb_ResultType.Size = new System.Drawing.Size(170, 21);
            this.cb_ResultType.TabIndex = 7;
            this.cb_ResultType.SelectedIndexChanged += new System.EventHandler(this.cb_ResultType_SelectedIndexChanged);
            // 
            // lbl_dp
            // 
            this.lbl_dp.AutoSize = true;
            this.lbl_dp.Location = new System.Drawing.Point(8, 127);
            this.lbl_dp.Name = "lbl_dp";
            this.lbl_dp.Size = new System.Drawing.Size(75, 13);
            this.lbl_dp.TabIndex = 8;
            this.lbl_dp.Text = "Decimal Point:";
            // 
            // tb_dp
            // 
            this.tb_dp.Location = new System.Drawing.Point(100, 124);
            this.tb_dp.Name = "tb_dp";
            this.tb_dp.Size = new System.Drawing.Size(60, 20);
            this.tb_dp.TabIndex = 9;
            this.tb_dp.TextChanged += new System.EventHandler(this.results_Changed);
            this.tb_dp.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_IntegerOnly_KeyDown);
            // 
            // tb_RangeText
            // 
            this.tb_RangeText.Location = new System.Drawing.Point(100, 124);
            this.tb_RangeText.Name = "tb_RangeText";
            this.tb_RangeText.Size = new System.Drawing.Size(170, 20);
            this.tb_RangeText.TabIndex = 10;
            this.tb_RangeText.Visible = false;
            this.tb_RangeText.TextChanged += new System.EventHandler(this.results_Changed);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(8, 153);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(59, 13);
            this.label20.TabIndex = 11;
            this.label20.Text = "Host Code";
            // 
            // tb_Hostitc
            // 
            this.tb_Hostitc.Location = new System.Drawing.Point(100, 150);
            this.tb_Hostitc.Name = "tb_Hostitc";
            this.tb_Hostitc.Size = new System.Drawing.Size(170, 20);
            this.tb_Hostitc.TabIndex = 12;
            this.tb_Hostitc.TextChanged += new System.EventHandler(this.results_Changed);
            this.tb_Hostitc.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_KeyDown);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(8, 179);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(65, 13);
            this.label21.TabIndex = 13;
            this.label21.Text = "Host Order";
            // 
            // tb_HostOrder
            // 
            this.tb_HostOrder.Location = new System.Drawing.Point(100, 176);
            this.tb_HostOrder.Name = "tb_HostOrder";
            this.tb_HostOrder.Size = new System.Drawing.Size(60, 20);
            this.tb_HostOrder.TabIndex = 14;
            this.tb_HostOrder.TextChanged += new System.EventHandler(this.results_Changed);
            this.tb_HostOrder.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_IntegerOnly_KeyDown);
            // 
            // btn_Save_Update
            // 
            this.btn_Save_Update.Location = new System.Drawing.Point(100, 204);
            this.btn_Save_Update.Name = "btn_Save_Update";
            this.btn_Save_Update.Size = new System.Drawing.Size(75, 23);
            this.btn_Save_Update.TabIndex = 15;
            this.btn_Save_Update.Text = "Save";
            this.btn_Save_Update.UseVisualStyleBackColor = true;
            this.btn_Save_Update.Click += new System.EventHandler(this.btn_Save_Update_Click);
            // 
            // btn_AddIRC
            // 
            this.btn_AddIRC.Location = new System.Drawing.Point(181, 204);
            this.btn_AddIRC.Name = "btn_AddIRC";
            this.btn_AddIRC.Size = new System.Drawing.Size(89, 23);
            this.btn_AddIRC.TabIndex = 16;
            this.btn_AddIRC.Text = "Add Codes";
            this.btn_AddIRC.UseVisualStyleBackColor = true;
            this.btn_AddIRC.Visible = false;
            this.btn_AddIRC.Click += new System.EventHandler(this.btn_AddIRC_Click);
            // 
            // gb_rtc
            // 
            this.gb_rtc.Controls.Add(this.fg_IRC);
            this.gb_rtc.Location = new System.Drawing.Point(290, 12);
            this.gb_rtc.Name = "gb_rtc";
            this.gb_rtc.Size = new System.Drawing.Size(328, 212);
            this.gb_rtc.TabIndex = 17;
            this.gb_rtc.TabStop = false;
            this.gb_rtc.Text = "Instrument Result Codes";
            // 
            // fg_IRC
            // 
            this.fg_IRC.ColumnInfo = "10,1,0,0,0,95,Columns:0{Visible:False;}\t";
            this.fg_IRC.Location = new System.Drawing.Point(6, 19);
            this.fg_IRC.Name = "fg_IRC";
            this.fg_IRC.Rows.DefaultSize = 19;
            this.fg_IRC.Size = new System.Drawing.Size(316, 187);
            this.fg_IRC.TabIndex = 0;
            this.fg_IRC.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.results_Changed);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(8, 236);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(101, 13);
            this.label22.TabIndex = 18;
            this.label22.Text = "Reference Ranges";
            // 
            // fg_RefRange
            // 
            this.fg_RefRange.AllowEditing = false;
            this.fg_RefRange.ColumnInfo = "10,1,0,0,0,95,Columns:0{Visible:False;}\t";
            this.fg_RefRange.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.fg_RefRange.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.fg_RefRange.Location = new System.Drawing.Point(8, 254);
            this.fg_RefRange.Name = "fg_RefRange";
            this.fg_RefRange.Rows.DefaultSize = 19;
            this.fg_RefRange.Size = new System.Drawing.Size(610, 200);
            this.fg_RefRange.TabIndex = 19;
            // 
            // fg_AlphaRanges
            // 
            this.fg_AlphaRanges.AllowEditing = false;
            this.fg_AlphaRanges.ColumnInfo = "10,1,0,0,0,95,Columns:0{Visible:False;}\t";
            this.fg_AlphaRanges.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.fg_AlphaRanges.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.fg_AlphaRanges.Location = new System.Drawing.Point(8, 254);
            this.fg_AlphaRanges.Name = "fg_AlphaRanges";
            this.fg_AlphaRanges.Rows.DefaultSize = 19;
            this.fg_AlphaRanges.Size = new System.Drawing.Size(610, 200);
            this.fg_AlphaRanges.TabIndex = 20;
            this.fg_AlphaRanges.Visible = false;
            // 
            // btn_AddNewRange
            // 
            this.btn_AddNewRange.Location = new System.Drawing.Point(8, 460);
            this.btn_AddNewRange.Name = "btn_AddNewRange";
            this.btn_AddNewRange.Size = new System.Drawing.Size(110, 23);
            this.btn_AddNewRange.TabIndex = 21;
            this.btn_AddNewRange.Text = "Add New Range";
            this.btn_AddNewRange.UseVisualStyleBackColor = true;
            // 
            // gb_RefRange
            // 
            this.gb_RefRange.Controls.Add(this.label23);
            this.gb_RefRange.Controls.Add(this.tb_AgeLow);
            this.gb_RefRange.Controls.Add(this.label24);
            this.gb_RefRange.Controls.Add(this.tb_AgeHigh);
            this.gb_RefRange.Controls.Add(this.label25);
            this.gb_RefRange.Controls.Add(this.tb_sex);
            this.gb_RefRange.Controls.Add(this.label26);
            this.gb_RefRange.Controls.Add(this.tb_CritLow);
            this.gb_RefRange.Controls.Add(this.label27);
            this.gb_RefRange.Controls.Add(this.tb_low);
            this.gb_RefRange.Controls.Add(this.label28);
            this.gb_RefRange.Controls.Add(this.tb_high);
            this.gb_RefRange.Controls.Add(this.label29);
            this.gb_RefRange.Controls.Add(this.tb_CritHigh);
            this.gb_RefRange.Controls.Add(this.label30);
            this.gb_RefRange.Controls.Add(this.btn_refrange);
            this.gb_RefRange.Controls.Add(this.btn_RefRemove);
            this.gb_RefRange.Controls.Add(this.btn_CancelRefRng);
            this.gb_RefRange.Location = new System.Drawing.Point(8, 490);
            this.gb_RefRange.Name = "gb_RefRange";
            this.gb_RefRange.Size = new System.Drawing.Size(610, 120);
            this.gb_RefRange.TabIndex = 22;
            this.gb_RefRange.TabStop = false;
            this.gb_RefRange.Text = "Reference Range";
            this.gb_RefRange.Visible = false;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(8, 18);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(47, 13);
            this.label23.TabIndex = 0;
            this.label23.Text = "Age Low";
            // 
            // tb_AgeLow
            // 
            this.tb_AgeLow.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.tb_AgeLow.Location = new System.Drawing.Point(8, 34);
            this.tb_AgeLow.Name = "tb_AgeLow";
            this.tb_AgeLow.Size = new System.Drawing.Size(78, 20);
            this.tb_AgeLow.TabIndex = 1;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(93, 18);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(53, 13);
            this.label24.TabIndex = 2;
            this.label24.Text = "Age High";
            // 
            // tb_AgeHigh
            // 
            this.tb_AgeHigh.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.tb_AgeHigh.Location = new System.Drawing.Point(93, 34);
            this.tb_AgeHigh.Name = "tb_AgeHigh";
            this.tb_AgeHigh.Size = new System.Drawing.Size(78, 20);
            this.tb_AgeHigh.TabIndex = 3;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(178, 18);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(23, 13);
            this.label25.TabIndex = 4;
            this.label25.Text = "Sex";
            // 
            // tb_sex
            // 
            this.tb_sex.Location = new System.Drawing.Point(178, 34);
            this.tb_sex.Name = "tb_sex";
            this.tb_sex.Size = new System.Drawing.Size(78, 20);
            this.tb_sex.TabIndex = 5;
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(263, 18);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(53, 13);
            this.label26.TabIndex = 6;
            this.label26.Text = "Crit Low";
            // 
            // tb_CritLow
            // 
            this.tb_CritLow.Location = new System.Drawing.Point(263, 34);
            this.tb_CritLow.Name = "tb_CritLow";
            this.tb_CritLow.Size = new System.Drawing.Size(78, 20);
            this.tb_CritLow.TabIndex = 7;
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(348, 18);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(23, 13);
            this.label27.TabIndex = 8;
            this.label27.Text = "Low";
            // 
            // tb_low
            // 
            this.tb_low.Location = new System.Drawing.Point(348, 34);
            this.tb_low.Name = "tb_low";
            this.tb_low.Size = new System.Drawing.Size(78, 20);
            this.tb_low.TabIndex = 9;
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(433, 18);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(29, 13);
            this.label28.TabIndex = 10;
            this.label28.Text = "High";
            // 
            // tb_high
            // 
            this.tb_high.Location = new System.Drawing.Point(433, 34);
            this.tb_high.Name = "tb_high";
            this.tb_high.Size = new System.Drawing.Size(78, 20);
            this.tb_high.TabIndex = 11;
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(518, 18);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(59, 13);
            this.label29.TabIndex = 12;
            this.label29.Text = "Crit High";
            // 
            // tb_CritHigh
            // 
            this.tb_CritHigh.Location = new System.Drawing.Point(518, 34);
            this.tb_CritHigh.Name = "tb_CritHigh";
            this.tb_CritHigh.Size = new System.Drawing.Size(78, 20);
            this.tb_CritHigh.TabIndex = 13;
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(8, 62);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(419, 13);
            this.label30.TabIndex = 14;
            this.label30.Text = "Ages are a number and Y, M, D or H, e.g. 3M; a plain number is years.";
            // 
            // btn_refrange
            // 
            this.btn_refrange.Location = new System.Drawing.Point(8, 84);
            this.btn_refrange.Name = "btn_refrange";
            this.btn_refrange.Size = new System.Drawing.Size(75, 23);
            this.btn_refrange.TabIndex = 15;
            this.btn_refrange.Text = "Add";
            this.btn_refrange.UseVisualStyleBackColor = true;
            this.btn_refrange.Click += new System.EventHandler(this.btn_refrange_Click);
            // 
            // btn_RefRemove
            // 
            this.btn_RefRemove.Location = new System.Drawing.Point(89, 84);
            this.btn_RefRemove.Name = "btn_RefRemove";
            this.btn_RefRemove.Size = new System.Drawing.Size(75, 23);
            this.btn_RefRemove.TabIndex = 16;
            this.btn_RefRemove.Text = "Remove";
            this.btn_RefRemove.UseVisualStyleBackColor = true;
            this.btn_RefRemove.Visible = false;
            this.btn_RefRemove.Click += new System.EventHandler(this.btn_RefRemove_Click);
            // 
            // btn_CancelRefRng
            // 
            this.btn_CancelRefRng.Location = new System.Drawing.Point(170, 84);
            this.btn_CancelRefRng.Name = "btn_CancelRefRng";
            this.btn_CancelRefRng.Size = new System.Drawing.Size(75, 23);
            this.btn_CancelRefRng.TabIndex = 17;
            this.btn_CancelRefRng.Text = "Cancel";
            this.btn_CancelRefRng.UseVisualStyleBackColor = true;
            this.btn_CancelRefRng.Click += new System.EventHandler(this.btn_CancelRefRng_Click);
            // 
            // gb_AlphaRange
            // 
            this.gb_AlphaRange.Controls.Add(this.label31);
            this.gb_AlphaRange.Controls.Add(this.tb_AlphaRangeValue);
            this.gb_AlphaRange.Controls.Add(this.label32);
            this.gb_AlphaRange.Controls.Add(this.cb_AlphaFlag);
            this.gb_AlphaRange.Controls.Add(this.btn_AlphaSaveUpdate);
            this.gb_AlphaRange.Controls.Add(this.btn_AlphaRangeRemove);
            this.gb_AlphaRange.Controls.Add(this.btn_AlphaCancel);
            this.gb_AlphaRange.Location = new System.Drawing.Point(8, 490);
            this.gb_AlphaRange.Name = "gb_AlphaRange";
            this.gb_AlphaRange.Size = new System.Drawing.Size(610, 120);
            this.gb_AlphaRange.TabIndex = 23;
            this.gb_AlphaRange.TabStop = false;
            this.gb_AlphaRange.Text = "Alpha Range";
            this.gb_AlphaRange.Visible = false;
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(8, 18);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(35, 13);
            this.label31.TabIndex = 0;
            this.label31.Text = "Value";
            // 
            // tb_AlphaRangeValue
            // 
            this.tb_AlphaRangeValue.Location = new System.Drawing.Point(8, 34);
            this.tb_AlphaRangeValue.Name = "tb_AlphaRangeValue";
            this.tb_AlphaRangeValue.Size = new System.Drawing.Size(160, 20);
            this.tb_AlphaRangeValue.TabIndex = 1;
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(178, 18);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(29, 13);
            this.label32.TabIndex = 2;
            this.label32.Text = "Flag";
            // 
            // cb_AlphaFlag
            // 
            this.cb_AlphaFlag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_AlphaFlag.FormattingEnabled = true;
            this.cb_AlphaFlag.Items.AddRange(new object[] {
            "N",
            "H",
            "L",
            "CL",
            "CH"});
            this.cb_AlphaFlag.Location = new System.Drawing.Point(178, 34);
            this.cb_AlphaFlag.Name = "cb_AlphaFlag";
            this.cb_AlphaFlag.Size = new System.Drawing.Size(80, 21);
            this.cb_AlphaFlag.TabIndex = 3;
            // 
            // btn_AlphaSaveUpdate
            // 
            this.btn_AlphaSaveUpdate.Location = new System.Drawing.Point(8, 84);
            this.btn_AlphaSaveUpdate.Name = "btn_AlphaSaveUpdate";
            this.btn_AlphaSaveUpdate.Size = new System.Drawing.Size(75, 23);
            this.btn_AlphaSaveUpdate.TabIndex = 4;
            this.btn_AlphaSaveUpdate.Text = "Save";
            this.btn_AlphaSaveUpdate.UseVisualStyleBackColor = true;
            this.btn_AlphaSaveUpdate.Click += new System.EventHandler(this.btn_AlphaSaveUpdate_Click);
            // 
            // btn_AlphaRangeRemove
            // 
            this.btn_AlphaRangeRemove.Location = new System.Drawing.Point(89, 84);
            this.btn_AlphaRangeRemove.Name = "btn_AlphaRangeRemove";
            this.btn_AlphaRangeRemove.Size = new System.Drawing.Size(75, 23);
            this.btn_AlphaRangeRemove.TabIndex = 5;
            this.btn_AlphaRangeRemove.Text = "Remove";
            this.btn_AlphaRangeRemove.UseVisualStyleBackColor = true;
            this.btn_AlphaRangeRemove.Visible = false;
            this.btn_AlphaRangeRemove.Click += new System.EventHandler(this.btn_AlphaRangeRemove_Click);
            // 
            // btn_AlphaCancel
            // 
            this.btn_AlphaCancel.Location = new System.Drawing.Point(170, 84);
            this.btn_AlphaCancel.Name = "btn_AlphaCancel";
            this.btn_AlphaCancel.Size = new System.Drawing.Size(75, 23);
            this.btn_AlphaCancel.TabIndex = 6;
            this.btn_AlphaCancel.Text = "Cancel";
            this.btn_AlphaCancel.UseVisualStyleBackColor = true;
            this.btn_AlphaCancel.Click += new System.EventHandler(this.btn_AlphaCancel_Click);
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(14, 23);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(65, 13);
            this.label33.TabIndex = 0;
            this.label33.Text = "Instrument";
            // 
            // cb_Instrument
            // 
            this.cb_Instrument.DisplayMember = "device_description";
            this.cb_Instrument.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Instrument.FormattingEnabled = true;
            this.cb_Instrument.Location = new System.Drawing.Point(100, 20);
            this.cb_Instrument.Name = "cb_Instrument";
            this.cb_Instrument.Size = new System.Drawing.Size(250, 21);
            this.cb_Instrument.TabIndex = 1;
            this.cb_Instrument.SelectedIndexChanged += new System.EventHandler(this.cb_Instrument_SelectedIndexChanged);
            // 
            // ckb_CanDownload
            // 
            this.ckb_CanDownload.AutoSize = true;
            this.ckb_CanDownload.Location = new System.Drawing.Point(100, 52);
            this.ckb_CanDownload.Name = "ckb_CanDownload";
            this.ckb_CanDownload.Size = new System.Drawing.Size(220, 17);
            this.ckb_CanDownload.TabIndex = 2;
            this.ckb_CanDownload.Text = "Download orders to this instrument";
            this.ckb_CanDownload.UseVisualStyleBackColor = true;
            this.ckb_CanDownload.CheckedChanged += new System.EventHandler(this.instrument_Changed);
            // 
            // ckb_UseInstrumentUnits
            // 
            this.ckb_UseInstrumentUnits.AutoSize = true;
            this.ckb_UseInstrumentUnits.Location = new System.Drawing.Point(100, 78);
            this.ckb_UseInstrumentUnits.Name = "ckb_UseInstrumentUnits";
            this.ckb_UseInstrumentUnits.Size = new System.Drawing.Size(220, 17);
            this.ckb_UseInstrumentUnits.TabIndex = 3;
            this.ckb_UseInstrumentUnits.Text = "Use the units the instrument sends";
            this.ckb_UseInstrumentUnits.UseVisualStyleBackColor = true;
            this.ckb_UseInstrumentUnits.CheckedChanged += new System.EventHandler(this.instrument_Changed);
            // 
            // ckb_UseInstrumentRange
            // 
            this.ckb_UseInstrumentRange.AutoSize = true;
            this.ckb_UseInstrumentRange.Location = new System.Drawing.Point(100, 104);
            this.ckb_UseInstrumentRange.Name = "ckb_UseInstrumentRange";
            this.ckb_UseInstrumentRange.Size = new System.Drawing.Size(280, 17);
            this.ckb_UseInstrumentRange.TabIndex = 4;
            this.ckb_UseInstrumentRange.Text = "Use the reference ranges the instrument sends";
            this.ckb_UseInstrumentRange.UseVisualStyleBackColor = true;
            this.ckb_UseInstrumentRange.CheckedChanged += new System.EventHandler(this.instrument_Changed);
            // 
            // btn_InstrumentSave
            // 
            this.btn_InstrumentSave.Location = new System.Drawing.Point(100, 135);
            this.btn_InstrumentSave.Name = "btn_InstrumentSave";
            this.btn_InstrumentSave.Size = new System.Drawing.Size(75, 23);
            this.btn_InstrumentSave.TabIndex = 5;
            this.btn_InstrumentSave.Text = "Save";
            this.btn_InstrumentSave.UseVisualStyleBackColor = true;
            this.btn_InstrumentSave.Click += new System.EventHandler(this.btn_InstrumentSave_Click);
            // 
            // lbl_Instrument
            // 
            this.lbl_Instrument.AutoSize = true;
            this.lbl_Instrument.Location = new System.Drawing.Point(186, 140);
            this.lbl_Instrument.Name = "lbl_Instrument";
            this.lbl_Instrument.Size = new System.Drawing.Size(133, 13);
            this.lbl_Instrument.TabIndex = 6;
            this.lbl_Instrument.Text = "Changes have been saved.";
            this.lbl_Instrument.Visible = false;
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(14, 23);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(89, 13);
            this.label34.TabIndex = 0;
            this.label34.Text = "Accept Results";
            // 
            // cb_AutoAccept
            // 
            this.cb_AutoAccept.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_AutoAccept.FormattingEnabled = true;
            this.cb_AutoAccept.Items.AddRange(new object[] {
            "never",
            "abnormal",
            "always"});
            this.cb_AutoAccept.Location = new System.Drawing.Point(130, 20);
            this.cb_AutoAccept.Name = "cb_AutoAccept";
            this.cb_AutoAccept.Size = new System.Drawing.Size(120, 21);
            this.cb_AutoAccept.TabIndex = 1;
            this.cb_AutoAccept.SelectedIndexChanged += new System.EventHandler(this.autoAccept_Changed);
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.Location = new System.Drawing.Point(260, 23);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(293, 13);
            this.label35.TabIndex = 2;
            this.label35.Text = "abnormal: flags N, H and L; always: every result";
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Location = new System.Drawing.Point(14, 50);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(107, 13);
            this.label36.TabIndex = 3;
            this.label36.Text = "Default Physician";
            // 
            // cb_DefaultPhysician
            // 
            this.cb_DefaultPhysician.DisplayMember = "Key";
            this.cb_DefaultPhysician.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_DefaultPhysician.FormattingEnabled = true;
            this.cb_DefaultPhysician.Location = new System.Drawing.Point(130, 47);
            this.cb_DefaultPhysician.Name = "cb_DefaultPhysician";
            this.cb_DefaultPhysician.Size = new System.Drawing.Size(250, 21);
            this.cb_DefaultPhysician.TabIndex = 4;
            this.cb_DefaultPhysician.SelectedIndexChanged += new System.EventHandler(this.autoAccept_Changed);
            // 
            // btn_AutoAcceptSave
            // 
            this.btn_AutoAcceptSave.Location = new System.Drawing.Point(130, 80);
            this.btn_AutoAcceptSave.Name = "btn_AutoAcceptSave";
            this.btn_AutoAcceptSave.Size = new System.Drawing.Size(75, 23);
            this.btn_AutoAcceptSave.TabIndex = 5;
            this.btn_AutoAcceptSave.Text = "Save";
            this.btn_AutoAcceptSave.UseVisualStyleBackColor = true;
            this.btn_AutoAcceptSave.Click += new System.EventHandler(this.btn_AutoAcceptSave_Click);
            // 
            // lbl_AutoAccept
            // 
            this.lbl_AutoAccept.AutoSize = true;
            this.lbl_AutoAccept.Location = new System.Drawing.Point(216, 85);
            this.lbl_AutoAccept.Name = "lbl_AutoAccept";
            this.lbl_AutoAccept.Size = new System.Drawing.Size(133, 13);
            this.lbl_AutoAccept.TabIndex = 6;
            this.lbl_AutoAccept.Text = "Changes have been saved.";
            this.lbl_AutoAccept.Visible = false;
            // 
            // gb_EmrHeader
            // 
            this.gb_EmrHeader.Controls.Add(this.label37);
            this.gb_EmrHeader.Controls.Add(this.tb_SendingApp);
            this.gb_EmrHeader.Controls.Add(this.label38);
            this.gb_EmrHeader.Controls.Add(this.tb_SendingFacility);
            this.gb_EmrHeader.Controls.Add(this.label39);
            this.gb_EmrHeader.Controls.Add(this.tb_ReceivingApp);
            this.gb_EmrHeader.Controls.Add(this.label40);
            this.gb_EmrHeader.Controls.Add(this.tb_ReceivingFacility);
            this.gb_EmrHeader.Controls.Add(this.label41);
            this.gb_EmrHeader.Controls.Add(this.rb_Production);
            this.gb_EmrHeader.Controls.Add(this.rb_Test);
            this.gb_EmrHeader.Location = new System.Drawing.Point(10, 10);
            this.gb_EmrHeader.Name = "gb_EmrHeader";
            this.gb_EmrHeader.Size = new System.Drawing.Size(350, 160);
            this.gb_EmrHeader.TabIndex = 0;
            this.gb_EmrHeader.TabStop = false;
            this.gb_EmrHeader.Text = "Message Header";
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Location = new System.Drawing.Point(10, 23);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(119, 13);
            this.label37.TabIndex = 0;
            this.label37.Text = "Sending Application";
            // 
            // tb_SendingApp
            // 
            this.tb_SendingApp.Location = new System.Drawing.Point(140, 20);
            this.tb_SendingApp.Name = "tb_SendingApp";
            this.tb_SendingApp.Size = new System.Drawing.Size(200, 20);
            this.tb_SendingApp.TabIndex = 1;
            this.tb_SendingApp.TextChanged += new System.EventHandler(this.emrResults_tb_TestChanged);
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.Location = new System.Drawing.Point(10, 49);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(101, 13);
            this.label38.TabIndex = 2;
            this.label38.Text = "Sending Facility";
            // 
            // tb_SendingFacility
            // 
            this.tb_SendingFacility.Location = new System.Drawing.Point(140, 46);
            this.tb_SendingFacility.Name = "tb_SendingFacility";
            this.tb_SendingFacility.Size = new System.Drawing.Size(200, 20);
            this.tb_SendingFacility.TabIndex = 3;
            this.tb_SendingFacility.TextChanged += new System.EventHandler(this.emrResults_tb_TestChanged);
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Location = new System.Drawing.Point(10, 75);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(131, 13);
            this.label39.TabIndex = 4;
            this.label39.Text = "Receiving Application";
            // 
            // tb_ReceivingApp
            // 
            this.tb_ReceivingApp.Location = new System.Drawing.Point(140, 72);
            this.tb_ReceivingApp.Name = "tb_ReceivingApp";
            this.tb_ReceivingApp.Size = new System.Drawing.Size(200, 20);
            this.tb_ReceivingApp.TabIndex = 5;
            this.tb_ReceivingApp.TextChanged += new System.EventHandler(this.emrResults_tb_TestChanged);
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Location = new System.Drawing.Point(10, 101);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(113, 13);
            this.label40.TabIndex = 6;
            this.label40.Text = "Receiving Facility";
            // 
            // tb_ReceivingFacility
            // 
            this.tb_ReceivingFacility.Location = new System.Drawing.Point(140, 98);
            this.tb_ReceivingFacility.Name = "tb_ReceivingFacility";
            this.tb_ReceivingFacility.Size = new System.Drawing.Size(200, 20);
            this.tb_ReceivingFacility.TabIndex = 7;
            this.tb_ReceivingFacility.TextChanged += new System.EventHandler(this.emrResults_tb_TestChanged);
            // 
            // label41
            // 
            this.label41.AutoSize = true;
            this.label41.Location = new System.Drawing.Point(10, 130);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(83, 13);
            this.label41.TabIndex = 8;
            this.label41.Text = "Processing Id";
            // 
            // rb_Production
            // 
            this.rb_Production.AutoSize = true;
            this.rb_Production.Location = new System.Drawing.Point(140, 128);
            this.rb_Production.Name = "rb_Production";
            this.rb_Production.Size = new System.Drawing.Size(76, 17);
            this.rb_Production.TabIndex = 9;
            this.rb_Production.TabStop = true;
            this.rb_Production.Text = "Production";
            this.rb_Production.UseVisualStyleBackColor = true;
            this.rb_Production.CheckedChanged += new System.EventHandler(this.emrResults_tb_TestChanged);
            // 
            // rb_Test
            // 
            this.rb_Test.AutoSize = true;
            this.rb_Test.Location = new System.Drawing.Point(230, 128);
            this.rb_Test.Name = "rb_Test";
            this.rb_Test.Size = new System.Drawing.Size(46, 17);
            this.rb_Test.TabIndex = 10;
            this.rb_Test.TabStop = true;
            this.rb_Test.Text = "Test";
            this.rb_Test.UseVisualStyleBackColor = true;
            this.rb_Test.CheckedChanged += new System.EventHandler(this.emrResults_tb_TestChanged);
            // 
            // gb_EmrProducer
            // 
            this.gb_EmrProducer.Controls.Add(this.label42);
            this.gb_EmrProducer.Controls.Add(this.tb_code);
            this.gb_EmrProducer.Controls.Add(this.label43);
            this.gb_EmrProducer.Controls.Add(this.tb_name);
            this.gb_EmrProducer.Controls.Add(this.label44);
            this.gb_EmrProducer.Controls.Add(this.tb_addr1);
            this.gb_EmrProducer.Controls.Add(this.label45);
            this.gb_EmrProducer.Controls.Add(this.tb_addr2);
            this.gb_EmrProducer.Controls.Add(this.label46);
            this.gb_EmrProducer.Controls.Add(this.tb_City);
            this.gb_EmrProducer.Controls.Add(this.label47);
            this.gb_EmrProducer.Controls.Add(this.tb_State);
            this.gb_EmrProducer.Controls.Add(this.label48);
            this.gb_EmrProducer.Controls.Add(this.tb_Zip);
            this.gb_EmrProducer.Controls.Add(this.label49);
            this.gb_EmrProducer.Controls.Add(this.tb_Phone);
            this.gb_EmrProducer.Controls.Add(this.label50);
            this.gb_EmrProducer.Controls.Add(this.tb_Fax);
            this.gb_EmrProducer.Controls.Add(this.label51);
            this.gb_EmrProducer.Controls.Add(this.tb_Email);
            this.gb_EmrProducer.Controls.Add(this.label52);
            this.gb_EmrProducer.Controls.Add(this.tb_MedDir);
            this.gb_EmrProducer.Controls.Add(this.label53);
            this.gb_EmrProducer.Controls.Add(this.tb_LabDir);
            this.gb_EmrProducer.Location = new System.Drawing.Point(375, 10);
            this.gb_EmrProducer.Name = "gb_EmrProducer";
            this.gb_EmrProducer.Size = new System.Drawing.Size(450, 345);
            this.gb_EmrProducer.TabIndex = 1;
            this.gb_EmrProducer.TabStop = false;
            this.gb_EmrProducer.Text = "Performing Lab";
            // 
            // label42
            // 
            this.label42.AutoSize = true;
            this.label42.Location = new System.Drawing.Point(10, 23);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(29, 13);
            this.label42.TabIndex = 0;
            this.label42.Text = "Code";
            // 
            // tb_code
            // 
            this.tb_code.Location = new System.Drawing.Point(130, 20);
            this.tb_code.Name = "tb_code";
            this.tb_code.Size = new System.Drawing.Size(300, 20);
            this.tb_code.TabIndex = 1;
            this.tb_code.TextChanged += new System.EventHandler(this.emrResults_tb_TestChanged);
            // 
            // label43
            // 
            this.label43.AutoSize = true;
            this.label43.Location = new System.Drawing.Point(10, 49);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(29, 13);
            this.label43.TabIndex = 2;
            this.label43.Text = "Name";
            // 
            // tb_name
            // 
            this.tb_name.Location = new System.Drawing.Point(130, 46);
            this.tb_name.Name = "tb_name";
            this.tb_name.Size = new System.Drawing.Size(300, 20);
            this.tb_name.TabIndex = 3;
            this.tb_name.TextChanged += new System.EventHandler(this.emrResults_tb_TestChanged);
            // 
            // label44
            // 
            this.label44.AutoSize = true;
            this.label44.Location = new System.Drawing.Point(10, 75);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(59, 13);
            this.label44.TabIndex = 4;
            this.label44.Text = "Address 1";
            // 
            // tb_addr1
            // 
            this.tb_addr1.Location = new System.Drawing.Point(130, 72);
            this.tb_addr1.Name = "tb_addr1";
            this.tb_addr1.Size = new System.Drawing.Size(300, 20);
            this.tb_addr1.TabIndex = 5;
            this.tb_addr1.TextChanged += new System.EventHandler(this.emrResults_tb_TestChanged);
            // 
            // label45
            // 
            this.label45.AutoSize = true;
            this.label45.Location = new System.Drawing.Point(10, 101);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(59, 13);
            this.label45.TabIndex = 6;
            this.label45.Text = "Address 2";
            // 
            // tb_addr2
            // 
            this.tb_addr2.Location = new System.Drawing.Point(130, 98);
            this.tb_addr2.Name = "tb_addr2";
            this.tb_addr2.Size = new System.Drawing.Size(300, 20);
            this.tb_addr2.TabIndex = 7;
            this.tb_addr2.TextChanged += new System.EventHandler(this.emrResults_tb_TestChanged);
            // 
            // label46
            // 
            this.label46.AutoSize = true;
            this.label46.Location = new System.Drawing.Point(10, 127);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(29, 13);
            this.label46.TabIndex = 8;
            this.label46.Text = "City";
            // 
            // tb_City
            // 
            this.tb_City.Location = new System.Drawing.Point(130, 124);
            this.tb_City.Name = "tb_City";
            this.tb_City.Size = new System.Drawing.Size(300, 20);
            this.tb_City.TabIndex = 9;
            this.tb_City.TextChanged += new System.EventHandler(this.emrResults_tb_TestChanged);
            // 
            // label47
            // 
            this.label47.AutoSize = true;
            this.label47.Location = new System.Drawing.Point(10, 153);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(35, 13);
            this.label47.TabIndex = 10;
            this.label47.Text = "State";
            // 
            // tb_State
            // 
            this.tb_State.Location = new System.Drawing.Point(130, 150);
            this.tb_State.Name = "tb_State";
            this.tb_State.Size = new System.Drawing.Size(300, 20);
            this.tb_State.TabIndex = 11;
            this.tb_State.TextChanged += new System.EventHandler(this.emrResults_tb_TestChanged);
            // 
            // label48
            // 
            this.label48.AutoSize = true;
            this.label48.Location = new System.Drawing.Point(10, 179);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(23, 13);
            this.label48.TabIndex = 12;
            this.label48.Text = "Zip";
            // 
            // tb_Zip
            // 
            this.tb_Zip.Location = new System.Drawing.Point(130, 176);
            this.tb_Zip.Name = "tb_Zip";
            this.tb_Zip.Size = new System.Drawing.Size(300, 20);
            this.tb_Zip.TabIndex = 13;
            this.tb_Zip.TextChanged += new System.EventHandler(this.emrResults_tb_TestChanged);
            // 
            // label49
            // 
            this.label49.AutoSize = true;
            this.label49.Location = new System.Drawing.Point(10, 205);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(35, 13);
            this.label49.TabIndex = 14;
            this.label49.Text = "Phone";
            // 
            // tb_Phone
            // 
            this.tb_Phone.Location = new System.Drawing.Point(130, 202);
            this.tb_Phone.Name = "tb_Phone";
            this.tb_Phone.Size = new System.Drawing.Size(300, 20);
            this.tb_Phone.TabIndex = 15;
            this.tb_Phone.TextChanged += new System.EventHandler(this.emrResults_tb_TestChanged);
            // 
            // label50
            // 
            this.label50.AutoSize = true;
            this.label50.Location = new System.Drawing.Point(10, 231);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(23, 13);
            this.label50.TabIndex = 16;
            this.label50.Text = "Fax";
            // 
            // tb_Fax
            // 
            this.tb_Fax.Location = new System.Drawing.Point(130, 228);
            this.tb_Fax.Name = "tb_Fax";
            this.tb_Fax.Size = new System.Drawing.Size(300, 20);
            this.tb_Fax.TabIndex = 17;
            this.tb_Fax.TextChanged += new System.EventHandler(this.emrResults_tb_TestChanged);
            // 
            // label51
            // 
            this.label51.AutoSize = true;
            this.label51.Location = new System.Drawing.Point(10, 257);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(35, 13);
            this.label51.TabIndex = 18;
            this.label51.Text = "Email";
            // 
            // tb_Email
            // 
            this.tb_Email.Location = new System.Drawing.Point(130, 254);
            this.tb_Email.Name = "tb_Email";
            this.tb_Email.Size = new System.Drawing.Size(300, 20);
            this.tb_Email.TabIndex = 19;
            this.tb_Email.TextChanged += new System.EventHandler(this.emrResults_tb_TestChanged);
            // 
            // label52
            // 
            this.label52.AutoSize = true;
            this.label52.Location = new System.Drawing.Point(10, 283);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(101, 13);
            this.label52.TabIndex = 20;
            this.label52.Text = "Medical Director";
            // 
            // tb_MedDir
            // 
            this.tb_MedDir.Location = new System.Drawing.Point(130, 280);
            this.tb_MedDir.Name = "tb_MedDir";
            this.tb_MedDir.Size = new System.Drawing.Size(300, 20);
            this.tb_MedDir.TabIndex = 21;
            this.tb_MedDir.TextChanged += new System.EventHandler(this.emrResults_tb_TestChanged);
            // 
            // label53
            // 
            this.label53.AutoSize = true;
            this.label53.Location = new System.Drawing.Point(10, 309);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(77, 13);
            this.label53.TabIndex = 22;
            this.label53.Text = "Lab Director";
            // 
            // tb_LabDir
            // 
            this.tb_LabDir.Location = new System.Drawing.Point(130, 306);
            this.tb_LabDir.Name = "tb_LabDir";
            this.tb_LabDir.Size = new System.Drawing.Size(300, 20);
            this.tb_LabDir.TabIndex = 23;
            this.tb_LabDir.TextChanged += new System.EventHandler(this.emrResults_tb_TestChanged);
            // 
            // btn_EmrResultsUpdate
            // 
            this.btn_EmrResultsUpdate.Location = new System.Drawing.Point(375, 365);
            this.btn_EmrResultsUpdate.Name = "btn_EmrResultsUpdate";
            this.btn_EmrResultsUpdate.Size = new System.Drawing.Size(75, 23);
            this.btn_EmrResultsUpdate.TabIndex = 2;
            this.btn_EmrResultsUpdate.Text = "Update";
            this.btn_EmrResultsUpdate.UseVisualStyleBackColor = true;
            this.btn_EmrResultsUpdate.Click += new System.EventHandler(this.btn_EmrResultsUpdate_Click);
            // 
            // lbl_EmrResults
            // 
            this.lbl_EmrResults.AutoSize = true;
            this.lbl_EmrResults.Location = new System.Drawing.Point(460, 370);
            this.lbl_EmrResults.Name = "lbl_EmrResults";
            this.lbl_EmrResults.Size = new System.Drawing.Size(133, 13);
            this.lbl_EmrResults.TabIndex = 3;
            this.lbl_EmrResults.Text = "Changes have been saved.";
            this.lbl_EmrResults.Visible = false;
            // 
            // errTestTab
            // 
            this.errTestTab.ContainerControl = this;
            // 
            // errResultTab
            // 
            this.errResultTab.ContainerControl = this;
            // 
            // errSettings
            // 
            this.errSettings.ContainerControl = this;
            // 
            // SystemSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbl_FeedBack);
            this.Controls.Add(this.tab_SystemSettings);
            this.Name = "SystemSettings";
            this.Size = new System.Drawing.Size(1024, 710);
            this.tab_SystemSettings.ResumeLayout(false);
            this.tab_General.ResumeLayout(false);
            this.tab_General.PerformLayout();
            this.tab_Orders.ResumeLayout(false);
            this.tab_Orders.PerformLayout();
            this.tab_TestConfiguration.ResumeLayout(false);
            this.tab_TestConfiguration.PerformLayout();
            this.tab_ResultConfiguration.ResumeLayout(false);
            this.tab_ResultConfiguration.PerformLayout();
            this.tab_InstrumentConfiguration.ResumeLayout(false);
            this.tab_InstrumentConfiguration.PerformLayout();
            this.tab_AutoAccept.ResumeLayout(false);
            this.tab_AutoAccept.PerformLayout();
            this.tab_EmrResults.ResumeLayout(false);
            this.tab_EmrResults.PerformLayout();
            this.gb_RangeRules.ResumeLayout(false);
            this.gb_RangeRules.PerformLayout();
            this.gb_NewTest.ResumeLayout(false);
            this.gb_NewTest.PerformLayout();
            this.gb_TestITC.ResumeLayout(false);
            this.gb_TestITC.PerformLayout();
            this.gb_ResultDetail.ResumeLayout(false);
            this.gb_ResultDetail.PerformLayout();
            this.gb_rtc.ResumeLayout(false);
            this.gb_rtc.PerformLayout();
            this.gb_RefRange.ResumeLayout(false);
            this.gb_RefRange.PerformLayout();
            this.gb_AlphaRange.ResumeLayout(false);
            this.gb_AlphaRange.PerformLayout();
            this.gb_EmrHeader.ResumeLayout(false);
            this.gb_EmrHeader.PerformLayout();
            this.gb_EmrProducer.ResumeLayout(false);
            this.gb_EmrProducer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fg_Tests)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fg_ITC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fg_Results)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fg_IRC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fg_RefRange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fg_AlphaRanges)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errTestTab)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errResultTab)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errSettings)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbl_FeedBack;
        private System.Windows.Forms.TabControl tab_SystemSettings;
        private System.Windows.Forms.TabPage tab_General;
        private System.Windows.Forms.TabPage tab_Orders;
        private System.Windows.Forms.TabPage tab_TestConfiguration;
        private System.Windows.Forms.TabPage tab_ResultConfiguration;
        private System.Windows.Forms.TabPage tab_InstrumentConfiguration;
        private System.Windows.Forms.TabPage tab_AutoAccept;
        private System.Windows.Forms.TabPage tab_EmrResults;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cb_DateFormat;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cb_TimeFormat;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tb_PortNumber;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tb_ConnectionLimit;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cb_LogLevel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tb_InqueWaitTime;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tb_DownloadWaitTime;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.GroupBox gb_RangeRules;
        private System.Windows.Forms.CheckBox ckb_UseNormalRanges;
        private System.Windows.Forms.CheckBox ckb_CriticalLessThan;
        private System.Windows.Forms.CheckBox ckb_CriticalGreaterThan;
        private System.Windows.Forms.CheckBox ckb_LowLessThan;
        private System.Windows.Forms.CheckBox ckb_HighGreaterThan;
        private System.Windows.Forms.Button btn_GeneralSave;
        private System.Windows.Forms.Label lbl_General;
        private System.Windows.Forms.CheckBox ckb_AutoMatch;
        private System.Windows.Forms.CheckBox ckb_MatchOnMrn;
        private System.Windows.Forms.CheckBox ckb_AutoGenerateSample;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox tb_StartingSampleId;
        private System.Windows.Forms.Button btn_OrdersSave;
        private System.Windows.Forms.Label lbl_Orders;
        private C1.Win.C1FlexGrid.C1FlexGrid fg_Tests;
        private System.Windows.Forms.Button btn_NewTest;
        private System.Windows.Forms.Button btn_Export;
        private System.Windows.Forms.Label lbl_TestTab;
        private System.Windows.Forms.GroupBox gb_NewTest;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox tb_TestCode;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox tb_TestName;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox tb_TestHostITC;
        private System.Windows.Forms.Button btn_SelectResults;
        private System.Windows.Forms.Button btn_TestSaveUpdate;
        private System.Windows.Forms.Button btn_AddITC;
        private System.Windows.Forms.GroupBox gb_TestITC;
        private C1.Win.C1FlexGrid.C1FlexGrid fg_ITC;
        private xEmr.AddRemoveItems addRemoveItems;
        private C1.Win.C1FlexGrid.C1FlexGrid fg_Results;
        private System.Windows.Forms.Button btn_ResultNew;
        private System.Windows.Forms.Label lbl_ResultTab;
        private System.Windows.Forms.GroupBox gb_ResultDetail;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox tb_ResultCode;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox tb_ResultName;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox tb_Units;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ComboBox cb_ResultType;
        private System.Windows.Forms.Label lbl_dp;
        private System.Windows.Forms.TextBox tb_dp;
        private System.Windows.Forms.TextBox tb_RangeText;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox tb_Hostitc;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox tb_HostOrder;
        private System.Windows.Forms.Button btn_Save_Update;
        private System.Windows.Forms.Button btn_AddIRC;
        private System.Windows.Forms.GroupBox gb_rtc;
        private C1.Win.C1FlexGrid.C1FlexGrid fg_IRC;
        private System.Windows.Forms.Label label22;
        private C1.Win.C1FlexGrid.C1FlexGrid fg_RefRange;
        private C1.Win.C1FlexGrid.C1FlexGrid fg_AlphaRanges;
        private System.Windows.Forms.Button btn_AddNewRange;
        private System.Windows.Forms.GroupBox gb_RefRange;
        private System.Windows.Forms.Label label23;
        private global::ageTextBox.ageTextBox tb_AgeLow;
        private System.Windows.Forms.Label label24;
        private global::ageTextBox.ageTextBox tb_AgeHigh;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox tb_sex;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox tb_CritLow;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox tb_low;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TextBox tb_high;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.TextBox tb_CritHigh;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Button btn_refrange;
        private System.Windows.Forms.Button btn_RefRemove;
        private System.Windows.Forms.Button btn_CancelRefRng;
        private System.Windows.Forms.GroupBox gb_AlphaRange;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TextBox tb_AlphaRangeValue;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.ComboBox cb_AlphaFlag;
        private System.Windows.Forms.Button btn_AlphaSaveUpdate;
        private System.Windows.Forms.Button btn_AlphaRangeRemove;
        private System.Windows.Forms.Button btn_AlphaCancel;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.ComboBox cb_Instrument;
        private System.Windows.Forms.CheckBox ckb_CanDownload;
        private System.Windows.Forms.CheckBox ckb_UseInstrumentUnits;
        private System.Windows.Forms.CheckBox ckb_UseInstrumentRange;
        private System.Windows.Forms.Button btn_InstrumentSave;
        private System.Windows.Forms.Label lbl_Instrument;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.ComboBox cb_AutoAccept;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.ComboBox cb_DefaultPhysician;
        private System.Windows.Forms.Button btn_AutoAcceptSave;
        private System.Windows.Forms.Label lbl_AutoAccept;
        private System.Windows.Forms.GroupBox gb_EmrHeader;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.TextBox tb_SendingApp;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.TextBox tb_SendingFacility;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.TextBox tb_ReceivingApp;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.TextBox tb_ReceivingFacility;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.RadioButton rb_Production;
        private System.Windows.Forms.RadioButton rb_Test;
        private System.Windows.Forms.GroupBox gb_EmrProducer;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.TextBox tb_code;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.TextBox tb_name;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.TextBox tb_addr1;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.TextBox tb_addr2;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.TextBox tb_City;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.TextBox tb_State;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.TextBox tb_Zip;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.TextBox tb_Phone;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.TextBox tb_Fax;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.TextBox tb_Email;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.TextBox tb_MedDir;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.TextBox tb_LabDir;
        private System.Windows.Forms.Button btn_EmrResultsUpdate;
        private System.Windows.Forms.Label lbl_EmrResults;
        private System.Windows.Forms.ErrorProvider errTestTab;
        private System.Windows.Forms.ErrorProvider errResultTab;
        private System.Windows.Forms.ErrorProvider errSettings;
    }
}
