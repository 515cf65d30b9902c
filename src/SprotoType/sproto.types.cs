/*
 * Defines message classes that convert between objects and Sproto-encoded bytes. Each outer class
 * groups a request and, for some, a response; package stands alone. Every message derives from
 * Sproto.SprotoTypeBase, passes its slot count to the base constructor, and keeps one has_field
 * bit per field, which each property setter turns on. decode reads tags from deserialize until
 * read_tag returns -1 and assigns through the setters, so every field it reads becomes marked.
 * encode opens serialize on a stream, writes only the marked fields in slot order, and returns the
 * int from close.
 */
namespace SprotoType {
	/// <summary>
	/// Holds only a request with no fields, so an encoded request carries nothing between open and
	/// close.
	/// </summary>
	public class game_into_scene
	{
			public class request: Sproto.SprotoTypeBase
			{
				/// <summary>
				/// With zero slots the base gets a count of 0, and no property in this class
				/// touches has_field.
				/// </summary>
				private static int max_field_count = 0;

				public request() : base(max_field_count) {}
				/// <summary>
				/// C# runs the base constructor with the buffer before this body, so decode can
				/// read through deserialize here, and the object is already filled when
				/// construction returns.
				/// </summary>
				public request(byte[] buffer) : base(max_field_count, buffer) {
					decode();
				}

				protected override void decode()
				{
					// The -1 is only a starting value; the loop condition overwrites tag before
					// the switch sees it.
					int tag = -1;
					// The assignment inside the condition fetches the next tag and ends the loop
					// when read_tag returns -1, so input with no tags leaves the loop on the first
					// check.
					while (-1 != (tag = deserialize.read_tag())) {
						switch (tag) {
							default:
								// With no cases listed, every tag reaches this branch and is
								// handed to read_unknow_data before the loop asks for the next
								// tag.
								deserialize.read_unknow_data();
								break;
						}
					}
				}
				public override int encode(Sproto.SprotoStream stream) {
				    // open must come before any write, and close ends the message; nothing is
				    // written between them here, so every instance encodes the same way.
				    serialize.open(stream);
					return serialize.close();
				}
			}

	}
	/// <summary>
	/// Same shape as game_into_scene.request: a request with no fields and no response class.
	/// </summary>
	public class game_start
	{
			public class request: Sproto.SprotoTypeBase
			{
				private static int max_field_count = 0;

				public request() : base(max_field_count) {}
				public request(byte[] buffer) : base(max_field_count, buffer) {
					decode();
				}

				protected override void decode()
				{
					int tag = -1;
					while (-1 != (tag = deserialize.read_tag())) {
						switch (tag) {
							default:
								deserialize.read_unknow_data();
								break;
						}
					}
				}
				public override int encode(Sproto.SprotoStream stream) {
				    serialize.open(stream);
					return serialize.close();
				}
			}

	}
	/// <summary>
	/// Request with one integer field, type, kept in has_field slot 0 and sent as tag 0.
	/// </summary>
	public class game_type
	{
			public class request: Sproto.SprotoTypeBase
			{
				/// <summary>
				/// Backing value for type. It reads as 0 until set, so use HasType to tell an unset
				/// field from a real 0.
				/// </summary>
				private long _type;
				private static int max_field_count = 1;

				public request() : base(max_field_count) {}
				public request(byte[] buffer) : base(max_field_count, buffer) {
					decode();
				}
	
				public long type {
					set {
						// The slot is marked on every assignment, including the ones decode makes,
						// so encode will write the field. No code in this file clears a bit again.
						has_field.set_field(0, true);
						_type = value;
					}
					get { return _type;}
				}

				public bool HasType
				{
					get { return has_field.has_field(0);}
				}
	
				protected override void decode()
				{
					int tag = -1;
					while (-1 != (tag = deserialize.read_tag())) {
						switch (tag) {
							case 0:
								// Assigning through the property rather than _type sets slot 0. If
								// tag 0 appears twice in the input, the later value wins.
								type = deserialize.read_integer();
								break;
							default:
								deserialize.read_unknow_data();
								break;
						}
					}
				}
				public override int encode(Sproto.SprotoStream stream) {
				    serialize.open(stream);
	                // Unmarked fields are skipped, so a request built with the parameterless
	                // constructor encodes with no fields.
	                if(has_field.has_field(0))
	                {
						serialize.write_integer(type, 0);
					}
					return serialize.close();
				}
			}

	}
	/// <summary>
	/// The request has no fields. The response reports two pairs of deadline and task id as
	/// integers.
	/// </summary>
	public class get_career_deadline
	{
			public class request: Sproto.SprotoTypeBase
			{
				private static int max_field_count = 0;

				public request() : base(max_field_count) {}
				public request(byte[] buffer) : base(max_field_count, buffer) {
					decode();
				}

				protected override void decode()
				{
					int tag = -1;
					while (-1 != (tag = deserialize.read_tag())) {
						switch (tag) {
							default:
								deserialize.read_unknow_data();
								break;
						}
					}
				}
				public override int encode(Sproto.SprotoStream stream) {
				    serialize.open(stream);
					return serialize.close();
				}
			}
			/// <summary>
			/// In this response the has_field slots and the wire tags are offset by one. Slot 0
			/// holds career1_deadline and goes out as tag 1, slot 1 as tag 2, and so on up to slot
			/// 3 as tag 4.
			/// </summary>
			public class response: Sproto.SprotoTypeBase
			{
				private long _career1_deadline;
				private long _career1_task_id;
				private long _career2_deadline;
				private long _career2_task_id;
				/// <summary>
				/// The base receives 5, although the properties below use only slots 0 to 3.
				/// </summary>
				private static int max_field_count = 5;

				public response() : base(max_field_count) {}
				public response(byte[] buffer) : base(max_field_count, buffer) {
					decode();
				}
	
				public long career1_deadline {
					set {
						// Slot 0 here pairs with tag 1 in decode and encode, not with tag 0.
						has_field.set_field(0, true);
						_career1_deadline = value;
					}
					get { return _career1_deadline;}
				}

				public bool HasCareer1_deadline
				{
					get { return has_field.has_field(0);}
				}
	
				public long career1_task_id {
					set {
						has_field.set_field(1, true);
						_career1_task_id = value;
					}
					get { return _career1_task_id;}
				}

				public bool HasCareer1_task_id
				{
					get { return has_field.has_field(1);}
				}
	
				public long career2_deadline {
					set {
						has_field.set_field(2, true);
						_career2_deadline = value;
					}
					get { return _career2_deadline;}
				}

				public bool HasCareer2_deadline
				{
					get { return has_field.has_field(2);}
				}
	
				public long career2_task_id {
					set {
						has_field.set_field(3, true);
						_career2_task_id = value;
					}
					get { return _career2_task_id;}
				}

				public bool HasCareer2_task_id
				{
					get { return has_field.has_field(3);}
				}
	
				protected override void decode()
				{
					int tag = -1;
					while (-1 != (tag = deserialize.read_tag())) {
						switch (tag) {
							// Tags start at 1, so a tag 0 in the input has no case and goes to
							// read_unknow_data. Example: input holding tags 1 and 4 sets
							// career1_deadline and career2_task_id. HasCareer1_deadline and
							// HasCareer2_task_id become true, and the other two stay false.
							case 1:
								career1_deadline = deserialize.read_integer();
								break;
							case 2:
								career1_task_id = deserialize.read_integer();
								break;
							case 3:
								career2_deadline = deserialize.read_integer();
								break;
							case 4:
								career2_task_id = deserialize.read_integer();
								break;
							default:
								deserialize.read_unknow_data();
								break;
						}
					}
				}
				public override int encode(Sproto.SprotoStream stream) {
				    serialize.open(stream);
	                // Each check reads slot n and writes tag n+1, mirroring decode, so a decoded
	                // response encodes again under the same tags.
	                if(has_field.has_field(0))
	                {
						serialize.write_integer(career1_deadline, 1);
					}
	                if(has_field.has_field(1))
	                {
						serialize.write_integer(career1_task_id, 2);
					}
	                if(has_field.has_field(2))
	                {
						serialize.write_integer(career2_deadline, 3);
					}
	                if(has_field.has_field(3))
	                {
						serialize.write_integer(career2_task_id, 4);
					}
					return serialize.close();
				}
			}

	}
	/// <summary>
	/// The request has no fields. The response holds one integer, daily, in slot 0 under tag 0;
	/// here slot and tag match, unlike get_career_deadline.response.
	/// </summary>
	public class get_daily_deadline
	{
			public class request: Sproto.SprotoTypeBase
			{
				private static int max_field_count = 0;

				public request() : base(max_field_count) {}
				public request(byte[] buffer) : base(max_field_count, buffer) {
					decode();
				}

				protected override void decode()
				{
					int tag = -1;
					while (-1 != (tag = deserialize.read_tag())) {
						switch (tag) {
							default:
								deserialize.read_unknow_data();
								break;
						}
					}
				}
				public override int encode(Sproto.SprotoStream stream) {
				    serialize.open(stream);
					return serialize.close();
				}
			}
			public class response: Sproto.SprotoTypeBase
			{
				private long _daily;
				private static int max_field_count = 1;

				public response() : base(max_field_count) {}
				public response(byte[] buffer) : base(max_field_count, buffer) {
					decode();
				}
	
				public long daily {
					set {
						has_field.set_field(0, true);
						_daily = value;
					}
					get { return _daily;}
				}

				public bool HasDaily
				{
					get { return has_field.has_field(0);}
				}
	
				protected override void decode()
				{
					int tag = -1;
					while (-1 != (tag = deserialize.read_tag())) {
						switch (tag) {
							case 0:
								// The value goes through the setter, so HasDaily becomes true even
								// when the decoded value is 0.
								daily = deserialize.read_integer();
								break;
							default:
								deserialize.read_unknow_data();
								break;
						}
					}
				}
				public override int encode(Sproto.SprotoStream stream) {
				    serialize.open(stream);
	                if(has_field.has_field(0))
	                {
						serialize.write_integer(daily, 0);
					}
					return serialize.close();
				}
			}

	}
	/// <summary>
	/// The request has no fields. The response carries a list of user objects and a single user.
	/// </summary>
	public class get_ranklist
	{
			public class request: Sproto.SprotoTypeBase
			{
				private static int max_field_count = 0;

				public request() : base(max_field_count) {}
				public request(byte[] buffer) : base(max_field_count, buffer) {
					decode();
				}

				protected override void decode()
				{
					int tag = -1;
					while (-1 != (tag = deserialize.read_tag())) {
						switch (tag) {
							default:
								deserialize.read_unknow_data();
								break;
						}
					}
				}
				public override int encode(Sproto.SprotoStream stream) {
				    serialize.open(stream);
					return serialize.close();
				}
			}
			/// <summary>
			/// The user list sits in slot 0 (tag 0) and the single user in slot 1 (tag 1).
			/// </summary>
			public class response: Sproto.SprotoTypeBase
			{
				private System.Collections.Generic.List<user> _users;
				private user _userinfo;
				private static int max_field_count = 2;

				public response() : base(max_field_count) {}
				public response(byte[] buffer) : base(max_field_count, buffer) {
					decode();
				}
	
				/// <summary>
				/// The setter stores the list reference it is given and marks the slot even when
				/// the value is null. HasUsers therefore reports that the property was assigned,
				/// not that the list has entries.
				/// </summary>
				public System.Collections.Generic.List<user> users {
					set {
						has_field.set_field(0, true);
						_users = value;
					}
					get { return _users;}
				}

				public bool HasUsers
				{
					get { return has_field.has_field(0);}
				}
	
				public user userinfo {
					set {
						has_field.set_field(1, true);
						_userinfo = value;
					}
					get { return _userinfo;}
				}

				public bool HasUserinfo
				{
					get { return has_field.has_field(1);}
				}
	
				protected override void decode()
				{
					int tag = -1;
					while (-1 != (tag = deserialize.read_tag())) {
						switch (tag) {
							case 0:
								// read_obj_list<user> builds a list from this tag's data, and the
								// result replaces any list set earlier.
								users = deserialize.read_obj_list<user>();
								break;
							case 1:
								userinfo = deserialize.read_obj<user>();
								break;
							default:
								deserialize.read_unknow_data();
								break;
						}
					}
				}
				public override int encode(Sproto.SprotoStream stream) {
				    serialize.open(stream);
	                if(has_field.has_field(0))
	                {
						// write_obj receives the whole list here and a single user at tag 1; C#
						// picks the overload from the argument type.
						serialize.write_obj(users, 0);
					}
	                if(has_field.has_field(1))
	                {
						serialize.write_obj(userinfo, 1);
					}
					return serialize.close();
				}
			}

	}
	/// <summary>
	/// The request has no fields. The response carries one integer, time, in slot 0 under tag 0.
	/// </summary>
	public class get_time
	{
			public class request: Sproto.SprotoTypeBase
			{
				private static int max_field_count = 0;

				public request() : base(max_field_count) {}
				public request(byte[] buffer) : base(max_field_count, buffer) {
					decode();
				}

				protected override void decode()
				{
					int tag = -1;
					while (-1 != (tag = deserialize.read_tag())) {
						switch (tag) {
							default:
								deserialize.read_unknow_data();
								break;
						}
					}
				}
				public override int encode(Sproto.SprotoStream stream) {
				    serialize.open(stream);
					return serialize.close();
				}
			}
			public class response: Sproto.SprotoTypeBase
			{
				private long _time;
				private static int max_field_count = 1;

				public response() : base(max_field_count) {}
				public response(byte[] buffer) : base(max_field_count, buffer) {
					decode();
				}
	
				public long time {
					set {
						has_field.set_field(0, true);
						_time = value;
					}
					get { return _time;}
				}

				public bool HasTime
				{
					get { return has_field.has_field(0);}
				}
	
				protected override void decode()
				{
					int tag = -1;
					while (-1 != (tag = deserialize.read_tag())) {
						switch (tag) {
							case 0:
								time = deserialize.read_integer();
								break;
							default:
								deserialize.read_unknow_data();
								break;
						}
					}
				}
				public override int encode(Sproto.SprotoStream stream) {
				    serialize.open(stream);
	                // If time was never set, it is left out, so the response encodes with no
	                // fields rather than with a 0.
	                if(has_field.has_field(0))
	                {
						serialize.write_integer(time, 0);
					}
					return serialize.close();
				}
			}

	}
	/// <summary>
	/// The request and the response both have zero slots. Each encodes with no fields, and decoding
	/// either one sends every tag to read_unknow_data.
	/// </summary>
	public class heartbeat
	{
			public class request: Sproto.SprotoTypeBase
			{
				private static int max_field_count = 0;

				public request() : base(max_field_count) {}
				public request(byte[] buffer) : base(max_field_count, buffer) {
					decode();
				}

				protected override void decode()
				{
					int tag = -1;
					while (-1 != (tag = deserialize.read_tag())) {
						switch (tag) {
							default:
								deserialize.read_unknow_data();
								break;
						}
					}
				}
				public override int encode(Sproto.SprotoStream stream) {
				    serialize.open(stream);
					return serialize.close();
				}
			}
			public class response: Sproto.SprotoTypeBase
			{
				private static int max_field_count = 0;

				public response() : base(max_field_count) {}
				public response(byte[] buffer) : base(max_field_count, buffer) {
					decode();
				}

				protected override void decode()
				{
					int tag = -1;
					while (-1 != (tag = deserialize.read_tag())) {
						switch (tag) {
							default:
								deserialize.read_unknow_data();
								break;
						}
					}
				}
				public override int encode(Sproto.SprotoStream stream) {
				    serialize.open(stream);
					return serialize.close();
				}
			}

	}
	/// <summary>
	/// The request sends two integers; the response reports the outcome and may carry a user
	/// object.
	/// </summary>
	public class login
	{
			public class request: Sproto.SprotoTypeBase
			{
				/// <summary>
				/// id and version use slots 0 and 1 and go out as tags 0 and 1, in that order, from
				/// encode.
				/// </summary>
				private long _id;
				private long _version;
				private static int max_field_count = 2;

				public request() : base(max_field_count) {}
				public request(byte[] buffer) : base(max_field_count, buffer) {
					decode();
				}
	
				public long id {
					set {
						has_field.set_field(0, true);
						_id = value;
					}
					get { return _id;}
				}

				public bool HasId
				{
					get { return has_field.has_field(0);}
				}
	
				public long version {
					set {
						has_field.set_field(1, true);
						_version = value;
					}
					get { return _version;}
				}

				public bool HasVersion
				{
					get { return has_field.has_field(1);}
				}
	
				protected override void decode()
				{
					int tag = -1;
					while (-1 != (tag = deserialize.read_tag())) {
						switch (tag) {
							case 0:
								id = deserialize.read_integer();
								break;
							case 1:
								version = deserialize.read_integer();
								break;
							default:
								deserialize.read_unknow_data();
								break;
						}
					}
				}
				public override int encode(Sproto.SprotoStream stream) {
				    serialize.open(stream);
	                if(has_field.has_field(0))
	                {
						serialize.write_integer(id, 0);
					}
	                if(has_field.has_field(1))
	                {
						serialize.write_integer(version, 1);
					}
					return serialize.close();
				}
			}
			/// <summary>
			/// The response mixes four value kinds, one per slot from 0 to 3: a boolean, an
			/// integer, a string and a nested user. Each slot number equals its tag.
			/// </summary>
			public class response: Sproto.SprotoTypeBase
			{
				private bool _ok;
				private long _error_code;
				private string _error_msg;
				private user _userinfo;
				private static int max_field_count = 4;

				public response() : base(max_field_count) {}
				public response(byte[] buffer) : base(max_field_count, buffer) {
					decode();
				}
	
				public bool ok {
					set {
						has_field.set_field(0, true);
						_ok = value;
					}
					get { return _ok;}
				}

				public bool HasOk
				{
					get { return has_field.has_field(0);}
				}
	
				public long error_code {
					set {
						has_field.set_field(1, true);
						_error_code = value;
					}
					get { return _error_code;}
				}

				public bool HasError_code
				{
					get { return has_field.has_field(1);}
				}
	
				/// <summary>
				/// Assigning null still marks slot 2, so HasError_msg reports that the property was
				/// assigned, not that it holds text.
				/// </summary>
				public string error_msg {
					set {
						has_field.set_field(2, true);
						_error_msg = value;
					}
					get { return _error_msg;}
				}

				public bool HasError_msg
				{
					get { return has_field.has_field(2);}
				}
	
				public user userinfo {
					set {
						has_field.set_field(3, true);
						_userinfo = value;
					}
					get { return _userinfo;}
				}

				public bool HasUserinfo
				{
					get { return has_field.has_field(3);}
				}
	
				protected override void decode()
				{
					int tag = -1;
					while (-1 != (tag = deserialize.read_tag())) {
						switch (tag) {
							case 0:
								// Each case's reader matches the writer that encode uses for the
								// same tag: read_boolean with write_boolean, read_integer with
								// write_integer, read_string with write_string, and read_obj<user>
								// with write_obj.
								ok = deserialize.read_boolean();
								break;
							case 1:
								error_code = deserialize.read_integer();
								break;
							case 2:
								error_msg = deserialize.read_string();
								break;
							case 3:
								userinfo = deserialize.read_obj<user>();
								break;
							default:
								deserialize.read_unknow_data();
								break;
						}
					}
				}
				public override int encode(Sproto.SprotoStream stream) {
				    serialize.open(stream);
	                if(has_field.has_field(0))
	                {
						serialize.write_boolean(ok, 0);
					}
	                if(has_field.has_field(1))
	                {
						serialize.write_integer(error_code, 1);
					}
	                if(has_field.has_field(2))
	                {
						serialize.write_string(error_msg, 2);
					}
	                if(has_field.has_field(3))
	                {
						serialize.write_obj(userinfo, 3);
					}
					return serialize.close();
				}
			}

	}
	/// <summary>
	/// The request asks with two integers and a role object. The response describes the result,
	/// including an opponent user and role.
	/// </summary>
	public class match
	{
			public class request: Sproto.SprotoTypeBase
			{
				private long _game_type;
				private long _game_level;
				/// <summary>
				/// user_role is a nested role object, read with read_obj&lt;role&gt; and written
				/// with write_obj under tag 2.
				/// </summary>
				private role _user_role;
				private static int max_field_count = 3;

				public request() : base(max_field_count) {}
				public request(byte[] buffer) : base(max_field_count, buffer) {
					decode();
				}
	
				public long game_type {
					set {
						has_field.set_field(0, true);
						_game_type = value;
					}
					get { return _game_type;}
				}

				public bool HasGame_type
				{
					get { return has_field.has_field(0);}
				}
	
				public long game_level {
					set {
						has_field.set_field(1, true);
						_game_level = value;
					}
					get { return _game_level;}
				}

				public bool HasGame_level
				{
					get { return has_field.has_field(1);}
				}
	
				public role user_role {
					set {
						has_field.set_field(2, true);
						_user_role = value;
					}
					get { return _user_role;}
				}

				public bool HasUser_role
				{
					get { return has_field.has_field(2);}
				}
	
				protected override void decode()
				{
					int tag = -1;
					while (-1 != (tag = deserialize.read_tag())) {
						switch (tag) {
							case 0:
								game_type = deserialize.read_integer();
								break;
							case 1:
								game_level = deserialize.read_integer();
								break;
							case 2:
								user_role = deserialize.read_obj<role>();
								break;
							default:
								deserialize.read_unknow_data();
								break;
						}
					}
				}
				public override int encode(Sproto.SprotoStream stream) {
				    serialize.open(stream);
	                if(has_field.has_field(0))
	                {
						serialize.write_integer(game_type, 0);
					}
	                if(has_field.has_field(1))
	                {
						serialize.write_integer(game_level, 1);
					}
	                if(has_field.has_field(2))
	                {
						serialize.write_obj(user_role, 2);
					}
					return serialize.close();
				}
			}
			/// <summary>
			/// The response has five fields in slots 0 to 4, each tag equal to its slot: two
			/// booleans, then an integer, then two nested objects.
			/// </summary>
			public class response: Sproto.SprotoTypeBase
			{
				private bool _ok;
				private bool _ai;
				private long _type;
				private user _opponent;
				private role _opponent_role;
				private static int max_field_count = 5;

				public response() : base(max_field_count) {}
				public response(byte[] buffer) : base(max_field_count, buffer) {
					decode();
				}
	
				public bool ok {
					set {
						has_field.set_field(0, true);
						_ok = value;
					}
					get { return _ok;}
				}

				public bool HasOk
				{
					get { return has_field.has_field(0);}
				}
	
				public bool ai {
					set {
						has_field.set_field(1, true);
						_ai = value;
					}
					get { return _ai;}
				}

				public bool HasAi
				{
					get { return has_field.has_field(1);}
				}
	
				public long type {
					set {
						has_field.set_field(2, true);
						_type = value;
					}
					get { return _type;}
				}

				public bool HasType
				{
					get { return has_field.has_field(2);}
				}
	
				public user opponent {
					set {
						has_field.set_field(3, true);
						_opponent = value;
					}
					get { return _opponent;}
				}

				public bool HasOpponent
				{
					get { return has_field.has_field(3);}
				}
	
				public role opponent_role {
					set {
						has_field.set_field(4, true);
						_opponent_role = value;
					}
					get { return _opponent_role;}
				}

				public bool HasOpponent_role
				{
					get { return has_field.has_field(4);}
				}
	
				protected override void decode()
				{
					int tag = -1;
					while (-1 != (tag = deserialize.read_tag())) {
						switch (tag) {
							case 0:
								ok = deserialize.read_boolean();
								break;
							case 1:
								ai = deserialize.read_boolean();
								break;
							case 2:
								type = deserialize.read_integer();
								break;
							case 3:
								opponent = deserialize.read_obj<user>();
								break;
							case 4:
								opponent_role = deserialize.read_obj<role>();
								break;
							default:
								deserialize.read_unknow_data();
								break;
						}
					}
				}
				public override int encode(Sproto.SprotoStream stream) {
				    serialize.open(stream);
	                // The writes follow slot order 0 to 4, and only marked slots lead to a write
	                // call. Example: with only ok and opponent set, encode calls write_boolean for
	                // tag 0 and write_obj for tag 3, and nothing else.
	                if(has_field.has_field(0))
	                {
						serialize.write_boolean(ok, 0);
					}
	                if(has_field.has_field(1))
	                {
						serialize.write_boolean(ai, 1);
					}
	                if(has_field.has_field(2))
	                {
						serialize.write_integer(type, 2);
					}
	                if(has_field.has_field(3))
	                {
						serialize.write_obj(opponent, 3);
					}
	                if(has_field.has_field(4))
	                {
						serialize.write_obj(opponent_role, 4);
					}
					return serialize.close();
				}
			}

	}
	/// <summary>
	/// A request with no fields and no response class.
	/// </summary>
	public class opponent_exit
	{
			public class request: Sproto.SprotoTypeBase
			{
				private static int max_field_count = 0;

				public request() : base(max_field_count) {}
				public request(byte[] buffer) : base(max_field_count, buffer) {
					decode();
				}

				protected override void decode()
				{
					int tag = -1;
					while (-1 != (tag = deserialize.read_tag())) {
						switch (tag) {
							default:
								deserialize.read_unknow_data();
								break;
						}
					}
				}
				public override int encode(Sproto.SprotoStream stream) {
				    serialize.open(stream);
					return serialize.close();
				}
			}

	}
	/// <summary>
	/// A message of its own, not wrapped in a request or response. type, session and ud use slots 0
	/// to 2, which match tags 0 to 2.
	/// </summary>
	public class package : Sproto.SprotoTypeBase
	{
		private long _type;
		private long _session;
		private string _ud;
		/// <summary>
		/// Three slots, one for each property below.
		/// </summary>
		private static int max_field_count = 3;

		public package() : base(max_field_count) {}
		public package(byte[] buffer) : base(max_field_count, buffer) {
			decode();
		}
	
		public long type {
			set {
				has_field.set_field(0, true);
				_type = value;
			}
			get { return _type;}
		}

		public bool HasType
		{
			get { return has_field.has_field(0);}
		}
	
		public long session {
			set {
				has_field.set_field(1, true);
				_session = value;
			}
			get { return _session;}
		}

		public bool HasSession
		{
			get { return has_field.has_field(1);}
		}
	
		public string ud {
			set {
				has_field.set_field(2, true);
				_ud = value;
			}
			get { return _ud;}
		}

		public bool HasUd
		{
			get { return has_field.has_field(2);}
		}
	
		protected override void decode()
		{
			int tag = -1;
			while (-1 != (tag = deserialize.read_tag())) {
				switch (tag) {
					case 0:
						type = deserialize.read_integer();
						break;
					case 1:
						session = deserialize.read_integer();
						break;
					case 2:
						// ud is read as a string, and a later tag 2 overwrites an earlier one.
						ud = deserialize.read_string();
						break;
					default:
						deserialize.read_unknow_data();
						break;
				}
			}
		}
		public override int encode(Sproto.SprotoStream stream) {
		    serialize.open(stream);
	        // Example: a package with only type and session assigned writes tags 0 and 1 and
	        // leaves ud out. Decoding those bytes gives a package whose HasUd is false and whose
	        // ud stays at its default.
	        if(has_field.has_field(0))
	        {
				serialize.write_integer(type, 0);
			}
	        if(has_field.has_field(1))
	        {
				serialize.write_integer(session, 1);
			}
	        if(has_field.has_field(2))
	        {
				serialize.write_string(ud, 2);
			}
			return serialize.close();
		}
	}
	/// <summary>
	/// The request names a currency and an amount. The response reports a boolean and may carry a
	/// user object.
	/// </summary>
	public class purchase
	{
			public class request: Sproto.SprotoTypeBase
			{
				/// <summary>
				/// currency is a string in slot 0 (tag 0), and num is an integer in slot 1 (tag 1).
				/// </summary>
				private string _currency;
				private long _num;
				private static int max_field_count = 2;

				public request() : base(max_field_count) {}
				public request(byte[] buffer) : base(max_field_count, buffer) {
					decode();
				}
	
				public string currency {
					set {
						has_field.set_field(0, true);
						_currency = value;
					}
					get { return _currency;}
				}

				public bool HasCurrency
				{
					get { return has_field.has_field(0);}
				}
	
				public long num {
					set {
						has_field.set_field(1, true);
						_num = value;
					}
					get { return _num;}
				}

				public bool HasNum
				{
					get { return has_field.has_field(1);}
				}
	
				protected override void decode()
				{
					int tag = -1;
					while (-1 != (tag = deserialize.read_tag())) {
						switch (tag) {
							case 0:
								// Assigning through the property marks slot 0, so a decoded
								// request encodes with currency again.
								currency = deserialize.read_string();
								break;
							case 1:
								num = deserialize.read_integer();
								break;
							default:
								deserialize.read_unknow_data();
								break;
						}
					}
				}
				public override int encode(Sproto.SprotoStream stream) {
				    serialize.open(stream);
	                if(has_field.has_field(0))
	                {
						serialize.write_string(currency, 0);
					}
	                if(has_field.has_field(1))
	                {
						serialize.write_integer(num, 1);
					}
					return serialize.close();
				}
			}
			/// <summary>
			/// The response holds a boolean in slot 0 and a nested user in slot 1, with tags equal
			/// to slots.
			/// </summary>
			public class response: Sproto.SprotoTypeBase
			{
				private bool _ok;
				private user _userinfo;
				private static int max_field_count = 2;

				public response() : base(max_field_count) {}
				public response(byte[] buffer) : base(max_field_count, buffer) {
					decode();
				}
	
				public bool ok {
					set {
						has_field.set_field(0, true);
						_ok = value;
					}
					get { return _ok;}
				}

				public bool HasOk
				{
					get { return has_field.has_field(0);}
				}
	
				public user userinfo {
					set {
						has_field.set_field(1, true);
						_userinfo = value;
					}
					get { return _userinfo;}
				}

				public bool HasUserinfo
				{
					get { return has_field.has_field(1);}
				}
	
				protected override void decode()
				{
					int tag = -1;
					while (-1 != (tag = deserialize.read_tag())) {
						switch (tag) {
							case 0:
								ok = deserialize.read_boolean();
								break;
							case 1:
								// read_obj<user> produces the nested object, and the setter marks
								// slot 1 so HasUserinfo turns true.
								userinfo = deserialize.read_obj<user>();
								break;
							default:
								deserialize.read_unknow_data();
								break;
						}
					}
				}
				public override int encode(Sproto.SprotoStream stream) {
				    serialize.open(stream);
	                if(has_field.has_field(0))
	                {
						serialize.write_boolean(ok, 0);
					}
	                if(has_field.has_field(1))
	                {
						serialize.write_obj(userinfo, 1);
					}
					// close is called last however many fields were written, and its int result is
					// what encode returns to the caller.
					return serialize.close();
				}
			}

	}
}
