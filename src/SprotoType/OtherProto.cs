/*
 * Message classes that turn game data into the Sproto wire encoding and back, each built on
 * SprotoTypeBase. Every field has a private backing value and a public property. The property's
 * setter sets a presence bit in the inherited has_field at the field's tag index, and a matching
 * Has* property reads that bit. encode opens the given SprotoStream through the inherited
 * serializer, writes only the fields whose bit is set in ascending tag order, then closes it. The
 * byte-array constructor runs decode, which reads tags until read_tag returns -1 and routes each
 * value back through the same setters. role is a flat record of 26 strings; each send_* class only
 * groups a nested request and response pair.
 */
using Sproto;
namespace SprotoType
{
    // role structure
    public class role : SprotoTypeBase {
        /// <summary>
        /// Field count handed to the base constructor; 26 matches tags 0 through 25 below. Each
        /// SprotoTypeBase type in this file sets it to its own count of tagged fields.
        /// </summary>
        static int max_field_count = 26;
        /// <summary>
        /// Builds an empty message with no presence bits set, so encode writes nothing but the open
        /// and close until properties are assigned.
        /// </summary>
        public role() : base(max_field_count) {}
        /// <summary>
        /// Builds a message from encoded bytes. The buffer goes to the base first, and decode runs
        /// before the constructor returns, so every field found in the buffer is already assigned
        /// and marked present.
        /// </summary>
        public role(byte[] buffer) : base(max_field_count, buffer) {
            decode ();
        }
        /// <summary>
        /// Backing value for tag 0. It stays null until assigned, so reading body alone cannot tell
        /// an unset field from one set to null; HasBody answers that.
        /// </summary>
        private string _body;
        public string body {
            get { return _body;}
            // The presence bit is set before the value is stored, and it is set for any value,
            // null included. Once assigned, encode always passes the field to write_string, and
            // nothing in this class clears the bit again.
            set { 
                has_field.set_field(0,true);
                _body = value;
            }
        }
        /// <summary>
        /// Reads the tag 0 presence bit. This bit, not the value of body, decides whether encode
        /// emits the field.
        /// </summary>
        public bool HasBody {
            get { return has_field.has_field(0); }
        }
        private string _eye;
        /// <summary>
        /// eye, and every string field after it, follow the same pattern as body; only the tag
        /// index passed to set_field and has_field differs.
        /// </summary>
        public string eye {
            get { return _eye;}
            set { 
                has_field.set_field(1,true);
                _eye = value;
            }
        }
        public bool HasEye {
            get { return has_field.has_field(1); }
        }
        private string _head;
        public string head {
            get { return _head;}
            set { 
                has_field.set_field(2,true);
                _head = value;
            }
        }
        public bool HasHead {
            get { return has_field.has_field(2); }
        }
        private string _hair;
        public string hair {
            get { return _hair;}
            set { 
                has_field.set_field(3,true);
                _hair = value;
            }
        }
        public bool HasHair {
            get { return has_field.has_field(3); }
        }
        private string _coat;
        public string coat {
            get { return _coat;}
            set { 
                has_field.set_field(4,true);
                _coat = value;
            }
        }
        public bool HasCoat {
            get { return has_field.has_field(4); }
        }
        private string _beard;
        public string beard {
            get { return _beard;}
            set { 
                has_field.set_field(5,true);
                _beard = value;
            }
        }
        public bool HasBeard {
            get { return has_field.has_field(5); }
        }
        private string _pants;
        public string pants {
            get { return _pants;}
            set { 
                has_field.set_field(6,true);
                _pants = value;
            }
        }
        public bool HasPants {
            get { return has_field.has_field(6); }
        }
        private string _shoe;
        public string shoe {
            get { return _shoe;}
            set { 
                has_field.set_field(7,true);
                _shoe = value;
            }
        }
        public bool HasShoe {
            get { return has_field.has_field(7); }
        }
        /// <summary>
        /// Left and right pieces get separate tags: bracerL is 8 and bracerR is 9. armband and
        /// kneepad keep this L-then-R order at 13/14 and 15/16, and kneebrace keeps it at 17/18.
        /// </summary>
        private string _bracerL;
        public string bracerL {
            get { return _bracerL;}
            set { 
                has_field.set_field(8,true);
                _bracerL = value;
            }
        }
        public bool HasBracerL {
            get { return has_field.has_field(8); }
        }
        private string _bracerR;
        public string bracerR {
            get { return _bracerR;}
            set { 
                has_field.set_field(9,true);
                _bracerR = value;
            }
        }
        public bool HasBracerR {
            get { return has_field.has_field(9); }
        }
        private string _headband;
        public string headband {
            get { return _headband;}
            set { 
                has_field.set_field(10,true);
                _headband = value;
            }
        }
        public bool HasHeadband {
            get { return has_field.has_field(10); }
        }
        private string _headgear;
        public string headgear {
            get { return _headgear;}
            set { 
                has_field.set_field(11,true);
                _headgear = value;
            }
        }
        public bool HasHeadgear {
            get { return has_field.has_field(11); }
        }
        private string _headphone;
        public string headphone {
            get { return _headphone;}
            set { 
                has_field.set_field(12,true);
                _headphone = value;
            }
        }
        public bool HasHeadphone {
            get { return has_field.has_field(12); }
        }
        private string _armbandL;
        public string armbandL {
            get { return _armbandL;}
            set { 
                has_field.set_field(13,true);
                _armbandL = value;
            }
        }
        public bool HasArmbandL {
            get { return has_field.has_field(13); }
        }
        private string _armbandR;
        public string armbandR {
            get { return _armbandR;}
            set { 
                has_field.set_field(14,true);
                _armbandR = value;
            }
        }
        public bool HasArmbandR {
            get { return has_field.has_field(14); }
        }
        private string _kneepadL;
        public string kneepadL {
            get { return _kneepadL;}
            set { 
                has_field.set_field(15,true);
                _kneepadL = value;
            }
        }
        public bool HasKneepadL {
            get { return has_field.has_field(15); }
        }
        private string _kneepadR;
        public string kneepadR {
            get { return _kneepadR;}
            set { 
                has_field.set_field(16,true);
                _kneepadR = value;
            }
        }
        public bool HasKneepadR {
            get { return has_field.has_field(16); }
        }
        private string _kneebraceL;
        public string kneebraceL {
            get { return _kneebraceL;}
            set { 
                has_field.set_field(17,true);
                _kneebraceL = value;
            }
        }
        public bool HasKneebraceL {
            get { return has_field.has_field(17); }
        }
        private string _kneebraceR;
        public string kneebraceR {
            get { return _kneebraceR;}
            set { 
                has_field.set_field(18,true);
                _kneebraceR = value;
            }
        }
        public bool HasKneebraceR {
            get { return has_field.has_field(18); }
        }
        /// <summary>
        /// For elbowpad the order flips: elbowpadR takes tag 19 and elbowpadL takes tag 20.
        /// Anything encoding or decoding this type must use the same mapping, or the two values end
        /// up in each other's fields.
        /// </summary>
        private string _elbowpadR;
        public string elbowpadR {
            get { return _elbowpadR;}
            set { 
                has_field.set_field(19,true);
                _elbowpadR = value;
            }
        }
        public bool HasElbowpadR {
            get { return has_field.has_field(19); }
        }
        private string _elbowpadL;
        public string elbowpadL {
            get { return _elbowpadL;}
            set { 
                has_field.set_field(20,true);
                _elbowpadL = value;
            }
        }
        public bool HasElbowpadL {
            get { return has_field.has_field(20); }
        }
        /// <summary>
        /// necklace through ball take tags 21 to 25, the last indices covered by max_field_count.
        /// </summary>
        private string _necklace;
        public string necklace {
            get { return _necklace;}
            set { 
                has_field.set_field(21,true);
                _necklace = value;
            }
        }
        public bool HasNecklace {
            get { return has_field.has_field(21); }
        }
        private string _glass;
        public string glass {
            get { return _glass;}
            set { 
                has_field.set_field(22,true);
                _glass = value;
            }
        }
        public bool HasGlass {
            get { return has_field.has_field(22); }
        }
        private string _cap;
        public string cap {
            get { return _cap;}
            set { 
                has_field.set_field(23,true);
                _cap = value;
            }
        }
        public bool HasCap {
            get { return has_field.has_field(23); }
        }
        private string _tattoo;
        public string tattoo {
            get { return _tattoo;}
            set { 
                has_field.set_field(24,true);
                _tattoo = value;
            }
        }
        public bool HasTattoo {
            get { return has_field.has_field(24); }
        }
        private string _ball;
        public string ball {
            get { return _ball;}
            set { 
                has_field.set_field(25,true);
                _ball = value;
            }
        }
        public bool HasBall {
            get { return has_field.has_field(25); }
        }
        /// <summary>
        /// Reads tag/value pairs from the inherited deserializer until read_tag returns -1. Each
        /// known tag is stored through its property, which also sets the matching presence bit. For
        /// example, a buffer holding only tags 2 and 25 leaves HasHead and HasBall true and every
        /// other Has* false, with those fields still null.
        /// </summary>
        protected override void decode () {
            // The -1 start value is never used; tag is overwritten by read_tag before the first
            // comparison.
            int tag = -1;
            // The assignment inside the condition fetches the next tag on every pass, and -1 is
            // the sentinel that ends the loop.
            while( -1 != (tag = deserialize.read_tag())) {
                switch (tag) {
                // Each case assigns its property. If a tag appears twice in one buffer, the later
                // value overwrites the earlier one.
                case 0:
                    // Every role case reads with read_string. The reader used for a tag must match
                    // the writer that encode uses for that tag, here write_string.
                    this.body = deserialize.read_string();
                    break;
                case 1:
                    this.eye = deserialize.read_string();
                    break;
                case 2:
                    this.head = deserialize.read_string();
                    break;
                case 3:
                    this.hair = deserialize.read_string();
                    break;
                case 4:
                    this.coat = deserialize.read_string();
                    break;
                case 5:
                    this.beard = deserialize.read_string();
                    break;
                case 6:
                    this.pants = deserialize.read_string();
                    break;
                case 7:
                    this.shoe = deserialize.read_string();
                    break;
                case 8:
                    this.bracerL = deserialize.read_string();
                    break;
                case 9:
                    this.bracerR = deserialize.read_string();
                    break;
                case 10:
                    this.headband = deserialize.read_string();
                    break;
                case 11:
                    this.headgear = deserialize.read_string();
                    break;
                case 12:
                    this.headphone = deserialize.read_string();
                    break;
                case 13:
                    this.armbandL = deserialize.read_string();
                    break;
                case 14:
                    this.armbandR = deserialize.read_string();
                    break;
                case 15:
                    this.kneepadL = deserialize.read_string();
                    break;
                case 16:
                    this.kneepadR = deserialize.read_string();
                    break;
                case 17:
                    this.kneebraceL = deserialize.read_string();
                    break;
                case 18:
                    this.kneebraceR = deserialize.read_string();
                    break;
                // Tag 19 feeds elbowpadR and tag 20 feeds elbowpadL, mirroring the setters above
                // rather than the L-before-R order used for the other paired items.
                case 19:
                    this.elbowpadR = deserialize.read_string();
                    break;
                case 20:
                    this.elbowpadL = deserialize.read_string();
                    break;
                case 21:
                    this.necklace = deserialize.read_string();
                    break;
                case 22:
                    this.glass = deserialize.read_string();
                    break;
                case 23:
                    this.cap = deserialize.read_string();
                    break;
                case 24:
                    this.tattoo = deserialize.read_string();
                    break;
                case 25:
                    this.ball = deserialize.read_string();
                    break;
                // Any tag with no case, such as one numbered 26 or higher, goes to
                // read_unknow_data instead of being stored, and no presence bit is set for it.
                default:
                    deserialize.read_unknow_data();
                    break;
                }
            }// end of while
        }// end of method!!!!!!
        /// <summary>
        /// Writes the set fields into stream and returns whatever serialize.close reports. open
        /// must come before any write and close after the last one. Unset fields are left out
        /// entirely, so with only body and ball assigned, just tags 0 and 25 are written.
        /// </summary>
        public override int encode (SprotoStream stream) {
            this.serialize.open (stream);
            // Each branch tests the presence bit rather than the value, so an empty string or null
            // that was assigned is still handed to write_string.
            if (has_field.has_field(0)) {
                this.serialize.write_string (body, 0);
            }
            if (has_field.has_field(1)) {
                this.serialize.write_string (eye, 1);
            }
            if (has_field.has_field(2)) {
                this.serialize.write_string (head, 2);
            }
            if (has_field.has_field(3)) {
                this.serialize.write_string (hair, 3);
            }
            if (has_field.has_field(4)) {
                this.serialize.write_string (coat, 4);
            }
            if (has_field.has_field(5)) {
                this.serialize.write_string (beard, 5);
            }
            if (has_field.has_field(6)) {
                this.serialize.write_string (pants, 6);
            }
            if (has_field.has_field(7)) {
                this.serialize.write_string (shoe, 7);
            }
            if (has_field.has_field(8)) {
                this.serialize.write_string (bracerL, 8);
            }
            if (has_field.has_field(9)) {
                this.serialize.write_string (bracerR, 9);
            }
            if (has_field.has_field(10)) {
                this.serialize.write_string (headband, 10);
            }
            if (has_field.has_field(11)) {
                this.serialize.write_string (headgear, 11);
            }
            if (has_field.has_field(12)) {
                this.serialize.write_string (headphone, 12);
            }
            if (has_field.has_field(13)) {
                this.serialize.write_string (armbandL, 13);
            }
            if (has_field.has_field(14)) {
                this.serialize.write_string (armbandR, 14);
            }
            if (has_field.has_field(15)) {
                this.serialize.write_string (kneepadL, 15);
            }
            if (has_field.has_field(16)) {
                this.serialize.write_string (kneepadR, 16);
            }
            if (has_field.has_field(17)) {
                this.serialize.write_string (kneebraceL, 17);
            }
            if (has_field.has_field(18)) {
                this.serialize.write_string (kneebraceR, 18);
            }
            // Tags 19 and 20 are written as elbowpadR then elbowpadL, the same mapping decode
            // reads them back with.
            if (has_field.has_field(19)) {
                this.serialize.write_string (elbowpadR, 19);
            }
            if (has_field.has_field(20)) {
                this.serialize.write_string (elbowpadL, 20);
            }
            if (has_field.has_field(21)) {
                this.serialize.write_string (necklace, 21);
            }
            if (has_field.has_field(22)) {
                this.serialize.write_string (glass, 22);
            }
            if (has_field.has_field(23)) {
                this.serialize.write_string (cap, 23);
            }
            if (has_field.has_field(24)) {
                this.serialize.write_string (tattoo, 24);
            }
            if (has_field.has_field(25)) {
                this.serialize.write_string (ball, 25);
            }
            // close ends the encoding opened above; the returned int is passed back unchanged to
            // the caller of encode.
            return serialize.close ();
        }
	}// end of class role
    /// <summary>
    /// Groups a request and a response type under one name. The outer class holds no data; callers
    /// build send_battle_current_info.request or send_battle_current_info.response.
    /// </summary>
    public class send_battle_current_info {
        public send_battle_current_info(){}
        public class request : SprotoTypeBase {
            /// <summary>
            /// Seven integer fields, tags 0 through 6.
            /// </summary>
            static int max_field_count = 7;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }
            /// <summary>
            /// Integer fields are stored as long and encoded with write_integer. A value of 0 is
            /// still written when its bit is set, because encode checks presence, not the value.
            /// </summary>
            private long _battle_count;
            public long battle_count {
                get { return _battle_count;}
                set { 
                    has_field.set_field(0,true);
                    _battle_count = value;
                }
            }
            public bool HasBattle_count {
                get { return has_field.has_field(0); }
            }
            private long _battle_score;
            public long battle_score {
                get { return _battle_score;}
                set { 
                    has_field.set_field(1,true);
                    _battle_score = value;
                }
            }
            public bool HasBattle_score {
                get { return has_field.has_field(1); }
            }
            private long _battle_goal;
            public long battle_goal {
                get { return _battle_goal;}
                set { 
                    has_field.set_field(2,true);
                    _battle_goal = value;
                }
            }
            public bool HasBattle_goal {
                get { return has_field.has_field(2); }
            }
            private long _battle_steal;
            public long battle_steal {
                get { return _battle_steal;}
                set { 
                    has_field.set_field(3,true);
                    _battle_steal = value;
                }
            }
            public bool HasBattle_steal {
                get { return has_field.has_field(3); }
            }
            private long _battle_block;
            public long battle_block {
                get { return _battle_block;}
                set { 
                    has_field.set_field(4,true);
                    _battle_block = value;
                }
            }
            public bool HasBattle_block {
                get { return has_field.has_field(4); }
            }
            /// <summary>
            /// battle_dunkcount and battle_dunkgoal are tags 5 and 6 here. The same-named fields in
            /// send_battle_result.request use tags 9 and 10, so the two request types cannot read
            /// each other's bytes field for field.
            /// </summary>
            private long _battle_dunkcount;
            public long battle_dunkcount {
                get { return _battle_dunkcount;}
                set { 
                    has_field.set_field(5,true);
                    _battle_dunkcount = value;
                }
            }
            public bool HasBattle_dunkcount {
                get { return has_field.has_field(5); }
            }
            private long _battle_dunkgoal;
            public long battle_dunkgoal {
                get { return _battle_dunkgoal;}
                set { 
                    has_field.set_field(6,true);
                    _battle_dunkgoal = value;
                }
            }
            public bool HasBattle_dunkgoal {
                get { return has_field.has_field(6); }
            }
            /// <summary>
            /// Same loop as role.decode, but every known tag is read with read_integer and assigned
            /// through the long properties, which sets their presence bits.
            /// </summary>
            protected override void decode () {
                int tag = -1;
                while( -1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 0:
                        this.battle_count = deserialize.read_integer();
                        break;
                    case 1:
                        this.battle_score = deserialize.read_integer();
                        break;
                    case 2:
                        this.battle_goal = deserialize.read_integer();
                        break;
                    case 3:
                        this.battle_steal = deserialize.read_integer();
                        break;
                    case 4:
                        this.battle_block = deserialize.read_integer();
                        break;
                    case 5:
                        this.battle_dunkcount = deserialize.read_integer();
                        break;
                    case 6:
                        this.battle_dunkgoal = deserialize.read_integer();
                        break;
                    // Unknown tags are passed to read_unknow_data and leave every field and
                    // presence bit untouched.
                    default:
                        deserialize.read_unknow_data();
                        break;
                    }
                }// end of while
            }// end of method!!!!!!
            /// <summary>
            /// Emits tags 0 through 6 in order, skipping any field whose presence bit is clear.
            /// With only battle_score set, a single tag 1 entry is written between open and close.
            /// </summary>
            public override int encode (SprotoStream stream) {
                this.serialize.open (stream);
                if (has_field.has_field(0)) {
                    this.serialize.write_integer (battle_count, 0);
                }
                if (has_field.has_field(1)) {
                    this.serialize.write_integer (battle_score, 1);
                }
                if (has_field.has_field(2)) {
                    this.serialize.write_integer (battle_goal, 2);
                }
                if (has_field.has_field(3)) {
                    this.serialize.write_integer (battle_steal, 3);
                }
                if (has_field.has_field(4)) {
                    this.serialize.write_integer (battle_block, 4);
                }
                if (has_field.has_field(5)) {
                    this.serialize.write_integer (battle_dunkcount, 5);
                }
                if (has_field.has_field(6)) {
                    this.serialize.write_integer (battle_dunkgoal, 6);
                }
                return serialize.close ();
            }
        }// end of request
        /// <summary>
        /// One-field reply type; the only value it carries is the boolean ok at tag 0.
        /// </summary>
        public class response : SprotoTypeBase {
            static int max_field_count = 1;
            public response() : base(max_field_count) {}
            public response(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }
            /// <summary>
            /// ok defaults to false. HasOk tells a false that was sent apart from one that was
            /// never set or never received.
            /// </summary>
            private bool _ok;
            public bool ok {
                get { return _ok;}
                set { 
                    has_field.set_field(0,true);
                    _ok = value;
                }
            }
            public bool HasOk {
                get { return has_field.has_field(0); }
            }
            /// <summary>
            /// A buffer without tag 0 leaves ok false and HasOk false; any other tag goes to
            /// read_unknow_data.
            /// </summary>
            protected override void decode () {
                int tag = -1;
                while( -1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 0:
                        this.ok = deserialize.read_boolean();
                        break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                    }
                }// end of while
            }// end of method!!!!!!
            /// <summary>
            /// Writes ok with write_boolean only if it was assigned or decoded; otherwise only the
            /// open and close happen.
            /// </summary>
            public override int encode (SprotoStream stream) {
                this.serialize.open (stream);
                if (has_field.has_field(0)) {
                    this.serialize.write_boolean (ok, 0);
                }
                return serialize.close ();
            }
        }// end of response
    }
    /// <summary>
    /// Groups an empty request with a boolean reply, following the same request/response nesting as
    /// the other send_* classes.
    /// </summary>
    public class send_battle_end {
        public send_battle_end(){}
        public class request : SprotoTypeBase {
            /// <summary>
            /// Zero fields: this request carries no data, and the base receives a count of 0.
            /// </summary>
            static int max_field_count = 0;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }
            /// <summary>
            /// With no case labels, every tag found in the buffer is sent to read_unknow_data and
            /// nothing is stored.
            /// </summary>
            protected override void decode () {
                int tag = -1;
                while( -1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    default:
                        deserialize.read_unknow_data();
                        break;
                    }
                }// end of while
            }// end of method!!!!!!
            /// <summary>
            /// Always the same output: open then close with no writes between them, since there are
            /// no fields to test.
            /// </summary>
            public override int encode (SprotoStream stream) {
                this.serialize.open (stream);
                return serialize.close ();
            }
        }// end of request
        public class response : SprotoTypeBase {
            /// <summary>
            /// Same shape as send_battle_current_info.response: one boolean ok at tag 0.
            /// </summary>
            static int max_field_count = 1;
            public response() : base(max_field_count) {}
            public response(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }
            private bool _ok;
            public bool ok {
                get { return _ok;}
                set { 
                    has_field.set_field(0,true);
                    _ok = value;
                }
            }
            public bool HasOk {
                get { return has_field.has_field(0); }
            }
            /// <summary>
            /// Reads ok from tag 0 with read_boolean; all other tags are skipped via
            /// read_unknow_data.
            /// </summary>
            protected override void decode () {
                int tag = -1;
                while( -1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 0:
                        this.ok = deserialize.read_boolean();
                        break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                    }
                }// end of while
            }// end of method!!!!!!
            /// <summary>
            /// ok is written only when its presence bit is set, so an untouched response encodes no
            /// fields.
            /// </summary>
            public override int encode (SprotoStream stream) {
                this.serialize.open (stream);
                if (has_field.has_field(0)) {
                    this.serialize.write_boolean (ok, 0);
                }
                return serialize.close ();
            }
        }// end of response
    }
    /// <summary>
    /// Groups the eleven-integer request with a reply that mixes a boolean, a nested user object
    /// and two integers.
    /// </summary>
    public class send_battle_result {
        public send_battle_result(){}
        public class request : SprotoTypeBase {
            /// <summary>
            /// Eleven integer fields, tags 0 through 10.
            /// </summary>
            static int max_field_count = 11;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }
            /// <summary>
            /// Tags 0 to 4 line up with send_battle_current_info.request. From tag 5 on the layout
            /// differs: result, battle_coin, oppo_cup and battle_oppo_score come before the dunk
            /// fields.
            /// </summary>
            private long _battle_count;
            public long battle_count {
                get { return _battle_count;}
                set { 
                    has_field.set_field(0,true);
                    _battle_count = value;
                }
            }
            public bool HasBattle_count {
                get { return has_field.has_field(0); }
            }
            private long _battle_score;
            public long battle_score {
                get { return _battle_score;}
                set { 
                    has_field.set_field(1,true);
                    _battle_score = value;
                }
            }
            public bool HasBattle_score {
                get { return has_field.has_field(1); }
            }
            private long _battle_goal;
            public long battle_goal {
                get { return _battle_goal;}
                set { 
                    has_field.set_field(2,true);
                    _battle_goal = value;
                }
            }
            public bool HasBattle_goal {
                get { return has_field.has_field(2); }
            }
            private long _battle_steal;
            public long battle_steal {
                get { return _battle_steal;}
                set { 
                    has_field.set_field(3,true);
                    _battle_steal = value;
                }
            }
            public bool HasBattle_steal {
                get { return has_field.has_field(3); }
            }
            private long _battle_block;
            public long battle_block {
                get { return _battle_block;}
                set { 
                    has_field.set_field(4,true);
                    _battle_block = value;
                }
            }
            public bool HasBattle_block {
                get { return has_field.has_field(4); }
            }
            /// <summary>
            /// result takes tag 5, the index battle_dunkcount uses in the other request, so encoded
            /// bytes from one type must not be decoded as the other.
            /// </summary>
            private long _result;
            public long result {
                get { return _result;}
                set { 
                    has_field.set_field(5,true);
                    _result = value;
                }
            }
            public bool HasResult {
                get { return has_field.has_field(5); }
            }
            private long _battle_coin;
            public long battle_coin {
                get { return _battle_coin;}
                set { 
                    has_field.set_field(6,true);
                    _battle_coin = value;
                }
            }
            public bool HasBattle_coin {
                get { return has_field.has_field(6); }
            }
            private long _oppo_cup;
            public long oppo_cup {
                get { return _oppo_cup;}
                set { 
                    has_field.set_field(7,true);
                    _oppo_cup = value;
                }
            }
            public bool HasOppo_cup {
                get { return has_field.has_field(7); }
            }
            private long _battle_oppo_score;
            public long battle_oppo_score {
                get { return _battle_oppo_score;}
                set { 
                    has_field.set_field(8,true);
                    _battle_oppo_score = value;
                }
            }
            public bool HasBattle_oppo_score {
                get { return has_field.has_field(8); }
            }
            private long _battle_dunkcount;
            public long battle_dunkcount {
                get { return _battle_dunkcount;}
                set { 
                    has_field.set_field(9,true);
                    _battle_dunkcount = value;
                }
            }
            public bool HasBattle_dunkcount {
                get { return has_field.has_field(9); }
            }
            private long _battle_dunkgoal;
            public long battle_dunkgoal {
                get { return _battle_dunkgoal;}
                set { 
                    has_field.set_field(10,true);
                    _battle_dunkgoal = value;
                }
            }
            public bool HasBattle_dunkgoal {
                get { return has_field.has_field(10); }
            }
            /// <summary>
            /// Reads every tag 0 through 10 with read_integer into the matching long property,
            /// which marks it present; unknown tags go to read_unknow_data.
            /// </summary>
            protected override void decode () {
                int tag = -1;
                while( -1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 0:
                        this.battle_count = deserialize.read_integer();
                        break;
                    case 1:
                        this.battle_score = deserialize.read_integer();
                        break;
                    case 2:
                        this.battle_goal = deserialize.read_integer();
                        break;
                    case 3:
                        this.battle_steal = deserialize.read_integer();
                        break;
                    case 4:
                        this.battle_block = deserialize.read_integer();
                        break;
                    case 5:
                        this.result = deserialize.read_integer();
                        break;
                    case 6:
                        this.battle_coin = deserialize.read_integer();
                        break;
                    case 7:
                        this.oppo_cup = deserialize.read_integer();
                        break;
                    case 8:
                        this.battle_oppo_score = deserialize.read_integer();
                        break;
                    // battle_dunkcount and battle_dunkgoal come last here, as tags 9 and 10.
                    case 9:
                        this.battle_dunkcount = deserialize.read_integer();
                        break;
                    case 10:
                        this.battle_dunkgoal = deserialize.read_integer();
                        break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                    }
                }// end of while
            }// end of method!!!!!!
            /// <summary>
            /// Writes the set fields in ascending tag order, 0 to 10. A message with only result
            /// and battle_coin set produces tag 5 then tag 6.
            /// </summary>
            public override int encode (SprotoStream stream) {
                this.serialize.open (stream);
                if (has_field.has_field(0)) {
                    this.serialize.write_integer (battle_count, 0);
                }
                if (has_field.has_field(1)) {
                    this.serialize.write_integer (battle_score, 1);
                }
                if (has_field.has_field(2)) {
                    this.serialize.write_integer (battle_goal, 2);
                }
                if (has_field.has_field(3)) {
                    this.serialize.write_integer (battle_steal, 3);
                }
                if (has_field.has_field(4)) {
                    this.serialize.write_integer (battle_block, 4);
                }
                if (has_field.has_field(5)) {
                    this.serialize.write_integer (result, 5);
                }
                if (has_field.has_field(6)) {
                    this.serialize.write_integer (battle_coin, 6);
                }
                if (has_field.has_field(7)) {
                    this.serialize.write_integer (oppo_cup, 7);
                }
                if (has_field.has_field(8)) {
                    this.serialize.write_integer (battle_oppo_score, 8);
                }
                if (has_field.has_field(9)) {
                    this.serialize.write_integer (battle_dunkcount, 9);
                }
                if (has_field.has_field(10)) {
                    this.serialize.write_integer (battle_dunkgoal, 10);
                }
                // Returns close's result after all conditional writes, the same as every other
                // encode in this file.
                return serialize.close ();
            }
        }// end of request
        public class response : SprotoTypeBase {
            /// <summary>
            /// Four fields of mixed types: boolean at 0, user object at 1, integers at 2 and 3.
            /// </summary>
            static int max_field_count = 4;
            public response() : base(max_field_count) {}
            public response(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }
            private bool _ok;
            public bool ok {
                get { return _ok;}
                set { 
                    has_field.set_field(0,true);
                    _ok = value;
                }
            }
            public bool HasOk {
                get { return has_field.has_field(0); }
            }
            /// <summary>
            /// Holds a nested user value. Its setter marks tag 1 present whatever is assigned, so a
            /// null assignment still reaches write_obj in encode.
            /// </summary>
            private user _userinfo;
            public user userinfo {
                get { return _userinfo;}
                set { 
                    has_field.set_field(1,true);
                    _userinfo = value;
                }
            }
            public bool HasUserinfo {
                get { return has_field.has_field(1); }
            }
            /// <summary>
            /// self_cup_diff and oppo_cup_diff are long integers and may carry any value a long
            /// holds; nothing here checks their sign or range.
            /// </summary>
            private long _self_cup_diff;
            public long self_cup_diff {
                get { return _self_cup_diff;}
                set { 
                    has_field.set_field(2,true);
                    _self_cup_diff = value;
                }
            }
            public bool HasSelf_cup_diff {
                get { return has_field.has_field(2); }
            }
            private long _oppo_cup_diff;
            public long oppo_cup_diff {
                get { return _oppo_cup_diff;}
                set { 
                    has_field.set_field(3,true);
                    _oppo_cup_diff = value;
                }
            }
            public bool HasOppo_cup_diff {
                get { return has_field.has_field(3); }
            }
            /// <summary>
            /// Each tag has its own reader: read_boolean for 0, read_obj&lt;user&gt; for 1 and
            /// read_integer for 2 and 3. Each matches the writer encode uses for the same tag.
            /// </summary>
            protected override void decode () {
                int tag = -1;
                while( -1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 0:
                        this.ok = deserialize.read_boolean();
                        break;
                    case 1:
                        // read_obj<user> supplies the user value for tag 1, which is stored
                        // through userinfo so HasUserinfo becomes true.
                        this.userinfo = deserialize.read_obj<user>();
                        break;
                    case 2:
                        this.self_cup_diff = deserialize.read_integer();
                        break;
                    case 3:
                        this.oppo_cup_diff = deserialize.read_integer();
                        break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                    }
                }// end of while
            }// end of method!!!!!!
            /// <summary>
            /// Writes up to four fields in tag order with write_boolean, write_obj and
            /// write_integer. Only fields whose bits are set are written, so a reply with only ok
            /// assigned carries just tag 0.
            /// </summary>
            public override int encode (SprotoStream stream) {
                this.serialize.open (stream);
                if (has_field.has_field(0)) {
                    this.serialize.write_boolean (ok, 0);
                }
                if (has_field.has_field(1)) {
                    // write_obj receives the user reference as stored; which bytes it produces for
                    // the nested value is left to the serializer.
                    this.serialize.write_obj (userinfo, 1);
                }
                if (has_field.has_field(2)) {
                    this.serialize.write_integer (self_cup_diff, 2);
                }
                if (has_field.has_field(3)) {
                    this.serialize.write_integer (oppo_cup_diff, 3);
                }
                return serialize.close ();
            }
        }// end of response
    }
    /// <summary>
    /// Groups a request carrying one command object with a boolean reply.
    /// </summary>
    public class send_cmd {
        public send_cmd(){}
        public class request : SprotoTypeBase {
            /// <summary>
            /// One field, tag 0, holding a command value.
            /// </summary>
            static int max_field_count = 1;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }
            /// <summary>
            /// Backing value for the nested command. It stays null until assigned or decoded, and
            /// HasCmd tracks whether tag 0 was set.
            /// </summary>
            private command _cmd;
            public command cmd {
                get { return _cmd;}
                set { 
                    has_field.set_field(0,true);
                    _cmd = value;
                }
            }
            public bool HasCmd {
                get { return has_field.has_field(0); }
            }
            protected override void decode () {
                int tag = -1;
                while( -1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 0:
                        // read_obj<command> supplies the value for tag 0, and assigning it through
                        // cmd sets the presence bit.
                        this.cmd = deserialize.read_obj<command>();
                        break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                    }
                }// end of while
            }// end of method!!!!!!
            /// <summary>
            /// Emits the command through write_obj only when its bit is set; otherwise the encoded
            /// request has no fields.
            /// </summary>
            public override int encode (SprotoStream stream) {
                this.serialize.open (stream);
                if (has_field.has_field(0)) {
                    this.serialize.write_obj (cmd, 0);
                }
                return serialize.close ();
            }
        }// end of request
        public class response : SprotoTypeBase {
            /// <summary>
            /// One boolean field, laid out the same as the other single-ok responses.
            /// </summary>
            static int max_field_count = 1;
            public response() : base(max_field_count) {}
            public response(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }
            private bool _ok;
            public bool ok {
                get { return _ok;}
                set { 
                    has_field.set_field(0,true);
                    _ok = value;
                }
            }
            public bool HasOk {
                get { return has_field.has_field(0); }
            }
            /// <summary>
            /// Tag 0 is read as a boolean into ok; other tags are skipped via read_unknow_data.
            /// </summary>
            protected override void decode () {
                int tag = -1;
                while( -1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 0:
                        this.ok = deserialize.read_boolean();
                        break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                    }
                }// end of while
            }// end of method!!!!!!
            /// <summary>
            /// Writes ok at tag 0 only when it has been set.
            /// </summary>
            public override int encode (SprotoStream stream) {
                this.serialize.open (stream);
                if (has_field.has_field(0)) {
                    this.serialize.write_boolean (ok, 0);
                }
                return serialize.close ();
            }
        }// end of response
    }
    /// <summary>
    /// Groups a request carrying one string with a reply that carries ok plus a string.
    /// </summary>
    public class send_emotion {
        public send_emotion(){}
        public class request : SprotoTypeBase {
            static int max_field_count = 1;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }
            /// <summary>
            /// The request keeps type at tag 0.
            /// </summary>
            private string _type;
            public string type {
                get { return _type;}
                set { 
                    has_field.set_field(0,true);
                    _type = value;
                }
            }
            public bool HasType {
                get { return has_field.has_field(0); }
            }
            /// <summary>
            /// Reads tag 0 as a string into type; any other tag goes to read_unknow_data.
            /// </summary>
            protected override void decode () {
                int tag = -1;
                while( -1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 0:
                        this.type = deserialize.read_string();
                        break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                    }
                }// end of while
            }// end of method!!!!!!
            /// <summary>
            /// Writes type with write_string only when its bit is set.
            /// </summary>
            public override int encode (SprotoStream stream) {
                this.serialize.open (stream);
                if (has_field.has_field(0)) {
                    this.serialize.write_string (type, 0);
                }
                return serialize.close ();
            }
        }// end of request
        public class response : SprotoTypeBase {
            /// <summary>
            /// Two fields: ok at tag 0 and type at tag 1.
            /// </summary>
            static int max_field_count = 2;
            public response() : base(max_field_count) {}
            public response(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }
            private bool _ok;
            public bool ok {
                get { return _ok;}
                set { 
                    has_field.set_field(0,true);
                    _ok = value;
                }
            }
            public bool HasOk {
                get { return has_field.has_field(0); }
            }
            /// <summary>
            /// In the response, type sits at tag 1, not at tag 0 as in the request, because ok
            /// occupies tag 0. Request and response bytes are therefore not interchangeable.
            /// </summary>
            private string _type;
            public string type {
                get { return _type;}
                set { 
                    has_field.set_field(1,true);
                    _type = value;
                }
            }
            public bool HasType {
                get { return has_field.has_field(1); }
            }
            /// <summary>
            /// Tag 0 is read as a boolean and tag 1 as a string, matching the write_boolean and
            /// write_string calls in encode.
            /// </summary>
            protected override void decode () {
                int tag = -1;
                while( -1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 0:
                        this.ok = deserialize.read_boolean();
                        break;
                    case 1:
                        this.type = deserialize.read_string();
                        break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                    }
                }// end of while
            }// end of method!!!!!!
            /// <summary>
            /// Writes ok then type, each only if present. A reply with only type set carries just
            /// tag 1.
            /// </summary>
            public override int encode (SprotoStream stream) {
                this.serialize.open (stream);
                if (has_field.has_field(0)) {
                    this.serialize.write_boolean (ok, 0);
                }
                if (has_field.has_field(1)) {
                    this.serialize.write_string (type, 1);
                }
                return serialize.close ();
            }
        }// end of response
    }
    /// <summary>
    /// Groups a request carrying a name string with a reply that carries ok and a nested user
    /// object.
    /// </summary>
    public class send_name {
        public send_name(){}
        public class request : SprotoTypeBase {
            /// <summary>
            /// One string field, name, at tag 0.
            /// </summary>
            static int max_field_count = 1;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }
            private string _name;
            public string name {
                get { return _name;}
                set { 
                    has_field.set_field(0,true);
                    _name = value;
                }
            }
            public bool HasName {
                get { return has_field.has_field(0); }
            }
            /// <summary>
            /// Reads tag 0 as a string into name, which marks it present; anything else goes to
            /// read_unknow_data.
            /// </summary>
            protected override void decode () {
                int tag = -1;
                while( -1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 0:
                        this.name = deserialize.read_string();
                        break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                    }
                }// end of while
            }// end of method!!!!!!
            /// <summary>
            /// Writes name at tag 0 only when its presence bit is set.
            /// </summary>
            public override int encode (SprotoStream stream) {
                this.serialize.open (stream);
                if (has_field.has_field(0)) {
                    this.serialize.write_string (name, 0);
                }
                return serialize.close ();
            }
        }// end of request
        public class response : SprotoTypeBase {
            /// <summary>
            /// Two fields: ok at tag 0 and userinfo at tag 1, the same tags
            /// send_battle_result.response uses for these two fields.
            /// </summary>
            static int max_field_count = 2;
            public response() : base(max_field_count) {}
            public response(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }
            private bool _ok;
            public bool ok {
                get { return _ok;}
                set { 
                    has_field.set_field(0,true);
                    _ok = value;
                }
            }
            public bool HasOk {
                get { return has_field.has_field(0); }
            }
            /// <summary>
            /// Nested user value. Assigning it, null included, sets the tag 1 presence bit that
            /// encode checks.
            /// </summary>
            private user _userinfo;
            public user userinfo {
                get { return _userinfo;}
                set { 
                    has_field.set_field(1,true);
                    _userinfo = value;
                }
            }
            public bool HasUserinfo {
                get { return has_field.has_field(1); }
            }
            /// <summary>
            /// Tag 0 is read with read_boolean and tag 1 with read_obj&lt;user&gt;, each stored
            /// through its property so its Has* flag turns true.
            /// </summary>
            protected override void decode () {
                int tag = -1;
                while( -1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 0:
                        this.ok = deserialize.read_boolean();
                        break;
                    case 1:
                        this.userinfo = deserialize.read_obj<user>();
                        break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                    }
                }// end of while
            }// end of method!!!!!!
            /// <summary>
            /// Writes ok and userinfo in tag order, skipping either one whose bit is clear, then
            /// returns close's result.
            /// </summary>
            public override int encode (SprotoStream stream) {
                this.serialize.open (stream);
                if (has_field.has_field(0)) {
                    this.serialize.write_boolean (ok, 0);
                }
                if (has_field.has_field(1)) {
                    this.serialize.write_obj (userinfo, 1);
                }
                return serialize.close ();
            }
        }// end of response
    }
}
