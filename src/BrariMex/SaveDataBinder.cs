namespace BrariMex {

    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Lets a save file name only the types a save holds: the game's own data classes and enums,
    /// lists of them, and plain values. Any other type is refused before it is made, so a file
    /// from elsewhere cannot have the formatter build objects of its choosing.
    /// </summary>
    public class SaveDataBinder : SerializationBinder {

        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsSaveType(type))
            {
                throw new SerializationException("Not a save data type: " + typeName);
            }
            return type;
        }

        static bool IsSaveType(Type type)
        {
            if (type.IsGenericType)
            {
                return type.GetGenericTypeDefinition() == typeof(List<>) && IsSaveType(type.GetGenericArguments()[0]);
            }
            return type.Assembly == typeof(AllDataContainer).Assembly || type.IsPrimitive || type == typeof(string);
        }
    }
}
