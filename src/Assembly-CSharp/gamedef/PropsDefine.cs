/*
 * Holds one props record: an unsigned ID at tag 1 and five signed ints at tags 3 to 7, all
 * optional and written only when non-zero. Tag 2 is not declared, so a field 2 met while reading
 * is kept in the extension object rather than in a property. PropsFile holds these records as a
 * list.
 */
namespace gamedef
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PropsDefine")]
    public partial class PropsDefine : global::ProtoBuf.IExtensible
    {
        private uint _ID = default(uint);
        /// <summary>
        /// Tags 3 to 7 must stay as they are for stored data to read back into the same properties.
        /// </summary>
        private int _Hp = default(int);

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// Zero equals the DefaultValue and is omitted. An Hp of 150 is written as key 0x18
        /// followed by 0x96 0x01.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Hp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Hp
        {
            get { return _Hp; }
            set { _Hp = value; }
        }
        private int _GongJiLi = default(int);

        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"GongJiLi", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int GongJiLi
        {
            get { return _GongJiLi; }
            set { _GongJiLi = value; }
        }
        private int _FangYuLi = default(int);

        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"FangYuLi", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int FangYuLi
        {
            get { return _FangYuLi; }
            set { _FangYuLi = value; }
        }
        private int _BaoJI = default(int);

        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"BaoJI", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int BaoJI
        {
            get { return _BaoJI; }
            set { _BaoJI = value; }
        }
        private int _Xxxx = default(int);

        /// <summary>
        /// Same signed varint encoding as the other int members, so a negative value costs ten
        /// bytes on the wire.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"Xxxx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Xxxx
        {
            get { return _Xxxx; }
            set { _Xxxx = value; }
        }

        /// <summary>
        /// Receives field 2 and any other undeclared field read from data, created only when one is
        /// first met.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
