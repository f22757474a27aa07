// Stand-in for uFrame's inspector and designer attributes the generated code carries: UFGroup/UFToggleGroup
// (uFrame.MVVM.Attributes, inspector grouping of view fields) and uFrameStructure (uFrame.Serialization, marks a
// command/event struct). They hold their arguments; nothing reads them at run time.
using System;

namespace uFrame.MVVM.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class UFGroup : Attribute
    {
        public UFGroup(string name) { Name = name; }
        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class UFToggleGroup : Attribute
    {
        public UFToggleGroup(string name) { Name = name; }
        public string Name { get; private set; }
    }
}

namespace uFrame.Serialization
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class uFrameStructure : Attribute { }
}
