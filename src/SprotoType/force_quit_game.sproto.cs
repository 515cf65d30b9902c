/*
 * Messages for force_quit_game: the request has no fields and the response carries ok at tag 0 and
 * a nested user at tag 1. Setters flag their tag, byte-array constructors decode through the
 * setters, and encode writes only flagged fields in tag order.
 */
namespace SprotoType
{
    using Sproto;
    using SprotoType;
    
    
    public class force_quit_game
    {
        
        public class request : Sproto.SprotoTypeBase
        {
            
            /// <summary>
            /// No fields, so every decoded tag is unknown and skipped.
            /// </summary>
            private static int max_field_count = 0;
            
            public request() : 
                    base(max_field_count)
            {
            }
            
            public request(byte[] buffer) : 
                    base(max_field_count, buffer)
            {
                this.decode();
            }
            
            /// <summary>
            /// Reads past every tag in the buffer, leaving the request unchanged.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while ((tag = base.deserialize.read_tag()) != -1)
                {
                    switch (tag)
                    {
                        default:
                            base.deserialize.read_unknow_data();
                            break;
                    }
                }
            }
            
            /// <summary>
            /// Produces an empty message; there are no fields to write.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                base.serialize.open(stream);
                return base.serialize.close();
            }
        }
        
        public class response : Sproto.SprotoTypeBase
        {
            
            /// <summary>
            /// Two tagged fields, tags 0 and 1.
            /// </summary>
            private static int max_field_count = 2;
            
            public response() : 
                    base(max_field_count)
            {
            }
            
            /// <summary>
            /// Decodes at construction, filling ok and userinfo with their flags.
            /// </summary>
            public response(byte[] buffer) : 
                    base(max_field_count, buffer)
            {
                this.decode();
            }
            
            private bool _ok;
            
            private SprotoType.user _userinfo;
            
            public bool ok
            {
                get
                {
                    return this._ok;
                }
                set
                {
                    // Marks tag 0 present, so a false ok is still encoded.
                    base.has_field.set_field(0, true);
                    this._ok = value;
                }
            }
            
            public bool HasOk
            {
                get
                {
                    // ok reads false when absent, so check this flag to know whether it was sent.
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
                    // Marks tag 1 present for any assigned user, null included.
                    base.has_field.set_field(1, true);
                    this._userinfo = value;
                }
            }
            
            public bool HasUserinfo
            {
                get
                {
                    // userinfo is null until set or decoded; this flag tells whether tag 1 was
                    // present.
                    return base.has_field.has_field(1);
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
                            // read_obj<user> decodes the nested user record under tag 1.
                            this.userinfo = base.deserialize.read_obj<user>();
                            break;
                        default:
                            base.deserialize.read_unknow_data();
                            break;
                    }
                }
            }
            
            /// <summary>
            /// Writes ok, then the nested user, each only if flagged, and returns what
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
                return base.serialize.close();
            }
        }
    }
}
