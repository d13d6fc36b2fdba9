using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using cliext;

namespace RadiologyViewer
{
    public partial class Home : System.Windows.Forms.Form
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Button buttonSelectFolder;
        private System.Windows.Forms.Button buttonExit;
        private readonly StringVector paths;
        private readonly StringVector names;
        private int ref_num;
        private System.Windows.Forms.Panel panelLabel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Button buttonView;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonRename;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.ComponentModel.Container components;
        private const string info_file = "info.txt";

        public Home()
        {
            InitializeComponent();
            paths = new StringVector();
            names = new StringVector();
            if (File.Exists(info_file))
            {
                string[] lines = File.ReadAllLines(info_file);
                for (int i = 0; i + 1 < lines.Length; i += 2)
                {
                    names.push_back(lines[i]);
                    paths.push_back(lines[i + 1]);
                }
            }
            panelLabel.Hide();
            update_everything();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        private void ReleaseComponents()
        {
            if (components != null)
                components.Dispose();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Home));
            listBox1 = new System.Windows.Forms.ListBox();
            buttonSelectFolder = new System.Windows.Forms.Button();
            buttonExit = new System.Windows.Forms.Button();
            folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            panelLabel = new System.Windows.Forms.Panel();
            buttonOK = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            textBoxName = new System.Windows.Forms.TextBox();
            buttonView = new System.Windows.Forms.Button();
            buttonDelete = new System.Windows.Forms.Button();
            buttonRename = new System.Windows.Forms.Button();
            label2 = new System.Windows.Forms.Label();
            panelLabel.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBox1
            //
            listBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left;
            listBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            listBox1.FormattingEnabled = true;
            listBox1.ItemHeight = 20;
            listBox1.Location = new System.Drawing.Point(7, 6);
            listBox1.Name = "listBox1";
            listBox1.Size = new System.Drawing.Size(228, 364);
            listBox1.TabIndex = 0;
            listBox1.SelectedIndexChanged += new System.EventHandler(listBox1_SelectedIndexChanged);
            // 
            // buttonSelectFolder
            //
            buttonSelectFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            buttonSelectFolder.Location = new System.Drawing.Point(242, 50);
            buttonSelectFolder.Name = "buttonSelectFolder";
            buttonSelectFolder.Size = new System.Drawing.Size(119, 36);
            buttonSelectFolder.TabIndex = 3;
            buttonSelectFolder.Text = "Add Folder";
            buttonSelectFolder.UseVisualStyleBackColor = true;
            buttonSelectFolder.Click += new System.EventHandler(buttonSelectFolder_Click);
            // 
            // buttonExit
            //
            buttonExit.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            buttonExit.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            buttonExit.Location = new System.Drawing.Point(242, 334);
            buttonExit.Name = "buttonExit";
            buttonExit.Size = new System.Drawing.Size(120, 36);
            buttonExit.TabIndex = 2;
            buttonExit.Text = "Exit";
            buttonExit.UseVisualStyleBackColor = true;
            buttonExit.Click += new System.EventHandler(buttonExit_Click);
            // 
            // folderBrowserDialog1
            //
            folderBrowserDialog1.ShowNewFolderButton = false;
            // 
            // panelLabel
            //
            panelLabel.BackColor = System.Drawing.Color.FromArgb(128, 255, 128);
            panelLabel.Controls.Add(buttonOK);
            panelLabel.Controls.Add(label1);
            panelLabel.Controls.Add(textBoxName);
            panelLabel.Location = new System.Drawing.Point(88, 117);
            panelLabel.Name = "panelLabel";
            panelLabel.Size = new System.Drawing.Size(200, 87);
            panelLabel.TabIndex = 4;
            // 
            // buttonOK
            //
            buttonOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            buttonOK.Location = new System.Drawing.Point(68, 57);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(47, 25);
            buttonOK.TabIndex = 4;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += new System.EventHandler(buttonOK_Click);
            // 
            // label1
            //
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            label1.Location = new System.Drawing.Point(11, 5);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(48, 20);
            label1.TabIndex = 1;
            label1.Text = "Label";
            // 
            // textBoxName
            //
            textBoxName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            textBoxName.Location = new System.Drawing.Point(8, 28);
            textBoxName.MaxLength = 20;
            textBoxName.Name = "textBoxName";
            textBoxName.Size = new System.Drawing.Size(183, 26);
            textBoxName.TabIndex = 0;
            // 
            // buttonView
            //
            buttonView.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            buttonView.Location = new System.Drawing.Point(242, 6);
            buttonView.Name = "buttonView";
            buttonView.Size = new System.Drawing.Size(119, 36);
            buttonView.TabIndex = 5;
            buttonView.Text = "View!";
            buttonView.UseVisualStyleBackColor = true;
            buttonView.Click += new System.EventHandler(buttonView_Click);
            // 
            // buttonDelete
            //
            buttonDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            buttonDelete.Location = new System.Drawing.Point(242, 92);
            buttonDelete.Name = "buttonDelete";
            buttonDelete.Size = new System.Drawing.Size(119, 36);
            buttonDelete.TabIndex = 6;
            buttonDelete.Text = "Delete";
            buttonDelete.UseVisualStyleBackColor = true;
            buttonDelete.Click += new System.EventHandler(buttonDelete_Click);
            // 
            // buttonRename
            //
            buttonRename.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            buttonRename.Location = new System.Drawing.Point(243, 292);
            buttonRename.Name = "buttonRename";
            buttonRename.Size = new System.Drawing.Size(119, 36);
            buttonRename.TabIndex = 7;
            buttonRename.Text = "Rename";
            buttonRename.UseVisualStyleBackColor = true;
            buttonRename.Click += new System.EventHandler(buttonRename_Click);
            // 
            // label2
            //
            label2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            label2.Location = new System.Drawing.Point(10, 373);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(349, 13);
            label2.TabIndex = 8;
            label2.Text = "Radiology Viewer v1.01  --  Jordan Keller  --  www.imagefolders.example";
            // 
            // Home
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(373, 389);
            this.ControlBox = false;
            this.Controls.Add(label2);
            this.Controls.Add(panelLabel);
            this.Controls.Add(buttonRename);
            this.Controls.Add(buttonView);
            this.Controls.Add(buttonSelectFolder);
            this.Controls.Add(buttonExit);
            this.Controls.Add(listBox1);
            this.Controls.Add(buttonDelete);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Home";
            this.Text = "Home";
            this.Load += new System.EventHandler(Home_Load);
            panelLabel.ResumeLayout(false);
            panelLabel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ref_num = string_to_int(listBox1.Text, false) - 1;
        }

        private int chdig_to_intdig(char c)
        {
            int digit = c - '0';
            if (digit >= 0 && digit <= 9)
                return digit;
            return -1;
        }

        private int string_to_int(string text, bool whole)
        {
            int number = 0;
            foreach (char c in text)
            {
                int digit = chdig_to_intdig(c);
                if (digit < 0)
                    return whole ? -1 : number;
                number = number * 10 + digit;
            }
            return number;
        }

        private bool acceptable_name(string text)
        {
            if (text.Length == 0)
                return false;
            foreach (char c in text)
            {
                if (!char.IsLetterOrDigit(c))
                    return false;
            }
            return true;
        }

        private void save_info()
        {
            string[] lines = new string[2 * names._Mysize];
            for (int i = 0; i < names._Mysize; i++)
            {
                lines[2 * i] = names[i];
                lines[2 * i + 1] = paths[i];
            }
            File.WriteAllLines(info_file, lines);
        }

        private void update_everything()
        {
            save_info();
            string entry = "";
            listBox1.Items.Clear();
            for (int i = 0; i < names._Mysize; i++)
            {
                entry = Convert.ToString(i + 1);
                entry = entry + "| ";
                entry = entry + names[i];
                listBox1.Items.Add(entry);
            }
            listBox1.Text = entry;
        }

        private void view_images(int ii)
        {
            this.Hide();
            using (Viewer viewer = new Viewer(paths[ii], names[ii]))
            {
                viewer.ShowDialog();
            }
            this.Show();
        }

        private void buttonSelectFolder_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                paths.push_back(folderBrowserDialog1.SelectedPath);
                show_label_panel();
            }
        }

        private void buttonRename_Click(object sender, EventArgs e)
        {
            if (ref_num >= 0 && ref_num < names._Mysize)
            {
                textBoxName.Text = names[ref_num];
                show_label_panel();
            }
        }

        private void show_label_panel()
        {
            panelLabel.Show();
            buttonSelectFolder.Enabled = false;
            listBox1.Enabled = false;
            buttonView.Enabled = false;
            buttonRename.Enabled = false;
            buttonDelete.Enabled = false;
        }

        private void buttonExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (acceptable_name(textBoxName.Text))
            {
                if (names._Mysize < paths._Mysize)
                    names.push_back(textBoxName.Text);
                else
                    names[ref_num] = textBoxName.Text;
                panelLabel.Hide();
                buttonSelectFolder.Enabled = true;
                listBox1.Enabled = true;
                buttonView.Enabled = true;
                buttonRename.Enabled = true;
                buttonDelete.Enabled = true;
                textBoxName.Text = "";
                update_everything();
            }
            else
            {
                MessageBox.Show("Letters and numbers only.");
            }
        }

        private void buttonView_Click(object sender, EventArgs e)
        {
            int count = names._Mysize;
            if (count > 0)
            {
                if (ref_num >= 0 && ref_num < count)
                    view_images(ref_num);
            }
            GC.Collect();
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            using (StringVector keptNames = new StringVector())
            using (StringVector keptPaths = new StringVector())
            {
                if (names._Mysize <= 0 || ref_num < 0 || ref_num >= names._Mysize)
                    return;
                if (MessageBox.Show("Delete this folder?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                for (int i = 0; i < names._Mysize; i++)
                {
                    if (i != ref_num)
                    {
                        keptNames.push_back(names[i]);
                        keptPaths.push_back(paths[i]);
                    }
                }
                names.op_Assign(keptNames);
                paths.op_Assign(keptPaths);
                update_everything();
            }
        }

        private void Home_Load(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseComponents();
                }
                finally
                {
                    try
                    {
                        base.Dispose(true);
                    }
                    finally
                    {
                        try
                        {
                            names.Dispose();
                        }
                        finally
                        {
                            paths.Dispose();
                        }
                    }
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
