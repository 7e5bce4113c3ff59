/*
 * Holds one record of the protobuf-net message NewGuideDefine: an unsigned ID, three strings and a
 * flag, all optional. Each property wraps a private field whose initializer matches its
 * DefaultValue attribute. A member still at that value is left out when writing, and it reads back
 * the same when the field is absent. NewGuideFile carries these records in bulk, and a field
 * number the contract does not declare is kept in the extension object instead of being dropped.
 */
namespace gamedef
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"NewGuideDefine")]
    public partial class NewGuideDefine : global::ProtoBuf.IExtensible
    {
        private uint _ID = default(uint);
        private string _UIName = "";

        /// <summary>
        /// Written as a varint under tag 1: an ID of 300 becomes the key byte 0x08 followed by 0xAC
        /// 0x02, and an ID of 0 is omitted.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"UIName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string UIName
        {
            get { return _UIName; }
            set { _UIName = value; }
        }
        private string _UIButton = "";

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"UIButton", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string UIButton
        {
            get { return _UIButton; }
            set { _UIButton = value; }
        }
        private string _Desc = "";

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Desc", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Desc
        {
            get { return _Desc; }
            set { _Desc = value; }
        }
        private bool _IsBattle = default(bool);

        /// <summary>
        /// False matches the default and is skipped, while true is written as a single varint byte
        /// 1 after the key.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(bool))]
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"IsBattle", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool IsBattle
        {
            get { return _IsBattle; }
            set { _IsBattle = value; }
        }

        /// <summary>
        /// Created lazily by Extensible.GetExtensionObject when createIfMissing is true, and stays
        /// null until unknown fields need a home.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
