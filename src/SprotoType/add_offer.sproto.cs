/*
 * Request and response messages for add_offer. Every property setter flags its tag in has_field;
 * decode reads tags until read_tag returns -1 and assigns through those setters; encode writes
 * only the flagged fields, in tag order. The request carries two currency and amount pairs plus
 * skuid under tags 0 to 4. The response has the same three fields as other responses here: ok, a
 * nested user and skuid.
 */
namespace SprotoType
{
    using Sproto;
    using SprotoType;
    
    
    public class add_offer
    {
        
        public class request : Sproto.SprotoTypeBase
        {
            
            /// <summary>
            /// Five tagged fields, tags 0 to 4.
            /// </summary>
            private static int max_field_count = 5;
            
            public request() : 
                    base(max_field_count)
            {
            }
            
            /// <summary>
            /// Decodes during construction, so incoming bytes become properties at once.
            /// </summary>
            public request(byte[] buffer) : 
                    base(max_field_count, buffer)
            {
                this.decode();
            }
            
            private string _currency1;
            
            private long _num1;
            
            private string _currency2;
            
            private long _num2;
            
            private string _skuid;
            
            public string currency1
            {
                get
                {
                    return this._currency1;
                }
                set
                {
                    // Tag 0; each setter below uses its own tag, and that same number must appear
                    // in its Has property, its decode case and its encode call.
                    base.has_field.set_field(0, true);
                    this._currency1 = value;
                }
            }
            
            public bool HasCurrency1
            {
                get
                {
                    // Needed because currency1 reads null until it is set or decoded.
                    return base.has_field.has_field(0);
                }
            }
            
            public long num1
            {
                get
                {
                    return this._num1;
                }
                set
                {
                    // Tag 1 is the integer paired with currency1. A decoded 0 and a missing value
                    // both read as 0 here.
                    base.has_field.set_field(1, true);
                    this._num1 = value;
                }
            }
            
            public bool HasNum1
            {
                get
                {
                    return base.has_field.has_field(1);
                }
            }
            
            public string currency2
            {
                get
                {
                    return this._currency2;
                }
                set
                {
                    // Tag 2. Setting currency2 without currency1 is allowed, and encode then
                    // writes only tag 2.
                    base.has_field.set_field(2, true);
                    this._currency2 = value;
                }
            }
            
            public bool HasCurrency2
            {
                get
                {
                    return base.has_field.has_field(2);
                }
            }
            
            public long num2
            {
                get
                {
                    return this._num2;
                }
                set
                {
                    // Tag 3 is the integer paired with currency2.
                    base.has_field.set_field(3, true);
                    this._num2 = value;
                }
            }
            
            public bool HasNum2
            {
                get
                {
                    return base.has_field.has_field(3);
                }
            }
            
            public string skuid
            {
                get
                {
                    return this._skuid;
                }
                set
                {
                    // Tag 4, the last tag, which matches max_field_count of 5.
                    base.has_field.set_field(4, true);
                    this._skuid = value;
                }
            }
            
            public bool HasSkuid
            {
                get
                {
                    return base.has_field.has_field(4);
                }
            }
            
            protected override void decode()
            {
                int tag = -1;
                // Each pass reads one tag; -1 means no fields remain.
                while ((tag = base.deserialize.read_tag()) != -1)
                {
                    switch (tag)
                    {
                        case 0:
                            this.currency1 = base.deserialize.read_string();
                            break;
                        case 1:
                            // read_integer yields a long, matching the type of num1.
                            this.num1 = base.deserialize.read_integer();
                            break;
                        case 2:
                            this.currency2 = base.deserialize.read_string();
                            break;
                        case 3:
                            this.num2 = base.deserialize.read_integer();
                            break;
                        case 4:
                            this.skuid = base.deserialize.read_string();
                            break;
                        default:
                            // Unknown tags are skipped, so their data does not shift the fields
                            // that follow.
                            base.deserialize.read_unknow_data();
                            break;
                    }
                }
            }
            
            /// <summary>
            /// Writes the flagged fields from tag 0 up to tag 4. If only currency1 and num1 are
            /// set, just tags 0 and 1 are written. Returns what serialize.close returns.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                base.serialize.open(stream);
                if (base.has_field.has_field(0))
                {
                    base.serialize.write_string(this.currency1, 0);
                }
                if (base.has_field.has_field(1))
                {
                    base.serialize.write_integer(this.num1, 1);
                }
                if (base.has_field.has_field(2))
                {
                    base.serialize.write_string(this.currency2, 2);
                }
                if (base.has_field.has_field(3))
                {
                    base.serialize.write_integer(this.num2, 3);
                }
                if (base.has_field.has_field(4))
                {
                    base.serialize.write_string(this.skuid, 4);
                }
                return base.serialize.close();
            }
        }
        
        /// <summary>
        /// Same layout as the add_currency response: ok at tag 0, a nested user at tag 1, skuid at
        /// tag 2.
        /// </summary>
        public class response : Sproto.SprotoTypeBase
        {
            
            private static int max_field_count = 3;
            
            public response() : 
                    base(max_field_count)
            {
            }
            
            /// <summary>
            /// Decodes on construction, so ok, userinfo and skuid are filled from the buffer.
            /// </summary>
            public response(byte[] buffer) : 
                    base(max_field_count, buffer)
            {
                this.decode();
            }
            
            private bool _ok;
            
            private SprotoType.user _userinfo;
            
            private string _skuid;
            
            public bool ok
            {
                get
                {
                    return this._ok;
                }
                set
                {
                    // The presence bit is set before the value is stored; both happen in every
                    // setter.
                    base.has_field.set_field(0, true);
                    this._ok = value;
                }
            }
            
            public bool HasOk
            {
                get
                {
                    return base.has_field.has_field(0);
                }
            }
            
            public SprotoType.user userinfo
            {
                get
                {
                    return this._userinfo;
                }
                set
                {
                    // A nested user assigned here is encoded as a whole object under tag 1.
                    base.has_field.set_field(1, true);
                    this._userinfo = value;
                }
            }
            
            public bool HasUserinfo
            {
                get
                {
                    // userinfo is null until set, so this flag shows whether tag 1 was sent.
                    return base.has_field.has_field(1);
                }
            }
            
            public string skuid
            {
                get
                {
                    return this._skuid;
                }
                set
                {
                    base.has_field.set_field(2, true);
                    this._skuid = value;
                }
            }
            
            public bool HasSkuid
            {
                get
                {
                    return base.has_field.has_field(2);
                }
            }
            
            protected override void decode()
            {
                int tag = -1;
                // Stops when read_tag returns -1.
                while ((tag = base.deserialize.read_tag()) != -1)
                {
                    switch (tag)
                    {
                        case 0:
                            this.ok = base.deserialize.read_boolean();
                            break;
                        case 1:
                            // Decodes the nested user record carried under tag 1.
                            this.userinfo = base.deserialize.read_obj<user>();
                            break;
                        case 2:
                            this.skuid = base.deserialize.read_string();
                            break;
                        default:
                            base.deserialize.read_unknow_data();
                            break;
                    }
                }
            }
            
            /// <summary>
            /// Writes ok, userinfo and skuid only when flagged, in tag order, and returns what
            /// serialize.close returns.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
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
                    base.serialize.write_string(this.skuid, 2);
                }
                return base.serialize.close();
            }
        }
    }
}
