/*
 * Declares the protobuf-net contracts XxxxxDefine and XxxxxFile with the same members, tags and
 * formats as the TutorialDefine pair; only the contract Names differ. Contract names are not part
 * of the wire data, so bytes written by one pair can be read by the other.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using global::ProtoBuf;

namespace gamedef
{
  
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"XxxxxDefine")]
    public class XxxxxDefine : global::ProtoBuf.IExtensible
    {
        public XxxxxDefine() {}
        
        private uint _ID;
        /// <summary>
        /// ID is unsigned, so TwosComplement encodes it as a varint of up to five bytes, and 0 is
        /// left out of the output.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        private int _Hp;
        /// <summary>
        /// Tag 3 follows tag 1 directly, and an incoming tag 2 is kept in extensionObject rather
        /// than dropped.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Hp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Hp
        {
            get { return _Hp; }
            set { _Hp = value; }
        }
        private int _GongJiLi;
        /// <summary>
        /// Like Hp, each int here is 0 when its tag is absent from the data.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"GongJiLi", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int GongJiLi
        {
            get { return _GongJiLi; }
            set { _GongJiLi = value; }
        }
        private int _FangYuLi;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"FangYuLi", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int FangYuLi
        {
            get { return _FangYuLi; }
            set { _FangYuLi = value; }
        }
        private int _BaoJI;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"BaoJI", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int BaoJI
        {
            get { return _BaoJI; }
            set { _BaoJI = value; }
        }
        private int _Xxxx;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"Xxxx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Xxxx
        {
            get { return _Xxxx; }
            set { _Xxxx = value; }
        }
        /// <summary>
        /// Created only on demand through GetExtensionObject, so it stays null when the data has no
        /// unknown fields.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"XxxxxFile")]
    public class XxxxxFile : global::ProtoBuf.IExtensible
    {
        public XxxxxFile() {}
        
        /// <summary>
        /// Each element is written as its own length-delimited message under tag 1, in list order,
        /// and read back in the same order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<gamedef.XxxxxDefine> _Property = new global::System.Collections.Generic.List<gamedef.XxxxxDefine>();
        [global::ProtoBuf.ProtoMember(1, Name=@"Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<gamedef.XxxxxDefine> Property
        {
            // Returns the live list, so callers that add or remove items change what gets
            // serialised.
            get { return _Property; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
