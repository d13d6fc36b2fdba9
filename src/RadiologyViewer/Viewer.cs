/*
 * Shows the images of one folder one at a time, with Previous and Next buttons. The constructor
 * reads each file whose lower-cased extension is in the list, in case-insensitive name order, into
 * the images store as raw bytes, then sets the position to the first one. show_image decodes the
 * bytes at the position into the picture box and titles the window with the label and a one-based
 * count. The two click handlers move the position only while it stays in range, then call
 * show_image again.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using cliext;
using cliext.impl;

namespace RadiologyViewer
{
    public class Viewer : System.Windows.Forms.Form
    {
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button buttonPrevious;
        private System.Windows.Forms.Button buttonNext;
        private readonly VectorStorage images;
        private ByteArrayIterator position;
        private readonly string label;
        private static readonly string[] extensions = { ".bmp", ".gif", ".jpg", ".jpeg", ".png", ".tif", ".tiff" };

        public Viewer(string path, string name)
        {
            InitializeComponent();
            label = name;
            images = new VectorStorage();
            string[] files = Directory.GetFiles(path);
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                if (Array.IndexOf(extensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
                    images.push_back(File.ReadAllBytes(file));
            }
            position = new ByteArrayIterator(images, 0);
            show_image();
        }

        private void InitializeComponent()
        {
            pictureBox1 = new System.Windows.Forms.PictureBox();
            buttonPrevious = new System.Windows.Forms.Button();
            buttonNext = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            //
            pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pictureBox1.BackColor = System.Drawing.Color.Black;
            pictureBox1.Location = new System.Drawing.Point(7, 6);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(570, 500);
            pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;
            // 
            // buttonPrevious
            //
            buttonPrevious.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            buttonPrevious.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            buttonPrevious.Location = new System.Drawing.Point(7, 512);
            buttonPrevious.Name = "buttonPrevious";
            buttonPrevious.Size = new System.Drawing.Size(119, 36);
            buttonPrevious.TabIndex = 1;
            buttonPrevious.Text = "Previous";
            buttonPrevious.UseVisualStyleBackColor = true;
            buttonPrevious.Click += new System.EventHandler(buttonPrevious_Click);
            // 
            // buttonNext
            //
            buttonNext.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            buttonNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            buttonNext.Location = new System.Drawing.Point(458, 512);
            buttonNext.Name = "buttonNext";
            buttonNext.Size = new System.Drawing.Size(119, 36);
            buttonNext.TabIndex = 2;
            buttonNext.Text = "Next";
            buttonNext.UseVisualStyleBackColor = true;
            buttonNext.Click += new System.EventHandler(buttonNext_Click);
            // 
            // Viewer
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 554);
            this.Controls.Add(pictureBox1);
            this.Controls.Add(buttonPrevious);
            this.Controls.Add(buttonNext);
            this.Name = "Viewer";
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        private void show_image()
        {
            Image shown = pictureBox1.Image;
            pictureBox1.Image = position.get_bias() < images._Mysize ? Image.FromStream(new MemoryStream(position.get_cref())) : null;
            if (shown != null)
                shown.Dispose();
            // For an empty folder the position is 0 and the count is 0, so Math.Min(1, 0) makes
            // the title "label  0 / 0" rather than "1 / 0".
            this.Text = label + "  " + Math.Min(position.get_bias() + 1, images._Mysize) + " / " + images._Mysize;
        }

        private void buttonPrevious_Click(object sender, EventArgs e)
        {
            if (position.get_bias() > 0)
            {
                position.prev();
                show_image();
            }
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
            if (position.get_bias() + 1 < images._Mysize)
            {
                position.next();
                show_image();
            }
        }
    }
}
