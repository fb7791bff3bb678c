/*
 * Deep-copies a value by writing it with a DataContractSerializer into a memory stream and reading
 * it back. PreserveObjectReferences is on, so shared and cyclic references come through intact in
 * the copy. Serialization failures are printed to the console and then rethrown.
 */
using System;
using System.Runtime.Serialization;

namespace MyCommonFiles.MyMethods
{
    public class Clone
    {
        /// <summary>
        /// 深拷贝
        /// </summary>
        /// <typeparam name="T">拷贝类型</typeparam>
        /// <param name="t">拷贝值</param>
        /// <returns></returns>
        public static T DepthClone<T>(T t)
        {
            T result = default(T);
            using (System.IO.Stream stream = new System.IO.MemoryStream())
            {
                XmlObjectSerializer serializer = new DataContractSerializer(typeof(T),
                    new DataContractSerializerSettings { PreserveObjectReferences = true });
                try
                {
                    serializer.WriteObject(stream, t);
                    // Rewinds to the start so ReadObject sees the bytes just written; without it
                    // the read would begin at the end of the stream and fail.
                    stream.Seek(0, System.IO.SeekOrigin.Begin);

                    result = (T)serializer.ReadObject(stream);
                }
                catch (SerializationException exception)
                {
                    Console.WriteLine("Failed to serialize. Reason: " + exception.Message);
                    throw;
                }
            }
            return result;
        }
    }
}
