/*
 * An emotion request holding one string, type, at tag 0, with no response class. Setting or
 * decoding type flags the tag, and encode writes it only when flagged.
 */
namespace SprotoType
{
    using Sproto;
    using SprotoType;
    
    
    public class emotion
    {
        
        public class request : Sproto.SprotoTypeBase
        {
            
            /// <summary>
            /// One tagged field, tag 0.
            /// </summary>
            private static int max_field_count = 1;
            
            public request() : 
                    base(max_field_count)
            {
            }
            
            /// <summary>
            /// Decodes during construction, so type is ready once the object exists.
            /// </summary>
            public request(byte[] buffer) : 
                    base(max_field_count, buffer)
            {
                this.decode();
            }
            
            private string _type;
            
            public string type
            {
                get
                {
                    return this._type;
                }
                set
                {
                    // Marks tag 0 present for any value, null included.
                    base.has_field.set_field(0, true);
                    this._type = value;
                }
            }
            
            public bool HasType
            {
                get
                {
                    // type reads null until set, so this flag is the reliable check for presence.
                    return base.has_field.has_field(0);
                }
            }
            
            protected override void decode()
            {
                int tag = -1;
                // read_tag returns -1 when the message ends, which stops the loop.
                while ((tag = base.deserialize.read_tag()) != -1)
                {
                    switch (tag)
                    {
                        case 0:
                            this.type = base.deserialize.read_string();
                            break;
                        default:
                            base.deserialize.read_unknow_data();
                            break;
                    }
                }
            }
            
            /// <summary>
            /// Writes the type string under tag 0 when it is flagged. Returns what serialize.close
            /// returns.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                base.serialize.open(stream);
                if (base.has_field.has_field(0))
                {
                    base.serialize.write_string(this.type, 0);
                }
                return base.serialize.close();
            }
        }
    }
}
