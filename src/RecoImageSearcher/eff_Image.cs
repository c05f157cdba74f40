using System;
using System.Windows.Forms;

namespace RecoImageSearcher
{
	/// <summary>
	/// An image found by the search, with its row in the main window's tree.
	/// </summary>
	public class eff_Image
	{
		public eff_Image( string _path, TreeNode _node )
		{
			m_path = _path;
			m_node = _node;
		}

		public string Path
		{
			get
			{
				return m_path;
			}
		}
		public TreeNode Node
		{
			get
			{
				return m_node;
			}
		}
		public bool Checked
		{
			get
			{
				return m_node.Checked;
			}
		}

		private string m_path;
		private TreeNode m_node;
	}
}
