// Stand-in for the instrument's device client (the real one talks to the controller boards and is
// not here). Writes are accepted and logged; reads answer from a small simulated state, which is
// public so that a test can make a device fail or leave a pipe out of place.
using LANVAFEN.Service.Common.Camera;
using LANVAFEN.Service.Common.Logging;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Model.Control;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace LANVAFEN.Service.ServerClient
{
    public class OptClient
    {
        /// <summary>
        /// One simulated device per type name, shared by every client.
        /// </summary>
        public static readonly ConcurrentDictionary<string, PortDevice> Devices = new ConcurrentDictionary<string, PortDevice>();

        public OptClient(ReadConfigUtil config) { }

        public (string name, bool success) Open() => ("OptClient(stand-in)", !Devices.Values.Any(device => device.Fail));

        public PortDevice Factory(string typeName) => Devices.GetOrAdd(typeName, name => new PortDevice(name));
    }

    public class PortDevice
    {
        private static readonly ILogger logger = LogFactory.BuildLogger(typeof(PortDevice));
        private const double RoomTemperature = 25;

        public PortDevice(string name) { Name = name; }

        public string Name { get; }
        /// <summary>Every write is refused while set.</summary>
        public bool Fail { get; set; }
        public bool AtOrigin { get; set; } = true;
        /// <summary>A pump's pipe and piston report in place (positions 2, 5 and 6 at '0').</summary>
        public bool InPlace { get; set; } = true;
        /// <summary>The gripper's "Judge" answer.</summary>
        public bool GripOk { get; set; } = true;
        /// <summary>Heater setpoint: -99 paused, -100 off.</summary>
        public double SetValue { get; set; } = -100;
        public double ProcessValue { get; set; } = RoomTemperature;
        /// <summary>A copy of every accepted write, in order.</summary>
        public List<PortArgs> Written { get; } = new List<PortArgs>();

        public bool Write(PortArgs args)
        {
            logger.LogInformation($"{Name} <- {args.WriteWay} {args.Distance} {args.Reserve}");
            if (Fail) return false;
            lock (Written) Written.Add(new PortArgs { TypeName = args.TypeName, WriteWay = args.WriteWay, Distance = args.Distance, Reserve = args.Reserve, ManualOrAuto = args.ManualOrAuto, ReadWay = args.ReadWay });
            if (Name == "Heat") SetValue = args.Distance;
            switch (args.WriteWay)
            {
                case WriteWay._2回原点:
                case WriteWay.MoveAuto:
                case WriteWay.SevenCoil:
                case WriteWay.GoBack:
                case WriteWay.ShortMoveNegative:
                case WriteWay.QuickMove:
                    AtOrigin = true;
                    break;
                case WriteWay._1普通写:
                case WriteWay.RelativeMove:
                    AtOrigin = false;
                    break;
                case WriteWay.TitrationCmd:
                    CameraSimulation.Dropped(args.Distance);
                    break;
            }
            return true;
        }

        public object Read(PortArgs args)
        {
            switch (args.ReadWay)
            {
                case "OriginalPosition": return AtOrigin;
                case "Judge": return GripOk;
            }
            if (Name == "Heat")
            {
                // The process value moves up to 40 degrees a read toward the setpoint, or toward
                // room temperature while the heater is paused or off.
                var target = SetValue < 0 ? RoomTemperature : SetValue;
                ProcessValue += Math.Max(-40, Math.Min(40, target - ProcessValue));
                return new Dictionary<string, double> { { "sv", SetValue }, { "pv", ProcessValue } };
            }
            var state = "00000000".ToCharArray();
            if (!InPlace) state[2] = state[5] = state[6] = '1';
            return state;
        }
    }
}
