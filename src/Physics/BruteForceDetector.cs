using System.Collections.Generic;

/// <summary>
/// Tests every pair of bodies in registration order, so both clients find the same contacts in the
/// same order. Pairs of two fixed bodies are skipped, and so are pairs of two balls: the balls pass
/// through each other, so neither player's ball, where real time has it, sways the other's judgement.
/// </summary>
public class BruteForceDetector : ICollisionDetector
{
	private readonly List<DBody> bodies = new List<DBody>();
	// Beside each body: whether it is a ball, looked up once a build rather than once a pair.
	private readonly List<bool> balls = new List<bool>();

	public void Insert(DBody obj)
	{
		bodies.Add(obj);
		balls.Add(obj.BodyComponent.GetComponent<BallManager>() != null);
	}

	public void Remove(DBody obj)
	{
		int i = bodies.IndexOf(obj);
		if (i >= 0) {
			bodies.RemoveAt(i);
			balls.RemoveAt(i);
		}
	}

	public void Build(List<DBody> bodies)
	{
		Clear();
		foreach (DBody b in bodies)
			Insert(b);
	}

	public void Clear()
	{
		bodies.Clear();
		balls.Clear();
	}

	public void Draw()
	{
	}

	public void FindCollisions(HashSet<Manifold> contacts)
	{
		for (int i = 0; i < bodies.Count; i++) {
			for (int j = i + 1; j < bodies.Count; j++) {
				Manifold m;
				if ((!bodies[i].IsFixed || !bodies[j].IsFixed) && !(balls[i] && balls[j]) && bodies[i].Collider.Intersects(bodies[j].Collider, out m)) {
					contacts.Add(m);
				}
			}
		}
	}
}
