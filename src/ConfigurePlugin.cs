/*
 * Shows the HTTP server port stored under the StreamTv.Http.Port setting on a settings page, and
 * writes an edited value back through the TV business layer. The constructor builds the controls
 * and then fills the text box, passing 8080 as the default. The save button parses the text and
 * stores it only when it is a whole number.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Gentle.Framework;
using TvDatabase;

namespace StreamTv2.Plugin
{
    public class ConfigurePlugin : SetupTv.SectionSettings
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.GroupBox groupBoxHttpServer;
        private System.Windows.Forms.TextBox textBoxHttpServerPort;
        private System.Windows.Forms.Label labelHttpServerPort;

        public ConfigurePlugin()
        {
            InitializeComponent();
            TvBusinessLayer layer = new TvBusinessLayer();
            textBoxHttpServerPort.Text = layer.GetSetting("StreamTv.Http.Port", "8080").Value;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            TvBusinessLayer layer = new TvBusinessLayer();
            int httpServerPort = 8080;
            // Text that is not an integer, such as "80a", is dropped without any message, and the
            // stored port stays unchanged.
            if (int.TryParse(textBoxHttpServerPort.Text, out httpServerPort))
            {
                Setting setting = layer.GetSetting("StreamTv.Http.Port");
                setting.Value = httpServerPort.ToString();
                setting.Persist();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonSave = new System.Windows.Forms.Button();
            this.groupBoxHttpServer = new System.Windows.Forms.GroupBox();
            this.textBoxHttpServerPort = new System.Windows.Forms.TextBox();
            this.labelHttpServerPort = new System.Windows.Forms.Label();
            this.groupBoxHttpServer.SuspendLayout();
            this.SuspendLayout();
            this.buttonSave.Location = new System.Drawing.Point(382, 394);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(85, 23);
            this.buttonSave.TabIndex = 2;
            this.buttonSave.Text = "Save Settings";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            this.groupBoxHttpServer.Controls.Add(this.textBoxHttpServerPort);
            this.groupBoxHttpServer.Controls.Add(this.labelHttpServerPort);
            this.groupBoxHttpServer.Location = new System.Drawing.Point(3, 3);
            this.groupBoxHttpServer.Name = "groupBoxHttpServer";
            this.groupBoxHttpServer.Size = new System.Drawing.Size(265, 53);
            this.groupBoxHttpServer.TabIndex = 4;
            this.groupBoxHttpServer.TabStop = false;
            this.groupBoxHttpServer.Text = "HTTP Server";
            this.textBoxHttpServerPort.Location = new System.Drawing.Point(154, 20);
            this.textBoxHttpServerPort.Name = "textBoxHttpServerPort";
            this.textBoxHttpServerPort.Size = new System.Drawing.Size(100, 20);
            this.textBoxHttpServerPort.TabIndex = 1;
            this.labelHttpServerPort.AutoSize = true;
            this.labelHttpServerPort.Location = new System.Drawing.Point(6, 23);
            this.labelHttpServerPort.Name = "labelHttpServerPort";
            this.labelHttpServerPort.Size = new System.Drawing.Size(60, 13);
            this.labelHttpServerPort.TabIndex = 0;
            this.labelHttpServerPort.Text = "Server Port";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxHttpServer);
            this.Controls.Add(this.buttonSave);
            this.Name = "ConfigurePlugin";
            this.Size = new System.Drawing.Size(470, 420);
            this.groupBoxHttpServer.ResumeLayout(false);
            this.groupBoxHttpServer.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
