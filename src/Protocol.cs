/*
 * Builds a single shared table on the base class's Protocol member that ties each marker class to
 * a numeric tag and to its request type, and for client requests its response type as well. Code
 * elsewhere names a message by its marker class, and the table supplies the tag and the types to
 * encode and decode with. The registrations run once, in the constructor, when Instance is first
 * created.
 */
using Sproto;

/// <summary>
/// Tags of every request the client sends (1-22) and every push the server sends (101-110). The
/// client and the server stand-in share this table; the nested classes are markers only, as in
/// Send&lt;Protocol.login&gt;.
/// </summary>
public class Protocol : ProtocolBase {

	/// <summary>
	/// The constructor is private, so code outside this class can only use this instance, which is
	/// filled the first time the class is used.
	/// </summary>
	public static Protocol Instance = new Protocol();

	Protocol(){
		// Each Set files one message under its tag with its request and response types; a tag
		// numbered differently on one side would be read as another message or not at all, so the
		// numbers must match on both ends.
		base.Protocol.Set<login, SprotoType.login.request, SprotoType.login.response>(1);
		base.Protocol.Set<heartbeat, SprotoType.heartbeat.request, SprotoType.heartbeat.response>(2);
		base.Protocol.Set<match, SprotoType.match.request, SprotoType.match.response>(3);
		base.Protocol.Set<cancel_match, SprotoType.cancel_match.request, SprotoType.cancel_match.response>(4);
		base.Protocol.Set<force_quit_game, SprotoType.force_quit_game.request, SprotoType.force_quit_game.response>(5);
		base.Protocol.Set<send_cmd, SprotoType.send_cmd.request, SprotoType.send_cmd.response>(6);
		base.Protocol.Set<send_shoot_current_info, SprotoType.send_shoot_current_info.request, SprotoType.send_shoot_current_info.response>(7);
		base.Protocol.Set<send_battle_current_info, SprotoType.send_battle_current_info.request, SprotoType.send_battle_current_info.response>(8);
		base.Protocol.Set<send_shoot_result, SprotoType.send_shoot_result.request, SprotoType.send_shoot_result.response>(9);
		base.Protocol.Set<send_battle_result, SprotoType.send_battle_result.request, SprotoType.send_battle_result.response>(10);
		base.Protocol.Set<send_battle_end, SprotoType.send_battle_end.request, SprotoType.send_battle_end.response>(11);
		base.Protocol.Set<send_name, SprotoType.send_name.request, SprotoType.send_name.response>(12);
		base.Protocol.Set<send_nation, SprotoType.send_nation.request, SprotoType.send_nation.response>(13);
		base.Protocol.Set<send_person_data, SprotoType.send_person_data.request, SprotoType.send_person_data.response>(14);
		base.Protocol.Set<send_emotion, SprotoType.send_emotion.request, SprotoType.send_emotion.response>(15);
		base.Protocol.Set<get_ranklist, SprotoType.get_ranklist.request, SprotoType.get_ranklist.response>(16);
		base.Protocol.Set<purchase, SprotoType.purchase.request, SprotoType.purchase.response>(17);
		base.Protocol.Set<add_currency, SprotoType.add_currency.request, SprotoType.add_currency.response>(18);
		base.Protocol.Set<add_offer, SprotoType.add_offer.request, SprotoType.add_offer.response>(19);
		base.Protocol.Set<get_time, SprotoType.get_time.request, SprotoType.get_time.response>(20);
		base.Protocol.Set<get_career_deadline, SprotoType.get_career_deadline.request, SprotoType.get_career_deadline.response>(21);
		base.Protocol.Set<get_daily_deadline, SprotoType.get_daily_deadline.request, SprotoType.get_daily_deadline.response>(22);
		// Server pushes register only a request type; unlike tags 1 to 22, no response type is set
		// for them.
		base.Protocol.Set<frame, SprotoType.frame.request>(101);
		base.Protocol.Set<countdown, SprotoType.countdown.request>(102);
		base.Protocol.Set<game_countdown, SprotoType.game_countdown.request>(103);
		base.Protocol.Set<game_init, SprotoType.game_init.request>(104);
		base.Protocol.Set<game_type, SprotoType.game_type.request>(105);
		base.Protocol.Set<game_into_scene, SprotoType.game_into_scene.request>(106);
		base.Protocol.Set<game_start, SprotoType.game_start.request>(107);
		base.Protocol.Set<game_end, SprotoType.game_end.request>(108);
		base.Protocol.Set<opponent_exit, SprotoType.opponent_exit.request>(109);
		base.Protocol.Set<emotion, SprotoType.emotion.request>(110);
	}

	/// <summary>
	/// Empty on purpose: only the type is used, as the key that picks the registered tag and
	/// message types.
	/// </summary>
	public class login {}
	public class heartbeat {}
	public class match {}
	public class cancel_match {}
	public class force_quit_game {}
	public class send_cmd {}
	public class send_shoot_current_info {}
	public class send_battle_current_info {}
	public class send_shoot_result {}
	public class send_battle_result {}
	public class send_battle_end {}
	public class send_name {}
	public class send_nation {}
	public class send_person_data {}
	public class send_emotion {}
	public class get_ranklist {}
	public class purchase {}
	public class add_currency {}
	public class add_offer {}
	public class get_time {}
	public class get_career_deadline {}
	public class get_daily_deadline {}
	/// <summary>
	/// Markers for the pushes registered from tag 101 on.
	/// </summary>
	public class frame {}
	public class countdown {}
	public class game_countdown {}
	public class game_init {}
	public class game_type {}
	public class game_into_scene {}
	public class game_start {}
	public class game_end {}
	public class opponent_exit {}
	public class emotion {}
}
