// Stand-in for OpenCV's native structure CvHaarClassifierCascade. rs_Detector only keeps a
// pointer to it, so the struct is empty; no OpenCV code runs here.
public struct CvHaarClassifierCascade
{
}
