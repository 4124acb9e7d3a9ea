/*
 * Checks _SmallBasicProgram's routines against the exact command lines that the EV3 Sensor and
 * Motor classes write, feeding sensor readings through standard input and capturing standard
 * output. Run swaps both console streams for each job. RunAfterMain runs _Main with fixed readings
 * before the subroutine under test, so that the values the subroutine reads are already set. Each
 * test compares the logged lines, or a slice of them, with the expected sequence.
 */
using System;
using System.IO;
using Xunit;

public class ProgramTests
{
	// Feeds the readings to the sensors, one per line, runs the job and returns the commands it logged.
	private static string[] Run(string readings, Action job)
	{
		// Readings are written space-separated and become one per line, because ReadPercent takes
		// one line per reading; an empty string leaves nothing to read, so any sensor read would
		// throw.
		Console.SetIn(new StringReader(readings.Replace(' ', '\n')));
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		job();
		// RemoveEmptyEntries drops the empty piece after the final newline.
		return log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
	}

	// Runs _Main first, as the program does, so that k, v and black are set before the subroutine.
	private static string[] RunAfterMain(string readings, Action subroutine)
	{
		// These readings, 40 then 5 and 5, make _Main drive, stop and turn once and then return,
		// as the first test shows.
		Run("40 5 5", _SmallBasicProgram._Main);
		return Run(readings, subroutine);
	}

	/// <summary>
	/// These five lines come before _Main's first reading; the tests skip them or compare them by
	/// this length.
	/// </summary>
	private static readonly string[] Setup = { "Sensor.SetMode 1 0", "Sensor.SetMode 2 0", "Motor.Invert B", "Sensor.SetMode 4 2", "Motor.ResetCount BC" };

	[Fact]
	public void MainDrivesUntilBelowBlackThenStopsAndTurns()
	{
		Assert.Equal(new[] { "Sensor.ReadPercent 2 = 40", "Motor.StartSync BC 20 20", "Sensor.ReadPercent 2 = 5",
			"Motor.Stop BC false", "Sensor.ReadPercent 2 = 5", "Motor.MoveSync BC -20 20 62 true" },
			Run("40 5 5", _SmallBasicProgram._Main)[Setup.Length..]);
	}

	[Fact]
	public void MainEndsOnDistanceWithoutTurningAboveBlack()
	{
		string[] log = Run("40 30 20 15 15", _SmallBasicProgram._Main);
		Assert.Equal(Setup, log[..Setup.Length]);
		// Readings 40, 30 and 20 each give one StartSync; the first 15 stops the motors and the
		// second 15 ends the log with no MoveSync turn.
		Assert.Equal(3, Array.FindAll(log, line => line == "Motor.StartSync BC 20 20").Length);
		Assert.Equal(new[] { "Sensor.ReadPercent 2 = 15", "Motor.Stop BC false", "Sensor.ReadPercent 2 = 15" }, log[^3..]);
	}

	[Fact]
	public void LineSplitsTheCorrectionAcrossTheMotors()
	{
		// With _Main's readings already in place, sensor 2 at 40 and sensor 3 at 20 give power 16
		// to C and 44 to B, which together make 60.
		Assert.Equal(new[] { "Sensor.ReadPercent 2 = 40", "Sensor.ReadPercent 3 = 20", "Motor.StartPower C 16", "Motor.StartPower B 44" },
			RunAfterMain("40 20", _SmallBasicProgram.line));
	}

	[Fact]
	public void LeftSpinsUntilSensor3SeesBlack()
	{
		// Reading 30 keeps the spin going and 9 stops it with the brake, followed by a 60-degree
		// turn the other way.
		Assert.Equal(new[] { "Motor.MoveSync BC -20 20 230 false", "Sensor.ReadPercent 3 = 30", "Motor.StartSync BC -20 20",
			"Sensor.ReadPercent 3 = 9", "Motor.Stop BC true", "Motor.MoveSync BC 20 -20 60 true" },
			RunAfterMain("30 9", _SmallBasicProgram.left));
	}

	[Fact]
	public void RightSpinsUntilSensor2SeesBlack()
	{
		Assert.Equal(new[] { "Motor.MoveSync BC 20 -20 230 false", "Sensor.ReadPercent 2 = 30", "Motor.StartSync BC 20 -20",
			"Sensor.ReadPercent 2 = 9", "Motor.Stop BC true", "Motor.MoveSync BC -20 20 60 true" },
			RunAfterMain("30 9", _SmallBasicProgram.right));
	}

	[Fact]
	public void AroundLeavesTheStartingLineBeforeLookingForBlack()
	{
		// The first loop runs while the reading is 5 and ends at 40; the second spins on through
		// 30 and stops at 9.
		Assert.Equal(new[] { "Motor.MoveSync BC 20 -20 140 false", "Sensor.ReadPercent 2 = 5", "Motor.StartSync BC 20 -20",
			"Sensor.ReadPercent 2 = 40", "Sensor.ReadPercent 2 = 30", "Motor.StartSync BC 20 -20", "Sensor.ReadPercent 2 = 9",
			"Motor.Stop BC true", "Motor.MoveSync BC -20 20 60 true" },
			RunAfterMain("5 40 30 9", _SmallBasicProgram.around));
	}

	[Fact]
	public void GoMovesStraightAndBrakes()
	{
		// Empty readings show that go takes no sensor reading, since any read would throw.
		Assert.Equal(new[] { "Motor.Move BC 40 70 true" }, RunAfterMain("", _SmallBasicProgram.go));
	}
}
