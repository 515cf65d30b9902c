using System;

namespace Json.Doodle
{
    /// <summary>
    /// Picks whether a type is mapped by its public fields or its public properties.
    /// </summary>
    public class JsonPort : Attribute
    {
        public JsonPortType JsonPortType { get; set; }
    }
}
