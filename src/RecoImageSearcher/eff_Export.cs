/*
 * Copies checked image files from a folder tree into one target directory on the UI thread,
 * showing a progress bar and letting Esc cancel. Tree and Dir must be set before the form is
 * shown, because the Shown handler reads m_tree and m_dir, takes the progress total from the
 * tree's recursive count and calls ExportTree. ExportTree recurses into checked subfolders and
 * shares m_progress, m_failed and m_esc across every level. Application.DoEvents inside the loops
 * lets the KeyDown handler set m_esc, which the loops poll to stop early.
 */
namespace RecoImageSearcher
{
    using System;
    using System.Drawing;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.IO;

    public class eff_Export : Form
    {
        private eff_FileNode m_tree;
        private List<string> m_paths;
        private string m_dir;
        /// <summary>
        /// Set only by the Escape key handler and polled after Application.DoEvents in both export
        /// loops; each export call clears it on entry.
        /// </summary>
        public bool m_esc;
        /// <summary>
        /// Denominator of the tree export percentage, set once before ExportTree starts.
        /// </summary>
        public float m_progress_100;
        /// <summary>
        /// Items passed so far across all recursion levels, including whole unchecked folders,
        /// which are added without being exported.
        /// </summary>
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
            // If InitializeComponent throws, the finally block disposes the half-built form before
            // the exception propagates.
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
                return m_tree;
            }
            set
            {
                m_tree = value;
            }
        }

        public List<string> Paths
        {
            set
            {
                m_paths = value;
            }
        }

        public string Dir
        {
            set
            {
                m_dir = value;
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
            string path = null;
            float done;
            string fileName = null;
            m_esc = false;
            m_failed = 0;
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
                        File.Copy(path, _dir + "\\" + fileName, true);
                    }
                }
                catch (Exception)
                {
                    m_failed++;
                }
                done++;
                // The cast truncates: with 3 paths, one done gives 33, and the last gives exactly
                // 100, the ProgressBar's default maximum.
                int percent = (int)(100d * done / total);
                prExport.Value = percent;
                // Pumps pending window messages so the bar repaints and an Esc press can set m_esc
                // before the check below.
                Application.DoEvents();
                if (m_esc)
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
            eff_FileNode folder = null;
            string path;
            eff_Image image = null;
            path = null;
            string fileName = null;
            m_esc = false;
            List<eff_FileNode>.Enumerator folderEnumerator = _tree.Folders.GetEnumerator();
            while (folderEnumerator.MoveNext())
            {
                folder = folderEnumerator.Current;
                Application.DoEvents();
                if (m_esc)
                {
                    return;
                }
                // Folders with no Node are neither exported nor added to m_progress.
                if (folder.Node != null)
                {
                    if (folder.Node.Checked)
                    {
                        // The recursive call accumulates into the same m_progress and m_failed and
                        // clears m_esc again on entry.
                        ExportTree(folder, _dir);
                    }
                    else
                    {
                        // Worked example: with m_progress at 0 and m_progress_100 at 40, skipping
                        // a folder of Count 10 makes the next file report (10 + 1) * 100 / 40,
                        // truncated to 27.
                        m_progress += folder.Count;
                    }
                }
            }
            if (m_esc)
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
                            // Every file lands directly in _dir, so checked files with the same
                            // name in different folders leave only the one copied last.
                            File.Copy(path, _dir + "\\" + fileName, true);
                        }
                    }
                    catch (Exception)
                    {
                        m_failed++;
                    }
                }
                m_progress++;
                int percent = (int)(100d * m_progress / m_progress_100);
                prExport.Value = percent;
                Application.DoEvents();
                if (m_esc)
                {
                    break;
                }
            }
            return;
        }

        /// <summary>
        /// Does nothing while components is null; otherwise disposing the container disposes the
        /// components it holds.
        /// </summary>
        private void DisposeComponents()
        {
            if (components != null)
            {
                IDisposable disposable = components;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            return;
        }

        /// <summary>
        /// ControlBox is false, so the form has no close button and Esc is the only way to stop.
        /// KeyPreview sends key presses to the form's KeyDown before the child controls, and Shown
        /// starts the export.
        /// </summary>
        private void InitializeComponent()
        {
            this.prExport = new ProgressBar();
            this.lbExport = new Label();
            this.SuspendLayout();
            this.prExport.Location = new Point(13, 26);
            this.prExport.Name = "prExport";
            this.prExport.Size = new Size(201, 23);
            this.prExport.Step = 1;
            this.prExport.TabIndex = 0;
            this.lbExport.AutoSize = true;
            this.lbExport.Location = new Point(13, 7);
            this.lbExport.Name = "lbExport";
            this.lbExport.Size = new Size(139, 13);
            this.lbExport.TabIndex = 1;
            this.lbExport.Text = "Для отмены нажмите Esc";
            this.AutoScaleDimensions = new SizeF(6, 13);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(226, 61);
            this.ControlBox = false;
            this.Controls.Add(this.lbExport);
            this.Controls.Add(this.prExport);
            this.KeyPreview = true;
            this.Name = "eff_Export";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Сохранение";
            this.TopMost = true;
            this.Shown += new EventHandler(this.eff_Export_Shown);
            this.KeyDown += new KeyEventHandler(this.eff_Export_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// KeyData includes modifier flags, so only a plain Escape with no Shift, Ctrl or Alt sets
        /// m_esc.
        /// </summary>
        private void eff_Export_KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                m_esc = true;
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
            // Reset here because ExportTree only adds to m_progress and m_failed and never clears
            // them itself.
            m_progress = 0;
            m_failed = 0;
            m_progress_100 = m_tree.CountRecursive;
            ExportTree(m_tree, m_dir);
            if (m_failed > 0)
            {
                MessageBox.Show(this, "Не удалось сохранить файлов: " + m_failed, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            DialogResult = m_failed > 0 ? DialogResult.Abort : DialogResult.OK;
            Hide();
            return;
        }

        /// <summary>
        /// The finally makes base.Dispose run even if disposing the components throws; the
        /// finalizer path releases only the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeComponents();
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
