namespace Calnoren.Controls
{
    partial class FormConfigTrigger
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormConfigTrigger));
            this.buttonOK = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBoxTTLPin1 = new System.Windows.Forms.ComboBox();
            this.textBoxTrig1Thresh2 = new System.Windows.Forms.TextBox();
            this.textBoxTrig1Thresh1 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBoxType1 = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxTTLTrigger1 = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxTTLInit1 = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxStartsmeas1 = new System.Windows.Forms.CheckBox();
            this.checkBoxSetsTTL1 = new System.Windows.Forms.CheckBox();
            this.checkBoxEnableAtSt1 = new System.Windows.Forms.CheckBox();
            this.checkBoxActive1 = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.comboBoxTTLPin2 = new System.Windows.Forms.ComboBox();
            this.textBoxTrig2Thresh2 = new System.Windows.Forms.TextBox();
            this.textBoxTrig2Thresh1 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.comboBoxType2 = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.comboBoxTTLTrigger2 = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.comboBoxTTLInit2 = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.checkBoxStartsmeas2 = new System.Windows.Forms.CheckBox();
            this.checkBoxSetsTTL2 = new System.Windows.Forms.CheckBox();
            this.checkBoxEnableAtSt2 = new System.Windows.Forms.CheckBox();
            this.checkBoxActive2 = new System.Windows.Forms.CheckBox();
            this.checkBoxReTrigger = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.AccessibleDescription = null;
            this.buttonOK.AccessibleName = null;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.BackgroundImage = null;
            this.buttonOK.Font = null;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // button2
            // 
            this.button2.AccessibleDescription = null;
            this.button2.AccessibleName = null;
            resources.ApplyResources(this.button2, "button2");
            this.button2.BackgroundImage = null;
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Font = null;
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.comboBoxTTLPin1);
            this.groupBox1.Controls.Add(this.textBoxTrig1Thresh2);
            this.groupBox1.Controls.Add(this.textBoxTrig1Thresh1);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.comboBoxType1);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.comboBoxTTLTrigger1);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.comboBoxTTLInit1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.checkBoxStartsmeas1);
            this.groupBox1.Controls.Add(this.checkBoxSetsTTL1);
            this.groupBox1.Controls.Add(this.checkBoxEnableAtSt1);
            this.groupBox1.Controls.Add(this.checkBoxActive1);
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // comboBoxTTLPin1
            // 
            this.comboBoxTTLPin1.AccessibleDescription = null;
            this.comboBoxTTLPin1.AccessibleName = null;
            resources.ApplyResources(this.comboBoxTTLPin1, "comboBoxTTLPin1");
            this.comboBoxTTLPin1.BackgroundImage = null;
            this.comboBoxTTLPin1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTTLPin1.Font = null;
            this.comboBoxTTLPin1.FormattingEnabled = true;
            this.comboBoxTTLPin1.Name = "comboBoxTTLPin1";
            // 
            // textBoxTrig1Thresh2
            // 
            this.textBoxTrig1Thresh2.AcceptsReturn = true;
            this.textBoxTrig1Thresh2.AccessibleDescription = null;
            this.textBoxTrig1Thresh2.AccessibleName = null;
            resources.ApplyResources(this.textBoxTrig1Thresh2, "textBoxTrig1Thresh2");
            this.textBoxTrig1Thresh2.BackgroundImage = null;
            this.textBoxTrig1Thresh2.Font = null;
            this.textBoxTrig1Thresh2.Name = "textBoxTrig1Thresh2";
            // 
            // textBoxTrig1Thresh1
            // 
            this.textBoxTrig1Thresh1.AcceptsReturn = true;
            this.textBoxTrig1Thresh1.AccessibleDescription = null;
            this.textBoxTrig1Thresh1.AccessibleName = null;
            resources.ApplyResources(this.textBoxTrig1Thresh1, "textBoxTrig1Thresh1");
            this.textBoxTrig1Thresh1.BackgroundImage = null;
            this.textBoxTrig1Thresh1.Font = null;
            this.textBoxTrig1Thresh1.Name = "textBoxTrig1Thresh1";
            // 
            // label6
            // 
            this.label6.AccessibleDescription = null;
            this.label6.AccessibleName = null;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Font = null;
            this.label6.Name = "label6";
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Font = null;
            this.label5.Name = "label5";
            // 
            // comboBoxType1
            // 
            this.comboBoxType1.AccessibleDescription = null;
            this.comboBoxType1.AccessibleName = null;
            resources.ApplyResources(this.comboBoxType1, "comboBoxType1");
            this.comboBoxType1.BackgroundImage = null;
            this.comboBoxType1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxType1.Font = null;
            this.comboBoxType1.FormattingEnabled = true;
            this.comboBoxType1.Items.AddRange(new object[] {
            resources.GetString("comboBoxType1.Items"),
            resources.GetString("comboBoxType1.Items1"),
            resources.GetString("comboBoxType1.Items2"),
            resources.GetString("comboBoxType1.Items3"),
            resources.GetString("comboBoxType1.Items4"),
            resources.GetString("comboBoxType1.Items5"),
            resources.GetString("comboBoxType1.Items6"),
            resources.GetString("comboBoxType1.Items7")});
            this.comboBoxType1.Name = "comboBoxType1";
            this.comboBoxType1.SelectedIndexChanged += new System.EventHandler(this.comboBoxType1_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Font = null;
            this.label4.Name = "label4";
            // 
            // comboBoxTTLTrigger1
            // 
            this.comboBoxTTLTrigger1.AccessibleDescription = null;
            this.comboBoxTTLTrigger1.AccessibleName = null;
            resources.ApplyResources(this.comboBoxTTLTrigger1, "comboBoxTTLTrigger1");
            this.comboBoxTTLTrigger1.BackgroundImage = null;
            this.comboBoxTTLTrigger1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTTLTrigger1.Font = null;
            this.comboBoxTTLTrigger1.FormattingEnabled = true;
            this.comboBoxTTLTrigger1.Items.AddRange(new object[] {
            resources.GetString("comboBoxTTLTrigger1.Items"),
            resources.GetString("comboBoxTTLTrigger1.Items1")});
            this.comboBoxTTLTrigger1.Name = "comboBoxTTLTrigger1";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // comboBoxTTLInit1
            // 
            this.comboBoxTTLInit1.AccessibleDescription = null;
            this.comboBoxTTLInit1.AccessibleName = null;
            resources.ApplyResources(this.comboBoxTTLInit1, "comboBoxTTLInit1");
            this.comboBoxTTLInit1.BackgroundImage = null;
            this.comboBoxTTLInit1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTTLInit1.Font = null;
            this.comboBoxTTLInit1.FormattingEnabled = true;
            this.comboBoxTTLInit1.Items.AddRange(new object[] {
            resources.GetString("comboBoxTTLInit1.Items"),
            resources.GetString("comboBoxTTLInit1.Items1")});
            this.comboBoxTTLInit1.Name = "comboBoxTTLInit1";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // checkBoxStartsmeas1
            // 
            this.checkBoxStartsmeas1.AccessibleDescription = null;
            this.checkBoxStartsmeas1.AccessibleName = null;
            resources.ApplyResources(this.checkBoxStartsmeas1, "checkBoxStartsmeas1");
            this.checkBoxStartsmeas1.BackgroundImage = null;
            this.checkBoxStartsmeas1.Font = null;
            this.checkBoxStartsmeas1.Name = "checkBoxStartsmeas1";
            this.checkBoxStartsmeas1.UseVisualStyleBackColor = true;
            // 
            // checkBoxSetsTTL1
            // 
            this.checkBoxSetsTTL1.AccessibleDescription = null;
            this.checkBoxSetsTTL1.AccessibleName = null;
            resources.ApplyResources(this.checkBoxSetsTTL1, "checkBoxSetsTTL1");
            this.checkBoxSetsTTL1.BackgroundImage = null;
            this.checkBoxSetsTTL1.Font = null;
            this.checkBoxSetsTTL1.Name = "checkBoxSetsTTL1";
            this.checkBoxSetsTTL1.UseVisualStyleBackColor = true;
            // 
            // checkBoxEnableAtSt1
            // 
            this.checkBoxEnableAtSt1.AccessibleDescription = null;
            this.checkBoxEnableAtSt1.AccessibleName = null;
            resources.ApplyResources(this.checkBoxEnableAtSt1, "checkBoxEnableAtSt1");
            this.checkBoxEnableAtSt1.BackgroundImage = null;
            this.checkBoxEnableAtSt1.Font = null;
            this.checkBoxEnableAtSt1.Name = "checkBoxEnableAtSt1";
            this.checkBoxEnableAtSt1.UseVisualStyleBackColor = true;
            // 
            // checkBoxActive1
            // 
            this.checkBoxActive1.AccessibleDescription = null;
            this.checkBoxActive1.AccessibleName = null;
            resources.ApplyResources(this.checkBoxActive1, "checkBoxActive1");
            this.checkBoxActive1.BackgroundImage = null;
            this.checkBoxActive1.Font = null;
            this.checkBoxActive1.Name = "checkBoxActive1";
            this.checkBoxActive1.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.AccessibleDescription = null;
            this.groupBox2.AccessibleName = null;
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.BackgroundImage = null;
            this.groupBox2.Controls.Add(this.comboBoxTTLPin2);
            this.groupBox2.Controls.Add(this.textBoxTrig2Thresh2);
            this.groupBox2.Controls.Add(this.textBoxTrig2Thresh1);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.comboBoxType2);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.comboBoxTTLTrigger2);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.comboBoxTTLInit2);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.checkBoxStartsmeas2);
            this.groupBox2.Controls.Add(this.checkBoxSetsTTL2);
            this.groupBox2.Controls.Add(this.checkBoxEnableAtSt2);
            this.groupBox2.Controls.Add(this.checkBoxActive2);
            this.groupBox2.Font = null;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // comboBoxTTLPin2
            // 
            this.comboBoxTTLPin2.AccessibleDescription = null;
            this.comboBoxTTLPin2.AccessibleName = null;
            resources.ApplyResources(this.comboBoxTTLPin2, "comboBoxTTLPin2");
            this.comboBoxTTLPin2.BackgroundImage = null;
            this.comboBoxTTLPin2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTTLPin2.Font = null;
            this.comboBoxTTLPin2.FormattingEnabled = true;
            this.comboBoxTTLPin2.Name = "comboBoxTTLPin2";
            // 
            // textBoxTrig2Thresh2
            // 
            this.textBoxTrig2Thresh2.AccessibleDescription = null;
            this.textBoxTrig2Thresh2.AccessibleName = null;
            resources.ApplyResources(this.textBoxTrig2Thresh2, "textBoxTrig2Thresh2");
            this.textBoxTrig2Thresh2.BackgroundImage = null;
            this.textBoxTrig2Thresh2.Font = null;
            this.textBoxTrig2Thresh2.Name = "textBoxTrig2Thresh2";
            // 
            // textBoxTrig2Thresh1
            // 
            this.textBoxTrig2Thresh1.AcceptsReturn = true;
            this.textBoxTrig2Thresh1.AccessibleDescription = null;
            this.textBoxTrig2Thresh1.AccessibleName = null;
            resources.ApplyResources(this.textBoxTrig2Thresh1, "textBoxTrig2Thresh1");
            this.textBoxTrig2Thresh1.BackgroundImage = null;
            this.textBoxTrig2Thresh1.Font = null;
            this.textBoxTrig2Thresh1.Name = "textBoxTrig2Thresh1";
            // 
            // label7
            // 
            this.label7.AccessibleDescription = null;
            this.label7.AccessibleName = null;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Font = null;
            this.label7.Name = "label7";
            // 
            // label8
            // 
            this.label8.AccessibleDescription = null;
            this.label8.AccessibleName = null;
            resources.ApplyResources(this.label8, "label8");
            this.label8.Font = null;
            this.label8.Name = "label8";
            // 
            // comboBoxType2
            // 
            this.comboBoxType2.AccessibleDescription = null;
            this.comboBoxType2.AccessibleName = null;
            resources.ApplyResources(this.comboBoxType2, "comboBoxType2");
            this.comboBoxType2.BackgroundImage = null;
            this.comboBoxType2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxType2.Font = null;
            this.comboBoxType2.FormattingEnabled = true;
            this.comboBoxType2.Items.AddRange(new object[] {
            resources.GetString("comboBoxType2.Items"),
            resources.GetString("comboBoxType2.Items1"),
            resources.GetString("comboBoxType2.Items2"),
            resources.GetString("comboBoxType2.Items3"),
            resources.GetString("comboBoxType2.Items4"),
            resources.GetString("comboBoxType2.Items5"),
            resources.GetString("comboBoxType2.Items6"),
            resources.GetString("comboBoxType2.Items7")});
            this.comboBoxType2.Name = "comboBoxType2";
            this.comboBoxType2.SelectedIndexChanged += new System.EventHandler(this.comboBoxType2_SelectedIndexChanged);
            // 
            // label9
            // 
            this.label9.AccessibleDescription = null;
            this.label9.AccessibleName = null;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Font = null;
            this.label9.Name = "label9";
            // 
            // comboBoxTTLTrigger2
            // 
            this.comboBoxTTLTrigger2.AccessibleDescription = null;
            this.comboBoxTTLTrigger2.AccessibleName = null;
            resources.ApplyResources(this.comboBoxTTLTrigger2, "comboBoxTTLTrigger2");
            this.comboBoxTTLTrigger2.BackgroundImage = null;
            this.comboBoxTTLTrigger2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTTLTrigger2.Font = null;
            this.comboBoxTTLTrigger2.FormattingEnabled = true;
            this.comboBoxTTLTrigger2.Items.AddRange(new object[] {
            resources.GetString("comboBoxTTLTrigger2.Items"),
            resources.GetString("comboBoxTTLTrigger2.Items1")});
            this.comboBoxTTLTrigger2.Name = "comboBoxTTLTrigger2";
            // 
            // label10
            // 
            this.label10.AccessibleDescription = null;
            this.label10.AccessibleName = null;
            resources.ApplyResources(this.label10, "label10");
            this.label10.Font = null;
            this.label10.Name = "label10";
            // 
            // comboBoxTTLInit2
            // 
            this.comboBoxTTLInit2.AccessibleDescription = null;
            this.comboBoxTTLInit2.AccessibleName = null;
            resources.ApplyResources(this.comboBoxTTLInit2, "comboBoxTTLInit2");
            this.comboBoxTTLInit2.BackgroundImage = null;
            this.comboBoxTTLInit2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTTLInit2.Font = null;
            this.comboBoxTTLInit2.FormattingEnabled = true;
            this.comboBoxTTLInit2.Items.AddRange(new object[] {
            resources.GetString("comboBoxTTLInit2.Items"),
            resources.GetString("comboBoxTTLInit2.Items1")});
            this.comboBoxTTLInit2.Name = "comboBoxTTLInit2";
            // 
            // label11
            // 
            this.label11.AccessibleDescription = null;
            this.label11.AccessibleName = null;
            resources.ApplyResources(this.label11, "label11");
            this.label11.Font = null;
            this.label11.Name = "label11";
            // 
            // label12
            // 
            this.label12.AccessibleDescription = null;
            this.label12.AccessibleName = null;
            resources.ApplyResources(this.label12, "label12");
            this.label12.Font = null;
            this.label12.Name = "label12";
            // 
            // checkBoxStartsmeas2
            // 
            this.checkBoxStartsmeas2.AccessibleDescription = null;
            this.checkBoxStartsmeas2.AccessibleName = null;
            resources.ApplyResources(this.checkBoxStartsmeas2, "checkBoxStartsmeas2");
            this.checkBoxStartsmeas2.BackgroundImage = null;
            this.checkBoxStartsmeas2.Font = null;
            this.checkBoxStartsmeas2.Name = "checkBoxStartsmeas2";
            this.checkBoxStartsmeas2.UseVisualStyleBackColor = true;
            // 
            // checkBoxSetsTTL2
            // 
            this.checkBoxSetsTTL2.AccessibleDescription = null;
            this.checkBoxSetsTTL2.AccessibleName = null;
            resources.ApplyResources(this.checkBoxSetsTTL2, "checkBoxSetsTTL2");
            this.checkBoxSetsTTL2.BackgroundImage = null;
            this.checkBoxSetsTTL2.Font = null;
            this.checkBoxSetsTTL2.Name = "checkBoxSetsTTL2";
            this.checkBoxSetsTTL2.UseVisualStyleBackColor = true;
            // 
            // checkBoxEnableAtSt2
            // 
            this.checkBoxEnableAtSt2.AccessibleDescription = null;
            this.checkBoxEnableAtSt2.AccessibleName = null;
            resources.ApplyResources(this.checkBoxEnableAtSt2, "checkBoxEnableAtSt2");
            this.checkBoxEnableAtSt2.BackgroundImage = null;
            this.checkBoxEnableAtSt2.Font = null;
            this.checkBoxEnableAtSt2.Name = "checkBoxEnableAtSt2";
            this.checkBoxEnableAtSt2.UseVisualStyleBackColor = true;
            // 
            // checkBoxActive2
            // 
            this.checkBoxActive2.AccessibleDescription = null;
            this.checkBoxActive2.AccessibleName = null;
            resources.ApplyResources(this.checkBoxActive2, "checkBoxActive2");
            this.checkBoxActive2.BackgroundImage = null;
            this.checkBoxActive2.Font = null;
            this.checkBoxActive2.Name = "checkBoxActive2";
            this.checkBoxActive2.UseVisualStyleBackColor = true;
            // 
            // checkBoxReTrigger
            // 
            this.checkBoxReTrigger.AccessibleDescription = null;
            this.checkBoxReTrigger.AccessibleName = null;
            resources.ApplyResources(this.checkBoxReTrigger, "checkBoxReTrigger");
            this.checkBoxReTrigger.BackgroundImage = null;
            this.checkBoxReTrigger.Font = null;
            this.checkBoxReTrigger.Name = "checkBoxReTrigger";
            this.checkBoxReTrigger.UseVisualStyleBackColor = true;
            // 
            // FormConfigTrigger
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.checkBoxReTrigger);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.buttonOK);
            this.Font = null;
            this.Name = "FormConfigTrigger";
            this.Load += new System.EventHandler(this.FormConfigTrigger_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox checkBoxStartsmeas1;
        private System.Windows.Forms.CheckBox checkBoxSetsTTL1;
        private System.Windows.Forms.CheckBox checkBoxEnableAtSt1;
        private System.Windows.Forms.CheckBox checkBoxActive1;
        private System.Windows.Forms.ComboBox comboBoxTTLTrigger1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxTTLInit1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxType1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxTrig1Thresh2;
        private System.Windows.Forms.TextBox textBoxTrig1Thresh1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox textBoxTrig2Thresh2;
        private System.Windows.Forms.TextBox textBoxTrig2Thresh1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox comboBoxType2;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox comboBoxTTLTrigger2;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox comboBoxTTLInit2;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.CheckBox checkBoxStartsmeas2;
        private System.Windows.Forms.CheckBox checkBoxSetsTTL2;
        private System.Windows.Forms.CheckBox checkBoxEnableAtSt2;
        private System.Windows.Forms.CheckBox checkBoxActive2;
        private System.Windows.Forms.CheckBox checkBoxReTrigger;
        private System.Windows.Forms.ComboBox comboBoxTTLPin1;
        private System.Windows.Forms.ComboBox comboBoxTTLPin2;
    }
}
