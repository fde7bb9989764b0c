namespace FASTqProcessor {
    partial class MainForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripProgressBar ts2PB;
        private System.Windows.Forms.ToolStripStatusLabel tsLbl2Progress;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.ToolStripProgressBar ts1PB;
        private System.Windows.Forms.ToolStripStatusLabel tsLbl1Progress;
        private System.Windows.Forms.ToolStripStatusLabel tsLbl;
        private System.Windows.Forms.Button btnRun;
        private System.Windows.Forms.PictureBox picPRIBEVIO;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.ComponentModel.BackgroundWorker bgWorker1;
        private System.ComponentModel.BackgroundWorker bgwMothur;
        private System.ComponentModel.BackgroundWorker backgroundWorker2;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabProcessiing;
        private System.Windows.Forms.GroupBox grpOutput;
        private System.Windows.Forms.Button btnOutPath;
        private System.Windows.Forms.TextBox txtOutPath;
        private System.Windows.Forms.Label lblOutPath;
        private System.Windows.Forms.GroupBox grpInput;
        private System.Windows.Forms.Button btnBCFilePath;
        private System.Windows.Forms.TextBox txBCFile;
        private System.Windows.Forms.Label lblBCFile;
        private System.Windows.Forms.TextBox txtR2Path;
        private System.Windows.Forms.Label lblR2;
        private System.Windows.Forms.Button btnR1Path;
        private System.Windows.Forms.TextBox txtR1Path;
        private System.Windows.Forms.Label lblR1;
        private System.ComponentModel.BackgroundWorker bgwQiime;
        private System.Windows.Forms.GroupBox grpMothurOptions;
        private System.Windows.Forms.CheckBox chkMothurRevPrimer;
        private System.Windows.Forms.CheckBox chkMothurLinkerPrimer;
        private System.Windows.Forms.CheckBox chkMothurBarcode;
        private System.Windows.Forms.RadioButton radOutFmtQ2;
        private System.Windows.Forms.RadioButton radOutFmtM;
        private System.Windows.Forms.Label lblOutFmt;
        private System.Windows.Forms.TextBox txtFileType;
        private System.Windows.Forms.ToolStripMenuItem editMappingFileToolStripMenuItem;
        private System.Windows.Forms.Label lblHelp;
        private System.Windows.Forms.TabPage tabMultiplex;
        private System.Windows.Forms.Button btnMulti_Reset;
        private System.Windows.Forms.Button btnMulti_Execute;
        private System.Windows.Forms.GroupBox grpMulti_Output;
        private System.Windows.Forms.GroupBox grpMulti_Input;
        private System.Windows.Forms.Button btnMulti_Input_ProfFolder;
        private System.Windows.Forms.TextBox txtMulti_Input_ProfFolder;
        private System.Windows.Forms.Label lblMulti_Input_ProfFolder;
        private System.Windows.Forms.CheckBox chkMulti_Output_Rev;
        private System.Windows.Forms.CheckBox chkMulti_Output_Fwd;
        private System.Windows.Forms.Label lblMulti_Output_Removal;
        private System.Windows.Forms.RadioButton radMulti_Output_Qiime2;
        private System.Windows.Forms.RadioButton radMulti_Output_Mothur;
        private System.Windows.Forms.Label lblMulti_Output_Format;
        private System.Windows.Forms.Button btnMulti_Output_Path;
        private System.Windows.Forms.TextBox txtMulti_Output_Path;
        private System.Windows.Forms.Label lblMulti_Output_Path;
        private System.Windows.Forms.ListBox lstMulti_Input_SamFolders;
        private System.Windows.Forms.Label lblMulti_Input_SamFolders;
        private System.Windows.Forms.Button btnMulti_Input_Mapping;
        private System.Windows.Forms.TextBox txtMulti_Input_Mapping;
        private System.Windows.Forms.Label lblMulti_Input_Mapping;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.btnRun = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsLbl = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsLbl1Progress = new System.Windows.Forms.ToolStripStatusLabel();
            this.ts1PB = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsLbl2Progress = new System.Windows.Forms.ToolStripStatusLabel();
            this.ts2PB = new System.Windows.Forms.ToolStripProgressBar();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.picPRIBEVIO = new System.Windows.Forms.PictureBox();
            this.btnReset = new System.Windows.Forms.Button();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.helpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editMappingFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.bgWorker1 = new System.ComponentModel.BackgroundWorker();
            this.bgwMothur = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker2 = new System.ComponentModel.BackgroundWorker();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabProcessiing = new System.Windows.Forms.TabPage();
            this.grpMothurOptions = new System.Windows.Forms.GroupBox();
            this.chkMothurBarcode = new System.Windows.Forms.CheckBox();
            this.chkMothurRevPrimer = new System.Windows.Forms.CheckBox();
            this.chkMothurLinkerPrimer = new System.Windows.Forms.CheckBox();
            this.grpOutput = new System.Windows.Forms.GroupBox();
            this.radOutFmtQ2 = new System.Windows.Forms.RadioButton();
            this.radOutFmtM = new System.Windows.Forms.RadioButton();
            this.lblOutFmt = new System.Windows.Forms.Label();
            this.btnOutPath = new System.Windows.Forms.Button();
            this.txtOutPath = new System.Windows.Forms.TextBox();
            this.lblOutPath = new System.Windows.Forms.Label();
            this.grpInput = new System.Windows.Forms.GroupBox();
            this.btnBCFilePath = new System.Windows.Forms.Button();
            this.txBCFile = new System.Windows.Forms.TextBox();
            this.lblBCFile = new System.Windows.Forms.Label();
            this.txtR2Path = new System.Windows.Forms.TextBox();
            this.lblR2 = new System.Windows.Forms.Label();
            this.btnR1Path = new System.Windows.Forms.Button();
            this.txtR1Path = new System.Windows.Forms.TextBox();
            this.lblR1 = new System.Windows.Forms.Label();
            this.tabMultiplex = new System.Windows.Forms.TabPage();
            this.btnMulti_Reset = new System.Windows.Forms.Button();
            this.btnMulti_Execute = new System.Windows.Forms.Button();
            this.grpMulti_Output = new System.Windows.Forms.GroupBox();
            this.chkMulti_Output_Rev = new System.Windows.Forms.CheckBox();
            this.chkMulti_Output_Fwd = new System.Windows.Forms.CheckBox();
            this.lblMulti_Output_Removal = new System.Windows.Forms.Label();
            this.radMulti_Output_Qiime2 = new System.Windows.Forms.RadioButton();
            this.radMulti_Output_Mothur = new System.Windows.Forms.RadioButton();
            this.lblMulti_Output_Format = new System.Windows.Forms.Label();
            this.btnMulti_Output_Path = new System.Windows.Forms.Button();
            this.txtMulti_Output_Path = new System.Windows.Forms.TextBox();
            this.lblMulti_Output_Path = new System.Windows.Forms.Label();
            this.grpMulti_Input = new System.Windows.Forms.GroupBox();
            this.lstMulti_Input_SamFolders = new System.Windows.Forms.ListBox();
            this.lblMulti_Input_SamFolders = new System.Windows.Forms.Label();
            this.btnMulti_Input_Mapping = new System.Windows.Forms.Button();
            this.txtMulti_Input_Mapping = new System.Windows.Forms.TextBox();
            this.lblMulti_Input_Mapping = new System.Windows.Forms.Label();
            this.btnMulti_Input_ProfFolder = new System.Windows.Forms.Button();
            this.txtMulti_Input_ProfFolder = new System.Windows.Forms.TextBox();
            this.lblMulti_Input_ProfFolder = new System.Windows.Forms.Label();
            this.bgwQiime = new System.ComponentModel.BackgroundWorker();
            this.txtFileType = new System.Windows.Forms.TextBox();
            this.lblHelp = new System.Windows.Forms.Label();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPRIBEVIO)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabProcessiing.SuspendLayout();
            this.grpMothurOptions.SuspendLayout();
            this.grpOutput.SuspendLayout();
            this.grpInput.SuspendLayout();
            this.tabMultiplex.SuspendLayout();
            this.grpMulti_Output.SuspendLayout();
            this.grpMulti_Input.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnRun
            // 
            this.btnRun.Location = new System.Drawing.Point(190, 421);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(75, 23);
            this.btnRun.TabIndex = 8;
            this.btnRun.Text = "Execute";
            this.btnRun.UseVisualStyleBackColor = true;
            this.btnRun.Click += new System.EventHandler(this.BtnRunClick);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsLbl,
            this.toolStripStatusLabel1,
            this.tsLbl1Progress,
            this.ts1PB,
            this.toolStripStatusLabel2,
            this.tsLbl2Progress,
            this.ts2PB});
            this.statusStrip1.Location = new System.Drawing.Point(0, 543);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(956, 22);
            this.statusStrip1.TabIndex = 11;
            this.statusStrip1.Text = "statusStrip1";
            this.statusStrip1.MouseEnter += new System.EventHandler(this.statusStrip1_MouseEnter);
            this.statusStrip1.MouseLeave += new System.EventHandler(this.statusStrip1_MouseLeave);
            // 
            // tsLbl
            // 
            this.tsLbl.Name = "tsLbl";
            this.tsLbl.Size = new System.Drawing.Size(39, 17);
            this.tsLbl.Text = "Ready";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(13, 17);
            this.toolStripStatusLabel1.Text = "  ";
            // 
            // tsLbl1Progress
            // 
            this.tsLbl1Progress.Name = "tsLbl1Progress";
            this.tsLbl1Progress.Size = new System.Drawing.Size(68, 17);
            this.tsLbl1Progress.Text = "R1 Progress";
            this.tsLbl1Progress.Visible = false;
            // 
            // ts1PB
            // 
            this.ts1PB.Name = "ts1PB";
            this.ts1PB.Size = new System.Drawing.Size(100, 16);
            this.ts1PB.MouseHover += new System.EventHandler(this.ts1PB_MouseHover);
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(13, 17);
            this.toolStripStatusLabel2.Text = "  ";
            this.toolStripStatusLabel2.Visible = false;
            // 
            // tsLbl2Progress
            // 
            this.tsLbl2Progress.Name = "tsLbl2Progress";
            this.tsLbl2Progress.Size = new System.Drawing.Size(68, 17);
            this.tsLbl2Progress.Text = "R2 Progress";
            this.tsLbl2Progress.Visible = false;
            // 
            // ts2PB
            // 
            this.ts2PB.Name = "ts2PB";
            this.ts2PB.Size = new System.Drawing.Size(100, 16);
            this.ts2PB.Visible = false;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // picPRIBEVIO
            // 
            this.picPRIBEVIO.Image = global::FASTqProcessor.Properties.Resources.mrdnalogo3b;
            this.picPRIBEVIO.Location = new System.Drawing.Point(765, 341);
            this.picPRIBEVIO.Name = "picPRIBEVIO";
            this.picPRIBEVIO.Size = new System.Drawing.Size(177, 80);
            this.picPRIBEVIO.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picPRIBEVIO.TabIndex = 14;
            this.picPRIBEVIO.TabStop = false;
            // 
            // btnReset
            // 
            this.btnReset.Enabled = false;
            this.btnReset.Location = new System.Drawing.Point(443, 421);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(75, 23);
            this.btnReset.TabIndex = 15;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem,
            this.aboutToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(108, 70);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.helpToolStripMenuItem.Text = "&Help";
            this.helpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.aboutToolStripMenuItem.Text = "&About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem1,
            this.settingsToolStripMenuItem,
            this.helpToolStripMenuItem2});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(956, 24);
            this.menuStrip1.TabIndex = 16;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // helpToolStripMenuItem1
            // 
            this.helpToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem1});
            this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
            this.helpToolStripMenuItem1.Size = new System.Drawing.Size(37, 20);
            this.helpToolStripMenuItem1.Text = "Exit";
            this.helpToolStripMenuItem1.Click += new System.EventHandler(this.helpToolStripMenuItem1_Click);
            // 
            // exitToolStripMenuItem1
            // 
            this.exitToolStripMenuItem1.Name = "exitToolStripMenuItem1";
            this.exitToolStripMenuItem1.Size = new System.Drawing.Size(92, 22);
            this.exitToolStripMenuItem1.Text = "E&xit";
            this.exitToolStripMenuItem1.Click += new System.EventHandler(this.exitToolStripMenuItem1_Click);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Checked = true;
            this.settingsToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.settingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editMappingFileToolStripMenuItem});
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.settingsToolStripMenuItem.Text = "Options";
            // 
            // editMappingFileToolStripMenuItem
            // 
            this.editMappingFileToolStripMenuItem.Name = "editMappingFileToolStripMenuItem";
            this.editMappingFileToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            this.editMappingFileToolStripMenuItem.Text = "Edit Mapping File";
            this.editMappingFileToolStripMenuItem.ToolTipText = "Add or edit data in the mapping file";
            this.editMappingFileToolStripMenuItem.Click += new System.EventHandler(this.editMappingFileToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem2
            // 
            this.helpToolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem3,
            this.aboutToolStripMenuItem1});
            this.helpToolStripMenuItem2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.helpToolStripMenuItem2.ForeColor = System.Drawing.Color.Red;
            this.helpToolStripMenuItem2.Name = "helpToolStripMenuItem2";
            this.helpToolStripMenuItem2.Size = new System.Drawing.Size(45, 20);
            this.helpToolStripMenuItem2.Text = "Help";
            // 
            // helpToolStripMenuItem3
            // 
            this.helpToolStripMenuItem3.ForeColor = System.Drawing.Color.Red;
            this.helpToolStripMenuItem3.Name = "helpToolStripMenuItem3";
            this.helpToolStripMenuItem3.Size = new System.Drawing.Size(152, 22);
            this.helpToolStripMenuItem3.Text = "&Help";
            this.helpToolStripMenuItem3.Click += new System.EventHandler(this.helpToolStripMenuItem3_Click);
            // 
            // aboutToolStripMenuItem1
            // 
            this.aboutToolStripMenuItem1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.aboutToolStripMenuItem1.Name = "aboutToolStripMenuItem1";
            this.aboutToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.aboutToolStripMenuItem1.Text = "&About";
            this.aboutToolStripMenuItem1.Click += new System.EventHandler(this.aboutToolStripMenuItem1_Click);
            // 
            // bgWorker1
            // 
            this.bgWorker1.WorkerReportsProgress = true;
            this.bgWorker1.WorkerSupportsCancellation = true;
            this.bgWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorker1_DoWork);
            this.bgWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgWorker1_ProgressChanged);
            this.bgWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorker1_RunWorkerCompleted);
            // 
            // bgwMothur
            // 
            this.bgwMothur.WorkerReportsProgress = true;
            this.bgwMothur.WorkerSupportsCancellation = true;
            // 
            // tabControl1
            // 
            this.tabControl1.ContextMenuStrip = this.contextMenuStrip1;
            this.tabControl1.Controls.Add(this.tabProcessiing);
            this.tabControl1.Controls.Add(this.tabMultiplex);
            this.tabControl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControl1.Location = new System.Drawing.Point(12, 40);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(747, 487);
            this.tabControl1.TabIndex = 21;
            // 
            // tabProcessiing
            // 
            this.tabProcessiing.BackColor = System.Drawing.Color.Silver;
            this.tabProcessiing.Controls.Add(this.grpMothurOptions);
            this.tabProcessiing.Controls.Add(this.grpOutput);
            this.tabProcessiing.Controls.Add(this.grpInput);
            this.tabProcessiing.Controls.Add(this.btnReset);
            this.tabProcessiing.Controls.Add(this.btnRun);
            this.tabProcessiing.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabProcessiing.Location = new System.Drawing.Point(4, 22);
            this.tabProcessiing.Name = "tabProcessiing";
            this.tabProcessiing.Padding = new System.Windows.Forms.Padding(3);
            this.tabProcessiing.Size = new System.Drawing.Size(739, 461);
            this.tabProcessiing.TabIndex = 0;
            this.tabProcessiing.Text = "Multiplex Library";
            // 
            // grpMothurOptions
            // 
            this.grpMothurOptions.BackColor = System.Drawing.Color.Gainsboro;
            this.grpMothurOptions.Controls.Add(this.chkMothurBarcode);
            this.grpMothurOptions.Controls.Add(this.chkMothurRevPrimer);
            this.grpMothurOptions.Controls.Add(this.chkMothurLinkerPrimer);
            this.grpMothurOptions.Location = new System.Drawing.Point(13, 344);
            this.grpMothurOptions.Name = "grpMothurOptions";
            this.grpMothurOptions.Size = new System.Drawing.Size(712, 71);
            this.grpMothurOptions.TabIndex = 23;
            this.grpMothurOptions.TabStop = false;
            this.grpMothurOptions.Text = "Removal Options";
            // 
            // chkMothurBarcode
            // 
            this.chkMothurBarcode.AutoSize = true;
            this.chkMothurBarcode.Checked = true;
            this.chkMothurBarcode.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMothurBarcode.Location = new System.Drawing.Point(43, 30);
            this.chkMothurBarcode.Name = "chkMothurBarcode";
            this.chkMothurBarcode.Size = new System.Drawing.Size(109, 17);
            this.chkMothurBarcode.TabIndex = 2;
            this.chkMothurBarcode.Text = "Remove Barcode";
            this.chkMothurBarcode.UseVisualStyleBackColor = true;
            // 
            // chkMothurRevPrimer
            // 
            this.chkMothurRevPrimer.AutoSize = true;
            this.chkMothurRevPrimer.Checked = true;
            this.chkMothurRevPrimer.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMothurRevPrimer.Location = new System.Drawing.Point(471, 30);
            this.chkMothurRevPrimer.Name = "chkMothurRevPrimer";
            this.chkMothurRevPrimer.Size = new System.Drawing.Size(141, 17);
            this.chkMothurRevPrimer.TabIndex = 1;
            this.chkMothurRevPrimer.Text = "Remove Reverse Primer";
            this.chkMothurRevPrimer.UseVisualStyleBackColor = true;
            // 
            // chkMothurLinkerPrimer
            // 
            this.chkMothurLinkerPrimer.AutoSize = true;
            this.chkMothurLinkerPrimer.Checked = true;
            this.chkMothurLinkerPrimer.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMothurLinkerPrimer.Location = new System.Drawing.Point(246, 30);
            this.chkMothurLinkerPrimer.Name = "chkMothurLinkerPrimer";
            this.chkMothurLinkerPrimer.Size = new System.Drawing.Size(130, 17);
            this.chkMothurLinkerPrimer.TabIndex = 0;
            this.chkMothurLinkerPrimer.Text = "Remove Linker Primer";
            this.chkMothurLinkerPrimer.UseVisualStyleBackColor = true;
            // 
            // grpOutput
            // 
            this.grpOutput.BackColor = System.Drawing.Color.Gainsboro;
            this.grpOutput.Controls.Add(this.radOutFmtQ2);
            this.grpOutput.Controls.Add(this.radOutFmtM);
            this.grpOutput.Controls.Add(this.lblOutFmt);
            this.grpOutput.Controls.Add(this.btnOutPath);
            this.grpOutput.Controls.Add(this.txtOutPath);
            this.grpOutput.Controls.Add(this.lblOutPath);
            this.grpOutput.Location = new System.Drawing.Point(13, 215);
            this.grpOutput.Name = "grpOutput";
            this.grpOutput.Size = new System.Drawing.Size(712, 121);
            this.grpOutput.TabIndex = 22;
            this.grpOutput.TabStop = false;
            this.grpOutput.Text = "Output";
            // 
            // radOutFmtQ2
            // 
            this.radOutFmtQ2.AutoSize = true;
            this.radOutFmtQ2.Location = new System.Drawing.Point(448, 27);
            this.radOutFmtQ2.Name = "radOutFmtQ2";
            this.radOutFmtQ2.Size = new System.Drawing.Size(57, 17);
            this.radOutFmtQ2.TabIndex = 18;
            this.radOutFmtQ2.Text = "Qiime2";
            this.radOutFmtQ2.UseVisualStyleBackColor = true;
            this.radOutFmtQ2.CheckedChanged += new System.EventHandler(this.radOutFmtQ2_CheckedChanged);
            // 
            // radOutFmtM
            // 
            this.radOutFmtM.AutoSize = true;
            this.radOutFmtM.Checked = true;
            this.radOutFmtM.Location = new System.Drawing.Point(194, 27);
            this.radOutFmtM.Name = "radOutFmtM";
            this.radOutFmtM.Size = new System.Drawing.Size(58, 17);
            this.radOutFmtM.TabIndex = 17;
            this.radOutFmtM.TabStop = true;
            this.radOutFmtM.Text = "Mothur";
            this.radOutFmtM.UseVisualStyleBackColor = true;
            this.radOutFmtM.CheckedChanged += new System.EventHandler(this.radOutFmtM_CheckedChanged);
            // 
            // lblOutFmt
            // 
            this.lblOutFmt.AutoSize = true;
            this.lblOutFmt.Location = new System.Drawing.Point(40, 29);
            this.lblOutFmt.Name = "lblOutFmt";
            this.lblOutFmt.Size = new System.Drawing.Size(74, 13);
            this.lblOutFmt.TabIndex = 16;
            this.lblOutFmt.Text = "Output Format";
            // 
            // btnOutPath
            // 
            this.btnOutPath.Enabled = false;
            this.btnOutPath.Location = new System.Drawing.Point(644, 81);
            this.btnOutPath.Name = "btnOutPath";
            this.btnOutPath.Size = new System.Drawing.Size(52, 23);
            this.btnOutPath.TabIndex = 15;
            this.btnOutPath.Text = "browse";
            this.btnOutPath.UseVisualStyleBackColor = true;
            this.btnOutPath.Click += new System.EventHandler(this.BtnOutPathClick);
            // 
            // txtOutPath
            // 
            this.txtOutPath.Location = new System.Drawing.Point(40, 84);
            this.txtOutPath.Name = "txtOutPath";
            this.txtOutPath.Size = new System.Drawing.Size(580, 20);
            this.txtOutPath.TabIndex = 14;
            // 
            // lblOutPath
            // 
            this.lblOutPath.Location = new System.Drawing.Point(40, 58);
            this.lblOutPath.Name = "lblOutPath";
            this.lblOutPath.Size = new System.Drawing.Size(100, 23);
            this.lblOutPath.TabIndex = 13;
            this.lblOutPath.Text = "Output Path";
            // 
            // grpInput
            // 
            this.grpInput.BackColor = System.Drawing.Color.Gainsboro;
            this.grpInput.Controls.Add(this.btnBCFilePath);
            this.grpInput.Controls.Add(this.txBCFile);
            this.grpInput.Controls.Add(this.lblBCFile);
            this.grpInput.Controls.Add(this.txtR2Path);
            this.grpInput.Controls.Add(this.lblR2);
            this.grpInput.Controls.Add(this.btnR1Path);
            this.grpInput.Controls.Add(this.txtR1Path);
            this.grpInput.Controls.Add(this.lblR1);
            this.grpInput.Location = new System.Drawing.Point(13, 21);
            this.grpInput.Name = "grpInput";
            this.grpInput.Size = new System.Drawing.Size(712, 188);
            this.grpInput.TabIndex = 21;
            this.grpInput.TabStop = false;
            this.grpInput.Text = "Input";
            // 
            // btnBCFilePath
            // 
            this.btnBCFilePath.Enabled = false;
            this.btnBCFilePath.Location = new System.Drawing.Point(647, 147);
            this.btnBCFilePath.Name = "btnBCFilePath";
            this.btnBCFilePath.Size = new System.Drawing.Size(52, 23);
            this.btnBCFilePath.TabIndex = 12;
            this.btnBCFilePath.Text = "browse";
            this.btnBCFilePath.UseVisualStyleBackColor = true;
            this.btnBCFilePath.Click += new System.EventHandler(this.BtnBCFilePathClick);
            // 
            // txBCFile
            // 
            this.txBCFile.Location = new System.Drawing.Point(40, 147);
            this.txBCFile.Name = "txBCFile";
            this.txBCFile.Size = new System.Drawing.Size(580, 20);
            this.txBCFile.TabIndex = 11;
            // 
            // lblBCFile
            // 
            this.lblBCFile.Location = new System.Drawing.Point(37, 131);
            this.lblBCFile.Name = "lblBCFile";
            this.lblBCFile.Size = new System.Drawing.Size(100, 23);
            this.lblBCFile.TabIndex = 10;
            this.lblBCFile.Text = "Mapping File";
            // 
            // txtR2Path
            // 
            this.txtR2Path.Location = new System.Drawing.Point(40, 88);
            this.txtR2Path.Name = "txtR2Path";
            this.txtR2Path.Size = new System.Drawing.Size(580, 20);
            this.txtR2Path.TabIndex = 9;
            // 
            // lblR2
            // 
            this.lblR2.Location = new System.Drawing.Point(40, 70);
            this.lblR2.Name = "lblR2";
            this.lblR2.Size = new System.Drawing.Size(100, 23);
            this.lblR2.TabIndex = 8;
            this.lblR2.Text = "R2 File";
            // 
            // btnR1Path
            // 
            this.btnR1Path.Location = new System.Drawing.Point(644, 29);
            this.btnR1Path.Name = "btnR1Path";
            this.btnR1Path.Size = new System.Drawing.Size(52, 23);
            this.btnR1Path.TabIndex = 7;
            this.btnR1Path.Text = "browse";
            this.btnR1Path.UseVisualStyleBackColor = true;
            this.btnR1Path.Click += new System.EventHandler(this.BtnR1PathClick);
            // 
            // txtR1Path
            // 
            this.txtR1Path.Location = new System.Drawing.Point(40, 31);
            this.txtR1Path.Name = "txtR1Path";
            this.txtR1Path.Size = new System.Drawing.Size(580, 20);
            this.txtR1Path.TabIndex = 6;
            // 
            // lblR1
            // 
            this.lblR1.Location = new System.Drawing.Point(40, 10);
            this.lblR1.Name = "lblR1";
            this.lblR1.Size = new System.Drawing.Size(62, 18);
            this.lblR1.TabIndex = 5;
            this.lblR1.Text = "R1 File";
            // 
            // tabMultiplex
            // 
            this.tabMultiplex.BackColor = System.Drawing.Color.Silver;
            this.tabMultiplex.Controls.Add(this.btnMulti_Reset);
            this.tabMultiplex.Controls.Add(this.btnMulti_Execute);
            this.tabMultiplex.Controls.Add(this.grpMulti_Output);
            this.tabMultiplex.Controls.Add(this.grpMulti_Input);
            this.tabMultiplex.Location = new System.Drawing.Point(4, 22);
            this.tabMultiplex.Name = "tabMultiplex";
            this.tabMultiplex.Size = new System.Drawing.Size(739, 461);
            this.tabMultiplex.TabIndex = 1;
            this.tabMultiplex.Text = "Demultiplexed Seqs";
            // 
            // btnMulti_Reset
            // 
            this.btnMulti_Reset.Location = new System.Drawing.Point(423, 429);
            this.btnMulti_Reset.Name = "btnMulti_Reset";
            this.btnMulti_Reset.Size = new System.Drawing.Size(75, 23);
            this.btnMulti_Reset.TabIndex = 3;
            this.btnMulti_Reset.Text = "Reset";
            this.btnMulti_Reset.UseVisualStyleBackColor = true;
            this.btnMulti_Reset.Click += new System.EventHandler(this.btnMulti_Reset_Click);
            // 
            // btnMulti_Execute
            // 
            this.btnMulti_Execute.Location = new System.Drawing.Point(241, 429);
            this.btnMulti_Execute.Name = "btnMulti_Execute";
            this.btnMulti_Execute.Size = new System.Drawing.Size(75, 23);
            this.btnMulti_Execute.TabIndex = 2;
            this.btnMulti_Execute.Text = "Execute";
            this.btnMulti_Execute.UseVisualStyleBackColor = true;
            this.btnMulti_Execute.Click += new System.EventHandler(this.btnMulti_Execute_Click);
            // 
            // grpMulti_Output
            // 
            this.grpMulti_Output.BackColor = System.Drawing.Color.Gainsboro;
            this.grpMulti_Output.Controls.Add(this.chkMulti_Output_Rev);
            this.grpMulti_Output.Controls.Add(this.chkMulti_Output_Fwd);
            this.grpMulti_Output.Controls.Add(this.lblMulti_Output_Removal);
            this.grpMulti_Output.Controls.Add(this.radMulti_Output_Qiime2);
            this.grpMulti_Output.Controls.Add(this.radMulti_Output_Mothur);
            this.grpMulti_Output.Controls.Add(this.lblMulti_Output_Format);
            this.grpMulti_Output.Controls.Add(this.btnMulti_Output_Path);
            this.grpMulti_Output.Controls.Add(this.txtMulti_Output_Path);
            this.grpMulti_Output.Controls.Add(this.lblMulti_Output_Path);
            this.grpMulti_Output.Location = new System.Drawing.Point(15, 324);
            this.grpMulti_Output.Name = "grpMulti_Output";
            this.grpMulti_Output.Size = new System.Drawing.Size(707, 96);
            this.grpMulti_Output.TabIndex = 1;
            this.grpMulti_Output.TabStop = false;
            this.grpMulti_Output.Text = "Output";
            // 
            // chkMulti_Output_Rev
            // 
            this.chkMulti_Output_Rev.AutoSize = true;
            this.chkMulti_Output_Rev.Checked = true;
            this.chkMulti_Output_Rev.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMulti_Output_Rev.Location = new System.Drawing.Point(531, 71);
            this.chkMulti_Output_Rev.Name = "chkMulti_Output_Rev";
            this.chkMulti_Output_Rev.Size = new System.Drawing.Size(141, 17);
            this.chkMulti_Output_Rev.TabIndex = 14;
            this.chkMulti_Output_Rev.Text = "Remove Reverse Primer";
            this.chkMulti_Output_Rev.UseVisualStyleBackColor = true;
            // 
            // chkMulti_Output_Fwd
            // 
            this.chkMulti_Output_Fwd.AutoSize = true;
            this.chkMulti_Output_Fwd.Checked = true;
            this.chkMulti_Output_Fwd.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMulti_Output_Fwd.Location = new System.Drawing.Point(395, 71);
            this.chkMulti_Output_Fwd.Name = "chkMulti_Output_Fwd";
            this.chkMulti_Output_Fwd.Size = new System.Drawing.Size(130, 17);
            this.chkMulti_Output_Fwd.TabIndex = 13;
            this.chkMulti_Output_Fwd.Text = "Remove Linker Primer";
            this.chkMulti_Output_Fwd.UseVisualStyleBackColor = true;
            // 
            // lblMulti_Output_Removal
            // 
            this.lblMulti_Output_Removal.AutoSize = true;
            this.lblMulti_Output_Removal.Location = new System.Drawing.Point(308, 72);
            this.lblMulti_Output_Removal.Name = "lblMulti_Output_Removal";
            this.lblMulti_Output_Removal.Size = new System.Drawing.Size(81, 13);
            this.lblMulti_Output_Removal.TabIndex = 12;
            this.lblMulti_Output_Removal.Text = "Primer Removal";
            // 
            // radMulti_Output_Qiime2
            // 
            this.radMulti_Output_Qiime2.AutoSize = true;
            this.radMulti_Output_Qiime2.Location = new System.Drawing.Point(124, 70);
            this.radMulti_Output_Qiime2.Name = "radMulti_Output_Qiime2";
            this.radMulti_Output_Qiime2.Size = new System.Drawing.Size(57, 17);
            this.radMulti_Output_Qiime2.TabIndex = 11;
            this.radMulti_Output_Qiime2.TabStop = true;
            this.radMulti_Output_Qiime2.Text = "Qiime2";
            this.radMulti_Output_Qiime2.UseVisualStyleBackColor = true;
            // 
            // radMulti_Output_Mothur
            // 
            this.radMulti_Output_Mothur.AutoSize = true;
            this.radMulti_Output_Mothur.Location = new System.Drawing.Point(60, 70);
            this.radMulti_Output_Mothur.Name = "radMulti_Output_Mothur";
            this.radMulti_Output_Mothur.Size = new System.Drawing.Size(58, 17);
            this.radMulti_Output_Mothur.TabIndex = 10;
            this.radMulti_Output_Mothur.TabStop = true;
            this.radMulti_Output_Mothur.Text = "Mothur";
            this.radMulti_Output_Mothur.UseVisualStyleBackColor = true;
            // 
            // lblMulti_Output_Format
            // 
            this.lblMulti_Output_Format.AutoSize = true;
            this.lblMulti_Output_Format.Location = new System.Drawing.Point(15, 72);
            this.lblMulti_Output_Format.Name = "lblMulti_Output_Format";
            this.lblMulti_Output_Format.Size = new System.Drawing.Size(39, 13);
            this.lblMulti_Output_Format.TabIndex = 9;
            this.lblMulti_Output_Format.Text = "Format";
            // 
            // btnMulti_Output_Path
            // 
            this.btnMulti_Output_Path.Location = new System.Drawing.Point(617, 32);
            this.btnMulti_Output_Path.Name = "btnMulti_Output_Path";
            this.btnMulti_Output_Path.Size = new System.Drawing.Size(75, 23);
            this.btnMulti_Output_Path.TabIndex = 8;
            this.btnMulti_Output_Path.Text = "browse";
            this.btnMulti_Output_Path.UseVisualStyleBackColor = true;
            this.btnMulti_Output_Path.Click += new System.EventHandler(this.btnMulti_Output_Path_Click);
            // 
            // txtMulti_Output_Path
            // 
            this.txtMulti_Output_Path.Location = new System.Drawing.Point(18, 34);
            this.txtMulti_Output_Path.Name = "txtMulti_Output_Path";
            this.txtMulti_Output_Path.Size = new System.Drawing.Size(593, 20);
            this.txtMulti_Output_Path.TabIndex = 7;
            // 
            // lblMulti_Output_Path
            // 
            this.lblMulti_Output_Path.AutoSize = true;
            this.lblMulti_Output_Path.Location = new System.Drawing.Point(15, 18);
            this.lblMulti_Output_Path.Name = "lblMulti_Output_Path";
            this.lblMulti_Output_Path.Size = new System.Drawing.Size(64, 13);
            this.lblMulti_Output_Path.TabIndex = 6;
            this.lblMulti_Output_Path.Text = "Output Path";
            // 
            // grpMulti_Input
            // 
            this.grpMulti_Input.BackColor = System.Drawing.Color.Gainsboro;
            this.grpMulti_Input.Controls.Add(this.lstMulti_Input_SamFolders);
            this.grpMulti_Input.Controls.Add(this.lblMulti_Input_SamFolders);
            this.grpMulti_Input.Controls.Add(this.btnMulti_Input_Mapping);
            this.grpMulti_Input.Controls.Add(this.txtMulti_Input_Mapping);
            this.grpMulti_Input.Controls.Add(this.lblMulti_Input_Mapping);
            this.grpMulti_Input.Controls.Add(this.btnMulti_Input_ProfFolder);
            this.grpMulti_Input.Controls.Add(this.txtMulti_Input_ProfFolder);
            this.grpMulti_Input.Controls.Add(this.lblMulti_Input_ProfFolder);
            this.grpMulti_Input.Location = new System.Drawing.Point(15, 16);
            this.grpMulti_Input.Name = "grpMulti_Input";
            this.grpMulti_Input.Size = new System.Drawing.Size(707, 302);
            this.grpMulti_Input.TabIndex = 0;
            this.grpMulti_Input.TabStop = false;
            this.grpMulti_Input.Text = "Input";
            // 
            // lstMulti_Input_SamFolders
            // 
            this.lstMulti_Input_SamFolders.FormattingEnabled = true;
            this.lstMulti_Input_SamFolders.Location = new System.Drawing.Point(27, 129);
            this.lstMulti_Input_SamFolders.Name = "lstMulti_Input_SamFolders";
            this.lstMulti_Input_SamFolders.Size = new System.Drawing.Size(674, 160);
            this.lstMulti_Input_SamFolders.TabIndex = 7;
            // 
            // lblMulti_Input_SamFolders
            // 
            this.lblMulti_Input_SamFolders.AutoSize = true;
            this.lblMulti_Input_SamFolders.Location = new System.Drawing.Point(24, 113);
            this.lblMulti_Input_SamFolders.Name = "lblMulti_Input_SamFolders";
            this.lblMulti_Input_SamFolders.Size = new System.Drawing.Size(79, 13);
            this.lblMulti_Input_SamFolders.TabIndex = 6;
            this.lblMulti_Input_SamFolders.Text = "Sample Folders";
            // 
            // btnMulti_Input_Mapping
            // 
            this.btnMulti_Input_Mapping.Location = new System.Drawing.Point(626, 79);
            this.btnMulti_Input_Mapping.Name = "btnMulti_Input_Mapping";
            this.btnMulti_Input_Mapping.Size = new System.Drawing.Size(75, 23);
            this.btnMulti_Input_Mapping.TabIndex = 5;
            this.btnMulti_Input_Mapping.Text = "browse";
            this.btnMulti_Input_Mapping.UseVisualStyleBackColor = true;
            this.btnMulti_Input_Mapping.Click += new System.EventHandler(this.btnMulti_Input_Mapping_Click);
            // 
            // txtMulti_Input_Mapping
            // 
            this.txtMulti_Input_Mapping.Location = new System.Drawing.Point(27, 81);
            this.txtMulti_Input_Mapping.Name = "txtMulti_Input_Mapping";
            this.txtMulti_Input_Mapping.Size = new System.Drawing.Size(593, 20);
            this.txtMulti_Input_Mapping.TabIndex = 4;
            // 
            // lblMulti_Input_Mapping
            // 
            this.lblMulti_Input_Mapping.AutoSize = true;
            this.lblMulti_Input_Mapping.Location = new System.Drawing.Point(24, 65);
            this.lblMulti_Input_Mapping.Name = "lblMulti_Input_Mapping";
            this.lblMulti_Input_Mapping.Size = new System.Drawing.Size(67, 13);
            this.lblMulti_Input_Mapping.TabIndex = 3;
            this.lblMulti_Input_Mapping.Text = "Mapping File";
            // 
            // btnMulti_Input_ProfFolder
            // 
            this.btnMulti_Input_ProfFolder.Location = new System.Drawing.Point(626, 34);
            this.btnMulti_Input_ProfFolder.Name = "btnMulti_Input_ProfFolder";
            this.btnMulti_Input_ProfFolder.Size = new System.Drawing.Size(75, 23);
            this.btnMulti_Input_ProfFolder.TabIndex = 2;
            this.btnMulti_Input_ProfFolder.Text = "browse";
            this.btnMulti_Input_ProfFolder.UseVisualStyleBackColor = true;
            this.btnMulti_Input_ProfFolder.Click += new System.EventHandler(this.btnMulti_Input_ProfFolder_Click);
            // 
            // txtMulti_Input_ProfFolder
            // 
            this.txtMulti_Input_ProfFolder.Location = new System.Drawing.Point(27, 36);
            this.txtMulti_Input_ProfFolder.Name = "txtMulti_Input_ProfFolder";
            this.txtMulti_Input_ProfFolder.Size = new System.Drawing.Size(593, 20);
            this.txtMulti_Input_ProfFolder.TabIndex = 1;
            // 
            // lblMulti_Input_ProfFolder
            // 
            this.lblMulti_Input_ProfFolder.AutoSize = true;
            this.lblMulti_Input_ProfFolder.Location = new System.Drawing.Point(24, 20);
            this.lblMulti_Input_ProfFolder.Name = "lblMulti_Input_ProfFolder";
            this.lblMulti_Input_ProfFolder.Size = new System.Drawing.Size(72, 13);
            this.lblMulti_Input_ProfFolder.TabIndex = 0;
            this.lblMulti_Input_ProfFolder.Text = "Project Folder";
            // 
            // txtFileType
            // 
            this.txtFileType.BackColor = System.Drawing.Color.Gainsboro;
            this.txtFileType.Location = new System.Drawing.Point(765, 62);
            this.txtFileType.Multiline = true;
            this.txtFileType.Name = "txtFileType";
            this.txtFileType.Size = new System.Drawing.Size(179, 259);
            this.txtFileType.TabIndex = 22;
            this.txtFileType.Visible = false;
            // 
            // lblHelp
            // 
            this.lblHelp.AutoSize = true;
            this.lblHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHelp.ForeColor = System.Drawing.Color.Red;
            this.lblHelp.Location = new System.Drawing.Point(339, 35);
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.Size = new System.Drawing.Size(273, 17);
            this.lblHelp.TabIndex = 23;
            this.lblHelp.Text = "Please use the HELP function above";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.ClientSize = new System.Drawing.Size(956, 565);
            this.Controls.Add(this.lblHelp);
            this.Controls.Add(this.txtFileType);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.picPRIBEVIO);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = "FASTqProcessor ";
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseClick);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPRIBEVIO)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabProcessiing.ResumeLayout(false);
            this.grpMothurOptions.ResumeLayout(false);
            this.grpMothurOptions.PerformLayout();
            this.grpOutput.ResumeLayout(false);
            this.grpOutput.PerformLayout();
            this.grpInput.ResumeLayout(false);
            this.grpInput.PerformLayout();
            this.tabMultiplex.ResumeLayout(false);
            this.grpMulti_Output.ResumeLayout(false);
            this.grpMulti_Output.PerformLayout();
            this.grpMulti_Input.ResumeLayout(false);
            this.grpMulti_Input.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
