using System.Collections.Generic;

// What the robot's RobotC program and the simulator share: the program's state, its motor commands
// by motor channel (-RobotMotor.maxPower to RobotMotor.maxPower), and the sensors it reads, each
// kept under its sensor channel.
public static class BinderData {
    public static TEmulatorState EmulatorState = TEmulatorState.ESClicked;
    public static int[] Motors = new int[10];
    public static Dictionary<int, Sensor> Sensors = new Dictionary<int, Sensor>();

    public class Reading {
        public int Value;

        public void ReportDelta(int d) {
            Value += d;
        }
    }

    public abstract class Sensor {
        public readonly int Channel;

        protected Sensor(int channel) {
            Channel = channel;
        }
    }

    public class AnalogSensor : Sensor {
        public int Value;

        public AnalogSensor(int channel) : base(channel) { }
    }

    public abstract class DifferentialSensor : Sensor {
        public readonly Reading Position = new Reading(), Rate = new Reading();

        protected DifferentialSensor(int channel) : base(channel) { }
    }

    public class Gyro : DifferentialSensor {
        public Gyro(int channel) : base(channel) { }
    }

    public class IRSeeker : Sensor {
        public readonly Reading Direction = new Reading(), Strength1 = new Reading(), Strength2 = new Reading(),
            Strength3 = new Reading(), Strength4 = new Reading(), Strength5 = new Reading();

        public IRSeeker(int channel) : base(channel) { }
    }
}
