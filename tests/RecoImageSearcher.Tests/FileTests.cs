/*
 * Each test gets fresh source and target folders under the temp path, which Dispose deletes with
 * their contents. Touch writes one-character files into the source and creates any missing
 * subfolders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using RecoImageSearcher;
using Xunit;

public class FileTests : IDisposable
{
	private readonly string m_dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
	private readonly string m_target = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

	public FileTests()
	{
		Directory.CreateDirectory(m_dir);
		Directory.CreateDirectory(m_target);
	}

	public void Dispose()
	{
		Directory.Delete(m_dir, true);
		Directory.Delete(m_target, true);
	}

	private string Touch(string _name)
	{
		string path = Path.Combine(m_dir, _name);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, "x");
		return path;
	}

	[Fact]
	public void IsFileValidNeedsAnExistingFileWithAListedExtension()
	{
		// The extension match ignores case, and a listed extension is not enough when the file
		// does not exist.
		Assert.True(rs_Detector.IsFileValid(Touch("a.JPG")));
		Assert.False(rs_Detector.IsFileValid(Touch("a.txt")));
		Assert.False(rs_Detector.IsFileValid(Path.Combine(m_dir, "missing.png")));
	}

	[Fact]
	public void ExportCopiesTheExistingFilesOfAList()
	{
		// The missing path in the middle is skipped without stopping the copy of the file after
		// it.
		List<string> paths = new List<string> { Touch("a.png"), Path.Combine(m_dir, "missing.png"), Touch("b.bmp") };
		using (eff_Export export = new eff_Export())
			export.Export(paths, m_target);
		Assert.Equal(new[] { "a.png", "b.bmp" }, Names(m_target));
	}

	[Fact]
	public void SearchThenExportCopiesOnlyTheTickedImages()
	{
		Touch("a.png");
		Touch("b.jpg");
		Touch("sub/c.tif");
		Touch("notes.txt");
		Directory.CreateDirectory(Path.Combine(m_dir, "empty"));

		using (eff_Main main = new eff_Main())
		{
			eff_FileNode tree = main.Search(m_dir);
			List<string> rows = new List<string>();
			foreach (TreeNode node in tree.Node.Nodes)
				rows.Add(node.Text + (node.Checked ? "+" : "-"));
			rows.Sort(StringComparer.Ordinal);
			// notes.txt and the empty folder give no row, sub shows only because c.tif lies in it,
			// and every row starts ticked.
			Assert.Equal(new[] { "a.png+", "b.jpg+", "sub+" }, rows);
			// Unticking the row excludes a.png, since Checked reads the node.
			tree.Files.Find(image => image.Path.EndsWith("a.png")).Node.Checked = false;

			using (eff_Export export = new eff_Export())
			{
				export.Tree = tree;
				export.Dir = m_target;
				export.ShowDialog();
			}
		}
		// Names lists only the target's top level, so c.tif from sub must land there directly.
		Assert.Equal(new[] { "b.jpg", "c.tif" }, Names(m_target));
	}

	[Fact]
	public void DemoLimitStopsTheSearchAtOneHundredFiles()
	{
		// A Windows Forms timer ticks through the message loop, so it still fires inside the modal
		// window's loop, and closing that window lets the FileCount setter return.
		Timer timer = new Timer();
		timer.Interval = 200;
		timer.Tick += delegate
		{
			foreach (Form form in Application.OpenForms)
			{
				if (form.Modal)
				{
					form.Close();
					return;
				}
			}
		};
		using (eff_Wait wait = new eff_Wait())
		{
			wait.FileCount = 99;
			Assert.False(wait.Esc || wait.EscEval);
			timer.Start();
			wait.FileCount = 100;
			timer.Stop();
			Assert.True(wait.Esc && wait.EscEval);
		}
	}

	private static string[] Names(string _dir)
	{
		string[] names = Array.ConvertAll(Directory.GetFiles(_dir), Path.GetFileName);
		Array.Sort(names, StringComparer.Ordinal);
		return names;
	}
}
