/*
 * Describes one rank record under tags 1 to 6: a signed ID, a name, three ints and an icon name.
 * Unlike the unsigned IDs of NewGuideDefine, PackageDefine and PropsDefine, ID here is an int, so
 * a negative ID is accepted and encoded as a ten-byte varint. RankFile carries these records as a
 * list.
 */
namespace gamedef
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RankDefine")]
    public partial class RankDefine : global::ProtoBuf.IExtensible
    {
        private int _ID = default(int);
        private string _Name = "";

        /// <summary>
        /// An ID of 0 equals the default and is not written, so a record with ID 0 reads back the
        /// same whether or not the field was present.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// Length-prefixed UTF-8, and an empty name matches the default and is omitted.
        /// </summary>
        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private int _Level = default(int);

        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Level
        {
            get { return _Level; }
            set { _Level = value; }
        }
        private int _Goal = default(int);

        /// <summary>
        /// Level, Goal and Rank are independent ints, and nothing here links them or checks their
        /// ranges.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Goal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Goal
        {
            get { return _Goal; }
            set { _Goal = value; }
        }
        private int _Rank = default(int);

        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"Rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Rank
        {
            get { return _Rank; }
            set { _Rank = value; }
        }
        private string _IconName = "";

        /// <summary>
        /// Tag 6 string, skipped on write when empty.
        /// </summary>
        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"IconName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string IconName
        {
            get { return _IconName; }
            set { _IconName = value; }
        }

        /// <summary>
        /// Keeps unknown fields read from data so they survive being written back.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
