/*
 * Declares protobuf-net contracts for stat records in MainFile, a repeated list of MainDefine
 * entries under tag 1. Each entry has an unsigned ID under tag 1 and five signed integer stats
 * under tags 3 to 7, with tag 2 unused. The tags and types match GameLevelDefine exactly, so bytes
 * written from one parse as the other, since names aren't on the wire.
 */
namespace gamedef
{
  using System;
  using System.Collections.Generic;
  using ProtoBuf;
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="MainDefine")]
  public class MainDefine : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// ID 0 matches the default and isn't written.
    /// </summary>
    private uint _ID = default(uint);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint ID
    {
      get { return this._ID; }
      set { this._ID = value; }
    }

    /// <summary>
    /// Hp and the other stats are signed varints: 0 is omitted and any negative value takes ten
    /// bytes.
    /// </summary>
    private int _Hp = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="Hp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int Hp
    {
      get { return this._Hp; }
      set { this._Hp = value; }
    }

    private int _GongJiLi = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="GongJiLi", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int GongJiLi
    {
      get { return this._GongJiLi; }
      set { this._GongJiLi = value; }
    }

    private int _FangYuLi = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name="FangYuLi", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int FangYuLi
    {
      get { return this._FangYuLi; }
      set { this._FangYuLi = value; }
    }

    private int _BaoJI = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name="BaoJI", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int BaoJI
    {
      get { return this._BaoJI; }
      set { this._BaoJI = value; }
    }

    /// <summary>
    /// Xxxx under tag 7 keeps the rule that its initializer and DefaultValue must be equal, so that
    /// unwritten values read back correctly.
    /// </summary>
    private int _Xxxx = default(int);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name="Xxxx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int Xxxx
    {
      get { return this._Xxxx; }
      set { this._Xxxx = value; }
    }
    /// <summary>
    /// Any field with tag 2 or another undeclared tag lands here on read and is written back out.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="MainFile")]
  public class MainFile : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Property exposes the readonly list directly. protobuf-net adds decoded MainDefine entries to
    /// it, so a second read into the same instance adds more entries.
    /// </summary>
    private readonly global::System.Collections.Generic.List<global::gamedef.MainDefine> _Property = new global::System.Collections.Generic.List<global::gamedef.MainDefine>();
    [global::ProtoBuf.ProtoMember(1, Name="Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<global::gamedef.MainDefine> Property
    {
      get { return this._Property; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
