namespace FirmwareUpdate
{
    using Telerik.WinControls;
    using Telerik.WinControls.UI;

    public partial class firmwareUpdate : Telerik.WinControls.UI.RadForm
    {

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(firmwareUpdate));
            this.windows8Theme1 = new Telerik.WinControls.Themes.Windows8Theme();
            this.telerikMetroBlueTheme1 = new Telerik.WinControls.Themes.TelerikMetroBlueTheme();
            this.radGroupBox1 = new Telerik.WinControls.UI.RadGroupBox();
            this.debugbox = new Telerik.WinControls.UI.RadGroupBox();
            this.radButton3 = new Telerik.WinControls.UI.RadButton();
            this.debugtext = new Telerik.WinControls.UI.RadTextBoxControl();
            this.radLabel10 = new Telerik.WinControls.UI.RadLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.radLabel7 = new Telerik.WinControls.UI.RadLabel();
            this.languageid = new Telerik.WinControls.UI.RadDropDownList();
            this.radButton2 = new Telerik.WinControls.UI.RadButton();
            this.radGroupBox4 = new Telerik.WinControls.UI.RadGroupBox();
            this.noBreathPanel = new System.Windows.Forms.Panel();
            this.step5Check = new Telerik.WinControls.UI.RadCheckBox();
            this.step4Check = new Telerik.WinControls.UI.RadCheckBox();
            this.step3Check = new Telerik.WinControls.UI.RadCheckBox();
            this.step2Check = new Telerik.WinControls.UI.RadCheckBox();
            this.step1Check = new Telerik.WinControls.UI.RadCheckBox();
            this.step5Label = new Telerik.WinControls.UI.RadLabel();
            this.step4Label = new Telerik.WinControls.UI.RadLabel();
            this.step3Label = new Telerik.WinControls.UI.RadLabel();
            this.step2Label = new Telerik.WinControls.UI.RadLabel();
            this.step1Label = new Telerik.WinControls.UI.RadLabel();
            this.restartbutton = new Telerik.WinControls.UI.RadButton();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.steppicture = new System.Windows.Forms.PictureBox();
            this.detailstatus = new Telerik.WinControls.UI.RadLabel();
            this.busyicon = new System.Windows.Forms.PictureBox();
            this.statuslab = new Telerik.WinControls.UI.RadLabel();
            this.nextbut = new Telerik.WinControls.UI.RadButton();
            this.finishedLabel = new Telerik.WinControls.UI.RadLabel();
            this.binprepstatus = new Telerik.WinControls.UI.RadLabel();
            this.nobreathprep = new Telerik.WinControls.UI.RadLabel();
            this.dfuprepstatus = new Telerik.WinControls.UI.RadLabel();
            this.radButton1 = new Telerik.WinControls.UI.RadButton();
            this.radGroupBox3 = new Telerik.WinControls.UI.RadGroupBox();
            this.overrideResource = new Telerik.WinControls.UI.RadCheckBox();
            this.filebin = new Telerik.WinControls.UI.RadLabel();
            this.filefw = new Telerik.WinControls.UI.RadLabel();
            this.radLabel6 = new Telerik.WinControls.UI.RadLabel();
            this.browsebut = new Telerik.WinControls.UI.RadButton();
            this.radLabel4 = new Telerik.WinControls.UI.RadLabel();
            this.fwfile = new Telerik.WinControls.UI.RadTextBoxControl();
            this.radGroupBox2 = new Telerik.WinControls.UI.RadGroupBox();
            this.devicebin = new Telerik.WinControls.UI.RadLabel();
            this.radLabel5 = new Telerik.WinControls.UI.RadLabel();
            this.devicetype = new Telerik.WinControls.UI.RadLabel();
            this.devicestatus = new Telerik.WinControls.UI.RadLabel();
            this.devicefw = new Telerik.WinControls.UI.RadLabel();
            this.radLabel3 = new Telerik.WinControls.UI.RadLabel();
            this.radLabel2 = new Telerik.WinControls.UI.RadLabel();
            this.radLabel1 = new Telerik.WinControls.UI.RadLabel();
            this.conTimer = new System.Windows.Forms.Timer(this.components);
            this.closeTimer = new System.Windows.Forms.Timer(this.components);
            this.dfuTimer = new System.Windows.Forms.Timer(this.components);
            this.conTimer2 = new System.Windows.Forms.Timer(this.components);
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            this.updateTimer2 = new System.Windows.Forms.Timer(this.components);
            this.updateDebugTimer = new System.Windows.Forms.Timer(this.components);
            this.snPanel = new Telerik.WinControls.UI.RadGroupBox();
            this.radButton4 = new Telerik.WinControls.UI.RadButton();
            this.deviceSN = new Telerik.WinControls.UI.RadTextBoxControl();
            this.radLabel16 = new Telerik.WinControls.UI.RadLabel();
            this.dateLabel = new Telerik.WinControls.UI.RadLabel();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).BeginInit();
            this.radGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.debugbox)).BeginInit();
            this.debugbox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radButton3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.debugtext)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.languageid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButton2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox4)).BeginInit();
            this.radGroupBox4.SuspendLayout();
            this.noBreathPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.step5Check)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.step4Check)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.step3Check)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.step2Check)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.step1Check)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.step5Label)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.step4Label)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.step3Label)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.step2Label)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.step1Label)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.restartbutton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.steppicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.detailstatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.busyicon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statuslab)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nextbut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.finishedLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.binprepstatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nobreathprep)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dfuprepstatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButton1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox3)).BeginInit();
            this.radGroupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.overrideResource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.filebin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.filefw)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.browsebut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fwfile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox2)).BeginInit();
            this.radGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.devicebin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.devicetype)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.devicestatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.devicefw)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.snPanel)).BeginInit();
            this.snPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radButton4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deviceSN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // radGroupBox1
            // 
            this.radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox1.Controls.Add(this.debugbox);
            this.radGroupBox1.Controls.Add(this.pictureBox1);
            this.radGroupBox1.Controls.Add(this.pictureBox2);
            this.radGroupBox1.Controls.Add(this.radLabel7);
            this.radGroupBox1.Controls.Add(this.languageid);
            this.radGroupBox1.Controls.Add(this.radButton2);
            this.radGroupBox1.Controls.Add(this.radGroupBox4);
            this.radGroupBox1.Controls.Add(this.radButton1);
            this.radGroupBox1.Controls.Add(this.radGroupBox3);
            this.radGroupBox1.Controls.Add(this.radGroupBox2);
            this.radGroupBox1.HeaderText = "Elvavik Firmware Update Tool";
            this.radGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.radGroupBox1.Name = "radGroupBox1";
            this.radGroupBox1.Size = new System.Drawing.Size(685, 320);
            this.radGroupBox1.TabIndex = 0;
            this.radGroupBox1.Text = "Elvavik Firmware Update Tool";
            this.radGroupBox1.ThemeName = "TelerikMetroBlue";
            // 
            // debugbox
            // 
            this.debugbox.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.debugbox.Controls.Add(this.radButton3);
            this.debugbox.Controls.Add(this.debugtext);
            this.debugbox.Controls.Add(this.radLabel10);
            this.debugbox.HeaderText = "Debug";
            this.debugbox.Location = new System.Drawing.Point(267, 53);
            this.debugbox.Name = "debugbox";
            this.debugbox.Size = new System.Drawing.Size(1, 1);
            this.debugbox.TabIndex = 10;
            this.debugbox.Text = "Debug";
            this.debugbox.ThemeName = "TelerikMetroBlue";
            this.debugbox.Visible = false;
            // 
            // radButton3
            // 
            this.radButton3.Location = new System.Drawing.Point(352, 191);
            this.radButton3.Name = "radButton3";
            this.radButton3.Size = new System.Drawing.Size(49, 20);
            this.radButton3.TabIndex = 8;
            this.radButton3.Text = "Copy";
            this.radButton3.ThemeName = "Windows8";
            this.radButton3.Click += new System.EventHandler(this.radButton3_Click);
            // 
            // debugtext
            // 
            this.debugtext.IsReadOnly = true;
            this.debugtext.Location = new System.Drawing.Point(9, 26);
            this.debugtext.Multiline = true;
            this.debugtext.Name = "debugtext";
            this.debugtext.Size = new System.Drawing.Size(393, 157);
            this.debugtext.TabIndex = 7;
            this.debugtext.ThemeName = "Windows8";
            // 
            // radLabel10
            // 
            this.radLabel10.Location = new System.Drawing.Point(134, 26);
            this.radLabel10.Name = "radLabel10";
            this.radLabel10.Size = new System.Drawing.Size(2, 2);
            this.radLabel10.TabIndex = 6;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::FirmwareUpdate.Properties.Resources.roller;
            this.pictureBox1.Location = new System.Drawing.Point(641, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 8;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::FirmwareUpdate.Properties.Resources.cog;
            this.pictureBox2.Location = new System.Drawing.Point(641, 12);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(32, 32);
            this.pictureBox2.TabIndex = 9;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
            // 
            // radLabel7
            // 
            this.radLabel7.Location = new System.Drawing.Point(353, 18);
            this.radLabel7.Name = "radLabel7";
            this.radLabel7.Size = new System.Drawing.Size(58, 18);
            this.radLabel7.TabIndex = 6;
            this.radLabel7.Text = "Language:";
            this.radLabel7.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.radLabel7_MouseDoubleClick);
            // 
            // languageid
            // 
            this.languageid.Location = new System.Drawing.Point(417, 18);
            this.languageid.Name = "languageid";
            this.languageid.Size = new System.Drawing.Size(204, 20);
            this.languageid.TabIndex = 5;
            this.languageid.ThemeName = "Windows8";
            this.languageid.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.Languageid_SelectedIndexChanged);
            // 
            // radButton2
            // 
            this.radButton2.Location = new System.Drawing.Point(12, 286);
            this.radButton2.Name = "radButton2";
            this.radButton2.Size = new System.Drawing.Size(53, 24);
            this.radButton2.TabIndex = 4;
            this.radButton2.Text = "Close";
            this.radButton2.ThemeName = "Windows8";
            this.radButton2.Click += new System.EventHandler(this.radButton2_Click);
            // 
            // radGroupBox4
            // 
            this.radGroupBox4.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox4.Controls.Add(this.dateLabel);
            this.radGroupBox4.Controls.Add(this.noBreathPanel);
            this.radGroupBox4.Controls.Add(this.restartbutton);
            this.radGroupBox4.Controls.Add(this.textBox1);
            this.radGroupBox4.Controls.Add(this.steppicture);
            this.radGroupBox4.Controls.Add(this.detailstatus);
            this.radGroupBox4.Controls.Add(this.busyicon);
            this.radGroupBox4.Controls.Add(this.statuslab);
            this.radGroupBox4.Controls.Add(this.nextbut);
            this.radGroupBox4.Controls.Add(this.finishedLabel);
            this.radGroupBox4.Controls.Add(this.binprepstatus);
            this.radGroupBox4.Controls.Add(this.nobreathprep);
            this.radGroupBox4.Controls.Add(this.dfuprepstatus);
            this.radGroupBox4.HeaderText = "Current Stage";
            this.radGroupBox4.Location = new System.Drawing.Point(267, 53);
            this.radGroupBox4.Name = "radGroupBox4";
            this.radGroupBox4.Size = new System.Drawing.Size(407, 257);
            this.radGroupBox4.TabIndex = 1;
            this.radGroupBox4.Text = "Current Stage";
            this.radGroupBox4.ThemeName = "TelerikMetroBlue";
            // 
            // noBreathPanel
            // 
            this.noBreathPanel.Controls.Add(this.step5Check);
            this.noBreathPanel.Controls.Add(this.step4Check);
            this.noBreathPanel.Controls.Add(this.step3Check);
            this.noBreathPanel.Controls.Add(this.step2Check);
            this.noBreathPanel.Controls.Add(this.step1Check);
            this.noBreathPanel.Controls.Add(this.step5Label);
            this.noBreathPanel.Controls.Add(this.step4Label);
            this.noBreathPanel.Controls.Add(this.step3Label);
            this.noBreathPanel.Controls.Add(this.step2Label);
            this.noBreathPanel.Controls.Add(this.step1Label);
            this.noBreathPanel.Location = new System.Drawing.Point(5, 90);
            this.noBreathPanel.Name = "noBreathPanel";
            this.noBreathPanel.Size = new System.Drawing.Size(260, 126);
            this.noBreathPanel.TabIndex = 11;
            this.noBreathPanel.Visible = false;
            // 
            // step5Check
            // 
            this.step5Check.Location = new System.Drawing.Point(239, 101);
            this.step5Check.Name = "step5Check";
            this.step5Check.ReadOnly = true;
            this.step5Check.Size = new System.Drawing.Size(18, 18);
            this.step5Check.TabIndex = 13;
            this.step5Check.ThemeName = "Windows8";
            // 
            // step4Check
            // 
            this.step4Check.Location = new System.Drawing.Point(239, 77);
            this.step4Check.Name = "step4Check";
            this.step4Check.ReadOnly = true;
            this.step4Check.Size = new System.Drawing.Size(18, 18);
            this.step4Check.TabIndex = 12;
            this.step4Check.ThemeName = "Windows8";
            // 
            // step3Check
            // 
            this.step3Check.Location = new System.Drawing.Point(239, 54);
            this.step3Check.Name = "step3Check";
            this.step3Check.ReadOnly = true;
            this.step3Check.Size = new System.Drawing.Size(18, 18);
            this.step3Check.TabIndex = 11;
            this.step3Check.ThemeName = "Windows8";
            // 
            // step2Check
            // 
            this.step2Check.Location = new System.Drawing.Point(239, 31);
            this.step2Check.Name = "step2Check";
            this.step2Check.ReadOnly = true;
            this.step2Check.Size = new System.Drawing.Size(18, 18);
            this.step2Check.TabIndex = 10;
            this.step2Check.ThemeName = "Windows8";
            // 
            // step1Check
            // 
            this.step1Check.Location = new System.Drawing.Point(239, 8);
            this.step1Check.Name = "step1Check";
            this.step1Check.ReadOnly = true;
            this.step1Check.Size = new System.Drawing.Size(18, 18);
            this.step1Check.TabIndex = 9;
            this.step1Check.ThemeName = "Windows8";
            // 
            // step5Label
            // 
            this.step5Label.AutoSize = false;
            this.step5Label.Location = new System.Drawing.Point(14, 100);
            this.step5Label.Name = "step5Label";
            this.step5Label.Size = new System.Drawing.Size(219, 18);
            this.step5Label.TabIndex = 5;
            this.step5Label.Text = "Step 5 of 5 - Verifying Firmware";
            // 
            // step4Label
            // 
            this.step4Label.AutoSize = false;
            this.step4Label.Location = new System.Drawing.Point(14, 77);
            this.step4Label.Name = "step4Label";
            this.step4Label.Size = new System.Drawing.Size(219, 18);
            this.step4Label.TabIndex = 4;
            this.step4Label.Text = "Step 4 of 5 - Updating Firmware";
            // 
            // step3Label
            // 
            this.step3Label.AutoSize = false;
            this.step3Label.Location = new System.Drawing.Point(14, 54);
            this.step3Label.Name = "step3Label";
            this.step3Label.Size = new System.Drawing.Size(219, 18);
            this.step3Label.TabIndex = 3;
            this.step3Label.Text = "Step 3 of 5 - Uploading Firmware";
            // 
            // step2Label
            // 
            this.step2Label.AutoSize = false;
            this.step2Label.Location = new System.Drawing.Point(14, 31);
            this.step2Label.Name = "step2Label";
            this.step2Label.Size = new System.Drawing.Size(219, 18);
            this.step2Label.TabIndex = 2;
            this.step2Label.Text = "Step 2 of 5 - Updating Images";
            // 
            // step1Label
            // 
            this.step1Label.AutoSize = false;
            this.step1Label.Location = new System.Drawing.Point(14, 8);
            this.step1Label.Name = "step1Label";
            this.step1Label.Size = new System.Drawing.Size(219, 18);
            this.step1Label.TabIndex = 1;
            this.step1Label.Text = "Step 1 of 5 - Uploading Config";
            // 
            // restartbutton
            // 
            this.restartbutton.Location = new System.Drawing.Point(298, 232);
            this.restartbutton.Name = "restartbutton";
            this.restartbutton.Size = new System.Drawing.Size(49, 20);
            this.restartbutton.TabIndex = 6;
            this.restartbutton.Text = "Restart";
            this.restartbutton.ThemeName = "Windows8";
            this.restartbutton.Visible = false;
            this.restartbutton.Click += new System.EventHandler(this.restartbutton_Click);
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.Color.White;
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.ForeColor = System.Drawing.Color.Black;
            this.textBox1.Location = new System.Drawing.Point(306, 235);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(29, 13);
            this.textBox1.TabIndex = 5;
            this.textBox1.Visible = false;
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // steppicture
            // 
            this.steppicture.Image = global::FirmwareUpdate.Properties.Resources.binmode;
            this.steppicture.Location = new System.Drawing.Point(51, 64);
            this.steppicture.Name = "steppicture";
            this.steppicture.Size = new System.Drawing.Size(304, 154);
            this.steppicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.steppicture.TabIndex = 10;
            this.steppicture.TabStop = false;
            this.steppicture.Visible = false;
            // 
            // detailstatus
            // 
            this.detailstatus.Location = new System.Drawing.Point(43, 235);
            this.detailstatus.Name = "detailstatus";
            this.detailstatus.Size = new System.Drawing.Size(36, 18);
            this.detailstatus.TabIndex = 7;
            this.detailstatus.Text = "status";
            this.detailstatus.Visible = false;
            // 
            // busyicon
            // 
            this.busyicon.Image = global::FirmwareUpdate.Properties.Resources.roller;
            this.busyicon.Location = new System.Drawing.Point(5, 220);
            this.busyicon.Name = "busyicon";
            this.busyicon.Size = new System.Drawing.Size(32, 32);
            this.busyicon.TabIndex = 7;
            this.busyicon.TabStop = false;
            this.busyicon.Visible = false;
            // 
            // statuslab
            // 
            this.statuslab.Location = new System.Drawing.Point(43, 220);
            this.statuslab.Name = "statuslab";
            this.statuslab.Size = new System.Drawing.Size(36, 18);
            this.statuslab.TabIndex = 6;
            this.statuslab.Text = "status";
            this.statuslab.Visible = false;
            // 
            // nextbut
            // 
            this.nextbut.Location = new System.Drawing.Point(353, 232);
            this.nextbut.Name = "nextbut";
            this.nextbut.Size = new System.Drawing.Size(49, 20);
            this.nextbut.TabIndex = 5;
            this.nextbut.Text = "Next";
            this.nextbut.ThemeName = "Windows8";
            this.nextbut.Visible = false;
            this.nextbut.Click += new System.EventHandler(this.nextbut_Click);
            // 
            // finishedLabel
            // 
            this.finishedLabel.Location = new System.Drawing.Point(9, 23);
            this.finishedLabel.Name = "finishedLabel";
            this.finishedLabel.Size = new System.Drawing.Size(352, 106);
            this.finishedLabel.TabIndex = 9;
            this.finishedLabel.Text = resources.GetString("finishedLabel.Text");
            this.finishedLabel.Visible = false;
            // 
            // binprepstatus
            // 
            this.binprepstatus.Location = new System.Drawing.Point(9, 23);
            this.binprepstatus.Name = "binprepstatus";
            this.binprepstatus.Size = new System.Drawing.Size(358, 33);
            this.binprepstatus.TabIndex = 4;
            this.binprepstatus.Text = "Please make sure the switch on your device is set to 1 and the device \r\nis powered" +
                " on. When you are ready click next to continue...";
            this.binprepstatus.Visible = false;
            // 
            // nobreathprep
            // 
            this.nobreathprep.Location = new System.Drawing.Point(9, 23);
            this.nobreathprep.Name = "nobreathprep";
            this.nobreathprep.Size = new System.Drawing.Size(369, 32);
            this.nobreathprep.TabIndex = 9;
            this.nobreathprep.Text = "<html><p>Please wait whilst the device is prepared.</p><p>Once ready the screen on" +
                " the device will be blank and will not power on.</p></html>";
            this.nobreathprep.Visible = false;
            // 
            // dfuprepstatus
            // 
            this.dfuprepstatus.Location = new System.Drawing.Point(9, 23);
            this.dfuprepstatus.Name = "dfuprepstatus";
            this.dfuprepstatus.Size = new System.Drawing.Size(311, 32);
            this.dfuprepstatus.TabIndex = 8;
            this.dfuprepstatus.Text = resources.GetString("dfuprepstatus.Text");
            this.dfuprepstatus.Visible = false;
            // 
            // radButton1
            // 
            this.radButton1.Enabled = false;
            this.radButton1.Location = new System.Drawing.Point(118, 286);
            this.radButton1.Name = "radButton1";
            this.radButton1.Size = new System.Drawing.Size(134, 24);
            this.radButton1.TabIndex = 3;
            this.radButton1.Text = "Start Firmware Update";
            this.radButton1.ThemeName = "Windows8";
            this.radButton1.Click += new System.EventHandler(this.radButton1_Click);
            // 
            // radGroupBox3
            // 
            this.radGroupBox3.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox3.Controls.Add(this.overrideResource);
            this.radGroupBox3.Controls.Add(this.filebin);
            this.radGroupBox3.Controls.Add(this.filefw);
            this.radGroupBox3.Controls.Add(this.radLabel6);
            this.radGroupBox3.Controls.Add(this.browsebut);
            this.radGroupBox3.Controls.Add(this.radLabel4);
            this.radGroupBox3.Controls.Add(this.fwfile);
            this.radGroupBox3.Enabled = false;
            this.radGroupBox3.HeaderText = "Firmware File";
            this.radGroupBox3.Location = new System.Drawing.Point(12, 182);
            this.radGroupBox3.Name = "radGroupBox3";
            this.radGroupBox3.Size = new System.Drawing.Size(240, 95);
            this.radGroupBox3.TabIndex = 2;
            this.radGroupBox3.Text = "Firmware File";
            this.radGroupBox3.ThemeName = "TelerikMetroBlue";
            // 
            // overrideResource
            // 
            this.overrideResource.CheckState = System.Windows.Forms.CheckState.Checked;
            this.overrideResource.Location = new System.Drawing.Point(99, 5);
            this.overrideResource.Name = "overrideResource";
            this.overrideResource.Size = new System.Drawing.Size(135, 18);
            this.overrideResource.TabIndex = 8;
            this.overrideResource.Text = "Override Resource File";
            this.overrideResource.ThemeName = "Windows8";
            this.overrideResource.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            // 
            // filebin
            // 
            this.filebin.Location = new System.Drawing.Point(134, 72);
            this.filebin.Name = "filebin";
            this.filebin.Size = new System.Drawing.Size(2, 2);
            this.filebin.TabIndex = 7;
            // 
            // filefw
            // 
            this.filefw.Location = new System.Drawing.Point(134, 52);
            this.filefw.Name = "filefw";
            this.filefw.Size = new System.Drawing.Size(2, 2);
            this.filefw.TabIndex = 5;
            // 
            // radLabel6
            // 
            this.radLabel6.Location = new System.Drawing.Point(14, 72);
            this.radLabel6.Name = "radLabel6";
            this.radLabel6.Size = new System.Drawing.Size(95, 18);
            this.radLabel6.TabIndex = 6;
            this.radLabel6.Text = "Resource Version:";
            // 
            // browsebut
            // 
            this.browsebut.Location = new System.Drawing.Point(183, 27);
            this.browsebut.Name = "browsebut";
            this.browsebut.Size = new System.Drawing.Size(49, 20);
            this.browsebut.TabIndex = 4;
            this.browsebut.Text = "Browse";
            this.browsebut.ThemeName = "Windows8";
            this.browsebut.Click += new System.EventHandler(this.browsebut_Click);
            // 
            // radLabel4
            // 
            this.radLabel4.Location = new System.Drawing.Point(14, 52);
            this.radLabel4.Name = "radLabel4";
            this.radLabel4.Size = new System.Drawing.Size(65, 18);
            this.radLabel4.TabIndex = 3;
            this.radLabel4.Text = "FW Version:";
            // 
            // fwfile
            // 
            this.fwfile.IsReadOnly = true;
            this.fwfile.Location = new System.Drawing.Point(14, 27);
            this.fwfile.Name = "fwfile";
            this.fwfile.Size = new System.Drawing.Size(163, 20);
            this.fwfile.TabIndex = 0;
            this.fwfile.ThemeName = "Windows8";
            // 
            // radGroupBox2
            // 
            this.radGroupBox2.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox2.Controls.Add(this.devicebin);
            this.radGroupBox2.Controls.Add(this.radLabel5);
            this.radGroupBox2.Controls.Add(this.devicetype);
            this.radGroupBox2.Controls.Add(this.devicestatus);
            this.radGroupBox2.Controls.Add(this.devicefw);
            this.radGroupBox2.Controls.Add(this.radLabel3);
            this.radGroupBox2.Controls.Add(this.radLabel2);
            this.radGroupBox2.Controls.Add(this.radLabel1);
            this.radGroupBox2.HeaderText = "Device Information";
            this.radGroupBox2.Location = new System.Drawing.Point(12, 53);
            this.radGroupBox2.Name = "radGroupBox2";
            this.radGroupBox2.Size = new System.Drawing.Size(240, 117);
            this.radGroupBox2.TabIndex = 1;
            this.radGroupBox2.Text = "Device Information";
            this.radGroupBox2.ThemeName = "TelerikMetroBlue";
            // 
            // devicebin
            // 
            this.devicebin.Location = new System.Drawing.Point(134, 92);
            this.devicebin.Name = "devicebin";
            this.devicebin.Size = new System.Drawing.Size(2, 2);
            this.devicebin.TabIndex = 8;
            // 
            // radLabel5
            // 
            this.radLabel5.Location = new System.Drawing.Point(14, 94);
            this.radLabel5.Name = "radLabel5";
            this.radLabel5.Size = new System.Drawing.Size(95, 18);
            this.radLabel5.TabIndex = 7;
            this.radLabel5.Text = "Resource Version:";
            // 
            // devicetype
            // 
            this.devicetype.Location = new System.Drawing.Point(134, 26);
            this.devicetype.Name = "devicetype";
            this.devicetype.Size = new System.Drawing.Size(2, 2);
            this.devicetype.TabIndex = 6;
            // 
            // devicestatus
            // 
            this.devicestatus.Location = new System.Drawing.Point(134, 48);
            this.devicestatus.Name = "devicestatus";
            this.devicestatus.Size = new System.Drawing.Size(2, 2);
            this.devicestatus.TabIndex = 5;
            // 
            // devicefw
            // 
            this.devicefw.Location = new System.Drawing.Point(134, 70);
            this.devicefw.Name = "devicefw";
            this.devicefw.Size = new System.Drawing.Size(2, 2);
            this.devicefw.TabIndex = 4;
            // 
            // radLabel3
            // 
            this.radLabel3.Location = new System.Drawing.Point(14, 70);
            this.radLabel3.Name = "radLabel3";
            this.radLabel3.Size = new System.Drawing.Size(65, 18);
            this.radLabel3.TabIndex = 2;
            this.radLabel3.Text = "FW Version:";
            // 
            // radLabel2
            // 
            this.radLabel2.Location = new System.Drawing.Point(14, 48);
            this.radLabel2.Name = "radLabel2";
            this.radLabel2.Size = new System.Drawing.Size(39, 18);
            this.radLabel2.TabIndex = 1;
            this.radLabel2.Text = "Status:";
            // 
            // radLabel1
            // 
            this.radLabel1.Location = new System.Drawing.Point(14, 26);
            this.radLabel1.Name = "radLabel1";
            this.radLabel1.Size = new System.Drawing.Size(33, 18);
            this.radLabel1.TabIndex = 0;
            this.radLabel1.Text = "Type:";
            this.radLabel1.DoubleClick += new System.EventHandler(this.radLabel1_Click);
            // 
            // conTimer
            // 
            this.conTimer.Interval = 1000;
            this.conTimer.Tick += new System.EventHandler(this.conTimer_Tick);
            // 
            // closeTimer
            // 
            this.closeTimer.Tick += new System.EventHandler(this.closeTimer_Tick);
            // 
            // dfuTimer
            // 
            this.dfuTimer.Interval = 500;
            this.dfuTimer.Tick += new System.EventHandler(this.dfuTimer_Tick);
            // 
            // conTimer2
            // 
            this.conTimer2.Interval = 1000;
            this.conTimer2.Tick += new System.EventHandler(this.conTimer2_Tick);
            // 
            // updateTimer
            // 
            this.updateTimer.Interval = 1000;
            this.updateTimer.Tick += new System.EventHandler(this.updateTimer_Tick);
            // 
            // updateTimer2
            // 
            this.updateTimer2.Interval = 1000;
            this.updateTimer2.Tick += new System.EventHandler(this.updateTimer2_Tick);
            // 
            // updateDebugTimer
            // 
            this.updateDebugTimer.Interval = 10000;
            this.updateDebugTimer.Tick += new System.EventHandler(this.updateDebugTimer_Tick);
            // 
            // snPanel
            // 
            this.snPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.snPanel.Controls.Add(this.radButton4);
            this.snPanel.Controls.Add(this.deviceSN);
            this.snPanel.Controls.Add(this.radLabel16);
            this.snPanel.HeaderText = "Confirm Serial Number";
            this.snPanel.Location = new System.Drawing.Point(222, 102);
            this.snPanel.Name = "snPanel";
            this.snPanel.Size = new System.Drawing.Size(240, 117);
            this.snPanel.TabIndex = 12;
            this.snPanel.Text = "Confirm Serial Number";
            this.snPanel.ThemeName = "TelerikMetroBlue";
            this.snPanel.Visible = false;
            // 
            // radButton4
            // 
            this.radButton4.Location = new System.Drawing.Point(85, 89);
            this.radButton4.Name = "radButton4";
            this.radButton4.Size = new System.Drawing.Size(70, 20);
            this.radButton4.TabIndex = 5;
            this.radButton4.Text = "Continue";
            this.radButton4.ThemeName = "Windows8";
            this.radButton4.Click += new System.EventHandler(this.radButton4_Click);
            // 
            // deviceSN
            // 
            this.deviceSN.Location = new System.Drawing.Point(36, 63);
            this.deviceSN.Name = "deviceSN";
            this.deviceSN.Size = new System.Drawing.Size(163, 20);
            this.deviceSN.TabIndex = 1;
            this.deviceSN.ThemeName = "Windows8";

            // 
            // radLabel16
            // 
            this.radLabel16.AutoSize = false;
            this.radLabel16.Location = new System.Drawing.Point(29, 26);
            this.radLabel16.Name = "radLabel16";
            this.radLabel16.Size = new System.Drawing.Size(182, 33);
            this.radLabel16.TabIndex = 0;
            this.radLabel16.Text = "Please enter your complete device\r\nserial number below";
            this.radLabel16.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            // 
            // dateLabel
            // 
            this.dateLabel.Location = new System.Drawing.Point(43, 227);
            this.dateLabel.Name = "dateLabel";
            this.dateLabel.Size = new System.Drawing.Size(64, 18);
            this.dateLabel.TabIndex = 12;
            this.dateLabel.Text = "Please Wait";
            this.dateLabel.Visible = false;
            // 
            // firmwareUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(685, 320);
            this.Controls.Add(this.snPanel);
            this.Controls.Add(this.radGroupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "firmwareUpdate";
            this.RootElement.ApplyShapeToControl = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Prinotra Firmware Update Tool";
            this.ThemeName = "Windows8";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.firmwareUpdate_FormClosing);
            this.Load += new System.EventHandler(this.firmwareUpdate_Load);
            this.Shown += new System.EventHandler(this.firmwareUpdate_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).EndInit();
            this.radGroupBox1.ResumeLayout(false);
            this.radGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.debugbox)).EndInit();
            this.debugbox.ResumeLayout(false);
            this.debugbox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radButton3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.debugtext)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.languageid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButton2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox4)).EndInit();
            this.radGroupBox4.ResumeLayout(false);
            this.radGroupBox4.PerformLayout();
            this.noBreathPanel.ResumeLayout(false);
            this.noBreathPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.step5Check)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.step4Check)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.step3Check)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.step2Check)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.step1Check)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.step5Label)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.step4Label)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.step3Label)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.step2Label)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.step1Label)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.restartbutton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.steppicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.detailstatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.busyicon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statuslab)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nextbut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.finishedLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.binprepstatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nobreathprep)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dfuprepstatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButton1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox3)).EndInit();
            this.radGroupBox3.ResumeLayout(false);
            this.radGroupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.overrideResource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.filebin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.filefw)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.browsebut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fwfile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox2)).EndInit();
            this.radGroupBox2.ResumeLayout(false);
            this.radGroupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.devicebin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.devicetype)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.devicestatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.devicefw)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.snPanel)).EndInit();
            this.snPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radButton4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deviceSN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
