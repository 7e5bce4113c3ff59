/*
 * Describes per-level equipment data as a protobuf-net contract. EquipLevelDefine holds 23 tagged
 * fields: identifiers and text as strings, stat and cost values as 32-bit floats, counts and kinds
 * as varint ints, and a uint BuyLinkId. EquipLevelFile wraps any number of these records under tag
 * 1. Keys for tags 1 through 15 take one byte on the wire and keys for tags 16 through 23 take
 * two. Values equal to their declared default are skipped when writing, so an all-default record
 * with empty Skills serializes to zero bytes.
 */
#pragma warning disable CS1591, CS0612, CS3021
#region Designer generated code

using System;
using System.Collections.Generic;
using ProtoBuf;

namespace gamedef
{
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"EquipLevelDefine")]
  public class EquipLevelDefine : global::ProtoBuf.IExtensible
  {
    public EquipLevelDefine() {}
    
    /// <summary>
    /// ID is a string here, unlike the uint IDs of the enemy and equip records. It starts as
    /// string.Empty, so an absent tag 1 reads back as an empty string, not null.
    /// </summary>
    private string _ID = string.Empty;
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string ID
    {
      get { return _ID; }
      set { _ID = value; }
    }

    private string _WepId = string.Empty;
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"WepId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string WepId
    {
      get { return _WepId; }
      set { _WepId = value; }
    }

    private string _Name = string.Empty;
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Name
    {
      get { return _Name; }
      set { _Name = value; }
    }

    /// <summary>
    /// Each entry of this repeated string field is written as its own key, length prefix and UTF-8
    /// bytes, in list order. The list is getter-only, so deserializing appends to whatever it
    /// already contains.
    /// </summary>
    private readonly List<string> _Skills = new List<string>();
    [global::ProtoBuf.ProtoMemberAttribute(4, Name=@"Skills", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<string> Skills
    {
      get { return _Skills; }
    }

    private int _Star;
    [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"Star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int Star
    {
      get { return _Star; }
      set { _Star = value; }
    }

    private int _Level;
    [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int Level
    {
      get { return _Level; }
      set { _Level = value; }
    }

    private string _UplevelDesc = string.Empty;
    [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"UplevelDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string UplevelDesc
    {
      get { return _UplevelDesc; }
      set { _UplevelDesc = value; }
    }

    /// <summary>
    /// FixedSize floats use wire type 5: four little-endian bytes after the key. A Hp of 0 matches
    /// the default and is not written at all.
    /// </summary>
    private float _Hp;
    [global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name=@"Hp", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float Hp
    {
      get { return _Hp; }
      set { _Hp = value; }
    }

    private float _Mp;
    [global::ProtoBuf.ProtoMemberAttribute(9, IsRequired = false, Name=@"Mp", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float Mp
    {
      get { return _Mp; }
      set { _Mp = value; }
    }

    private float _Atk;
    [global::ProtoBuf.ProtoMemberAttribute(10, IsRequired = false, Name=@"Atk", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float Atk
    {
      get { return _Atk; }
      set { _Atk = value; }
    }

    private float _Def;
    [global::ProtoBuf.ProtoMemberAttribute(11, IsRequired = false, Name=@"Def", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float Def
    {
      get { return _Def; }
      set { _Def = value; }
    }

    private float _Dex;
    [global::ProtoBuf.ProtoMemberAttribute(12, IsRequired = false, Name=@"Dex", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float Dex
    {
      get { return _Dex; }
      set { _Dex = value; }
    }

    private float _Dodge;
    [global::ProtoBuf.ProtoMemberAttribute(13, IsRequired = false, Name=@"Dodge", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float Dodge
    {
      get { return _Dodge; }
      set { _Dodge = value; }
    }

    private float _Cri;
    [global::ProtoBuf.ProtoMemberAttribute(14, IsRequired = false, Name=@"Cri", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float Cri
    {
      get { return _Cri; }
      set { _Cri = value; }
    }

    private float _CriValue;
    [global::ProtoBuf.ProtoMemberAttribute(15, IsRequired = false, Name=@"CriValue", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float CriValue
    {
      get { return _CriValue; }
      set { _CriValue = value; }
    }

    private int _Cost;
    /// <summary>
    /// Cost is the first member at tag 16. Its key is (16 &lt;&lt; 3) | 0 = 128, which needs a
    /// two-byte varint, so every member from here on costs one key byte more than those above.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(16, IsRequired = false, Name=@"Cost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int Cost
    {
      get { return _Cost; }
      set { _Cost = value; }
    }

    private float _CostValue;
    /// <summary>
    /// The CostValue key is (17 &lt;&lt; 3) | 5 = 141, again two bytes, followed by four bytes of
    /// float: seven bytes in total when the value is non-zero.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(17, IsRequired = false, Name=@"CostValue", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float CostValue
    {
      get { return _CostValue; }
      set { _CostValue = value; }
    }

    private int _ResID;
    [global::ProtoBuf.ProtoMemberAttribute(18, IsRequired = false, Name=@"ResID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int ResID
    {
      get { return _ResID; }
      set { _ResID = value; }
    }

    private int _SubType;
    [global::ProtoBuf.ProtoMemberAttribute(19, IsRequired = false, Name=@"SubType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int SubType
    {
      get { return _SubType; }
      set { _SubType = value; }
    }

    private float _CostMax;
    [global::ProtoBuf.ProtoMemberAttribute(20, IsRequired = false, Name=@"CostMax", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float CostMax
    {
      get { return _CostMax; }
      set { _CostMax = value; }
    }

    private string _IconName = string.Empty;
    [global::ProtoBuf.ProtoMemberAttribute(21, IsRequired = false, Name=@"IconName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string IconName
    {
      get { return _IconName; }
      set { _IconName = value; }
    }

    private int _CostMaxType;
    [global::ProtoBuf.ProtoMemberAttribute(22, IsRequired = false, Name=@"CostMaxType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int CostMaxType
    {
      get { return _CostMaxType; }
      set { _CostMaxType = value; }
    }

    private uint _BuyLinkId;
    /// <summary>
    /// A uint with TwosComplement is a plain varint. A BuyLinkId of 1000 encodes as the two bytes
    /// 0xE8 0x07 after its two-byte key, and values up to 127 need one byte.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(23, IsRequired = false, Name=@"BuyLinkId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint BuyLinkId
    {
      get { return _BuyLinkId; }
      set { _BuyLinkId = value; }
    }

    /// <summary>
    /// Collects any incoming field whose tag is outside 1 to 23, so it is written back out
    /// unchanged when this object is serialized again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"EquipLevelFile")]
  public class EquipLevelFile : global::ProtoBuf.IExtensible
  {
    public EquipLevelFile() {}
    
    /// <summary>
    /// Each element of Property is written as a tag-1 key, a length, then the nested
    /// EquipLevelDefine bytes. An empty list writes nothing.
    /// </summary>
    private readonly List<EquipLevelDefine> _Property = new List<EquipLevelDefine>();
    [global::ProtoBuf.ProtoMemberAttribute(1, Name=@"Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<EquipLevelDefine> Property
    {
      get { return _Property; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}

#endregion
#pragma warning restore CS1591, CS0612, CS3021
