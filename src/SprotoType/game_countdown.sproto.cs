/*
 * A game_countdown request with one integer field, countdown, at tag 0, and no response class. The
 * field is flagged when set or decoded and encoded only when flagged.
 */
namespace SprotoType
{
    using Sproto;
    using SprotoType;
    
    
    public class game_countdown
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
            /// Decodes on construction from the given buffer.
            /// </summary>
            public request(byte[] buffer) : 
                    base(max_field_count, buffer)
            {
                this.decode();
            }
            
            private long _countdown;
            
            public long countdown
            {
                get
                {
                    return this._countdown;
                }
                set
                {
                    // Sets the tag 0 flag before storing the value, so a countdown of 0 is still
                    // encoded.
                    base.has_field.set_field(0, true);
                    this._countdown = value;
                }
            }
            
            public bool HasCountdown
            {
                get
                {
                    // countdown reads 0 when absent, so this flag tells whether a value was
                    // received.
                    return base.has_field.has_field(0);
                }
            }
            
            protected override void decode()
            {
                int tag = -1;
                // Stops at -1 from read_tag; tags other than 0 are skipped.
                while ((tag = base.deserialize.read_tag()) != -1)
                {
                    switch (tag)
                    {
                        case 0:
                            this.countdown = base.deserialize.read_integer();
                            break;
                        default:
                            base.deserialize.read_unknow_data();
                            break;
                    }
                }
            }
            
            /// <summary>
            /// Writes countdown under tag 0 only when flagged, and returns what serialize.close
            /// returns.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                base.serialize.open(stream);
                if (base.has_field.has_field(0))
                {
                    base.serialize.write_integer(this.countdown, 0);
                }
                return base.serialize.close();
            }
        }
    }
}
