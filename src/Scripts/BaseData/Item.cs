/*
 * Declares protobuf-net contracts for item records. ItemFile holds a repeated list of ItemDefine
 * entries under tag 1. Each entry has an unsigned ID, three strings (Name, IconName, Desc) and a
 * float CoolingTime. Reading appends records to the list in wire order, and any field a record
 * leaves out keeps its initializer value.
 */
namespace gamedef
{
  using System;
  using System.Collections.Generic;
  using ProtoBuf;
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="ItemDefine")]
  public class ItemDefine : global::ProtoBuf.IExtensible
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
    /// Name, IconName and Desc each start as string.Empty. An empty value isn't written and reads
    /// back empty, never null.
    /// </summary>
    private string _Name = string.Empty;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Name
    {
      get { return this._Name; }
      set { this._Name = value; }
    }

    private string _IconName = string.Empty;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="IconName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string IconName
    {
      get { return this._IconName; }
      set { this._IconName = value; }
    }

    private string _Desc = string.Empty;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="Desc", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Desc
    {
      get { return this._Desc; }
      set { this._Desc = value; }
    }

    /// <summary>
    /// CoolingTime is stored as a fixed four-byte float, and 0f isn't written. No range is enforced
    /// here, so negative values pass through unchanged.
    /// </summary>
    private float _CoolingTime = default(float);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name="CoolingTime", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float CoolingTime
    {
      get { return this._CoolingTime; }
      set { this._CoolingTime = value; }
    }
    /// <summary>
    /// Collects fields with tags other than 1 to 5 so they aren't lost when the record is read and
    /// written back.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="ItemFile")]
  public class ItemFile : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Property is never null because the list is created with the object. protobuf-net adds each
    /// decoded ItemDefine to it rather than assigning a new list.
    /// </summary>
    private readonly global::System.Collections.Generic.List<global::gamedef.ItemDefine> _Property = new global::System.Collections.Generic.List<global::gamedef.ItemDefine>();
    [global::ProtoBuf.ProtoMember(1, Name="Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<global::gamedef.ItemDefine> Property
    {
      get { return this._Property; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
