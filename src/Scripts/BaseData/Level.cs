/*
 * Declares protobuf-net contracts for level records. LevelFile carries a repeated list of
 * LevelDefine entries under tag 1. Each entry mixes strings (IconName, SceneName, LevelMusic),
 * varint integers (ID, TargetScore, LinkTaskID) and a fixed-size float, TargetHP. Deserialization
 * adds each record to the list in the order it appears. Unset fields fall back to their
 * initializers, and unknown tags go to the extension store.
 */
namespace gamedef
{
  using System;
  using System.Collections.Generic;
  using ProtoBuf;
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="LevelDefine")]
  public class LevelDefine : global::ProtoBuf.IExtensible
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
    /// An empty IconName is left out when written and reads back as string.Empty.
    /// </summary>
    private string _IconName = string.Empty;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="IconName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string IconName
    {
      get { return this._IconName; }
      set { this._IconName = value; }
    }

    /// <summary>
    /// SceneName defaults to string.Empty. A record that omits tag 3 yields an empty name, not
    /// null.
    /// </summary>
    private string _SceneName = string.Empty;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="SceneName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string SceneName
    {
      get { return this._SceneName; }
      set { this._SceneName = value; }
    }

    /// <summary>
    /// TargetScore is a signed varint: 0 isn't written and a negative score costs ten bytes.
    /// </summary>
    private int _TargetScore = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="TargetScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int TargetScore
    {
      get { return this._TargetScore; }
      set { this._TargetScore = value; }
    }

    /// <summary>
    /// TargetHP is a FixedSize float while TargetScore is a varint int. Changing either member's
    /// type changes its wire type, so existing data would no longer match.
    /// </summary>
    private float _TargetHP = default(float);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name="TargetHP", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float TargetHP
    {
      get { return this._TargetHP; }
      set { this._TargetHP = value; }
    }

    /// <summary>
    /// LinkTaskID is signed, unlike ID, so -1 is representable but costs ten bytes; 0 is the
    /// unwritten default.
    /// </summary>
    private int _LinkTaskID = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name="LinkTaskID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int LinkTaskID
    {
      get { return this._LinkTaskID; }
      set { this._LinkTaskID = value; }
    }

    /// <summary>
    /// LevelMusic follows the same empty-string default as the other strings under tag 7.
    /// </summary>
    private string _LevelMusic = string.Empty;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name="LevelMusic", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string LevelMusic
    {
      get { return this._LevelMusic; }
      set { this._LevelMusic = value; }
    }
    /// <summary>
    /// Keeps fields with undeclared tags for this record so they are written back out.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="LevelFile")]
  public class LevelFile : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The readonly list receives decoded LevelDefine entries in wire order. Nothing here sorts
    /// them or checks their IDs.
    /// </summary>
    private readonly global::System.Collections.Generic.List<global::gamedef.LevelDefine> _Property = new global::System.Collections.Generic.List<global::gamedef.LevelDefine>();
    [global::ProtoBuf.ProtoMember(1, Name="Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<global::gamedef.LevelDefine> Property
    {
      get { return this._Property; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
