namespace RecoImageSearcher
{
    using System;
    using System.Drawing;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.IO;

    /// <summary>
    /// Progress dialog that, once shown, copies the ticked images of Tree into Dir. Esc only sets
    /// m_esc, which the copy loops poll between files.
    /// </summary>
    public class eff_Export : Form
    {
        private eff_FileNode m_tree;
        private List<string> m_paths;
        private string m_dir;
        public bool m_esc;
        /// <summary>
        /// m_progress_100 is the total the bar is scaled to. m_progress is the running count,
        /// shared across every level of ExportTree's recursion.
        /// </summary>
        public float m_progress_100;
        public float m_progress;
        /// <summary>
        /// How many files the last export could not copy.
        /// </summary>
        public int m_failed;
        private ProgressBar prExport;
        private Label lbExport;
        private System.ComponentModel.Container components;

        public eff_Export()
        {
            // If InitializeComponent throws, the partly built form is disposed before the
            // exception leaves the constructor.
            bool initialized = false;
            try
            {
                InitializeComponent();
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    base.Dispose(true);
                }
            }
            return;
        }

        public eff_FileNode Tree
        {
            get
            {
                eff_Export form = this;
                return form.m_tree;
            }
            set
            {
                eff_Export form = this;
                form.m_tree = value;
            }
        }

        public List<string> Paths
        {
            set
            {
                eff_Export form = this;
                form.m_paths = value;
            }
        }

        public string Dir
        {
            set
            {
                eff_Export form = this;
                form.m_dir = value;
            }
        }

        /// <summary>
        /// Copies each existing path into _dir, overwriting files of the same name. A failed copy
        /// is swallowed but still counts as done. An empty list skips the loop, so total is never
        /// divided by.
        /// m_failed counts the failed copies.
        /// </summary>
        public void Export(List<string> _paths, string _dir)
        {
            eff_Export form = this;
            string path = null;
            float done;
            string fileName = null;
            form.m_esc = false;
            form.m_failed = 0;
            done = 0;
            float total = _paths.Count;
            List<string>.Enumerator pathEnumerator = _paths.GetEnumerator();
            while (pathEnumerator.MoveNext())
            {
                path = pathEnumerator.Current;
                try
                {
                    if (File.Exists(path))
                    {
                        fileName = new FileInfo(path).Name;
                        // Only the file name is kept, so two sources with the same name end in one
                        // target file, and the later one wins.
                        File.Copy(path, _dir + "\\" + fileName, true);
                    }
                }
                catch (Exception)
                {
                    form.m_failed++;
                }
                done++;
                // For example, 3 of 4 done gives (int)(100 * 3 / 4) = 75.
                int percent = (int)(100d * done / total);
                form.prExport.Value = percent;
                // Pumps messages so the Esc KeyDown can run and set m_esc before the check below.
                Application.DoEvents();
                if (form.m_esc)
                {
                    break;
                }
            }
            return;
        }

        /// <summary>
        /// Walks depth-first, subfolders before this folder's files. Esc is checked before each
        /// subfolder and after each file.
        /// It is checked once more before the files.
        /// </summary>
        public void ExportTree(eff_FileNode _tree, string _dir)
        {
            eff_Export form = this;
            eff_FileNode folder = null;
            string path;
            eff_Image image = null;
            path = null;
            string fileName = null;
            form.m_esc = false;
            List<eff_FileNode>.Enumerator folderEnumerator = _tree.Folders.GetEnumerator();
            while (folderEnumerator.MoveNext())
            {
                folder = folderEnumerator.Current;
                Application.DoEvents();
                if (form.m_esc)
                {
                    return;
                }
                // A folder with no Node is neither exported nor added to the progress.
                if (folder.Node != null)
                {
                    if (folder.Node.Checked)
                    {
                        form.ExportTree(folder, _dir);
                    }
                    else
                    {
                        // An unticked folder still advances the progress by its Count, so the bar
                        // keeps pace with m_progress_100.
                        form.m_progress += folder.Count;
                    }
                }
            }
            if (form.m_esc)
            {
                return;
            }
            List<eff_Image>.Enumerator imageEnumerator = _tree.Files.GetEnumerator();
            while (imageEnumerator.MoveNext())
            {
                image = imageEnumerator.Current;
                if (image.Checked)
                {
                    try
                    {
                        path = image.Path;
                        if (File.Exists(path))
                        {
                            fileName = new FileInfo(path).Name;
                            File.Copy(path, _dir + "\\" + fileName, true);
                        }
                    }
                    catch (Exception)
                    {
                        form.m_failed++;
                    }
                }
                // Unticked files count too, so the progress moves one step per listed file.
                form.m_progress++;
                // For example, 50 of 200 gives 25.
                int percent = (int)(100d * form.m_progress / form.m_progress_100);
                form.prExport.Value = percent;
                Application.DoEvents();
                if (form.m_esc)
                {
                    break;
                }
            }
            return;
        }

        private void DisposeComponents()
        {
            eff_Export form = this;
            if (form.components != null)
            {
                IDisposable disposable = form.components;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            return;
        }

        private void InitializeComponent()
        {
            eff_Export form = this;
            form.prExport = new ProgressBar();
            form.lbExport = new Label();
            form.SuspendLayout();
            Point point1 = new Point(13, 26);
            form.prExport.Location = point1;
            form.prExport.Name = "prExport";
            Size size1 = new Size(201, 23);
            form.prExport.Size = size1;
            form.prExport.Step = 1;
            form.prExport.TabIndex = 0;
            form.lbExport.AutoSize = true;
            Point point2 = new Point(13, 7);
            form.lbExport.Location = point2;
            form.lbExport.Name = "lbExport";
            Size size2 = new Size(139, 13);
            form.lbExport.Size = size2;
            form.lbExport.TabIndex = 1;
            form.lbExport.Text = "Для отмены нажмите Esc";
            SizeF sizeF1 = new SizeF(6, 13);
            form.AutoScaleDimensions = sizeF1;
            form.AutoScaleMode = AutoScaleMode.Font;
            Size size3 = new Size(226, 61);
            form.ClientSize = size3;
            form.ControlBox = false;
            form.Controls.Add(form.lbExport);
            form.Controls.Add(form.prExport);
            form.KeyPreview = true;
            form.Name = "eff_Export";
            form.ShowIcon = false;
            form.ShowInTaskbar = false;
            form.SizeGripStyle = SizeGripStyle.Hide;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.Text = "Сохранение";
            form.TopMost = true;
            form.Shown += new EventHandler(form.eff_Export_Shown);
            form.KeyDown += new KeyEventHandler(form.eff_Export_KeyDown);
            form.ResumeLayout(false);
            form.PerformLayout();
        }

        private void eff_Export_KeyDown(Object sender, KeyEventArgs e)
        {
            eff_Export form = this;
            if (e.KeyData == Keys.Escape)
            {
                form.m_esc = true;
            }
            return;
        }

        /// <summary>
        /// Runs the whole export on the UI thread when the form first appears. The result is OK
        /// even if Esc stopped the export early.
        /// It is Abort, after a message, if a file could not be copied.
        /// </summary>
        private void eff_Export_Shown(Object sender, EventArgs e)
        {
            eff_Export form = this;
            form.m_progress = 0;
            form.m_failed = 0;
            // Must be set before ExportTree, which divides by it.
            form.m_progress_100 = form.m_tree.CountRecursive;
            form.ExportTree(form.m_tree, form.m_dir);
            if (form.m_failed > 0)
            {
                MessageBox.Show(form, "Не удалось сохранить файлов: " + form.m_failed, form.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            form.DialogResult = form.m_failed > 0 ? DialogResult.Abort : DialogResult.OK;
            form.Hide();
            return;
        }

        protected override void Dispose(bool disposing)
        {
            eff_Export form = this;
            if (disposing)
            {
                try
                {
                    form.DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
            return;
        }
    }
}
