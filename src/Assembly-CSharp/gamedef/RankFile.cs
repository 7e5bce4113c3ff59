/*
 * Carries repeated field 1 of RankDefine messages in list order. The getter-only list is filled in
 * place while reading, so deserializing into a used instance appends to it, and duplicate IDs all
 * stay.
 */
namespace gamedef
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RankFile")]
    public partial class RankFile : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<gamedef.RankDefine> _Property = new global::System.Collections.Generic.List<gamedef.RankDefine>();
        [global::ProtoBuf.ProtoMember(1, Name=@"Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<gamedef.RankDefine> Property
        {
            get { return _Property; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
