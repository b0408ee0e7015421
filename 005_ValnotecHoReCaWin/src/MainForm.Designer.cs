namespace Valnotec.HoReCa.Win
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabImpostazioni = new System.Windows.Forms.TabPage();
            this.tabElaborazione = new System.Windows.Forms.TabPage();
            this.tabRiepilogo = new System.Windows.Forms.TabPage();
            this.tabErrori = new System.Windows.Forms.TabPage();
            this.grpWHS = new System.Windows.Forms.GroupBox();
            this.lblCodiceWHS = new System.Windows.Forms.Label();
            this.txtCodiceWHS = new System.Windows.Forms.TextBox();
            this.lblRagioneSocialeWHS = new System.Windows.Forms.Label();
            this.txtRagioneSocialeWHS = new System.Windows.Forms.TextBox();
            this.lblTipoWHS = new System.Windows.Forms.Label();
            this.txtTipoWHS = new System.Windows.Forms.TextBox();
            this.grpPeriodo = new System.Windows.Forms.GroupBox();
            this.lblMonthOffsetBegin = new System.Windows.Forms.Label();
            this.numMonthOffsetBegin = new System.Windows.Forms.NumericUpDown();
            this.lblMonthOffsetEnd = new System.Windows.Forms.Label();
            this.numMonthOffsetEnd = new System.Windows.Forms.NumericUpDown();
            this.grpArchivio = new System.Windows.Forms.GroupBox();
            this.lblFileSentArchive = new System.Windows.Forms.Label();
            this.txtFileSentArchive = new System.Windows.Forms.TextBox();
            this.grpAzure = new System.Windows.Forms.GroupBox();
            this.lblAzureSASConnectionString = new System.Windows.Forms.Label();
            this.txtAzureSASConnectionString = new System.Windows.Forms.TextBox();
            this.lblAzureClientId = new System.Windows.Forms.Label();
            this.txtAzureClientId = new System.Windows.Forms.TextBox();
            this.lblAzureTenantId = new System.Windows.Forms.Label();
            this.txtAzureTenantId = new System.Windows.Forms.TextBox();
            this.lblAzureScope = new System.Windows.Forms.Label();
            this.txtAzureScope = new System.Windows.Forms.TextBox();
            this.lblBaseUrlBackEndMtls = new System.Windows.Forms.Label();
            this.txtBaseUrlBackEndMtls = new System.Windows.Forms.TextBox();
            this.lblBaseUrlBackEndJwt = new System.Windows.Forms.Label();
            this.txtBaseUrlBackEndJwt = new System.Windows.Forms.TextBox();
            this.grpConnettore = new System.Windows.Forms.GroupBox();
            this.lblConnector = new System.Windows.Forms.Label();
            this.cmbConnector = new System.Windows.Forms.ComboBox();
            this.pnlConnectorSettings = new System.Windows.Forms.Panel();
            this.grpCampi = new System.Windows.Forms.GroupBox();
            this.lblFieldStoreFormat = new System.Windows.Forms.Label();
            this.cmbFieldStoreFormat = new System.Windows.Forms.ComboBox();
            this.lblFieldCategoriaProdotto = new System.Windows.Forms.Label();
            this.cmbFieldCategoriaProdotto = new System.Windows.Forms.ComboBox();
            this.lblFieldDescrizioneCategoriaProdotto = new System.Windows.Forms.Label();
            this.cmbFieldDescrizioneCategoriaProdotto = new System.Windows.Forms.ComboBox();
            this.lblFieldCodiceBrand = new System.Windows.Forms.Label();
            this.cmbFieldCodiceBrand = new System.Windows.Forms.ComboBox();
            this.lblFieldDescrizioneBrand = new System.Windows.Forms.Label();
            this.cmbFieldDescrizioneBrand = new System.Windows.Forms.ComboBox();
            this.grpOscuramento = new System.Windows.Forms.GroupBox();
            this.lblObfuscationAnagraficaPV = new System.Windows.Forms.Label();
            this.cmbObfuscationAnagraficaPV = new System.Windows.Forms.ComboBox();
            this.lblObfuscationIndirizzoPV = new System.Windows.Forms.Label();
            this.cmbObfuscationIndirizzoPV = new System.Windows.Forms.ComboBox();
            this.lblObfuscationArticoloProduttore = new System.Windows.Forms.Label();
            this.cmbObfuscationArticoloProduttore = new System.Windows.Forms.ComboBox();
            this.lblObfuscationArticoloWHS = new System.Windows.Forms.Label();
            this.cmbObfuscationArticoloWHS = new System.Windows.Forms.ComboBox();
            this.lblObfuscationCodiceEAN = new System.Windows.Forms.Label();
            this.cmbObfuscationCodiceEAN = new System.Windows.Forms.ComboBox();
            this.lblObfuscationImportoVendita = new System.Windows.Forms.Label();
            this.cmbObfuscationImportoVendita = new System.Windows.Forms.ComboBox();
            this.btnSalva = new System.Windows.Forms.Button();
            this.lblBegin = new System.Windows.Forms.Label();
            this.numBegin = new System.Windows.Forms.NumericUpDown();
            this.lblEnd = new System.Windows.Forms.Label();
            this.numEnd = new System.Windows.Forms.NumericUpDown();
            this.chkImportOnly = new System.Windows.Forms.CheckBox();
            this.btnAvvia = new System.Windows.Forms.Button();
            this.gridRiepilogo = new System.Windows.Forms.DataGridView();
            this.btnEsportaDati = new System.Windows.Forms.Button();
            this.btnEsportaRiepilogo = new System.Windows.Forms.Button();
            this.gridErrori = new System.Windows.Forms.DataGridView();
            this.btnEsportaErrori = new System.Windows.Forms.Button();
            this.saveExcelDialog = new System.Windows.Forms.SaveFileDialog();
            this.tabMain.SuspendLayout();
            this.tabImpostazioni.SuspendLayout();
            this.tabElaborazione.SuspendLayout();
            this.tabRiepilogo.SuspendLayout();
            this.tabErrori.SuspendLayout();
            this.grpWHS.SuspendLayout();
            this.grpPeriodo.SuspendLayout();
            this.grpArchivio.SuspendLayout();
            this.grpAzure.SuspendLayout();
            this.grpConnettore.SuspendLayout();
            this.pnlConnectorSettings.SuspendLayout();
            this.grpCampi.SuspendLayout();
            this.grpOscuramento.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMonthOffsetBegin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMonthOffsetEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBegin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRiepilogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridErrori)).BeginInit();
            this.SuspendLayout();
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tabImpostazioni);
            this.tabMain.Controls.Add(this.tabElaborazione);
            this.tabMain.Controls.Add(this.tabRiepilogo);
            this.tabMain.Controls.Add(this.tabErrori);
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 0);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(952, 648);
            this.tabMain.TabIndex = 0;
            // 
            // tabImpostazioni
            // 
            this.tabImpostazioni.Controls.Add(this.grpWHS);
            this.tabImpostazioni.Controls.Add(this.grpPeriodo);
            this.tabImpostazioni.Controls.Add(this.grpArchivio);
            this.tabImpostazioni.Controls.Add(this.grpAzure);
            this.tabImpostazioni.Controls.Add(this.grpConnettore);
            this.tabImpostazioni.Controls.Add(this.grpCampi);
            this.tabImpostazioni.Controls.Add(this.grpOscuramento);
            this.tabImpostazioni.Controls.Add(this.btnSalva);
            this.tabImpostazioni.AutoScroll = true;
            this.tabImpostazioni.Location = new System.Drawing.Point(4, 22);
            this.tabImpostazioni.Name = "tabImpostazioni";
            this.tabImpostazioni.Padding = new System.Windows.Forms.Padding(3);
            this.tabImpostazioni.Size = new System.Drawing.Size(944, 622);
            this.tabImpostazioni.TabIndex = 0;
            this.tabImpostazioni.Text = "Impostazioni";
            this.tabImpostazioni.UseVisualStyleBackColor = true;
            // 
            // tabElaborazione
            // 
            this.tabElaborazione.Controls.Add(this.lblBegin);
            this.tabElaborazione.Controls.Add(this.numBegin);
            this.tabElaborazione.Controls.Add(this.lblEnd);
            this.tabElaborazione.Controls.Add(this.numEnd);
            this.tabElaborazione.Controls.Add(this.chkImportOnly);
            this.tabElaborazione.Controls.Add(this.btnAvvia);
            this.tabElaborazione.Location = new System.Drawing.Point(4, 22);
            this.tabElaborazione.Name = "tabElaborazione";
            this.tabElaborazione.Padding = new System.Windows.Forms.Padding(3);
            this.tabElaborazione.Size = new System.Drawing.Size(944, 622);
            this.tabElaborazione.TabIndex = 1;
            this.tabElaborazione.Text = "Elaborazione";
            this.tabElaborazione.UseVisualStyleBackColor = true;
            // 
            // tabRiepilogo
            // 
            this.tabRiepilogo.Controls.Add(this.gridRiepilogo);
            this.tabRiepilogo.Controls.Add(this.btnEsportaDati);
            this.tabRiepilogo.Controls.Add(this.btnEsportaRiepilogo);
            this.tabRiepilogo.Location = new System.Drawing.Point(4, 22);
            this.tabRiepilogo.Name = "tabRiepilogo";
            this.tabRiepilogo.Padding = new System.Windows.Forms.Padding(3);
            this.tabRiepilogo.Size = new System.Drawing.Size(944, 622);
            this.tabRiepilogo.TabIndex = 2;
            this.tabRiepilogo.Text = "Riepilogo";
            this.tabRiepilogo.UseVisualStyleBackColor = true;
            // 
            // tabErrori
            // 
            this.tabErrori.Controls.Add(this.gridErrori);
            this.tabErrori.Controls.Add(this.btnEsportaErrori);
            this.tabErrori.Location = new System.Drawing.Point(4, 22);
            this.tabErrori.Name = "tabErrori";
            this.tabErrori.Padding = new System.Windows.Forms.Padding(3);
            this.tabErrori.Size = new System.Drawing.Size(944, 622);
            this.tabErrori.TabIndex = 3;
            this.tabErrori.Text = "Errori";
            this.tabErrori.UseVisualStyleBackColor = true;
            // 
            // grpWHS
            // 
            this.grpWHS.Controls.Add(this.lblCodiceWHS);
            this.grpWHS.Controls.Add(this.txtCodiceWHS);
            this.grpWHS.Controls.Add(this.lblRagioneSocialeWHS);
            this.grpWHS.Controls.Add(this.txtRagioneSocialeWHS);
            this.grpWHS.Controls.Add(this.lblTipoWHS);
            this.grpWHS.Controls.Add(this.txtTipoWHS);
            this.grpWHS.Location = new System.Drawing.Point(8, 8);
            this.grpWHS.Name = "grpWHS";
            this.grpWHS.Size = new System.Drawing.Size(420, 110);
            this.grpWHS.TabIndex = 0;
            this.grpWHS.TabStop = false;
            this.grpWHS.Text = "Dati WHS";
            // 
            // lblCodiceWHS
            // 
            this.lblCodiceWHS.AutoSize = true;
            this.lblCodiceWHS.Location = new System.Drawing.Point(12, 25);
            this.lblCodiceWHS.Name = "lblCodiceWHS";
            this.lblCodiceWHS.Size = new System.Drawing.Size(70, 13);
            this.lblCodiceWHS.TabIndex = 0;
            this.lblCodiceWHS.Text = "Codice WHS:";
            // 
            // txtCodiceWHS
            // 
            this.txtCodiceWHS.Location = new System.Drawing.Point(160, 22);
            this.txtCodiceWHS.Name = "txtCodiceWHS";
            this.txtCodiceWHS.Size = new System.Drawing.Size(244, 20);
            this.txtCodiceWHS.TabIndex = 1;
            this.txtCodiceWHS.TextChanged += new System.EventHandler(this.OnSettingChanged);
            // 
            // lblRagioneSocialeWHS
            // 
            this.lblRagioneSocialeWHS.AutoSize = true;
            this.lblRagioneSocialeWHS.Location = new System.Drawing.Point(12, 52);
            this.lblRagioneSocialeWHS.Name = "lblRagioneSocialeWHS";
            this.lblRagioneSocialeWHS.Size = new System.Drawing.Size(124, 13);
            this.lblRagioneSocialeWHS.TabIndex = 2;
            this.lblRagioneSocialeWHS.Text = "Ragione sociale WHS:";
            // 
            // txtRagioneSocialeWHS
            // 
            this.txtRagioneSocialeWHS.Location = new System.Drawing.Point(160, 49);
            this.txtRagioneSocialeWHS.Name = "txtRagioneSocialeWHS";
            this.txtRagioneSocialeWHS.Size = new System.Drawing.Size(244, 20);
            this.txtRagioneSocialeWHS.TabIndex = 3;
            this.txtRagioneSocialeWHS.TextChanged += new System.EventHandler(this.OnSettingChanged);
            // 
            // lblTipoWHS
            // 
            this.lblTipoWHS.AutoSize = true;
            this.lblTipoWHS.Location = new System.Drawing.Point(12, 79);
            this.lblTipoWHS.Name = "lblTipoWHS";
            this.lblTipoWHS.Size = new System.Drawing.Size(58, 13);
            this.lblTipoWHS.TabIndex = 4;
            this.lblTipoWHS.Text = "Tipo WHS:";
            // 
            // txtTipoWHS
            // 
            this.txtTipoWHS.Location = new System.Drawing.Point(160, 76);
            this.txtTipoWHS.Name = "txtTipoWHS";
            this.txtTipoWHS.Size = new System.Drawing.Size(244, 20);
            this.txtTipoWHS.TabIndex = 5;
            this.txtTipoWHS.TextChanged += new System.EventHandler(this.OnSettingChanged);
            // 
            // grpPeriodo
            // 
            this.grpPeriodo.Controls.Add(this.lblMonthOffsetBegin);
            this.grpPeriodo.Controls.Add(this.numMonthOffsetBegin);
            this.grpPeriodo.Controls.Add(this.lblMonthOffsetEnd);
            this.grpPeriodo.Controls.Add(this.numMonthOffsetEnd);
            this.grpPeriodo.Location = new System.Drawing.Point(8, 124);
            this.grpPeriodo.Name = "grpPeriodo";
            this.grpPeriodo.Size = new System.Drawing.Size(420, 82);
            this.grpPeriodo.TabIndex = 1;
            this.grpPeriodo.TabStop = false;
            this.grpPeriodo.Text = "Periodo (mesi rispetto al mese corrente)";
            // 
            // lblMonthOffsetBegin
            // 
            this.lblMonthOffsetBegin.AutoSize = true;
            this.lblMonthOffsetBegin.Location = new System.Drawing.Point(12, 25);
            this.lblMonthOffsetBegin.Name = "lblMonthOffsetBegin";
            this.lblMonthOffsetBegin.Size = new System.Drawing.Size(88, 13);
            this.lblMonthOffsetBegin.TabIndex = 0;
            this.lblMonthOffsetBegin.Text = "Mese iniziale:";
            // 
            // numMonthOffsetBegin
            // 
            this.numMonthOffsetBegin.Location = new System.Drawing.Point(160, 23);
            this.numMonthOffsetBegin.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.numMonthOffsetBegin.Minimum = new decimal(new int[] { 999, 0, 0, -2147483648 });
            this.numMonthOffsetBegin.Name = "numMonthOffsetBegin";
            this.numMonthOffsetBegin.Size = new System.Drawing.Size(60, 20);
            this.numMonthOffsetBegin.TabIndex = 1;
            this.numMonthOffsetBegin.ValueChanged += new System.EventHandler(this.OnSettingChanged);
            // 
            // lblMonthOffsetEnd
            // 
            this.lblMonthOffsetEnd.AutoSize = true;
            this.lblMonthOffsetEnd.Location = new System.Drawing.Point(12, 52);
            this.lblMonthOffsetEnd.Name = "lblMonthOffsetEnd";
            this.lblMonthOffsetEnd.Size = new System.Drawing.Size(76, 13);
            this.lblMonthOffsetEnd.TabIndex = 2;
            this.lblMonthOffsetEnd.Text = "Mese finale:";
            // 
            // numMonthOffsetEnd
            // 
            this.numMonthOffsetEnd.Location = new System.Drawing.Point(160, 50);
            this.numMonthOffsetEnd.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.numMonthOffsetEnd.Minimum = new decimal(new int[] { 999, 0, 0, -2147483648 });
            this.numMonthOffsetEnd.Name = "numMonthOffsetEnd";
            this.numMonthOffsetEnd.Size = new System.Drawing.Size(60, 20);
            this.numMonthOffsetEnd.TabIndex = 3;
            this.numMonthOffsetEnd.ValueChanged += new System.EventHandler(this.OnSettingChanged);
            // 
            // grpArchivio
            // 
            this.grpArchivio.Controls.Add(this.lblFileSentArchive);
            this.grpArchivio.Controls.Add(this.txtFileSentArchive);
            this.grpArchivio.Location = new System.Drawing.Point(8, 212);
            this.grpArchivio.Name = "grpArchivio";
            this.grpArchivio.Size = new System.Drawing.Size(420, 56);
            this.grpArchivio.TabIndex = 2;
            this.grpArchivio.TabStop = false;
            this.grpArchivio.Text = "Archivio";
            // 
            // lblFileSentArchive
            // 
            this.lblFileSentArchive.AutoSize = true;
            this.lblFileSentArchive.Location = new System.Drawing.Point(12, 25);
            this.lblFileSentArchive.Name = "lblFileSentArchive";
            this.lblFileSentArchive.Size = new System.Drawing.Size(136, 13);
            this.lblFileSentArchive.TabIndex = 0;
            this.lblFileSentArchive.Text = "Cartella file inviati:";
            // 
            // txtFileSentArchive
            // 
            this.txtFileSentArchive.Location = new System.Drawing.Point(160, 22);
            this.txtFileSentArchive.Name = "txtFileSentArchive";
            this.txtFileSentArchive.Size = new System.Drawing.Size(244, 20);
            this.txtFileSentArchive.TabIndex = 1;
            this.txtFileSentArchive.TextChanged += new System.EventHandler(this.OnSettingChanged);
            // 
            // grpAzure
            // 
            this.grpAzure.Controls.Add(this.lblAzureSASConnectionString);
            this.grpAzure.Controls.Add(this.txtAzureSASConnectionString);
            this.grpAzure.Controls.Add(this.lblAzureClientId);
            this.grpAzure.Controls.Add(this.txtAzureClientId);
            this.grpAzure.Controls.Add(this.lblAzureTenantId);
            this.grpAzure.Controls.Add(this.txtAzureTenantId);
            this.grpAzure.Controls.Add(this.lblAzureScope);
            this.grpAzure.Controls.Add(this.txtAzureScope);
            this.grpAzure.Controls.Add(this.lblBaseUrlBackEndMtls);
            this.grpAzure.Controls.Add(this.txtBaseUrlBackEndMtls);
            this.grpAzure.Controls.Add(this.lblBaseUrlBackEndJwt);
            this.grpAzure.Controls.Add(this.txtBaseUrlBackEndJwt);
            this.grpAzure.Location = new System.Drawing.Point(8, 274);
            this.grpAzure.Name = "grpAzure";
            this.grpAzure.Size = new System.Drawing.Size(420, 190);
            this.grpAzure.TabIndex = 3;
            this.grpAzure.TabStop = false;
            this.grpAzure.Text = "Azure e registrazione dispositivo";
            // 
            // lblAzureSASConnectionString
            // 
            this.lblAzureSASConnectionString.AutoSize = true;
            this.lblAzureSASConnectionString.Location = new System.Drawing.Point(12, 25);
            this.lblAzureSASConnectionString.Name = "lblAzureSASConnectionString";
            this.lblAzureSASConnectionString.Size = new System.Drawing.Size(136, 13);
            this.lblAzureSASConnectionString.TabIndex = 0;
            this.lblAzureSASConnectionString.Text = "Connessione SAS Azure:";
            // 
            // txtAzureSASConnectionString
            // 
            this.txtAzureSASConnectionString.Location = new System.Drawing.Point(160, 22);
            this.txtAzureSASConnectionString.Name = "txtAzureSASConnectionString";
            this.txtAzureSASConnectionString.Size = new System.Drawing.Size(244, 20);
            this.txtAzureSASConnectionString.TabIndex = 1;
            this.txtAzureSASConnectionString.TextChanged += new System.EventHandler(this.OnSettingChanged);
            // 
            // lblAzureClientId
            // 
            this.lblAzureClientId.AutoSize = true;
            this.lblAzureClientId.Location = new System.Drawing.Point(12, 52);
            this.lblAzureClientId.Name = "lblAzureClientId";
            this.lblAzureClientId.Size = new System.Drawing.Size(100, 13);
            this.lblAzureClientId.TabIndex = 2;
            this.lblAzureClientId.Text = "Azure Client Id:";
            // 
            // txtAzureClientId
            // 
            this.txtAzureClientId.Location = new System.Drawing.Point(160, 49);
            this.txtAzureClientId.Name = "txtAzureClientId";
            this.txtAzureClientId.Size = new System.Drawing.Size(244, 20);
            this.txtAzureClientId.TabIndex = 3;
            this.txtAzureClientId.TextChanged += new System.EventHandler(this.OnSettingChanged);
            // 
            // lblAzureTenantId
            // 
            this.lblAzureTenantId.AutoSize = true;
            this.lblAzureTenantId.Location = new System.Drawing.Point(12, 79);
            this.lblAzureTenantId.Name = "lblAzureTenantId";
            this.lblAzureTenantId.Size = new System.Drawing.Size(100, 13);
            this.lblAzureTenantId.TabIndex = 4;
            this.lblAzureTenantId.Text = "Azure Tenant Id:";
            // 
            // txtAzureTenantId
            // 
            this.txtAzureTenantId.Location = new System.Drawing.Point(160, 76);
            this.txtAzureTenantId.Name = "txtAzureTenantId";
            this.txtAzureTenantId.Size = new System.Drawing.Size(244, 20);
            this.txtAzureTenantId.TabIndex = 5;
            this.txtAzureTenantId.TextChanged += new System.EventHandler(this.OnSettingChanged);
            // 
            // lblAzureScope
            // 
            this.lblAzureScope.AutoSize = true;
            this.lblAzureScope.Location = new System.Drawing.Point(12, 106);
            this.lblAzureScope.Name = "lblAzureScope";
            this.lblAzureScope.Size = new System.Drawing.Size(76, 13);
            this.lblAzureScope.TabIndex = 6;
            this.lblAzureScope.Text = "Azure Scope:";
            // 
            // txtAzureScope
            // 
            this.txtAzureScope.Location = new System.Drawing.Point(160, 103);
            this.txtAzureScope.Name = "txtAzureScope";
            this.txtAzureScope.Size = new System.Drawing.Size(244, 20);
            this.txtAzureScope.TabIndex = 7;
            this.txtAzureScope.TextChanged += new System.EventHandler(this.OnSettingChanged);
            // 
            // lblBaseUrlBackEndMtls
            // 
            this.lblBaseUrlBackEndMtls.AutoSize = true;
            this.lblBaseUrlBackEndMtls.Location = new System.Drawing.Point(12, 133);
            this.lblBaseUrlBackEndMtls.Name = "lblBaseUrlBackEndMtls";
            this.lblBaseUrlBackEndMtls.Size = new System.Drawing.Size(112, 13);
            this.lblBaseUrlBackEndMtls.TabIndex = 8;
            this.lblBaseUrlBackEndMtls.Text = "URL servizio mTLS:";
            // 
            // txtBaseUrlBackEndMtls
            // 
            this.txtBaseUrlBackEndMtls.Location = new System.Drawing.Point(160, 130);
            this.txtBaseUrlBackEndMtls.Name = "txtBaseUrlBackEndMtls";
            this.txtBaseUrlBackEndMtls.Size = new System.Drawing.Size(244, 20);
            this.txtBaseUrlBackEndMtls.TabIndex = 9;
            this.txtBaseUrlBackEndMtls.TextChanged += new System.EventHandler(this.OnSettingChanged);
            // 
            // lblBaseUrlBackEndJwt
            // 
            this.lblBaseUrlBackEndJwt.AutoSize = true;
            this.lblBaseUrlBackEndJwt.Location = new System.Drawing.Point(12, 160);
            this.lblBaseUrlBackEndJwt.Name = "lblBaseUrlBackEndJwt";
            this.lblBaseUrlBackEndJwt.Size = new System.Drawing.Size(106, 13);
            this.lblBaseUrlBackEndJwt.TabIndex = 10;
            this.lblBaseUrlBackEndJwt.Text = "URL servizio JWT:";
            // 
            // txtBaseUrlBackEndJwt
            // 
            this.txtBaseUrlBackEndJwt.Location = new System.Drawing.Point(160, 157);
            this.txtBaseUrlBackEndJwt.Name = "txtBaseUrlBackEndJwt";
            this.txtBaseUrlBackEndJwt.Size = new System.Drawing.Size(244, 20);
            this.txtBaseUrlBackEndJwt.TabIndex = 11;
            this.txtBaseUrlBackEndJwt.TextChanged += new System.EventHandler(this.OnSettingChanged);
            // 
            // grpConnettore
            // 
            this.grpConnettore.Controls.Add(this.lblConnector);
            this.grpConnettore.Controls.Add(this.cmbConnector);
            this.grpConnettore.Controls.Add(this.pnlConnectorSettings);
            this.grpConnettore.Location = new System.Drawing.Point(436, 8);
            this.grpConnettore.Name = "grpConnettore";
            this.grpConnettore.Size = new System.Drawing.Size(500, 282);
            this.grpConnettore.TabIndex = 4;
            this.grpConnettore.TabStop = false;
            this.grpConnettore.Text = "Connettore dati";
            // 
            // lblConnector
            // 
            this.lblConnector.AutoSize = true;
            this.lblConnector.Location = new System.Drawing.Point(12, 25);
            this.lblConnector.Name = "lblConnector";
            this.lblConnector.Size = new System.Drawing.Size(70, 13);
            this.lblConnector.TabIndex = 0;
            this.lblConnector.Text = "Connettore:";
            // 
            // cmbConnector
            // 
            this.cmbConnector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbConnector.FormattingEnabled = true;
            this.cmbConnector.Location = new System.Drawing.Point(100, 22);
            this.cmbConnector.Name = "cmbConnector";
            this.cmbConnector.Size = new System.Drawing.Size(388, 21);
            this.cmbConnector.TabIndex = 1;
            this.cmbConnector.SelectionChangeCommitted += new System.EventHandler(this.cmbConnector_SelectionChangeCommitted);
            // 
            // pnlConnectorSettings
            // 
            this.pnlConnectorSettings.AutoScroll = true;
            this.pnlConnectorSettings.Location = new System.Drawing.Point(6, 50);
            this.pnlConnectorSettings.Name = "pnlConnectorSettings";
            this.pnlConnectorSettings.Size = new System.Drawing.Size(488, 226);
            this.pnlConnectorSettings.TabIndex = 2;
            // 
            // grpCampi
            // 
            this.grpCampi.Controls.Add(this.lblFieldStoreFormat);
            this.grpCampi.Controls.Add(this.cmbFieldStoreFormat);
            this.grpCampi.Controls.Add(this.lblFieldCategoriaProdotto);
            this.grpCampi.Controls.Add(this.cmbFieldCategoriaProdotto);
            this.grpCampi.Controls.Add(this.lblFieldDescrizioneCategoriaProdotto);
            this.grpCampi.Controls.Add(this.cmbFieldDescrizioneCategoriaProdotto);
            this.grpCampi.Controls.Add(this.lblFieldCodiceBrand);
            this.grpCampi.Controls.Add(this.cmbFieldCodiceBrand);
            this.grpCampi.Controls.Add(this.lblFieldDescrizioneBrand);
            this.grpCampi.Controls.Add(this.cmbFieldDescrizioneBrand);
            this.grpCampi.Location = new System.Drawing.Point(436, 296);
            this.grpCampi.Name = "grpCampi";
            this.grpCampi.Size = new System.Drawing.Size(500, 168);
            this.grpCampi.TabIndex = 5;
            this.grpCampi.TabStop = false;
            this.grpCampi.Text = "Campi del connettore";
            // 
            // lblFieldStoreFormat
            // 
            this.lblFieldStoreFormat.AutoSize = true;
            this.lblFieldStoreFormat.Location = new System.Drawing.Point(12, 25);
            this.lblFieldStoreFormat.Name = "lblFieldStoreFormat";
            this.lblFieldStoreFormat.Size = new System.Drawing.Size(136, 13);
            this.lblFieldStoreFormat.TabIndex = 0;
            this.lblFieldStoreFormat.Text = "Formato punto vendita:";
            // 
            // cmbFieldStoreFormat
            // 
            this.cmbFieldStoreFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFieldStoreFormat.FormattingEnabled = true;
            this.cmbFieldStoreFormat.Location = new System.Drawing.Point(200, 22);
            this.cmbFieldStoreFormat.Name = "cmbFieldStoreFormat";
            this.cmbFieldStoreFormat.Size = new System.Drawing.Size(288, 21);
            this.cmbFieldStoreFormat.TabIndex = 1;
            this.cmbFieldStoreFormat.SelectionChangeCommitted += new System.EventHandler(this.OnSettingChanged);
            // 
            // lblFieldCategoriaProdotto
            // 
            this.lblFieldCategoriaProdotto.AutoSize = true;
            this.lblFieldCategoriaProdotto.Location = new System.Drawing.Point(12, 53);
            this.lblFieldCategoriaProdotto.Name = "lblFieldCategoriaProdotto";
            this.lblFieldCategoriaProdotto.Size = new System.Drawing.Size(118, 13);
            this.lblFieldCategoriaProdotto.TabIndex = 2;
            this.lblFieldCategoriaProdotto.Text = "Categoria prodotto:";
            // 
            // cmbFieldCategoriaProdotto
            // 
            this.cmbFieldCategoriaProdotto.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFieldCategoriaProdotto.FormattingEnabled = true;
            this.cmbFieldCategoriaProdotto.Location = new System.Drawing.Point(200, 50);
            this.cmbFieldCategoriaProdotto.Name = "cmbFieldCategoriaProdotto";
            this.cmbFieldCategoriaProdotto.Size = new System.Drawing.Size(288, 21);
            this.cmbFieldCategoriaProdotto.TabIndex = 3;
            this.cmbFieldCategoriaProdotto.SelectionChangeCommitted += new System.EventHandler(this.OnSettingChanged);
            // 
            // lblFieldDescrizioneCategoriaProdotto
            // 
            this.lblFieldDescrizioneCategoriaProdotto.AutoSize = true;
            this.lblFieldDescrizioneCategoriaProdotto.Location = new System.Drawing.Point(12, 81);
            this.lblFieldDescrizioneCategoriaProdotto.Name = "lblFieldDescrizioneCategoriaProdotto";
            this.lblFieldDescrizioneCategoriaProdotto.Size = new System.Drawing.Size(190, 13);
            this.lblFieldDescrizioneCategoriaProdotto.TabIndex = 4;
            this.lblFieldDescrizioneCategoriaProdotto.Text = "Descrizione categoria prodotto:";
            // 
            // cmbFieldDescrizioneCategoriaProdotto
            // 
            this.cmbFieldDescrizioneCategoriaProdotto.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFieldDescrizioneCategoriaProdotto.FormattingEnabled = true;
            this.cmbFieldDescrizioneCategoriaProdotto.Location = new System.Drawing.Point(200, 78);
            this.cmbFieldDescrizioneCategoriaProdotto.Name = "cmbFieldDescrizioneCategoriaProdotto";
            this.cmbFieldDescrizioneCategoriaProdotto.Size = new System.Drawing.Size(288, 21);
            this.cmbFieldDescrizioneCategoriaProdotto.TabIndex = 5;
            this.cmbFieldDescrizioneCategoriaProdotto.SelectionChangeCommitted += new System.EventHandler(this.OnSettingChanged);
            // 
            // lblFieldCodiceBrand
            // 
            this.lblFieldCodiceBrand.AutoSize = true;
            this.lblFieldCodiceBrand.Location = new System.Drawing.Point(12, 109);
            this.lblFieldCodiceBrand.Name = "lblFieldCodiceBrand";
            this.lblFieldCodiceBrand.Size = new System.Drawing.Size(82, 13);
            this.lblFieldCodiceBrand.TabIndex = 6;
            this.lblFieldCodiceBrand.Text = "Codice brand:";
            // 
            // cmbFieldCodiceBrand
            // 
            this.cmbFieldCodiceBrand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFieldCodiceBrand.FormattingEnabled = true;
            this.cmbFieldCodiceBrand.Location = new System.Drawing.Point(200, 106);
            this.cmbFieldCodiceBrand.Name = "cmbFieldCodiceBrand";
            this.cmbFieldCodiceBrand.Size = new System.Drawing.Size(288, 21);
            this.cmbFieldCodiceBrand.TabIndex = 7;
            this.cmbFieldCodiceBrand.SelectionChangeCommitted += new System.EventHandler(this.OnSettingChanged);
            // 
            // lblFieldDescrizioneBrand
            // 
            this.lblFieldDescrizioneBrand.AutoSize = true;
            this.lblFieldDescrizioneBrand.Location = new System.Drawing.Point(12, 137);
            this.lblFieldDescrizioneBrand.Name = "lblFieldDescrizioneBrand";
            this.lblFieldDescrizioneBrand.Size = new System.Drawing.Size(112, 13);
            this.lblFieldDescrizioneBrand.TabIndex = 8;
            this.lblFieldDescrizioneBrand.Text = "Descrizione brand:";
            // 
            // cmbFieldDescrizioneBrand
            // 
            this.cmbFieldDescrizioneBrand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFieldDescrizioneBrand.FormattingEnabled = true;
            this.cmbFieldDescrizioneBrand.Location = new System.Drawing.Point(200, 134);
            this.cmbFieldDescrizioneBrand.Name = "cmbFieldDescrizioneBrand";
            this.cmbFieldDescrizioneBrand.Size = new System.Drawing.Size(288, 21);
            this.cmbFieldDescrizioneBrand.TabIndex = 9;
            this.cmbFieldDescrizioneBrand.SelectionChangeCommitted += new System.EventHandler(this.OnSettingChanged);
            // 
            // grpOscuramento
            // 
            this.grpOscuramento.Controls.Add(this.lblObfuscationAnagraficaPV);
            this.grpOscuramento.Controls.Add(this.cmbObfuscationAnagraficaPV);
            this.grpOscuramento.Controls.Add(this.lblObfuscationIndirizzoPV);
            this.grpOscuramento.Controls.Add(this.cmbObfuscationIndirizzoPV);
            this.grpOscuramento.Controls.Add(this.lblObfuscationArticoloProduttore);
            this.grpOscuramento.Controls.Add(this.cmbObfuscationArticoloProduttore);
            this.grpOscuramento.Controls.Add(this.lblObfuscationArticoloWHS);
            this.grpOscuramento.Controls.Add(this.cmbObfuscationArticoloWHS);
            this.grpOscuramento.Controls.Add(this.lblObfuscationCodiceEAN);
            this.grpOscuramento.Controls.Add(this.cmbObfuscationCodiceEAN);
            this.grpOscuramento.Controls.Add(this.lblObfuscationImportoVendita);
            this.grpOscuramento.Controls.Add(this.cmbObfuscationImportoVendita);
            this.grpOscuramento.Location = new System.Drawing.Point(8, 470);
            this.grpOscuramento.Name = "grpOscuramento";
            this.grpOscuramento.Size = new System.Drawing.Size(928, 110);
            this.grpOscuramento.TabIndex = 6;
            this.grpOscuramento.TabStop = false;
            this.grpOscuramento.Text = "Oscuramento dati";
            // 
            // lblObfuscationAnagraficaPV
            // 
            this.lblObfuscationAnagraficaPV.AutoSize = true;
            this.lblObfuscationAnagraficaPV.Location = new System.Drawing.Point(12, 25);
            this.lblObfuscationAnagraficaPV.Name = "lblObfuscationAnagraficaPV";
            this.lblObfuscationAnagraficaPV.Size = new System.Drawing.Size(154, 13);
            this.lblObfuscationAnagraficaPV.TabIndex = 0;
            this.lblObfuscationAnagraficaPV.Text = "Anagrafica punto vendita:";
            // 
            // cmbObfuscationAnagraficaPV
            // 
            this.cmbObfuscationAnagraficaPV.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbObfuscationAnagraficaPV.FormattingEnabled = true;
            this.cmbObfuscationAnagraficaPV.Location = new System.Drawing.Point(182, 22);
            this.cmbObfuscationAnagraficaPV.Name = "cmbObfuscationAnagraficaPV";
            this.cmbObfuscationAnagraficaPV.Size = new System.Drawing.Size(260, 21);
            this.cmbObfuscationAnagraficaPV.TabIndex = 1;
            this.cmbObfuscationAnagraficaPV.SelectionChangeCommitted += new System.EventHandler(this.OnSettingChanged);
            // 
            // lblObfuscationIndirizzoPV
            // 
            this.lblObfuscationIndirizzoPV.AutoSize = true;
            this.lblObfuscationIndirizzoPV.Location = new System.Drawing.Point(12, 53);
            this.lblObfuscationIndirizzoPV.Name = "lblObfuscationIndirizzoPV";
            this.lblObfuscationIndirizzoPV.Size = new System.Drawing.Size(148, 13);
            this.lblObfuscationIndirizzoPV.TabIndex = 2;
            this.lblObfuscationIndirizzoPV.Text = "Indirizzo punto vendita:";
            // 
            // cmbObfuscationIndirizzoPV
            // 
            this.cmbObfuscationIndirizzoPV.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbObfuscationIndirizzoPV.FormattingEnabled = true;
            this.cmbObfuscationIndirizzoPV.Location = new System.Drawing.Point(182, 50);
            this.cmbObfuscationIndirizzoPV.Name = "cmbObfuscationIndirizzoPV";
            this.cmbObfuscationIndirizzoPV.Size = new System.Drawing.Size(260, 21);
            this.cmbObfuscationIndirizzoPV.TabIndex = 3;
            this.cmbObfuscationIndirizzoPV.SelectionChangeCommitted += new System.EventHandler(this.OnSettingChanged);
            // 
            // lblObfuscationArticoloProduttore
            // 
            this.lblObfuscationArticoloProduttore.AutoSize = true;
            this.lblObfuscationArticoloProduttore.Location = new System.Drawing.Point(12, 81);
            this.lblObfuscationArticoloProduttore.Name = "lblObfuscationArticoloProduttore";
            this.lblObfuscationArticoloProduttore.Size = new System.Drawing.Size(124, 13);
            this.lblObfuscationArticoloProduttore.TabIndex = 4;
            this.lblObfuscationArticoloProduttore.Text = "Articolo produttore:";
            // 
            // cmbObfuscationArticoloProduttore
            // 
            this.cmbObfuscationArticoloProduttore.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbObfuscationArticoloProduttore.FormattingEnabled = true;
            this.cmbObfuscationArticoloProduttore.Location = new System.Drawing.Point(182, 78);
            this.cmbObfuscationArticoloProduttore.Name = "cmbObfuscationArticoloProduttore";
            this.cmbObfuscationArticoloProduttore.Size = new System.Drawing.Size(260, 21);
            this.cmbObfuscationArticoloProduttore.TabIndex = 5;
            this.cmbObfuscationArticoloProduttore.SelectionChangeCommitted += new System.EventHandler(this.OnSettingChanged);
            // 
            // lblObfuscationArticoloWHS
            // 
            this.lblObfuscationArticoloWHS.AutoSize = true;
            this.lblObfuscationArticoloWHS.Location = new System.Drawing.Point(470, 25);
            this.lblObfuscationArticoloWHS.Name = "lblObfuscationArticoloWHS";
            this.lblObfuscationArticoloWHS.Size = new System.Drawing.Size(82, 13);
            this.lblObfuscationArticoloWHS.TabIndex = 6;
            this.lblObfuscationArticoloWHS.Text = "Articolo WHS:";
            // 
            // cmbObfuscationArticoloWHS
            // 
            this.cmbObfuscationArticoloWHS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbObfuscationArticoloWHS.FormattingEnabled = true;
            this.cmbObfuscationArticoloWHS.Location = new System.Drawing.Point(640, 22);
            this.cmbObfuscationArticoloWHS.Name = "cmbObfuscationArticoloWHS";
            this.cmbObfuscationArticoloWHS.Size = new System.Drawing.Size(260, 21);
            this.cmbObfuscationArticoloWHS.TabIndex = 7;
            this.cmbObfuscationArticoloWHS.SelectionChangeCommitted += new System.EventHandler(this.OnSettingChanged);
            // 
            // lblObfuscationCodiceEAN
            // 
            this.lblObfuscationCodiceEAN.AutoSize = true;
            this.lblObfuscationCodiceEAN.Location = new System.Drawing.Point(470, 53);
            this.lblObfuscationCodiceEAN.Name = "lblObfuscationCodiceEAN";
            this.lblObfuscationCodiceEAN.Size = new System.Drawing.Size(70, 13);
            this.lblObfuscationCodiceEAN.TabIndex = 8;
            this.lblObfuscationCodiceEAN.Text = "Codice EAN:";
            // 
            // cmbObfuscationCodiceEAN
            // 
            this.cmbObfuscationCodiceEAN.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbObfuscationCodiceEAN.FormattingEnabled = true;
            this.cmbObfuscationCodiceEAN.Location = new System.Drawing.Point(640, 50);
            this.cmbObfuscationCodiceEAN.Name = "cmbObfuscationCodiceEAN";
            this.cmbObfuscationCodiceEAN.Size = new System.Drawing.Size(260, 21);
            this.cmbObfuscationCodiceEAN.TabIndex = 9;
            this.cmbObfuscationCodiceEAN.SelectionChangeCommitted += new System.EventHandler(this.OnSettingChanged);
            // 
            // lblObfuscationImportoVendita
            // 
            this.lblObfuscationImportoVendita.AutoSize = true;
            this.lblObfuscationImportoVendita.Location = new System.Drawing.Point(470, 81);
            this.lblObfuscationImportoVendita.Name = "lblObfuscationImportoVendita";
            this.lblObfuscationImportoVendita.Size = new System.Drawing.Size(100, 13);
            this.lblObfuscationImportoVendita.TabIndex = 10;
            this.lblObfuscationImportoVendita.Text = "Importo vendita:";
            // 
            // cmbObfuscationImportoVendita
            // 
            this.cmbObfuscationImportoVendita.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbObfuscationImportoVendita.FormattingEnabled = true;
            this.cmbObfuscationImportoVendita.Location = new System.Drawing.Point(640, 78);
            this.cmbObfuscationImportoVendita.Name = "cmbObfuscationImportoVendita";
            this.cmbObfuscationImportoVendita.Size = new System.Drawing.Size(260, 21);
            this.cmbObfuscationImportoVendita.TabIndex = 11;
            this.cmbObfuscationImportoVendita.SelectionChangeCommitted += new System.EventHandler(this.OnSettingChanged);
            // 
            // btnSalva
            // 
            this.btnSalva.Location = new System.Drawing.Point(836, 586);
            this.btnSalva.Name = "btnSalva";
            this.btnSalva.Size = new System.Drawing.Size(100, 28);
            this.btnSalva.TabIndex = 7;
            this.btnSalva.Text = "Salva";
            this.btnSalva.UseVisualStyleBackColor = true;
            this.btnSalva.Click += new System.EventHandler(this.btnSalva_Click);
            // 
            // lblBegin
            // 
            this.lblBegin.AutoSize = true;
            this.lblBegin.Location = new System.Drawing.Point(20, 25);
            this.lblBegin.Name = "lblBegin";
            this.lblBegin.Size = new System.Drawing.Size(88, 13);
            this.lblBegin.TabIndex = 0;
            this.lblBegin.Text = "Mese iniziale:";
            // 
            // numBegin
            // 
            this.numBegin.Location = new System.Drawing.Point(160, 23);
            this.numBegin.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.numBegin.Minimum = new decimal(new int[] { 999, 0, 0, -2147483648 });
            this.numBegin.Name = "numBegin";
            this.numBegin.Size = new System.Drawing.Size(60, 20);
            this.numBegin.TabIndex = 1;
            // 
            // lblEnd
            // 
            this.lblEnd.AutoSize = true;
            this.lblEnd.Location = new System.Drawing.Point(20, 55);
            this.lblEnd.Name = "lblEnd";
            this.lblEnd.Size = new System.Drawing.Size(76, 13);
            this.lblEnd.TabIndex = 2;
            this.lblEnd.Text = "Mese finale:";
            // 
            // numEnd
            // 
            this.numEnd.Location = new System.Drawing.Point(160, 53);
            this.numEnd.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.numEnd.Minimum = new decimal(new int[] { 999, 0, 0, -2147483648 });
            this.numEnd.Name = "numEnd";
            this.numEnd.Size = new System.Drawing.Size(60, 20);
            this.numEnd.TabIndex = 3;
            // 
            // chkImportOnly
            // 
            this.chkImportOnly.AutoSize = true;
            this.chkImportOnly.Location = new System.Drawing.Point(23, 88);
            this.chkImportOnly.Name = "chkImportOnly";
            this.chkImportOnly.Size = new System.Drawing.Size(330, 17);
            this.chkImportOnly.TabIndex = 4;
            this.chkImportOnly.Text = "Solo importazione nel database locale (nessun file inviato)";
            this.chkImportOnly.UseVisualStyleBackColor = true;
            // 
            // btnAvvia
            // 
            this.btnAvvia.Location = new System.Drawing.Point(20, 120);
            this.btnAvvia.Name = "btnAvvia";
            this.btnAvvia.Size = new System.Drawing.Size(120, 28);
            this.btnAvvia.TabIndex = 5;
            this.btnAvvia.Text = "Avvia";
            this.btnAvvia.UseVisualStyleBackColor = true;
            this.btnAvvia.Click += new System.EventHandler(this.btnAvvia_Click);
            // 
            // gridRiepilogo
            // 
            this.gridRiepilogo.AllowUserToAddRows = false;
            this.gridRiepilogo.AllowUserToDeleteRows = false;
            this.gridRiepilogo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gridRiepilogo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridRiepilogo.Location = new System.Drawing.Point(8, 8);
            this.gridRiepilogo.Name = "gridRiepilogo";
            this.gridRiepilogo.ReadOnly = true;
            this.gridRiepilogo.Size = new System.Drawing.Size(928, 566);
            this.gridRiepilogo.TabIndex = 0;
            // 
            // btnEsportaDati
            // 
            this.btnEsportaDati.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnEsportaDati.Location = new System.Drawing.Point(8, 582);
            this.btnEsportaDati.Name = "btnEsportaDati";
            this.btnEsportaDati.Size = new System.Drawing.Size(150, 28);
            this.btnEsportaDati.TabIndex = 1;
            this.btnEsportaDati.Text = "Esporta dati...";
            this.btnEsportaDati.UseVisualStyleBackColor = true;
            this.btnEsportaDati.Click += new System.EventHandler(this.btnEsportaDati_Click);
            // 
            // btnEsportaRiepilogo
            // 
            this.btnEsportaRiepilogo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnEsportaRiepilogo.Location = new System.Drawing.Point(166, 582);
            this.btnEsportaRiepilogo.Name = "btnEsportaRiepilogo";
            this.btnEsportaRiepilogo.Size = new System.Drawing.Size(150, 28);
            this.btnEsportaRiepilogo.TabIndex = 2;
            this.btnEsportaRiepilogo.Text = "Esporta riepilogo...";
            this.btnEsportaRiepilogo.UseVisualStyleBackColor = true;
            this.btnEsportaRiepilogo.Click += new System.EventHandler(this.btnEsportaRiepilogo_Click);
            // 
            // gridErrori
            // 
            this.gridErrori.AllowUserToAddRows = false;
            this.gridErrori.AllowUserToDeleteRows = false;
            this.gridErrori.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gridErrori.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridErrori.Location = new System.Drawing.Point(8, 8);
            this.gridErrori.Name = "gridErrori";
            this.gridErrori.ReadOnly = true;
            this.gridErrori.Size = new System.Drawing.Size(928, 566);
            this.gridErrori.TabIndex = 0;
            // 
            // btnEsportaErrori
            // 
            this.btnEsportaErrori.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnEsportaErrori.Location = new System.Drawing.Point(8, 582);
            this.btnEsportaErrori.Name = "btnEsportaErrori";
            this.btnEsportaErrori.Size = new System.Drawing.Size(150, 28);
            this.btnEsportaErrori.TabIndex = 1;
            this.btnEsportaErrori.Text = "Esporta errori...";
            this.btnEsportaErrori.UseVisualStyleBackColor = true;
            this.btnEsportaErrori.Click += new System.EventHandler(this.btnEsportaErrori_Click);
            // 
            // saveExcelDialog
            // 
            this.saveExcelDialog.DefaultExt = "xls";
            this.saveExcelDialog.Filter = "File Excel (*.xls)|*.xls";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(952, 648);
            this.Controls.Add(this.tabMain);
            this.MinimumSize = new System.Drawing.Size(968, 686);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Valnotec HoReCa - Estrazione dati";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numMonthOffsetBegin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMonthOffsetEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBegin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRiepilogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridErrori)).EndInit();
            this.grpOscuramento.ResumeLayout(false);
            this.grpOscuramento.PerformLayout();
            this.grpCampi.ResumeLayout(false);
            this.grpCampi.PerformLayout();
            this.pnlConnectorSettings.ResumeLayout(false);
            this.grpConnettore.ResumeLayout(false);
            this.grpConnettore.PerformLayout();
            this.grpAzure.ResumeLayout(false);
            this.grpAzure.PerformLayout();
            this.grpArchivio.ResumeLayout(false);
            this.grpArchivio.PerformLayout();
            this.grpPeriodo.ResumeLayout(false);
            this.grpPeriodo.PerformLayout();
            this.grpWHS.ResumeLayout(false);
            this.grpWHS.PerformLayout();
            this.tabErrori.ResumeLayout(false);
            this.tabErrori.PerformLayout();
            this.tabRiepilogo.ResumeLayout(false);
            this.tabRiepilogo.PerformLayout();
            this.tabElaborazione.ResumeLayout(false);
            this.tabElaborazione.PerformLayout();
            this.tabImpostazioni.ResumeLayout(false);
            this.tabMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tabImpostazioni;
        private System.Windows.Forms.TabPage tabElaborazione;
        private System.Windows.Forms.TabPage tabRiepilogo;
        private System.Windows.Forms.TabPage tabErrori;
        private System.Windows.Forms.GroupBox grpWHS;
        private System.Windows.Forms.Label lblCodiceWHS;
        private System.Windows.Forms.TextBox txtCodiceWHS;
        private System.Windows.Forms.Label lblRagioneSocialeWHS;
        private System.Windows.Forms.TextBox txtRagioneSocialeWHS;
        private System.Windows.Forms.Label lblTipoWHS;
        private System.Windows.Forms.TextBox txtTipoWHS;
        private System.Windows.Forms.GroupBox grpPeriodo;
        private System.Windows.Forms.Label lblMonthOffsetBegin;
        private System.Windows.Forms.NumericUpDown numMonthOffsetBegin;
        private System.Windows.Forms.Label lblMonthOffsetEnd;
        private System.Windows.Forms.NumericUpDown numMonthOffsetEnd;
        private System.Windows.Forms.GroupBox grpArchivio;
        private System.Windows.Forms.Label lblFileSentArchive;
        private System.Windows.Forms.TextBox txtFileSentArchive;
        private System.Windows.Forms.GroupBox grpAzure;
        private System.Windows.Forms.Label lblAzureSASConnectionString;
        private System.Windows.Forms.TextBox txtAzureSASConnectionString;
        private System.Windows.Forms.Label lblAzureClientId;
        private System.Windows.Forms.TextBox txtAzureClientId;
        private System.Windows.Forms.Label lblAzureTenantId;
        private System.Windows.Forms.TextBox txtAzureTenantId;
        private System.Windows.Forms.Label lblAzureScope;
        private System.Windows.Forms.TextBox txtAzureScope;
        private System.Windows.Forms.Label lblBaseUrlBackEndMtls;
        private System.Windows.Forms.TextBox txtBaseUrlBackEndMtls;
        private System.Windows.Forms.Label lblBaseUrlBackEndJwt;
        private System.Windows.Forms.TextBox txtBaseUrlBackEndJwt;
        private System.Windows.Forms.GroupBox grpConnettore;
        private System.Windows.Forms.Label lblConnector;
        private System.Windows.Forms.ComboBox cmbConnector;
        private System.Windows.Forms.Panel pnlConnectorSettings;
        private System.Windows.Forms.GroupBox grpCampi;
        private System.Windows.Forms.Label lblFieldStoreFormat;
        private System.Windows.Forms.ComboBox cmbFieldStoreFormat;
        private System.Windows.Forms.Label lblFieldCategoriaProdotto;
        private System.Windows.Forms.ComboBox cmbFieldCategoriaProdotto;
        private System.Windows.Forms.Label lblFieldDescrizioneCategoriaProdotto;
        private System.Windows.Forms.ComboBox cmbFieldDescrizioneCategoriaProdotto;
        private System.Windows.Forms.Label lblFieldCodiceBrand;
        private System.Windows.Forms.ComboBox cmbFieldCodiceBrand;
        private System.Windows.Forms.Label lblFieldDescrizioneBrand;
        private System.Windows.Forms.ComboBox cmbFieldDescrizioneBrand;
        private System.Windows.Forms.GroupBox grpOscuramento;
        private System.Windows.Forms.Label lblObfuscationAnagraficaPV;
        private System.Windows.Forms.ComboBox cmbObfuscationAnagraficaPV;
        private System.Windows.Forms.Label lblObfuscationIndirizzoPV;
        private System.Windows.Forms.ComboBox cmbObfuscationIndirizzoPV;
        private System.Windows.Forms.Label lblObfuscationArticoloProduttore;
        private System.Windows.Forms.ComboBox cmbObfuscationArticoloProduttore;
        private System.Windows.Forms.Label lblObfuscationArticoloWHS;
        private System.Windows.Forms.ComboBox cmbObfuscationArticoloWHS;
        private System.Windows.Forms.Label lblObfuscationCodiceEAN;
        private System.Windows.Forms.ComboBox cmbObfuscationCodiceEAN;
        private System.Windows.Forms.Label lblObfuscationImportoVendita;
        private System.Windows.Forms.ComboBox cmbObfuscationImportoVendita;
        private System.Windows.Forms.Button btnSalva;
        private System.Windows.Forms.Label lblBegin;
        private System.Windows.Forms.NumericUpDown numBegin;
        private System.Windows.Forms.Label lblEnd;
        private System.Windows.Forms.NumericUpDown numEnd;
        private System.Windows.Forms.CheckBox chkImportOnly;
        private System.Windows.Forms.Button btnAvvia;
        private System.Windows.Forms.DataGridView gridRiepilogo;
        private System.Windows.Forms.Button btnEsportaDati;
        private System.Windows.Forms.Button btnEsportaRiepilogo;
        private System.Windows.Forms.DataGridView gridErrori;
        private System.Windows.Forms.Button btnEsportaErrori;
        private System.Windows.Forms.SaveFileDialog saveExcelDialog;
    }
}
