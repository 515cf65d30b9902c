using System.Collections.Generic;

namespace Locksync
{
	/// <summary>
	/// One lockstep frame: its index and the commands of all players, run in the order they were
	/// added.
	/// </summary>
	public class Frame
	{
		public int ID;
		public List<Command> Commands = new List<Command>();

		public void AddCommand(Command cmd)
		{
			Commands.Add(cmd);
		}

		/// <summary>
		/// Builds a frame from a server frame, one command per entry in the server's order.
		/// </summary>
		public static Frame From(long frameid, List<SprotoType.command> cmds)
		{
			Frame f = new Frame();
			f.ID = (int)frameid;
			foreach (SprotoType.command c in cmds)
			{
				f.AddCommand(new Command().AddPlayerID(c.userid).AddType((CMDType)c.type).AddArg1(c.arg1).AddArg2(c.arg2));
			}
			return f;
		}
	}
}
