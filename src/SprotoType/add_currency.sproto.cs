/*
 * Request and response messages for add_currency, built on Sproto.SprotoTypeBase. Each field has a
 * numeric tag. Setting a property records that tag in has_field, encode writes only the recorded
 * fields in tag order, and the byte-array constructor decodes at once through the same setters, so
 * the flags match what arrived. The request carries currency, num and skuid; the response carries
 * ok, a nested user record and skuid.
 */
namespace SprotoType
{
    using Sproto;
    using SprotoType;
    
    
    public class add_currency
    {
        
        public class request : Sproto.SprotoTypeBase
        {
            
            /// <summary>
            /// Gives the base the number of tagged fields, here tags 0 to 2.
            /// </summary>
            private static int max_field_count = 3;
            
            public request() : 
                    base(max_field_count)
            {
            }
            
            /// <summary>
            /// Decodes the buffer immediately, so a request built this way already has its fields
            /// and presence flags set.
            /// </summary>
            public request(byte[] buffer) : 
                    base(max_field_count, buffer)
            {
                this.decode();
            }
            
            private string _currency;
            
            private long _num;
            
            private string _skuid;
            
            public string currency
            {
                get
                {
                    return this._currency;
                }
                set
                {
                    // Marks tag 0 as present even when the value is null. No shown code clears the
                    // flag again.
                    base.has_field.set_field(0, true);
                    this._currency = value;
                }
            }
            
            /// <summary>
            /// currency reads null both when it was never set and when it was set to null; this
            /// flag tells the two apart.
            /// </summary>
            public bool HasCurrency
            {
                get
                {
                    return base.has_field.has_field(0);
                }
            }
            
            public long num
            {
                get
                {
                    return this._num;
                }
                set
                {
                    // An absent num reads as 0, so HasNum is how a receiver tells a sent 0 from
                    // nothing sent.
                    base.has_field.set_field(1, true);
                    this._num = value;
                }
            }
            
            public bool HasNum
            {
                get
                {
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
                // read_tag returns -1 at the end of the message, which ends the loop.
                while ((tag = base.deserialize.read_tag()) != -1)
                {
                    switch (tag)
                    {
                        case 0:
                            // Assigning through the property rather than the field also sets the
                            // presence flag for each decoded value.
                            this.currency = base.deserialize.read_string();
                            break;
                        case 1:
                            this.num = base.deserialize.read_integer();
                            break;
                        case 2:
                            this.skuid = base.deserialize.read_string();
                            break;
                        default:
                            // Unknown tags are read past, so fields with known tags that follow
                            // them still decode.
                            base.deserialize.read_unknow_data();
                            break;
                    }
                }
            }
            
            /// <summary>
            /// Fields never set are left out. A request with only num set encodes a single field
            /// with tag 1. Returns whatever serialize.close returns.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                base.serialize.open(stream);
                if (base.has_field.has_field(0))
                {
                    base.serialize.write_string(this.currency, 0);
                }
                if (base.has_field.has_field(1))
                {
                    base.serialize.write_integer(this.num, 1);
                }
                if (base.has_field.has_field(2))
                {
                    base.serialize.write_string(this.skuid, 2);
                }
                return base.serialize.close();
            }
        }
        
        /// <summary>
        /// Uses the same tag scheme as the request: ok is tag 0, userinfo tag 1 and skuid tag 2.
        /// </summary>
        public class response : Sproto.SprotoTypeBase
        {
            
            private static int max_field_count = 3;
            
            public response() : 
                    base(max_field_count)
            {
            }
            
            /// <summary>
            /// Decodes right away, so ok, userinfo and skuid are ready, with their Has flags, once
            /// construction ends.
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
                    base.has_field.set_field(0, true);
                    this._ok = value;
                }
            }
            
            public bool HasOk
            {
                // ok reads false both when absent and when false was sent, so check this flag
                // first.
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
                    // Assigning any value, null included, marks userinfo as present for encode.
                    base.has_field.set_field(1, true);
                    this._userinfo = value;
                }
            }
            
            public bool HasUserinfo
            {
                get
                {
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
                while ((tag = base.deserialize.read_tag()) != -1)
                {
                    switch (tag)
                    {
                        case 0:
                            this.ok = base.deserialize.read_boolean();
                            break;
                        case 1:
                            // read_obj<user> decodes the nested user message stored under tag 1.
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
            
            public override int encode(Sproto.SprotoStream stream)
            {
                base.serialize.open(stream);
                if (base.has_field.has_field(0))
                {
                    base.serialize.write_boolean(this.ok, 0);
                }
                if (base.has_field.has_field(1))
                {
                    // The nested user record is written as an object field with tag 1.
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
