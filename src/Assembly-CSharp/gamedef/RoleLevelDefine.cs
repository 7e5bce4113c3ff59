/*
 * Describes one per-level entry of a role under tags 1 and 3 to 20. It holds string ID, RoleId,
 * Name, Skills and UplevelDesc, int Star, Level, Cost and CostMaxType, and ten float stats. Floats
 * use FixedSize, so each non-zero float takes its key plus four bytes whatever its value. Unlike
 * RoleDefine, Skills here is a single string, not a list. Tag 2 is undeclared, so a field 2 in
 * data is kept in the extension object. RoleLevelFile carries these entries as a list.
 */
namespace gamedef
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RoleLevelDefine")]
    public partial class RoleLevelDefine : global::ProtoBuf.IExtensible
    {
        private string _ID = "";

        /// <summary>
        /// An empty ID is the default and is skipped on write. The attribute order on this property
        /// has no effect.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        private string _RoleId = "";

        /// <summary>
        /// Stored as text, and nothing here checks that a matching role exists.
        /// </summary>
        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"RoleId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string RoleId
        {
            get { return _RoleId; }
            set { _RoleId = value; }
        }
        private string _Name = "";

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private string _Skills = "";

        /// <summary>
        /// A single string at tag 5, not a repeated field. Its content is carried as is and is not
        /// split or validated here.
        /// </summary>
        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"Skills", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Skills
        {
            get { return _Skills; }
            set { _Skills = value; }
        }
        private int _Star = default(int);

        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"Star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Star
        {
            get { return _Star; }
            set { _Star = value; }
        }
        private int _Level = default(int);

        /// <summary>
        /// Star and Level are varint ints, each left out when zero.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Level
        {
            get { return _Level; }
            set { _Level = value; }
        }
        private string _UplevelDesc = "";

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"UplevelDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string UplevelDesc
        {
            get { return _UplevelDesc; }
            set { _UplevelDesc = value; }
        }
        private float _Hp = default(float);

        /// <summary>
        /// FixedSize writes a 32-bit float: an Hp of 120.5 becomes key 0x4D (9 &lt;&lt; 3 | 5) and
        /// four value bytes, five bytes in all. A value of 0 equals the default and is skipped.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(float))]
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"Hp", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float Hp
        {
            get { return _Hp; }
            set { _Hp = value; }
        }
        private float _Mp = default(float);

        [global::System.ComponentModel.DefaultValue(default(float))]
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"Mp", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float Mp
        {
            get { return _Mp; }
            set { _Mp = value; }
        }
        private float _Atk = default(float);

        /// <summary>
        /// Atk and Def use the same fixed four-byte float encoding as Hp, so their wire size never
        /// depends on magnitude.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(float))]
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"Atk", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float Atk
        {
            get { return _Atk; }
            set { _Atk = value; }
        }
        private float _Def = default(float);

        [global::System.ComponentModel.DefaultValue(default(float))]
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"Def", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float Def
        {
            get { return _Def; }
            set { _Def = value; }
        }
        private float _Dex = default(float);

        [global::System.ComponentModel.DefaultValue(default(float))]
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"Dex", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float Dex
        {
            get { return _Dex; }
            set { _Dex = value; }
        }
        private float _Dodge = default(float);

        [global::System.ComponentModel.DefaultValue(default(float))]
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"Dodge", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float Dodge
        {
            get { return _Dodge; }
            set { _Dodge = value; }
        }
        private float _Cri = default(float);

        /// <summary>
        /// Cri and CriValue are independent floats, and no range is enforced here.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(float))]
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"Cri", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float Cri
        {
            get { return _Cri; }
            set { _Cri = value; }
        }
        private float _CriValue = default(float);

        [global::System.ComponentModel.DefaultValue(default(float))]
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"CriValue", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float CriValue
        {
            get { return _CriValue; }
            set { _CriValue = value; }
        }
        private int _Cost = default(int);

        /// <summary>
        /// Cost is an int varint among float members, so its wire type is 0 rather than the fixed32
        /// type 5 around it. Changing its type to float would make stored Cost values unreadable as
        /// that property.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"Cost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Cost
        {
            get { return _Cost; }
            set { _Cost = value; }
        }
        private float _CostValue = default(float);

        [global::System.ComponentModel.DefaultValue(default(float))]
        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"CostValue", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float CostValue
        {
            get { return _CostValue; }
            set { _CostValue = value; }
        }
        private float _CostMax = default(float);

        /// <summary>
        /// From tag 16 on, keys take two bytes, so CostMax's key 19 &lt;&lt; 3 | 5 = 157 is written
        /// as 0x9D 0x01.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(float))]
        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"CostMax", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float CostMax
        {
            get { return _CostMax; }
            set { _CostMax = value; }
        }
        private int _CostMaxType = default(int);

        /// <summary>
        /// Varint int at tag 20, skipped when zero.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"CostMaxType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CostMaxType
        {
            get { return _CostMaxType; }
            set { _CostMaxType = value; }
        }

        /// <summary>
        /// Collects undeclared fields such as tag 2, so they are written back out with the entry.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
