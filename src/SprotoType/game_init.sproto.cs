/*
 * A game_init request with two integer fields, seed at tag 0 and pos at tag 1, and no response
 * class. Setters flag their tag, the byte-array constructor decodes through the setters, and
 * encode writes only flagged fields in tag order.
 */
namespace SprotoType
{
    using Sproto;
    using SprotoType;
    
    
    public class game_init
    {
        
        public class request : Sproto.SprotoTypeBase
        {
            
            /// <summary>
            /// Two tagged fields, tags 0 and 1.
            /// </summary>
            private static int max_field_count = 2;
            
            public request() : 
                    base(max_field_count)
            {
            }
            
            /// <summary>
            /// Decodes during construction, so seed and pos are filled from the buffer.
            /// </summary>
            public request(byte[] buffer) : 
                    base(max_field_count, buffer)
            {
                this.decode();
            }
            
            private long _seed;
            
            private long _pos;
            
            public long seed
            {
                get
                {
                    return this._seed;
                }
                set
                {
                    // Marks tag 0 present, so a seed of 0 is still encoded.
                    base.has_field.set_field(0, true);
                    this._seed = value;
                }
            }
            
            public bool HasSeed
            {
                get
                {
                    // seed reads 0 when absent; this flag tells a sent 0 from a missing value.
                    return base.has_field.has_field(0);
                }
            }
            
            public long pos
            {
                get
                {
                    return this._pos;
                }
                set
                {
                    // Tag 1; setting only pos makes encode write only tag 1.
                    base.has_field.set_field(1, true);
                    this._pos = value;
                }
            }
            
            public bool HasPos
            {
                get
                {
                    return base.has_field.has_field(1);
                }
            }
            
            protected override void decode()
            {
                int tag = -1;
                // Reads until read_tag returns -1, storing both integers as long.
                while ((tag = base.deserialize.read_tag()) != -1)
                {
                    switch (tag)
                    {
                        case 0:
                            this.seed = base.deserialize.read_integer();
                            break;
                        case 1:
                            this.pos = base.deserialize.read_integer();
                            break;
                        default:
                            base.deserialize.read_unknow_data();
                            break;
                    }
                }
            }
            
            /// <summary>
            /// Writes seed, then pos, each only if flagged, and returns what serialize.close
            /// returns.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                base.serialize.open(stream);
                if (base.has_field.has_field(0))
                {
                    base.serialize.write_integer(this.seed, 0);
                }
                if (base.has_field.has_field(1))
                {
                    base.serialize.write_integer(this.pos, 1);
                }
                return base.serialize.close();
            }
        }
    }
}
