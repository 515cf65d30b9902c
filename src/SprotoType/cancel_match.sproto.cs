/*
 * Messages for cancel_match: the request has no fields and the response reports a single ok flag
 * at tag 0. Decoding runs in the byte-array constructors, and encoding writes only the flagged
 * fields.
 */
namespace SprotoType
{
    using Sproto;
    using SprotoType;
    
    
    public class cancel_match
    {
        
        public class request : Sproto.SprotoTypeBase
        {
            
            /// <summary>
            /// Zero fields, so the request's presence tracking is empty.
            /// </summary>
            private static int max_field_count = 0;
            
            public request() : 
                    base(max_field_count)
            {
            }
            
            /// <summary>
            /// Decoding a request still walks the buffer, skipping any tags it contains.
            /// </summary>
            public request(byte[] buffer) : 
                    base(max_field_count, buffer)
            {
                this.decode();
            }
            
            protected override void decode()
            {
                int tag = -1;
                while ((tag = base.deserialize.read_tag()) != -1)
                {
                    switch (tag)
                    {
                        // The only case: every tag is unknown to this empty request and is read
                        // past.
                        default:
                            base.deserialize.read_unknow_data();
                            break;
                    }
                }
            }
            
            /// <summary>
            /// Opens and closes the stream with nothing in between, producing a message with no
            /// fields.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                base.serialize.open(stream);
                return base.serialize.close();
            }
        }
        
        /// <summary>
        /// Carries one boolean, ok, at tag 0.
        /// </summary>
        public class response : Sproto.SprotoTypeBase
        {
            
            private static int max_field_count = 1;
            
            public response() : 
                    base(max_field_count)
            {
            }
            
            public response(byte[] buffer) : 
                    base(max_field_count, buffer)
            {
                this.decode();
            }
            
            private bool _ok;
            
            public bool ok
            {
                get
                {
                    return this._ok;
                }
                set
                {
                    // Marks tag 0 present, so encode writes ok even when it is false.
                    base.has_field.set_field(0, true);
                    this._ok = value;
                }
            }
            
            public bool HasOk
            {
                get
                {
                    // ok reads false when absent, so this flag tells whether false was actually
                    // sent.
                    return base.has_field.has_field(0);
                }
            }
            
            protected override void decode()
            {
                int tag = -1;
                // Reads tags until read_tag returns -1.
                while ((tag = base.deserialize.read_tag()) != -1)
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
            /// Writes ok only if it was set or decoded; otherwise the message has no fields.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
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
}
