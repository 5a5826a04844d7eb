/*
 * Checks the line smoother, the line painter and the Shining rotator on the simulated engine, in
 * the shared "Engine" collection after a reset. The smoothing test checks geometric properties
 * rather than exact points: the inputs are kept in order with the first and last at the ends,
 * curved points lie between them, and there are no long steps or sharp turns. The painter test
 * inspects the child LineRenderer that each DrawHorizontalLine call adds. Shining is stepped with
 * Engine.Run while enabled and again while disabled.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class LineToolsTests
{
	public LineToolsTests() { Engine.Reset(); }

	/// <summary>
	/// Projects p onto segment ab and clamps t to [0,1], so points beyond an end are measured to
	/// that end. Example: p = (2,2,0), a = (0,0,0), b = (4,0,0) gives t = 0.5 and a distance of 2.
	/// </summary>
	static float DistanceToSegment(Vector3 p, Vector3 a, Vector3 b)
	{
		var ab = b - a;
		float t = Mathf.Clamp01(Vector3.Dot(p - a, ab) / ab.sqrMagnitude);
		return Vector3.Distance(p, a + ab * t);
	}

	[Fact]
	public void SmoothLineKeepsThePointsAndCurvesBetweenThem()
	{
		var input = new[] { new Vector3(0, 0, 0), new Vector3(4, 4, 0), new Vector3(8, 0, 0), new Vector3(12, 4, 0) };

		var output = LineSmoother.SmoothLine(input, 0.5f);

		// The four input points must grow to more than 12 output points.
		Assert.True(output.Length > input.Length * 3);
		var indices = input.Select(p => System.Array.IndexOf(output, p)).ToArray();
		Assert.Equal(0, indices[0]);
		Assert.Equal(output.Length - 1, indices[3]);
		Assert.True(indices[0] < indices[1] && indices[1] < indices[2] && indices[2] < indices[3]);
		for (int s = 0; s < 3; s++)
		{
			var between = output.Skip(indices[s] + 1).Take(indices[s + 1] - indices[s] - 1).ToArray();
			Assert.True(between.Length >= 5);
			// Each segment has at least one point more than 0.2 away from its straight chord,
			// which shows the path curves.
			Assert.True(between.Max(p => DistanceToSegment(p, input[s], input[s + 1])) > 0.2f);
		}
		for (int i = 1; i + 1 < output.Length; i++)
		{
			Vector3 before = output[i] - output[i - 1], after = output[i + 1] - output[i];
			// Every step must be shorter than 1.5 and every turn less than 40 degrees.
			Assert.True(before.magnitude < 1.5f && after.magnitude < 1.5f);
			Assert.True(Vector3.Angle(before, after) < 40f, "turn at " + output[i]);
		}
	}

	[Fact]
	public void DrawHorizontalLineAddsAChildWithALineRenderer()
	{
		var painter = new GameObject("Painter").AddComponent<LinePainter>();
		Vector3 src = new Vector3(-3, 1, 0), dst = new Vector3(5, 1, 0);

		painter.DrawHorizontalLine(src, dst, 0.2f);
		// The reversed call with width 0.4 produces a second child at local z -1 that uses the
		// Diffuse shader; after two more calls, the fourth child uses the Unlit shader again.
		painter.DrawHorizontalLine(dst, src, 0.4f);

		Assert.Equal(2, painter.transform.childCount);
		var first = painter.transform.GetChild(0);
		var line = first.GetComponent<LineRenderer>();
		Assert.Equal("Child", first.name);
		Assert.Equal(2, line.positionCount);
		Assert.Equal(src, line.GetPosition(0));
		Assert.Equal(dst, line.GetPosition(1));
		Assert.Equal(0.2f, line.startWidth);
		Assert.Equal(0.2f, line.endWidth);
		Assert.False(line.useWorldSpace);
		Assert.Equal(Color.black, line.startColor);
		Assert.Equal(Color.white, line.endColor);
		Assert.Equal("Mobile/Unlit (Supports Lightmap)", line.material.shader.name);
		var second = painter.transform.GetChild(1);
		Assert.Equal(new Vector3(0, 0, -1), second.localPosition);
		Assert.Equal(0.4f, second.GetComponent<LineRenderer>().startWidth);
		Assert.Equal("Mobile/Diffuse", second.GetComponent<LineRenderer>().material.shader.name);
		painter.DrawHorizontalLine(src, dst, 0.2f);
		painter.DrawHorizontalLine(src, dst, 0.2f);
		Assert.Equal("Mobile/Unlit (Supports Lightmap)", painter.transform.GetChild(3).GetComponent<LineRenderer>().material.shader.name);
	}

	[Fact]
	public void ShiningTurnsItsTransformAndStopsWhenDisabled()
	{
		var go = new GameObject("Shine");
		go.SetActive(false);
		var shining = go.AddComponent<Shining>();
		// With a duration of 4 s the rotation is 90 degrees per second, so after 1 s right maps to
		// down clockwise, and to up counter-clockwise.
		shining.duration = 4f;
		go.SetActive(true);

		Engine.Run(1f);

		var pointer = go.transform.localRotation * Vector3.right;
		Assert.True(Vector3.Distance(pointer, Vector3.down) < 0.05f, "after 1 s: " + pointer);

		// Disabling freezes the rotation; after isClockwise is flipped, re-enabling resumes
		// turning from where it stopped.
		go.SetActive(false);
		var stopped = go.transform.localRotation;
		Engine.Run(1f);
		Assert.Equal(stopped, go.transform.localRotation);

		shining.isClockwise = false;
		go.SetActive(true);
		Engine.Run(1f);
		pointer = go.transform.localRotation * Vector3.right;
		Assert.True(Vector3.Distance(pointer, Vector3.up) < 0.05f, "counter-clockwise after 1 s: " + pointer);
	}
}
