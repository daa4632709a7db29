// Stand-in for AForge.Video.DirectShow's camera control enums (not served by NuGet here).
namespace AForge.Video.DirectShow
{
    public enum CameraControlProperty { Pan, Tilt, Roll, Zoom, Exposure, Iris, Focus }

    public enum CameraControlFlags { None = 0, Auto = 1, Manual = 2 }
}
