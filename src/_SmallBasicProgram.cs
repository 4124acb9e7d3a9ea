/// <summary>
/// Drives an EV3 robot with the SmallBasicEV3Extension motor and sensor calls, steering by
/// reflected-light percentages checked against the shared black threshold. _Main sets the tuning
/// fields, configures the sensors and motor B, then drives straight until the averaged B and C
/// counts reach 42 or sensor 2 drops to black. It then lets the motors coast, and turns on the spot
/// only if a dark reading caused the stop. line, left, right, around and go are separate routines
/// that read k, v and black, so they depend on _Main having assigned those fields first. line
/// writes the shared u, and the turning routines spin, poll a sensor until it reads dark, brake,
/// then turn back a fixed amount.
/// </summary>
sealed class _SmallBasicProgram
{
	/// <summary>
	/// Gain that scales the sensor difference u into a power correction in line.
	/// </summary>
	static Microsoft.SmallBasic.Library.Primitive k;
	static Microsoft.SmallBasic.Library.Primitive gray;
	/// <summary>
	/// Base power each motor gets in line before the correction is added or subtracted.
	/// </summary>
	static Microsoft.SmallBasic.Library.Primitive v;
	/// <summary>
	/// Reflected-light percent at or below which a reading counts as dark; most sensor loops
	/// compare against it, though the first loop in around uses 35 instead.
	/// </summary>
	static Microsoft.SmallBasic.Library.Primitive black;
	static Microsoft.SmallBasic.Library.Primitive m;
	static Microsoft.SmallBasic.Library.Primitive z;
	/// <summary>
	/// Difference between the sensor 2 and sensor 3 percentages, written by line and then used for
	/// both motor powers.
	/// </summary>
	static Microsoft.SmallBasic.Library.Primitive u;
	internal static void _Main()
	{
		Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.BeginProgram();
		k = (Microsoft.SmallBasic.Library.Primitive)(.7m);
		gray = (Microsoft.SmallBasic.Library.Primitive)(28m);
		v = (Microsoft.SmallBasic.Library.Primitive)(30m);
		SmallBasicEV3Extension.Sensor.SetMode((Microsoft.SmallBasic.Library.Primitive)(1m),
		(Microsoft.SmallBasic.Library.Primitive)(0m));
		SmallBasicEV3Extension.Sensor.SetMode((Microsoft.SmallBasic.Library.Primitive)(2m),
		(Microsoft.SmallBasic.Library.Primitive)(0m));
		// Every later synchronised call depends on this inversion, because opposite signs on B and
		// C then spin the robot in place instead of driving it.
		SmallBasicEV3Extension.Motor.Invert((Microsoft.SmallBasic.Library.Primitive)("b"));
		SmallBasicEV3Extension.Sensor.SetMode((Microsoft.SmallBasic.Library.Primitive)(4m),
		(Microsoft.SmallBasic.Library.Primitive)(2m));
		black = (Microsoft.SmallBasic.Library.Primitive)(9m);
		m = (Microsoft.SmallBasic.Library.Primitive)(0m);
		z = (Microsoft.SmallBasic.Library.Primitive)(0m);
		// Counts start from zero here, so the loop's average measures only the distance driven
		// from this point.
		SmallBasicEV3Extension.Motor.ResetCount((Microsoft.SmallBasic.Library.Primitive)("BC"));
		// The loop keeps driving while the average of the B and C counts stays under 42 and sensor
		// 2 reads above black. For example, counts of 40 and 44 average to 42, which
		// ends the loop.
		while (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_And(((SmallBasicEV3Extension.Motor.GetCount((Microsoft.SmallBasic.Library.Primitive)("B")) + SmallBasicEV3Extension.Motor.GetCount((Microsoft.SmallBasic.Library.Primitive)("c"))) / (Microsoft.SmallBasic.Library.Primitive)(2m) < (Microsoft.SmallBasic.Library.Primitive)(42m)),
		SmallBasicEV3Extension.Sensor.ReadPercent((Microsoft.SmallBasic.Library.Primitive)(2m)) > black))
		)
		{
			// Each pass re-issues the synchronised start. B is inverted, so equal signs on B and C
			// drive straight ahead.
			SmallBasicEV3Extension.Motor.StartSync((Microsoft.SmallBasic.Library.Primitive)("bc"),
			(Microsoft.SmallBasic.Library.Primitive)(20m),
			(Microsoft.SmallBasic.Library.Primitive)(20m));
		}
		// Passing "false" lets the motors coast rather than brake before the optional turn below.
		SmallBasicEV3Extension.Motor.Stop((Microsoft.SmallBasic.Library.Primitive)("BC"),
		(Microsoft.SmallBasic.Library.Primitive)("false"));
		// Sensor 2 is read again, so the turn runs only when the loop ended on a dark reading; if
		// the count limit ended it while sensor 2 was still above 9, the turn is skipped.
		if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((SmallBasicEV3Extension.Sensor.ReadPercent((Microsoft.SmallBasic.Library.Primitive)(2m)) <= black)))
		{
			// Opposite signs on the inverted B and on C spin the robot on the spot for 62 degrees,
			// then brake.
			SmallBasicEV3Extension.Motor.MoveSync((Microsoft.SmallBasic.Library.Primitive)("BC"),
			-(Microsoft.SmallBasic.Library.Primitive)(20m),
			(Microsoft.SmallBasic.Library.Primitive)(20m),
			(Microsoft.SmallBasic.Library.Primitive)(62m),
			(Microsoft.SmallBasic.Library.Primitive)("true"));
		}
		// Keeps the text window open, if it is shown, until a key is pressed before the program
		// ends.
		Microsoft.SmallBasic.Library.TextWindow.PauseIfVisible();
		
		Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.EndProgram();
	}
	internal static void line()
	{
		// Example: sensor 2 at 50 and sensor 3 at 30 give u = 20, so u * k is 14.
		u = SmallBasicEV3Extension.Sensor.ReadPercent((Microsoft.SmallBasic.Library.Primitive)(2m)) - SmallBasicEV3Extension.Sensor.ReadPercent((Microsoft.SmallBasic.Library.Primitive)(3m));
		// Continuing the example, C gets 30 - 14 = 16 and B gets 30 + 14 = 44. When u is zero,
		// both motors run at 30.
		SmallBasicEV3Extension.Motor.StartPower((Microsoft.SmallBasic.Library.Primitive)("C"),
		v - u * k);
		SmallBasicEV3Extension.Motor.StartPower((Microsoft.SmallBasic.Library.Primitive)("B"),
		v + u * k);
	}
	internal static void left()
	{
		// A fixed 230-degree spin ends without braking, so the motion carries straight into the
		// sensor loop.
		SmallBasicEV3Extension.Motor.MoveSync((Microsoft.SmallBasic.Library.Primitive)("BC"),
		-(Microsoft.SmallBasic.Library.Primitive)(20m),
		(Microsoft.SmallBasic.Library.Primitive)(20m),
		(Microsoft.SmallBasic.Library.Primitive)(230m),
		(Microsoft.SmallBasic.Library.Primitive)("false"));
		// Keeps spinning the same way until sensor 3 reads at or below black.
		while (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((SmallBasicEV3Extension.Sensor.ReadPercent((Microsoft.SmallBasic.Library.Primitive)(3m)) > black)))
		{
			SmallBasicEV3Extension.Motor.StartSync((Microsoft.SmallBasic.Library.Primitive)("BC"),
			-(Microsoft.SmallBasic.Library.Primitive)(20m),
			(Microsoft.SmallBasic.Library.Primitive)(20m));
		}
		// Braking halts the robot close to where sensor 3 first read dark.
		SmallBasicEV3Extension.Motor.Stop((Microsoft.SmallBasic.Library.Primitive)("bc"),
		(Microsoft.SmallBasic.Library.Primitive)("true"));
		// Reversed signs turn the robot back the other way for 60 degrees, then brake.
		SmallBasicEV3Extension.Motor.MoveSync((Microsoft.SmallBasic.Library.Primitive)("BC"),
		(Microsoft.SmallBasic.Library.Primitive)(20m),
		-(Microsoft.SmallBasic.Library.Primitive)(20m),
		(Microsoft.SmallBasic.Library.Primitive)(60m),
		(Microsoft.SmallBasic.Library.Primitive)("true"));
	}
	internal static void right()
	{
		// Mirrors left, spinning the other way and watching sensor 2 instead of sensor 3.
		SmallBasicEV3Extension.Motor.MoveSync((Microsoft.SmallBasic.Library.Primitive)("BC"),
		(Microsoft.SmallBasic.Library.Primitive)(20m),
		-(Microsoft.SmallBasic.Library.Primitive)(20m),
		(Microsoft.SmallBasic.Library.Primitive)(230m),
		(Microsoft.SmallBasic.Library.Primitive)("false"));
		while (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((SmallBasicEV3Extension.Sensor.ReadPercent((Microsoft.SmallBasic.Library.Primitive)(2m)) > black)))
		{
			SmallBasicEV3Extension.Motor.StartSync((Microsoft.SmallBasic.Library.Primitive)("BC"),
			(Microsoft.SmallBasic.Library.Primitive)(20m),
			-(Microsoft.SmallBasic.Library.Primitive)(20m));
		}
		SmallBasicEV3Extension.Motor.Stop((Microsoft.SmallBasic.Library.Primitive)("bc"),
		(Microsoft.SmallBasic.Library.Primitive)("true"));
		SmallBasicEV3Extension.Motor.MoveSync((Microsoft.SmallBasic.Library.Primitive)("BC"),
		-(Microsoft.SmallBasic.Library.Primitive)(20m),
		(Microsoft.SmallBasic.Library.Primitive)(20m),
		(Microsoft.SmallBasic.Library.Primitive)(60m),
		(Microsoft.SmallBasic.Library.Primitive)("true"));
	}
	internal static void around()
	{
		// A shorter 140-degree spin, without braking, comes before the two sensor loops.
		SmallBasicEV3Extension.Motor.MoveSync((Microsoft.SmallBasic.Library.Primitive)("BC"),
		(Microsoft.SmallBasic.Library.Primitive)(20m),
		-(Microsoft.SmallBasic.Library.Primitive)(20m),
		(Microsoft.SmallBasic.Library.Primitive)(140m),
		(Microsoft.SmallBasic.Library.Primitive)("false"));
		// Spinning continues while sensor 2 reads under 35, so the next loop starts only after a
		// lighter reading. Without this, a robot already over a dark reading would stop at once.
		while (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((SmallBasicEV3Extension.Sensor.ReadPercent((Microsoft.SmallBasic.Library.Primitive)(2m)) < (Microsoft.SmallBasic.Library.Primitive)(35m)))
		)
		{
			SmallBasicEV3Extension.Motor.StartSync((Microsoft.SmallBasic.Library.Primitive)("BC"),
			(Microsoft.SmallBasic.Library.Primitive)(20m),
			-(Microsoft.SmallBasic.Library.Primitive)(20m));
		}
		// Spinning then continues until sensor 2 drops to black.
		while (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((SmallBasicEV3Extension.Sensor.ReadPercent((Microsoft.SmallBasic.Library.Primitive)(2m)) > black)))
		{
			SmallBasicEV3Extension.Motor.StartSync((Microsoft.SmallBasic.Library.Primitive)("BC"),
			(Microsoft.SmallBasic.Library.Primitive)(20m),
			-(Microsoft.SmallBasic.Library.Primitive)(20m));
		}
		SmallBasicEV3Extension.Motor.Stop((Microsoft.SmallBasic.Library.Primitive)("BC"),
		(Microsoft.SmallBasic.Library.Primitive)("true"));
		// Same 60-degree back-turn as in left and right.
		SmallBasicEV3Extension.Motor.MoveSync((Microsoft.SmallBasic.Library.Primitive)("BC"),
		-(Microsoft.SmallBasic.Library.Primitive)(20m),
		(Microsoft.SmallBasic.Library.Primitive)(20m),
		(Microsoft.SmallBasic.Library.Primitive)(60m),
		(Microsoft.SmallBasic.Library.Primitive)("true"));
	}
	internal static void go()
	{
		// Both motors run at 40 for 70 degrees and then brake; because B is inverted, the equal
		// speeds drive straight.
		SmallBasicEV3Extension.Motor.Move((Microsoft.SmallBasic.Library.Primitive)("BC"),
		(Microsoft.SmallBasic.Library.Primitive)(40m),
		(Microsoft.SmallBasic.Library.Primitive)(70m),
		(Microsoft.SmallBasic.Library.Primitive)("true"));
	}
}
