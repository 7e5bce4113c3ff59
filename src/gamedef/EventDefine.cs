/*
 * Defines EventDefine, a protobuf-net record made of a uint ID and five int values, and EventFile,
 * which lists such records under tag 1. All int members use TwosComplement varints and are skipped
 * when zero, so a record whose values are all zero writes no bytes. Incoming fields this contract
 * does not declare are held in each class's extension object.
 */
#pragma warning disable CS1591, CS0612, CS3021
#region Designer generated code

using System;
using System.Collections.Generic;
using ProtoBuf;

namespace gamedef
{
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"EventDefine")]
  public class EventDefine : global::ProtoBuf.IExtensible
  {
    public EventDefine() {}
    
    private uint _ID;
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint ID
    {
      get { return _ID; }
      set { _ID = value; }
    }

    private int _Hp;
    /// <summary>
    /// No member here declares tag 2, so a tag-2 field in incoming data lands in the extension
    /// object instead of any property. Hp is an int in this record, whereas EnemyDefine stores it
    /// as a float.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"Hp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int Hp
    {
      get { return _Hp; }
      set { _Hp = value; }
    }

    private int _GongJiLi;
    [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"GongJiLi", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int GongJiLi
    {
      get { return _GongJiLi; }
      set { _GongJiLi = value; }
    }

    private int _FangYuLi;
    [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"FangYuLi", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int FangYuLi
    {
      get { return _FangYuLi; }
      set { _FangYuLi = value; }
    }

    private int _BaoJI;
    [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"BaoJI", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int BaoJI
    {
      get { return _BaoJI; }
      set { _BaoJI = value; }
    }

    private int _Xxxx;
    /// <summary>
    /// Xxxx uses tag 7 as a varint like the other members. A negative value is sign-extended to 64
    /// bits and so occupies ten bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"Xxxx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
  
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"EventFile")]
  public class EventFile : global::ProtoBuf.IExtensible
  {
    public EventFile() {}
    
    /// <summary>
    /// EventFile.Property is getter-only, so records are added in stream order, and an empty list
    /// writes no bytes.
    /// </summary>
    private readonly List<EventDefine> _Property = new List<EventDefine>();
    [global::ProtoBuf.ProtoMemberAttribute(1, Name=@"Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<EventDefine> Property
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
