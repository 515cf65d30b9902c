using FMath;
using UnityEngine;
using Xunit;

public class PhysicsTests
{
	// The scene's CheckCollision, counting the goal callbacks it passes on.
	class CheckProbe : CheckCollision
	{
		public int Goals;
		public override void OnDTriggerEnter(DBody body) { Goals++; base.OnDTriggerEnter(body); }
	}

	static readonly Vector3F from = new Vector3F(0, 2, 5);
	static readonly Vector3F basket = new Vector3F(0, 3.05f, 0);
	static readonly Fix32 t = Fix32.Create(11, 10);

	static GameObject Box(string name, float y, float z, Vector3 scale, bool trigger)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(0, y, z);
		Box3DComponent box = go.AddComponent<Box3DComponent>();
		box.Scale = scale;
		box.isTrigger = trigger;
		go.AddComponent<DBodyComponent>();
		return go;
	}

	// The hoop as the scene has it: Board behind a ring of rim spheres, the Check trigger just
	// under the ring, the floor Groud, and a ball with BallManager 5 m in front.
	static BallManager Hoop()
	{
		Host.Reset();
		new GameObject("LockStep").AddComponent<LockStepManager>();
		Box("Board", 3.35f, -0.4f, new Vector3(1.8f, 1.05f, 0.05f), false).AddComponent<BackboardCollision>();
		Box("Check", 2.9f, 0, new Vector3(0.2f, 0.1f, 0.2f), true).AddComponent<CheckProbe>();
		Box("Groud", -0.05f, 0, new Vector3(30, 0.1f, 30), false);
		GameObject hoop = new GameObject("Basketry");
		hoop.AddComponent<BasketryCollision>();
		for (int i = 0; i < 8; i++) {
			double a = i * System.Math.PI / 4;
			GameObject rim = new GameObject("Sphere_" + i);
			rim.transform.parent = hoop.transform;
			rim.transform.position = new Vector3((float)(0.23 * System.Math.Cos(a)), 3.05f, (float)(0.23 * System.Math.Sin(a)));
			rim.AddComponent<SphereComponent>().radius = 0.02f;
			rim.AddComponent<BasketryPartCollision>();
			rim.AddComponent<DBodyComponent>();
		}
		BallManager bm = Ball();
		Host.Step(0.02f);
		return bm;
	}

	/// <summary>The ball as the scene has it: sphere collider, body and BallManager.</summary>
	internal static BallManager Ball()
	{
		GameObject ball = new GameObject("Ball");
		ball.SetActive(false);
		ball.AddComponent<SphereComponent>().radius = 0.12f;
		ball.AddComponent<DBodyComponent>();
		BallManager bm = ball.AddComponent<BallManager>();
		bm.fire = new GameObject("fire");
		bm.DunkFly = new GameObject("DunkFly");
		ball.SetActive(true);
		return bm;
	}

	[Theory]
	[InlineData(0f, 3.05f, 0f, ShootState.Net)]
	[InlineData(1f, 3.05f, 0f, ShootState.Miss)]
	[InlineData(0f, 3.5f, -0.255f, ShootState.BankShot)]
	public void SimulateJudgesTheShot(float x, float y, float z, ShootState expected)
	{
		Assert.Equal(expected, Hoop().Simulate(from, new Vector3(x, y, z), t));
	}

	[Fact]
	public void GoalCallbackOnlyInLiveFlight()
	{
		BallManager bm = Hoop();
		CheckProbe check = GameObject.Find("Check").GetComponent<CheckProbe>();
		Assert.Equal(ShootState.Net, bm.Simulate(from, basket, t));
		Assert.Equal(0, check.Goals);
		bm.Play(from, basket, t);
		for (int i = 0; i < 80; i++) {
			Host.Step(0.02f);
		}
		Assert.Equal(1, check.Goals);
	}

	// The other player's ball (left asleep), flying to the basket at the same time, must not sway the judgement.
	[Fact]
	public void JudgementIgnoresTheOtherBallInFlight()
	{
		BallManager bm = Hoop();
		GameObject other = new GameObject("Ball2");
		other.SetActive(false);
		other.transform.position = new Vector3(5, 2, 0);
		other.AddComponent<SphereComponent>().radius = 0.12f;
		DBody o = other.AddComponent<DBodyComponent>().GetDBody();
		other.AddComponent<BallManager>();
		o.IsFixed = false;
		o.Velocity = new Vector3F(-5 / t, (Fix32.Create(105, 100) + 5 * t * t) / t, Fix32.Zero);
		Assert.Equal(ShootState.Net, bm.Simulate(from, basket, t));
	}
}
