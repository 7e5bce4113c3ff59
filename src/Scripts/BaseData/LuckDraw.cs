/*
 * Declares protobuf-net contracts for draw-table records. LuckDrawFile holds a repeated list of
 * LuckDrawDefine entries under tag 1. Each entry has two unsigned IDs (ID and LinkID), a signed
 * Count and two fixed-size floats (Rate and GetRate). Reading appends entries in wire order, and
 * omitted fields keep their zero initializers.
 */
namespace gamedef
{
  using System;
  using System.Collections.Generic;
  using ProtoBuf;
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="LuckDrawDefine")]
  public class LuckDrawDefine : global::ProtoBuf.IExtensible
  {
    private uint _ID = default(uint);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint ID
    {
      get { return this._ID; }
      set { this._ID = value; }
    }

    /// <summary>
    /// LinkID is unsigned like ID. 0 is its default and isn't written, so an unset link and a link
    /// of 0 can't be told apart.
    /// </summary>
    private uint _LinkID = default(uint);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="LinkID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint LinkID
    {
      get { return this._LinkID; }
      set { this._LinkID = value; }
    }

    /// <summary>
    /// Count is a signed varint, so a negative count is accepted and costs ten bytes.
    /// </summary>
    private int _Count = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="Count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int Count
    {
      get { return this._Count; }
      set { this._Count = value; }
    }

    /// <summary>
    /// Rate and GetRate are each written as four fixed bytes when non-zero. Nothing here relates
    /// the two or checks that either lies in any range.
    /// </summary>
    private float _Rate = default(float);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="Rate", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float Rate
    {
      get { return this._Rate; }
      set { this._Rate = value; }
    }

    /// <summary>
    /// GetRate has its own tag 5; 0f is its default and is left out on write.
    /// </summary>
    private float _GetRate = default(float);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name="GetRate", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float GetRate
    {
      get { return this._GetRate; }
      set { this._GetRate = value; }
    }
    /// <summary>
    /// Holds any tags beyond 1 to 5 found in a record so they survive re-serialization.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="LuckDrawFile")]
  public class LuckDrawFile : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The list is created once and filled in place. An input with no tag 1 entries yields an empty
    /// list, not null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<global::gamedef.LuckDrawDefine> _Property = new global::System.Collections.Generic.List<global::gamedef.LuckDrawDefine>();
    [global::ProtoBuf.ProtoMember(1, Name="Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<global::gamedef.LuckDrawDefine> Property
    {
      get { return this._Property; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
