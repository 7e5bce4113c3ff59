/*
 * Declares the protobuf-net contract for one equipment record, EquipDefine, and for EquipFile, a
 * container whose repeated tag 1 carries each record as a length-prefixed sub-message in list
 * order. Tags 1 to 5 follow declaration order here, and every scalar has a default that is omitted
 * on write.
 */
#pragma warning disable CS1591, CS0612, CS3021
#region Designer generated code

using System;
using System.Collections.Generic;
using ProtoBuf;

namespace gamedef
{
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"EquipDefine")]
  public class EquipDefine : global::ProtoBuf.IExtensible
  {
    public EquipDefine() {}
    
    private uint _ID;
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint ID
    {
      get { return _ID; }
      set { _ID = value; }
    }

    private int _roleID;
    /// <summary>
    /// roleID is a signed int sent as a varint. A stored 0 equals the default, so it is never
    /// written and reads back as 0, which makes it indistinguishable from an absent value.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"roleID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int roleID
    {
      get { return _roleID; }
      set { _roleID = value; }
    }

    /// <summary>
    /// Strings start as string.Empty, so a record read from data that lacks tag 3 or tag 5 still
    /// yields an empty string rather than null.
    /// </summary>
    private string _Name = string.Empty;
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Name
    {
      get { return _Name; }
      set { _Name = value; }
    }

    private int _MaxLvl;
    [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"MaxLvl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int MaxLvl
    {
      get { return _MaxLvl; }
      set { _MaxLvl = value; }
    }

    private string _Des = string.Empty;
    [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"Des", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Des
    {
      get { return _Des; }
      set { _Des = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"EquipFile")]
  public class EquipFile : global::ProtoBuf.IExtensible
  {
    public EquipFile() {}
    
    /// <summary>
    /// The list is readonly and getter-only, so deserialization appends EquipDefine items to it,
    /// and callers add records to this list instead of replacing it.
    /// </summary>
    private readonly List<EquipDefine> _Property = new List<EquipDefine>();
    [global::ProtoBuf.ProtoMemberAttribute(1, Name=@"Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<EquipDefine> Property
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
