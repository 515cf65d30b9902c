/*
 * A frame request pairing a frameid at tag 0 with a list of command messages at tag 1. There is no
 * response class. Setters flag their tag, the byte-array constructor decodes the id and every
 * command in the list, and encode writes only flagged fields.
 */
namespace SprotoType
{
    using System.Collections.Generic;
    using Sproto;
    using SprotoType;
    
    
    public class frame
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
            /// Decodes immediately, so frameid and cmds, with their nested commands, are filled at
            /// construction.
            /// </summary>
            public request(byte[] buffer) : 
                    base(max_field_count, buffer)
            {
                this.decode();
            }
            
            private long _frameid;
            
            private System.Collections.Generic.List<SprotoType.command> _cmds;
            
            public long frameid
            {
                get
                {
                    return this._frameid;
                }
                set
                {
                    // Marks tag 0 present, so frameid is written even when it is 0.
                    base.has_field.set_field(0, true);
                    this._frameid = value;
                }
            }
            
            public bool HasFrameid
            {
                get
                {
                    return base.has_field.has_field(0);
                }
            }
            
            public System.Collections.Generic.List<SprotoType.command> cmds
            {
                get
                {
                    // Returns the stored list itself; adding to it later keeps the flag, because
                    // the flag was set by the earlier assignment.
                    return this._cmds;
                }
                set
                {
                    // Marks tag 1 present for any list assigned, including an empty list or null.
                    base.has_field.set_field(1, true);
                    this._cmds = value;
                }
            }
            
            public bool HasCmds
            {
                get
                {
                    // cmds stays null when tag 1 never arrived, so test this flag before
                    // enumerating.
                    return base.has_field.has_field(1);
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
                            this.frameid = base.deserialize.read_integer();
                            break;
                        case 1:
                            // read_obj_list<command> decodes each element as a command message, in
                            // order.
                            this.cmds = base.deserialize.read_obj_list<command>();
                            break;
                        default:
                            base.deserialize.read_unknow_data();
                            break;
                    }
                }
            }
            
            /// <summary>
            /// Writes frameid, then the command list under tag 1, each only when flagged, and
            /// returns what serialize.close returns.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                base.serialize.open(stream);
                if (base.has_field.has_field(0))
                {
                    base.serialize.write_integer(this.frameid, 0);
                }
                if (base.has_field.has_field(1))
                {
                    base.serialize.write_obj(this.cmds, 1);
                }
                return base.serialize.close();
            }
        }
    }
}
