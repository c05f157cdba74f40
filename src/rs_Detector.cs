/*
 * Keeps a native Haar classifier cascade pointer in a detector whose most recently built instance
 * is reachable through a static property. It also checks whether a path names an existing file
 * with an accepted image extension.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

using RecoImageSearcher;


internal class rs_Detector : IDisposable
{
    private unsafe CvHaarClassifierCascade* cascade;
    private static rs_Detector m_Instance;

    public unsafe rs_Detector(CvHaarClassifierCascade* casc)
    {
        // Each construction replaces the shared instance, so Instance returns the latest detector,
        // or null before any is built.
        m_Instance = this;

        this.cascade = casc;
    }

    private void DisposeManaged()
    {
        return;
    }

    public static rs_Detector Instance
    {
        get
        {
            return m_Instance;
        }
    }

    /// <summary>
    /// Marshals the result as a one-byte bool for native callers.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsFileValid(String filename)
    {
        String extension;
        FileInfo info;
        extension = null;
        info = new FileInfo(filename);
        if (!info.Exists)
        {
            return false;
        }
        // Lowercasing makes the match case-insensitive: "Photo.JPG" gives ".jpg" and passes, while
        // "scan.gif" fails.
        extension = info.Extension.ToLower();
        if (extension == ".bmp" | extension == ".dib" | extension == ".jpeg" | extension == ".jpg" | extension == ".jpe" | extension == ".png" | extension == ".pbm" | extension == ".pgm" | extension == ".ppm" | extension == ".sr" | extension == ".ras" | extension == ".tiff" | extension == ".tif")
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// With disposing true this calls DisposeManaged, which returns at once; with false it does
    /// nothing.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            this.DisposeManaged();
        }
        return;
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
        return;
    }
}
