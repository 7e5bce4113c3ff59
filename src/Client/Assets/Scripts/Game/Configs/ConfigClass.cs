/*
 * Declares protobuf-net message contracts for tables of game configuration data, so they can be
 * read from and written to the protobuf binary format. Each table is a pair of classes: a row
 * class holding one record's typed columns, and a container class that holds those rows in its
 * repeated `Property` field under tag 1. `ClientConfig` sits on top and holds one optional
 * container per table under tags 1 to 16, so one deserialize call on it fills every table it
 * carries. The wire format depends only on the `ProtoMember` numbers and data formats, not on
 * property names. Changing a tag or format breaks reading data that was written earlier.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace gamedef
{
    /// <summary>
    /// One shop row; tags run 1 and then 3 to 12. A field 2 found in incoming data has no property
    /// here, so protobuf-net keeps it in the extension object and writes it back out on
    /// serialization.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ShopDefine")]
    public class ShopDefine : global::ProtoBuf.IExtensible
    {
        public ShopDefine() {}
        
        /// <summary>
        /// Because `IsRequired` is false and `DefaultValue` is 0, an `ID` of 0 is not written at
        /// all. Reading it back still gives 0, from the field's own default. Any other value is a
        /// varint: for example, 300 takes two bytes after the one-byte key.
        /// </summary>
        private uint _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        /// <summary>
        /// The "" initializer must match the `DefaultValue` of "". An empty name is skipped on
        /// write, and after a read the property comes back as the initializer's value. If the two
        /// differed, a round trip would change the value.
        /// </summary>
        private string _ShopName = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ShopName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(@"")]
        public string ShopName
        {
            get { return _ShopName; }
            set { _ShopName = value; }
        }
        /// <summary>
        /// A read-only list with no setter: protobuf-net fills it through the getter, adding items
        /// to the existing list. The list is never null, even when the data has no prices.
        /// Deserializing into an instance that already has prices appends to them rather than
        /// replacing them.
        /// </summary>
        private readonly List<float> _Price = new List<float>();
        /// <summary>
        /// The list is not marked packed, so each float is written as its own tag 4 entry: a
        /// one-byte key (4&lt;&lt;3|5 = 37) plus four fixed bytes. Three prices therefore take 15
        /// bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name=@"Price", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public List<float> Price
        {
            get { return _Price; }
        }
    
        private int _Count;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"Count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Count
        {
            get { return _Count; }
            set { _Count = value; }
        }
        /// <summary>
        /// `LinkID` is a `uint` here but an `int` in `TaskMainDefine`. Both use `TwosComplement`
        /// varints, so non-negative values have the same bytes in either type.
        /// </summary>
        private uint _LinkID;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"LinkID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint LinkID
        {
            get { return _LinkID; }
            set { _LinkID = value; }
        }
        private string _IconName = "";
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"IconName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(@"")]
        public string IconName
        {
            get { return _IconName; }
            set { _IconName = value; }
        }
        private int _TabIndex;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"TabIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int TabIndex
        {
            get { return _TabIndex; }
            set { _TabIndex = value; }
        }
        private int _ConsumeType;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"ConsumeType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ConsumeType
        {
            get { return _ConsumeType; }
            set { _ConsumeType = value; }
        }
        private int _Tag;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"Tag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }
        private int _PhoneType;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"PhoneType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int PhoneType
        {
            get { return _PhoneType; }
            set { _PhoneType = value; }
        }
        private int _Point;
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"Point", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Point
        {
            get { return _Point; }
            set { _Point = value; }
        }
        /// <summary>
        /// Holds fields that have no matching `ProtoMember` on this class. It starts null and is
        /// only allocated through `GetExtensionObject`.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Passes the field by reference to protobuf-net, which creates the buffer on first use
        /// when `createIfMissing` is true. When it is false and nothing has been stored yet, the
        /// call returns null. Every class in this file repeats this same pattern.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Container for shop rows. It has one repeated message field and no other data, so the order
    /// of rows in the list is the order they are written and read.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ShopFile")]
    public class ShopFile : global::ProtoBuf.IExtensible
    {
        public ShopFile() {}
        
        /// <summary>
        /// Each row is written as a separate length-prefixed tag 1 entry. An empty list writes
        /// nothing, and reading such data gives an empty list, not null.
        /// </summary>
        private readonly List<ShopDefine> _Property = new List<ShopDefine>();
        [global::ProtoBuf.ProtoMember(1, Name=@"Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<ShopDefine> Property
        {
            get { return _Property; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Sign-in reward row. Like `ShopDefine`, it starts at tag 3 after `ID`, so a field 2 in
    /// incoming data ends up in the extension object.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SignInRewardsDefine")]
    public class SignInRewardsDefine : global::ProtoBuf.IExtensible
    {
        public SignInRewardsDefine() {}
        
        private uint _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// Tags 3 to 7 are all `int` with `TwosComplement` encoding. A negative value is
        /// sign-extended to 64 bits on the wire and takes ten bytes, while small positive values
        /// take one.
        /// </summary>
        private int _Hp;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Hp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Hp
        {
            get { return _Hp; }
            set { _Hp = value; }
        }
        private int _GongJiLi;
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
        /// <summary>
        /// The name is used as it stands. Like its neighbours it is an `int` under tag 7,
        /// defaulting to 0 and omitted when 0.
        /// </summary>
        private int _Xxxx;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"Xxxx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Xxxx
        {
            get { return _Xxxx; }
            set { _Xxxx = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Holds the sign-in reward rows under tag 1, with the same append-on-read behaviour as the
    /// other containers.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SignInRewardsFile")]
    public class SignInRewardsFile : global::ProtoBuf.IExtensible
    {
        public SignInRewardsFile() {}
        
        private readonly List<SignInRewardsDefine> _Property = new List<SignInRewardsDefine>();
        [global::ProtoBuf.ProtoMember(1, Name=@"Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<SignInRewardsDefine> Property
        {
            get { return _Property; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Skill row with `uint` ids and string text. The three string fields default to "" and are
    /// omitted from the output while empty.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SkillDefine")]
    public class SkillDefine : global::ProtoBuf.IExtensible
    {
        public SkillDefine() {}
        
        private uint _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        /// <summary>
        /// A `uint` under `TwosComplement`, so it reads and writes the same varint bytes as a
        /// non-negative `int` would.
        /// </summary>
        private uint _RoleId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"RoleId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint RoleId
        {
            get { return _RoleId; }
            set { _RoleId = value; }
        }
        private string _Name = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(@"")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private string _Des = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Des", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(@"")]
        public string Des
        {
            get { return _Des; }
            set { _Des = value; }
        }
        private int _Atk;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"Atk", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Atk
        {
            get { return _Atk; }
            set { _Atk = value; }
        }
        /// <summary>
        /// A plain string under tag 6, stored as length-prefixed UTF-8 by protobuf-net. An empty
        /// value is not written.
        /// </summary>
        private string _Pro = "";
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"Pro", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(@"")]
        public string Pro
        {
            get { return _Pro; }
            set { _Pro = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Container for skill rows. `ClientConfig` refers to it under tag 9.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SkillFile")]
    public class SkillFile : global::ProtoBuf.IExtensible
    {
        public SkillFile() {}
        
        private readonly List<SkillDefine> _Property = new List<SkillDefine>();
        [global::ProtoBuf.ProtoMember(1, Name=@"Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<SkillDefine> Property
        {
            get { return _Property; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Skill level row. Unlike the other rows, its `ID` is an `int`, and tags 6 to 9 and 11 are
    /// floats in `FixedSize` form.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SkillLevelDefine")]
    public class SkillLevelDefine : global::ProtoBuf.IExtensible
    {
        public SkillLevelDefine() {}
        
        private int _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        /// <summary>
        /// `SkillID` is an `int`, while `SkillDefine.ID` is a `uint`. Matching them is safe only
        /// for non-negative values, which have the same varint bytes in both types.
        /// </summary>
        private int _SkillID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"SkillID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int SkillID
        {
            get { return _SkillID; }
            set { _SkillID = value; }
        }
        private int _SkRoID;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"SkRoID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int SkRoID
        {
            get { return _SkRoID; }
            set { _SkRoID = value; }
        }
        private string _Name = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(@"")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        /// <summary>
        /// Kept as a string, not a number, so any parsing of its text happens in the code that
        /// reads this row.
        /// </summary>
        private string _AddPropCoolingTime = "";
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"AddPropCoolingTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(@"")]
        public string AddPropCoolingTime
        {
            get { return _AddPropCoolingTime; }
            set { _AddPropCoolingTime = value; }
        }
        /// <summary>
        /// `FixedSize` float: always a one-byte key plus four bytes, whatever the value. A `Level`
        /// of 0.0 matches the default and is left out.
        /// </summary>
        private float _Level;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"Level", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float Level
        {
            get { return _Level; }
            set { _Level = value; }
        }
        private float _AddAtkValue;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"AddAtkValue", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float AddAtkValue
        {
            get { return _AddAtkValue; }
            set { _AddAtkValue = value; }
        }
        private float _AddHpMaxValue;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"AddHpMaxValue", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float AddHpMaxValue
        {
            get { return _AddHpMaxValue; }
            set { _AddHpMaxValue = value; }
        }
        private float _AddCriValue;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"AddCriValue", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float AddCriValue
        {
            get { return _AddCriValue; }
            set { _AddCriValue = value; }
        }
        private string _StartItem = "";
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"StartItem", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(@"")]
        public string StartItem
        {
            get { return _StartItem; }
            set { _StartItem = value; }
        }
        /// <summary>
        /// In this row, `Property` is a single float under tag 11, unlike the container classes,
        /// where `Property` is the repeated row list under tag 1.
        /// </summary>
        private float _Property;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"Property", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float Property
        {
            get { return _Property; }
            set { _Property = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Container for skill level rows. `ClientConfig` exposes it as `SKillLevel` under tag 11.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SkillLevelFile")]
    public class SkillLevelFile : global::ProtoBuf.IExtensible
    {
        public SkillLevelFile() {}
        
        private readonly List<SkillLevelDefine> _Property = new List<SkillLevelDefine>();
        [global::ProtoBuf.ProtoMember(1, Name=@"Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<SkillLevelDefine> Property
        {
            get { return _Property; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Root message grouping one container per table. Every member is an optional sub-message
    /// defaulting to null, so a table missing from the data stays null after reading. Callers have
    /// to check for null before using a table.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ClientConfig")]
    public class ClientConfig : global::ProtoBuf.IExtensible
    {
        public ClientConfig() {}
        
        /// <summary>
        /// A null sub-message is skipped on write. A present one is written as a length-prefixed
        /// entry, even when its list is empty.
        /// </summary>
        private gamedef.TestFile _Test = null;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Test", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public gamedef.TestFile Test
        {
            get { return _Test; }
            set { _Test = value; }
        }
        private gamedef.ActorFile _Actor = null;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Actor", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public gamedef.ActorFile Actor
        {
            get { return _Actor; }
            set { _Actor = value; }
        }
        private gamedef.RoleLevelFile _RoleLevel = null;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"RoleLevel", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public gamedef.RoleLevelFile RoleLevel
        {
            get { return _RoleLevel; }
            set { _RoleLevel = value; }
        }
        private gamedef.ItemFile _Item = null;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Item", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public gamedef.ItemFile Item
        {
            get { return _Item; }
            set { _Item = value; }
        }
        private gamedef.ShopFile _Shop = null;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"Shop", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public gamedef.ShopFile Shop
        {
            get { return _Shop; }
            set { _Shop = value; }
        }
        private gamedef.PackageFile _Package = null;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"Package", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public gamedef.PackageFile Package
        {
            get { return _Package; }
            set { _Package = value; }
        }
        private gamedef.GameConfigFile _GameConfig = null;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"GameConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public gamedef.GameConfigFile GameConfig
        {
            get { return _GameConfig; }
            set { _GameConfig = value; }
        }
        private gamedef.EquipLevelFile _EquipLevel = null;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"EquipLevel", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public gamedef.EquipLevelFile EquipLevel
        {
            get { return _EquipLevel; }
            set { _EquipLevel = value; }
        }
        private gamedef.SkillFile _Skill = null;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"Skill", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public gamedef.SkillFile Skill
        {
            get { return _Skill; }
            set { _Skill = value; }
        }
        private gamedef.EquipFile _Equip = null;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"Equip", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public gamedef.EquipFile Equip
        {
            get { return _Equip; }
            set { _Equip = value; }
        }
        /// <summary>
        /// The property name is `SKillLevel` with two capitals, and its contract name matches it.
        /// The wire only uses tag 11, so renaming the property would not change the data.
        /// </summary>
        private gamedef.SkillLevelFile _SKillLevel = null;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"SKillLevel", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public gamedef.SkillLevelFile SKillLevel
        {
            get { return _SKillLevel; }
            set { _SKillLevel = value; }
        }
        private gamedef.TaskMainFile _TaskMain = null;
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"TaskMain", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public gamedef.TaskMainFile TaskMain
        {
            get { return _TaskMain; }
            set { _TaskMain = value; }
        }
        private gamedef.RankFile _Rank = null;
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"Rank", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public gamedef.RankFile Rank
        {
            get { return _Rank; }
            set { _Rank = value; }
        }
        private gamedef.LevelFile _Level = null;
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"Level", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public gamedef.LevelFile Level
        {
            get { return _Level; }
            set { _Level = value; }
        }
        private gamedef.LuckDrawFile _LuckDraw = null;
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"LuckDraw", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public gamedef.LuckDrawFile LuckDraw
        {
            get { return _LuckDraw; }
            set { _LuckDraw = value; }
        }
        /// <summary>
        /// Tag 16 is the first here whose key needs two bytes: (16&lt;&lt;3)|2 = 130, which is at
        /// least 128, so it is a two-byte varint. Tags 1 to 15 each use a one-byte key.
        /// </summary>
        private gamedef.NewGuideFile _NewGuide = null;
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"NewGuide", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public gamedef.NewGuideFile NewGuide
        {
            get { return _NewGuide; }
            set { _NewGuide = value; }
        }
        /// <summary>
        /// Unknown tags on the root, such as a table added to the data after 16, are kept here
        /// rather than dropped. They are written back when this object is serialized again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Main task row. `ID` and `LinkID` are `int`s, while `LinkLevelID` is a `uint`; all three are
    /// `TwosComplement` varints that default to 0.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TaskMainDefine")]
    public class TaskMainDefine : global::ProtoBuf.IExtensible
    {
        public TaskMainDefine() {}
        
        private int _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        private string _Title = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Title", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(@"")]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
        private string _Des = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Des", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(@"")]
        public string Des
        {
            get { return _Des; }
            set { _Des = value; }
        }
        private int _LinkID;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"LinkID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int LinkID
        {
            get { return _LinkID; }
            set { _LinkID = value; }
        }
        /// <summary>
        /// A `Count` of 0 is omitted on write and read back as 0. A negative count is written, as a
        /// ten-byte varint.
        /// </summary>
        private int _Count;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"Count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Count
        {
            get { return _Count; }
            set { _Count = value; }
        }
        private string _Target = "";
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"Target", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(@"")]
        public string Target
        {
            get { return _Target; }
            set { _Target = value; }
        }
        /// <summary>
        /// Same `uint` varint form as the `ID`s in `ShopDefine` and `SkillDefine`, so the value
        /// compares directly with those ids after reading.
        /// </summary>
        private uint _LinkLevelID;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"LinkLevelID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint LinkLevelID
        {
            get { return _LinkLevelID; }
            set { _LinkLevelID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Container for main task rows, which `ClientConfig` holds under tag 12.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TaskMainFile")]
    public class TaskMainFile : global::ProtoBuf.IExtensible
    {
        public TaskMainFile() {}
        
        private readonly List<TaskMainDefine> _Property = new List<TaskMainDefine>();
        [global::ProtoBuf.ProtoMember(1, Name=@"Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<TaskMainDefine> Property
        {
            get { return _Property; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Row combining the field kinds used elsewhere: a varint id, a repeated string, an `int`, a
    /// fixed float and a bool.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TestDefine")]
    public class TestDefine : global::ProtoBuf.IExtensible
    {
        public TestDefine() {}
        
        private uint _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        /// <summary>
        /// A repeated string with its own tag 2 entry per item. The list has no setter and gains
        /// items on read, so it is not null when there are no items.
        /// </summary>
        private readonly List<string> _Desc = new List<string>();
        [global::ProtoBuf.ProtoMember(2, Name=@"Desc", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<string> Desc
        {
            get { return _Desc; }
        }
    
        private int _Number;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Number
        {
            get { return _Number; }
            set { _Number = value; }
        }
        private float _Price;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Price", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float Price
        {
            get { return _Price; }
            set { _Price = value; }
        }
        /// <summary>
        /// The bool is written as a one-byte varint. Because the default is false, only true values
        /// appear in the output.
        /// </summary>
        private bool _isOpen;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"isOpen", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool isOpen
        {
            get { return _isOpen; }
            set { _isOpen = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Container for test rows, held by `ClientConfig` under tag 1.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TestFile")]
    public class TestFile : global::ProtoBuf.IExtensible
    {
        public TestFile() {}
        
        /// <summary>
        /// Rows are kept in the order they were read. The list is fixed for this instance's
        /// lifetime and is only ever changed in place.
        /// </summary>
        private readonly List<TestDefine> _Property = new List<TestDefine>();
        [global::ProtoBuf.ProtoMember(1, Name=@"Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<TestDefine> Property
        {
            get { return _Property; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
