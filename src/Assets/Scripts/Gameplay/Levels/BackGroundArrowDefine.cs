/*
 * Declares protobuf-net message contracts for data tables in namespace gamedef. Each Define class
 * is one row, and each File class holds those rows in a repeated Property field numbered 1, so a
 * whole table is read by deserializing its File type. Each class implements IExtensible, so fields
 * it does not recognize are kept in extensionObject rather than dropped. The ProtoMember numbers,
 * not the property names, identify values on the wire. Renumbering a member breaks existing data;
 * renaming it does not.
 */
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using gamedef;
using System;

namespace gamedef
{
    #region Asd
    /// <summary>
    /// Row holding a uint ID and five int values. Field number 2 is not used, so the numbering
    /// jumps from 1 to 3.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AchievementDefine")]
    public class AchievementDefine : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Backing fields start at their defaults, so a field absent from the input leaves 0 here.
        /// </summary>
        private uint _ID = default(uint);
        /// <summary>
        /// TwosComplement writes the value as a plain varint. For the int fields below, a negative
        /// number therefore always takes ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        private int _Hp = default(int);
        /// <summary>
        /// IsRequired false together with the DefaultValue attribute lets protobuf-net skip writing
        /// this field when it equals 0, so an explicit 0 and a missing value read back the same.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"Hp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Hp
        {
            get { return _Hp; }
            set { _Hp = value; }
        }
        private int _GongJiLi = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"GongJiLi", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int GongJiLi
        {
            get { return _GongJiLi; }
            set { _GongJiLi = value; }
        }
        private int _FangYuLi = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"FangYuLi", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int FangYuLi
        {
            get { return _FangYuLi; }
            set { _FangYuLi = value; }
        }
        private int _BaoJI = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"BaoJI", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int BaoJI
        {
            get { return _BaoJI; }
            set { _BaoJI = value; }
        }
        /// <summary>
        /// Numbers in use in this row are 1 and 3 to 7. A new member needs a number not among them.
        /// </summary>
        private int _Xxxx = default(int);
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"Xxxx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Xxxx
        {
            get { return _Xxxx; }
            set { _Xxxx = value; }
        }

        /// <summary>
        /// Stays null until unknown fields are read or an extension object is requested with
        /// createIfMissing true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Explicit interface implementation, reachable only through an IExtensible reference. With
        /// createIfMissing false it can return null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Table container for AchievementDefine rows.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AchievementFile")]
    public class AchievementFile : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// The list is readonly and has no setter, so protobuf-net adds each decoded row to this
        /// existing instance. Merging into an already filled object appends rows instead of
        /// replacing them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<AchievementDefine> _Property = new global::System.Collections.Generic.List<AchievementDefine>();
        /// <summary>
        /// DataFormat.Default writes each row as a length-delimited nested message.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<AchievementDefine> Property
        {
            get { return _Property; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Row mixing a repeated int list, five strings and four ints under field numbers 1 to 12, with
    /// none skipped.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ActorDefine")]
    public class ActorDefine : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Shares number 1 for ID with the other row types. Unlike them, this row also uses field
        /// 2, for WeaponID.
        /// </summary>
        private uint _ID = default(uint);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        /// <summary>
        /// Repeated field without IsPacked, so each element is written as its own tagged varint and
        /// an empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _WeaponID = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(2, Name = @"WeaponID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> WeaponID
        {
            get { return _WeaponID; }
        }

        /// <summary>
        /// String fields start as empty rather than null, so a value missing from the input reads
        /// as an empty string.
        /// </summary>
        private string _NameIcon = "";
        /// <summary>
        /// With DefaultValue set to the empty string, an empty value is omitted on write, so empty
        /// and absent read back the same.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"NameIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string NameIcon
        {
            get { return _NameIcon; }
            set { _NameIcon = value; }
        }
        private string _Name = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private int _MaxLevel = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"MaxLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int MaxLevel
        {
            get { return _MaxLevel; }
            set { _MaxLevel = value; }
        }
        private string _Des = "";
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"Des", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Des
        {
            get { return _Des; }
            set { _Des = value; }
        }
        private int _MaxHp = default(int);
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"MaxHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int MaxHp
        {
            get { return _MaxHp; }
            set { _MaxHp = value; }
        }
        private int _MaxAtk = default(int);
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"MaxAtk", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int MaxAtk
        {
            get { return _MaxAtk; }
            set { _MaxAtk = value; }
        }
        private int _MaxDef = default(int);
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"MaxDef", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int MaxDef
        {
            get { return _MaxDef; }
            set { _MaxDef = value; }
        }
        private string _HeadIcon = "";
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"HeadIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string HeadIcon
        {
            get { return _HeadIcon; }
            set { _HeadIcon = value; }
        }
        private string _SkillIcon = "";
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"SkillIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string SkillIcon
        {
            get { return _SkillIcon; }
            set { _SkillIcon = value; }
        }
        private string _Sex = "";
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"Sex", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Sex
        {
            get { return _Sex; }
            set { _Sex = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Container for ActorDefine rows, with the same shape as AchievementFile.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ActorFile")]
    public class ActorFile : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Rows come back in stream order. Finding one by ID takes a scan of the list or an index
        /// built elsewhere.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ActorDefine> _Property = new global::System.Collections.Generic.List<ActorDefine>();
        [global::ProtoBuf.ProtoMember(1, Name = @"Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ActorDefine> Property
        {
            get { return _Property; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Row holding a uint ID and five ints under fields 1 and 3 to 7. Field 2 is unused here as
    /// well.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AsdDefine")]
    public class AsdDefine : global::ProtoBuf.IExtensible
    {

        private uint _ID = default(uint);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        /// <summary>
        /// Fields 3 to 7 are read independently. Any subset may be absent, and each absent one
        /// reads as 0.
        /// </summary>
        private int _BaseLevel = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"BaseLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int BaseLevel
        {
            get { return _BaseLevel; }
            set { _BaseLevel = value; }
        }
        private int _TargetInterval = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"TargetInterval", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int TargetInterval
        {
            get { return _TargetInterval; }
            set { _TargetInterval = value; }
        }
        private int _TotalDifficulty = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"TotalDifficulty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int TotalDifficulty
        {
            get { return _TotalDifficulty; }
            set { _TotalDifficulty = value; }
        }
        private int _IntervalMap = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"IntervalMap", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int IntervalMap
        {
            get { return _IntervalMap; }
            set { _IntervalMap = value; }
        }
        private int _BossInterval = default(int);
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"BossInterval", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int BossInterval
        {
            get { return _BossInterval; }
            set { _BossInterval = value; }
        }

        /// <summary>
        /// The same lazily created store for unknown fields as in the other contracts.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Container for AsdDefine rows under field 1.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AsdFile")]
    public class AsdFile : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Same append-only list pattern as the other File classes.
        /// </summary>
        private readonly global::System.Collections.Generic.List<AsdDefine> _Property = new global::System.Collections.Generic.List<AsdDefine>();
        [global::ProtoBuf.ProtoMember(1, Name = @"Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<AsdDefine> Property
        {
            get { return _Property; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Field-for-field identical to AchievementDefine, numbers and formats included, so bytes
    /// written from either type decode as the other. Only the contract name differs, and that name
    /// does not appear on the wire.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"DialogDefine")]
    public class DialogDefine : global::ProtoBuf.IExtensible
    {
        private uint _ID = default(uint);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        /// <summary>
        /// Hp sits at number 3, the same as in AchievementDefine.
        /// </summary>
        private int _Hp = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"Hp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Hp
        {
            get { return _Hp; }
            set { _Hp = value; }
        }
        private int _GongJiLi = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"GongJiLi", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int GongJiLi
        {
            get { return _GongJiLi; }
            set { _GongJiLi = value; }
        }
        private int _FangYuLi = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"FangYuLi", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int FangYuLi
        {
            get { return _FangYuLi; }
            set { _FangYuLi = value; }
        }
        private int _BaoJI = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"BaoJI", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int BaoJI
        {
            get { return _BaoJI; }
            set { _BaoJI = value; }
        }
        private int _Xxxx = default(int);
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"Xxxx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
    /// Container for DialogDefine rows.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"DialogFile")]
    public class DialogFile : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Rows keep the order in which they appear in the input.
        /// </summary>
        private readonly global::System.Collections.Generic.List<DialogDefine> _Property = new global::System.Collections.Generic.List<DialogDefine>();
        [global::ProtoBuf.ProtoMember(1, Name = @"Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<DialogDefine> Property
        {
            get { return _Property; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    #endregion
}
