/*
 * Runs exploder components on the engine's simulated clock and checks which rigidbodies get
 * pushed, when the push stops, and what becomes of the exploder's own collider. The constructor
 * reseeds Random and loads an empty registered scene so each test starts with no leftover objects.
 * Parallel runs are turned off for the assembly because the tests share that global scene and
 * clock. Body builds a target at a given x carrying both a 3D and a 2D collider, so the same
 * helper serves the 3D and the 2D exploder.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ExploderTests
{
	class Listener : ExploderComponent
	{
		/// <summary>
		/// Set by onExplosionStarted, so a test can check that the callback fired and which
		/// exploder it passed.
		/// </summary>
		public Exploder heard;
		public override void onExplosionStarted(Exploder exploder) => heard = exploder;
	}

	public ExploderTests()
	{
		Random.InitState(1);
		SceneManager.Register("empty", () => { });
		SceneManager.LoadScene("empty");
	}

	static T Body<T>(float x) where T : Component
	{
		var g = new GameObject("Target");
		g.transform.position = new Vector3(x, 0f, 0f);
		g.AddComponent<BoxCollider>();
		g.AddComponent<Collider2D>().radius = 1f;
		return g.AddComponent<T>();
	}

	[Fact]
	public void SphereExploderPushesBodiesInsideItsRadiusAwayUntilItsDurationEnds()
	{
		var bomb = new GameObject("Bomb");
		bomb.AddComponent<BoxCollider>();
		var listener = bomb.AddComponent<Listener>();
		var exploder = bomb.AddComponent<SphereExploder>();
		exploder.radius = 5f;
		// explosionTime is an absolute time, 0.1 s from now, so the first 0.08 s run ends before
		// the blast and near must still be at rest.
		exploder.explosionTime = Time.time + 0.1f;
		var near = Body<Rigidbody>(-2f);
		var far = Body<Rigidbody>(8f);

		Engine.Run(0.08f);
		Assert.Equal(0f, near.velocity.x);
		// Near sits at x -2, inside radius 5 of the bomb at the origin, so it is pushed away
		// toward negative x. Far at x 8 is outside the radius and keeps a zero velocity.
		Engine.Run(0.2f);
		Assert.Same(exploder, listener.heard);
		Assert.True(near.velocity.x < 0f);
		Assert.Equal(Vector3.zero, far.velocity);
		Assert.False(bomb.GetComponent<Collider>().isTrigger);

		// The velocity read after this run must be unchanged a second later, which shows no force
		// is applied once the explosion has ended.
		Engine.Run(0.5f);
		var pushed = near.velocity;
		Engine.Run(1f);
		Assert.Equal(pushed, near.velocity);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Exploder2DProbesPushABodyAndGiveItsColliderBack(bool wasTrigger)
	{
		var bomb = new GameObject("Bomb");
		var own = bomb.AddComponent<Collider2D>();
		// Each row starts the bomb's own collider in a different trigger state, and it must end in
		// that same state after the explosion.
		own.isTrigger = wasTrigger;
		var exploder = bomb.AddComponent<Exploder2D>();
		exploder.radius = 5f;
		exploder.explodeDuration = 0.1f;
		// Exploding at the current time with a 0.1 s duration means the whole explosion fits
		// inside the 0.5 s run.
		exploder.explosionTime = Time.time;
		var target = Body<Rigidbody2D>(2f);

		Engine.Run(0.5f);
		Assert.True(target.velocity.x > 0f);
		Assert.Equal(wasTrigger, own.isTrigger);
	}
}
