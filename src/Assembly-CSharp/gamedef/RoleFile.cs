/*
 * Wraps repeated field 1, whose elements are RoleDefine messages written as one length-prefixed
 * entry each in list order. Reading adds into the existing getter-only list, so a used instance
 * gains entries instead of being cleared.
 */
namespace gamedef
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RoleFile")]
    public partial class RoleFile : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<gamedef.RoleDefine> _Property = new global::System.Collections.Generic.List<gamedef.RoleDefine>();
        [global::ProtoBuf.ProtoMember(1, Name=@"Property", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<gamedef.RoleDefine> Property
        {
            get { return _Property; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
