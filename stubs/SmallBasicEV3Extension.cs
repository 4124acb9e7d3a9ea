// Stand-in for the Small Basic EV3 extension, which drives a real EV3 brick over USB or Bluetooth.
// It writes each command to standard output, one line each, takes sensor readings from standard
// input, one per line, and keeps the motor counts that the commands would turn the motors by.
using System;
using System.Collections.Generic;
using Microsoft.SmallBasic.Library;

namespace SmallBasicEV3Extension
{
	public static class Sensor
	{
		public static void SetMode(Primitive port, Primitive mode)
		{
			Console.WriteLine($"Sensor.SetMode {port} {mode}");
		}

		public static Primitive ReadPercent(Primitive port)
		{
			string reading = Console.ReadLine();
			if (reading == null)
			{
				throw new InvalidOperationException($"No reading left on standard input for sensor {port}");
			}
			Console.WriteLine($"Sensor.ReadPercent {port} = {reading}");
			return reading;
		}
	}

	public static class Motor
	{
		private static readonly Dictionary<char, Primitive> counts = new Dictionary<char, Primitive>();

		private static string Log(string member, Primitive ports, params Primitive[] arguments)
		{
			string named = ports.ToString().ToUpperInvariant();
			Console.WriteLine("Motor." + member + " " + named + (arguments.Length > 0 ? " " + string.Join(" ", arguments) : ""));
			return named;
		}

		private static void Turn(char port, Primitive degrees)
		{
			counts[port] = counts.GetValueOrDefault(port) + degrees;
		}

		private static Primitive Signed(Primitive speed, Primitive degrees)
		{
			return Primitive.ConvertToBoolean(speed < 0m) ? -degrees : degrees;
		}

		public static void Invert(Primitive ports)
		{
			Log("Invert", ports);
		}

		public static void ResetCount(Primitive ports)
		{
			foreach (char port in Log("ResetCount", ports))
			{
				counts[port] = 0m;
			}
		}

		/// <summary>
		/// The real extension reads this count from the motor itself; here it is only the sum kept
		/// by Turn, where Move and MoveSync add their degrees, StartSync and StartPower add their
		/// speed or power once, and Stop changes nothing.
		/// </summary>
		public static Primitive GetCount(Primitive port)
		{
			return counts.GetValueOrDefault(port.ToString().ToUpperInvariant()[0], 0m);
		}

		public static void StartSync(Primitive ports, Primitive speed1, Primitive speed2)
		{
			string named = Log("StartSync", ports, speed1, speed2);
			Turn(named[0], speed1);
			Turn(named[1], speed2);
		}

		public static void StartPower(Primitive ports, Primitive power)
		{
			foreach (char port in Log("StartPower", ports, power))
			{
				Turn(port, power);
			}
		}

		public static void Stop(Primitive ports, Primitive brake)
		{
			Log("Stop", ports, brake);
		}

		public static void Move(Primitive ports, Primitive speed, Primitive degrees, Primitive brake)
		{
			foreach (char port in Log("Move", ports, speed, degrees, brake))
			{
				Turn(port, Signed(speed, degrees));
			}
		}

		public static void MoveSync(Primitive ports, Primitive speed1, Primitive speed2, Primitive degrees, Primitive brake)
		{
			string named = Log("MoveSync", ports, speed1, speed2, degrees, brake);
			Turn(named[0], Signed(speed1, degrees));
			Turn(named[1], Signed(speed2, degrees));
		}
	}
}
