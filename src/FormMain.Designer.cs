namespace dummyReader
{
    partial class FormMain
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            System.Windows.Forms.DataGridViewTextBoxColumn columnHovedstaden = new System.Windows.Forms.DataGridViewTextBoxColumn();
            System.Windows.Forms.DataGridViewTextBoxColumn columnMidtjylland = new System.Windows.Forms.DataGridViewTextBoxColumn();
            System.Windows.Forms.DataGridViewTextBoxColumn columnNordjylland = new System.Windows.Forms.DataGridViewTextBoxColumn();
            System.Windows.Forms.DataGridViewTextBoxColumn columnSjælland = new System.Windows.Forms.DataGridViewTextBoxColumn();
            System.Windows.Forms.DataGridViewTextBoxColumn columnSyddanmark = new System.Windows.Forms.DataGridViewTextBoxColumn();
            System.Windows.Forms.DataGridViewTextBoxColumn columnPartiName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            System.Windows.Forms.DataGridViewTextBoxColumn columnPartiColour = new System.Windows.Forms.DataGridViewTextBoxColumn();
            System.Windows.Forms.DataGridViewTextBoxColumn columnMuniName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            System.Windows.Forms.DataGridViewTextBoxColumn columnMuniRegion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.textBoxMysqlPassword = new System.Windows.Forms.TextBox();
            this.textBoxMysqlUserid = new System.Windows.Forms.TextBox();
            this.textBoxMysqlDatabase = new System.Windows.Forms.TextBox();
            this.textBoxMysqlServer = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.numericUpDownMySQLPort = new System.Windows.Forms.NumericUpDown();
            this.textBoxFeedURL = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.checkBoxUpdateMuniEvent = new System.Windows.Forms.CheckBox();
            this.checkBoxUpdateRegionEvent = new System.Windows.Forms.CheckBox();
            this.textBoxMuniEvent = new System.Windows.Forms.TextBox();
            this.textBoxRegionEvent = new System.Windows.Forms.TextBox();
            this.textBoxMuniKey = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.dateTimePickerElectionDate = new System.Windows.Forms.DateTimePicker();
            this.label13 = new System.Windows.Forms.Label();
            this.textBoxRegionKey = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBoxHovedstaden = new System.Windows.Forms.CheckBox();
            this.checkBoxSjælland = new System.Windows.Forms.CheckBox();
            this.checkBoxSyddanmark = new System.Windows.Forms.CheckBox();
            this.checkBoxMidtjylland = new System.Windows.Forms.CheckBox();
            this.checkBoxNordjylland = new System.Windows.Forms.CheckBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.textBoxFlowURL = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxContentGroup = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBoxDBStatus = new System.Windows.Forms.PictureBox();
            this.radButtonGetDBInfo = new Telerik.WinControls.UI.RadButton();
            this.radButtonTestDBConnect = new Telerik.WinControls.UI.RadButton();
            this.radPageViewMain = new Telerik.WinControls.UI.RadPageView();
            this.radPageSetup = new Telerik.WinControls.UI.RadPageViewPage();
            this.radPageDatafeed = new Telerik.WinControls.UI.RadPageViewPage();
            this.radPageElection = new Telerik.WinControls.UI.RadPageViewPage();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.textBoxMuniValgstederEvent = new System.Windows.Forms.TextBox();
            this.textBoxRegionValgstederEvent = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.checkBoxUpdateMuniValgstederEvent = new System.Windows.Forms.CheckBox();
            this.checkBoxUpdateRegionValgstederEvent = new System.Windows.Forms.CheckBox();
            this.radPageRun = new Telerik.WinControls.UI.RadPageViewPage();
            this.radPageFilters = new Telerik.WinControls.UI.RadPageViewPage();
            this.radGridSyddanmark = new Telerik.WinControls.UI.RadGridView();
            this.radGridSjælland = new Telerik.WinControls.UI.RadGridView();
            this.radGridNordjylland = new Telerik.WinControls.UI.RadGridView();
            this.radGridMidtjylland = new Telerik.WinControls.UI.RadGridView();
            this.radGridHovedstaden = new Telerik.WinControls.UI.RadGridView();
            this.radPageParti = new Telerik.WinControls.UI.RadPageViewPage();
            this.radGridParti = new Telerik.WinControls.UI.RadGridView();
            this.radButtonUpdatePartiName = new Telerik.WinControls.UI.RadButton();
            this.radButtonUpdatePartiColours = new Telerik.WinControls.UI.RadButton();
            this.radPageKommuner = new Telerik.WinControls.UI.RadPageViewPage();
            this.radGridMunis = new Telerik.WinControls.UI.RadGridView();
            this.radButtonReadNow = new Telerik.WinControls.UI.RadButton();
            this.bgWorkerDatafeed = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerLoading = new System.ComponentModel.BackgroundWorker();
            this.imageListStatus = new System.Windows.Forms.ImageList(this.components);
            this.bgWorkerRegionEvent = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerMuniEvent = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerValgstederRegionEvent = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerValgstederMuniEvent = new System.ComponentModel.BackgroundWorker();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxInstance = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.timerUpdateAgentStatus = new System.Windows.Forms.Timer(this.components);
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.textBoxNewPartiName = new System.Windows.Forms.TextBox();
            this.textBoxCurrentPartiName = new System.Windows.Forms.TextBox();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMySQLPort)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDBStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonGetDBInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonTestDBConnect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radPageViewMain)).BeginInit();
            this.radPageViewMain.SuspendLayout();
            this.radPageSetup.SuspendLayout();
            this.radPageDatafeed.SuspendLayout();
            this.radPageElection.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.radPageRun.SuspendLayout();
            this.radPageFilters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radGridSyddanmark)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridSyddanmark.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridSjælland)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridSjælland.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridNordjylland)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridNordjylland.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridMidtjylland)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridMidtjylland.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridHovedstaden)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridHovedstaden.MasterTemplate)).BeginInit();
            this.radPageParti.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radGridParti)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridParti.MasterTemplate)).BeginInit();
            this.radPageKommuner.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radGridMunis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridMunis.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonReadNow)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.textBoxMysqlPassword);
            this.groupBox3.Controls.Add(this.textBoxMysqlUserid);
            this.groupBox3.Controls.Add(this.textBoxMysqlDatabase);
            this.groupBox3.Controls.Add(this.textBoxMysqlServer);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.numericUpDownMySQLPort);
            this.groupBox3.Location = new System.Drawing.Point(13, 187);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(463, 182);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "MySQL Settings";
            // 
            // textBoxMysqlPassword
            // 
            this.textBoxMysqlPassword.Location = new System.Drawing.Point(189, 144);
            this.textBoxMysqlPassword.Name = "textBoxMysqlPassword";
            this.textBoxMysqlPassword.PasswordChar = '*';
            this.textBoxMysqlPassword.Size = new System.Drawing.Size(100, 20);
            this.textBoxMysqlPassword.TabIndex = 5;
            this.textBoxMysqlPassword.TextChanged += new System.EventHandler(this.textBoxMysqlPassword_TextChanged);
            // 
            // textBoxMysqlUserid
            // 
            this.textBoxMysqlUserid.Location = new System.Drawing.Point(189, 119);
            this.textBoxMysqlUserid.Name = "textBoxMysqlUserid";
            this.textBoxMysqlUserid.Size = new System.Drawing.Size(100, 20);
            this.textBoxMysqlUserid.TabIndex = 4;
            this.textBoxMysqlUserid.TextChanged += new System.EventHandler(this.textBoxMysqlUserid_TextChanged);
            // 
            // textBoxMysqlDatabase
            // 
            this.textBoxMysqlDatabase.Location = new System.Drawing.Point(189, 69);
            this.textBoxMysqlDatabase.Name = "textBoxMysqlDatabase";
            this.textBoxMysqlDatabase.Size = new System.Drawing.Size(100, 20);
            this.textBoxMysqlDatabase.TabIndex = 2;
            this.textBoxMysqlDatabase.TextChanged += new System.EventHandler(this.textBoxMysqlDatabase_TextChanged);
            // 
            // textBoxMysqlServer
            // 
            this.textBoxMysqlServer.Location = new System.Drawing.Point(189, 44);
            this.textBoxMysqlServer.Name = "textBoxMysqlServer";
            this.textBoxMysqlServer.Size = new System.Drawing.Size(100, 20);
            this.textBoxMysqlServer.TabIndex = 1;
            this.textBoxMysqlServer.TextChanged += new System.EventHandler(this.textBoxMysqlServer_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 148);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(74, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "User Password";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(15, 123);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(58, 13);
            this.label8.TabIndex = 3;
            this.label8.Text = "User Name";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(31, 72);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(56, 13);
            this.label6.TabIndex = 3;
            this.label6.Text = "Database:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(38, 47);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(38, 13);
            this.label7.TabIndex = 3;
            this.label7.Text = "Server:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(52, 97);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(116, 13);
            this.label5.TabIndex = 3;
            this.label5.Text = "Server Port (default 3306)";
            // 
            // numericUpDownMySQLPort
            // 
            this.numericUpDownMySQLPort.Location = new System.Drawing.Point(189, 93);
            this.numericUpDownMySQLPort.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.numericUpDownMySQLPort.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDownMySQLPort.Name = "numericUpDownMySQLPort";
            this.numericUpDownMySQLPort.Size = new System.Drawing.Size(100, 20);
            this.numericUpDownMySQLPort.TabIndex = 3;
            this.numericUpDownMySQLPort.ThousandsSeparator = true;
            this.numericUpDownMySQLPort.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDownMySQLPort.ValueChanged += new System.EventHandler(this.numericUpDownMySQLPort_ValueChanged);
            // 
            // textBoxFeedURL
            // 
            this.textBoxFeedURL.Location = new System.Drawing.Point(189, 23);
            this.textBoxFeedURL.Name = "textBoxFeedURL";
            this.textBoxFeedURL.Size = new System.Drawing.Size(260, 20);
            this.textBoxFeedURL.TabIndex = 7;
            this.textBoxFeedURL.Text = "http://feed.broadcaster.example/Valg/Pollingstation/API";
            this.toolTip.SetToolTip(this.textBoxFeedURL, "For example: https://public.feed.example");
            this.textBoxFeedURL.TextChanged += new System.EventHandler(this.textBoxFeedURL_TextChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(52, 27);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(117, 13);
            this.label9.TabIndex = 6;
            this.label9.Text = "Election Data Feed URL";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(15, 74);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(154, 13);
            this.label10.TabIndex = 8;
            this.label10.Text = "Superticker -> Databases URL";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.groupBox4);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Location = new System.Drawing.Point(12, 15);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(464, 298);
            this.groupBox1.TabIndex = 22;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Election Settings";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.textBoxMuniKey);
            this.groupBox4.Controls.Add(this.label12);
            this.groupBox4.Controls.Add(this.dateTimePickerElectionDate);
            this.groupBox4.Controls.Add(this.label13);
            this.groupBox4.Controls.Add(this.textBoxRegionKey);
            this.groupBox4.Controls.Add(this.label11);
            this.groupBox4.Location = new System.Drawing.Point(13, 156);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(436, 130);
            this.groupBox4.TabIndex = 53;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Election Details";
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.checkBoxUpdateMuniEvent);
            this.groupBox7.Controls.Add(this.checkBoxUpdateRegionEvent);
            this.groupBox7.Controls.Add(this.textBoxMuniEvent);
            this.groupBox7.Controls.Add(this.textBoxRegionEvent);
            this.groupBox7.Location = new System.Drawing.Point(12, 325);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(464, 80);
            this.groupBox7.TabIndex = 23;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Events";
            // 
            // checkBoxUpdateMuniEvent
            // 
            this.checkBoxUpdateMuniEvent.AutoSize = true;
            this.checkBoxUpdateMuniEvent.Checked = true;
            this.checkBoxUpdateMuniEvent.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUpdateMuniEvent.Location = new System.Drawing.Point(10, 50);
            this.checkBoxUpdateMuniEvent.Name = "checkBoxUpdateMuniEvent";
            this.checkBoxUpdateMuniEvent.Size = new System.Drawing.Size(15, 14);
            this.checkBoxUpdateMuniEvent.TabIndex = 54;
            this.checkBoxUpdateMuniEvent.UseVisualStyleBackColor = true;
            this.checkBoxUpdateMuniEvent.CheckedChanged += new System.EventHandler(this.checkBoxUpdateMuniEvent_CheckedChanged);
            // 
            // checkBoxUpdateRegionEvent
            // 
            this.checkBoxUpdateRegionEvent.AutoSize = true;
            this.checkBoxUpdateRegionEvent.Checked = true;
            this.checkBoxUpdateRegionEvent.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUpdateRegionEvent.Location = new System.Drawing.Point(10, 26);
            this.checkBoxUpdateRegionEvent.Name = "checkBoxUpdateRegionEvent";
            this.checkBoxUpdateRegionEvent.Size = new System.Drawing.Size(15, 14);
            this.checkBoxUpdateRegionEvent.TabIndex = 53;
            this.checkBoxUpdateRegionEvent.UseVisualStyleBackColor = true;
            this.checkBoxUpdateRegionEvent.CheckedChanged += new System.EventHandler(this.checkBoxUpdateRegionEvent_CheckedChanged);
            // 
            // textBoxMuniEvent
            // 
            this.textBoxMuniEvent.Location = new System.Drawing.Point(189, 47);
            this.textBoxMuniEvent.Name = "textBoxMuniEvent";
            this.textBoxMuniEvent.Size = new System.Drawing.Size(188, 20);
            this.textBoxMuniEvent.TabIndex = 51;
            this.textBoxMuniEvent.TextChanged += new System.EventHandler(this.textBoxMuniEvent_TextChanged);
            // 
            // textBoxRegionEvent
            // 
            this.textBoxRegionEvent.Location = new System.Drawing.Point(189, 23);
            this.textBoxRegionEvent.Name = "textBoxRegionEvent";
            this.textBoxRegionEvent.Size = new System.Drawing.Size(188, 20);
            this.textBoxRegionEvent.TabIndex = 49;
            this.textBoxRegionEvent.TextChanged += new System.EventHandler(this.textBoxRegionEvent_TextChanged);
            // 
            // textBoxMuniKey
            // 
            this.textBoxMuniKey.Location = new System.Drawing.Point(189, 19);
            this.textBoxMuniKey.Name = "textBoxMuniKey";
            this.textBoxMuniKey.Size = new System.Drawing.Size(100, 20);
            this.textBoxMuniKey.TabIndex = 47;
            this.textBoxMuniKey.TextChanged += new System.EventHandler(this.textBoxMuniKey_TextChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(121, 23);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(49, 13);
            this.label12.TabIndex = 48;
            this.label12.Text = "Muni Key";
            // 
            // dateTimePickerElectionDate
            // 
            this.dateTimePickerElectionDate.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dateTimePickerElectionDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerElectionDate.Location = new System.Drawing.Point(189, 94);
            this.dateTimePickerElectionDate.Name = "dateTimePickerElectionDate";
            this.dateTimePickerElectionDate.Size = new System.Drawing.Size(100, 20);
            this.dateTimePickerElectionDate.TabIndex = 52;
            this.dateTimePickerElectionDate.Value = new System.DateTime(2017, 11, 7, 0, 0, 0, 0);
            this.dateTimePickerElectionDate.ValueChanged += new System.EventHandler(this.dateTimePickerElectionDate_ValueChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(99, 98);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(71, 13);
            this.label13.TabIndex = 50;
            this.label13.Text = "Election Date";
            // 
            // textBoxRegionKey
            // 
            this.textBoxRegionKey.Location = new System.Drawing.Point(189, 42);
            this.textBoxRegionKey.Name = "textBoxRegionKey";
            this.textBoxRegionKey.Size = new System.Drawing.Size(100, 20);
            this.textBoxRegionKey.TabIndex = 43;
            this.textBoxRegionKey.TextChanged += new System.EventHandler(this.textBoxRegionKey_TextChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(115, 46);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(55, 13);
            this.label11.TabIndex = 44;
            this.label11.Text = "Reg. Key";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.checkBoxHovedstaden);
            this.groupBox2.Controls.Add(this.checkBoxSjælland);
            this.groupBox2.Controls.Add(this.checkBoxSyddanmark);
            this.groupBox2.Controls.Add(this.checkBoxMidtjylland);
            this.groupBox2.Controls.Add(this.checkBoxNordjylland);
            this.groupBox2.Location = new System.Drawing.Point(13, 20);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(436, 123);
            this.groupBox2.TabIndex = 52;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Regions in Play";
            // 
            // checkBoxHovedstaden
            // 
            this.checkBoxHovedstaden.AutoSize = true;
            this.checkBoxHovedstaden.Location = new System.Drawing.Point(17, 19);
            this.checkBoxHovedstaden.Name = "checkBoxHovedstaden";
            this.checkBoxHovedstaden.Size = new System.Drawing.Size(97, 17);
            this.checkBoxHovedstaden.TabIndex = 14;
            this.checkBoxHovedstaden.Text = "Hovedstaden";
            this.checkBoxHovedstaden.UseVisualStyleBackColor = true;
            this.checkBoxHovedstaden.CheckedChanged += new System.EventHandler(this.checkBoxHovedstaden_CheckedChanged);
            // 
            // checkBoxSjælland
            // 
            this.checkBoxSjælland.AutoSize = true;
            this.checkBoxSjælland.Location = new System.Drawing.Point(181, 92);
            this.checkBoxSjælland.Name = "checkBoxSjælland";
            this.checkBoxSjælland.Size = new System.Drawing.Size(70, 17);
            this.checkBoxSjælland.TabIndex = 18;
            this.checkBoxSjælland.Text = "Sjælland";
            this.checkBoxSjælland.UseVisualStyleBackColor = true;
            this.checkBoxSjælland.CheckedChanged += new System.EventHandler(this.checkBoxSjælland_CheckedChanged);
            // 
            // checkBoxSyddanmark
            // 
            this.checkBoxSyddanmark.AutoSize = true;
            this.checkBoxSyddanmark.Location = new System.Drawing.Point(181, 69);
            this.checkBoxSyddanmark.Name = "checkBoxSyddanmark";
            this.checkBoxSyddanmark.Size = new System.Drawing.Size(88, 17);
            this.checkBoxSyddanmark.TabIndex = 17;
            this.checkBoxSyddanmark.Text = "Syddanmark";
            this.checkBoxSyddanmark.UseVisualStyleBackColor = true;
            this.checkBoxSyddanmark.CheckedChanged += new System.EventHandler(this.checkBoxSyddanmark_CheckedChanged);
            // 
            // checkBoxMidtjylland
            // 
            this.checkBoxMidtjylland.AutoSize = true;
            this.checkBoxMidtjylland.Location = new System.Drawing.Point(181, 46);
            this.checkBoxMidtjylland.Name = "checkBoxMidtjylland";
            this.checkBoxMidtjylland.Size = new System.Drawing.Size(83, 17);
            this.checkBoxMidtjylland.TabIndex = 16;
            this.checkBoxMidtjylland.Text = "Midtjylland";
            this.checkBoxMidtjylland.UseVisualStyleBackColor = true;
            this.checkBoxMidtjylland.CheckedChanged += new System.EventHandler(this.checkBoxMidtjylland_CheckedChanged);
            // 
            // checkBoxNordjylland
            // 
            this.checkBoxNordjylland.AutoSize = true;
            this.checkBoxNordjylland.Location = new System.Drawing.Point(181, 23);
            this.checkBoxNordjylland.Name = "checkBoxNordjylland";
            this.checkBoxNordjylland.Size = new System.Drawing.Size(86, 17);
            this.checkBoxNordjylland.TabIndex = 15;
            this.checkBoxNordjylland.Text = "Nordjylland";
            this.checkBoxNordjylland.UseVisualStyleBackColor = true;
            this.checkBoxNordjylland.CheckedChanged += new System.EventHandler(this.checkBoxNordjylland_CheckedChanged);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.textBoxFlowURL);
            this.groupBox5.Controls.Add(this.label2);
            this.groupBox5.Controls.Add(this.comboBoxContentGroup);
            this.groupBox5.Controls.Add(this.label3);
            this.groupBox5.Controls.Add(this.label10);
            this.groupBox5.Controls.Add(this.label9);
            this.groupBox5.Controls.Add(this.textBoxFeedURL);
            this.groupBox5.Location = new System.Drawing.Point(13, 19);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(464, 125);
            this.groupBox5.TabIndex = 23;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Superticker Information";
            // 
            // textBoxFlowURL
            // 
            this.textBoxFlowURL.Location = new System.Drawing.Point(189, 71);
            this.textBoxFlowURL.Name = "textBoxFlowURL";
            this.textBoxFlowURL.Size = new System.Drawing.Size(260, 20);
            this.textBoxFlowURL.TabIndex = 34;
            this.toolTip.SetToolTip(this.textBoxFlowURL, "For example: localhost/sourcecontrol/chameleon");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(73, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 13);
            this.label2.TabIndex = 31;
            this.label2.Text = "Content Group ID ";
            // 
            // comboBoxContentGroup
            // 
            this.comboBoxContentGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxContentGroup.Enabled = false;
            this.comboBoxContentGroup.FormattingEnabled = true;
            this.comboBoxContentGroup.Items.AddRange(new object[] {
            "Global"});
            this.comboBoxContentGroup.Location = new System.Drawing.Point(189, 48);
            this.comboBoxContentGroup.Name = "comboBoxContentGroup";
            this.comboBoxContentGroup.Size = new System.Drawing.Size(260, 21);
            this.comboBoxContentGroup.TabIndex = 32;
            this.comboBoxContentGroup.SelectedIndexChanged += new System.EventHandler(this.comboBoxContentGroup_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(189, 100);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(140, 13);
            this.label3.TabIndex = 51;
            this.label3.Text = "Once all this is correct, hit:";
            // 
            // pictureBoxDBStatus
            // 
            this.pictureBoxDBStatus.Location = new System.Drawing.Point(189, 154);
            this.pictureBoxDBStatus.Name = "pictureBoxDBStatus";
            this.pictureBoxDBStatus.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxDBStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxDBStatus.TabIndex = 49;
            this.pictureBoxDBStatus.TabStop = false;
            // 
            // radButtonGetDBInfo
            // 
            this.radButtonGetDBInfo.Location = new System.Drawing.Point(222, 150);
            this.radButtonGetDBInfo.Name = "radButtonGetDBInfo";
            this.radButtonGetDBInfo.Size = new System.Drawing.Size(115, 24);
            this.radButtonGetDBInfo.TabIndex = 50;
            this.radButtonGetDBInfo.Text = "Get Databases Info";
            this.radButtonGetDBInfo.Click += new System.EventHandler(this.radButtonGetDBInfo_Click);
            ((Telerik.WinControls.Primitives.FillPrimitive)(this.radButtonGetDBInfo.GetChildAt(0).GetChildAt(0))).BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(230)))), ((int)(((byte)(253)))));
            // 
            // radButtonTestDBConnect
            // 
            this.radButtonTestDBConnect.Location = new System.Drawing.Point(343, 150);
            this.radButtonTestDBConnect.Name = "radButtonTestDBConnect";
            this.radButtonTestDBConnect.Size = new System.Drawing.Size(115, 24);
            this.radButtonTestDBConnect.TabIndex = 5;
            this.radButtonTestDBConnect.Text = "Test Connection";
            this.radButtonTestDBConnect.Click += new System.EventHandler(this.buttonTestDBConnect_Click);
            ((Telerik.WinControls.Primitives.FillPrimitive)(this.radButtonTestDBConnect.GetChildAt(0).GetChildAt(0))).BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(233)))), ((int)(((byte)(253)))));
            // 
            // radPageViewMain
            // 
            this.radPageViewMain.Controls.Add(this.radPageDatafeed);
            this.radPageViewMain.Controls.Add(this.radPageSetup);
            this.radPageViewMain.Controls.Add(this.radPageElection);
            this.radPageViewMain.Controls.Add(this.radPageRun);
            this.radPageViewMain.Controls.Add(this.radPageFilters);
            this.radPageViewMain.Controls.Add(this.radPageParti);
            this.radPageViewMain.Controls.Add(this.radPageKommuner);
            this.radPageViewMain.Location = new System.Drawing.Point(10, 12);
            this.radPageViewMain.Name = "radPageViewMain";
            this.radPageViewMain.SelectedPage = this.radPageDatafeed;
            this.radPageViewMain.Size = new System.Drawing.Size(499, 576);
            this.radPageViewMain.TabIndex = 51;
            this.radPageViewMain.Text = "radPageView1";
            this.radPageViewMain.ItemSelected += new System.EventHandler(this.pageViewMain_ItemSelected);
            // 
            // radPageSetup
            // 
            this.radPageSetup.Controls.Add(this.groupBox5);
            this.radPageSetup.Controls.Add(this.groupBox3);
            this.radPageSetup.Controls.Add(this.pictureBoxDBStatus);
            this.radPageSetup.Controls.Add(this.radButtonGetDBInfo);
            this.radPageSetup.Controls.Add(this.radButtonTestDBConnect);
            this.radPageSetup.ItemSize = new System.Drawing.SizeF(87F, 28F);
            this.radPageSetup.Location = new System.Drawing.Point(10, 37);
            this.radPageSetup.Name = "radPageSetup";
            this.radPageSetup.Size = new System.Drawing.Size(478, 529);
            this.radPageSetup.Text = "Setup";
            // 
            // radPageDatafeed
            // 
            this.radPageDatafeed.Controls.Add(this.groupBox1);
            this.radPageDatafeed.Controls.Add(this.groupBox7);
            this.radPageDatafeed.Location = new System.Drawing.Point(10, 37);
            this.radPageDatafeed.Name = "radPageDatafeed";
            this.radPageDatafeed.Size = new System.Drawing.Size(478, 529);
            this.radPageDatafeed.Text = "Basic Setup";
            // 
            // radPageElection
            // 
            this.radPageElection.Controls.Add(this.groupBox6);
            this.radPageElection.Location = new System.Drawing.Point(10, 37);
            this.radPageElection.Name = "radPageElection";
            this.radPageElection.Size = new System.Drawing.Size(478, 529);
            this.radPageElection.Text = "Valgsteder";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.textBoxMuniValgstederEvent);
            this.groupBox6.Controls.Add(this.textBoxRegionValgstederEvent);
            this.groupBox6.Controls.Add(this.label14);
            this.groupBox6.Controls.Add(this.checkBoxUpdateMuniValgstederEvent);
            this.groupBox6.Controls.Add(this.checkBoxUpdateRegionValgstederEvent);
            this.groupBox6.Location = new System.Drawing.Point(13, 15);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(436, 122);
            this.groupBox6.TabIndex = 54;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Valgsteder";
            // 
            // textBoxMuniValgstederEvent
            // 
            this.textBoxMuniValgstederEvent.Location = new System.Drawing.Point(202, 36);
            this.textBoxMuniValgstederEvent.Name = "textBoxMuniValgstederEvent";
            this.textBoxMuniValgstederEvent.Size = new System.Drawing.Size(222, 20);
            this.textBoxMuniValgstederEvent.TabIndex = 52;
            this.textBoxMuniValgstederEvent.TextChanged += new System.EventHandler(this.textBoxMuniValgstederEvent_TextChanged);
            // 
            // textBoxRegionValgstederEvent
            // 
            this.textBoxRegionValgstederEvent.Location = new System.Drawing.Point(202, 12);
            this.textBoxRegionValgstederEvent.Name = "textBoxRegionValgstederEvent";
            this.textBoxRegionValgstederEvent.Size = new System.Drawing.Size(222, 20);
            this.textBoxRegionValgstederEvent.TabIndex = 54;
            this.textBoxRegionValgstederEvent.TextChanged += new System.EventHandler(this.textBoxRegionValgstederEvent_TextChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(10, 100);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(240, 13);
            this.label14.TabIndex = 56;
            this.label14.Text = "Results will automatically be updated around 21:00";
            // 
            // checkBoxUpdateMuniValgstederEvent
            // 
            this.checkBoxUpdateMuniValgstederEvent.AutoSize = true;
            this.checkBoxUpdateMuniValgstederEvent.Checked = true;
            this.checkBoxUpdateMuniValgstederEvent.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUpdateMuniValgstederEvent.Location = new System.Drawing.Point(10, 36);
            this.checkBoxUpdateMuniValgstederEvent.Name = "checkBoxUpdateMuniValgstederEvent";
            this.checkBoxUpdateMuniValgstederEvent.Size = new System.Drawing.Size(15, 14);
            this.checkBoxUpdateMuniValgstederEvent.TabIndex = 0;
            this.checkBoxUpdateMuniValgstederEvent.UseVisualStyleBackColor = true;
            this.checkBoxUpdateMuniValgstederEvent.CheckedChanged += new System.EventHandler(this.checkBoxUpdateMuniValgstederEvent_CheckedChanged);
            // 
            // checkBoxUpdateRegionValgstederEvent
            // 
            this.checkBoxUpdateRegionValgstederEvent.AutoSize = true;
            this.checkBoxUpdateRegionValgstederEvent.Checked = true;
            this.checkBoxUpdateRegionValgstederEvent.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUpdateRegionValgstederEvent.Location = new System.Drawing.Point(10, 12);
            this.checkBoxUpdateRegionValgstederEvent.Name = "checkBoxUpdateRegionValgstederEvent";
            this.checkBoxUpdateRegionValgstederEvent.Size = new System.Drawing.Size(15, 14);
            this.checkBoxUpdateRegionValgstederEvent.TabIndex = 0;
            this.checkBoxUpdateRegionValgstederEvent.UseVisualStyleBackColor = true;
            this.checkBoxUpdateRegionValgstederEvent.CheckedChanged += new System.EventHandler(this.checkBoxUpdateRegionValgstederEvent_CheckedChanged);
            // 
            // radPageRun
            // 
            this.radPageRun.Controls.Add(this.radButtonReadNow);
            this.radPageRun.Location = new System.Drawing.Point(10, 37);
            this.radPageRun.Name = "radPageRun";
            this.radPageRun.Size = new System.Drawing.Size(478, 529);
            this.radPageRun.Text = "Run";
            // 
            // radPageFilters
            // 
            this.radPageFilters.Controls.Add(this.radGridSyddanmark);
            this.radPageFilters.Controls.Add(this.radGridSjælland);
            this.radPageFilters.Controls.Add(this.radGridNordjylland);
            this.radPageFilters.Controls.Add(this.radGridMidtjylland);
            this.radPageFilters.Controls.Add(this.radGridHovedstaden);
            this.radPageFilters.Location = new System.Drawing.Point(10, 37);
            this.radPageFilters.Name = "radPageFilters";
            this.radPageFilters.Size = new System.Drawing.Size(478, 529);
            this.radPageFilters.Text = "Filters";
            // 
            // radGridSyddanmark
            // 
            columnSyddanmark.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            columnSyddanmark.HeaderText = "Syddanmark";
            columnSyddanmark.Name = "columnSyddanmark";
            this.radGridSyddanmark.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            columnSyddanmark});
            this.radGridSyddanmark.Location = new System.Drawing.Point(265, 182);
            this.radGridSyddanmark.Name = "radGridSyddanmark";
            this.radGridSyddanmark.Size = new System.Drawing.Size(200, 165);
            this.radGridSyddanmark.TabIndex = 0;
            this.radGridSyddanmark.Text = "radGridSyddanmark";
            // 
            // radGridSjælland
            // 
            columnSjælland.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            columnSjælland.HeaderText = "Sjælland";
            columnSjælland.Name = "columnSjælland";
            this.radGridSjælland.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            columnSjælland});
            this.radGridSjælland.Location = new System.Drawing.Point(13, 354);
            this.radGridSjælland.Name = "radGridSjælland";
            this.radGridSjælland.Size = new System.Drawing.Size(200, 165);
            this.radGridSjælland.TabIndex = 0;
            this.radGridSjælland.Text = "radGridSjælland";
            // 
            // radGridNordjylland
            // 
            columnNordjylland.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            columnNordjylland.HeaderText = "Nordjylland";
            columnNordjylland.Name = "columnNordjylland";
            this.radGridNordjylland.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            columnNordjylland});
            this.radGridNordjylland.Location = new System.Drawing.Point(13, 10);
            this.radGridNordjylland.Name = "radGridNordjylland";
            this.radGridNordjylland.Size = new System.Drawing.Size(200, 165);
            this.radGridNordjylland.TabIndex = 0;
            this.radGridNordjylland.Text = "radGridNordjylland";
            // 
            // radGridMidtjylland
            // 
            columnMidtjylland.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            columnMidtjylland.HeaderText = "Midtjylland";
            columnMidtjylland.Name = "columnMidtjylland";
            this.radGridMidtjylland.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            columnMidtjylland});
            this.radGridMidtjylland.Location = new System.Drawing.Point(265, 10);
            this.radGridMidtjylland.Name = "radGridMidtjylland";
            this.radGridMidtjylland.Size = new System.Drawing.Size(200, 165);
            this.radGridMidtjylland.TabIndex = 0;
            this.radGridMidtjylland.Text = "radGridMidtjylland";
            // 
            // radGridHovedstaden
            // 
            columnHovedstaden.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            columnHovedstaden.HeaderText = "Hovedstaden";
            columnHovedstaden.Name = "columnHovedstaden";
            this.radGridHovedstaden.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            columnHovedstaden});
            this.radGridHovedstaden.Location = new System.Drawing.Point(13, 182);
            this.radGridHovedstaden.Name = "radGridHovedstaden";
            this.radGridHovedstaden.Size = new System.Drawing.Size(200, 165);
            this.radGridHovedstaden.TabIndex = 0;
            this.radGridHovedstaden.Text = "radGridHovedstaden";
            // 
            // radPageParti
            // 
            this.radPageParti.Controls.Add(this.radGridParti);
            this.radPageParti.Controls.Add(this.textBoxNewPartiName);
            this.radPageParti.Controls.Add(this.textBoxCurrentPartiName);
            this.radPageParti.Controls.Add(this.label16);
            this.radPageParti.Controls.Add(this.label17);
            this.radPageParti.Controls.Add(this.radButtonUpdatePartiName);
            this.radPageParti.Controls.Add(this.radButtonUpdatePartiColours);
            this.radPageParti.Controls.Add(this.label15);
            this.radPageParti.Location = new System.Drawing.Point(10, 37);
            this.radPageParti.Name = "radPageParti";
            this.radPageParti.Size = new System.Drawing.Size(478, 529);
            this.radPageParti.Text = "Party ";
            // 
            // radGridParti
            // 
            columnPartiName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            columnPartiName.HeaderText = "Party";
            columnPartiName.Name = "columnPartiName";
            columnPartiColour.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            columnPartiColour.HeaderText = "Colour";
            columnPartiColour.Name = "columnPartiColour";
            this.radGridParti.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            columnPartiName,
            columnPartiColour});
            this.radGridParti.Location = new System.Drawing.Point(103, 151);
            this.radGridParti.Name = "radGridParti";
            this.radGridParti.Size = new System.Drawing.Size(270, 340);
            this.radGridParti.TabIndex = 0;
            this.radGridParti.Text = "radGridParti";
            this.radGridParti.SelectionChanged += new System.EventHandler(this.radGridParti_SelectionChanged);
            // 
            // radButtonUpdatePartiName
            // 
            this.radButtonUpdatePartiName.Location = new System.Drawing.Point(103, 87);
            this.radButtonUpdatePartiName.Name = "radButtonUpdatePartiName";
            this.radButtonUpdatePartiName.Size = new System.Drawing.Size(125, 24);
            this.radButtonUpdatePartiName.TabIndex = 51;
            this.radButtonUpdatePartiName.Text = "Update Party Name";
            this.radButtonUpdatePartiName.Click += new System.EventHandler(this.radButtonUpdatePartiName_Click);
            ((Telerik.WinControls.Primitives.FillPrimitive)(this.radButtonUpdatePartiName.GetChildAt(0).GetChildAt(0))).BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(233)))), ((int)(((byte)(253)))));
            // 
            // radButtonUpdatePartiColours
            // 
            this.radButtonUpdatePartiColours.Location = new System.Drawing.Point(103, 499);
            this.radButtonUpdatePartiColours.Name = "radButtonUpdatePartiColours";
            this.radButtonUpdatePartiColours.Size = new System.Drawing.Size(125, 24);
            this.radButtonUpdatePartiColours.TabIndex = 52;
            this.radButtonUpdatePartiColours.Text = "Update Party Colours";
            this.radButtonUpdatePartiColours.Click += new System.EventHandler(this.radButtonUpdatePartiColours_Click);
            ((Telerik.WinControls.Primitives.FillPrimitive)(this.radButtonUpdatePartiColours.GetChildAt(0).GetChildAt(0))).BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(233)))), ((int)(((byte)(253)))));
            // 
            // radPageKommuner
            // 
            this.radPageKommuner.Controls.Add(this.radGridMunis);
            this.radPageKommuner.Location = new System.Drawing.Point(10, 37);
            this.radPageKommuner.Name = "radPageKommuner";
            this.radPageKommuner.Size = new System.Drawing.Size(478, 529);
            this.radPageKommuner.Text = "Kommuner";
            // 
            // radGridMunis
            // 
            columnMuniName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            columnMuniName.HeaderText = "Kommune";
            columnMuniName.Name = "columnMuniName";
            columnMuniRegion.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            columnMuniRegion.HeaderText = "Region";
            columnMuniRegion.Name = "columnMuniRegion";
            this.radGridMunis.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            columnMuniName,
            columnMuniRegion});
            this.radGridMunis.Location = new System.Drawing.Point(88, 128);
            this.radGridMunis.Name = "radGridMunis";
            this.radGridMunis.Size = new System.Drawing.Size(300, 350);
            this.radGridMunis.TabIndex = 0;
            this.radGridMunis.Text = "radGridMunis";
            // 
            // radButtonReadNow
            // 
            this.radButtonReadNow.Enabled = false;
            this.radButtonReadNow.Location = new System.Drawing.Point(181, 15);
            this.radButtonReadNow.Name = "radButtonReadNow";
            this.radButtonReadNow.Size = new System.Drawing.Size(115, 24);
            this.radButtonReadNow.TabIndex = 51;
            this.radButtonReadNow.Text = "Start Reading Feed";
            this.radButtonReadNow.Click += new System.EventHandler(this.buttonReadNow_Click);
            ((Telerik.WinControls.Primitives.FillPrimitive)(this.radButtonReadNow.GetChildAt(0).GetChildAt(0))).BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(233)))), ((int)(((byte)(253)))));
            // 
            // bgWorkerDatafeed
            // 
            this.bgWorkerDatafeed.WorkerReportsProgress = true;
            this.bgWorkerDatafeed.WorkerSupportsCancellation = true;
            this.bgWorkerDatafeed.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerDatafeed_DoWork);
            this.bgWorkerDatafeed.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerDatafeed_RunWorkerCompleted);
            // 
            // bgWorkerLoading
            // 
            this.bgWorkerLoading.WorkerReportsProgress = true;
            this.bgWorkerLoading.WorkerSupportsCancellation = true;
            this.bgWorkerLoading.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerLoading_DoWork);
            this.bgWorkerLoading.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerLoading_RunWorkerCompleted);
            // 
            // imageListStatus
            // 
            this.imageListStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListStatus.ImageStream")));
            this.imageListStatus.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListStatus.Images.SetKeyName(0, "tick.png");
            this.imageListStatus.Images.SetKeyName(1, "wrong.png");
            // 
            // bgWorkerRegionEvent
            // 
            this.bgWorkerRegionEvent.WorkerReportsProgress = true;
            this.bgWorkerRegionEvent.WorkerSupportsCancellation = true;
            this.bgWorkerRegionEvent.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerRegionEvent_DoWork);
            // 
            // bgWorkerMuniEvent
            // 
            this.bgWorkerMuniEvent.WorkerReportsProgress = true;
            this.bgWorkerMuniEvent.WorkerSupportsCancellation = true;
            this.bgWorkerMuniEvent.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerMuniEvent_DoWork);
            // 
            // bgWorkerValgstederRegionEvent
            // 
            this.bgWorkerValgstederRegionEvent.WorkerReportsProgress = true;
            this.bgWorkerValgstederRegionEvent.WorkerSupportsCancellation = true;
            this.bgWorkerValgstederRegionEvent.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerValgstederRegionEvent_DoWork);
            // 
            // bgWorkerValgstederMuniEvent
            // 
            this.bgWorkerValgstederMuniEvent.WorkerReportsProgress = true;
            this.bgWorkerValgstederMuniEvent.WorkerSupportsCancellation = true;
            this.bgWorkerValgstederMuniEvent.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerValgstederMuniEvent_DoWork);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 591);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 13);
            this.label1.TabIndex = 52;
            this.label1.Text = "Instance Name";
            // 
            // textBoxInstance
            // 
            this.textBoxInstance.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxInstance.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxInstance.Location = new System.Drawing.Point(114, 591);
            this.textBoxInstance.Name = "textBoxInstance";
            this.textBoxInstance.ReadOnly = true;
            this.textBoxInstance.Size = new System.Drawing.Size(370, 13);
            this.textBoxInstance.TabIndex = 53;
            this.textBoxInstance.Text = "Default";
            this.textBoxInstance.TextChanged += new System.EventHandler(this.textBoxInstance_TextChanged);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(100, 118);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(217, 13);
            this.label15.TabIndex = 53;
            this.label15.Text = "Hvis du ser rød på prikken lyser den for nyt parti";
            // 
            // timerUpdateAgentStatus
            // 
            this.timerUpdateAgentStatus.Interval = 1000;
            this.timerUpdateAgentStatus.Tick += new System.EventHandler(this.timerUpdateAgentStatus_Tick);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(27, 20);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(70, 13);
            this.label17.TabIndex = 54;
            this.label17.Text = "Former Name";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(37, 44);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(60, 13);
            this.label16.TabIndex = 55;
            this.label16.Text = "New Name";
            // 
            // textBoxNewPartiName
            // 
            this.textBoxNewPartiName.Location = new System.Drawing.Point(103, 40);
            this.textBoxNewPartiName.Name = "textBoxNewPartiName";
            this.textBoxNewPartiName.Size = new System.Drawing.Size(270, 20);
            this.textBoxNewPartiName.TabIndex = 56;
            // 
            // textBoxCurrentPartiName
            // 
            this.textBoxCurrentPartiName.Location = new System.Drawing.Point(103, 16);
            this.textBoxCurrentPartiName.Name = "textBoxCurrentPartiName";
            this.textBoxCurrentPartiName.ReadOnly = true;
            this.textBoxCurrentPartiName.Size = new System.Drawing.Size(270, 20);
            this.textBoxCurrentPartiName.TabIndex = 57;
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(523, 613);
            this.Controls.Add(this.textBoxInstance);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.radPageViewMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.Text = "Default";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMain_FormClosed);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMySQLPort)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDBStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonGetDBInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonTestDBConnect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radPageViewMain)).EndInit();
            this.radPageViewMain.ResumeLayout(false);
            this.radPageSetup.ResumeLayout(false);
            this.radPageDatafeed.ResumeLayout(false);
            this.radPageElection.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.radPageRun.ResumeLayout(false);
            this.radPageFilters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radGridSyddanmark.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridSyddanmark)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridSjælland.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridSjælland)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridNordjylland.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridNordjylland)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridMidtjylland.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridMidtjylland)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridHovedstaden.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridHovedstaden)).EndInit();
            this.radPageParti.ResumeLayout(false);
            this.radPageParti.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radGridParti.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridParti)).EndInit();
            this.radPageKommuner.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radGridMunis.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridMunis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonReadNow)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox textBoxMysqlDatabase;
        private System.Windows.Forms.Label label8;
        public System.Windows.Forms.TextBox textBoxMysqlPassword;
        public System.Windows.Forms.TextBox textBoxMysqlUserid;
        private System.Windows.Forms.TextBox textBoxMysqlServer;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.PictureBox pictureBoxDBStatus;
        private System.ComponentModel.BackgroundWorker bgWorkerDatafeed;
        private System.ComponentModel.BackgroundWorker bgWorkerLoading;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.TextBox textBoxInstance;
        private System.Windows.Forms.Label label1;
        private Telerik.WinControls.UI.RadPageView radPageViewMain;
        private Telerik.WinControls.UI.RadPageViewPage radPageRun;
        private Telerik.WinControls.UI.RadPageViewPage radPageSetup;
        private Telerik.WinControls.UI.RadButton radButtonTestDBConnect;
        private Telerik.WinControls.UI.RadButton radButtonReadNow;
        private System.Windows.Forms.ImageList imageListStatus;
        private Telerik.WinControls.UI.RadButton radButtonGetDBInfo;
        private System.Windows.Forms.TextBox textBoxFlowURL;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxContentGroup;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numericUpDownMySQLPort;
        private System.Windows.Forms.Label label5;
        private Telerik.WinControls.UI.RadPageViewPage radPageDatafeed;
        private System.Windows.Forms.TextBox textBoxFeedURL;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox textBoxRegionKey;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox checkBoxHovedstaden;
        private System.Windows.Forms.CheckBox checkBoxSjælland;
        private System.Windows.Forms.CheckBox checkBoxSyddanmark;
        private System.Windows.Forms.CheckBox checkBoxMidtjylland;
        private System.Windows.Forms.CheckBox checkBoxNordjylland;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox textBoxMuniKey;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.DateTimePicker dateTimePickerElectionDate;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.TextBox textBoxMuniEvent;
        private System.Windows.Forms.TextBox textBoxRegionEvent;
        private Telerik.WinControls.UI.RadPageViewPage radPageElection;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.TextBox textBoxMuniValgstederEvent;
        private System.Windows.Forms.TextBox textBoxRegionValgstederEvent;
        private System.Windows.Forms.CheckBox checkBoxUpdateMuniValgstederEvent;
        private System.Windows.Forms.CheckBox checkBoxUpdateRegionValgstederEvent;
        private System.Windows.Forms.CheckBox checkBoxUpdateMuniEvent;
        private System.Windows.Forms.CheckBox checkBoxUpdateRegionEvent;
        private System.ComponentModel.BackgroundWorker bgWorkerRegionEvent;
        private System.Windows.Forms.Label label14;
        private System.ComponentModel.BackgroundWorker bgWorkerMuniEvent;
        private System.ComponentModel.BackgroundWorker bgWorkerValgstederRegionEvent;
        private System.ComponentModel.BackgroundWorker bgWorkerValgstederMuniEvent;
        private Telerik.WinControls.UI.RadPageViewPage radPageFilters;
        private Telerik.WinControls.UI.RadGridView radGridSyddanmark;
        private Telerik.WinControls.UI.RadGridView radGridSjælland;
        private Telerik.WinControls.UI.RadGridView radGridNordjylland;
        private Telerik.WinControls.UI.RadGridView radGridMidtjylland;
        private Telerik.WinControls.UI.RadGridView radGridHovedstaden;
        private Telerik.WinControls.UI.RadPageViewPage radPageParti;
        private Telerik.WinControls.UI.RadGridView radGridParti;
        private Telerik.WinControls.UI.RadButton radButtonUpdatePartiColours;
        private System.Windows.Forms.Label label15;
        private Telerik.WinControls.UI.RadPageViewPage radPageKommuner;
        private Telerik.WinControls.UI.RadGridView radGridMunis;
        private System.Windows.Forms.Timer timerUpdateAgentStatus;
        private System.Windows.Forms.TextBox textBoxNewPartiName;
        private System.Windows.Forms.TextBox textBoxCurrentPartiName;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private Telerik.WinControls.UI.RadButton radButtonUpdatePartiName;
    }
}
