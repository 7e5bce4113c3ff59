/*
 * Describes one role record under tags 1 and 3 to 18. It holds a string ID, several texts, a set
 * of int attributes, a repeated list of skill strings, and the star, level and unlock settings.
 * Each scalar member is optional and skipped on write while it equals its default, while Skills is
 * repeated and written as one tag 11 entry per element. Tag 2 is not declared, so a field 2 in
 * incoming data lands in the extension object. RoleFile carries these records as a list.
 */
namespace gamedef
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RoleDefine")]
    public partial class RoleDefine : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The ID is text here, and an empty ID equals the default and is not written, so an empty
        /// ID and a missing one read back the same.
        /// </summary>
        private string _ID = "";

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        private string _Name = "";

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private string _Alias = "";

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Alias", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Alias
        {
            get { return _Alias; }
            set { _Alias = value; }
        }
        private string _Desc = "";

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"Desc", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Desc
        {
            get { return _Desc; }
            set { _Desc = value; }
        }
        private string _Dialog = "";

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"Dialog", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Dialog
        {
            get { return _Dialog; }
            set { _Dialog = value; }
        }
        private int _Types = default(int);

        /// <summary>
        /// Types, Elements, Job and WeaponType are plain varint ints with no range checks. Zero is
        /// their default and is not written, while a negative value takes ten bytes.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"Types", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Types
        {
            get { return _Types; }
            set { _Types = value; }
        }
        private int _Elements = default(int);

        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"Elements", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Elements
        {
            get { return _Elements; }
            set { _Elements = value; }
        }
        private int _Job = default(int);

        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"Job", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Job
        {
            get { return _Job; }
            set { _Job = value; }
        }
        private int _WeaponType = default(int);

        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"WeaponType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int WeaponType
        {
            get { return _WeaponType; }
            set { _WeaponType = value; }
        }
        /// <summary>
        /// The list is getter-only, so protobuf-net adds each incoming tag 11 string to this
        /// instance. Element order from the data is kept and duplicates are not removed, and
        /// reading into an existing RoleDefine appends to skills already present. An empty list
        /// writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _Skills = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(11, Name=@"Skills", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> Skills
        {
            get { return _Skills; }
        }

        private int _Star = default(int);
        /// <summary>
        /// Star and StarStart are stored separately, and nothing here keeps one at or above the
        /// other.
        /// </summary>
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"Star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Star
        {
            get { return _Star; }
            set { _Star = value; }
        }
        private int _StarStart = default(int);

        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"StarStart", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int StarStart
        {
            get { return _StarStart; }
            set { _StarStart = value; }
        }
        private int _Level = default(int);

        /// <summary>
        /// Level and LevelStart follow the same rule as Star and StarStart: independent ints,
        /// unchecked, skipped when zero.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Level
        {
            get { return _Level; }
            set { _Level = value; }
        }
        private int _LevelStart = default(int);

        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"LevelStart", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int LevelStart
        {
            get { return _LevelStart; }
            set { _LevelStart = value; }
        }
        private int _Unlock = default(int);

        /// <summary>
        /// Unlock, UnlockValue and UnlockDesc are stored side by side with no check that they agree
        /// with each other.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"Unlock", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Unlock
        {
            get { return _Unlock; }
            set { _Unlock = value; }
        }
        private int _UnlockValue = default(int);

        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"UnlockValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UnlockValue
        {
            get { return _UnlockValue; }
            set { _UnlockValue = value; }
        }
        private string _UnlockDesc = "";

        /// <summary>
        /// Tags 16 and above need a two-byte key, so UnlockDesc is preceded by 0x92 0x01 (18
        /// &lt;&lt; 3 | 2 = 146) and then its length prefix.
        /// </summary>
        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"UnlockDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string UnlockDesc
        {
            get { return _UnlockDesc; }
            set { _UnlockDesc = value; }
        }

        /// <summary>
        /// Holds field 2 or any other undeclared field read from data, so it is written back out
        /// with the record.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
