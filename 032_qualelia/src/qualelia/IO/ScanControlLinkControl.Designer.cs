namespace qualelia.IO
{
    partial class ScanControlLinkControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanControlLinkControl));
            this.grpConnection = new System.Windows.Forms.GroupBox();
            this.ckFlipPosition = new System.Windows.Forms.CheckBox();
            this.ckFlipDistance = new System.Windows.Forms.CheckBox();
            this.lblConnectionTimeoutUnit = new System.Windows.Forms.Label();
            this.spConnectionTimeout = new System.Windows.Forms.NumericUpDown();
            this.lblConnectionTimeout = new System.Windows.Forms.Label();
            this.ckRecordFullData = new System.Windows.Forms.CheckBox();
            this.ckAutomaticTime = new System.Windows.Forms.CheckBox();
            this.lblShutterOpenUnit = new System.Windows.Forms.Label();
            this.lblSampletimeUnit = new System.Windows.Forms.Label();
            this.spShutterOpen = new System.Windows.Forms.NumericUpDown();
            this.lblShutterOpen = new System.Windows.Forms.Label();
            this.spSampleTime = new System.Windows.Forms.NumericUpDown();
            this.lblSampleTime = new System.Windows.Forms.Label();
            this.cbResolution = new System.Windows.Forms.ComboBox();
            this.lblResolution = new System.Windows.Forms.Label();
            this.cbScannerType = new System.Windows.Forms.ComboBox();
            this.btSearch = new System.Windows.Forms.Button();
            this.btReadProperties = new System.Windows.Forms.Button();
            this.lblScannerType = new System.Windows.Forms.Label();
            this.tbIPAddress = new System.Windows.Forms.TextBox();
            this.lblScannerAddress = new System.Windows.Forms.Label();
            this.grpScanField = new System.Windows.Forms.GroupBox();
            this.spWorkspaceMaxWidth = new System.Windows.Forms.NumericUpDown();
            this.lblFieldMaxWidth = new System.Windows.Forms.Label();
            this.spWorkspaceMinWidth = new System.Windows.Forms.NumericUpDown();
            this.lblFieldMinWidth = new System.Windows.Forms.Label();
            this.spWorkspaceMaxHeight = new System.Windows.Forms.NumericUpDown();
            this.lblFieldMaxHeight = new System.Windows.Forms.Label();
            this.spWorkspaceMinHeight = new System.Windows.Forms.NumericUpDown();
            this.lblFieldMinHeight = new System.Windows.Forms.Label();
            this.ckEnableScanField = new System.Windows.Forms.CheckBox();
            this.grpThreshold = new System.Windows.Forms.GroupBox();
            this.ckAutomaticThreshold = new System.Windows.Forms.CheckBox();
            this.spThreshold = new System.Windows.Forms.NumericUpDown();
            this.lblThreshold = new System.Windows.Forms.Label();
            this.ckEnableThreshold = new System.Windows.Forms.CheckBox();
            this.grpSampling = new System.Windows.Forms.GroupBox();
            this.cbFilterAverage = new System.Windows.Forms.ComboBox();
            this.lblFilterAverage = new System.Windows.Forms.Label();
            this.cbFilterMedian = new System.Windows.Forms.ComboBox();
            this.lblFilterMedian = new System.Windows.Forms.Label();
            this.cbResample = new System.Windows.Forms.ComboBox();
            this.lblResample = new System.Windows.Forms.Label();
            this.nrSamples = new System.Windows.Forms.NumericUpDown();
            this.lblNrSamples = new System.Windows.Forms.Label();
            this.nrSamplesFromFirst = new System.Windows.Forms.NumericUpDown();
            this.lblFirstSample = new System.Windows.Forms.Label();
            this.pnlStatus = new System.Windows.Forms.Panel();
            this.grpLaserPower = new System.Windows.Forms.GroupBox();
            this.ckPulsedLaser = new System.Windows.Forms.CheckBox();
            this.cbLaserPower = new System.Windows.Forms.ComboBox();
            this.lbLaserPower = new System.Windows.Forms.Label();
            this.ckSetLaserPower = new System.Windows.Forms.CheckBox();
            this.grpConnection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spConnectionTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spShutterOpen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spSampleTime)).BeginInit();
            this.grpScanField.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spWorkspaceMaxWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spWorkspaceMinWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spWorkspaceMaxHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spWorkspaceMinHeight)).BeginInit();
            this.grpThreshold.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spThreshold)).BeginInit();
            this.grpSampling.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nrSamples)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nrSamplesFromFirst)).BeginInit();
            this.grpLaserPower.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpConnection
            // 
            this.grpConnection.Controls.Add(this.ckFlipPosition);
            this.grpConnection.Controls.Add(this.ckFlipDistance);
            this.grpConnection.Controls.Add(this.lblConnectionTimeoutUnit);
            this.grpConnection.Controls.Add(this.spConnectionTimeout);
            this.grpConnection.Controls.Add(this.lblConnectionTimeout);
            this.grpConnection.Controls.Add(this.ckRecordFullData);
            this.grpConnection.Controls.Add(this.ckAutomaticTime);
            this.grpConnection.Controls.Add(this.lblShutterOpenUnit);
            this.grpConnection.Controls.Add(this.lblSampletimeUnit);
            this.grpConnection.Controls.Add(this.spShutterOpen);
            this.grpConnection.Controls.Add(this.lblShutterOpen);
            this.grpConnection.Controls.Add(this.spSampleTime);
            this.grpConnection.Controls.Add(this.lblSampleTime);
            this.grpConnection.Controls.Add(this.cbResolution);
            this.grpConnection.Controls.Add(this.lblResolution);
            this.grpConnection.Controls.Add(this.cbScannerType);
            this.grpConnection.Controls.Add(this.btSearch);
            this.grpConnection.Controls.Add(this.btReadProperties);
            this.grpConnection.Controls.Add(this.lblScannerType);
            this.grpConnection.Controls.Add(this.tbIPAddress);
            this.grpConnection.Controls.Add(this.lblScannerAddress);
            resources.ApplyResources(this.grpConnection, "grpConnection");
            this.grpConnection.Name = "grpConnection";
            this.grpConnection.TabStop = false;
            // 
            // ckFlipPosition
            // 
            resources.ApplyResources(this.ckFlipPosition, "ckFlipPosition");
            this.ckFlipPosition.Name = "ckFlipPosition";
            this.ckFlipPosition.UseVisualStyleBackColor = true;
            // 
            // ckFlipDistance
            // 
            resources.ApplyResources(this.ckFlipDistance, "ckFlipDistance");
            this.ckFlipDistance.Name = "ckFlipDistance";
            this.ckFlipDistance.UseVisualStyleBackColor = true;
            // 
            // lblConnectionTimeoutUnit
            // 
            resources.ApplyResources(this.lblConnectionTimeoutUnit, "lblConnectionTimeoutUnit");
            this.lblConnectionTimeoutUnit.Name = "lblConnectionTimeoutUnit";
            // 
            // spConnectionTimeout
            // 
            resources.ApplyResources(this.spConnectionTimeout, "spConnectionTimeout");
            this.spConnectionTimeout.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.spConnectionTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spConnectionTimeout.Name = "spConnectionTimeout";
            this.spConnectionTimeout.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // lblConnectionTimeout
            // 
            resources.ApplyResources(this.lblConnectionTimeout, "lblConnectionTimeout");
            this.lblConnectionTimeout.Name = "lblConnectionTimeout";
            // 
            // ckRecordFullData
            // 
            resources.ApplyResources(this.ckRecordFullData, "ckRecordFullData");
            this.ckRecordFullData.Name = "ckRecordFullData";
            this.ckRecordFullData.UseVisualStyleBackColor = true;
            this.ckRecordFullData.CheckedChanged += new System.EventHandler(this.ckRecordFullData_CheckedChanged);
            // 
            // ckAutomaticTime
            // 
            resources.ApplyResources(this.ckAutomaticTime, "ckAutomaticTime");
            this.ckAutomaticTime.Name = "ckAutomaticTime";
            this.ckAutomaticTime.UseVisualStyleBackColor = true;
            // 
            // lblShutterOpenUnit
            // 
            resources.ApplyResources(this.lblShutterOpenUnit, "lblShutterOpenUnit");
            this.lblShutterOpenUnit.Name = "lblShutterOpenUnit";
            // 
            // lblSampletimeUnit
            // 
            resources.ApplyResources(this.lblSampletimeUnit, "lblSampletimeUnit");
            this.lblSampletimeUnit.Name = "lblSampletimeUnit";
            // 
            // spShutterOpen
            // 
            this.spShutterOpen.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            resources.ApplyResources(this.spShutterOpen, "spShutterOpen");
            this.spShutterOpen.Maximum = new decimal(new int[] {
            40000,
            0,
            0,
            0});
            this.spShutterOpen.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spShutterOpen.Name = "spShutterOpen";
            this.spShutterOpen.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // lblShutterOpen
            // 
            resources.ApplyResources(this.lblShutterOpen, "lblShutterOpen");
            this.lblShutterOpen.Name = "lblShutterOpen";
            // 
            // spSampleTime
            // 
            this.spSampleTime.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            resources.ApplyResources(this.spSampleTime, "spSampleTime");
            this.spSampleTime.Maximum = new decimal(new int[] {
            40000,
            0,
            0,
            0});
            this.spSampleTime.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spSampleTime.Name = "spSampleTime";
            this.spSampleTime.Value = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            // 
            // lblSampleTime
            // 
            resources.ApplyResources(this.lblSampleTime, "lblSampleTime");
            this.lblSampleTime.Name = "lblSampleTime";
            // 
            // cbResolution
            // 
            this.cbResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbResolution.FormattingEnabled = true;
            resources.ApplyResources(this.cbResolution, "cbResolution");
            this.cbResolution.Name = "cbResolution";
            this.cbResolution.SelectedIndexChanged += new System.EventHandler(this.cbResolution_SelectedIndexChanged);
            // 
            // lblResolution
            // 
            resources.ApplyResources(this.lblResolution, "lblResolution");
            this.lblResolution.Name = "lblResolution";
            // 
            // cbScannerType
            // 
            this.cbScannerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbScannerType.FormattingEnabled = true;
            resources.ApplyResources(this.cbScannerType, "cbScannerType");
            this.cbScannerType.Name = "cbScannerType";
            this.cbScannerType.SelectedIndexChanged += new System.EventHandler(this.cbScannerType_SelectedIndexChanged);
            // 
            // btSearch
            // 
            resources.ApplyResources(this.btSearch, "btSearch");
            this.btSearch.Name = "btSearch";
            this.btSearch.UseVisualStyleBackColor = true;
            this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
            // 
            // btReadProperties
            // 
            resources.ApplyResources(this.btReadProperties, "btReadProperties");
            this.btReadProperties.Name = "btReadProperties";
            this.btReadProperties.UseVisualStyleBackColor = true;
            this.btReadProperties.Click += new System.EventHandler(this.btReadProperties_Click);
            // 
            // lblScannerType
            // 
            resources.ApplyResources(this.lblScannerType, "lblScannerType");
            this.lblScannerType.Name = "lblScannerType";
            // 
            // tbIPAddress
            // 
            resources.ApplyResources(this.tbIPAddress, "tbIPAddress");
            this.tbIPAddress.Name = "tbIPAddress";
            // 
            // lblScannerAddress
            // 
            resources.ApplyResources(this.lblScannerAddress, "lblScannerAddress");
            this.lblScannerAddress.Name = "lblScannerAddress";
            // 
            // grpScanField
            // 
            this.grpScanField.Controls.Add(this.spWorkspaceMaxWidth);
            this.grpScanField.Controls.Add(this.lblFieldMaxWidth);
            this.grpScanField.Controls.Add(this.spWorkspaceMinWidth);
            this.grpScanField.Controls.Add(this.lblFieldMinWidth);
            this.grpScanField.Controls.Add(this.spWorkspaceMaxHeight);
            this.grpScanField.Controls.Add(this.lblFieldMaxHeight);
            this.grpScanField.Controls.Add(this.spWorkspaceMinHeight);
            this.grpScanField.Controls.Add(this.lblFieldMinHeight);
            this.grpScanField.Controls.Add(this.ckEnableScanField);
            resources.ApplyResources(this.grpScanField, "grpScanField");
            this.grpScanField.Name = "grpScanField";
            this.grpScanField.TabStop = false;
            // 
            // spWorkspaceMaxWidth
            // 
            this.spWorkspaceMaxWidth.DecimalPlaces = 2;
            resources.ApplyResources(this.spWorkspaceMaxWidth, "spFieldMaxWidth");
            this.spWorkspaceMaxWidth.Name = "spFieldMaxWidth";
            this.spWorkspaceMaxWidth.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // lblFieldMaxWidth
            // 
            resources.ApplyResources(this.lblFieldMaxWidth, "lblFieldMaxWidth");
            this.lblFieldMaxWidth.Name = "lblFieldMaxWidth";
            // 
            // spWorkspaceMinWidth
            // 
            this.spWorkspaceMinWidth.DecimalPlaces = 2;
            resources.ApplyResources(this.spWorkspaceMinWidth, "spFieldMinWidth");
            this.spWorkspaceMinWidth.Name = "spFieldMinWidth";
            // 
            // lblFieldMinWidth
            // 
            resources.ApplyResources(this.lblFieldMinWidth, "lblFieldMinWidth");
            this.lblFieldMinWidth.Name = "lblFieldMinWidth";
            // 
            // spWorkspaceMaxHeight
            // 
            this.spWorkspaceMaxHeight.DecimalPlaces = 2;
            resources.ApplyResources(this.spWorkspaceMaxHeight, "spFieldMaxHeight");
            this.spWorkspaceMaxHeight.Name = "spFieldMaxHeight";
            this.spWorkspaceMaxHeight.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // lblFieldMaxHeight
            // 
            resources.ApplyResources(this.lblFieldMaxHeight, "lblFieldMaxHeight");
            this.lblFieldMaxHeight.Name = "lblFieldMaxHeight";
            // 
            // spWorkspaceMinHeight
            // 
            this.spWorkspaceMinHeight.DecimalPlaces = 2;
            resources.ApplyResources(this.spWorkspaceMinHeight, "spFieldMinHeight");
            this.spWorkspaceMinHeight.Name = "spFieldMinHeight";
            // 
            // lblFieldMinHeight
            // 
            resources.ApplyResources(this.lblFieldMinHeight, "lblFieldMinHeight");
            this.lblFieldMinHeight.Name = "lblFieldMinHeight";
            // 
            // ckEnableScanField
            // 
            resources.ApplyResources(this.ckEnableScanField, "ckEnableScanField");
            this.ckEnableScanField.Name = "ckEnableScanField";
            this.ckEnableScanField.UseVisualStyleBackColor = true;
            this.ckEnableScanField.CheckedChanged += new System.EventHandler(this.ckEnableScanField_CheckedChanged);
            // 
            // grpThreshold
            // 
            this.grpThreshold.Controls.Add(this.ckAutomaticThreshold);
            this.grpThreshold.Controls.Add(this.spThreshold);
            this.grpThreshold.Controls.Add(this.lblThreshold);
            this.grpThreshold.Controls.Add(this.ckEnableThreshold);
            resources.ApplyResources(this.grpThreshold, "grpThreshold");
            this.grpThreshold.Name = "grpThreshold";
            this.grpThreshold.TabStop = false;
            // 
            // ckAutomaticThreshold
            // 
            resources.ApplyResources(this.ckAutomaticThreshold, "ckAutomaticThreshold");
            this.ckAutomaticThreshold.Name = "ckAutomaticThreshold";
            this.ckAutomaticThreshold.UseVisualStyleBackColor = true;
            // 
            // spThreshold
            // 
            resources.ApplyResources(this.spThreshold, "spThreshold");
            this.spThreshold.Maximum = new decimal(new int[] {
            1023,
            0,
            0,
            0});
            this.spThreshold.Name = "spThreshold";
            this.spThreshold.Value = new decimal(new int[] {
            128,
            0,
            0,
            0});
            // 
            // lblThreshold
            // 
            resources.ApplyResources(this.lblThreshold, "lblThreshold");
            this.lblThreshold.Name = "lblThreshold";
            // 
            // ckEnableThreshold
            // 
            resources.ApplyResources(this.ckEnableThreshold, "ckEnableThreshold");
            this.ckEnableThreshold.Name = "ckEnableThreshold";
            this.ckEnableThreshold.UseVisualStyleBackColor = true;
            this.ckEnableThreshold.CheckedChanged += new System.EventHandler(this.ckEnableThreshold_CheckedChanged);
            // 
            // grpSampling
            // 
            this.grpSampling.Controls.Add(this.cbFilterAverage);
            this.grpSampling.Controls.Add(this.lblFilterAverage);
            this.grpSampling.Controls.Add(this.cbFilterMedian);
            this.grpSampling.Controls.Add(this.lblFilterMedian);
            this.grpSampling.Controls.Add(this.cbResample);
            this.grpSampling.Controls.Add(this.lblResample);
            this.grpSampling.Controls.Add(this.nrSamples);
            this.grpSampling.Controls.Add(this.lblNrSamples);
            this.grpSampling.Controls.Add(this.nrSamplesFromFirst);
            this.grpSampling.Controls.Add(this.lblFirstSample);
            resources.ApplyResources(this.grpSampling, "grpSampling");
            this.grpSampling.Name = "grpSampling";
            this.grpSampling.TabStop = false;
            // 
            // cbFilterAverage
            // 
            this.cbFilterAverage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFilterAverage.FormattingEnabled = true;
            resources.ApplyResources(this.cbFilterAverage, "cbFilterAverage");
            this.cbFilterAverage.Name = "cbFilterAverage";
            // 
            // lblFilterAverage
            // 
            resources.ApplyResources(this.lblFilterAverage, "lblFilterAverage");
            this.lblFilterAverage.Name = "lblFilterAverage";
            // 
            // cbFilterMedian
            // 
            this.cbFilterMedian.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFilterMedian.FormattingEnabled = true;
            resources.ApplyResources(this.cbFilterMedian, "cbFilterMedian");
            this.cbFilterMedian.Name = "cbFilterMedian";
            // 
            // lblFilterMedian
            // 
            resources.ApplyResources(this.lblFilterMedian, "lblFilterMedian");
            this.lblFilterMedian.Name = "lblFilterMedian";
            // 
            // cbResample
            // 
            this.cbResample.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbResample.FormattingEnabled = true;
            resources.ApplyResources(this.cbResample, "cbResample");
            this.cbResample.Name = "cbResample";
            // 
            // lblResample
            // 
            resources.ApplyResources(this.lblResample, "lblResample");
            this.lblResample.Name = "lblResample";
            // 
            // nrSamples
            // 
            this.nrSamples.Increment = new decimal(new int[] {
            4,
            0,
            0,
            0});
            resources.ApplyResources(this.nrSamples, "spNrSamples");
            this.nrSamples.Maximum = new decimal(new int[] {
            1280,
            0,
            0,
            0});
            this.nrSamples.Name = "spNrSamples";
            this.nrSamples.Value = new decimal(new int[] {
            1280,
            0,
            0,
            0});
            this.nrSamples.ValueChanged += new System.EventHandler(this.nrSamples_ValueChanged);
            // 
            // lblNrSamples
            // 
            resources.ApplyResources(this.lblNrSamples, "lblNrSamples");
            this.lblNrSamples.Name = "lblNrSamples";
            // 
            // nrSamplesFromFirst
            // 
            this.nrSamplesFromFirst.Increment = new decimal(new int[] {
            4,
            0,
            0,
            0});
            resources.ApplyResources(this.nrSamplesFromFirst, "spFirstSample");
            this.nrSamplesFromFirst.Maximum = new decimal(new int[] {
            1280,
            0,
            0,
            0});
            this.nrSamplesFromFirst.Name = "spFirstSample";
            this.nrSamplesFromFirst.ValueChanged += new System.EventHandler(this.nrSamplesFromFirst_ValueChanged);
            // 
            // lblFirstSample
            // 
            resources.ApplyResources(this.lblFirstSample, "lblFirstSample");
            this.lblFirstSample.Name = "lblFirstSample";
            // 
            // pnlStatus
            // 
            resources.ApplyResources(this.pnlStatus, "pnlStatus");
            this.pnlStatus.Name = "pnlStatus";
            // 
            // grpLaserPower
            // 
            this.grpLaserPower.Controls.Add(this.ckPulsedLaser);
            this.grpLaserPower.Controls.Add(this.cbLaserPower);
            this.grpLaserPower.Controls.Add(this.lbLaserPower);
            this.grpLaserPower.Controls.Add(this.ckSetLaserPower);
            resources.ApplyResources(this.grpLaserPower, "grpLaserPower");
            this.grpLaserPower.Name = "grpLaserPower";
            this.grpLaserPower.TabStop = false;
            // 
            // ckPulsedLaser
            // 
            resources.ApplyResources(this.ckPulsedLaser, "ckPulsedLaser");
            this.ckPulsedLaser.Name = "ckPulsedLaser";
            this.ckPulsedLaser.UseVisualStyleBackColor = true;
            // 
            // cbLaserPower
            // 
            this.cbLaserPower.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLaserPower.FormattingEnabled = true;
            resources.ApplyResources(this.cbLaserPower, "cbLaserPower");
            this.cbLaserPower.Name = "cbLaserPower";
            // 
            // lbLaserPower
            // 
            resources.ApplyResources(this.lbLaserPower, "lbLaserPower");
            this.lbLaserPower.Name = "lbLaserPower";
            // 
            // ckSetLaserPower
            // 
            resources.ApplyResources(this.ckSetLaserPower, "ckSetLaserPower");
            this.ckSetLaserPower.Name = "ckSetLaserPower";
            this.ckSetLaserPower.UseVisualStyleBackColor = true;
            this.ckSetLaserPower.CheckedChanged += new System.EventHandler(this.ckSetLaserPower_CheckedChanged);
            // 
            // ScanControlLinkControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlStatus);
            this.Controls.Add(this.grpLaserPower);
            this.Controls.Add(this.grpThreshold);
            this.Controls.Add(this.grpScanField);
            this.Controls.Add(this.grpSampling);
            this.Controls.Add(this.grpConnection);
            this.Name = "ScanControlLinkControl";
            this.grpConnection.ResumeLayout(false);
            this.grpConnection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spConnectionTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spShutterOpen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spSampleTime)).EndInit();
            this.grpScanField.ResumeLayout(false);
            this.grpScanField.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spWorkspaceMaxWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spWorkspaceMinWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spWorkspaceMaxHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spWorkspaceMinHeight)).EndInit();
            this.grpThreshold.ResumeLayout(false);
            this.grpThreshold.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spThreshold)).EndInit();
            this.grpSampling.ResumeLayout(false);
            this.grpSampling.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nrSamples)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nrSamplesFromFirst)).EndInit();
            this.grpLaserPower.ResumeLayout(false);
            this.grpLaserPower.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpConnection;
        private System.Windows.Forms.Label lblScannerType;
        private System.Windows.Forms.TextBox tbIPAddress;
        private System.Windows.Forms.Label lblScannerAddress;
        private System.Windows.Forms.GroupBox grpScanField;
        private System.Windows.Forms.Button btSearch;
        private System.Windows.Forms.Button btReadProperties;
        private System.Windows.Forms.CheckBox ckEnableScanField;
        private System.Windows.Forms.ComboBox cbScannerType;
        private System.Windows.Forms.ComboBox cbResolution;
        private System.Windows.Forms.Label lblResolution;
        private System.Windows.Forms.CheckBox ckAutomaticTime;
        private System.Windows.Forms.Label lblShutterOpenUnit;
        private System.Windows.Forms.Label lblSampletimeUnit;
        private System.Windows.Forms.NumericUpDown spShutterOpen;
        private System.Windows.Forms.Label lblShutterOpen;
        private System.Windows.Forms.NumericUpDown spSampleTime;
        private System.Windows.Forms.Label lblSampleTime;
        private System.Windows.Forms.NumericUpDown spWorkspaceMaxWidth;
        private System.Windows.Forms.Label lblFieldMaxWidth;
        private System.Windows.Forms.NumericUpDown spWorkspaceMinWidth;
        private System.Windows.Forms.Label lblFieldMinWidth;
        private System.Windows.Forms.NumericUpDown spWorkspaceMaxHeight;
        private System.Windows.Forms.Label lblFieldMaxHeight;
        private System.Windows.Forms.NumericUpDown spWorkspaceMinHeight;
        private System.Windows.Forms.Label lblFieldMinHeight;
        private System.Windows.Forms.GroupBox grpThreshold;
        private System.Windows.Forms.CheckBox ckAutomaticThreshold;
        private System.Windows.Forms.NumericUpDown spThreshold;
        private System.Windows.Forms.Label lblThreshold;
        private System.Windows.Forms.CheckBox ckEnableThreshold;
        private System.Windows.Forms.GroupBox grpSampling;
        private System.Windows.Forms.NumericUpDown nrSamples;
        private System.Windows.Forms.Label lblNrSamples;
        private System.Windows.Forms.NumericUpDown nrSamplesFromFirst;
        private System.Windows.Forms.Label lblFirstSample;
        private System.Windows.Forms.Panel pnlStatus;
        private System.Windows.Forms.ComboBox cbResample;
        private System.Windows.Forms.Label lblResample;
        private System.Windows.Forms.ComboBox cbFilterMedian;
        private System.Windows.Forms.Label lblFilterMedian;
        private System.Windows.Forms.ComboBox cbFilterAverage;
        private System.Windows.Forms.Label lblFilterAverage;
        private System.Windows.Forms.CheckBox ckRecordFullData;
        private System.Windows.Forms.GroupBox grpLaserPower;
        private System.Windows.Forms.ComboBox cbLaserPower;
        private System.Windows.Forms.Label lbLaserPower;
        private System.Windows.Forms.CheckBox ckSetLaserPower;
        private System.Windows.Forms.CheckBox ckPulsedLaser;
        private System.Windows.Forms.Label lblConnectionTimeoutUnit;
        private System.Windows.Forms.NumericUpDown spConnectionTimeout;
        private System.Windows.Forms.Label lblConnectionTimeout;
        private System.Windows.Forms.CheckBox ckFlipDistance;
        private System.Windows.Forms.CheckBox ckFlipPosition;
    }
}
