/// <summary>
/// The backboard bonus. Some 5 to 20 seconds of frames after the loop starts or after a bonus is
/// taken, a new one lights up: 1 is a diamond (gold), 2 doubles the shot (plus). The draws come
/// from its own RandomWELL seeded with the server seed, so every client lights the same bonus on
/// the same frame.
/// </summary>
public class BoardAgent : Agent
{
	RandomWELL random = new RandomWELL();
	int res;
	int wait;

	public override void _Start()
	{
		random.srand(MainLoopManager.Instance.serverRandomSeed);
		res = 0;
		wait = random.Range(100, 400);
		Skynet.From<FrameService>().To<BoardService>(s => s.Init());
	}

	public override void _Update()
	{
		if (res == 0 && --wait <= 0)
		{
			res = random.Range(1, 3);
			int r = res;
			Skynet.From<FrameService>().To<BoardService>(s => s.ShowRes(r));
		}
	}

	public bool CanBoard()
	{
		return res != 0;
	}

	/// <summary>
	/// Takes the bonus: it goes out when the ball reaches the board (BoardService.Board).
	/// </summary>
	public int GetReselt()
	{
		int r = res;
		res = 0;
		wait = random.Range(100, 400);
		Skynet.From<FrameService>().To<BoardService>(s => s.HideRes(r));
		return r;
	}
}
