/*
 * Defines two protobuf-net message contracts. EnemyDefine holds one enemy's stats, and EnemyFile
 * collects any number of them in its Property list under tag 1, so a whole table reads or writes
 * as one message. Each member's tag number, not its place in the class, identifies it on the wire.
 * A scalar equal to its DefaultValue is left out when writing and keeps its field initializer when
 * reading. Unknown tags are kept in the extension object, so they survive a read followed by a
 * write.
 */
#pragma warning disable CS1591, CS0612, CS3021
#region Designer generated code

using System;
using System.Collections.Generic;
using ProtoBuf;

namespace gamedef
{
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"EnemyDefine")]
  public class EnemyDefine : global::ProtoBuf.IExtensible
  {
    public EnemyDefine() {}
    
    private uint _ID;
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint ID
    {
      get { return _ID; }
      set { _ID = value; }
    }

    private int _Level;
    /// <summary>
    /// Level uses tag 7 although it is declared second, so renumbering a tag breaks existing data
    /// while moving the declaration does not. TwosComplement writes a varint: a Level of 5 takes
    /// one byte after its one-byte key, while a negative value such as -1 takes ten bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int Level
    {
      get { return _Level; }
      set { _Level = value; }
    }

    private string _Name = string.Empty;
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Name
    {
      get { return _Name; }
      set { _Name = value; }
    }

    private float _Hp;
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"Hp", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float Hp
    {
      get { return _Hp; }
      set { _Hp = value; }
    }

    /// <summary>
    /// The list is getter-only, so deserializing adds each Atk value to this same instance, and
    /// merging into an object that already holds values appends to them. With FixedSize and no
    /// packing, each float is written with its own key, five bytes per element.
    /// </summary>
    private readonly List<float> _Atk = new List<float>();
    [global::ProtoBuf.ProtoMemberAttribute(4, Name=@"Atk", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public List<float> Atk
    {
      get { return _Atk; }
    }

    private float _SkillAtk;
    [global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name=@"SkillAtk", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float SkillAtk
    {
      get { return _SkillAtk; }
      set { _SkillAtk = value; }
    }

    private float _Def;
    [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"Def", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float Def
    {
      get { return _Def; }
      set { _Def = value; }
    }

    private int _Score;
    [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"Score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int Score
    {
      get { return _Score; }
      set { _Score = value; }
    }

    /// <summary>
    /// Holds fields whose tags this class does not declare. Extensible.GetExtensionObject creates
    /// it lazily, only when called with createIfMissing true, and returns null while nothing is
    /// stored.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"EnemyFile")]
  public class EnemyFile : global::ProtoBuf.IExtensible
  {
    public EnemyFile() {}
    
    private readonly List<EnemyDefine> _Property = new List<EnemyDefine>();
    [global::ProtoBuf.ProtoMemberAttribute(1, Name=@"Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<EnemyDefine> Property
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
