/*
 * Shows a topmost wait window with no control box while a file list is prepared. It displays a
 * running file count and a spinning text indicator that a 250 ms timer advances through Progress.
 * Cancellation is recorded in the public Esc and EscEval flags: Escape sets Esc, and the demo
 * limit in FileCount sets both.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace RecoImageSearcher
{
	public class eff_Wait : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lbMessage;
		private System.Windows.Forms.Label lbCount;
		private System.Windows.Forms.Label lbProgress;
		private System.Windows.Forms.Timer timerProgress;
		private System.ComponentModel.IContainer components;

		public eff_Wait()
		{
			InitializeComponent();
	
			m_filecount = 0;
			m_esc = false;
			m_esc_eval = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lbMessage = new System.Windows.Forms.Label();
			this.lbCount = new System.Windows.Forms.Label();
			this.lbProgress = new System.Windows.Forms.Label();
			this.timerProgress = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// lbMessage
			// 
			this.lbMessage.AutoSize = true;
			this.lbMessage.Location = new System.Drawing.Point(13, 9);
			this.lbMessage.Name = "lbMessage";
			this.lbMessage.Size = new System.Drawing.Size(418, 13);
			this.lbMessage.TabIndex = 0;
			this.lbMessage.Text = "Пожалуйста подождите - готовится список файлов. Для отмены нажмите \"Esc\".";
			// 
			// lbCount
			// 
			this.lbCount.AutoSize = true;
			this.lbCount.Location = new System.Drawing.Point(13, 32);
			this.lbCount.Name = "lbCount";
			this.lbCount.Size = new System.Drawing.Size(110, 13);
			this.lbCount.TabIndex = 1;
			this.lbCount.Text = "Количество файлов:";
			// 
			// lbProgress
			// 
			this.lbProgress.AutoSize = true;
			this.lbProgress.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.lbProgress.Location = new System.Drawing.Point(393, 32);
			this.lbProgress.Name = "lbProgress";
			this.lbProgress.Size = new System.Drawing.Size(15, 15);
			this.lbProgress.TabIndex = 2;
			this.lbProgress.Text = "--";
			// 
			// timerProgress
			// 
			this.timerProgress.Enabled = true;
			this.timerProgress.Interval = 250;
			this.timerProgress.Tick += new System.EventHandler(this.timerProgress_Tick);
			// 
			// eff_Wait
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ClientSize = new System.Drawing.Size(440, 54);
			this.ControlBox = false;
			this.Controls.Add(this.lbProgress);
			this.Controls.Add(this.lbCount);
			this.Controls.Add(this.lbMessage);
			this.Name = "eff_Wait";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.eff_Wait_KeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		public bool Esc
		{
			get
			{
				return m_esc;
			}
			set
			{
				m_esc = value;
			}
		}
		public bool EscEval
		{
			get
			{
				return m_esc_eval;
			}
			set
			{
				m_esc_eval = value;
			}
		}
		public int FileCount
		{
			set
			{
				// Demo limit: without a validated key, a count of 100 or more raises both cancel
				// flags and shows a message. The value is still stored and displayed.
				if( value >= 100 && SKey.IsValid == false )
				{
					m_esc_eval = true;
					m_esc = true;
					MessageBox.Show("Количество файлов в демоверсии не может превышать 100","Демоверсия!");
				}
				m_filecount = value;
				
				lbCount.Text = "Количество файлов: " + value.ToString();
			}
			get
			{
				return m_filecount;
			}
		}
		public void Progress()
		{
			// m_progress runs 0 to 7, covering the four glyphs twice. For example, after case 7 it
			// becomes 8 and wraps to 0, so the next tick shows "|".
			switch(m_progress)
			{
				case 0:
					lbProgress.Text = "|";
					break;
				case 1:
					lbProgress.Text = "/";
					break;
				case 2:
					lbProgress.Text = "--";
					break;
				case 3:
					lbProgress.Text = "\\";
					break;
				case 4:
					lbProgress.Text = "|";
					break;
				case 5:
					lbProgress.Text = "/";
					break;
				case 6:
					lbProgress.Text = "--";
					break;
				case 7:
					lbProgress.Text = "\\";
					break;
			}

			m_progress++;
			if( m_progress > 7 )
				m_progress = 0;
		}
		private void eff_Wait_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Escape sets only Esc and leaves EscEval unchanged, unlike the demo-limit path.
			if( e.KeyData == Keys.Escape )
			{
				m_esc = true;
			}
		}

		private void timerProgress_Tick(object sender, System.EventArgs e)
		{
			Progress();
		}


		public int m_filecount;
		public bool m_esc;
		public bool m_esc_eval;
		public int m_progress;
	
	}
}
