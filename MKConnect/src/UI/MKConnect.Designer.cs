namespace MKConnect.UI
{
    partial class MKConnect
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
            this.midiFromLabel = new System.Windows.Forms.Label();
            this.midiToLabel = new System.Windows.Forms.Label();
            this.tablet1Label = new System.Windows.Forms.Label();
            this.tablet2Label = new System.Windows.Forms.Label();
            this.tablet3Label = new System.Windows.Forms.Label();
            this.sourceLedLabel = new System.Windows.Forms.Label();
            this.destinationLedLabel = new System.Windows.Forms.Label();
            this.tablet1SourceComboBox = new System.Windows.Forms.ComboBox();
            this.tablet1DestinationComboBox = new System.Windows.Forms.ComboBox();
            this.tablet2SourceComboBox = new System.Windows.Forms.ComboBox();
            this.tablet2DestinationComboBox = new System.Windows.Forms.ComboBox();
            this.tablet3SourceComboBox = new System.Windows.Forms.ComboBox();
            this.tablet3DestinationComboBox = new System.Windows.Forms.ComboBox();
            this.sourceLedPictureBox = new System.Windows.Forms.PictureBox();
            this.destinationLedPictureBox = new System.Windows.Forms.PictureBox();
            this.testButton = new System.Windows.Forms.Button();
            this.versionLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.sourceLedPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.destinationLedPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // midiFromLabel
            // 
            this.midiFromLabel.AutoSize = true;
            this.midiFromLabel.Location = new System.Drawing.Point(90, 15);
            this.midiFromLabel.Name = "midiFromLabel";
            this.midiFromLabel.Text = "MIDI from";
            // 
            // midiToLabel
            // 
            this.midiToLabel.AutoSize = true;
            this.midiToLabel.Location = new System.Drawing.Point(260, 15);
            this.midiToLabel.Name = "midiToLabel";
            this.midiToLabel.Text = "MIDI to";
            // 
            // tablet1Label
            // 
            this.tablet1Label.AutoSize = true;
            this.tablet1Label.Location = new System.Drawing.Point(15, 43);
            this.tablet1Label.Name = "tablet1Label";
            this.tablet1Label.Text = "Tablet 1";
            // 
            // tablet2Label
            // 
            this.tablet2Label.AutoSize = true;
            this.tablet2Label.Location = new System.Drawing.Point(15, 78);
            this.tablet2Label.Name = "tablet2Label";
            this.tablet2Label.Text = "Tablet 2";
            // 
            // tablet3Label
            // 
            this.tablet3Label.AutoSize = true;
            this.tablet3Label.Location = new System.Drawing.Point(15, 113);
            this.tablet3Label.Name = "tablet3Label";
            this.tablet3Label.Text = "Tablet 3";
            // 
            // sourceLedLabel
            // 
            this.sourceLedLabel.AutoSize = true;
            this.sourceLedLabel.Location = new System.Drawing.Point(112, 150);
            this.sourceLedLabel.Name = "sourceLedLabel";
            this.sourceLedLabel.Text = "Received";
            // 
            // destinationLedLabel
            // 
            this.destinationLedLabel.AutoSize = true;
            this.destinationLedLabel.Location = new System.Drawing.Point(282, 150);
            this.destinationLedLabel.Name = "destinationLedLabel";
            this.destinationLedLabel.Text = "Sent";
            // 
            // tablet1SourceComboBox
            // 
            this.tablet1SourceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tablet1SourceComboBox.Location = new System.Drawing.Point(90, 40);
            this.tablet1SourceComboBox.Name = "tablet1SourceComboBox";
            this.tablet1SourceComboBox.Size = new System.Drawing.Size(160, 21);
            // 
            // tablet1DestinationComboBox
            // 
            this.tablet1DestinationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tablet1DestinationComboBox.Location = new System.Drawing.Point(260, 40);
            this.tablet1DestinationComboBox.Name = "tablet1DestinationComboBox";
            this.tablet1DestinationComboBox.Size = new System.Drawing.Size(160, 21);
            // 
            // tablet2SourceComboBox
            // 
            this.tablet2SourceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tablet2SourceComboBox.Location = new System.Drawing.Point(90, 75);
            this.tablet2SourceComboBox.Name = "tablet2SourceComboBox";
            this.tablet2SourceComboBox.Size = new System.Drawing.Size(160, 21);
            // 
            // tablet2DestinationComboBox
            // 
            this.tablet2DestinationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tablet2DestinationComboBox.Location = new System.Drawing.Point(260, 75);
            this.tablet2DestinationComboBox.Name = "tablet2DestinationComboBox";
            this.tablet2DestinationComboBox.Size = new System.Drawing.Size(160, 21);
            // 
            // tablet3SourceComboBox
            // 
            this.tablet3SourceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tablet3SourceComboBox.Location = new System.Drawing.Point(90, 110);
            this.tablet3SourceComboBox.Name = "tablet3SourceComboBox";
            this.tablet3SourceComboBox.Size = new System.Drawing.Size(160, 21);
            // 
            // tablet3DestinationComboBox
            // 
            this.tablet3DestinationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tablet3DestinationComboBox.Location = new System.Drawing.Point(260, 110);
            this.tablet3DestinationComboBox.Name = "tablet3DestinationComboBox";
            this.tablet3DestinationComboBox.Size = new System.Drawing.Size(160, 21);
            // 
            // sourceLedPictureBox
            // 
            this.sourceLedPictureBox.Location = new System.Drawing.Point(90, 150);
            this.sourceLedPictureBox.Name = "sourceLedPictureBox";
            this.sourceLedPictureBox.Size = new System.Drawing.Size(16, 16);
            this.sourceLedPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.sourceLedPictureBox.TabStop = false;
            // 
            // destinationLedPictureBox
            // 
            this.destinationLedPictureBox.Location = new System.Drawing.Point(260, 150);
            this.destinationLedPictureBox.Name = "destinationLedPictureBox";
            this.destinationLedPictureBox.Size = new System.Drawing.Size(16, 16);
            this.destinationLedPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.destinationLedPictureBox.TabStop = false;
            // 
            // testButton
            // 
            this.testButton.Location = new System.Drawing.Point(15, 185);
            this.testButton.Name = "testButton";
            this.testButton.Size = new System.Drawing.Size(60, 23);
            this.testButton.Text = "Test";
            this.testButton.Click += new System.EventHandler(this.testButton_Click);
            // 
            // versionLabel
            // 
            this.versionLabel.AutoSize = true;
            this.versionLabel.Location = new System.Drawing.Point(90, 190);
            this.versionLabel.Name = "versionLabel";
            // 
            // MKConnect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(440, 225);
            this.Controls.Add(this.midiFromLabel);
            this.Controls.Add(this.midiToLabel);
            this.Controls.Add(this.tablet1Label);
            this.Controls.Add(this.tablet2Label);
            this.Controls.Add(this.tablet3Label);
            this.Controls.Add(this.sourceLedLabel);
            this.Controls.Add(this.destinationLedLabel);
            this.Controls.Add(this.tablet1SourceComboBox);
            this.Controls.Add(this.tablet1DestinationComboBox);
            this.Controls.Add(this.tablet2SourceComboBox);
            this.Controls.Add(this.tablet2DestinationComboBox);
            this.Controls.Add(this.tablet3SourceComboBox);
            this.Controls.Add(this.tablet3DestinationComboBox);
            this.Controls.Add(this.sourceLedPictureBox);
            this.Controls.Add(this.destinationLedPictureBox);
            this.Controls.Add(this.testButton);
            this.Controls.Add(this.versionLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "MKConnect";
            this.Text = "MKConnect";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MKConnect_FormClosed);
            this.Shown += new System.EventHandler(this.MKConnect_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.sourceLedPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.destinationLedPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label midiFromLabel;
        private System.Windows.Forms.Label midiToLabel;
        private System.Windows.Forms.Label tablet1Label;
        private System.Windows.Forms.Label tablet2Label;
        private System.Windows.Forms.Label tablet3Label;
        private System.Windows.Forms.Label sourceLedLabel;
        private System.Windows.Forms.Label destinationLedLabel;
        private System.Windows.Forms.ComboBox tablet1SourceComboBox;
        private System.Windows.Forms.ComboBox tablet1DestinationComboBox;
        private System.Windows.Forms.ComboBox tablet2SourceComboBox;
        private System.Windows.Forms.ComboBox tablet2DestinationComboBox;
        private System.Windows.Forms.ComboBox tablet3SourceComboBox;
        private System.Windows.Forms.ComboBox tablet3DestinationComboBox;
        private System.Windows.Forms.PictureBox sourceLedPictureBox;
        private System.Windows.Forms.PictureBox destinationLedPictureBox;
        private System.Windows.Forms.Button testButton;
        private System.Windows.Forms.Label versionLabel;
    }
}
