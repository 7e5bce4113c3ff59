/*
 * Declares protobuf-net contracts for map records. MapFile holds a repeated list of MapDefine
 * entries under tag 1. Each entry has an unsigned ID under tag 1 and five signed integers under
 * tags 3 to 7: BaseLevel, TargetInterval, TotalDifficulty, IntervalMap and BossInterval. Tag 2 is
 * unused, so data carrying it goes to the extension store. Reading appends entries in wire order,
 * and missing fields stay 0.
 */
namespace gamedef
{
  using System;
  using System.Collections.Generic;
  using ProtoBuf;
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="MapDefine")]
  public class MapDefine : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// An ID of 0 isn't written and reads back as 0.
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
    /// BaseLevel and the interval members are signed varints. Nothing here rejects zero or negative
    /// values, and a negative one costs ten bytes.
    /// </summary>
    private int _BaseLevel = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="BaseLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int BaseLevel
    {
      get { return this._BaseLevel; }
      set { this._BaseLevel = value; }
    }

    /// <summary>
    /// TargetInterval under tag 4 reads back as 0 when the data leaves it out.
    /// </summary>
    private int _TargetInterval = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="TargetInterval", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int TargetInterval
    {
      get { return this._TargetInterval; }
      set { this._TargetInterval = value; }
    }

    private int _TotalDifficulty = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name="TotalDifficulty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int TotalDifficulty
    {
      get { return this._TotalDifficulty; }
      set { this._TotalDifficulty = value; }
    }

    private int _IntervalMap = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name="IntervalMap", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int IntervalMap
    {
      get { return this._IntervalMap; }
      set { this._IntervalMap = value; }
    }

    /// <summary>
    /// BossInterval under tag 7 is the highest tag in the record; a new member needs a tag not used
    /// here.
    /// </summary>
    private int _BossInterval = default(int);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name="BossInterval", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int BossInterval
    {
      get { return this._BossInterval; }
      set { this._BossInterval = value; }
    }
    /// <summary>
    /// Keeps fields with undeclared tags, tag 2 included, for later re-serialization.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="MapFile")]
  public class MapFile : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The readonly list is filled in place. Entries keep their wire order and are not checked for
    /// repeated IDs.
    /// </summary>
    private readonly global::System.Collections.Generic.List<global::gamedef.MapDefine> _Property = new global::System.Collections.Generic.List<global::gamedef.MapDefine>();
    [global::ProtoBuf.ProtoMember(1, Name="Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<global::gamedef.MapDefine> Property
    {
      get { return this._Property; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
