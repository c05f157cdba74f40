/*
 * Runs the image-search window. Search walks a chosen folder behind an eff_Wait window and fills
 * the checkbox tree. Save hands the kept tree and a target folder to eff_Export. Save stays
 * disabled until a Search keeps its result, so m_tree is set before any export.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace RecoImageSearcher
{
	public class eff_Main 
		: System.Windows.Forms.Form
	{
		[STAThread]
		static void Main()
		{
			SKey.LoadKey();
			Application.Run(new eff_Main());
		}

		public eff_Main()
		{
			InitializeComponent();
		}

		private eff_FileNode m_tree;
		private System.Windows.Forms.MenuStrip mnMain;
		private System.Windows.Forms.ToolStripMenuItem miSearch;
		private System.Windows.Forms.ToolStripMenuItem miSave;
		private System.Windows.Forms.ToolStripMenuItem miKey;
		private System.Windows.Forms.TreeView tvFiles;

		private void InitializeComponent()
		{
			this.mnMain = new System.Windows.Forms.MenuStrip();
			this.miSearch = new System.Windows.Forms.ToolStripMenuItem();
			this.miSave = new System.Windows.Forms.ToolStripMenuItem();
			this.miKey = new System.Windows.Forms.ToolStripMenuItem();
			this.tvFiles = new System.Windows.Forms.TreeView();
			this.mnMain.SuspendLayout();
			this.SuspendLayout();

			// 
			// mnMain
			// 
			this.mnMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.miSearch,
				this.miSave,
				this.miKey});
			this.mnMain.Location = new System.Drawing.Point(0, 0);
			this.mnMain.Name = "mnMain";
			this.mnMain.Size = new System.Drawing.Size(512, 24);
			this.mnMain.TabIndex = 0;
			// 
			// miSearch
			// 
			this.miSearch.Name = "miSearch";
			this.miSearch.Text = "Найти...";
			this.miSearch.Click += new System.EventHandler(this.miSearch_Click);
			// 
			// miSave
			// 
			this.miSave.Enabled = false;
			this.miSave.Name = "miSave";
			this.miSave.Text = "Сохранить...";
			this.miSave.Click += new System.EventHandler(this.miSave_Click);
			// 
			// miKey
			// 
			this.miKey.Name = "miKey";
			this.miKey.Text = "Ключ...";
			this.miKey.Click += new System.EventHandler(this.miKey_Click);
			// 
			// tvFiles
			// 
			this.tvFiles.CheckBoxes = true;
			this.tvFiles.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvFiles.Location = new System.Drawing.Point(0, 24);
			this.tvFiles.Name = "tvFiles";
			this.tvFiles.Size = new System.Drawing.Size(512, 376);
			this.tvFiles.TabIndex = 1;
			// 
			// eff_Main
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(512, 400);
			this.Controls.Add(this.tvFiles);
			this.Controls.Add(this.mnMain);
			this.MainMenuStrip = this.mnMain;
			this.Name = "eff_Main";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Поиск изображений";
			this.mnMain.ResumeLayout(false);
			this.mnMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#region Methods
		/// <summary>
		/// Walks _dir and its subfolders while eff_Wait is shown. Returns the found tree, shown in
		/// the tree view, or null when the user pressed Esc; then the tree view stays as it was.
		/// </summary>
		public eff_FileNode Search( string _dir )
		{
			eff_FileNode tree = new eff_FileNode();
			eff_Wait wait = new eff_Wait();
			wait.Show();
			Walk(_dir, tree, wait);
			wait.Close();

			// Esc alone means the user cancelled, so the partial tree is dropped and both the view
			// and m_tree stay as they were. Esc together with EscEval, which the demo-limit test
			// expects at 100 files, keeps the partial tree.
			if( wait.Esc && ! wait.EscEval )
				return null;

			m_tree = tree;
			tvFiles.Nodes.Clear();
			// Node is null when no image was found, so the view is left empty while Save still
			// becomes enabled.
			if( tree.Node != null )
				tvFiles.Nodes.Add(tree.Node);
			tvFiles.ExpandAll();
			miSave.Enabled = true;
			return tree;
		}

		private void Walk( string _dir, eff_FileNode _folder, eff_Wait _wait )
		{
			// Subfolders are walked depth first, before this folder's files, so their rows come
			// before the file rows.
			foreach( string dir in Directory.GetDirectories(_dir) )
			{
				if( _wait.Esc )
					break;
				eff_FileNode folder = new eff_FileNode();
				Walk(dir, folder, _wait);
				// A folder stays in Folders even when it holds no image or the walk stopped inside
				// it; only its Node decides whether it gets a row.
				_folder.Folders.Add(folder);
			}
			foreach( string file in Directory.GetFiles(_dir) )
			{
				if( _wait.Esc )
					break;
				if( ! rs_Detector.IsFileValid(file) )
					continue;
				TreeNode node = new TreeNode(Path.GetFileName(file));
				node.Checked = true;
				_folder.Files.Add(new eff_Image(file, node));
				_wait.FileCount = _wait.FileCount + 1;
				// DoEvents lets the wait window repaint and receive Esc while the walk runs on the
				// UI thread.
				Application.DoEvents();
			}

			TreeNode row = new TreeNode(new DirectoryInfo(_dir).Name);
			row.Checked = true;
			foreach( eff_FileNode folder in _folder.Folders )
			{
				if( folder.Node != null )
					row.Nodes.Add(folder.Node);
			}
			foreach( eff_Image image in _folder.Files )
				row.Nodes.Add(image.Node);
			// A folder with no image below it gets no row, so its parent skips it as well; an
			// empty subfolder never shows.
			if( row.Nodes.Count > 0 )
				_folder.Node = row;
		}
		#endregion

		#region Form Events
		private void miSearch_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog dialog = new FolderBrowserDialog();
			if( dialog.ShowDialog(this) == DialogResult.OK )
				Search(dialog.SelectedPath);
		}

		private void miSave_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog dialog = new FolderBrowserDialog();
			if( dialog.ShowDialog(this) != DialogResult.OK )
				return;

			using( eff_Export export = new eff_Export() )
			{
				export.Tree = m_tree;
				export.Dir = dialog.SelectedPath;
				export.ShowDialog(this);
			}
		}

		private void miKey_Click(object sender, System.EventArgs e)
		{
			string key = eff_Key.EnterKey();
			if( SKey.ValidateKey(key) )
				SKey.SaveKey(key);
			else
				MessageBox.Show("Неверный ключ активации","Ключ");
		}
		#endregion
	}
}
