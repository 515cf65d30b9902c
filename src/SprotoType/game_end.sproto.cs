/*
 * A game_end request with no fields and no response class. Decoding skips anything in the buffer,
 * and encoding produces an empty message.
 */
namespace SprotoType
{
    using Sproto;
    using SprotoType;
    
    
    public class game_end
    {
        
        public class request : Sproto.SprotoTypeBase
        {
            
            /// <summary>
            /// Zero fields to track.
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
            /// Every tag is unknown to this empty message and is read past until read_tag returns
            /// -1.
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
            /// Opens and closes the stream with nothing written between.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                base.serialize.open(stream);
                return base.serialize.close();
            }
        }
    }
}
