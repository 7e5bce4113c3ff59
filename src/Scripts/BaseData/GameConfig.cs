/*
 * Declares the protobuf-net contracts for game-wide settings. GameConfigFile holds a repeated list
 * of GameConfigDefine records under tag 1. Each record carries integer, float, bool and string
 * settings as optional fields numbered 1 to 15. When data is read, the list is filled through its
 * getter in wire order. A field the data leaves out keeps its initializer value, and tags the
 * class doesn't declare go into the object's extension store instead of being dropped.
 */
namespace gamedef
{
  using System;
  using System.Collections.Generic;
  using ProtoBuf;
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="GameConfigDefine")]
  public class GameConfigDefine : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Each optional member pairs its initializer with a DefaultValue of the same value.
    /// protobuf-net doesn't write a value equal to DefaultValue, and reading leaves an unwritten
    /// member at its initializer, so the two must change together. For example, Gold = 0 produces
    /// no bytes and reads back as 0. If the initializer became 5 while DefaultValue stayed 0, a
    /// saved 0 would read back as 5.
    /// </summary>
    private int _Gold = default(int);
    /// <summary>
    /// TwosComplement on an int is a plain varint: 150 takes two bytes after the tag, while any
    /// negative value takes ten. The tag number, not the Name, identifies the field on the wire, so
    /// renumbering it stops existing data from mapping here.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="Gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int Gold
    {
      get { return this._Gold; }
      set { this._Gold = value; }
    }

    private int _Diamond = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="Diamond", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))] 
    public int Diamond
    {
      get { return this._Diamond; }
      set { this._Diamond = value; }
    }

    private int _Energy = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="Energy", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int Energy
    {
      get { return this._Energy; }
      set { this._Energy = value; }
    }

    private int _EnergyMax = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="EnergyMax", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int EnergyMax
    {
      get { return this._EnergyMax; }
      set { this._EnergyMax = value; }
    }

    private int _EndlessConsume = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name="EndlessConsume", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int EndlessConsume
    {
      get { return this._EndlessConsume; }
      set { this._EndlessConsume = value; }
    }

    /// <summary>
    /// DefaultActor is unsigned, so its varint never takes the ten-byte negative form; values up to
    /// 127 fit in one byte.
    /// </summary>
    private uint _DefaultActor = default(uint);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name="DefaultActor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint DefaultActor
    {
      get { return this._DefaultActor; }
      set { this._DefaultActor = value; }
    }

    private int _EndlessUnlock = default(int);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name="EndlessUnlock", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int EndlessUnlock
    {
      get { return this._EndlessUnlock; }
      set { this._EndlessUnlock = value; }
    }

    /// <summary>
    /// FixedSize writes PopPackageTime as four bytes whatever its value, and 0f isn't written at
    /// all.
    /// </summary>
    private float _PopPackageTime = default(float);
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name="PopPackageTime", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float PopPackageTime
    {
      get { return this._PopPackageTime; }
      set { this._PopPackageTime = value; }
    }

    private int _TimeSpace = default(int);
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name="TimeSpace", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int TimeSpace
    {
      get { return this._TimeSpace; }
      set { this._TimeSpace = value; }
    }

    private int _AddEnergy = default(int);
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name="AddEnergy", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int AddEnergy
    {
      get { return this._AddEnergy; }
      set { this._AddEnergy = value; }
    }

    /// <summary>
    /// String members start as string.Empty with DefaultValue(""), so an empty value isn't written,
    /// and a message without tag 11 reads back as string.Empty rather than null.
    /// </summary>
    private string _CompanyName = string.Empty;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name="CompanyName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string CompanyName
    {
      get { return this._CompanyName; }
      set { this._CompanyName = value; }
    }

    private string _ServiceTelephone = string.Empty;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name="ServiceTelephone", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string ServiceTelephone
    {
      get { return this._ServiceTelephone; }
      set { this._ServiceTelephone = value; }
    }

    private string _GameName = string.Empty;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name="GameName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string GameName
    {
      get { return this._GameName; }
      set { this._GameName = value; }
    }

    /// <summary>
    /// Only true is written for DisplayPopups; false matches the default and is left out.
    /// </summary>
    private bool _DisplayPopups = default(bool);
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name="DisplayPopups", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool DisplayPopups
    {
      get { return this._DisplayPopups; }
      set { this._DisplayPopups = value; }
    }

    private string _Activity = string.Empty;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name="Activity", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Activity
    {
      get { return this._Activity; }
      set { this._Activity = value; }
    }
    /// <summary>
    /// Holds fields whose tags this class doesn't declare, so extra data read in is written out
    /// again. It stays null until protobuf-net asks for it.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Passes the field by ref so Extensible.GetExtensionObject can create and store the extension
    /// object on first use when createIfMissing is true.
    /// </summary>
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="GameConfigFile")]
  public class GameConfigFile : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The list is readonly and created with the object, so Property is never null. protobuf-net
    /// appends records to it rather than replacing it, so reading into an existing instance adds to
    /// the records already there.
    /// </summary>
    private readonly global::System.Collections.Generic.List<global::gamedef.GameConfigDefine> _Property = new global::System.Collections.Generic.List<global::gamedef.GameConfigDefine>();
    /// <summary>
    /// Tag 1 repeats once per record, each as a length-delimited submessage. An input with no tag 1
    /// leaves the list empty.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name="Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<global::gamedef.GameConfigDefine> Property
    {
      get { return this._Property; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
