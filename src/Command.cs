/// <summary>
/// One player's input for a lockstep frame. The Add* methods and Local return the command, so a
/// command is built in one chain.
/// </summary>
public class Command
{
	public long Arg1;
	public long Arg2;
	public CMDType CType;
	public long PlayerID;
	/// <summary>
	/// Set on the copy that runs at once on this device (FrameService.SendLocalCmd); the copy sent
	/// through the frames leaves it false.
	/// </summary>
	public bool IsLocal;
	public bool IsTeach;

	public Command AddArg1(long v) { Arg1 = v; return this; }

	public Command AddArg2(long v) { Arg2 = v; return this; }

	public Command AddType(CMDType t) { CType = t; return this; }

	public Command AddPlayerID(long id) { PlayerID = id; return this; }

	public Command Local() { IsLocal = true; return this; }

	public Command AddIsTeach(bool b) { IsTeach = b; return this; }
}
