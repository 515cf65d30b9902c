using System.Collections.Generic;

/// <summary>
/// Tests every pair of bodies in registration order, so both clients find the same contacts in the
/// same order. Pairs of two fixed bodies are skipped, and so are pairs of two balls: the balls pass
/// through each other, so neither player's ball, where real time has it, sways the other's judgement.
/// </summary>
public class BruteForceDetector : ICollisionDetector
{
	private readonly List<DBody> bodies = new List<DBody>();

	public void Insert(DBody obj)
	{
		bodies.Add(obj);
	}

	public void Remove(DBody obj)
	{
		bodies.Remove(obj);
	}

	public void Build(List<DBody> bodies)
	{
		Clear();
		this.bodies.AddRange(bodies);
	}

	public void Clear()
	{
		bodies.Clear();
	}

	public void Draw()
	{
	}

	static bool IsBall(DBody b)
	{
		return b.BodyComponent.GetComponent<BallManager>() != null;
	}

	public void FindCollisions(HashSet<Manifold> contacts)
	{
		for (int i = 0; i < bodies.Count; i++) {
			for (int j = i + 1; j < bodies.Count; j++) {
				Manifold m;
				if ((!bodies[i].IsFixed || !bodies[j].IsFixed) && !(IsBall(bodies[i]) && IsBall(bodies[j])) && bodies[i].Collider.Intersects(bodies[j].Collider, out m)) {
					contacts.Add(m);
				}
			}
		}
	}
}
