/*
 * Small always-on-top wait form that shows a header and a message above the progbar image. It
 * restores its saved bounds when constructed and saves them when closing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.Classes;
using Infragistics.Win;

namespace VALSANO.Web.SmartBudget.Forms
{
	public class FormMessage : BoundsStorableForm
	{
		private IContainer components;
		public Infragistics.Win.Misc.UltraLabel ulMessage;
		private PictureBox pictureBox1;

		private string m_message;
        private readonly string m_header;
		#region Component Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMessage));
			this.ulMessage = new Infragistics.Win.Misc.UltraLabel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// ulMessage
			// 
			appearance1.TextHAlignAsString = "Center";
			appearance1.TextVAlignAsString = "Middle";
			this.ulMessage.Appearance = appearance1;
			this.ulMessage.Location = new System.Drawing.Point(0, 0);
			this.ulMessage.Name = "ulMessage";
			this.ulMessage.Size = new System.Drawing.Size(338, 61);
			this.ulMessage.TabIndex = 0;
			this.ulMessage.Text = "message";
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.pictureBox1.Image = global::PelneNo.Properties.Resources.progbar;
			this.pictureBox1.Location = new System.Drawing.Point(101, 67);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(150, 13);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 1;
			this.pictureBox1.TabStop = false;
			// 
			// FormMessage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(338, 96);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.ulMessage);
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormMessage";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "message";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.FormMessage_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMessage_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Setting the message updates the label immediately.
		/// </summary>
		public string Message
		{
			get { return m_message; }
			set
			{
				m_message = value;
				ulMessage.Text = value;
			}
		}

		public FormMessage(string header, string message)
		{
			InitializeComponent();
            m_message = message;
            m_header = header;
			LoadBounds();
		}

		/// <summary>
		/// The constructor only stores header and message; they are applied to the caption and
		/// label here when the form loads.
		/// </summary>
		private void FormMessage_Load(object sender, EventArgs e)
		{
			Message = m_message;
			Text = m_header;
		}

		private void FormMessage_FormClosing(object sender, FormClosingEventArgs e)
		{
			SaveBounds();
		}

	}
}
