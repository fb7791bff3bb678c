/*
 * Helpers that convert values to and from bytes in three ways. Fixed-layout structures are copied
 * through a temporary unmanaged block with Marshal, an XML round trip produces an independent copy
 * of an object, and BinaryFormatter serializes whole objects. The Marshal helpers free their block
 * in finally, so it is released even when marshalling throws.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace MyCommonFiles.MyMethods
{
    public class SerializationTool
    {
        public static byte[] StructToBytes(object structure)
        {
            // The size comes from the runtime layout of the value's type. StructureToPtr writes
            // into a freshly allocated block, so there is no old content to release (false).
            int size = Marshal.SizeOf(structure);
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(structure, buffer, false);
                byte[] bytes = new byte[size];
                Marshal.Copy(buffer, bytes, 0, size);
                return bytes;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
        public static object BytesToStruct(byte[] bytes, Type strcutType)
        {
            int size = Marshal.SizeOf(strcutType);
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                // Only the first SizeOf(strcutType) bytes are read, so longer arrays are accepted
                // and their extra bytes ignored; a shorter array makes Marshal.Copy throw.
                Marshal.Copy(bytes, 0, buffer, size);
                return Marshal.PtrToStructure(buffer, strcutType);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
        /// <summary>
        /// The copy holds only what XmlSerializer writes and reads back, which is public fields and
        /// properties, so T must be a type XmlSerializer can handle.
        /// </summary>
        public static T StructDataCopy<T>(T Object)
        {
            using (Stream objStream = new MemoryStream())//创建内存序列化流
            {
                XmlSerializer objXmlFormatter = new XmlSerializer(typeof(T));//实例化XML序列化类
                objXmlFormatter.Serialize(objStream, Object);//将指定的结构序列化到内存流中
                objStream.Seek(0, SeekOrigin.Begin);//设置开始位置
                return (T)objXmlFormatter.Deserialize(objStream);//反序列化刚才内存流中的对象
            }
        }
        /// <summary>
        /// Same steps as the object overload, but sized by T rather than by the runtime type of the
        /// value.
        /// </summary>
        public static byte[] StructToBytes<T>(T structure)
        {
            int size = Marshal.SizeOf(typeof(T));
            byte[] buffer = new byte[size];
            IntPtr bufferIntPtr = Marshal.AllocHGlobal(size);
            try
            {
                //拷贝到缓冲区
                Marshal.StructureToPtr<T>(structure, bufferIntPtr, false);//将结构转换为适合非托管代码使用的格式
                Marshal.Copy(bufferIntPtr, buffer, 0, size);//复制到数组
            }
            finally
            {
                Marshal.FreeHGlobal(bufferIntPtr);
            }
            return buffer;
        }
        /// <summary>
        /// Like BytesToStruct(byte[], Type), this reads only the first SizeOf(T) bytes of
        /// dataBuffer.
        /// </summary>
        public static T BytesToStruct<T>(byte[] dataBuffer)
        {
            object structure = null;
            int size = Marshal.SizeOf(typeof(T));
            IntPtr allocIntPtr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(dataBuffer, 0, allocIntPtr, size);
                structure = Marshal.PtrToStructure(allocIntPtr, typeof(T));
            }
            finally
            {
                Marshal.FreeHGlobal(allocIntPtr);
            }
            return (T)structure;
        }

        /// <summary>
        /// BinaryFormatter needs the object's type to be marked serializable; the bytes are taken
        /// with ToArray before the stream is closed.
        /// </summary>
        public static byte[] Serialize(object o)
        {
            //1.建立内存流实例
            MemoryStream ms = new MemoryStream();
            //2.建立System.Runtime.Serialization.Formatters.Binary.BinaryFormatter的实例
            BinaryFormatter bf = new BinaryFormatter();
            //3.用Serialize方法序列化指定类型的对象并写入指定的流
            bf.Serialize(ms, o);
            //4.调用ms的ToArray方法把当前流转为字节数组并返回，因为stream是虚类。
            byte[] bytes = ms.ToArray();
            //5.关闭内存流，并返回结果
            ms.Close();
            return bytes;
        }
        /// <summary>
        /// Returns the object graph written by Serialize as object, and the caller casts it to the
        /// expected type.
        /// </summary>
        public static object Deserialize(byte[] bytes)
        {
            //1.建立内存流实例，并从指定字节数组初始化流的新实例
            MemoryStream ms = new MemoryStream(bytes);
            //2.建立System.Runtime.Serialization.Formatters.Binary.BinaryFormatter的实例
            BinaryFormatter bf = new BinaryFormatter();
            //3.用Deserialize方法从指定的流反序列化指定类型的对象
            object o = bf.Deserialize(ms);
            //4.关闭内存流，并返回结果
            ms.Close();
            return o;
        }
    }
}
