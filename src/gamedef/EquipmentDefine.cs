/*
 * Declares protobuf-net contracts for equipment records. EquipmentDefine combines string identity
 * and text fields, scalar int Star and Level values with their start values, and six repeated int
 * lists, while EquipmentFile carries a list of these records under tag 1. The repeated members are
 * getter-only lists that deserialization fills by appending, and since packing is not enabled,
 * each int is written with its own key. Scalars that match their defaults are omitted on write and
 * keep their initializer values on read.
 */
#pragma warning disable CS1591, CS0612, CS3021
#region Designer generated code

using System;
using System.Collections.Generic;
using ProtoBuf;

namespace gamedef
{
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"EquipmentDefine")]
  public class EquipmentDefine : global::ProtoBuf.IExtensible
  {
    public EquipmentDefine() {}
    
    private string _ID = string.Empty;
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string ID
    {
      get { return _ID; }
      set { _ID = value; }
    }

    private string _RoleID = string.Empty;
    /// <summary>
    /// RoleID is a string here, whereas EquipDefine.roleID is an int, so values from the two
    /// records must be converted before they can be compared.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"RoleID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string RoleID
    {
      get { return _RoleID; }
      set { _RoleID = value; }
    }

    private string _Name = string.Empty;
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Name
    {
      get { return _Name; }
      set { _Name = value; }
    }

    private string _Alias = string.Empty;
    [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"Alias", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Alias
    {
      get { return _Alias; }
      set { _Alias = value; }
    }

    private string _Desc = string.Empty;
    [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"Desc", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Desc
    {
      get { return _Desc; }
      set { _Desc = value; }
    }

    private readonly List<int> _Equipslot = new List<int>();
    /// <summary>
    /// Each int in Equipslot is written as key 6 plus a varint, so a slot list of [1, 3] costs four
    /// bytes. A negative entry takes ten varint bytes under TwosComplement.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(6, Name=@"Equipslot", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public List<int> Equipslot
    {
      get { return _Equipslot; }
    }

    private readonly List<int> _Element = new List<int>();
    [global::ProtoBuf.ProtoMemberAttribute(7, Name=@"Element", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public List<int> Element
    {
      get { return _Element; }
    }

    private readonly List<int> _SubType = new List<int>();
    [global::ProtoBuf.ProtoMemberAttribute(8, Name=@"SubType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public List<int> SubType
    {
      get { return _SubType; }
    }

    private readonly List<int> _Skills = new List<int>();
    [global::ProtoBuf.ProtoMemberAttribute(9, Name=@"Skills", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public List<int> Skills
    {
      get { return _Skills; }
    }

    private int _Star;
    /// <summary>
    /// Star and StarStart, like Level and LevelStart, are independent varints. The class enforces
    /// no relation between them, and a 0 in any of them is not written.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(10, IsRequired = false, Name=@"Star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int Star
    {
      get { return _Star; }
      set { _Star = value; }
    }

    private int _StarStart;
    [global::ProtoBuf.ProtoMemberAttribute(11, IsRequired = false, Name=@"StarStart", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int StarStart
    {
      get { return _StarStart; }
      set { _StarStart = value; }
    }

    private int _Level;
    [global::ProtoBuf.ProtoMemberAttribute(12, IsRequired = false, Name=@"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int Level
    {
      get { return _Level; }
      set { _Level = value; }
    }

    private int _LevelStart;
    [global::ProtoBuf.ProtoMemberAttribute(13, IsRequired = false, Name=@"LevelStart", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int LevelStart
    {
      get { return _LevelStart; }
      set { _LevelStart = value; }
    }

    private readonly List<int> _Unlock = new List<int>();
    /// <summary>
    /// Unlock and UnlockValue are separate repeated fields on the wire. Nothing in this class ties
    /// their lengths together or keeps them index-aligned, so code that pairs them by index has to
    /// check both counts.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(14, Name=@"Unlock", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public List<int> Unlock
    {
      get { return _Unlock; }
    }

    private readonly List<int> _UnlockValue = new List<int>();
    [global::ProtoBuf.ProtoMemberAttribute(15, Name=@"UnlockValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public List<int> UnlockValue
    {
      get { return _UnlockValue; }
    }

    private string _UnlockDesc = string.Empty;
    [global::ProtoBuf.ProtoMemberAttribute(16, IsRequired = false, Name=@"UnlockDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string UnlockDesc
    {
      get { return _UnlockDesc; }
      set { _UnlockDesc = value; }
    }

    private int _ResID;
    [global::ProtoBuf.ProtoMemberAttribute(17, IsRequired = false, Name=@"ResID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int ResID
    {
      get { return _ResID; }
      set { _ResID = value; }
    }

    /// <summary>
    /// Keeps fields with tags outside 1 to 17 from incoming data, so they are re-emitted when the
    /// record is written again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"EquipmentFile")]
  public class EquipmentFile : global::ProtoBuf.IExtensible
  {
    public EquipmentFile() {}
    
    /// <summary>
    /// Deserializing an EquipmentFile appends each decoded record to this list in stream order.
    /// Reading into an existing instance keeps the records it already held.
    /// </summary>
    private readonly List<EquipmentDefine> _Property = new List<EquipmentDefine>();
    [global::ProtoBuf.ProtoMemberAttribute(1, Name=@"Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<EquipmentDefine> Property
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
