// Stand-in for Tencent's TDR runtime (tsf4g_tdr_csharp): the base of the TDR-generated structs. It packs and unpacks
// their public fields in declaration order (network byte order, arrays and strings with their length, a flag for a
// struct that is absent) and loads and stores resource rows (host byte order, every array at its allocated size).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace tsf4g_tdr_csharp
{
    public abstract class TdrStruct
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // Nested structs and the structs of fixed arrays exist from the start, as in the generated code.
        // A union (TdrUnion) holds only the member that is set.
        protected TdrStruct()
        {
            foreach (FieldInfo f in Fields(GetType()))
            {
                object value = f.GetValue(this);
                if (value == null && IsStruct(f.FieldType) && !(this is TdrUnion))
                {
                    f.SetValue(this, Activator.CreateInstance(f.FieldType));
                }
                else if (value is Array array && IsStruct(f.FieldType.GetElementType()))
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (array.GetValue(i) == null)
                        {
                            array.SetValue(Activator.CreateInstance(f.FieldType.GetElementType()), i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// cutVer is ignored by both pack and unpack here, so every field is always written and
        /// read. In TDR it is a version limit: fields added in later versions are left out.
        /// </summary>
        public TdrError.ErrorType pack(ref byte[] buffer, int size, ref int usedSize, uint cutVer = 0)
        {
            usedSize = 0;
            return Write(buffer, size, ref usedSize, true);
        }

        public TdrError.ErrorType unpack(ref byte[] buffer, int size, ref int usedSize, uint cutVer = 0)
        {
            usedSize = 0;
            return Read(buffer, size, ref usedSize, true);
        }

        public TdrError.ErrorType load(ref byte[] buffer, int size, ref int usedSize)
        {
            return Read(buffer, size, ref usedSize, false);
        }

        public TdrError.ErrorType store(ref byte[] buffer, int size, ref int usedSize)
        {
            return Write(buffer, size, ref usedSize, false);
        }

        TdrError.ErrorType Write(byte[] buffer, int size, ref int usedSize, bool net)
        {
            var stream = new MemoryStream();
            try
            {
                WriteFields(stream, this, net);
            }
            catch (NullReferenceException)
            {
                return TdrError.ErrorType.TDR_ERR_NULL_ARRAY;
            }
            if (usedSize + stream.Length > Math.Min(size, buffer.Length))
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_WRITE;
            }
            stream.Position = 0;
            usedSize += stream.Read(buffer, usedSize, (int)stream.Length);
            return TdrError.ErrorType.TDR_NO_ERROR;
        }

        TdrError.ErrorType Read(byte[] buffer, int size, ref int usedSize, bool net)
        {
            var reader = new BinaryReader(new MemoryStream(buffer, 0, Math.Min(size, buffer.Length)));
            reader.BaseStream.Position = usedSize;
            try
            {
                ReadFields(reader, this, net);
            }
            catch (EndOfStreamException)
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }
            usedSize = (int)reader.BaseStream.Position;
            return TdrError.ErrorType.TDR_NO_ERROR;
        }

        static void WriteFields(Stream stream, object obj, bool net)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                WriteValue(stream, f.GetValue(obj), f.FieldType, net);
            }
        }

        static void WriteValue(Stream stream, object value, Type type, bool net)
        {
            if (IsStruct(type))
            {
                if (net)
                {
                    stream.WriteByte(value == null ? (byte)0 : (byte)1);
                }
                if (value != null)
                {
                    WriteFields(stream, value, net);
                }
            }
            else if (type.IsArray)
            {
                Array array = (Array)value;
                if (net)
                {
                    WriteValue(stream, array == null ? 0 : array.Length, typeof(int), net);
                }
                if (array != null)
                {
                    foreach (object item in array)
                    {
                        WriteValue(stream, item, type.GetElementType(), net);
                    }
                }
            }
            else if (type == typeof(string))
            {
                WriteValue(stream, Encoding.UTF8.GetBytes((string)value ?? string.Empty), typeof(byte[]), net);
            }
            else
            {
                byte[] bytes = ToBytes(value, type.IsEnum ? Enum.GetUnderlyingType(type) : type);
                if (net && BitConverter.IsLittleEndian)
                {
                    Array.Reverse(bytes);
                }
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        static void ReadFields(BinaryReader reader, object obj, bool net)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                f.SetValue(obj, ReadValue(reader, f.GetValue(obj), f.FieldType, net));
            }
        }

        static object ReadValue(BinaryReader reader, object current, Type type, bool net)
        {
            if (IsStruct(type))
            {
                if (net && reader.ReadByte() == 0)
                {
                    return null;
                }
                object value = current ?? Activator.CreateInstance(type);
                ReadFields(reader, value, net);
                return value;
            }
            if (type.IsArray)
            {
                Type itemType = type.GetElementType();
                Array array = (Array)current;
                if (net)
                {
                    int length = (int)ReadValue(reader, null, typeof(int), net);
                    if (length < 0 || length > reader.BaseStream.Length - reader.BaseStream.Position)
                    {
                        throw new EndOfStreamException();
                    }
                    array = Array.CreateInstance(itemType, length);
                }
                for (int i = 0; array != null && i < array.Length; i++)
                {
                    array.SetValue(ReadValue(reader, array.GetValue(i), itemType, net), i);
                }
                return array;
            }
            if (type == typeof(string))
            {
                return Encoding.UTF8.GetString((byte[])ReadValue(reader, new byte[0], typeof(byte[]), net));
            }
            Type primitive = type.IsEnum ? Enum.GetUnderlyingType(type) : type;
            byte[] bytes = reader.ReadBytes(ToBytes(Activator.CreateInstance(primitive), primitive).Length);
            if (net && BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            object result = FromBytes(bytes, primitive);
            return type.IsEnum ? Enum.ToObject(type, result) : result;
        }

        static byte[] ToBytes(object value, Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return new byte[] { (bool)value ? (byte)1 : (byte)0 };
                case TypeCode.Byte: return new byte[] { (byte)value };
                case TypeCode.SByte: return new byte[] { (byte)(sbyte)value };
                case TypeCode.Int16: return BitConverter.GetBytes((short)value);
                case TypeCode.UInt16: return BitConverter.GetBytes((ushort)value);
                case TypeCode.Int32: return BitConverter.GetBytes((int)value);
                case TypeCode.UInt32: return BitConverter.GetBytes((uint)value);
                case TypeCode.Int64: return BitConverter.GetBytes((long)value);
                case TypeCode.UInt64: return BitConverter.GetBytes((ulong)value);
                case TypeCode.Single: return BitConverter.GetBytes((float)value);
                case TypeCode.Double: return BitConverter.GetBytes((double)value);
                default: throw new NotSupportedException(type.FullName);
            }
        }

        static object FromBytes(byte[] bytes, Type type)
        {
            if (bytes.Length < ToBytes(Activator.CreateInstance(type), type).Length)
            {
                throw new EndOfStreamException();
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return bytes[0] != 0;
                case TypeCode.Byte: return bytes[0];
                case TypeCode.SByte: return (sbyte)bytes[0];
                case TypeCode.Int16: return BitConverter.ToInt16(bytes, 0);
                case TypeCode.UInt16: return BitConverter.ToUInt16(bytes, 0);
                case TypeCode.Int32: return BitConverter.ToInt32(bytes, 0);
                case TypeCode.UInt32: return BitConverter.ToUInt32(bytes, 0);
                case TypeCode.Int64: return BitConverter.ToInt64(bytes, 0);
                case TypeCode.UInt64: return BitConverter.ToUInt64(bytes, 0);
                case TypeCode.Single: return BitConverter.ToSingle(bytes, 0);
                default: return BitConverter.ToDouble(bytes, 0);
            }
        }

        static bool IsStruct(Type type)
        {
            return typeof(TdrStruct).IsAssignableFrom(type);
        }

        static FieldInfo[] Fields(Type type)
        {
            lock (fieldCache)
            {
                FieldInfo[] fields;
                if (!fieldCache.TryGetValue(type, out fields))
                {
                    fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).OrderBy(f => f.MetadataToken).ToArray();
                    if (type.BaseType != typeof(TdrStruct) && type.BaseType != typeof(TdrUnion))
                    {
                        fields = Fields(type.BaseType).Concat(fields).ToArray();
                    }
                    fieldCache[type] = fields;
                }
                return fields;
            }
        }
    }
}
