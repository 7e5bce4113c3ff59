/*
 * Describes one package record as protobuf-net fields 1 to 6: an unsigned ID, two signed ints and
 * three strings. Count is typed as a string, so it is carried as text and not range-checked here.
 * Every member is optional and is skipped on write while it equals its default. PackageFile holds
 * these records as a list.
 */
namespace gamedef
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PackageDefine")]
    public partial class PackageDefine : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Declaration order has no effect on the wire, only the ProtoMember numbers do, so
        /// RewardID is tag 3 even though its field is declared second.
        /// </summary>
        private uint _ID = default(uint);
        private string _RewardID = "";

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private int _Tag = default(int);
        /// <summary>
        /// TwosComplement writes a plain varint: a Tag of 5 takes one byte after the key, but a
        /// negative value such as -1 is sign-extended to ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Tag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"RewardID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string RewardID
        {
            get { return _RewardID; }
            set { _RewardID = value; }
        }
        private string _Count = "";

        /// <summary>
        /// Count is a length-prefixed UTF-8 string rather than a number, so a value like "10" costs
        /// its key, a length byte and two bytes of text.
        /// </summary>
        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Count", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Count
        {
            get { return _Count; }
            set { _Count = value; }
        }
        private string _GiveItemID = "";

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"GiveItemID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string GiveItemID
        {
            get { return _GiveItemID; }
            set { _GiveItemID = value; }
        }
        private int _HostType = default(int);

        /// <summary>
        /// Same signed varint encoding as Tag. Renumbering any member here would make data already
        /// written under the old number read into the wrong property or into the extension object.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"HostType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int HostType
        {
            get { return _HostType; }
            set { _HostType = value; }
        }

        /// <summary>
        /// Holds undeclared fields met while reading, so they are written back out with the record.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
