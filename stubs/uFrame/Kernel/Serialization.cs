// Stand-in for uFrame.Kernel.Serialization.ISerializerStream: the stream view models write themselves to and read from.
using System.Collections.Generic;

namespace uFrame.Kernel.Serialization
{
    /// <summary>
    /// Declares named write and read calls for ints, bools, floats, strings and arrays, plus a
    /// DeepSerialize flag.
    /// </summary>
    public interface ISerializerStream
    {
        bool DeepSerialize { get; set; }
        void SerializeInt(string name, int value);
        int DeserializeInt(string name);
        void SerializeBool(string name, bool value);
        bool DeserializeBool(string name);
        void SerializeFloat(string name, float value);
        float DeserializeFloat(string name);
        void SerializeString(string name, string value);
        string DeserializeString(string name);
        void SerializeArray<T>(string name, IEnumerable<T> items);
        IEnumerable<T> DeserializeObjectArray<T>(string name);
    }
}
