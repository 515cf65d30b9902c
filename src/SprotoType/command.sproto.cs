/*
 * A standalone command message of four integer fields under tags 0 to 3: userid, type, arg1 and
 * arg2. It also serves as the element type of frame's cmds list. Setters flag their tag in
 * has_field, the byte-array constructor decodes through those setters, and encode writes only
 * flagged fields in tag order.
 */
namespace SprotoType
{
    using Sproto;
    using SprotoType;
    
    
    public class command : Sproto.SprotoTypeBase
    {
        
        /// <summary>
        /// Four tagged fields, tags 0 to 3.
        /// </summary>
        private static int max_field_count = 4;
        
        public command() : 
                base(max_field_count)
        {
        }
        
        /// <summary>
        /// Decodes at construction; frame's read_obj_list&lt;command&gt; can also create commands
        /// while decoding.
        /// </summary>
        public command(byte[] buffer) : 
                base(max_field_count, buffer)
        {
            this.decode();
        }
        
        private long _userid;
        
        private long _type;
        
        private long _arg1;
        
        private long _arg2;
        
        public long userid
        {
            get
            {
                return this._userid;
            }
            set
            {
                // Tag 0. A setter must be used for a field to be encoded, because assigning the
                // backing field leaves its flag unset.
                base.has_field.set_field(0, true);
                this._userid = value;
            }
        }
        
        public bool HasUserid
        {
            get
            {
                // userid reads 0 when unset, so this flag separates an absent value from a real 0.
                return base.has_field.has_field(0);
            }
        }
        
        public long type
        {
            get
            {
                return this._type;
            }
            set
            {
                // Tag 1. The property is named type, which is an ordinary identifier here, not
                // System.Type.
                base.has_field.set_field(1, true);
                this._type = value;
            }
        }
        
        public bool HasType
        {
            get
            {
                return base.has_field.has_field(1);
            }
        }
        
        public long arg1
        {
            get
            {
                return this._arg1;
            }
            set
            {
                // Tag 2.
                base.has_field.set_field(2, true);
                this._arg1 = value;
            }
        }
        
        public bool HasArg1
        {
            get
            {
                return base.has_field.has_field(2);
            }
        }
        
        public long arg2
        {
            get
            {
                return this._arg2;
            }
            set
            {
                // Tag 3, the highest, matching max_field_count of 4.
                base.has_field.set_field(3, true);
                this._arg2 = value;
            }
        }
        
        public bool HasArg2
        {
            get
            {
                return base.has_field.has_field(3);
            }
        }
        
        protected override void decode()
        {
            int tag = -1;
            // The loop ends when read_tag returns -1.
            while ((tag = base.deserialize.read_tag()) != -1)
            {
                switch (tag)
                {
                    case 0:
                        // All four fields are read with read_integer and stored as long.
                        this.userid = base.deserialize.read_integer();
                        break;
                    case 1:
                        this.type = base.deserialize.read_integer();
                        break;
                    case 2:
                        this.arg1 = base.deserialize.read_integer();
                        break;
                    case 3:
                        this.arg2 = base.deserialize.read_integer();
                        break;
                    default:
                        // Unknown tags are skipped without stopping the decode.
                        base.deserialize.read_unknow_data();
                        break;
                }
            }
        }
        
        /// <summary>
        /// Writes flagged fields in tag order. A command with only userid and arg2 set writes tags
        /// 0 and 3. Returns what serialize.close returns.
        /// </summary>
        public override int encode(Sproto.SprotoStream stream)
        {
            base.serialize.open(stream);
            if (base.has_field.has_field(0))
            {
                base.serialize.write_integer(this.userid, 0);
            }
            if (base.has_field.has_field(1))
            {
                base.serialize.write_integer(this.type, 1);
            }
            if (base.has_field.has_field(2))
            {
                base.serialize.write_integer(this.arg1, 2);
            }
            if (base.has_field.has_field(3))
            {
                base.serialize.write_integer(this.arg2, 3);
            }
            return base.serialize.close();
        }
    }
}
