/*
 * Shows a small modal dialog that asks for an activation key. EnterKey shows the form with
 * ShowDialog, OK copies the text box into m_key, and Key is then returned; closing the window
 * without OK returns the empty string set in the constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RecoImageSearcher
{
	public class eff_Key 
		: System.Windows.Forms.Form
	{
		public eff_Key()
		{
			InitializeComponent();
			m_key = "";
		}

		private string m_key;
		public string Key
		{
			get
			{
				return m_key;
			}
		}	
		private System.Windows.Forms.TextBox txtKey;
		private System.Windows.Forms.Button btOk;
		
		public static string EnterKey()
		{
			eff_Key key = null;
			key = new eff_Key();
			key.ShowDialog();

			return key.Key;
		}
		
		private System.ComponentModel.Container components = null;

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
			this.txtKey = new System.Windows.Forms.TextBox();
			this.btOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			
			// 
			// txtKey
			// 
			this.txtKey.Location = new System.Drawing.Point(13, 13);
			this.txtKey.Multiline = true;
			this.txtKey.Name = "txtKey";
			this.txtKey.Size = new System.Drawing.Size(431, 35);
			this.txtKey.TabIndex = 0;

			// 
			// btOk
			// 
			this.btOk.Location = new System.Drawing.Point(451, 13);
			this.btOk.Name = "btOk";
			this.btOk.Size = new System.Drawing.Size(49, 35);
			this.btOk.TabIndex = 1;
			this.btOk.Text = "Ок";
			this.btOk.UseVisualStyleBackColor = true;
			this.btOk.Click += new System.EventHandler(this.btOk_Click);
			this.AcceptButton = this.btOk;
			// 
			// eff_Key
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(512, 60);
			this.Controls.Add(this.btOk);
			this.Controls.Add(this.txtKey);
						
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "eff_Key";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Введите ключь активации";
			this.TopMost = true;
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#region Form Events
		private void btOk_Click(object sender, System.EventArgs e)
		{
			m_key = txtKey.Text;
			// Hiding the modal form ends ShowDialog in EnterKey while leaving the form object
			// readable.
			Hide();
		}
		#endregion


	}
}
