/*
 * Collision detector contract: bodies enter by Insert or Build, leave by Remove or Clear, and
 * FindCollisions fills a set the caller passes in.
 */
using System.Collections.Generic;

public interface ICollisionDetector
{
	void Insert(DBody obj);

	void Remove(DBody obj);

	void Build(List<DBody> bodies);

	void Clear();

	void Draw();

	void FindCollisions(HashSet<Manifold> contacts);
}
