// Stand-in for the titration camera (a webcam read through DirectShow in the instrument). The blue
// signal stays at a baseline until the cup has had a set number of titration drops since
// OpenCamera, then falls far enough to pass TitrationOperate's colour test. That number is taken in
// turn from EndPoints, so that cups end at different volumes.
using AForge.Video.DirectShow;
using System.Collections.Generic;

namespace LANVAFEN.Service.Common.Camera
{
    public static class CameraSimulation
    {
        /// <summary>Drops (20000 motor steps each) until the colour change, one entry per cup.</summary>
        public static int[] EndPoints
        {
            get => _endPoints;
            set { _endPoints = value; _next = 0; }
        }
        private static int[] _endPoints = { 101, 99, 100, 101, 80, 60, 97 };
        public static double Baseline { get; set; } = 100;
        private static int _next;
        private static long _steps;
        private static int _endPoint;

        internal static void Opened()
        {
            _steps = 0;
            _endPoint = EndPoints[_next++ % EndPoints.Length];
        }

        internal static void Dropped(long distance)
        {
            if (distance > 0) _steps += distance;
        }

        internal static double Signal() => _steps / 20000 >= _endPoint ? Baseline * 0.6 : Baseline;
    }

    public class CreatGraber
    {
        public CreatGraber(string cameraName, out int counter)
        {
            counter = string.IsNullOrWhiteSpace(cameraName) ? 0 : 1;
            WebCam = new WebCamera();
            Graber = new ColorDataGraber(WebCam);
        }

        public WebCamera WebCam { get; }
        public ColorDataGraber Graber { get; }
    }

    public class WebCamera
    {
        private readonly Dictionary<CameraControlProperty, (int, CameraControlFlags)> _properties = new Dictionary<CameraControlProperty, (int, CameraControlFlags)>();

        public void OpenCamera() => CameraSimulation.Opened();

        public void SetProperties(CameraControlProperty property, int value, CameraControlFlags flags) => _properties[property] = (value, flags);

        public void GetProperties(CameraControlProperty property, out int value, out CameraControlFlags flags) =>
            (value, flags) = _properties.TryGetValue(property, out var stored) ? stored : (0, CameraControlFlags.Auto);
    }

    public class ColorDataGraber
    {
        public ColorDataGraber(WebCamera camera) { WebCam = camera; }

        public WebCamera WebCam { get; }
        public bool IsNoFiredEvent { get; set; }

        public ColorDataPoint GrabSignal(int timeLength) => new ColorDataPoint(CameraSimulation.Signal());

        public void UpdateRoiPos() { }

        public void PresetLightParam() { }
    }

    public class ColorDataPoint
    {
        private readonly double _blue;

        public ColorDataPoint(double blue) { _blue = blue; }

        public double GetBSV() => _blue;
    }

    public class SensorParameter
    {
        public bool UseAutoUpdateRoiPos { get; set; }
    }

    public static class TitrationSettings
    {
        public static SensorParameter SensorPara { get; } = new SensorParameter();
    }
}
