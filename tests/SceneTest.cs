using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine's world is one static scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene at time zero and reads what the stand-in writes.
public abstract class SceneTest : IDisposable
{
	readonly StringWriter output = new StringWriter(), errors = new StringWriter();
	readonly TextWriter oldOutput = Console.Out, oldErrors = Console.Error;

	protected SceneTest()
	{
		Host.Reset();
		Console.SetOut(output);
		Console.SetError(errors);
	}

	public void Dispose()
	{
		Console.SetOut(oldOutput);
		Console.SetError(oldErrors);
	}

	protected string Output => output.ToString();
	protected string Errors => errors.ToString();
	protected int Plays(string sound) => Regex.Matches(Output, @"\[sound\] " + sound + " ").Count;
	protected static int Count(string name) => Host.objects.Count(g => g.name == name);

	protected static void Run(int frames, params KeyCode[] keys)
	{
		for(int i = 0; i < frames; i++) Host.Frame(new Vector3(400, 300), keys);
	}

	protected static void Near(Vector2 expected, Vector2 actual, float tolerance = 0.01f) =>
		Assert.True((expected - actual).magnitude < tolerance, $"expected {expected}, got {actual}");
}
