using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RecoImageSearcher
{
	/// <summary>
	/// A folder found by the search: its subfolders, its images and its row in the main window's
	/// tree, which stays null when no image lies anywhere below the folder.
	/// </summary>
	public class eff_FileNode
	{
		public List<eff_FileNode> Folders
		{
			get
			{
				return m_folders;
			}
		}
		public List<eff_Image> Files
		{
			get
			{
				return m_files;
			}
		}
		public TreeNode Node
		{
			get
			{
				return m_node;
			}
			set
			{
				m_node = value;
			}
		}
		/// <summary>
		/// The images of this folder and of all folders below it.
		/// </summary>
		public int Count
		{
			get
			{
				return CountRecursive;
			}
		}
		public int CountRecursive
		{
			get
			{
				int count = m_files.Count;
				foreach( eff_FileNode folder in m_folders )
					count += folder.CountRecursive;
				return count;
			}
		}

		private List<eff_FileNode> m_folders = new List<eff_FileNode>();
		private List<eff_Image> m_files = new List<eff_Image>();
		private TreeNode m_node;
	}
}
