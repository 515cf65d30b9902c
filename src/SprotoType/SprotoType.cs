/*
 * Defines message classes for a tag-based binary encoding. The outer classes send_nation,
 * send_person_data, send_shoot_current_info and send_shoot_result each pair a nested request with
 * a nested response. user is a standalone record that three of those responses embed at tag 1. All
 * of them derive from SprotoTypeBase and share its has_field, serialize and deserialize members.
 * Assigning a property stores the value and sets the presence bit for its tag, and encode writes
 * only fields whose bit is set. The byte[] constructors hand the data to the base and then call
 * decode, which sends each tag it reads through those same setters.
 */
using Sproto;

namespace SprotoType
{
    /// <summary>
    /// Only groups the nation request and response; the outer class has no members of its own.
    /// </summary>
    public class send_nation
    {
        /// <summary>
        /// Carries a single string at tag 0, which is why max_field_count is 1.
        /// </summary>
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// Passed to the base constructor by both constructors. Like every class in this file,
            /// it equals the number of tags the class declares, so keep the two in step when adding
            /// a field.
            /// </summary>
            private static int max_field_count = 1;

            /// <summary>
            /// This tag number must agree in four places: the set_field call in the setter, the
            /// has_field checks in HasNation and encode, the case label in decode, and the second
            /// argument of write_string.
            /// </summary>
            private string _nation; // tag 0
            public string nation
            {
                get { return _nation; }
                // The presence bit is set whatever value is assigned, including null or an empty
                // string. Any assignment therefore makes HasNation true and puts tag 0 into the
                // next encode. Nothing in this class ever clears the bit.
                set { base.has_field.set_field(0, true); _nation = value; }
            }
            /// <summary>
            /// Tells an assigned nation apart from one still holding its default null, whether the
            /// value came from a direct assignment or from decode.
            /// </summary>
            public bool HasNation
            {
                get { return base.has_field.has_field(0); }
            }

            /// <summary>
            /// Builds a message for sending. Assign properties before calling encode, because
            /// encode emits only the fields whose bits the setters have set.
            /// </summary>
            public request() : base(max_field_count) { }

            /// <summary>
            /// decode runs in the constructor body, after the base constructor has received the
            /// bytes, so base.deserialize has data to read when the loop starts.
            /// </summary>
            public request(byte[] data) : base(max_field_count, data)
            {
                this.decode();
            }

            /// <summary>
            /// Reads tag/value pairs until read_tag returns -1. Tag 0 is read as a string and
            /// stored through the setter, so decoding also sets its presence bit. Any other tag is
            /// handed to read_unknow_data and not stored in a property. If tag 0 appears twice, the
            /// later value overwrites the earlier one.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                // The assignment inside the condition fetches the next tag and tests it in one
                // step; -1 is the only value that ends the loop.
                while (-1 != (tag = base.deserialize.read_tag()))
                {
                    switch (tag)
                    {
                        case 0:
                            this.nation = base.deserialize.read_string();
                            break;
                        default:
                            base.deserialize.read_unknow_data();
                            break;
                    }
                }
            }

            /// <summary>
            /// Writes into the caller's stream between open and close. open must precede every
            /// write_* call and close must follow the last one; the int from close is returned
            /// unchanged. If nation was never assigned, only open and close run.
            /// </summary>
            public override int encode(SprotoStream stream)
            {
                base.serialize.open(stream);

                // Skipping an unassigned field keeps the default null out of the output. A payload
                // without tag 0, decoded by this class, never calls the setter, so HasNation stays
                // false.
                if (base.has_field.has_field(0))
                {
                    base.serialize.write_string(this.nation, 0);
                }

                return base.serialize.close();
            }
        }

        /// <summary>
        /// Answer to the nation request: a bool at tag 0 and an embedded user at tag 1, hence
        /// max_field_count 2.
        /// </summary>
        public class response : SprotoTypeBase
        {
            private static int max_field_count = 2;

            /// <summary>
            /// The field holds false until assigned; the getter cannot show whether that false was
            /// set on purpose.
            /// </summary>
            private bool _ok; // tag 0
            public bool ok
            {
                get { return _ok; }
                // Assigning ok = false still sets bit 0, so an explicit false is encoded. HasOk is
                // the only way to tell that case from an unassigned ok, whose getter also returns
                // false.
                set { base.has_field.set_field(0, true); _ok = value; }
            }
            public bool HasOk
            {
                get { return base.has_field.has_field(0); }
            }

            /// <summary>
            /// Holds a reference to a whole user object. encode reads this.userinfo only when it
            /// runs, so changes made to the user's properties after assignment are part of a later
            /// encode.
            /// </summary>
            private user _userinfo; // tag 1
            public user userinfo
            {
                get { return _userinfo; }
                // Marks tag 1 present in this response. The nested user keeps its own separate
                // presence bits, which only its own setters change.
                set { base.has_field.set_field(1, true); _userinfo = value; }
            }
            public bool HasUserinfo
            {
                get { return base.has_field.has_field(1); }
            }

            public response() : base(max_field_count) { }

            /// <summary>
            /// Decodes at once, so ok and userinfo hold whatever tags 0 and 1 the payload carried
            /// by the time the constructor returns.
            /// </summary>
            public response(byte[] data) : base(max_field_count, data)
            {
                this.decode();
            }

            /// <summary>
            /// Tag 0 is read with read_boolean and tag 1 with read_obj&lt;user&gt;, and both are
            /// stored through their setters. Each iteration dispatches on the tag it just read, so
            /// the loop places fields correctly in whatever order the payload lists them.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while (-1 != (tag = base.deserialize.read_tag()))
                {
                    switch (tag)
                    {
                        case 0:
                            this.ok = base.deserialize.read_boolean();
                            break;
                        case 1:
                            // The type argument fixes the nested class as user, so this case
                            // decodes the embedded record with user's tag layout.
                            this.userinfo = base.deserialize.read_obj<user>();
                            break;
                        default:
                            base.deserialize.read_unknow_data();
                            break;
                    }
                }
            }

            /// <summary>
            /// Fields are written in ascending tag order. Example: with only userinfo assigned, the
            /// calls are open, write_obj(userinfo, 1) and close, and tag 0 is left out.
            /// </summary>
            public override int encode(SprotoStream stream)
            {
                base.serialize.open(stream);

                if (base.has_field.has_field(0))
                {
                    base.serialize.write_boolean(this.ok, 0);
                }

                if (base.has_field.has_field(1))
                {
                    // write_obj receives the user object itself together with tag 1.
                    base.serialize.write_obj(this.userinfo, 1);
                }

                return base.serialize.close();
            }
        }
    }


    /// <summary>
    /// Pairs a request carrying three integer counters with a response of the same shape as
    /// send_nation.response.
    /// </summary>
    public class send_person_data
    {
        /// <summary>
        /// Three long fields at tags 0 to 2, so max_field_count is 3.
        /// </summary>
        public class request : SprotoTypeBase
        {
            private static int max_field_count = 3;

            /// <summary>
            /// Starts at 0 until assigned. HasShoot separates an explicit 0 from an unassigned
            /// value.
            /// </summary>
            private long _shoot; // tag 0
            public long shoot
            {
                get { return _shoot; }
                // Example: shoot = 0 sets bit 0, so encode calls write_integer(0, 0). Leaving
                // shoot alone sends nothing for tag 0.
                set { base.has_field.set_field(0, true); _shoot = value; }
            }
            public bool HasShoot
            {
                get { return base.has_field.has_field(0); }
            }

            private long _block; // tag 1
            public long block
            {
                get { return _block; }
                // Tag 1 here must match the case 1 label in decode and the tag passed to
                // write_integer in encode.
                set { base.has_field.set_field(1, true); _block = value; }
            }
            public bool HasBlock
            {
                get { return base.has_field.has_field(1); }
            }

            private long _steal; // tag 2
            public long steal
            {
                get { return _steal; }
                // Tag 2 is the last declared tag, matching max_field_count 3.
                set { base.has_field.set_field(2, true); _steal = value; }
            }
            public bool HasSteal
            {
                get { return base.has_field.has_field(2); }
            }

            public request() : base(max_field_count) { }

            /// <summary>
            /// The constructor decodes immediately, so shoot, block and steal are filled in for
            /// whichever tags the payload carried.
            /// </summary>
            public request(byte[] data) : base(max_field_count, data)
            {
                this.decode();
            }

            /// <summary>
            /// Every declared tag is read with read_integer into a long; the three cases differ
            /// only in which setter receives the value.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while (-1 != (tag = base.deserialize.read_tag()))
                {
                    switch (tag)
                    {
                        case 0:
                            this.shoot = base.deserialize.read_integer();
                            break;
                        case 1:
                            this.block = base.deserialize.read_integer();
                            break;
                        case 2:
                            this.steal = base.deserialize.read_integer();
                            break;
                        default:
                            base.deserialize.read_unknow_data();
                            break;
                    }
                }
            }

            /// <summary>
            /// Writes up to three integers. Example: with block = 5 and steal = 2 assigned and
            /// shoot untouched, the calls are write_integer(5, 1) then write_integer(2, 2), and tag
            /// 0 is absent.
            /// </summary>
            public override int encode(SprotoStream stream)
            {
                base.serialize.open(stream);

                if (base.has_field.has_field(0))
                {
                    base.serialize.write_integer(this.shoot, 0);
                }

                if (base.has_field.has_field(1))
                {
                    base.serialize.write_integer(this.block, 1);
                }

                if (base.has_field.has_field(2))
                {
                    base.serialize.write_integer(this.steal, 2);
                }

                return base.serialize.close();
            }
        }

        /// <summary>
        /// Same layout as send_nation.response, but it is a separate type, so an edit to one class
        /// does not carry over to the other.
        /// </summary>
        public class response : SprotoTypeBase
        {
            private static int max_field_count = 2;

            private bool _ok; // tag 0
            public bool ok
            {
                get { return _ok; }
                // As in every setter here, an assigned false still marks tag 0 present and gets
                // encoded.
                set { base.has_field.set_field(0, true); _ok = value; }
            }
            public bool HasOk
            {
                get { return base.has_field.has_field(0); }
            }

            private user _userinfo; // tag 1
            public user userinfo
            {
                get { return _userinfo; }
                // Tag 1 embeds a user, which decode in this class reads back through
                // read_obj<user>.
                set { base.has_field.set_field(1, true); _userinfo = value; }
            }
            public bool HasUserinfo
            {
                get { return base.has_field.has_field(1); }
            }

            public response() : base(max_field_count) { }

            public response(byte[] data) : base(max_field_count, data)
            {
                this.decode();
            }

            /// <summary>
            /// If read_tag returns -1 at once, neither setter runs, so HasOk and HasUserinfo stay
            /// as the base constructor left them.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while (-1 != (tag = base.deserialize.read_tag()))
                {
                    switch (tag)
                    {
                        case 0:
                            this.ok = base.deserialize.read_boolean();
                            break;
                        case 1:
                            this.userinfo = base.deserialize.read_obj<user>();
                            break;
                        default:
                            base.deserialize.read_unknow_data();
                            break;
                    }
                }
            }

            /// <summary>
            /// Same two optional writes as the nation response, in tag order 0 then 1.
            /// </summary>
            public override int encode(SprotoStream stream)
            {
                base.serialize.open(stream);

                if (base.has_field.has_field(0))
                {
                    base.serialize.write_boolean(this.ok, 0);
                }

                if (base.has_field.has_field(1))
                {
                    base.serialize.write_obj(this.userinfo, 1);
                }

                return base.serialize.close();
            }
        }
    }


    /// <summary>
    /// The request reports three shoot counters. The response carries only the ok flag, with no
    /// user record, unlike the other three responses in this file.
    /// </summary>
    public class send_shoot_current_info
    {
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// Tags 0 to 2 are shoot_count, shoot_score and shoot_goal, the same names and tag
            /// numbers that open send_shoot_result.request.
            /// </summary>
            private static int max_field_count = 3;

            private long _shoot_count; // tag 0
            public long shoot_count
            {
                get { return _shoot_count; }
                // Setting a count marks tag 0 present even when the value is 0.
                set { base.has_field.set_field(0, true); _shoot_count = value; }
            }
            public bool HasShoot_count
            {
                get { return base.has_field.has_field(0); }
            }

            private long _shoot_score; // tag 1
            public long shoot_score
            {
                get { return _shoot_score; }
                set { base.has_field.set_field(1, true); _shoot_score = value; }
            }
            public bool HasShoot_score
            {
                get { return base.has_field.has_field(1); }
            }

            private long _shoot_goal; // tag 2
            public long shoot_goal
            {
                get { return _shoot_goal; }
                set { base.has_field.set_field(2, true); _shoot_goal = value; }
            }
            public bool HasShoot_goal
            {
                get { return base.has_field.has_field(2); }
            }

            public request() : base(max_field_count) { }

            /// <summary>
            /// Decoding fills the three counters from the payload; a counter whose tag is absent
            /// keeps 0 with its Has flag unset by this class.
            /// </summary>
            public request(byte[] data) : base(max_field_count, data)
            {
                this.decode();
            }

            /// <summary>
            /// Each declared tag is read as an integer. A payload tag of 3 or higher falls to
            /// read_unknow_data and is not stored.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while (-1 != (tag = base.deserialize.read_tag()))
                {
                    switch (tag)
                    {
                        case 0:
                            this.shoot_count = base.deserialize.read_integer();
                            break;
                        case 1:
                            this.shoot_score = base.deserialize.read_integer();
                            break;
                        case 2:
                            this.shoot_goal = base.deserialize.read_integer();
                            break;
                        default:
                            base.deserialize.read_unknow_data();
                            break;
                    }
                }
            }

            /// <summary>
            /// Emits only the assigned counters, in tag order 0, 1, 2; an empty message produces
            /// just open and close.
            /// </summary>
            public override int encode(SprotoStream stream)
            {
                base.serialize.open(stream);

                if (base.has_field.has_field(0))
                {
                    base.serialize.write_integer(this.shoot_count, 0);
                }

                if (base.has_field.has_field(1))
                {
                    base.serialize.write_integer(this.shoot_score, 1);
                }

                if (base.has_field.has_field(2))
                {
                    base.serialize.write_integer(this.shoot_goal, 2);
                }

                return base.serialize.close();
            }
        }

        /// <summary>
        /// ok at tag 0 is the only field, hence max_field_count 1.
        /// </summary>
        public class response : SprotoTypeBase
        {
            private static int max_field_count = 1;

            private bool _ok; // tag 0
            public bool ok
            {
                get { return _ok; }
                set { base.has_field.set_field(0, true); _ok = value; }
            }
            public bool HasOk
            {
                get { return base.has_field.has_field(0); }
            }

            public response() : base(max_field_count) { }

            public response(byte[] data) : base(max_field_count, data)
            {
                this.decode();
            }

            /// <summary>
            /// If read_tag returns -1 immediately, the setter never runs, and ok reads false with
            /// HasOk unchanged by this method.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while (-1 != (tag = base.deserialize.read_tag()))
                {
                    switch (tag)
                    {
                        case 0:
                            this.ok = base.deserialize.read_boolean();
                            break;
                        default:
                            base.deserialize.read_unknow_data();
                            break;
                    }
                }
            }

            /// <summary>
            /// A single optional boolean write sits between open and close.
            /// </summary>
            public override int encode(SprotoStream stream)
            {
                base.serialize.open(stream);

                if (base.has_field.has_field(0))
                {
                    base.serialize.write_boolean(this.ok, 0);
                }

                return base.serialize.close();
            }
        }
    }


    /// <summary>
    /// Reports a finished shoot round. The response returns the user record plus two cup
    /// differences.
    /// </summary>
    public class send_shoot_result
    {
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// Six tags, 0 to 5. Tags 0 to 2 repeat send_shoot_current_info.request, and tags 3 to
            /// 5 add result, shoot_coin and oppo_cup.
            /// </summary>
            private static int max_field_count = 6;

            private long _shoot_count; // tag 0
            public long shoot_count
            {
                get { return _shoot_count; }
                set { base.has_field.set_field(0, true); _shoot_count = value; }
            }
            public bool HasShoot_count
            {
                get { return base.has_field.has_field(0); }
            }

            private long _shoot_score; // tag 1
            public long shoot_score
            {
                get { return _shoot_score; }
                set { base.has_field.set_field(1, true); _shoot_score = value; }
            }
            public bool HasShoot_score
            {
                get { return base.has_field.has_field(1); }
            }

            private long _shoot_goal; // tag 2
            public long shoot_goal
            {
                get { return _shoot_goal; }
                set { base.has_field.set_field(2, true); _shoot_goal = value; }
            }
            public bool HasShoot_goal
            {
                get { return base.has_field.has_field(2); }
            }

            /// <summary>
            /// result is a plain long. This code applies no range check to it or to any other
            /// counter, so any 64-bit value can be assigned and passed to write_integer.
            /// </summary>
            private long _result; // tag 3
            public long result
            {
                get { return _result; }
                set { base.has_field.set_field(3, true); _result = value; }
            }
            public bool HasResult
            {
                get { return base.has_field.has_field(3); }
            }

            private long _shoot_coin; // tag 4
            public long shoot_coin
            {
                get { return _shoot_coin; }
                set { base.has_field.set_field(4, true); _shoot_coin = value; }
            }
            public bool HasShoot_coin
            {
                get { return base.has_field.has_field(4); }
            }

            /// <summary>
            /// oppo_cup is the last tag, 5, which is why max_field_count is 6.
            /// </summary>
            private long _oppo_cup; // tag 5
            public long oppo_cup
            {
                get { return _oppo_cup; }
                set { base.has_field.set_field(5, true); _oppo_cup = value; }
            }
            public bool HasOppo_cup
            {
                get { return base.has_field.has_field(5); }
            }

            public request() : base(max_field_count) { }

            /// <summary>
            /// Construction from bytes fills whichever of the six integer fields the payload
            /// carries.
            /// </summary>
            public request(byte[] data) : base(max_field_count, data)
            {
                this.decode();
            }

            /// <summary>
            /// Six integer cases. A duplicated tag calls the setter again and overwrites the
            /// earlier value.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while (-1 != (tag = base.deserialize.read_tag()))
                {
                    switch (tag)
                    {
                        case 0:
                            this.shoot_count = base.deserialize.read_integer();
                            break;
                        case 1:
                            this.shoot_score = base.deserialize.read_integer();
                            break;
                        case 2:
                            this.shoot_goal = base.deserialize.read_integer();
                            break;
                        case 3:
                            this.result = base.deserialize.read_integer();
                            break;
                        case 4:
                            this.shoot_coin = base.deserialize.read_integer();
                            break;
                        case 5:
                            this.oppo_cup = base.deserialize.read_integer();
                            break;
                        default:
                            base.deserialize.read_unknow_data();
                            break;
                    }
                }
            }

            /// <summary>
            /// Example: with shoot_count = 3, result = 1 and oppo_cup = 20 assigned and the rest
            /// untouched, the calls are write_integer(3, 0), write_integer(1, 3) and
            /// write_integer(20, 5) between open and close.
            /// </summary>
            public override int encode(SprotoStream stream)
            {
                base.serialize.open(stream);

                if (base.has_field.has_field(0))
                {
                    base.serialize.write_integer(this.shoot_count, 0);
                }

                if (base.has_field.has_field(1))
                {
                    base.serialize.write_integer(this.shoot_score, 1);
                }

                if (base.has_field.has_field(2))
                {
                    base.serialize.write_integer(this.shoot_goal, 2);
                }

                if (base.has_field.has_field(3))
                {
                    base.serialize.write_integer(this.result, 3);
                }

                if (base.has_field.has_field(4))
                {
                    base.serialize.write_integer(this.shoot_coin, 4);
                }

                if (base.has_field.has_field(5))
                {
                    base.serialize.write_integer(this.oppo_cup, 5);
                }

                return base.serialize.close();
            }
        }

        /// <summary>
        /// Four tags: ok, the embedded user, and two long differences at tags 2 and 3.
        /// </summary>
        public class response : SprotoTypeBase
        {
            private static int max_field_count = 4;

            private bool _ok; // tag 0
            public bool ok
            {
                get { return _ok; }
                set { base.has_field.set_field(0, true); _ok = value; }
            }
            public bool HasOk
            {
                get { return base.has_field.has_field(0); }
            }

            private user _userinfo; // tag 1
            public user userinfo
            {
                get { return _userinfo; }
                set { base.has_field.set_field(1, true); _userinfo = value; }
            }
            public bool HasUserinfo
            {
                get { return base.has_field.has_field(1); }
            }

            /// <summary>
            /// Being a long, self_cup_diff can hold negative values, and nothing here restricts its
            /// sign.
            /// </summary>
            private long _self_cup_diff; // tag 2
            public long self_cup_diff
            {
                get { return _self_cup_diff; }
                set { base.has_field.set_field(2, true); _self_cup_diff = value; }
            }
            public bool HasSelf_cup_diff
            {
                get { return base.has_field.has_field(2); }
            }

            /// <summary>
            /// oppo_cup_diff uses tag 3, the last one, matching max_field_count 4.
            /// </summary>
            private long _oppo_cup_diff; // tag 3
            public long oppo_cup_diff
            {
                get { return _oppo_cup_diff; }
                set { base.has_field.set_field(3, true); _oppo_cup_diff = value; }
            }
            public bool HasOppo_cup_diff
            {
                get { return base.has_field.has_field(3); }
            }

            public response() : base(max_field_count) { }

            public response(byte[] data) : base(max_field_count, data)
            {
                this.decode();
            }

            /// <summary>
            /// Mixes three readers: read_boolean for tag 0, read_obj&lt;user&gt; for tag 1, and
            /// read_integer for tags 2 and 3. The reader chosen for a tag must match the writer
            /// encode uses for that tag.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while (-1 != (tag = base.deserialize.read_tag()))
                {
                    switch (tag)
                    {
                        case 0:
                            this.ok = base.deserialize.read_boolean();
                            break;
                        case 1:
                            this.userinfo = base.deserialize.read_obj<user>();
                            break;
                        case 2:
                            this.self_cup_diff = base.deserialize.read_integer();
                            break;
                        case 3:
                            this.oppo_cup_diff = base.deserialize.read_integer();
                            break;
                        default:
                            base.deserialize.read_unknow_data();
                            break;
                    }
                }
            }

            /// <summary>
            /// Tags are written in order 0 to 3. Renumbering a tag changes which tag each value is
            /// written under, and decode on the receiving side dispatches on that number.
            /// </summary>
            public override int encode(SprotoStream stream)
            {
                base.serialize.open(stream);

                if (base.has_field.has_field(0))
                {
                    base.serialize.write_boolean(this.ok, 0);
                }

                if (base.has_field.has_field(1))
                {
                    base.serialize.write_obj(this.userinfo, 1);
                }

                if (base.has_field.has_field(2))
                {
                    base.serialize.write_integer(this.self_cup_diff, 2);
                }

                if (base.has_field.has_field(3))
                {
                    base.serialize.write_integer(this.oppo_cup_diff, 3);
                }

                return base.serialize.close();
            }
        }
    }


    /// <summary>
    /// A standalone record with 26 tags, 0 to 25. Three responses embed it, and it can also be
    /// built, encoded and decoded on its own with the same constructors and methods.
    /// </summary>
    public class user : SprotoTypeBase
    {
        /// <summary>
        /// 26 equals the count of tags 0 through 25.
        /// </summary>
        private static int max_field_count = 26;

        /// <summary>
        /// userid is tag 0, read and written as an integer.
        /// </summary>
        private long _userid; // tag 0
        public long userid
        {
            get { return _userid; }
            set { base.has_field.set_field(0, true); _userid = value; }
        }
        public bool HasUserid
        {
            get { return base.has_field.has_field(0); }
        }

        /// <summary>
        /// name is one of the three string tags in this class, along with nation and
        /// battle_score_top.
        /// </summary>
        private string _name; // tag 1
        public string name
        {
            get { return _name; }
            set { base.has_field.set_field(1, true); _name = value; }
        }
        public bool HasName
        {
            get { return base.has_field.has_field(1); }
        }

        /// <summary>
        /// Here nation is tag 2, while send_nation.request carries nation at tag 0. Tag numbers
        /// belong to each class and are not shared between types.
        /// </summary>
        private string _nation; // tag 2
        public string nation
        {
            get { return _nation; }
            set { base.has_field.set_field(2, true); _nation = value; }
        }
        public bool HasNation
        {
            get { return base.has_field.has_field(2); }
        }

        private long _diamond; // tag 3
        public long diamond
        {
            get { return _diamond; }
            set { base.has_field.set_field(3, true); _diamond = value; }
        }
        public bool HasDiamond
        {
            get { return base.has_field.has_field(3); }
        }

        private long _coin; // tag 4
        public long coin
        {
            get { return _coin; }
            set { base.has_field.set_field(4, true); _coin = value; }
        }
        public bool HasCoin
        {
            get { return base.has_field.has_field(4); }
        }

        private long _cup; // tag 5
        public long cup
        {
            get { return _cup; }
            set { base.has_field.set_field(5, true); _cup = value; }
        }
        public bool HasCup
        {
            get { return base.has_field.has_field(5); }
        }

        private long _rank; // tag 6
        public long rank
        {
            get { return _rank; }
            set { base.has_field.set_field(6, true); _rank = value; }
        }
        public bool HasRank
        {
            get { return base.has_field.has_field(6); }
        }

        private long _shoot_matchs; // tag 7
        public long shoot_matchs
        {
            get { return _shoot_matchs; }
            set { base.has_field.set_field(7, true); _shoot_matchs = value; }
        }
        public bool HasShoot_matchs
        {
            get { return base.has_field.has_field(7); }
        }

        private long _shoot_wins; // tag 8
        public long shoot_wins
        {
            get { return _shoot_wins; }
            set { base.has_field.set_field(8, true); _shoot_wins = value; }
        }
        public bool HasShoot_wins
        {
            get { return base.has_field.has_field(8); }
        }

        private long _shoot_coins; // tag 9
        public long shoot_coins
        {
            get { return _shoot_coins; }
            set { base.has_field.set_field(9, true); _shoot_coins = value; }
        }
        public bool HasShoot_coins
        {
            get { return base.has_field.has_field(9); }
        }

        /// <summary>
        /// shoot_score_top is a long and uses read_integer and write_integer.
        /// </summary>
        private long _shoot_score_top; // tag 10
        public long shoot_score_top
        {
            get { return _shoot_score_top; }
            set { base.has_field.set_field(10, true); _shoot_score_top = value; }
        }
        public bool HasShoot_score_top
        {
            get { return base.has_field.has_field(10); }
        }

        private long _shoot_goal; // tag 11
        public long shoot_goal
        {
            get { return _shoot_goal; }
            set { base.has_field.set_field(11, true); _shoot_goal = value; }
        }
        public bool HasShoot_goal
        {
            get { return base.has_field.has_field(11); }
        }

        private long _shoot_count; // tag 12
        public long shoot_count
        {
            get { return _shoot_count; }
            set { base.has_field.set_field(12, true); _shoot_count = value; }
        }
        public bool HasShoot_count
        {
            get { return base.has_field.has_field(12); }
        }

        private long _battle_matchs; // tag 13
        public long battle_matchs
        {
            get { return _battle_matchs; }
            set { base.has_field.set_field(13, true); _battle_matchs = value; }
        }
        public bool HasBattle_matchs
        {
            get { return base.has_field.has_field(13); }
        }

        private long _battle_wins; // tag 14
        public long battle_wins
        {
            get { return _battle_wins; }
            set { base.has_field.set_field(14, true); _battle_wins = value; }
        }
        public bool HasBattle_wins
        {
            get { return base.has_field.has_field(14); }
        }

        private long _battle_coins; // tag 15
        public long battle_coins
        {
            get { return _battle_coins; }
            set { base.has_field.set_field(15, true); _battle_coins = value; }
        }
        public bool HasBattle_coins
        {
            get { return base.has_field.has_field(15); }
        }

        /// <summary>
        /// Unlike shoot_score_top, this field is a string, so decode uses read_string for tag 16
        /// and encode uses write_string. Changing its type means changing the field, the property
        /// and both calls together.
        /// </summary>
        private string _battle_score_top; // tag 16
        public string battle_score_top
        {
            get { return _battle_score_top; }
            set { base.has_field.set_field(16, true); _battle_score_top = value; }
        }
        public bool HasBattle_score_top
        {
            get { return base.has_field.has_field(16); }
        }

        private long _battle_goal; // tag 17
        public long battle_goal
        {
            get { return _battle_goal; }
            set { base.has_field.set_field(17, true); _battle_goal = value; }
        }
        public bool HasBattle_goal
        {
            get { return base.has_field.has_field(17); }
        }

        private long _battle_steal; // tag 18
        public long battle_steal
        {
            get { return _battle_steal; }
            set { base.has_field.set_field(18, true); _battle_steal = value; }
        }
        public bool HasBattle_steal
        {
            get { return base.has_field.has_field(18); }
        }

        private long _battle_block; // tag 19
        public long battle_block
        {
            get { return _battle_block; }
            set { base.has_field.set_field(19, true); _battle_block = value; }
        }
        public bool HasBattle_block
        {
            get { return base.has_field.has_field(19); }
        }

        private long _battle_count; // tag 20
        public long battle_count
        {
            get { return _battle_count; }
            set { base.has_field.set_field(20, true); _battle_count = value; }
        }
        public bool HasBattle_count
        {
            get { return base.has_field.has_field(20); }
        }

        /// <summary>
        /// token is a long at tag 21, handled with the same integer calls as the counters around
        /// it.
        /// </summary>
        private long _token; // tag 21
        public long token
        {
            get { return _token; }
            set { base.has_field.set_field(21, true); _token = value; }
        }
        public bool HasToken
        {
            get { return base.has_field.has_field(21); }
        }

        /// <summary>
        /// shoot, block and steal at tags 22 to 24 share their names with send_person_data.request,
        /// where they are tags 0 to 2. The two classes store and set them independently.
        /// </summary>
        private long _shoot; // tag 22
        public long shoot
        {
            get { return _shoot; }
            set { base.has_field.set_field(22, true); _shoot = value; }
        }
        public bool HasShoot
        {
            get { return base.has_field.has_field(22); }
        }

        private long _block; // tag 23
        public long block
        {
            get { return _block; }
            set { base.has_field.set_field(23, true); _block = value; }
        }
        public bool HasBlock
        {
            get { return base.has_field.has_field(23); }
        }

        private long _steal; // tag 24
        public long steal
        {
            get { return _steal; }
            set { base.has_field.set_field(24, true); _steal = value; }
        }
        public bool HasSteal
        {
            get { return base.has_field.has_field(24); }
        }

        /// <summary>
        /// battle_goal_diff is the highest tag, 25.
        /// </summary>
        private long _battle_goal_diff; // tag 25
        public long battle_goal_diff
        {
            get { return _battle_goal_diff; }
            set { base.has_field.set_field(25, true); _battle_goal_diff = value; }
        }
        public bool HasBattle_goal_diff
        {
            get { return base.has_field.has_field(25); }
        }

        /// <summary>
        /// Starts a user for filling in by setters before encoding or embedding.
        /// </summary>
        public user() : base(max_field_count) { }

        /// <summary>
        /// Decodes at once; only the tags present in the payload set their fields and presence
        /// bits.
        /// </summary>
        public user(byte[] data) : base(max_field_count, data)
        {
            this.decode();
        }

        /// <summary>
        /// One case per declared tag, 0 through 25. Cases 1, 2 and 16 read strings and the rest
        /// read integers. An undeclared tag such as 26 goes to read_unknow_data.
        /// </summary>
        protected override void decode()
        {
            int tag = -1;
            while (-1 != (tag = base.deserialize.read_tag()))
            {
                switch (tag)
                {
                    case 0:
                        this.userid = base.deserialize.read_integer();
                        break;
                    case 1:
                        this.name = base.deserialize.read_string();
                        break;
                    case 2:
                        this.nation = base.deserialize.read_string();
                        break;
                    case 3:
                        this.diamond = base.deserialize.read_integer();
                        break;
                    case 4:
                        this.coin = base.deserialize.read_integer();
                        break;
                    case 5:
                        this.cup = base.deserialize.read_integer();
                        break;
                    case 6:
                        this.rank = base.deserialize.read_integer();
                        break;
                    case 7:
                        this.shoot_matchs = base.deserialize.read_integer();
                        break;
                    case 8:
                        this.shoot_wins = base.deserialize.read_integer();
                        break;
                    case 9:
                        this.shoot_coins = base.deserialize.read_integer();
                        break;
                    case 10:
                        this.shoot_score_top = base.deserialize.read_integer();
                        break;
                    case 11:
                        this.shoot_goal = base.deserialize.read_integer();
                        break;
                    case 12:
                        this.shoot_count = base.deserialize.read_integer();
                        break;
                    case 13:
                        this.battle_matchs = base.deserialize.read_integer();
                        break;
                    case 14:
                        this.battle_wins = base.deserialize.read_integer();
                        break;
                    case 15:
                        this.battle_coins = base.deserialize.read_integer();
                        break;
                    case 16:
                        // Tag 16 is the only string among the battle fields, so it takes
                        // read_string here.
                        this.battle_score_top = base.deserialize.read_string();
                        break;
                    case 17:
                        this.battle_goal = base.deserialize.read_integer();
                        break;
                    case 18:
                        this.battle_steal = base.deserialize.read_integer();
                        break;
                    case 19:
                        this.battle_block = base.deserialize.read_integer();
                        break;
                    case 20:
                        this.battle_count = base.deserialize.read_integer();
                        break;
                    case 21:
                        this.token = base.deserialize.read_integer();
                        break;
                    case 22:
                        this.shoot = base.deserialize.read_integer();
                        break;
                    case 23:
                        this.block = base.deserialize.read_integer();
                        break;
                    case 24:
                        this.steal = base.deserialize.read_integer();
                        break;
                    case 25:
                        this.battle_goal_diff = base.deserialize.read_integer();
                        break;
                    default:
                        base.deserialize.read_unknow_data();
                        break;
                }
            }
        }

        /// <summary>
        /// Up to 26 writes in ascending tag order. Example: a user with only userid = 7 and name =
        /// "a" assigned produces write_integer(7, 0) and write_string("a", 1), and every other tag
        /// is skipped.
        /// </summary>
        public override int encode(SprotoStream stream)
        {
            base.serialize.open(stream);

            if (base.has_field.has_field(0))
            {
                base.serialize.write_integer(this.userid, 0);
            }

            if (base.has_field.has_field(1))
            {
                base.serialize.write_string(this.name, 1);
            }

            if (base.has_field.has_field(2))
            {
                base.serialize.write_string(this.nation, 2);
            }

            if (base.has_field.has_field(3))
            {
                base.serialize.write_integer(this.diamond, 3);
            }

            if (base.has_field.has_field(4))
            {
                base.serialize.write_integer(this.coin, 4);
            }

            if (base.has_field.has_field(5))
            {
                base.serialize.write_integer(this.cup, 5);
            }

            if (base.has_field.has_field(6))
            {
                base.serialize.write_integer(this.rank, 6);
            }

            if (base.has_field.has_field(7))
            {
                base.serialize.write_integer(this.shoot_matchs, 7);
            }

            if (base.has_field.has_field(8))
            {
                base.serialize.write_integer(this.shoot_wins, 8);
            }

            if (base.has_field.has_field(9))
            {
                base.serialize.write_integer(this.shoot_coins, 9);
            }

            if (base.has_field.has_field(10))
            {
                base.serialize.write_integer(this.shoot_score_top, 10);
            }

            if (base.has_field.has_field(11))
            {
                base.serialize.write_integer(this.shoot_goal, 11);
            }

            if (base.has_field.has_field(12))
            {
                base.serialize.write_integer(this.shoot_count, 12);
            }

            if (base.has_field.has_field(13))
            {
                base.serialize.write_integer(this.battle_matchs, 13);
            }

            if (base.has_field.has_field(14))
            {
                base.serialize.write_integer(this.battle_wins, 14);
            }

            if (base.has_field.has_field(15))
            {
                base.serialize.write_integer(this.battle_coins, 15);
            }

            if (base.has_field.has_field(16))
            {
                // The string writer here mirrors read_string for case 16 in decode.
                base.serialize.write_string(this.battle_score_top, 16);
            }

            if (base.has_field.has_field(17))
            {
                base.serialize.write_integer(this.battle_goal, 17);
            }

            if (base.has_field.has_field(18))
            {
                base.serialize.write_integer(this.battle_steal, 18);
            }

            if (base.has_field.has_field(19))
            {
                base.serialize.write_integer(this.battle_block, 19);
            }

            if (base.has_field.has_field(20))
            {
                base.serialize.write_integer(this.battle_count, 20);
            }

            if (base.has_field.has_field(21))
            {
                base.serialize.write_integer(this.token, 21);
            }

            if (base.has_field.has_field(22))
            {
                base.serialize.write_integer(this.shoot, 22);
            }

            if (base.has_field.has_field(23))
            {
                base.serialize.write_integer(this.block, 23);
            }

            if (base.has_field.has_field(24))
            {
                base.serialize.write_integer(this.steal, 24);
            }

            if (base.has_field.has_field(25))
            {
                base.serialize.write_integer(this.battle_goal_diff, 25);
            }

            // close ends the message that open began, and its int result is returned to whoever
            // called encode.
            return base.serialize.close();
        }
    }
}
